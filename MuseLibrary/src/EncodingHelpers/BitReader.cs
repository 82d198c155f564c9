/*
 * Reads a list of byte values one bit at a time, most significant bit first. The byte and bit
 * position carry over between calls until ResetState returns them to the start.
 */
using System.Collections.Generic;

namespace MuseLibrary.EncodingHelpers
{
    public class BitReader
    {
        private int _byteIndex;
        private int _bitIndex;

        public BitReader()
        {
            ResetState();
        }

        public void ResetState()
        {
            _byteIndex = 0;
            _bitIndex = 0;
        }

        /// <summary>
        /// The reader moves to the next byte only when the following bit is requested, so BitIndex
        /// reads 8 straight after a byte's last bit. The return is true once the last bit of the
        /// final byte has been read.
        /// </summary>
        public bool ReadBit(List<int> data, out bool value)
        {
            if (_bitIndex == 8)
            {
                _bitIndex = 0;
                _byteIndex++;
            }

            var b = data[_byteIndex];

            var mask = 1 << (7 - _bitIndex++);
            value = (b & mask) == mask;

            return ByteIndex == data.Count - 1 && BitIndex == 8;
        }

        public int ByteIndex { get { return _byteIndex; } }
        public int BitIndex { get { return _bitIndex; } }
    }
}
