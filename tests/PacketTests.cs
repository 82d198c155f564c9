/*
 * Checks packet decoding on its own. PacketFactory.MakePacket chooses a packet class from a header
 * byte. Each packet type's fields are checked after Bytes.Read feeds it a byte sequence that
 * starts with that header.
 */
using System.Collections.Generic;
using System.Linq;
using MuseLibrary.Packets;
using Xunit;

namespace MuseTests
{
    public class PacketTests
    {
        [Fact]
        public void FactoryPicksThePacketFromTheHeaderNibble()
        {
            // 0xA5 gives the same type as 0xA0 does elsewhere, so only the high nibble decides.
            // 0x80 and 0x00 give null, which the nullable value is compared against.
            var types = new Dictionary<int, PacketType?>
            {
                { 0xFF, PacketType.Synchronisation }, { 0xE0, PacketType.UncompressedEeg }, { 0xD0, PacketType.ErrorFlags },
                { 0xC0, PacketType.CompressedEeg }, { 0xB0, PacketType.Battery }, { 0xA5, PacketType.Accelerometer },
                { 0x90, PacketType.DrlRef }, { 0x80, null }, { 0x00, null }
            };

            foreach (var pair in types)
            {
                var packet = PacketFactory.MakePacket(pair.Key);
                Assert.Equal(pair.Value, packet == null ? (PacketType?)null : packet.Type);
            }
        }

        [Fact]
        public void UncompressedEegReadsFourSamplesAfterOptionalFlags()
        {
            var samples = Bytes.Pack10(1, 512, 700, 1023);

            var plain = (UncompressedEegPacket)Bytes.Read(new[] { 0xE0 }.Concat(samples).ToArray());
            // With a low nibble of 3, the header is followed by two extra bytes before the
            // samples, yet the same four channels come out.
            var flagged = (UncompressedEegPacket)Bytes.Read(new[] { 0xE3, 0x12, 0x34 }.Concat(samples).ToArray());

            Assert.True(plain.IsInitialised);
            Assert.Equal(new[] { 1, 512, 700, 1023 }, plain.Channels);
            Assert.True(flagged.IsInitialised);
            Assert.Equal(8, flagged.Length);
            Assert.Equal(new[] { 1, 512, 700, 1023 }, flagged.Channels);

            var accumulator = new int[4];
            // Starting from zeros, the accumulator ends up holding the four channel values.
            plain.PostInitialisation(accumulator);
            Assert.Equal(new[] { 1, 512, 700, 1023 }, accumulator);
        }

        [Fact]
        public void FixedLengthPacketsDecodeTheirFields()
        {
            var accelerometer = (AccelerometerPacket)Bytes.Read(new[] { 0xA0 }.Concat(Bytes.Pack10(100, 200, 300)).ToArray());
            var battery = (BatteryPacket)Bytes.Read(0xB0, 0x22, 0x2E, 0x0F, 0x3C, 0x0F, 0x28, 0x00, 0x1F);
            var error = (ErrorPacket)Bytes.Read(0xD0, 0x80, 0x00, 0x01, 0x02);
            var drlRef = Bytes.Read(new[] { 0x90 }.Concat(Bytes.Pack10(10, 20)).ToArray());
            var sync = Bytes.Read(0xFF, 0xFF, 0xAA, 0x55);

            // The axes come out in reverse order.
            Assert.Equal(new[] { 300, 200, 100 }, accelerometer.Channels);
            Assert.Equal(8750, battery.PercentageBatteryRemaining);
            Assert.Equal(3900, battery.BatteryMillivoltsFuelGauge);
            Assert.Equal(3880, battery.BatteryMillivoltsADC);
            Assert.Equal(31, battery.TemperatureCelsius);
            // The four error bytes are read most significant first, so 0x80, 0x00, 0x01, 0x02 give
            // 0x80000102. unchecked is needed because the top bit makes the int negative.
            Assert.Equal(unchecked((int)0x80000102), error.ErrorFlags);
            Assert.True(drlRef.IsInitialised);
            Assert.True(sync.IsInitialised);
            // ToString gives the packet type's name.
            Assert.Equal("Synchronisation", sync.ToString());
        }
    }
}
