using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// The label printer, reached through a USB, serial or Ethernet pipe.
    /// </summary>
    public class Printer : IDisposable
    {
        public enum ConnectionType
        {
            USB,
            Serial,
            Ethernet
        }

        /// <summary>
        /// Memories in the order of Form1's tabs, which Form1 casts to this type.
        /// </summary>
        public enum MemoryType
        {
            Flash = 0,
            Card = 1,
            DRAM = 2
        }

        // Memory designations of the printer's commands, indexed by MemoryType.
        private static readonly string[] memoryNames = { "F,", "E,", "" };

        private CommBase pipe = null;

        private string type = "";

        private int[] totalMemory = new int[3];

        private int[] freeMemory = new int[3];

        private Collection<string>[] fileLists = { new Collection<string>(), new Collection<string>(), new Collection<string>() };

        public string PortName = "USB";

        public IPAddress IPAddress = IPAddress.None;

        public CommSettings CommSettings = new CommSettings(9600, Parity.None, 8, StopBits.One, Handshake.RequestToSendXOnXOff);

        public string Type
        {
            get
            {
                return type;
            }
        }

        public bool IsConnected
        {
            get
            {
                return pipe != null && pipe.isConnected;
            }
        }

        public ConnectionType ToConnectionType(string portName)
        {
            switch (portName)
            {
                case "USB":
                    return ConnectionType.USB;

                case "Ethernet":
                    return ConnectionType.Ethernet;

                default:
                    return ConnectionType.Serial;
            }
        }

        /// <summary>
        /// Replaces the earlier pipe with one on the named port; "Ethernet" uses IPAddress.
        /// </summary>
        /// <returns>True if the pipe connected.</returns>
        public bool Connect(string portName)
        {
            PortName = portName;

            if (pipe != null)
            {
                pipe.Dispose();
            }

            switch (ToConnectionType(portName))
            {
                case ConnectionType.USB:
                    pipe = new USBPipe();
                    break;

                case ConnectionType.Ethernet:
                    pipe = new EthernetPipe(IPAddress);
                    break;

                default:
                    pipe = new SerialPipe(portName, CommSettings);
                    break;
            }

            if (pipe.Connect())
            {
                pipe.SendPrinterCommand(pipe.ConnectionString);
            }

            return IsConnected;
        }

        public bool Connect(IPAddress ipAddress)
        {
            IPAddress = ipAddress;

            return Connect("Ethernet");
        }

        /// <summary>
        /// Reads the model and the total and free KB and file list of each memory, connecting on
        /// the current port first when not connected.
        /// </summary>
        /// <returns>False when no printer answers.</returns>
        public bool GetData(ProgressBar progressBar)
        {
            progressBar.Minimum = 0;
            progressBar.Maximum = 4;
            progressBar.Value = 0;

            string reply = null;

            if (IsConnected || Connect(PortName))
            {
                reply = pipe.GetPrinterReply("MODEL\r\n");
            }

            if (reply != null)
            {
                type = reply.Split('\r')[0];
            }

            for (int memory = 0; reply != null && memory < 3; memory++)
            {
                progressBar.Value = memory + 1;
                progressBar.Refresh();

                // The first line holds the total and free KB, each further line a file name.
                if ((reply = pipe.GetPrinterReply("DIR " + memoryNames[memory] + "\r\n")) != null)
                {
                    string[] lines = reply.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] sizes = lines[0].Split(',');

                    totalMemory[memory] = int.Parse(sizes[0]);
                    freeMemory[memory] = int.Parse(sizes[1]);

                    fileLists[memory] = new Collection<string>();
                    for (int i = 1; i < lines.Length; i++)
                    {
                        fileLists[memory].Add(lines[i]);
                    }
                }
            }

            if (reply == null)
            {
                // Nothing answered: the pipe is dropped, so the next call connects again, and no
                // memory has free KB to download to.
                pipe.Dispose();
                freeMemory = new int[3];
                progressBar.Value = 0;
                return false;
            }

            progressBar.Value = 4;
            return true;
        }

        public int TotalMemory(MemoryType memory)
        {
            return totalMemory[(int)memory];
        }

        public int FreeMemory(MemoryType memory)
        {
            return freeMemory[(int)memory];
        }

        public Collection<string> FileList(MemoryType memory)
        {
            return fileLists[(int)memory];
        }

        public bool SendCommand(string command)
        {
            return IsConnected && pipe.SendPrinterCommand(command);
        }

        /// <summary>
        /// Downloads the file to the memory under fileName.
        /// </summary>
        /// <returns>False when the printer did not take the file.</returns>
        public bool TransferFont(ProgressBar progressBar, string fileName, string filePath, MemoryType memory)
        {
            byte[] data = File.ReadAllBytes(filePath);

            if (!SendCommand("LOAD " + memoryNames[(int)memory] + "\"" + fileName + "\"," + data.Length + "\r\n"))
            {
                return false;
            }

            progressBar.Minimum = 0;
            progressBar.Maximum = data.Length;

            for (int offset = 0; offset < data.Length; offset += 1024)
            {
                int count = Math.Min(1024, data.Length - offset);

                if (!pipe.SendPrinterData(data, offset, count))
                {
                    return false;
                }

                progressBar.Value = offset + count;
                progressBar.Refresh();
            }

            return pipe.GetPrinterReply(null) == "OK\r\n\r\n";
        }

        public void Dispose()
        {
            if (pipe != null)
            {
                pipe.Dispose();
            }
        }
    }
}
