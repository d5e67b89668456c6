/*
 * Talks to a printer over TCP port 9100 by overriding CommBase members: it sends ASCII commands
 * and raw bytes and reads replies. Every I/O method uses the networkStream that Connect opens, and
 * calling Connect again first closes the previous stream and client. Connect waits on an
 * AutoResetEvent that the static completion callback sets. Exceptions are shown in a message box
 * and reported as false or 0.
 */
using System;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    internal class EthernetPipe : CommBase
    {
        private TcpClient tcpClient = null;

        private NetworkStream networkStream = null;

        /// <summary>
        /// IPAddress.None marks that no address was given, so Connect returns false without opening
        /// a socket.
        /// </summary>
        private IPAddress ipAddress = IPAddress.None;

        public override string ConnectionString
        {
            get
            {
                return "DIAGNOSTIC INTERFACE NET\r\n";
            }
        }

        public EthernetPipe(IPAddress ipAddress)
        {
            this.ipAddress = ipAddress;
        }

        public override bool Connect()
        {
            try
            {
                if (networkStream != null)
                {
                    networkStream.Close();
                }

                if (tcpClient != null)
                {
                    tcpClient.Close();
                }

                isConnected = false;

                if (this.ipAddress.Equals(IPAddress.None))
                {
                    return false;
                }

                this.tcpClient = new TcpClient();

                TcpState state = new TcpState();
                state.autoEvent = new AutoResetEvent(false);
                // The TcpState instance reaches OnConnectCompletion through AsyncState, so the
                // static callback can find the event without instance fields.
                IAsyncResult r = tcpClient.BeginConnect(ipAddress, 9100, new AsyncCallback(EthernetPipe.OnConnectCompletion), state);
                // Wait for two seconds before canceling pending connect.
                if (!state.autoEvent.WaitOne(2000, false))
                {
                    // On timeout the pending connect is left running and the client is not closed
                    // here; the next Connect or Dispose closes it. The event stays open for the
                    // completion that is still to come.
                    return false;
                }

                // Reached only after the callback has set the event, so closing it here cannot
                // race the Set call.
                state.autoEvent.Close();

                // EndConnect rethrows any connect error, such as a refused connection, and the
                // catch turns it into a message box and false.
                tcpClient.EndConnect(r);

                this.networkStream = tcpClient.GetStream();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            isConnected = true;

            return isConnected;
        }

        /// <summary>
        /// Runs when the connect attempt finishes, whether or not it succeeded, and only wakes
        /// Connect; EndConnect reads the outcome.
        /// </summary>
        private static void OnConnectCompletion(IAsyncResult asyncResult)
        {
            TcpState state = (TcpState)asyncResult.AsyncState;
            state.autoEvent.Set();
        }

        protected override int GetDataItem(string command, byte[] response)
        {
            int length = 0;

            // A null command is encoded as an empty string, so with null or empty input nothing is
            // written and the method only reads a reply.
            byte[] commandBytes = Encoding.ASCII.GetBytes(command ?? string.Empty);

            try
            {
                if (!string.IsNullOrEmpty(command))
                {
                    networkStream.Write(commandBytes, 0, commandBytes.GetLength(0));
                }

                // A single Read returns once some bytes are available, so length may be smaller
                // than response.Length, and it is 0 when the printer has closed the connection.
                length = networkStream.Read(response, 0, response.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }

            return length;
        }

        public override bool SendPrinterCommand(string command)
        {
            try
            {
                // Encoding.ASCII replaces characters outside 0 to 127 with '?', and a null command
                // throws here, so the method returns false after the message box.
                byte[] cmd = Encoding.ASCII.GetBytes(command);

                networkStream.Write(cmd, 0, cmd.GetLength(0));
                networkStream.Flush();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        public override bool SendPrinterData(byte[] data, int offset, int count)
        {
            try
            {
                networkStream.Write(data, offset, count);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (networkStream != null)
                {
                    networkStream.Close();
                }

                if (tcpClient != null)
                {
                    tcpClient.Close();
                }
            }

            isDisposed = true;
        }

        private class TcpState
        {
            public AutoResetEvent autoEvent;
        }

    }
}
