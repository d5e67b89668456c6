using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyvaRia.FontDirect.Tests
{
    /// <summary>
    /// Runs stubs/printer.py for the tests, and puts the test font files into the fonts folder
    /// (the runsettings give the tests a HOME of their own).
    /// </summary>
    public class StandInPrinter : IDisposable
    {
        public static readonly string Root = FindRoot();

        public static readonly string Fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        public string SerialPort;

        private Process process;

        public StandInPrinter()
        {
            string dejaVu = "/usr/share/fonts/truetype/dejavu/";

            Directory.CreateDirectory(Fonts);
            File.Copy(dejaVu + "DejaVuSans.ttf", Path.Combine(Fonts, "fdsans.ttf"), true);
            File.Copy(dejaVu + "DejaVuSans-Bold.ttf", Path.Combine(Fonts, "fdsansb.ttf"), true);
            File.Copy(dejaVu + "DejaVuSans-Oblique.ttf", Path.Combine(Fonts, "DejaVuSans-Oblique.ttf"), true);
            File.Copy(dejaVu + "DejaVuSansMono.ttf", Path.Combine(Fonts, "FDMONO.TTF"), true);

            // The -u flag turns off Python's output buffering, so each line reaches the loop below
            // as soon as it is printed.
            process = Process.Start(new ProcessStartInfo("python3", "-u " + Root + "/stubs/printer.py")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            });

            string line;
            // Reading stops at the line that ends with the listening address, or at end of output
            // if the script exits first.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.EndsWith("127.0.0.1:9100"))
            {
                if (line.Contains("/dev/tty"))
                {
                    // Keeps the text from /dev/tty to the end of the line.
                    SerialPort = line.Substring(line.IndexOf("/dev/tty"));
                }
            }
        }

        public void Dispose()
        {
            // SIGTERM, so that the stand-in removes its device links.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit();
        }

        /// <summary>
        /// Only private instance fields of the object's own type are found, and a missing name
        /// throws a NullReferenceException.
        /// </summary>
        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Walks up from the test output folder to the first folder that holds FontDirect.sln. If
        /// none is found, the loop reaches the root and throws instead of ending.
        /// </summary>
        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "FontDirect.sln")))
            {
                // Trimming the slash makes GetDirectoryName return the parent rather than the same
                // folder.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }
    }

    [CollectionDefinition("printer")]
    public class PrinterCollection : ICollectionFixture<StandInPrinter>
    {
    }
}
