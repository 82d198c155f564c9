/*
 * Decodes four raw 10-bit EEG samples and copies them into the caller's running channel totals.
 * That resets the base which compressed EEG packets add their differences to.
 */
using System.Collections.Generic;

namespace MuseLibrary.Packets
{
    public class UncompressedEegPacket : Packet
    {
        private int[] _channels;

        internal UncompressedEegPacket()
            : base()
        {
            _rawData = new List<int>(6);
            _hasPostInitialisation = true;
            _channels = new int[4];
        }

        protected override void DoInitialisation()
        {
            // With flags, the two extra bytes come first, so samples start at byte 3 instead of
            // byte 1. In either case five bytes hold the four values, matching Length 8 or 6.
            var values = HasFlags ? _rawData.To10BitIntegers(3, 4) : _rawData.To10BitIntegers(1, 4);

            _channels[0] = values[0];
            _channels[1] = values[1];
            _channels[2] = values[2];
            _channels[3] = values[3];
        }

        public override void PostInitialisation(int[] channelValues)
        {
            // Each total is overwritten rather than added to, so later compressed samples build on
            // these raw values.
            for (var i = 0; i < 4; i++)
                channelValues[i] = _channels[i];
        }

        public override PacketType Type { get { return PacketType.UncompressedEeg; } }
        public int[] Channels { get { return _channels; } }
        public override int Length { get { return HasFlags ? 8 : 6; } }
    }
}
