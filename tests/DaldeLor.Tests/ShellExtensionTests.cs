/*
 * Checks the shell extension and its example host, reached through extern aliases. With files, the
 * example's Main writes them to an .mpl list and starts DaldeLor.WPF.exe with that list. With no
 * files it registers the extension under the current user's CLSID key, and "--unregister" removes
 * that key. List loading accepts two XML layouts and yields an empty list for a missing, malformed
 * or pathless file. OSInfo's answers are compared with Environment.
 */
extern alias shell;
extern alias example;

using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ShellUtility = shell::DaldeLor.Helper.Utility;
using SendToDaldeLor = shell::DaldeLor.ShellExtensions.SendToDaldeLor;
using OSInfo = shell::DaldeLor.ShellExtensions.OSInfo;
using SendToExample = example::DaldeLor.Examples.Program;

namespace DaldeLor.Tests
{
    public class ShellExtensionTests
    {
        /// <summary>
        /// The current user's class key for the extension's COM class id, in braced, upper-cased
        /// form, which the register and unregister test opens.
        /// </summary>
        private static readonly string ClassKey = @"Software\Classes\CLSID\" + typeof(SendToDaldeLor).GUID.ToString("B").ToUpperInvariant();

        [Fact]
        public void SendToWritesTheListAndStartsDaldeLorWithIt()
        {
            string folder = TestLog.NewTempFolder();
            string first = Path.Combine(folder, "one.wav");
            string second = Path.Combine(folder, "two song.mp3");
            File.WriteAllText(first, "a");
            File.WriteAllText(second, "b");
            // One second is taken off so that a list written within the same second still passes
            // the LastWriteTime filter below.
            DateTime before = DateTime.Now.AddSeconds(-1);

            // The install folder is this folder, which holds the built DaldeLor.WPF.exe.
            Assert.Equal(0, SendToExample.Main(new[] { AppDomain.CurrentDomain.BaseDirectory, first, second }));

            // The newest .mpl written in the shell temp folder since the test began is taken as
            // the list Main wrote.
            string list = new DirectoryInfo(ShellUtility.GetTempLocalApplicationPath()).GetFiles("*.mpl")
                .Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last().FullName;
            Assert.Equal(new[] { first, second }, ShellUtility.ToConvertLoadFilesFromXML(list));
            // The started program opens the listed files, or stops at the trial limit.
            string started = "Started with: -f " + list;
            // The log must show the started program receiving the list through -f within the wait.
            Assert.True(TestLog.WaitFor(log => log.Contains(started), 60), "DaldeLor.WPF.exe was not started with the list");
            Assert.True(TestLog.WaitFor(log =>
            {
                // Only log text after the start line is searched, so output from an earlier run
                // cannot satisfy the check.
                string run = log.Substring(log.IndexOf(started));
                return run.Contains("Converting " + second) || run.Contains("Trial limit reached");
            }, 60));
        }

        [Fact]
        public void RegisterWritesTheClassKeyAndUnregisterRemovesItAndAnEmptyDropIsRefused()
        {
            // With no files the example registers, and the drag enter refuses the drop.
            Assert.Equal(0, SendToExample.Main(new[] { AppDomain.CurrentDomain.BaseDirectory }));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ClassKey))
            {
                Assert.Equal("DaldeLor", key.GetValue(""));
                // The DefaultIcon value is the application icon path followed by icon index 0.
                Assert.Equal(ShellUtility.GetApplicationIcon() + ",0", key.OpenSubKey("DefaultIcon").GetValue(""));
            }
            Assert.Equal(System.Windows.Forms.DragDropEffects.None, new SendToDaldeLor().DragEnter());

            Assert.Equal(0, SendToExample.Main(new[] { "--unregister" }));
            // After unregistering, the key must be gone entirely rather than left empty.
            Assert.Null(Registry.CurrentUser.OpenSubKey(ClassKey));
        }

        [Fact]
        public void ListsLoadInBothLayouts()
        {
            string folder = TestLog.NewTempFolder();
            string list = Path.Combine(folder, "new.mpl");
            // A round trip through the writer must keep the order and names containing spaces.
            ShellUtility.ToConvertSaveFilesToXML(new[] { "a.wav", "b c.mp3" }.ToList(), list);
            Assert.Equal(new[] { "a.wav", "b c.mp3" }, ShellUtility.ToConvertLoadFilesFromXML(list));

            string old = Path.Combine(folder, "old.mpl");
            // The older layout holds songURL elements with a Filename attribute under
            // Root/SongList.
            File.WriteAllText(old, "<Root><SongList><songURL Filename=\"x.wma\" /><songURL Filename=\"y.ogg\" /></SongList></Root>");
            Assert.Equal(new[] { "x.wma", "y.ogg" }, ShellUtility.ToConvertLoadFilesFromXML(old));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<FileList><File Path=\"a.wav\"")]
        [InlineData("<FileList><File Path=\"a.wav\" /><File /></FileList>")]
        public void MissingMalformedOrPathlessListsLoadEmpty(string content)
        {
            string list = Path.Combine(TestLog.NewTempFolder(), "list.mpl");
            if (content != null)
                File.WriteAllText(list, content);
            Assert.Empty(ShellUtility.ToConvertLoadFilesFromXML(list));
        }

        [Fact]
        public void OSChecksAnswerForThisMachine()
        {
            Version version = Environment.OSVersion.Version;
            // Expected rules: XP is major version 5, Vista is 6.0, 7 means 6.1 or later, and
            // 64-bit means ProgramFiles(x86) is set.
            Assert.Equal(version.Major == 5, OSInfo.IsXP);
            Assert.Equal(version.Major == 6 && version.Minor == 0, OSInfo.IsVista);
            Assert.Equal(version >= new Version(6, 1), OSInfo.Is7);
            Assert.Equal(!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ProgramFiles(x86)")), OSInfo.Is64BitOS());
        }
    }
}
