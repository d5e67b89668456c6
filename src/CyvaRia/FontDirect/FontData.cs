using System;
using System.IO;
using System.Collections.ObjectModel;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// A font family and its style files.
    /// </summary>
    public class FontData
    {
        public string FamilyName;

        public Collection<FontFile> FontFiles = new Collection<FontFile>();

        public FontData(string familyName)
        {
            this.FamilyName = familyName;
        }

        public void SelectFile(int index, bool selected)
        {
            FontFiles[index].Selected = selected;
        }

        /// <summary>
        /// Size of the selected files in KB, rounded up.
        /// </summary>
        public int SelectedSize
        {
            get
            {
                long size = 0;

                foreach (FontFile file in FontFiles)
                {
                    if (file.Selected)
                    {
                        size += new FileInfo(file.FilePath).Length;
                    }
                }

                return (int)((size + 1023) / 1024);
            }
        }
    }
}
