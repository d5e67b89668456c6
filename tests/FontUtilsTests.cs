/*
 * Checks FontUtils against the DejaVu files the tests find installed. A family name yields its
 * files, styles and 8.3 flags, plus a selected size in whole KB. A printer file name yields its
 * family and the index of the matching file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CyvaRia.FontDirect.Tests
{
    /// <summary>
    /// Sharing the "printer" collection keeps xUnit from running these tests in parallel with
    /// Form1Tests.
    /// </summary>
    [Collection("printer")]
    public class FontUtilsTests
    {
        [Fact]
        public void A_family_lists_its_files_with_the_styles_inside_them()
        {
            FontData data = FontUtils.GetFontDataFromName("DejaVu Sans");

            Assert.Equal(new[] { "DejaVuSans-Oblique.ttf", "fdsans.ttf", "fdsansb.ttf" }, data.FontFiles.Select(f => f.FileName));
            Assert.Equal(new[] { "Oblique", "Book", "Bold" }, data.FontFiles.Select(f => f.StyleName));
            Assert.Equal(new[] { "Italic", "Regular", "Bold" }, data.FontFiles.Select(f => f.FontStyle.ToString()));
            // Only the file whose name runs past eight characters before the dot is not 8.3.
            Assert.Equal(new[] { false, true, true }, data.FontFiles.Select(f => f.IsTTF83));

            // The selected size is rounded up to whole KB.
            data.SelectFile(1, true);
            data.SelectFile(2, true);
            long bytes = new FileInfo(data.FontFiles[1].FilePath).Length + new FileInfo(data.FontFiles[2].FilePath).Length;
            // Adding 1023 before dividing rounds up: 1025 bytes gives 2 KB, while 1024 bytes gives
            // 1.
            Assert.Equal((int)((bytes + 1023) / 1024), data.SelectedSize);

            Assert.Null(FontUtils.GetFontDataFromName("DejaVu Serif"));
        }

        [Fact]
        public void A_printer_file_name_finds_its_local_file_in_any_case()
        {
            int match = -1;

            // match is set to the index in FontFiles of the file whose name matched.
            FontData data = FontUtils.GetFontDataFromFile("FDSANSB.TTF", ref match);

            Assert.Equal("DejaVu Sans", data.FamilyName);
            Assert.Equal("fdsansb.ttf", data.FontFiles[match].FileName);
            Assert.Equal("DejaVu Sans Bold", FontUtils.FontListName(data, match));

            // A name with no local file gives null.
            Assert.Null(FontUtils.GetFontDataFromFile("NOFONT.TTF", ref match));
        }
    }
}
