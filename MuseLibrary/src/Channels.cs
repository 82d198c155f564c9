/*
 * Holds four arrays of 16 integers each and hands them out by a zero-based channel index, so
 * callers read and write samples straight into the stored arrays.
 */
namespace MuseLibrary
{
    public class Channels
    {
        private readonly int[] _channel1;
        private readonly int[] _channel2;
        private readonly int[] _channel3;
        private readonly int[] _channel4;

        public Channels()
        {
            _channel1 = new int[16];
            _channel2 = new int[16];
            _channel3 = new int[16];
            _channel4 = new int[16];
        }

        /// <summary>
        /// Indexes 0 to 3 return the four arrays in order, and any other index throws
        /// ArgumentOutOfRangeException. The array itself is returned, so writes through it change
        /// this object.
        /// </summary>
        public int[] this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return _channel1;
                    case 1:
                        return _channel2;
                    case 2:
                        return _channel3;
                    case 3:
                        return _channel4;
                    default:
                        throw new System.ArgumentOutOfRangeException("Channel index is out of range");
                }
            }
        }
    }
}
