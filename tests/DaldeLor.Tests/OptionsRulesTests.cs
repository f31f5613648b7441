/*
 * Checks settings and naming rules. AppSettings must round-trip through its file and fall back to
 * defaults when no file exists. Encoder descriptions must match the tags in Options.xaml.
 * AudioFile must build output names from the chosen fields, default settings must supply a naming
 * pattern, an unknown sound device must be refused, and the recommended conversion speed must be
 * clamped. Tests that change shared Settings.Default values restore them in finally blocks so
 * later tests see the original state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using DaldeLor.Helper;
using DaldeLor.WPF;
using DaldeLor.WPF.Properties;
using Xunit;

namespace DaldeLor.Tests
{
    public class OptionsRulesTests
    {
        [Fact]
        public void AppSettingsAreSavedAndReadBackAndDefaultWithoutAFile()
        {
            // Deleting the settings file forces GetApplicationSettings to return defaults, which
            // the next two asserts check.
            File.Delete(AppSettings.GetSettingsPath());
            AppSettings defaults = Utility.GetApplicationSettings();
            Assert.Equal(160, defaults.WMASettings.BitrateStandard);
            Assert.Equal(75, defaults.WMASettings.VBRQualityPro);

            defaults.BassEncoderType = EncoderType.WavPack;
            defaults.WinampAACOutput = WinampAACOutput.CBR_aac;
            defaults.WMASettings.UsePro = true;
            defaults.WMASettings.BitratePro = 256;
            defaults.WMASettings.SampleRate = 48000;
            // Saving writes to the same path, so the second read must come from the file; each
            // changed field is compared after reading back.
            defaults.SaveAppSettings();

            AppSettings read = Utility.GetApplicationSettings();
            Assert.Equal(EncoderType.WavPack, read.BassEncoderType);
            Assert.Equal(WinampAACOutput.CBR_aac, read.WinampAACOutput);
            Assert.True(read.WMASettings.UsePro);
            Assert.Equal(256, read.WMASettings.BitratePro);
            Assert.Equal(48000, read.WMASettings.SampleRate);
        }

        [Fact]
        public void EncoderDescriptionsAreTheOptionsListTagsBothWays()
        {
            // The path climbs five folders from the test output folder to reach the WPF project's
            // Options.xaml, so it depends on the build output staying at that depth.
            string xaml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "DaldeLor.WPF", "src", "DaldeLor", "WPF", "Options.xaml");
            XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            // Single throws unless exactly one ListBox carries the XAML name encoderList; the Tag
            // of each of its ListBoxItems is collected.
            var tags = XDocument.Load(xaml).Descendants(presentation + "ListBox")
                .Single(e => (string)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) == "encoderList")
                .Elements(presentation + "ListBoxItem").Select(e => (string)e.Attribute("Tag"));

            var encoders = Enum.GetValues(typeof(EncoderType)).Cast<EncoderType>();
            // Both sides are sorted, so order does not matter but the sets of strings, duplicates
            // included, must match exactly.
            Assert.Equal(tags.OrderBy(t => t), encoders.Select(e => e.ToDescriptionString()).OrderBy(t => t));
            foreach (EncoderType encoder in encoders)
                Assert.Equal(encoder, Utility.GetEncoderTypeFromDescriptionString(encoder.ToDescriptionString().ToUpperInvariant()));
        }

        [Fact]
        public void OutputNamesFollowTheChosenFieldsOrTheOriginal()
        {
            var file = new AudioFile { Filename = Path.Combine("music", "in", "Song.wav"), Artist = "Band", Title = "Tune", Track = "07" };
            var choices = new ArrayList { "Track", "Artist", "Title" };
            // With Track, Artist and Title joined by " - ", the name is "07 - Band - Tune" in
            // folder out, with no extension.
            Assert.Equal(Path.Combine("out", "07 - Band - Tune"), file.GetOutputFilename(choices, "out", " - ", false, false));
            // The fourth argument set to true keeps the source's base name "Song" instead of the
            // chosen fields.
            Assert.Equal(Path.Combine("out", "Song"), file.GetOutputFilename(choices, "out", " - ", true, false));
            // The fifth argument set to true places the name beside the source in music/in and
            // ignores "out"; here "Filename" contributes the source's base name.
            Assert.Equal(Path.Combine("music", "in", "Band_Song"), file.GetOutputFilename(new ArrayList { "Artist", "Filename" }, "out", "_", false, true));
        }

        [Fact]
        public void TheDefaultPatternNamesTheSampleArtistThenTitleAndAnEmptiedOneStaysEmpty()
        {
            ArrayList saved = Settings.Default.FilenameOutput;
            try
            {
                // A null pattern makes SetDefaultSettings supply the default, which names the
                // sample file "Artist - Title"; the separator is stored XML-encoded, so it is
                // decoded first.
                Settings.Default.FilenameOutput = null;
                UtilityWPF.SetDefaultSettings();
                string separator = XmlConvert.DecodeName(Settings.Default.FilenameOutputSeparator);
                Assert.Equal(Path.Combine("out", "Artist - Title"), Utility.GetAudioFileForNaming().GetOutputFilename(Settings.Default.FilenameOutput, "out", separator, false, false));

                // An empty list is not null, so SetDefaultSettings must leave it empty.
                Settings.Default.FilenameOutput = new ArrayList();
                UtilityWPF.SetDefaultSettings();
                Assert.Empty(Settings.Default.FilenameOutput);
            }
            finally
            {
                Settings.Default.FilenameOutput = saved;
            }
        }

        [Fact]
        public void AnUnknownSoundcardIsNotMadeTheDefault()
        {
            string saved = Settings.Default.DefaultSoundcard;
            // The test expects a "not found" message and no change to the stored default
            // soundcard.
            string result = AudioDevices.SetSoundDeviceAsDefault("No Such Device");
            Assert.Contains("not found", result);
            Assert.Equal(saved, Settings.Default.DefaultSoundcard);
        }

        [Fact]
        public void TheRecommendedSpeedStaysWithinRealtimeAndSixteen()
        {
            // Worked values: 0 gives 1 (realtime), 200 gives 4, and a very large input stops at
            // 16.
            Assert.Equal(1, Utility.GetRecommendedRealtimeConversionSpeed(0));
            Assert.Equal(4, Utility.GetRecommendedRealtimeConversionSpeed(200));
            Assert.Equal(16, Utility.GetRecommendedRealtimeConversionSpeed(100000));
        }
    }
}
