/*
 * Carries the Bluetooth client and the status that a connection status event reports.
 */
using InTheHand.Net.Sockets;

namespace MuseLibrary.Events
{
    public class ConnectionEventArgs
    {
        public BluetoothClient Client;
        public ConnectionStatus ConnectionStatus;

        public ConnectionEventArgs(BluetoothClient client, ConnectionStatus connectionStatus)
        {
            Client = client;
            ConnectionStatus = connectionStatus;
        }
    }
}
