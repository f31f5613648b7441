// Stand-in for the Bass.Net audio library (Un4seen.Bass), which is not served; sound devices are
// not rebuilt. It holds only what DaldeLor calls: the registration, which lifts nothing, and the
// list of this machine's sound devices, read from the sound cards the system lists (an empty list
// is a valid answer).
using System.Collections.Generic;
using System.IO;

namespace Un4seen.Bass
{
    public static class BassNet
    {
        public static void Registration(string email, string registrationKey)
        {
        }
    }

    public sealed class BASS_DEVICEINFO
    {
        public string name;
        public string driver;
    }

    public static class Bass
    {
        private const string SoundCardsPath = "/proc/asound/cards";

        /// <summary>
        /// The output devices. Each card's line reads " 0 [ID   ]: DRIVER - NAME".
        /// </summary>
        public static BASS_DEVICEINFO[] BASS_GetDeviceInfos()
        {
            var devices = new List<BASS_DEVICEINFO>();
            if (File.Exists(SoundCardsPath))
            {
                foreach (string line in File.ReadAllLines(SoundCardsPath))
                {
                    int colon = line.IndexOf("]: ");
                    int dash = line.IndexOf(" - ", colon + 1);
                    if (colon > 0 && dash > colon)
                        devices.Add(new BASS_DEVICEINFO { driver = line.Substring(colon + 3, dash - colon - 3).Trim(), name = line.Substring(dash + 3).Trim() });
                }
            }
            return devices.ToArray();
        }
    }
}
