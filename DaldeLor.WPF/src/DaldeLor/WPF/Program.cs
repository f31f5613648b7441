/*
 * Handles the command line before any window appears. It sets logging from the settings, parses
 * the arguments, and either prints help or reports a parse error with exit code 1. Listed files,
 * .mpl lists and folders are expanded and converted through one player control, each conversion
 * counting against the trial. Watched folders then convert new files the same way from watcher
 * threads under a shared lock. Last, a WPF Application is created and the Options window is shown
 * in a loop, after the trial window if the limit was hit.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using CommandLine.OptParse;
using DaldeLor.Helper;
using DaldeLor.WPF.Properties;

namespace DaldeLor.WPF
{
    /// <summary>
    /// The start. Everything up to ShowWindows runs before the first WPF object exists: the
    /// command line, the files to convert and the watched folders.
    /// </summary>
    public static class Program
    {
        private static readonly DateTime startupTime = DateTime.Now;
        /// <summary>
        /// Serializes ConvertFiles between the startup run and watcher callbacks on pool threads.
        /// This way files reach the shared player one at a time, and the trial count is checked and
        /// raised together.
        /// </summary>
        private static readonly object conversionLock = new object();
        /// <summary>
        /// Holds every watcher so none is collected while it should keep raising Created.
        /// </summary>
        private static readonly List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();

        [STAThread]
        public static int Main(string[] args)
        {
            // Set first so that even a parse failure below is logged, or not, as the user chose.
            Utility.LoggingEnabled = Settings.Default.LoggingEnabled;
            Utility.LogInfo("Started with: " + string.Join(" ", args));

            var arguments = new Arguments();
            var parser = new Parser(arguments);
            try
            {
                parser.Parse(args);
            }
            catch (ParseException ex)
            {
                Utility.LogException("Program: Main", ex);
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            if (arguments.Help)
            {
                CommandLineUsageText.ShowDaldeLorCommandLineHelp(parser);
                return 0;
            }

            if (arguments.RunFromInstaller)
                Utility.LogInfo("Run from the installer, elevated: " + new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator));

            // The player is disposed only when ShowWindows returns, after the Options loop ends,
            // so watcher callbacks can use it while windows are open.
            using (var player = new WindowsMediaPlayerUserControl())
            {
                // SelectMany is lazy: each entry is expanded only when ConvertFiles reaches it, so
                // entries after the limit are never read.
                bool trialLimitReached = !ConvertFiles(player, arguments.Files.Cast<string>().SelectMany(GetFilesToConvert));
                foreach (string folder in arguments.WatchFolders)
                    WatchFolder(player, folder);
                ShowWindows(arguments, trialLimitReached);
            }
            return 0;
        }

        /// <summary>
        /// A .mpl entry gives the files of its list, a folder its files of the supported types
        /// less those excluded in the settings, and a file itself.
        /// </summary>
        internal static IEnumerable<string> GetFilesToConvert(string entry)
        {
            // Example: "list.MPL" matches regardless of case and gives the list's entries. An
            // existing folder "Music" gives its top-level files. Any other entry, even a path that
            // does not exist, is returned as is.
            if (string.Equals(Path.GetExtension(entry), ".mpl", StringComparison.OrdinalIgnoreCase))
                return Utility.ToConvertLoadFilesFromXML(entry);
            if (!Directory.Exists(entry))
                return new[] { entry };
            List<string> supported = Utility.GetAllSupportedFileExtensions();
            var excluded = Settings.Default.ExcludedFiletypes;
            return Directory.GetFiles(entry).Where(f =>
            {
                // Compared in lower case with the dot, e.g. "Song.MP3" gives ".mp3", so the
                // supported and excluded lists must hold that form.
                string extension = Path.GetExtension(f).ToLowerInvariant();
                return supported.Contains(extension) && (excluded == null || !excluded.Contains(extension));
            });
        }

        /// <summary>
        /// Opens each file in the player, one trial conversion each; false once the trial limit
        /// stops it.
        /// </summary>
        private static bool ConvertFiles(WindowsMediaPlayerUserControl player, IEnumerable<string> files)
        {
            lock (conversionLock)
            {
                foreach (string file in files)
                {
                    // Checked before each file. With a limit of 10 and 10 already used, nothing
                    // converts and false comes back; a call with no files returns true even at the
                    // limit.
                    if (Utility.TrialConversionsUsed >= Utility.MAXCONVERSIONS)
                    {
                        Utility.LogInfo("Trial limit reached: " + Utility.TrialConversionsUsed + " of " + Utility.MAXCONVERSIONS + " conversions used");
                        return false;
                    }
                    Utility.LogInfo("Converting " + file);
                    player.ConvertAudioFile(file);
                    Utility.AddTrialConversion();
                }
            }
            return true;
        }

        private static void WatchFolder(WindowsMediaPlayerUserControl player, string folder)
        {
            var watcher = new FileSystemWatcher(folder);
            // Created fires for any new entry; a new folder is expanded to its files through
            // GetFilesToConvert.
            watcher.Created += (sender, e) =>
            {
                if (!ConvertFiles(player, GetFilesToConvert(e.FullPath)))
                    ShowTrialOnDispatcher();
            };
            watcher.EnableRaisingEvents = true;
            watchers.Add(watcher);
            Utility.LogInfo("Watching " + folder);
        }

        private static void ShowTrialOnDispatcher()
        {
            // Watcher events run off the UI thread and can arrive before ShowWindows creates the
            // Application; then no trial window is shown.
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowTrial));
        }

        private static void ShowTrial()
        {
            new Trial(Utility.TrialConversionsUsed).ShowDialog();
        }

        private static void ShowWindows(Arguments arguments, bool trialLimitReached)
        {
            // OnExplicitShutdown keeps the app from ending when the trial window or one Options
            // window closes, which the Restore Defaults loop needs.
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            app.DispatcherUnhandledException += (sender, e) =>
            {
                // Marked handled so a UI exception shows the handler dialog instead of ending the
                // app.
                e.Handled = true;
                new Exception_Handler.Exception_Handler(e.Exception, "Program: ShowWindows", startupTime).ShowDialog();
            };
            // Runs once the Application exists and before any window reads the settings.
            UtilityWPF.SetDefaultSettings();
            if (trialLimitReached)
                ShowTrial();
            // Restore Defaults closes the window; a new one shows the restored settings.
            Options options;
            do
            {
                options = new Options();
                app.MainWindow = options;
                if (arguments.ShowAudioDeviceWindow)
                    options.soundcardTab.IsSelected = true;
                options.ShowDialog();
            }
            while (options.RestoredDefaults);
        }
    }
}
