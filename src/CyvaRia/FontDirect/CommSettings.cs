using System;
using System.IO.Ports;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Serial port settings of the printer connection.
    /// </summary>
    public class CommSettings
    {
        public int BaudRate;

        public Parity Parity;

        public int DataBits;

        public StopBits StopBits;

        public Handshake Handshake;

        public CommSettings(int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake)
        {
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;
            this.Handshake = handshake;
        }
    }
}
