using System;
using System.IO;
using System.Drawing;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// One style file of a font family.
    /// </summary>
    public class FontFile
    {
        public string FilePath;

        public string StyleName;

        public FontStyle FontStyle;

        public bool Selected = false;

        public FontFile(string filePath, string styleName, FontStyle fontStyle)
        {
            this.FilePath = filePath;
            this.StyleName = styleName;
            this.FontStyle = fontStyle;
        }

        public string FileName
        {
            get
            {
                return Path.GetFileName(FilePath);
            }
        }

        /// <summary>
        /// True for a .ttf file whose name fits 8.3, the only files the printer takes.
        /// </summary>
        public bool IsTTF83
        {
            get
            {
                string name = FileName;

                return name.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) &&
                       name.Length <= 12 && name.IndexOf('.') == name.Length - 4;
            }
        }
    }
}
