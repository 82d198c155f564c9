/*
 * Decodes a 5-byte packet in which the four bytes after the header form one big-endian 32-bit word
 * of error flags.
 */
namespace MuseLibrary.Packets
{
    public class ErrorPacket : Packet
    {
        private int _errorFlags;

        internal ErrorPacket()
            : base()
        { }

        protected override void DoInitialisation()
        {
            _errorFlags = _rawData.To32BitInteger(1);
        }

        public int ErrorFlags { get { return _errorFlags; } }

        public override PacketType Type { get { return PacketType.ErrorFlags; } }

        public override int Length { get { return 5; } }
    }
}
