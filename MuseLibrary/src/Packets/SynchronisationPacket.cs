/*
 * A fixed 4-byte marker packet that decodes nothing; flags are off, so its 0xFF header never
 * lengthens it.
 */
namespace MuseLibrary.Packets
{
    public class SynchronisationPacket : Packet
    {
        internal SynchronisationPacket()
        {
            _canHaveFlags = false;
        }

        public override PacketType Type { get { return PacketType.Synchronisation; } }
        public override int Length { get { return 4; } }
    }
}
