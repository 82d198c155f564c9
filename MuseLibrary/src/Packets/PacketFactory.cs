/*
 * Chooses a packet class from a header byte. 0xFF starts a synchronisation packet; otherwise the
 * high nibble is matched against PacketType.
 */
namespace MuseLibrary.Packets
{
    public static class PacketFactory
    {
        public static Packet MakePacket(int b)
        {
            if (b == 0xFF)
                return new SynchronisationPacket();

            // For 0xC0 the nibble 0xC selects a compressed EEG packet. Any other nibble, including
            // 0xF without the full 0xFF byte, gives null, so the reader skips that byte.
            switch ((PacketType)(b >> 4))
            {
                case PacketType.UncompressedEeg:
                    return new UncompressedEegPacket();
                case PacketType.CompressedEeg:
                    return new CompressedEegPacket();
                case PacketType.ErrorFlags:
                    return new ErrorPacket();
                case PacketType.Accelerometer:
                    return new AccelerometerPacket();
                case PacketType.DrlRef:
                    return new DrlRefPacket();
                case PacketType.Battery:
                    return new BatteryPacket();
                default:
                    return null;
            }
        }
    }
}
