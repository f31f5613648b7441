using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DaldeLor.ShellExtensions;
using Microsoft.Win32;

namespace DaldeLor.Helper
{
    /// <summary>
    /// The main program's part of Utility: the members that only it uses. The shared part is
    /// compiled from the shell extension's Utility.cs.
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// The trial state is kept under the product's key in the user's registry, outside the
        /// user settings, so Restore Defaults does not reset it.
        /// </summary>
        private const string TrialKeyPath = @"Software\TalvaBex\DaldeLor3";
        private const int TrialConversions = 10;
        private const int ExtendedTrialConversions = 20;
        private static readonly TimeSpan TrialExtensionLength = TimeSpan.FromDays(14);
        private static readonly object logLock = new object();

        public static readonly string[] VideoFileExtensions = { ".avi", ".flv", ".mkv", ".mov", ".mp4", ".mpg", ".wmv" };

        /// <summary>
        /// Always converted, so the file types list can never be emptied.
        /// </summary>
        public static readonly string[] ProtectedExtensionsToNotShow = { ".mp3", ".wav", ".wma" };

        private static readonly string[] AudioFileExtensions = { ".aac", ".ac3", ".aif", ".aiff", ".ape", ".flac", ".m4a", ".mp2", ".mp3", ".mpc", ".ogg", ".wav", ".wma", ".wv" };

        public static bool LoggingEnabled { get; set; }

        #region Trial
        /// <summary>
        /// The trial's conversion limit, raised while a granted extension lasts.
        /// </summary>
        public static int MAXCONVERSIONS
        {
            get
            {
                DateTime? extended = GetTrialExtensionDate();
                return extended.HasValue && DateTime.Now - extended.Value < TrialExtensionLength
                    ? ExtendedTrialConversions : TrialConversions;
            }
        }

        /// <summary>
        /// The conversions used in the trial.
        /// </summary>
        public static int TrialConversionsUsed
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKeyPath))
                {
                    return GetTrialConversionsUsed(key);
                }
            }
        }

        private static int GetTrialConversionsUsed(RegistryKey key)
        {
            return Convert.ToInt32(key.GetValue("Conversions", 0));
        }

        /// <summary>
        /// Counts one conversion; the start adds one for each file it opens. The count is read
        /// through the key that writes it: a second handle on the key, disposed while this one is
        /// open, leaves this one unusable under Mono.
        /// </summary>
        public static void AddTrialConversion()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKeyPath))
            {
                key.SetValue("Conversions", GetTrialConversionsUsed(key) + 1);
            }
        }

        public static bool IsTrialExtended()
        {
            return GetTrialExtensionDate().HasValue;
        }

        /// <summary>
        /// Grants the one two-week extension; false when it was granted before.
        /// </summary>
        public static bool ExtendTrial()
        {
            if (IsTrialExtended())
                return false;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKeyPath))
            {
                key.SetValue("Extended", DateTime.Now.ToBinary().ToString());
            }
            return true;
        }

        private static DateTime? GetTrialExtensionDate()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKeyPath))
            {
                string value = key.GetValue("Extended") as string;
                return value == null ? (DateTime?)null : DateTime.FromBinary(long.Parse(value));
            }
        }
        #endregion

        #region Log
        public static string GetLogPath()
        {
            string path = Path.Combine(GetApplicationPath(), "Logs");
            TryCreateDirectory(path);
            return path;
        }

        public static void LogInfo(string text)
        {
            WriteLog(text, false);
        }

        public static void LogException(string text, Exception ex)
        {
            LogException(text, ex, false);
        }

        /// <summary>
        /// With alwaysLog the exception is written even while logging is off.
        /// </summary>
        public static void LogException(string text, Exception ex, bool alwaysLog)
        {
            WriteLog(text + " " + ex, alwaysLog);
        }

        private static void WriteLog(string text, bool alwaysLog)
        {
            if (!LoggingEnabled && !alwaysLog)
                return;
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(Path.Combine(GetLogPath(), "DaldeLor.log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Settings
        /// <summary>
        /// The saved encoder settings, or the defaults when none are saved or the file can't be read.
        /// </summary>
        public static AppSettings GetApplicationSettings()
        {
            try
            {
                using (var reader = new StreamReader(AppSettings.GetSettingsPath()))
                {
                    return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(reader);
                }
            }
            catch
            {
                return new AppSettings();
            }
        }

        /// <summary>
        /// The user settings file, which Restore Defaults deletes.
        /// </summary>
        public static string GetConfigurationPath()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
        }

        /// <summary>
        /// Maps an encoder list Tag back to its encoder, ignoring case; an unknown text gives LAME,
        /// whose options the Options window also shows for it.
        /// </summary>
        public static EncoderType GetEncoderTypeFromDescriptionString(string description)
        {
            foreach (EncoderType encoder in Enum.GetValues(typeof(EncoderType)))
                if (string.Equals(encoder.ToDescriptionString(), description, StringComparison.OrdinalIgnoreCase))
                    return encoder;
            return EncoderType.Lame;
        }
        #endregion

        #region Files
        /// <summary>
        /// Every type DaldeLor converts, audio and video, as lower-case extensions with the dot.
        /// </summary>
        public static List<string> GetAllSupportedFileExtensions()
        {
            return AudioFileExtensions.Concat(VideoFileExtensions).OrderBy(e => e).ToList();
        }

        /// <summary>
        /// The sample file whose name the Options preview shows.
        /// </summary>
        public static AudioFile GetAudioFileForNaming()
        {
            return new AudioFile
            {
                Filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "Sample Song.wav"),
                Artist = "Artist",
                Album = "Album",
                Title = "Title",
                Track = "01",
                Year = "2010",
                Genre = "Genre"
            };
        }

        public static bool VerifyLameEncoder()
        {
            return File.Exists(Path.Combine(GetInstallPath(), "lame.exe"));
        }

        public static bool VerifyWinampMP4Encoder()
        {
            return File.Exists(Path.Combine(GetInstallPath(), "enc_aacplus.dll"));
        }
        #endregion

        #region System
        public static string GetSystemInfo()
        {
            var info = new StringBuilder();
            info.AppendLine("OS: " + GetOSDescription());
            info.AppendLine("Processor: " + GetProcessorDescription());
            info.AppendLine("Memory: " + new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory / (1024 * 1024) + " MB");
            info.Append("Runtime: " + Environment.Version);
            return info.ToString();
        }

        internal static string GetOSDescription()
        {
            return Environment.OSVersion + (OSInfo.Is64BitOS() ? " (64-bit)" : " (32-bit)");
        }

        internal static string GetProcessorDescription()
        {
            return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") + " x" + Environment.ProcessorCount;
        }

        /// <summary>
        /// How many times faster than realtime the player may run a conversion, from the CPU speed
        /// that the CPU test measured in steps per microsecond (see UtilityWPF.TestCPUSpeed): one
        /// more for every 50, from 1 (untested or slow) to 16.
        /// </summary>
        public static int GetRecommendedRealtimeConversionSpeed(double cpuSpeed)
        {
            return Math.Max(1, Math.Min(16, (int)(cpuSpeed / 50)));
        }
        #endregion
    }
}
