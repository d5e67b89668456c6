using System;
using System.IO;
using System.Text;
using System.Drawing;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Finds the font files of the user's fonts folder by the names inside them.
    /// </summary>
    public static class FontUtils
    {
        // Name IDs of the font file's name table.
        private const int FamilyNameID = 1;
        private const int StyleNameID = 2;
        private const int FullNameID = 4;
        private const int TypographicFamilyNameID = 16;

        /// <summary>
        /// The family's files in the user's fonts folder; null when there is none.
        /// </summary>
        public static FontData GetFontDataFromName(string familyName)
        {
            FontData fontData = new FontData(familyName);

            foreach (string filePath in FontFilePaths())
            {
                byte[] font = ReadFont(filePath);

                if (font != null &&
                    (string.Equals(GetName(font, FamilyNameID), familyName, StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(GetName(font, TypographicFamilyNameID), familyName, StringComparison.OrdinalIgnoreCase)))
                {
                    fontData.FontFiles.Add(new FontFile(filePath, GetName(font, StyleNameID), GetFontStyle(font)));
                }
            }

            return (fontData.FontFiles.Count > 0) ? fontData : null;
        }

        /// <summary>
        /// The family of the local font file named fileName, in any letter case, with match set to
        /// that file's index in FontFiles; null when there is no such file.
        /// </summary>
        public static FontData GetFontDataFromFile(string fileName, ref int match)
        {
            foreach (string filePath in FontFilePaths())
            {
                byte[] font;

                if (Path.GetFileName(filePath).Equals(fileName, StringComparison.OrdinalIgnoreCase) &&
                    (font = ReadFont(filePath)) != null)
                {
                    FontData fontData = GetFontDataFromName(GetName(font, FamilyNameID));

                    for (match = 0; fontData.FontFiles[match].FilePath != filePath; match++)
                    {
                    }

                    return fontData;
                }
            }

            return null;
        }

        /// <summary>
        /// The full font name of the file, as a Flash line of Fonts.def carries it.
        /// </summary>
        public static string FontListName(FontData fontData, int match)
        {
            return GetName(ReadFont(fontData.FontFiles[match].FilePath), FullNameID);
        }

        private static string[] FontFilePaths()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

            if (!Directory.Exists(folder))
            {
                return new string[0];
            }

            string[] paths = Directory.GetFiles(folder);
            Array.Sort(paths, StringComparer.OrdinalIgnoreCase);

            return paths;
        }

        /// <summary>
        /// The file's bytes when it is a TrueType or OpenType font, otherwise null.
        /// </summary>
        private static byte[] ReadFont(string filePath)
        {
            byte[] font = File.ReadAllBytes(filePath);

            if (font.Length < 12)
            {
                return null;
            }

            int version = (ReadUInt16(font, 0) << 16) | ReadUInt16(font, 2);

            return (version == 0x00010000 || version == 0x4F54544F || version == 0x74727565) ? font : null;
        }

        private static int ReadUInt16(byte[] font, int offset)
        {
            return (font[offset] << 8) | font[offset + 1];
        }

        /// <summary>
        /// Offset of the table with the tag, or -1 when the font has none.
        /// </summary>
        private static int FindTable(byte[] font, string tag)
        {
            int numTables = ReadUInt16(font, 4);

            for (int i = 0; i < numTables; i++)
            {
                int record = 12 + i * 16;

                if (Encoding.ASCII.GetString(font, record, 4) == tag)
                {
                    return (ReadUInt16(font, record + 8) << 16) | ReadUInt16(font, record + 10);
                }
            }

            return -1;
        }

        /// <summary>
        /// A name from the name table, the Windows English one first; null when there is none.
        /// </summary>
        private static string GetName(byte[] font, int nameID)
        {
            int table = FindTable(font, "name");
            string name = null;

            if (table < 0)
            {
                return null;
            }

            int count = ReadUInt16(font, table + 2);
            int strings = table + ReadUInt16(font, table + 4);

            for (int i = 0; i < count; i++)
            {
                int record = table + 6 + i * 12;
                int platformID = ReadUInt16(font, record);

                if (ReadUInt16(font, record + 6) != nameID)
                {
                    continue;
                }

                int length = ReadUInt16(font, record + 8);
                int offset = strings + ReadUInt16(font, record + 10);

                // Macintosh names are one byte a character, Unicode and Windows ones UTF-16.
                string value = (platformID == 1) ? Encoding.ASCII.GetString(font, offset, length) :
                                                   Encoding.BigEndianUnicode.GetString(font, offset, length);

                if (platformID == 3 && ReadUInt16(font, record + 4) == 0x409)
                {
                    return value;
                }

                if (name == null)
                {
                    name = value;
                }
            }

            return name;
        }

        /// <summary>
        /// Bold and italic as the macStyle of the font's head table declares them.
        /// </summary>
        private static FontStyle GetFontStyle(byte[] font)
        {
            int macStyle = ReadUInt16(font, FindTable(font, "head") + 44);
            FontStyle style = FontStyle.Regular;

            if ((macStyle & 1) != 0)
            {
                style |= FontStyle.Bold;
            }

            if ((macStyle & 2) != 0)
            {
                style |= FontStyle.Italic;
            }

            return style;
        }
    }
}
