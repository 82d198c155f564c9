/*
 * Decodes a variable-length packet of compressed EEG samples for four channels of 16 samples each.
 * Bytes 6 and 7 hold a bit count that fixes Length. Once all bytes are in, DoInitialisation takes
 * a median and a quantisation factor for each channel from the 10-bit values in bytes 1 to 5.
 * PostInitialisation then walks the bits from byte 8 on and decodes each sample from a quotient, a
 * remainder and a sign. It scales the sample and adds it to the caller's running total for that
 * channel, writing results into Channels.
 */
using System;
using System.Collections.Generic;
using MuseLibrary.EncodingHelpers;

namespace MuseLibrary.Packets
{
    public class CompressedEegPacket : Packet
    {
        private int[] _quantisation;
        private int[] _median;
        /// <summary>
        /// Hides the base field so Length can cache its computed value; null means it is not yet
        /// known.
        /// </summary>
        private new int? _length = null;
        private readonly Channels _channels = new Channels();

        internal CompressedEegPacket() : base()
        {
            // With flags off, the header's low nibble never changes the length. PostInitialisation
            // is requested so the reader decodes samples against the shared totals.
            _rawData = new List<int>(9);
            _canHaveFlags = false;
            _hasPostInitialisation = true;
        }

        protected override void DoInitialisation()
        {
            // Each 10-bit value describes one channel: its low 4 bits are the median and its top 4
            // bits the quantisation. For 389 (binary 0110000101), the median is 5 and the top bits
            // 6 give a factor of 32.
            var values = _rawData.To10BitIntegers(1, 4);
            _quantisation = new int[4];
            _median = new int[4];
            for (var i = 0; i < 4; i++)
            {
                //parse the median value from the first 4 bits
                var median = values[i].DropLeadingBits(4);
                _median[i] = median;

                // the value will be zero if this channel is not included in the packet
                if (median != 0)
                    _quantisation[i] = ParseQuantisation(values[i] >> 6);
            }
        }

        /// <summary>
        /// Multiplies in a factor for each set bit of the 4-bit field: bit 0 gives x2, bit 1 x4,
        /// bit 2 x8 and bit 3 x16. So 6 gives 32 and 0 gives 1.
        /// </summary>
        private int ParseQuantisation(int value)
        {
            var quantisation = 1;

            if ((value & 0x1) == 0x1)
                quantisation *= 2;
            if ((value & 0x2) == 0x2)
                quantisation *= 4;
            if ((value & 0x4) == 0x4)
                quantisation *= 8;
            if ((value & 0x8) == 0x8)
                quantisation *= 16;

            return quantisation;
        }

        public override void PostInitialisation(int[] channelValues)
        {
            var channel = 0;
            // Sample bits start at byte 8, after the header, length and channel settings.
            var bitArray = _rawData.Subset(8).ToBitArray();

            var current = 0;

            var quotientParser = new QuotientParser();
            var remainderParser = new RemainderParser();

            var sampleIndex = 0;

            while (current < bitArray.Length)
            {
                var median = _median[channel];
                var quantisation = _quantisation[channel];

                if (median == 0)
                {
                    for (var i = 0; i < 16; i++)
                        _channels[channel][i] = 0;
                    
                    // Skipped channels are zeroed and their bits are jumped over; decoding goes on
                    // with the next channel.
                    current += 48;    // 48 = 16 samples * 3 bits as a minimum
                    // The test uses the value before the increment, so skipping the fourth channel
                    // ends decoding.
                    if (channel++ == 3)
                        return;
                    continue;
                }

                // If bits run out before a quotient completes, decoding stops and the rest of
                // Channels is left as it was.
                quotientParser.ResetState();

                var quotientRead = false;
                while (current < bitArray.Length && !(quotientRead = quotientParser.ReadBit(bitArray[current++])));

                if (!quotientRead)
                    return;

                var quotient = quotientParser.Quotient;

                // The median serves as the alphabet size for the truncated binary remainder.
                remainderParser.ResetState(median);

                var remainderRead = false;
                while (current < bitArray.Length && !(remainderRead = remainderParser.ReadBit(bitArray[current++])));

                // Returning when no bit is left after the remainder also keeps the sign bit read
                // next within the array.
                if (!remainderRead || current >= bitArray.Length)
                    return;

                var remainder = remainderParser.Remainder;

                var sign = bitArray[current] ? -1 : 1;
            
                current++;

                // For quotient 2, median 5, remainder 3, a set sign bit and quantisation 4:
                // ((2*5)+3)*-1 = -13, and times 4 gives -52. That is added to the channel's
                // running total.
                var value = ((quotient * median) + remainder) * sign;
                value *= quantisation;

                // add the parsed value to the current accumulator value
                value = channelValues[channel] + value;

                // update the accumulator
                channelValues[channel] = value;

                _channels[channel][sampleIndex] = value;
                // every 16 samples increment the channel
                if (sampleIndex == 15)
                {
                    // After a channel's 16th sample decoding moves to the next channel, and it
                    // ends after the fourth, so at most 64 samples are written.
                    if (channel++ == 3)
                        return;

                    sampleIndex = 0;
                }
                else
                {
                    sampleIndex++;
                }
            }
        }

        public Channels Channels { get { return _channels; } }
        public override PacketType Type { get { return PacketType.CompressedEeg; } }

        public override int Length
        {
            get
            {
                if (!_length.HasValue)
                {
                    // Until eight bytes have arrived, Int32.MaxValue keeps Packet.ReadByte from
                    // treating the packet as complete.
                    if (_rawData.Count < 8)
                        return Int32.MaxValue;

                    // Length is the 8 header bytes plus the bit count from bytes 6 and 7 rounded
                    // up to whole bytes. For 300 bits, 300/8 + 8 = 45.5 rounds up to 46. The value
                    // is cached after the first computation.
                    double length = (_rawData[6] << 8) + _rawData[7];

                    _length = (int)Math.Ceiling(length / 8 + 8);
                }

                return _length.Value;
            }
        }
    }
}
