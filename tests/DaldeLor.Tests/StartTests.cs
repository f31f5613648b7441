/*
 * Checks the program's start. The OptParse parser fills Arguments from short and long options and
 * rejects bad command lines. Main returns 1 on a bad line and 0 after writing an HTML help page.
 * GetFilesToConvert expands a folder, an .mpl list or a single path. The trial limit and the
 * one-time extension must hold. Trial state is shared across tests, so counts are checked as lower
 * bounds.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using CommandLine.OptParse;
using DaldeLor.Helper;
using DaldeLor.WPF;
using DaldeLor.WPF.Properties;
using Xunit;

namespace DaldeLor.Tests
{
    public class StartTests
    {
        [Fact]
        public void OptionsParseShortAndLongIntoArguments()
        {
            var arguments = new Arguments();
            // Values follow their options: -f gives a, --file gives b and c, -w gives d and
            // --watchfolders gives e. The flags -i and -s take no value.
            new Parser(arguments).Parse(new[] { "-f", "a", "--file", "b", "c", "-w", "d", "--watchfolders", "e", "-i", "-s" });
            Assert.Equal(new[] { "a", "b", "c" }, arguments.Files.Cast<string>());
            Assert.Equal(new[] { "d", "e" }, arguments.WatchFolders.Cast<string>());
            Assert.True(arguments.RunFromInstaller && arguments.ShowAudioDeviceWindow && !arguments.Help);

            var longFlags = new Arguments();
            new Parser(longFlags).Parse(new[] { "--installer", "--soundcard", "--help" });
            Assert.True(longFlags.RunFromInstaller && longFlags.ShowAudioDeviceWindow && longFlags.Help);
            var shortHelp = new Arguments();
            new Parser(shortHelp).Parse(new[] { "-?" });
            Assert.True(shortHelp.Help);
        }

        [Theory]
        [InlineData("-x")]
        [InlineData("--file")]
        [InlineData("stray")]
        public void TheStartRefusesABadCommandLine(string argument)
        {
            Assert.Throws<ParseException>(() => new Parser(new Arguments()).Parse(new[] { argument }));
            Assert.Equal(1, Program.Main(new[] { argument }));
        }

        [Fact]
        public void HelpWritesAPageOfEveryOptionWithItsDescription()
        {
            DateTime before = DateTime.Now.AddSeconds(-1);
            Assert.Equal(0, Program.Main(new[] { "--help" }));

            string page = File.ReadAllText(new DirectoryInfo(Path.GetTempPath()).GetFiles("*.htm")
                .Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last().FullName);
            // Every member marked with OptDefAttribute must appear on the page with its long name,
            // its short name and its HTML-encoded description.
            foreach (MemberInfo member in typeof(Arguments).GetMembers().Where(m => m.GetCustomAttribute<OptDefAttribute>() != null))
            {
                Assert.Contains("--" + member.GetCustomAttribute<LongOptionNameAttribute>().Name, page);
                Assert.Contains("-" + member.GetCustomAttribute<ShortOptionNameAttribute>().Name, page);
                Assert.Contains(System.Net.WebUtility.HtmlEncode(member.GetCustomAttribute<DescriptionAttribute>().Description), page);
            }
        }

        [Fact]
        public void EntriesGiveTheirFilesLessTheExcludedTypes()
        {
            string folder = TestLog.NewTempFolder();
            foreach (string name in new[] { "a.flac", "b.MP3", "c.mp4", "d.txt" })
                File.WriteAllText(Path.Combine(folder, name), "x");
            string list = Path.Combine(folder, "list.mpl");
            Utility.ToConvertSaveFilesToXML(new[] { "x.wav", "y.ogg" }.ToList(), list);
            ArrayList saved = Settings.Default.ExcludedFiletypes;
            try
            {
                Settings.Default.ExcludedFiletypes = new ArrayList { ".mp4" };
                // Only a.flac and b.MP3 are expected: the .mp4 is excluded by the setting, and
                // neither the text file nor the list itself is returned.
                Assert.Equal(new[] { "a.flac", "b.MP3" }, Program.GetFilesToConvert(folder).Select(Path.GetFileName).OrderBy(n => n));
            }
            finally
            {
                Settings.Default.ExcludedFiletypes = saved;
            }
            // An .mpl path yields its listed names, and any other path is returned unchanged, even
            // if no such file exists.
            Assert.Equal(new[] { "x.wav", "y.ogg" }, Program.GetFilesToConvert(list));
            Assert.Equal(new[] { "any.wav" }, Program.GetFilesToConvert("any.wav"));
        }

        [Fact]
        public void TheStartOpensNoFileOnceTheTrialLimitIsReached()
        {
            string folder = TestLog.NewTempFolder();
            // One file more than the limit, so the limit must be hit before every file is opened.
            string[] files = Enumerable.Range(0, Utility.MAXCONVERSIONS + 1).Select(i => Path.Combine(folder, i + ".wav")).ToArray();
            foreach (string file in files)
                File.WriteAllText(file, "x");

            // The start stops where WPF begins, which Mono does not have.
            Assert.ThrowsAny<Exception>(() => Program.Main(new[] { "-f", folder }));

            string log = TestLog.Read();
            // The check is >= because earlier tests may already have used conversions. The log
            // must name the count and the limit, and at least one file must never reach
            // "Converting".
            Assert.True(Utility.TrialConversionsUsed >= Utility.MAXCONVERSIONS);
            Assert.Contains("Trial limit reached: " + Utility.TrialConversionsUsed + " of " + Utility.MAXCONVERSIONS, log);
            Assert.True(files.Count(f => log.Contains("Converting " + f)) < files.Length);
        }

        [Fact]
        public void TheTrialIsExtendedOnceOnly()
        {
            // The first call's result is ignored, so the test holds whether or not the trial was
            // already extended; afterwards the trial must report extended and a second call must
            // return false.
            Utility.ExtendTrial();
            Assert.True(Utility.IsTrialExtended());
            Assert.False(Utility.ExtendTrial());
        }
    }
}
