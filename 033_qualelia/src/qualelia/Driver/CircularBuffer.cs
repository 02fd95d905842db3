/*
 * Keeps the last N items added in a fixed array, overwriting the oldest once full, and lets
 * callers read them by age through an indexer, an oldest-first enumerator and NewestFirst. The
 * array, the write slot and the count together encode the order. While the buffer is not full the
 * entries sit at slots 0 to count-1 and writeIndex equals count. Once full, the oldest entry sits
 * at writeIndex. SynchronizedCircularBuffer wraps each base member in a lock on a private object
 * and returns copied lists for enumeration, so callers never iterate over the live array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace qualelia.Driver
{
    /// <summary>
    /// Fixed size buffer overwriting its oldest entries.
    /// </summary>
    internal class CircularBuffer<T> : IEnumerable<T>
    {
        /// <summary>
        /// Backing storage; its length is the capacity and is set only in the constructors.
        /// </summary>
        protected T[] items;
        /// <summary>
        /// Slot the next Add writes to; once the buffer is full this is also the slot of the oldest
        /// entry.
        /// </summary>
        protected int writeIndex;
        /// <summary>
        /// Number of stored entries, from 0 up to items.Length; it stops growing once the buffer is
        /// full.
        /// </summary>
        protected int count;

        public CircularBuffer(int capacity)
        {
            this.items = new T[capacity];
            this.writeIndex = 0;
            this.count = 0;
        }

        public virtual int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// Example with capacity 3: after adding a, b, c, d the array holds d, b, c, writeIndex is
        /// 1 and count stays 3, so b is now the oldest.
        /// </summary>
        public virtual void Add(T item)
        {
            this.items[this.writeIndex++] = item;
            if (this.writeIndex >= this.items.Length)
            {
                this.writeIndex = 0;
            }
            if (this.count < this.items.Length)
            {
                this.count++;
            }
        }

        /// <summary>
        /// Only the counters are reset; the old references stay in the array until Add overwrites
        /// them.
        /// </summary>
        public virtual void Clear()
        {
            this.writeIndex = 0;
            this.count = 0;
        }

        /// <summary>
        /// Entry at the given position, counted from the oldest entry.
        /// </summary>
        public virtual T this[int index]
        {
            get
            {
                if (index < 0 || index >= this.count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                // Not full: writeIndex equals count, so (count + index) % count is index itself.
                // Full: count equals the length, so the slot is counted on from the oldest entry
                // at writeIndex; with capacity 3 and writeIndex 1, index 2 maps to slot 0.
                int position = (this.writeIndex + index) % this.count;
                return this.items[position];
            }
        }

        /// <summary>
        /// Enumerates the entries from the oldest to the newest.
        /// </summary>
        public virtual IEnumerator<T> GetEnumerator()
        {
            if (this.count == 0)
            {
                yield break;
            }

            // The oldest entry is at slot 0 until the buffer first fills and at writeIndex after
            // that; the loop ends when it comes round to writeIndex again.
            int index = 0;
            if (this.count == this.items.Length)
            {
                index = this.writeIndex;
            }

            do
            {
                yield return this.items[index];
                index++;
                if (index >= this.items.Length)
                {
                    index = 0;
                }
            }
            while (index != this.writeIndex);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Enumerates the entries from the newest to the oldest.
        /// </summary>
        public virtual IEnumerable<T> NewestFirst
        {
            get
            {
                if (this.count == 0)
                {
                    yield break;
                }

                // The newest entry is at count - 1 while not full; when full it is the slot just
                // before writeIndex, wrapping to the last slot when writeIndex is 0. The walk goes
                // backwards and stops on returning to this start slot.
                int index = this.count - 1;
                if (this.count == this.items.Length)
                {
                    index = this.writeIndex == 0 ? this.count - 1 : this.writeIndex - 1;
                }
                int start = index;

                do
                {
                    yield return this.items[index];
                    index--;
                    if (index < 0)
                    {
                        index = this.count - 1;
                    }
                }
                while (index != start);
            }
        }

        public virtual CircularBuffer<T> Clone()
        {
            return new CircularBuffer<T>(this);
        }

        protected CircularBuffer(CircularBuffer<T> other)
        {
            // The clone gets its own array holding the same elements, so later Adds on either
            // buffer do not affect the other.
            this.items = new T[other.items.Length];
            Array.Copy(other.items, this.items, this.items.Length);
            this.writeIndex = other.writeIndex;
            this.count = other.count;
        }
    }

    /// <summary>
    /// Thread safe variant of the circular buffer.
    /// </summary>
    internal class SynchronizedCircularBuffer<T> : CircularBuffer<T>
    {
        /// <summary>
        /// Private lock object taken by every overridden member before it touches the base state.
        /// </summary>
        private object syncRoot;

        public SynchronizedCircularBuffer(int capacity)
            : base(capacity)
        {
            this.syncRoot = new object();
        }

        public override void Clear()
        {
            lock (this.syncRoot)
            {
                base.Clear();
            }
        }

        public override int Count
        {
            get
            {
                lock (this.syncRoot)
                {
                    return base.Count;
                }
            }
        }

        public override void Add(T item)
        {
            lock (this.syncRoot)
            {
                base.Add(item);
            }
        }

        public override T this[int index]
        {
            get
            {
                lock (this.syncRoot)
                {
                    return base[index];
                }
            }
        }

        public override IEnumerator<T> GetEnumerator()
        {
            lock (this.syncRoot)
            {
                // The entries are copied under the lock, so the enumeration sees a consistent
                // snapshot.
                List<T> snapshot = new List<T>(this.count);
                for (int i = 0; i < this.count; i++)
                {
                    snapshot.Add(base[i]);
                }
                // The caller iterates the copy after the lock is released, so Adds made meanwhile
                // are not seen.
                return snapshot.GetEnumerator();
            }
        }

        public override IEnumerable<T> NewestFirst
        {
            get
            {
                lock (this.syncRoot)
                {
                    // The base iterator is run into a list while locked; returning
                    // base.NewestFirst directly would run it later, outside the lock.
                    return new List<T>(base.NewestFirst);
                }
            }
        }

        protected SynchronizedCircularBuffer(SynchronizedCircularBuffer<T> other)
            : base(other)
        {
            // The clone gets a fresh lock object instead of sharing the source's.
            this.syncRoot = new object();
        }

        public override CircularBuffer<T> Clone()
        {
            lock (this.syncRoot)
            {
                // Holding the lock keeps the source from changing while its array and counters are
                // copied.
                return new SynchronizedCircularBuffer<T>(this);
            }
        }
    }
}
