/*
 * Typed user settings kept by .NET's ApplicationSettingsBase. Each property reads and writes one
 * named entry through the base indexer. On first access that indexer loads the entry from the
 * user's config file, or else converts the attribute's default text to the property's type.
 * Program and the rest of the app share the one synchronized instance, Default. Values set through
 * the setters stay in memory until the base class's Save is called.
 */
namespace DaldeLor.WPF.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user settings. The lists have no default: UtilityWPF.SetDefaultSettings fills them,
    /// and the output and move-to folders, on this machine.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so reads and writes from several threads are serialized.
        /// This matters because Program reads ExcludedFiletypes from FileSystemWatcher callbacks on
        /// pool threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The indexer key must match a declared property name, or the base class throws
        /// SettingsPropertyNotFoundException. The cast in each getter must match the property's
        /// type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string OutputFolder
        {
            get { return (string)this["OutputFolder"]; }
            set { this["OutputFolder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MoveToFolder
        {
            get { return (string)this["MoveToFolder"]; }
            set { this["MoveToFolder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool KeepOriginalFilename
        {
            get { return (bool)this["KeepOriginalFilename"]; }
            set { this["KeepOriginalFilename"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool OutputToOriginalFolder
        {
            get { return (bool)this["OutputToOriginalFolder"]; }
            set { this["OutputToOriginalFolder"] = value; }
        }

        /// <summary>
        /// A list with no DefaultSettingValue reads as null until something assigns it, which is
        /// why Program.GetFilesToConvert tests ExcludedFiletypes for null.
        /// </summary>
        [UserScopedSetting]
        public System.Collections.ArrayList ExcludedFiletypes
        {
            get { return (System.Collections.ArrayList)this["ExcludedFiletypes"]; }
            set { this["ExcludedFiletypes"] = value; }
        }

        /// <summary>
        /// The default text is parsed by the enum's type converter, so it must stay a member name
        /// of AudioVideoOrBoth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("AudioAndVideo")]
        public DaldeLor.Helper.AudioVideoOrBoth AudioVideoOrBoth
        {
            get { return (DaldeLor.Helper.AudioVideoOrBoth)this["AudioVideoOrBoth"]; }
            set { this["AudioVideoOrBoth"] = value; }
        }

        /// <summary>
        /// Zero is the value until something stores a measured speed.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double CPUSpeed
        {
            get { return (double)this["CPUSpeed"]; }
            set { this["CPUSpeed"] = value; }
        }

        [UserScopedSetting]
        public System.Collections.ArrayList FilenameOutput
        {
            get { return (System.Collections.ArrayList)this["FilenameOutput"]; }
            set { this["FilenameOutput"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("_x0020_-_x0020_")]
        public string FilenameOutputSeparator
        {
            get { return (string)this["FilenameOutputSeparator"]; }
            set { this["FilenameOutputSeparator"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool LoggingEnabled
        {
            get { return (bool)this["LoggingEnabled"]; }
            set { this["LoggingEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ApplicationVersion
        {
            get { return (string)this["ApplicationVersion"]; }
            set { this["ApplicationVersion"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ChooseFilesPath
        {
            get { return (string)this["ChooseFilesPath"]; }
            set { this["ChooseFilesPath"] = value; }
        }

        [UserScopedSetting]
        public System.Collections.ArrayList ChooseWatchFolders
        {
            get { return (System.Collections.ArrayList)this["ChooseWatchFolders"]; }
            set { this["ChooseWatchFolders"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ChooseWatchFoldersPath
        {
            get { return (string)this["ChooseWatchFoldersPath"]; }
            set { this["ChooseWatchFoldersPath"] = value; }
        }

        /// <summary>
        /// The default string is turned into a DateTime by its type converter, so it must stay in a
        /// form that converter accepts.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2000-01-01")]
        public System.DateTime DateLastCheckedForUpdates
        {
            get { return (System.DateTime)this["DateLastCheckedForUpdates"]; }
            set { this["DateLastCheckedForUpdates"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultSoundcard
        {
            get { return (string)this["DefaultSoundcard"]; }
            set { this["DefaultSoundcard"] = value; }
        }

        /// <summary>
        /// Starts true for a user with no saved settings; it reads false only after code sets it
        /// and Save persists it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool FirstRun
        {
            get { return (bool)this["FirstRun"]; }
            set { this["FirstRun"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ImportedWatchedFilesFromDaldeLor2
        {
            get { return (bool)this["ImportedWatchedFilesFromDaldeLor2"]; }
            set { this["ImportedWatchedFilesFromDaldeLor2"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ProcessorInformation
        {
            get { return (string)this["ProcessorInformation"]; }
            set { this["ProcessorInformation"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowQuickViewInfo
        {
            get { return (bool)this["ShowQuickViewInfo"]; }
            set { this["ShowQuickViewInfo"] = value; }
        }
    }
}
