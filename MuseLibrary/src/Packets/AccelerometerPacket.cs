/*
 * Decodes a packet holding three 10-bit accelerometer readings packed after the header byte.
 */
namespace MuseLibrary.Packets
{
    public class AccelerometerPacket : Packet
    {
        private readonly int[] _channels;

        internal AccelerometerPacket() : base()
        {
            _channels = new int[3];
        }

        protected override void DoInitialisation()
        {
            // The three values span bytes 1 to 4 and are stored in reverse, so Channels[0] holds
            // the last packed value.
            var values = _rawData.To10BitIntegers(1, 3);

            _channels[0] = values[2];
            _channels[1] = values[1];
            _channels[2] = values[0];
        }

        public int[] Channels { get { return _channels; } }
        public override PacketType Type { get { return PacketType.Accelerometer; } }
        /// <summary>
        /// Two more bytes are expected when the header's low nibble is non-zero.
        /// </summary>
        public override int Length { get { return HasFlags ? 7 : 5; } }
    }
}
