using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Serial port pipe communications object.
    /// </summary>
    internal class SerialPipe : CommBase
    {
        private SerialPort serialPort = null;

        public override string ConnectionString
        {
            get
            {
                return "DIAGNOSTIC INTERFACE SERIAL\r\n";
            }
        }

        public SerialPipe(string portName, CommSettings settings)
        {
            this.serialPort = new SerialPort(portName, settings.BaudRate, settings.Parity, settings.DataBits, settings.StopBits);
            this.serialPort.Handshake = settings.Handshake;
            // A port with no printer behind it never answers, so reads give up after two seconds.
            this.serialPort.ReadTimeout = 2000;
        }

        public override bool Connect()
        {
            try
            {
                serialPort.Open();
                fileStream = serialPort.BaseStream;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            isConnected = true;

            return isConnected;
        }
    }
}
