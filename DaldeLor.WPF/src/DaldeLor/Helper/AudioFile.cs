using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DaldeLor.Helper
{
    /// <summary>
    /// A source file and its tags, which name the converted output.
    /// </summary>
    public sealed class AudioFile
    {
        public string Filename;
        public string Artist;
        public string Album;
        public string Title;
        public string Track;
        public string Year;
        public string Genre;

        /// <summary>
        /// The output folder and file name, without extension. The name joins the chosen fields
        /// (Artist, Album, Title, Track, Year, Genre, Filename) with the separator, unless the
        /// original name is kept; the folder is the source file's own when outputToOriginalFolder
        /// is set.
        /// </summary>
        public string GetOutputFilename(ArrayList choices, string outputFolder, string separator, bool keepOriginalFilename, bool outputToOriginalFolder)
        {
            string folder = outputToOriginalFolder ? Path.GetDirectoryName(Filename) : outputFolder;
            string name = keepOriginalFilename
                ? Path.GetFileNameWithoutExtension(Filename)
                : string.Join(separator, choices.Cast<string>().Select(GetField));
            return Path.Combine(folder ?? string.Empty, name);
        }

        private string GetField(string choice)
        {
            switch (choice)
            {
                case "Artist": return Artist;
                case "Album": return Album;
                case "Title": return Title;
                case "Track": return Track;
                case "Year": return Year;
                case "Genre": return Genre;
                default: return Path.GetFileNameWithoutExtension(Filename);
            }
        }
    }

    public sealed class FilenameOutputChoices
    {
        public FilenameOutputChoices(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public sealed class SelectedFilenameOutputChoices : ObservableCollection<FilenameOutputChoices>
    {
    }
}
