namespace Common
{
    /// <summary>
    /// A fixed-length list where adding an item drops the oldest one. Index 0 is the oldest item
    /// and count - 1 the newest.
    /// </summary>
    public class ScrollingList<T>
    {
        private readonly T[] _items;
        /// <summary>
        /// Where the oldest item sits in the ring; the chart thread reads it while packet threads
        /// add, so the array itself never changes length.
        /// </summary>
        private int _start;

        public ScrollingList(int count, T initialValue)
        {
            _items = new T[count];
            for (var i = 0; i < count; i++)
                _items[i] = initialValue;
        }

        public void AddItem(T item)
        {
            lock (_items)
            {
                _items[_start] = item;
                _start = (_start + 1) % _items.Length;
            }
        }

        public T this[int index]
        {
            get { return _items[(_start + index) % _items.Length]; }
        }
    }
}
