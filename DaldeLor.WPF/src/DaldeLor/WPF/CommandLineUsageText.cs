/*
 * Shows command-line help by building a usage description from the option parser, rendering it as
 * an HTML page into memory, copying that page to a randomly named .htm file in the temp folder and
 * handing the file path to Utility.StartProcessOnThread to open.
 */
namespace DaldeLor.WPF
{
    using CommandLine.OptParse;
    using DaldeLor.Helper;
    using System.IO;

    public static class CommandLineUsageText
    {
        public static void ShowDaldeLorCommandLineHelp(Parser parser)
        {
            var usageBuilder = new UsageBuilder();

            // Do not group the options by category
            usageBuilder.GroupOptionsByCategory = false;

            // Setup usage
            usageBuilder.BeginSection("Usage");
            usageBuilder.AddParagraph("DaldeLor.WPF.exe [-f file|folder|list.mpl ...] [-w folder ...] [-i] [-s] [-?]");
            usageBuilder.EndSection();

            // Setup options
            usageBuilder.BeginSection("Options");
            // The option list comes from the parser passed in, so the page shows whatever options
            // that parser was set up with.
            usageBuilder.AddOptions(parser);
            usageBuilder.EndSection();

            // Generate HTML
            using (var s = new MemoryStream())
            {
                usageBuilder.ToHtml(s, OptStyle.Unix, null, true, "DaldeLor.WPF.exe --help");
                // The page ends where the writing stopped, so the reader starts from the beginning.
                s.Position = 0;
                using (var reader = new StreamReader(s))
                {
                    // Errors while creating, writing or opening the file are caught and dropped,
                    // so a failure here simply shows nothing.
                    try
                    {
                        string path = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), "htm"));
                        using (var writer = new StreamWriter(path))
                        {
                            writer.WriteLine(reader.ReadToEnd());
                            writer.Close();
                        }
                        Utility.StartProcessOnThread(path);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
