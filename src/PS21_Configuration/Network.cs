// System dependancies
using System;
using System.Net.Sockets;
using System.Threading;

namespace PS21_Configuration
{
    /// <summary>
    /// This class provides an interface for connecting to and communicating with a network device
    /// </summary>
    public class Network: IDisposable
    {
        /// <summary>
        /// This delegate defines the call back method to be registered for receiving data from the network connection
        /// </summary>
        /// <param name="Data">data received</param>
        public delegate void ReceiveDataCallback(byte[] Data);

        /// <summary>
        /// Receive buffer size
        /// </summary>
        const int c_ReceiveBufferSize = 1;

        /// <summary>
        /// Send buffer size
        /// </summary>
        const int c_SendBufferSize = 1024;

        /// <summary>
        /// Receive Timout - no timeout
        /// </summary>
        const int c_ReceiveTimeout = 0;

        /// <summary>
        /// Send Timout in milliseconds
        /// </summary>
        const int c_SendTimeout = 1000;

        /// <summary>
        /// Instance of TcpClient object created when network communications were opened
        /// </summary>
        TcpClient m_TcpClient = null;

        /// <summary>
        /// Callback method to be invoked when asynchronous receive data has been completed
        /// </summary>
        AsyncCallback m_ReadCallback;

        /// <summary>
        /// Callback method to be invoked when data is received
        /// </summary>
        ReceiveDataCallback m_ReceiveDataCallback;


        /// <summary>
        /// Buffer containing data received from the network
        /// </summary>
        byte[] m_ReceiveBuffer = new byte[c_ReceiveBufferSize];


        /// <summary>
        /// Constructor
        /// </summary>
        public Network()
        {
        }

        /// <summary>
        /// Descructor
        /// </summary>
        ~Network()
        {
            this.Close();
        }

        /// <summary>
        /// Implementation of IDisposable interface
        /// </summary>
        public void Dispose()
        {
            // Dispose and the finalizer may both call Close; the second call finds no client.
            this.Close();
        }

        /// <summary>
        /// This method opens a TCP/IP connection with the device at the specified endpoint and
        /// begins asynchronous reads for received data from the end point.
        /// </summary>
        /// <param name="IpAddress">IP Address of device to connect against</param>
        /// <param name="Port">Port number on device to connect against</param>
        public void Open(string IpAddress, int Port)
        {
            // Reopening drops any earlier link and its pending read before connecting again.
            this.Close();

            m_ReadCallback = new AsyncCallback(ReadFromStream);

            try
            {
                // This connects synchronously and throws if the device cannot be reached.
                m_TcpClient = new TcpClient(IpAddress, Port);

                // setup read buffers
                m_TcpClient.ReceiveTimeout = c_ReceiveTimeout;
                m_TcpClient.SendTimeout = c_SendTimeout;
                // Small command writes go out at once instead of waiting to be coalesced.
                m_TcpClient.NoDelay = true;

                // The one-byte receive buffer makes every read finish after a single byte, so a
                // 10-byte reply reaches the callback as ten one-byte arrays.
                m_TcpClient.GetStream().BeginRead(m_ReceiveBuffer, 0, c_ReceiveBufferSize, new AsyncCallback(ReadFromStream), null);
            }
            catch (Exception ex)
            {
                // A failed open leaves no client, so Close has nothing to release.
                m_TcpClient = null;
                throw ex;
            }
        }

        /// <summary>
        /// This method closes all connections, open read streams and socket(s).
        /// </summary>
        public void Close()
        {
            // take the link first, so that a pending read ending on another thread while it closes finds it closed
            TcpClient Client = Interlocked.Exchange(ref m_TcpClient, null);
            if (Client != null)
            {
                try
                {
                    // GetStream throws on an unconnected socket; that is logged and the socket
                    // still closed.
                    if (Client.GetStream() != null)
                    {
                        Client.GetStream().Close();
                    }
                }
                catch (Exception ex)
                {
                    string Description = string.Format("{0}:{1}", ex.GetType().ToString(), ex.Message);
                    LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3100",
                        "Network Interface Error",
                        Description);
                    Log.Instance.Add(Rec);
                }
                finally
                {
                    // close the socket even when it is no longer connected (GetStream throws then)
                    Client.Close();
                }
            }

            m_ReadCallback = null;
        }

        /// <summary>
        /// This method is called by the caller to register a method in the caller that will
        /// be called when data is received.
        /// </summary>
        /// <param name="Callback">method to call when data is received</param>
        public void RegisterForReceiveData(ReceiveDataCallback Callback)
        {
            // Only one receiver is kept; a new registration replaces the old one, and null stops
            // delivery.
            m_ReceiveDataCallback = Callback;
        }

        /// <summary>
        /// This method writes a buffer out over the network
        /// </summary>
        /// <param name="Buffer">buffer to transmit</param>
        /// <param name="BytesToWrite">number of bytes to transmit</param>
        public void Write(byte[] Buffer, int BytesToWrite)
        {
            // Open must have succeeded first; a write blocks for up to one second before throwing.
            m_TcpClient.GetStream().Write(Buffer, 0, BytesToWrite);
        }

        /// <summary>
        /// This method handles asynchronous reads of data from the network.
        /// </summary>
        /// <param name="Result">status of async read command</param>
        private void ReadFromStream(IAsyncResult Result)
        {
            // the link was closed while this read was pending
            if (m_TcpClient == null)
            {
                return;
            }

            try
            {
                // If Close ran after the null check, EndRead throws here; the catch logs it and
                // Close then finds nothing left to close.
                int BytesRead = m_TcpClient.GetStream().EndRead(Result);

                // BytesRead will be zero if the remote host closed the connection... in that case, we should close the link as well
                if (BytesRead > 0)
                {
                    // This call should be made with the exact size of the data buffer... there is no length specifier
                    if (m_ReceiveDataCallback != null)
                    {
                        // The copy lets the callback keep its array while the receive buffer is
                        // reused by the next read.
                        byte[] Data = new byte[BytesRead];
                        Array.Copy(m_ReceiveBuffer, Data, BytesRead);
                        // This runs on a thread-pool I/O thread, not the UI thread, and any
                        // exception it throws is caught below, logged and ends the link.
                        m_ReceiveDataCallback(Data);
                    }

                    // Now, start a new read...
                    m_ReceiveBuffer.Initialize();
                    // The next read starts only after the callback returns, so bytes are delivered
                    // in order and never two callbacks at once.
                    m_TcpClient.GetStream().BeginRead(m_ReceiveBuffer, 0, c_ReceiveBufferSize, new AsyncCallback(ReadFromStream), null);
                }
                else
                {
                    // Remote host has closed the connection
                    this.Close();
                }
            }
            catch(Exception ex)
            {
                string Description = string.Format("{0}:{1}", ex.GetType().ToString(), ex.Message);
                LogRecord Rec = new LogRecord(LogRecord.RecordType.Error, "E3100",
                    "Network Interface Error",
                    Description);
                Log.Instance.Add(Rec);
                // Any read failure ends the link; there is no retry.
                this.Close();
            }
        }
    }
}
