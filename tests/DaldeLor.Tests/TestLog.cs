using System;
using System.IO;
using System.Threading;
using DaldeLor.Helper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaldeLor.Tests
{
    /// <summary>
    /// Reads the program's log, which the tests share with the program's own runs.
    /// </summary>
    internal static class TestLog
    {
        public static string Read()
        {
            string path = Path.Combine(Utility.GetLogPath(), "DaldeLor.log");
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// Waits for what another process writes.
        /// </summary>
        public static bool WaitFor(Func<string, bool> written, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (written(Read()))
                    return true;
                Thread.Sleep(200);
            }
            return false;
        }

        public static string NewTempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "daldelor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
