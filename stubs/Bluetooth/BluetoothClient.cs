// Stand-in for the 32feet.NET Bluetooth library: connects over loopback TCP to the port that
// BLUETOOTH_STANDIN_DEVICES gives the address.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace InTheHand.Net.Sockets
{
    public class BluetoothClient
    {
        private TcpClient _tcpClient;

        /// <summary>
        /// There is no pairing over loopback.
        /// </summary>
        public void SetPin(string pin) { }

        /// <summary>
        /// Connects on a pool thread, then calls the callback. An address out of range, or a port
        /// where nothing listens, leaves the client unconnected, and EndConnect throws.
        /// </summary>
        public IAsyncResult BeginConnect(BluetoothAddress address, Guid service, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(s => Connect(address), state);
            if (callback != null)
                task.ContinueWith(t => callback(t));

            return task;
        }

        private void Connect(BluetoothAddress address)
        {
            _tcpClient = null;
            int port;
            if (!Radio.DevicesInRange().TryGetValue(address.ToString(), out port))
                return;

            var client = new TcpClient();
            try
            {
                client.Connect(IPAddress.Loopback, port);
                _tcpClient = client;
            }
            catch (SocketException)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Waits for the attempt that BeginConnect started; throws if it did not connect.
        /// </summary>
        public void EndConnect(IAsyncResult asyncResult)
        {
            ((Task)asyncResult).Wait();
            if (_tcpClient == null)
                throw new SocketException((int)SocketError.HostUnreachable);
        }

        /// <summary>
        /// Closes the connection and its stream.
        /// </summary>
        public void Close()
        {
            if (_tcpClient != null)
                _tcpClient.Close();
        }

        /// <summary>
        /// Only after EndConnect has succeeded.
        /// </summary>
        public NetworkStream GetStream()
        {
            return _tcpClient.GetStream();
        }
    }
}
