// Stand-in for Wintellect PowerCollections' Deque<T>: a list that grows and shrinks cheaply at both ends,
// kept in a circular buffer; derived classes (part 015's log list) reach the buffer bounds start/end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Deque<T> : IList<T>, IList
    {
        private T[] buffer;
        private int version;

        /// <summary>Index of the first item and one past the last item in the buffer; start == end when empty.</summary>
        protected int start, end;

        public Deque()
        {
            buffer = new T[9];
        }

        public Deque(IEnumerable<T> collection)
            : this()
        {
            foreach (T item in collection)
                AddToBack(item);
        }

        public int Count
        {
            get { return end >= start ? end - start : buffer.Length - start + end; }
        }

        /// <summary>How many items fit before the buffer grows; never below Count.</summary>
        public int Capacity
        {
            get { return buffer.Length - 1; }
            set
            {
                if (value < Count)
                    throw new ArgumentOutOfRangeException("value");
                T[] grown = new T[value + 1];
                int count = Count;
                for (int i = 0; i < count; i++)
                    grown[i] = buffer[(start + i) % buffer.Length];
                buffer = grown;
                start = 0;
                end = count;
            }
        }

        public T this[int index]
        {
            get
            {
                CheckIndex(index, Count);
                return buffer[(start + index) % buffer.Length];
            }
            set
            {
                CheckIndex(index, Count);
                buffer[(start + index) % buffer.Length] = value;
                StopEnumerations();
            }
        }

        private static void CheckIndex(int index, int count)
        {
            if (index < 0 || index >= count)
                throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>Makes running enumerations of the deque fail: called on every change.</summary>
        protected void StopEnumerations()
        {
            version++;
        }

        private void MakeRoom()
        {
            if (Count == Capacity)
                Capacity = Math.Max(8, Capacity * 2);
        }

        public void AddToBack(T item)
        {
            MakeRoom();
            buffer[end] = item;
            end = (end + 1) % buffer.Length;
            StopEnumerations();
        }

        public void AddToFront(T item)
        {
            MakeRoom();
            start = (start + buffer.Length - 1) % buffer.Length;
            buffer[start] = item;
            StopEnumerations();
        }

        public virtual void Add(T item)
        {
            AddToBack(item);
        }

        public T RemoveFromFront()
        {
            if (Count == 0)
                throw new InvalidOperationException("The deque is empty.");
            T item = buffer[start];
            buffer[start] = default(T);
            start = (start + 1) % buffer.Length;
            StopEnumerations();
            return item;
        }

        public T RemoveFromBack()
        {
            if (Count == 0)
                throw new InvalidOperationException("The deque is empty.");
            end = (end + buffer.Length - 1) % buffer.Length;
            T item = buffer[end];
            buffer[end] = default(T);
            StopEnumerations();
            return item;
        }

        public virtual void Clear()
        {
            StopEnumerations();
            Array.Clear(buffer, 0, buffer.Length);
            start = end = 0;
        }

        public void Insert(int index, T item)
        {
            CheckIndex(index, Count + 1);
            AddToBack(item);
            for (int i = Count - 1; i > index; i--)
                this[i] = this[i - 1];
            this[index] = item;
        }

        public void RemoveAt(int index)
        {
            CheckIndex(index, Count);
            for (int i = index; i > 0; i--)
                this[i] = this[i - 1];
            RemoveFromFront();
        }

        public int IndexOf(T item)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
                if (comparer.Equals(this[i], item))
                    return i;
            return -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>The first item that matches, or the default value.</summary>
        public T Find(Predicate<T> match)
        {
            foreach (T item in this)
                if (match(item))
                    return item;
            return default(T);
        }

        public Deque<T> Clone()
        {
            return new Deque<T>(this);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // This stub checks no arguments. A null array gives a NullReferenceException, and no
            // exception at all when the deque is empty, while the library's CopyTo throws
            // ArgumentNullException first. An array that is too short fails partway through, with
            // IndexOutOfRangeException, after some items are already copied.
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            int startVersion = version;
            for (int i = 0; i < Count; i++)
            {
                if (version != startVersion)
                    throw new InvalidOperationException("The deque was changed during the enumeration.");
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // The non-generic list is what Windows Forms data binding reads.
        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        int IList.Add(object value)
        {
            Add((T)value);
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            return value is T && Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            if (value is T)
                Remove((T)value);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }
    }
}
