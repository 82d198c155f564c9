/*
 * Builds compressed EEG packets bit by bit with Bytes.Sample and Bytes.Compressed, reads them
 * through the packet factory and checks the channels and the shared accumulator after
 * PostInitialisation. Each decoded sample is the previous value plus delta times the channel's
 * quantisation, starting from the accumulator, which is left holding each channel's last sample
 * for the next packet.
 */
using System.Collections.Generic;
using System.Linq;
using MuseLibrary.Packets;
using Xunit;

namespace MuseTests
{
    public class CompressedEegTests
    {
        [Fact]
        public void SamplesAreDeltasAddedToTheAccumulatorTheUncompressedPacketSet()
        {
            // Channel 1 takes short and long remainder codes and, from 15 times the median, the
            // Elias coded quotient; channel 3 a quantisation of 2 (code 1).
            var medians = new[] { 5, 15, 8, 2 };
            // With median 5, 74 gives quotient 14, the last sent in unary, and 75 gives 15, the
            // first Elias coded; remainders 0 to 2 take two bits and 3 or 4 take three.
            var deltas = new[]
            {
                new[] { 0, 1, 2, 3, -4, 74, 75, -200, 1000, 7, -7, 0, 0, 1, -1, 2 },
                Enumerable.Range(0, 16).Select(i => i % 2 == 0 ? 14 : -16).ToArray(),
                Enumerable.Range(0, 16).Select(i => 3 - i).ToArray(),
                Enumerable.Range(0, 16).Select(i => i % 3).ToArray()
            };
            var quantisations = new[] { 1, 1, 2, 1 };
            var bits = new List<bool>();
            for (var channel = 0; channel < 4; channel++)
                foreach (var delta in deltas[channel])
                    Bytes.Sample(bits, medians[channel], delta);

            var accumulator = new int[4];
            // An uncompressed packet, 0xE0 then four 10-bit values, first sets the accumulator to
            // 500, 400, 300 and 200.
            Bytes.Read(new[] { 0xE0 }.Concat(Bytes.Pack10(500, 400, 300, 200)).ToArray()).PostInitialisation(accumulator);
            var packet = (CompressedEegPacket)Bytes.Read(Bytes.Compressed(medians, new[] { 0, 0, 1, 0 }, bits));
            packet.PostInitialisation(accumulator);

            var start = new[] { 500, 400, 300, 200 };
            for (var channel = 0; channel < 4; channel++)
            {
                var value = start[channel];
                // A running sum: channel index 2 adds 3, 2 and 1 times 2 to 300, giving 306, 310
                // and 312.
                var expected = deltas[channel].Select(d => value += d * quantisations[channel]).ToArray();
                Assert.Equal(expected, packet.Channels[channel]);
                Assert.Equal(expected[15], accumulator[channel]);
            }
        }

        [Fact]
        public void ChannelWithoutMedianIsZeroedAndTheNextChannelsDecoded()
        {
            var bits = new List<bool>();
            foreach (var channel in new[] { 0, 2, 3 })
            {
                for (var i = 0; i < 16; i++)
                    Bytes.Sample(bits, 4, channel + 1);
                // The 48 bits jumped over for the channel left out.
                if (channel == 0)
                    bits.AddRange(new bool[48]);
            }

            var accumulator = new int[4];
            var packet = (CompressedEegPacket)Bytes.Read(Bytes.Compressed(new[] { 4, 0, 4, 4 }, new int[4], bits));
            packet.PostInitialisation(accumulator);

            Assert.Equal(new int[16], packet.Channels[1]);
            Assert.Equal(Enumerable.Range(1, 16).Select(i => 3 * i), packet.Channels[2]);
            // Each decoded channel adds sixteen equal deltas of 1, 3 and 4, giving 16, 48 and 64,
            // while the zeroed channel leaves its accumulator at 0.
            Assert.Equal(new[] { 16, 0, 48, 64 }, accumulator);
        }

        [Fact]
        public void PacketCutShortKeepsTheSamplesAlreadyDecoded()
        {
            var bits = new List<bool>();
            foreach (var delta in new[] { 3, -2, 9 })
                Bytes.Sample(bits, 4, delta);
            // Half of a fourth sample.
            bits.AddRange(new[] { true, true });

            var accumulator = new[] { 100, 0, 0, 0 };
            var packet = (CompressedEegPacket)Bytes.Read(Bytes.Compressed(new[] { 4, 4, 4, 4 }, new int[4], bits));
            packet.PostInitialisation(accumulator);

            // Decoding stops at the incomplete fourth sample: 100 plus 3, -2 and 9 gives 103, 101
            // and 110, and the fourth stays 0.
            Assert.Equal(new[] { 103, 101, 110, 0 }, packet.Channels[0].Take(4));
            Assert.Equal(110, accumulator[0]);
        }
    }
}
