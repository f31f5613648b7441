using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DaldeLor.WPF.Properties;
using Un4seen.Bass;

namespace DaldeLor.Helper
{
    public enum AudioDeviceInfo
    {
        Output
    }

    public static class AudioDevices
    {
        /// <summary>
        /// The names of the sound devices, as Bass lists them.
        /// </summary>
        public static List<string> GetAudioDevices(AudioDeviceInfo kind)
        {
            return Bass.BASS_GetDeviceInfos().Select(d => d.name).ToList();
        }

        /// <summary>
        /// Makes the named device DaldeLor's default soundcard, saved with the other settings.
        /// </summary>
        public static string SetSoundDeviceAsDefault(string name)
        {
            if (!GetAudioDevices(AudioDeviceInfo.Output).Contains(name))
                return "The soundcard '" + name + "' was not found.";
            Settings.Default.DefaultSoundcard = name;
            return "'" + name + "' is now DaldeLor's default soundcard.";
        }
    }

    public static class DirectXDeviceInformation
    {
        public static bool IsMuvEnumVirtualCableInstalled()
        {
            return AudioDevices.GetAudioDevices(AudioDeviceInfo.Output)
                .Any(d => d.IndexOf(MuvEnumVirtualCable.DeviceName, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    /// <summary>
    /// The virtual cable's repair and disable programs are installed beside DaldeLor.
    /// </summary>
    public static class MuvEnumVirtualCable
    {
        internal const string DeviceName = "Virtual Cable";

        public static void LoadRepairExecutable()
        {
            Utility.StartProcess(Path.Combine(Utility.GetInstallPath(), "MVCRepair.exe"), string.Empty);
        }

        public static void LoadDisableExecutable()
        {
            Utility.StartProcess(Path.Combine(Utility.GetInstallPath(), "MVCDisable.exe"), string.Empty);
        }
    }
}
