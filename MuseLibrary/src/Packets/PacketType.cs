/*
 * Numbers each packet type by the high nibble of its header byte, as PacketFactory matches it.
 */
namespace MuseLibrary.Packets
{
    public enum PacketType
    {
        Synchronisation = 0xF,
        UncompressedEeg = 0xE,
        ErrorFlags = 0xD,
        CompressedEeg = 0xC,
        Battery = 0xB,
        Accelerometer = 0xA,
        DrlRef = 0x9,
        Invalid = 0
    }
}
