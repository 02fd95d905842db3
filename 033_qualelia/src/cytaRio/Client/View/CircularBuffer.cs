/*
 * Keeps the latest items of a fixed capacity in an array used as a ring: _start marks the oldest
 * item and _count the filled slots. Indexing and Reversed map a position to slot (_start +
 * position) modulo capacity. Once full, Add overwrites the oldest slot and advances _start. Clone
 * gives the copy its own array.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Client.View
{
    /// <summary>The results of a channel (see CircularBuffer).</summary>
    internal class ResultBuffer<T> : CircularBuffer<T>
    {
        public ResultBuffer(int capacity) : base(capacity) { }
    }

    /// <summary>The latest samples of a channel, oldest first; when full, adding drops the oldest.</summary>
    internal class CircularBuffer<T> : ICloneable
    {
        T[] _items;
        int _start;
        public int _count;

        public CircularBuffer(int capacity)
        {
            // A capacity below 1 becomes 1, so the modulo never divides by zero.
            _items = new T[Math.Max(1, capacity)];
        }

        public T this[int index]
        {
            // Example: capacity 3 and _start 2, so index 1 reads slot 0.
            get { return _items[(_start + index) % _items.Length]; }
        }

        public void Add(T item)
        {
            if (_count < _items.Length)
            {
                _items[(_start + _count) % _items.Length] = item;
                _count++;
            }
            else
            {
                // Example: a full buffer of capacity 3 holds a,b,c with _start 0. Adding d
                // overwrites slot 0 and sets _start to 1, so the items read in order as b,c,d.
                _items[_start] = item;
                _start = (_start + 1) % _items.Length;
            }
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _items.Length);
            _start = 0;
            _count = 0;
        }

        /// <summary>Newest first.</summary>
        public IEnumerable<T> Reversed
        {
            get
            {
                for (int i = _count - 1; i >= 0; i--)
                    yield return this[i];
            }
        }

        public object Clone()
        {
            CircularBuffer<T> copy = (CircularBuffer<T>)MemberwiseClone();
            copy._items = (T[])_items.Clone();
            return copy;
        }
    }
}
