using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace DaldeLor.Helper
{
    public enum EncoderType
    {
        [Description("FLAC")] FLAC,
        [Description("LAME MP3")] Lame,
        [Description("Winamp AAC")] Winamp,
        [Description("Musepack")] MPC,
        [Description("Ogg Vorbis")] OggVorbis,
        [Description("WAV")] PCM,
        [Description("Windows Media Audio")] WindowsMedia,
        [Description("WavPack")] WavPack
    }

    public enum AudioVideoOrBoth
    {
        AudioOnly,
        AudioAndVideo
    }

    /// <summary>
    /// The Winamp AAC panel's output choice; the Options preview maps it to .vbr, .aac or .m4a.
    /// </summary>
    public enum WinampAACOutput
    {
        VBR_AAC,
        CBR_aac,
        ABR_m4aHalfD
    }

    public static class EncoderTypeExtensions
    {
        /// <summary>
        /// The Description of the member, which is the Tag of its item in the Options encoder list.
        /// </summary>
        public static string ToDescriptionString(this EncoderType encoder)
        {
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(
                typeof(EncoderType).GetField(encoder.ToString()), typeof(DescriptionAttribute));
            return attribute.Description;
        }
    }

    /// <summary>
    /// The WMA panel's settings. The defaults are entries of the panel's slider tables: CBR 160 for
    /// both codecs, VBR quality 75, stereo at 44100.
    /// </summary>
    public sealed class WMASettings
    {
        public bool UsePro;
        public bool UseLossless;
        public bool UseVBRStandard;
        public bool UseVBRPro;
        public bool ForceStandard;
        public int VBRQualityStandard = 75;
        public int VBRQualityPro = 75;
        public int BitrateStandard = 160;
        public int BitratePro = 160;
        public int Channels = 2;
        public int SampleRate = 44100;
    }

    /// <summary>
    /// The encoder settings, kept in a file of their own in the application data folder.
    /// Utility.GetApplicationSettings reads that file again on every call, so what one panel saves
    /// the next one reads.
    /// </summary>
    public sealed class AppSettings
    {
        public EncoderType BassEncoderType;
        public WinampAACOutput WinampAACOutput;
        public WMASettings WMASettings = new WMASettings();

        internal static string GetSettingsPath()
        {
            return Path.Combine(Utility.GetApplicationPath(), "AppSettings.xml");
        }

        public void SaveAppSettings()
        {
            using (var writer = new StreamWriter(GetSettingsPath()))
            {
                new XmlSerializer(typeof(AppSettings)).Serialize(writer, this);
            }
        }
    }
}
