/*
 * Unpacks packet bytes, held as one int per byte, into bit arrays, sublists and 10-, 16- and
 * 32-bit integers. Lists of bits turn back into integers, including the Elias-style tail the
 * quotient parser reads.
 */
using System.Collections.Generic;

namespace MuseLibrary
{
    public static class Extensions
    {
        /// <summary>
        /// Clears the top bitCount bits of an 8-bit value by taking it modulo 2^7, then 2^6, down
        /// to 2^(8-bitCount). For 0xC5 with 4: 197 % 128 = 69, then % 64 = 5, and the rest leave 5,
        /// the low nibble.
        /// </summary>
        public static int DropLeadingBits(this int value, int bitCount)
        {
            for (var i = 7; i > 7 - bitCount; i--)
                value %= (1 << i);

            return value;
        }

        /// <summary>
        /// True only for 9 through 15, the same range as the packet type codes.
        /// </summary>
        public static bool IsValidNibble(this int value)
        {
            return value == 15 || value == 14 || value == 13 || value == 12 ||
                   value == 11 || value == 10 || value == 9;
        }

        /// <summary>
        /// Copies count items from startIndex, or everything to the end when count is null, in
        /// reverse order. An empty range yields an empty list.
        /// </summary>
        public static List<int> ReversedSubset(this List<int> data, int startIndex, int? count = null)
        {
            var subset = new List<int>();

            var endIndex = count.HasValue ? startIndex + count.Value : data.Count;

            for (var i = endIndex - 1; i >= startIndex; i--)
                subset.Add(data[i]);

            return subset;
        }

        /// <summary>
        /// Converts an array of bytes to an array of 10 bit integers
        /// </summary>
        /// <param name="values">Collection of 8 bit integers</param>
        /// <param name="startIndex">starting index</param>
        /// <param name="count">number of bytes to covert eg. for 4 10-bit integers 5 bytes are needed</param>
        /// <returns>List of 10 bit integers</returns>
        public static List<int> To10BitIntegers(this List<int> values, int startIndex, int count)
        {
            var intArray = new List<int>();
            for (var i = 0; i < count; i++)
            {
                // Value i takes the top 8-2i bits of byte i as its low part and the low 2i+2 bits
                // of byte i+1 as its high part. For bytes 0xFF and 0x03 at i = 0: 255 + (3 << 8) =
                // 1023. The shifts line up only for i from 0 to 3, and count+1 bytes must exist
                // from startIndex.
                var bottomBits = values[startIndex + i] >> i*2;
                var topMask = ((1 << ((i + 1) * 2)) - 1);
                var topBits = values[startIndex + i + 1] & topMask;

                var value = bottomBits + (topBits << (8 - i*2));
                intArray.Add(value);
            }

            return intArray;
        }

        /// <summary>
        /// Big-endian: the first byte is the high byte, so 0x01, 0x2C gives 300.
        /// </summary>
        public static int To16BitInteger(this List<int> data, int startIndex)
        {
            return (data[startIndex] << 8) + data[startIndex + 1];
        }

        /// <summary>
        /// Big-endian over the four bytes from startIndex.
        /// </summary>
        public static int To32BitInteger(this List<int> data, int startIndex)
        {
            return (data[startIndex] << 24) + (data[startIndex + 1] << 16) + (data[startIndex + 2] << 8) + data[startIndex + 3];
        }

        /// <summary>
        /// Skips the first eliasLength bits and reads the rest as a binary number whose first bit
        /// weighs 2^eliasLength. With eliasLength 2 and bits 00101, bits 1, 0, 1 give 4 + 0 + 1 =
        /// 5.
        /// </summary>
        public static int ToElias(this List<bool> bits, int eliasLength)
        {
            var quotient = 0;
            var shift = eliasLength;
            for (var i = eliasLength; i < bits.Count; i++)
            {
                if (bits[i])
                    quotient += 1 << shift;

                shift--;
            }

            return quotient;
        }

        /// <summary>
        /// Reads the bits as a binary number with the first bit most significant: true, false, true
        /// gives 5, and an empty list gives 0.
        /// </summary>
        public static int ToInteger(this List<bool> bits)
        {
            var value = 0;
            for (var i = 0; i < bits.Count; i++)
            {
                if (bits[i])
                    value += 1 << bits.Count - i - 1;
            }

            return value;
        }

        /// <summary>
        /// Expands each byte into 8 flags, most significant bit first, so the result is eight times
        /// the input length.
        /// </summary>
        public static bool[] ToBitArray(this List<int> values)
        {
            var bitArray = new bool[values.Count * 8];
            var j = 0;
            for (var i = 0; i < values.Count; i++)
            {
                for (var k = 0; k < 8; k++)
                {
                    var mask = 1 << (7 - k);
                    bitArray[j++] = (values[i] & mask) == mask;  
                }
            }

            return bitArray;
        }
      
        /// <summary>
        /// Copies count items from startIndex, or everything to the end when count is null, keeping
        /// their order.
        /// </summary>
        public static List<int> Subset(this List<int> data, int startIndex, int? count = null)
        {
            var subset = new List<int>();

            var endIndex = count.HasValue ? startIndex + count.Value : data.Count;

            for (var i = startIndex; i < endIndex; i++)
                subset.Add(data[i]);

            return subset;
        }
    }
}
