/*
 * Drives Form1 through its private members, reached by name with StandInPrinter.Field and
 * StandInPrinter.Call. A printer must answer on the loopback address for the Ethernet tests. They
 * cover the startup lists and saved settings, and the enum order of the serial dialog. They also
 * cover downloading a chosen family into the open memory tab, writing Fonts.def on close, and
 * opening the help file. Tests that download send KILL afterwards, so later tests find the
 * printer's memories as they were.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyvaRia.FontDirect.Tests
{
    [Collection("printer")]
    public class Form1Tests
    {
        /// <summary>
        /// The form is shown and RefreshPrinterData is called so its memory sizes and file lists
        /// are loaded before a test reads them. The assert stops the test at once when nothing
        /// answers on loopback.
        /// </summary>
        private static Form1 StartedOnEthernet()
        {
            Form1 form = new Form1();
            Printer printer = (Printer)StandInPrinter.Field(form, "printer");

            form.Show();
            Assert.True(printer.Connect(IPAddress.Loopback));
            StandInPrinter.Call(form, "RefreshPrinterData");
            return form;
        }

        private static void ChooseFamily(Form1 form, string familyName)
        {
            ListView fonts = (ListView)StandInPrinter.Field(form, "fontListView");

            // Clearing first leaves the chosen family as the only selected item when the handler
            // runs.
            fonts.SelectedItems.Clear();
            fonts.Items.Cast<ListViewItem>().First(i => i.Text == familyName).Selected = true;
            StandInPrinter.Call(form, "fontListView_SelectedIndexChanged", fonts, EventArgs.Empty);
        }

        [Fact]
        public void Start_lists_connections_and_each_family_in_its_own_face_and_keeps_settings()
        {
            using (Form1 form = new Form1())
            {
                ComboBox connections = (ComboBox)StandInPrinter.Field(form, "connectionCombo");
                ListView fonts = (ListView)StandInPrinter.Field(form, "fontListView");
                Printer printer = (Printer)StandInPrinter.Field(form, "printer");

                // The expected order is USB, then each serial port the system reports, then
                // Ethernet.
                Assert.Equal(new object[] { "USB" }.Concat(SerialPort.GetPortNames()).Concat(new[] { "Ethernet" }),
                             connections.Items.Cast<object>());
                Assert.Contains(fonts.Items.Cast<ListViewItem>(), i => i.Text == "DejaVu Sans Mono");
                // Every family is drawn in its own face, so each item's font family name equals
                // its text.
                Assert.All(fonts.Items.Cast<ListViewItem>(), i => Assert.Equal(i.Text, i.Font.FontFamily.Name));

                printer.PortName = "Ethernet";
                printer.IPAddress = IPAddress.Loopback;
                printer.CommSettings = new CommSettings(19200, Parity.Even, 7, StopBits.Two, Handshake.None);
                // Saved here and read back by the second Form1 below, which checks that each value
                // survived.
                StandInPrinter.Call(form, "SaveSettings");
            }

            using (Form1 form = new Form1())
            {
                Printer printer = (Printer)StandInPrinter.Field(form, "printer");

                Assert.Equal("Ethernet", ((ComboBox)StandInPrinter.Field(form, "connectionCombo")).SelectedItem);
                Assert.Equal(IPAddress.Loopback, printer.IPAddress);
                Assert.Equal(19200, printer.CommSettings.BaudRate);
                Assert.Equal(Parity.Even, printer.CommSettings.Parity);
                Assert.Equal(7, printer.CommSettings.DataBits);
                Assert.Equal(StopBits.Two, printer.CommSettings.StopBits);
                Assert.Equal(Handshake.None, printer.CommSettings.Handshake);
            }
        }

        [Fact]
        public void Serial_settings_dialog_lists_each_enum_in_the_order_Form1_casts()
        {
            using (CommSettingsDialog dialog = new CommSettingsDialog(null))
            {
                // Items must sit at the index of their enum value. For example, (int)StopBits.Two
                // is 2, so the third stop-bits item must read "2".
                Assert.Equal(Enum.GetNames(typeof(Parity)), dialog.parityCombo.Items.Cast<string>());
                Assert.Equal(new[] { "7", "8" }, dialog.dataBitsCombo.Items.Cast<string>());
                Assert.Equal("2", dialog.stopBitsCombo.Items[(int)StopBits.Two]);
                Assert.Equal("1.5", dialog.stopBitsCombo.Items[(int)StopBits.OnePointFive]);
                Assert.Equal("RTS/CTS", dialog.handshakingCombo.Items[(int)Handshake.RequestToSend]);
            }
        }

        [Fact]
        public void Choosing_a_family_lists_its_styles_and_downloads_to_the_open_tab_when_they_fit()
        {
            using (Form1 form = StartedOnEthernet())
            {
                SelectionListBox styles = (SelectionListBox)StandInPrinter.Field(form, "transferListBox");
                Button download = (Button)StandInPrinter.Field(form, "downloadButton");
                TabControl tabs = (TabControl)StandInPrinter.Field(form, "memoryTabCtrl");

                // Index 2 is the DRAM tab, matching Printer.MemoryType.
                tabs.SelectedIndex = 2;
                ChooseFamily(form, "DejaVu Sans");
                Assert.Equal(new object[] { "Oblique", "Book", "Bold" }, styles.Items.Cast<object>());
                // The Oblique file, which is not 8.3 by FontUtilsTests, stays Indeterminate even
                // after it is checked.
                Assert.Equal(CheckState.Indeterminate, styles.GetItemCheckState(0));
                styles.SetItemChecked(0, true);
                Assert.Equal(CheckState.Indeterminate, styles.GetItemCheckState(0));

                // Book and Bold together are larger than the 1024 KB of DRAM.
                styles.SetItemChecked(1, true);
                styles.SetItemChecked(2, true);
                Assert.False(download.Enabled);
                // Changing the tab in code is followed by UpdateDownloadButtonEnable so the fit is
                // checked against Flash.
                tabs.SelectedIndex = 0;
                StandInPrinter.Call(form, "UpdateDownloadButtonEnable");
                Assert.True(download.Enabled);

                // A lone file comes up checked.
                tabs.SelectedIndex = 2;
                ChooseFamily(form, "DejaVu Sans Mono");
                Assert.Equal(CheckState.Checked, styles.GetItemCheckState(0));
                // The size label shows the selected size in KB.
                Assert.Equal(((FontData)StandInPrinter.Field(form, "transferData")).SelectedSize.ToString(),
                             ((Label)StandInPrinter.Field(form, "downloadSizeLabel")).Text);
                Assert.True(download.Enabled);

                // The download lands in DRAM, the file list shows the printer's upper-case name,
                // and the style is unchecked afterwards.
                StandInPrinter.Call(form, "downloadButton_Click", download, EventArgs.Empty);
                ListBox dram = (ListBox)StandInPrinter.Field(form, "fileListDRAM");
                Assert.Equal(new object[] { "FDMONO.TTF" }, dram.Items.Cast<object>());
                Assert.Equal(CheckState.Unchecked, styles.GetItemCheckState(0));

                ((Printer)StandInPrinter.Field(form, "printer")).SendCommand("KILL \"FDMONO.TTF\"\r\n");
            }
        }

        [Fact]
        public void Closing_writes_Fonts_def_from_the_printer_files()
        {
            // Fonts.def sits beside the executable and is deleted first, so only what this close
            // writes is read back.
            string fontsDef = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Fonts.def");
            File.Delete(fontsDef);

            using (Form1 form = StartedOnEthernet())
            {
                Printer printer = (Printer)StandInPrinter.Field(form, "printer");
                ProgressBar progressBar = new ProgressBar();

                Assert.True(printer.TransferFont(progressBar, "FDSANSB.TTF", Path.Combine(StandInPrinter.Fonts, "fdsansb.ttf"),
                                                 Printer.MemoryType.Flash));
                Assert.True(printer.TransferFont(progressBar, "DejaVuSans-Oblique.ttf",
                                                 Path.Combine(StandInPrinter.Fonts, "DejaVuSans-Oblique.ttf"), Printer.MemoryType.Card));
                // other.bin carries a DejaVu file's bytes under a name that matches no local file.
                Assert.True(printer.TransferFont(progressBar, "other.bin", Path.Combine(StandInPrinter.Fonts, "fdsans.ttf"),
                                                 Printer.MemoryType.Card));
                // GetData reloads the file lists so the close handler sees all three new files.
                Assert.True(printer.GetData(progressBar));

                StandInPrinter.Call(form, "Form1_FormClosed", form, new FormClosedEventArgs(CloseReason.UserClosing));
            }

            using (Printer printer = new Printer())
            {
                printer.Connect(IPAddress.Loopback);
                // The F, and E, prefixes name Flash and Card, as in Printer's memoryNames.
                printer.SendCommand("KILL F,\"FDSANSB.TTF\"\r\nKILL E,\"DejaVuSans-Oblique.ttf\"\r\nKILL E,\"other.bin\"\r\n");
            }

            // other.bin has no line, and the Oblique file name appears upper-cased.
            Assert.Equal(new[] { "DejaVu Sans Bold,1,,,,FDSANSB.TTF,,Bold,700", "DejaVu Sans,1,,,,DEJAVUSANS-OBLIQUE.TTF,,Oblique,400,1" },
                         File.ReadAllLines(fontsDef));
        }

        [Fact]
        public void Help_contents_hands_FontDirect_chm_to_the_viewer()
        {
            string shown = Path.GetTempFileName();
            string viewer = Path.GetTempFileName();
            // The viewer script copies the file it is given to shown, and MONO_HELP_VIEWER points
            // Mono at the script.
            File.WriteAllText(viewer, "#!/bin/sh\ncp \"$1\" " + shown + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);

            using (Form1 form = new Form1())
            {
                StandInPrinter.Call(form, "contentsToolStripMenuItem_Click", form, EventArgs.Empty);
            }

            // Polls for up to 50 × 100 ms, or five seconds, because the viewer runs in its own
            // process.
            for (int i = 0; i < 50 && new FileInfo(shown).Length == 0; i++)
            {
                Thread.Sleep(100);
            }
            // "ITSF" is the signature that opens a compiled HTML Help file.
            Assert.Equal("ITSF", File.ReadAllText(shown).Substring(0, 4));
        }
    }
}
