/*
 * Describes a packet fed one byte at a time: its type, raw bytes, expected length, completion
 * state and flag presence.
 */
using System.Collections.Generic;

namespace MuseLibrary.Packets
{
    public interface IPacket
    {
        PacketType Type { get; }
        List<int> RawData { get; }

        int Length { get; }
        void ReadByte(int b);
        bool IsInitialised { get; }
        bool HasFlags { get; }
    }
}
