/*
 * Loads the string table once from an embedded resource and reads length-prefixed UTF-16 strings
 * from it by byte offset. The resource name is the assembly name written twice, and its bytes pass
 * through ResourceDecoder.DecodeResource. Callers pass fixed offsets into the table.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace App.Core
{
    internal sealed class StringLookup
    {
        /// <summary>
        /// Holds the decoded table, and the offsets given to GetString index straight into it.
        /// </summary>
        internal static readonly byte[] StringData;

        static StringLookup()
        {
            if (StringData == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
                StringData = ResourceDecoder.DecodeResource(stream);
            }
        }

        internal static string GetString(int offset)
        {
            int length;
            // The length prefix varies in size. A clear high bit means one byte (0–127), bits 10
            // mean two bytes holding 14 bits, and bits 11 mean four bytes holding 30 bits. For
            // example, bytes 0x81 0x04 give (1 << 8) | 4 = 260.
            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset++;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = (StringData[offset] & ~0x80) << 8;
                length |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringData[offset] & ~0xC0) << 24;
                length |= StringData[offset + 1] << 16;
                length |= StringData[offset + 2] << 8;
                length |= StringData[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so a string of n UTF-16 characters has
            // length 2n.
            string value = Encoding.Unicode.GetString(StringData, offset, length);
            // Interning makes repeated lookups of equal text return one shared instance.
            return string.Intern(value);
        }
    }
}
