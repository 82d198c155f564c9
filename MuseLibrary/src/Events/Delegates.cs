/*
 * Declares the handler signatures for connection status events and received packet events.
 */
namespace MuseLibrary.Events
{
    public static class Delegates
    {
        public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);
        public delegate void PacketEventHandler(object sender, PacketEventArgs e);   
    }
}
