/*
 * Decodes a 4-byte packet holding two 10-bit values after the header byte, stored as _drl and
 * _ref.
 */
namespace MuseLibrary.Packets
{
    public class DrlRefPacket : Packet
    {
        private int _drl;
        private int _ref;

        internal DrlRefPacket()
            : base()
        { }

        protected override void DoInitialisation()
        {
            // The two values span bytes 1 to 3, the 20 bits after the header.
            var values = _rawData.To10BitIntegers(1, 2);

            _drl = values[0];
            _ref = values[1];
        }

        public override PacketType Type { get { return PacketType.DrlRef; } }
        public override int Length { get { return 4; } }
    }
}
