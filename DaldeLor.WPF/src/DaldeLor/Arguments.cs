using CommandLine.OptParse;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DaldeLor
{
    /// <summary>
    /// An object type that handles the command line arguments received by DaldeLor on app startup.
    /// </summary>
    public sealed class Arguments
    {
        /// <summary>
        /// Files and WatchFolders are created up front, so they are empty rather than null when -f
        /// or -w is absent. Each can take several values. The parser reaches these backing fields
        /// only through the attributed properties. RunFromInstaller stays false unless -i or
        /// --installer is given.
        /// </summary>
        private bool runFromInstaller;

        /// <summary>
        /// This backs -? and --help. It is the only option in the Help category; all the others are
        /// in Criteria.
        /// </summary>
        private bool help;

        /// <summary>
        /// This backs -s and --soundcard. It is a flag, so its mere presence sets it true and no
        /// value is read.
        /// </summary>
        private bool showAudioDeviceWindow;

        /// <summary>
        /// A list of files and folders to load media files from on startup.
        /// </summary>
        [OptDef(OptValType.MultValue, ValueType = typeof(string))]
        [ShortOptionName('f')]
        [LongOptionName("file")]
        [UseNameAsLongOption(false)]
        [Description("A list of files and folders to load media files from on startup.")]
        [Category("Criteria")]
        public StringCollection Files = new StringCollection();

        /// <summary>
        /// A list of folders to watch for files to convert. Using this option will automatically start watching the folders with your current DaldeLor Settings.
        /// </summary>
        [OptDef(OptValType.MultValue, ValueType = typeof(string))]
        [LongOptionName("watchfolders")]
        [UseNameAsLongOption(false)]
        [Description("A list of folders to watch for files to convert. Using this option will automatically start watching the folders with your current DaldeLor Settings.")]
        [ShortOptionName('w')]
        [Category("Criteria")]
        public StringCollection WatchFolders = new StringCollection();

        /// <summary>
        /// Returns true if the app was run from the updater or installer (it's used to ensure a process has elevated priveleges)
        /// </summary>
        [OptDef(OptValType.Flag)]
        [LongOptionName("installer")]
        [ShortOptionName('i')]
        [UseNameAsLongOption(false)]
        [Description("Notifies that the program was run from the installer and to check if it is running with elevated priveleges.")]
        [Category("Criteria")]
        public bool RunFromInstaller
        {
            get
            {
                return runFromInstaller;
            }
            set
            {
                runFromInstaller = value;
            }
        }

        /// <summary>
        /// Returns the help documentation
        /// </summary>
        [OptDef(OptValType.Flag)]
        [LongOptionName("help")]
        [ShortOptionName('?')]
        [UseNameAsLongOption(false)]
        [Description("Displays this help documentation.")]
        [Category("Help")]
        public bool Help
        {
            get
            {
                return help;
            }
            set
            {
                help = value;
            }
        }

        /// <summary>
        /// Returns true if the app was run with a command to show the 'select default audio output device (soundcard)' window
        /// </summary>
        [OptDef(OptValType.Flag)]
        [LongOptionName("soundcard")]
        [ShortOptionName('s')]
        [UseNameAsLongOption(false)]
        [Description("Opens the 'select default audio output device (soundcard)' window.")]
        [Category("Criteria")]
        public bool ShowAudioDeviceWindow
        {
            get
            {
                return showAudioDeviceWindow;
            }
            set
            {
                showAudioDeviceWindow = value;
            }
        }
    }
}
