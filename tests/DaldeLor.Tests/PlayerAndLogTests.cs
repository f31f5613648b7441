/*
 * Checks the Windows Media Player control and the logger. The player's open state, play state and
 * media errors must appear in the log, and disposing it must stop and close the media. LogInfo
 * writes only while logging is on, but a forced LogException writes regardless. Both tests read
 * the shared log through TestLog.
 */
using System;
using System.IO;
using DaldeLor.Helper;
using DaldeLor.WPF;
using Xunit;

namespace DaldeLor.Tests
{
    public class PlayerAndLogTests
    {
        [Fact]
        public void ThePlayerOpensAFileLogsAMissingOneAndClosesWhenDisposed()
        {
            Utility.LoggingEnabled = true;
            string file = Path.Combine(TestLog.NewTempFolder(), "song.wav");
            File.WriteAllText(file, "RIFF");
            // Only log text after this offset is checked, so entries from earlier tests cannot
            // satisfy the asserts.
            int start = TestLog.Read().Length;

            // Disposing the control must stop playback and close the media; the last two asserts
            // read this from the log.
            using (var player = new WindowsMediaPlayerUserControl())
            {
                player.ConvertAudioFile(file);
                Assert.Contains("Open state changed to wmposMediaOpen", TestLog.Read().Substring(start));
                Assert.DoesNotContain("Media error:", TestLog.Read().Substring(start));
                player.ConvertAudioFile(file + ".missing");
                Assert.Contains("Media error:", TestLog.Read().Substring(start));
                player.ConvertAudioFile(file);
            }
            string log = TestLog.Read().Substring(start);
            Assert.Contains("Play state changed to wmppsStopped", log);
            Assert.EndsWith("Open state changed to wmposUndefined" + Environment.NewLine, log);
        }

        [Fact]
        public void LinesAreWrittenOnlyWhileLoggingIsOn()
        {
            // Fresh GUIDs make each logged line unique, so older log text cannot match.
            string on = Guid.NewGuid().ToString(), off = Guid.NewGuid().ToString(), forced = Guid.NewGuid().ToString();
            try
            {
                Utility.LoggingEnabled = false;
                Utility.LogInfo(off);
                Utility.LogException(forced, new Exception("failure"), true);
                Utility.LoggingEnabled = true;
                Utility.LogInfo(on);
            }
            finally
            {
                Utility.LoggingEnabled = true;
            }
            string log = TestLog.Read();
            Assert.DoesNotContain(off, log);
            Assert.Contains(forced + " System.Exception: failure", log);
            // Each line is expected to begin with a date and a time to the millisecond.
            Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} " + on, log);
        }
    }
}
