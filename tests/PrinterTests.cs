using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace CyvaRia.FontDirect.Tests
{
    /// <summary>
    /// Tests in this collection share one StandInPrinter fixture, which is handed to the
    /// constructor.
    /// </summary>
    [Collection("printer")]
    public class PrinterTests
    {
        private readonly StandInPrinter standIn;

        /// <summary>
        /// A fresh bar comes with each test, so progress values never carry over between tests.
        /// </summary>
        private readonly ProgressBar progressBar = new ProgressBar();

        public PrinterTests(StandInPrinter standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Fails the test unless both Connect and GetData return true, so callers always get a
        /// printer with data already read.
        /// </summary>
        private Printer Connected(string connection)
        {
            Printer printer = new Printer();

            if (connection == "Ethernet")
            {
                Assert.True(printer.Connect(IPAddress.Loopback));
            }
            else
            {
                Assert.True(printer.Connect(connection == "USB" ? "USB" : standIn.SerialPort));
            }

            Assert.True(printer.GetData(progressBar));
            return printer;
        }

        [Theory]
        [InlineData("USB")]
        [InlineData("Serial")]
        [InlineData("Ethernet")]
        public void Each_connection_reads_model_memory_and_files_and_downloads(string connection)
        {
            string font = Path.Combine(StandInPrinter.Fonts, "FDMONO.TTF");

            using (Printer printer = Connected(connection))
            {
                Assert.Equal("FontDirect Stand-in Printer", printer.Type);
                Assert.Equal(4096, printer.TotalMemory(Printer.MemoryType.Flash));
                Assert.Equal(16384, printer.TotalMemory(Printer.MemoryType.Card));
                Assert.Equal(1024, printer.FreeMemory(Printer.MemoryType.DRAM));

                // Binary data crosses each pipe unchanged, in the size it was sent.
                Assert.True(printer.TransferFont(progressBar, "FDMONO.TTF", font, Printer.MemoryType.Card));
                Assert.Equal(progressBar.Maximum, progressBar.Value);
                Assert.True(printer.GetData(progressBar));
                Assert.Equal(new[] { "FDMONO.TTF" }, printer.FileList(Printer.MemoryType.Card));
                // Free card memory drops by the font's size in KB, rounded up: a 340,000-byte file
                // is 332.03 KB, counts as 333, and leaves 16051.
                Assert.Equal(16384 - (int)Math.Ceiling(new FileInfo(font).Length / 1024.0), printer.FreeMemory(Printer.MemoryType.Card));
                Assert.Empty(printer.FileList(Printer.MemoryType.Flash));

                // The E prefix names the card, the memory the font was sent to.
                printer.SendCommand("KILL E,\"FDMONO.TTF\"\r\n");
                Assert.True(printer.GetData(progressBar));
                Assert.Empty(printer.FileList(Printer.MemoryType.Card));
            }
        }

        [Fact]
        public void No_printer_answering_leaves_it_unconnected()
        {
            using (Printer printer = new Printer())
            {
                // Nothing answers on the broadcast address, so Connect must return false.
                Assert.False(printer.Connect(IPAddress.None));
                Assert.False(printer.GetData(progressBar));
                Assert.False(printer.IsConnected);
                // A failed GetData never moves the progress bar.
                Assert.Equal(0, progressBar.Value);
            }
        }

        [Fact]
        public void Files_go_to_the_named_memory_and_KILL_deletes_them_there()
        {
            string sans = Path.Combine(StandInPrinter.Fonts, "fdsans.ttf");

            using (Printer printer = Connected("Ethernet"))
            {
                Assert.True(printer.TransferFont(progressBar, "fdsans.ttf", sans, Printer.MemoryType.Flash));
                Assert.True(printer.TransferFont(progressBar, "fdsans.ttf", sans, Printer.MemoryType.DRAM));
                // A second file does not fit beside the first in the 1024 KB of DRAM.
                Assert.False(printer.TransferFont(progressBar, "fdsansb.ttf", Path.Combine(StandInPrinter.Fonts, "fdsansb.ttf"),
                                                  Printer.MemoryType.DRAM));
                Assert.True(printer.GetData(progressBar));
                Assert.Equal(new[] { "fdsans.ttf" }, printer.FileList(Printer.MemoryType.Flash));
                Assert.Equal(new[] { "fdsans.ttf" }, printer.FileList(Printer.MemoryType.DRAM));

                // With no prefix, KILL deletes only the DRAM copy and leaves the one in flash.
                printer.SendCommand("KILL \"fdsans.ttf\"\r\n");
                Assert.True(printer.GetData(progressBar));
                Assert.Empty(printer.FileList(Printer.MemoryType.DRAM));
                Assert.Equal(new[] { "fdsans.ttf" }, printer.FileList(Printer.MemoryType.Flash));

                printer.SendCommand("KILL F,\"fdsans.ttf\"\r\n");
                Assert.True(printer.GetData(progressBar));
                Assert.Empty(printer.FileList(Printer.MemoryType.Flash));
            }
        }
    }
}
