using System.Collections.Generic;

namespace MuseLibrary.EncodingHelpers
{
    /// <summary>
    /// Decodes a quotient as a unary run of ones ended by a zero, switching to an Elias style code
    /// once more than 14 ones have been seen.
    /// </summary>
    public class QuotientParser
    {
        private List<bool> _array;
        private BitEncoding _encoding = BitEncoding.Unary;
        private int _quotient = 0;
        private int _leadingZeros = 0;
    
        public QuotientParser()
        {
            _array = new List<bool>(15);
        }

        public void ResetState()
        {
            _array.Clear();
            _quotient = 0;
            _encoding = BitEncoding.Unary;
            _leadingZeros = 0;
        }

        public int Quotient { get { return _quotient; } }

        /// <summary>
        /// Reads the next bit from the input spike
        /// </summary>
        /// <param name="bit">The new bit value</param>
        /// <returns>True if the quotient has been decoded</returns>
        public bool ReadBit(bool bit)
        {
            switch (_encoding)
            {
                case BitEncoding.Unary:
                    if (!bit)
                    {
                        // Fifteen or more ones followed by a zero mark the escape into Elias
                        // coding; the zero becomes the first bit of the new code.
                        if (_array.Count > 14)
                        {
                            _array.Clear();
                            _array.Add(bit);
                            _encoding = BitEncoding.Elias;
                            return false;
                        }

                        // The quotient is the count of ones before the terminating zero, so a
                        // leading zero gives 0.
                        _quotient = _array.Count;
                        return true;
                    }
                    else
                        _array.Add(bit);
                    break;
                case BitEncoding.Elias:
                    // If this is the first true bit after the encoding mode has been set
                    // then this will be the first true bit after n zeros
                    if (_leadingZeros == 0 && bit)
                        _leadingZeros = _array.Count;

                    _array.Add(bit);

                    // A code with n leading zeros is complete after 2n + 1 bits, for example 2
                    // zeros need 5 bits.
                    if (_leadingZeros != 0 && _array.Count == _leadingZeros * 2 + 1)
                    {
                        _quotient = _array.ToElias(_leadingZeros);
                        return true;
                    }
                    break;
            }

            return false;
        }
    }
}
