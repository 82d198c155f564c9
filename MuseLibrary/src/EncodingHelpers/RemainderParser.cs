/*
 * Decodes a truncated binary remainder bit by bit for an alphabet of a given size. Values below a
 * threshold use the shorter code length, and the rest take one extra bit. ResetState must set the
 * alphabet size before bits are fed in.
 */
using System.Collections.Generic;

namespace MuseLibrary.EncodingHelpers
{
    public class RemainderParser
    {
        private List<bool> _bitArray = new List<bool>();
        private int _alphabetSize;
        private int _minBits;
        private int _minValueForMaxBits;
        private int _remainder;

        public RemainderParser() { }

        public RemainderParser(int alphabetSize)
        {
            ResetState(alphabetSize);
        }

        public int Remainder { get { return _remainder; } }

        /// <summary>
        /// _minBits becomes floor(log2(size)) and the threshold is 2^(_minBits+1) minus size. For
        /// size 5, the shifts go 5 to 2 to 1, giving 2 bits and a threshold of 8 - 5 = 3.
        /// </summary>
        public void ResetState(int alphabetSize)
        {
            _alphabetSize = alphabetSize;
            _bitArray.Clear();

            _minBits = 0;

            while (alphabetSize > 1)
            {
                _minBits++;
                alphabetSize >>= 1;
            }

            _minValueForMaxBits = (1 << (_minBits + 1)) - _alphabetSize;
        }

        /// <summary>
        /// The method returns false until _minBits bits are in. A value below the threshold then
        /// ends the read; otherwise one more bit is read and the threshold is subtracted. For size
        /// 5, bits 10 give 2 at once, while bits 11 reach 3 and need a third bit, so 110 = 6, minus
        /// 3, gives 3. For a power of two every short value is below the threshold.
        /// </summary>
        public bool ReadBit(bool bit)
        {
            _bitArray.Add(bit);

            if (_bitArray.Count < _minBits)
                return false;

            _remainder = _bitArray.ToInteger();

            if (_bitArray.Count == _minBits + 1)
            {
                _remainder -= _minValueForMaxBits;
                return true;
            }

            return _remainder < _minValueForMaxBits;
        }

        /// <summary>
        /// Rebuilds a non-negative value from its set bits, so the return equals the input. bits
        /// counts its significant bits and is raised to codewordLength if shorter: for 5 and length
        /// 4, 101 gives 3 bits, raised to 4.
        /// </summary>
        public static int ToBinary(int value, int codewordLength, out int bits)
        {
            var binary = 0;
            bits = 0;
            while (value != 0)
            {
                if (value % 2 != 0)
                    binary += 1 << bits;

                bits++;
                value >>= 1;
            }

            while (bits < codewordLength)
                bits++;

            return binary;
        }
    }
}
