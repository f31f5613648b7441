using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaldeLor.ShellExtensions;
using Microsoft.Win32;

namespace DaldeLor.Examples
{
    /// <summary>
    /// Does the host's part for the Send To extension, as the installer, regasm and Explorer would:
    /// SendTo.exe INSTALLFOLDER FILE...   writes the install Path, registers, drags and drops the files;
    /// SendTo.exe --unregister            unregisters.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "--unregister")
            {
                SendToDaldeLor.UnRegister(typeof(SendToDaldeLor));
                Console.WriteLine("Unregistered");
                return 0;
            }
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: SendTo.exe INSTALLFOLDER FILE... | --unregister");
                return 1;
            }

            string installKey = OSInfo.Is64BitOS() ? @"SOFTWARE\Wow6432Node\TalvaBex\DaldeLor3" : @"SOFTWARE\TalvaBex\DaldeLor3";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installKey))
            {
                key.SetValue("Path", Path.GetFullPath(args[0]));
            }
            SendToDaldeLor.Register(typeof(SendToDaldeLor));
            Console.WriteLine("Registered");

            var extension = new SendToDaldeLor();
            DragDropEffects enter = extension.DragEnter(args.Skip(1).Select(Path.GetFullPath).ToArray());
            Console.WriteLine("Drag enter: " + enter);
            if (enter != DragDropEffects.None)
            {
                Console.WriteLine("Drop: " + extension.DragDrop());
            }
            return 0;
        }
    }
}
