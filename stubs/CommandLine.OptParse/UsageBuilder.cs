// Stand-in for the CSharpOptParse library, written from the project's callers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace CommandLine.OptParse
{
    /// <summary>Builds a usage page from sections of paragraphs and a parser's options.</summary>
    public class UsageBuilder
    {
        private const string DefaultStyle =
            "body { font-family: sans-serif; margin: 2em; }\n" +
            "dt { font-family: monospace; font-weight: bold; margin-top: 0.5em; }\n" +
            "dd { margin-left: 2em; }\n";

        private readonly List<Section> sections = new List<Section>();
        private Section current;

        /// <summary>When true, options are written under a heading per category.</summary>
        public bool GroupOptionsByCategory { get; set; }

        public void BeginSection(string name)
        {
            current = new Section { Name = name };
            sections.Add(current);
        }

        public void AddParagraph(string text)
        {
            current.Paragraphs.Add(text);
        }

        public void AddOptions(Parser parser)
        {
            current.Options.AddRange(parser.Options);
        }

        public void EndSection()
        {
            current = null;
        }

        /// <summary>
        /// Writes a UTF-8 HTML page to the stream, leaving it open with its position after the page.
        /// </summary>
        public void ToHtml(Stream stream, OptStyle style, string cssStyleSheet, bool includeDefaultStyle, string title)
        {
            using (var w = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                w.WriteLine("<!DOCTYPE html>");
                w.WriteLine("<html>");
                w.WriteLine("<head>");
                w.WriteLine("<meta charset=\"utf-8\">");
                w.WriteLine("<title>" + WebUtility.HtmlEncode(title) + "</title>");
                if (cssStyleSheet != null)
                {
                    w.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + WebUtility.HtmlEncode(cssStyleSheet) + "\">");
                }
                if (includeDefaultStyle)
                {
                    w.WriteLine("<style>\n" + DefaultStyle + "</style>");
                }
                w.WriteLine("</head>");
                w.WriteLine("<body>");
                w.WriteLine("<h1>" + WebUtility.HtmlEncode(title) + "</h1>");
                foreach (var section in sections)
                {
                    w.WriteLine("<h2>" + WebUtility.HtmlEncode(section.Name) + "</h2>");
                    foreach (string paragraph in section.Paragraphs)
                    {
                        w.WriteLine("<p>" + WebUtility.HtmlEncode(paragraph) + "</p>");
                    }
                    if (GroupOptionsByCategory)
                    {
                        foreach (var group in section.Options.GroupBy(o => o.Category ?? "General"))
                        {
                            w.WriteLine("<h3>" + WebUtility.HtmlEncode(group.Key) + "</h3>");
                            WriteOptions(w, group);
                        }
                    }
                    else if (section.Options.Count > 0)
                    {
                        WriteOptions(w, section.Options);
                    }
                }
                w.WriteLine("</body>");
                w.WriteLine("</html>");
            }
        }

        private static void WriteOptions(TextWriter w, IEnumerable<Parser.Option> options)
        {
            w.WriteLine("<dl>");
            foreach (var option in options)
            {
                string value = option.ValType == OptValType.MultValue ? " VALUE" : "";
                var names = new List<string>();
                if (option.ShortName != null)
                {
                    names.Add("-" + option.ShortName + value);
                }
                names.AddRange(option.LongNames.Select(n => "--" + n + value));
                w.WriteLine("<dt>" + WebUtility.HtmlEncode(string.Join(", ", names)) + "</dt>");
                w.WriteLine("<dd>" + WebUtility.HtmlEncode(option.Description ?? "") + "</dd>");
            }
            w.WriteLine("</dl>");
        }

        private class Section
        {
            public string Name { get; set; }
            public List<string> Paragraphs { get; } = new List<string>();
            public List<Parser.Option> Options { get; } = new List<Parser.Option>();
        }
    }
}
