/*
 * Pairs a decoded packet with the Bluetooth client it arrived through. Type reads the packet's own
 * type, so Packet must not be null.
 */
using InTheHand.Net.Sockets;
using MuseLibrary.Packets;

namespace MuseLibrary.Events
{
    public class PacketEventArgs
    {
        public BluetoothClient Client;
        public Packet Packet;

        public PacketEventArgs(BluetoothClient client, Packet packet)
        {
            Client = client;
            Packet = packet;
        }

        public PacketType Type { get { return Packet.Type; } }
    }
}
