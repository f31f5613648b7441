// Stand-in for the commercial LogicNP EZShellExtensions library and for the shell (Explorer) that
// hosts it; neither is rebuilt. It holds only what SendToDaldeLor uses, plus the entry the shell
// would use to hand files over, drag them in and drop them. Registering writes the class id key
// that the shell reads into the registry of this machine.
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LogicNP.EZShellExtensions
{
    /// <summary>
    /// The text the shell shows for the extension in its Send To menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SendToDescriptionAttribute : Attribute
    {
        public SendToDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    public class DragDropEventArgs : EventArgs
    {
    }

    public abstract class SendToExtension
    {
        /// <summary>
        /// The files of the current drop, as the shell handed them over.
        /// </summary>
        protected string[] Files { get; private set; } = new string[0];

        protected virtual DragDropEffects OnDragEnter(DragDropEventArgs e)
        {
            return DragDropEffects.None;
        }

        protected virtual DragDropEffects OnDragDrop(DragDropEventArgs e)
        {
            return DragDropEffects.None;
        }

        /// <summary>
        /// The shell's side: hands the selected files over and drags them onto the extension.
        /// </summary>
        public DragDropEffects DragEnter(params string[] files)
        {
            Files = files;
            return OnDragEnter(new DragDropEventArgs());
        }

        /// <summary>
        /// The shell's side: drops the files handed over by DragEnter.
        /// </summary>
        public DragDropEffects DragDrop()
        {
            return OnDragDrop(new DragDropEventArgs());
        }

        private static string GetClassKeyPath(Type t)
        {
            return @"Software\Classes\CLSID\" + t.GUID.ToString("B").ToUpperInvariant();
        }

        public static void RegisterExtension(Type t)
        {
            var description = (SendToDescriptionAttribute)Attribute.GetCustomAttribute(t, typeof(SendToDescriptionAttribute));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetClassKeyPath(t)))
            {
                key.SetValue("", description != null ? description.Description : t.Name);
            }
        }

        public static void RegisterDefaultIcon(Type t, string iconPath, int iconIndex)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetClassKeyPath(t) + @"\DefaultIcon"))
            {
                key.SetValue("", iconPath + "," + iconIndex);
            }
        }

        public static void UnRegisterExtension(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(GetClassKeyPath(t), false);
        }
    }
}
