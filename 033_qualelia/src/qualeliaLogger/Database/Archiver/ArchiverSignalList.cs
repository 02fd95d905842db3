/*
 * A growable array list of ArchiverSignal references with IList, cloning, typed enumeration and a
 * sorted insert keyed on signal id. Items live in the first _size slots of _items, and every
 * mutating call increments _version, which the private Enumerator snapshots so MoveNext and Reset
 * throw after a change. ReadOnly and Synchronized return subclasses built through the tag
 * constructor that own no array and forward each overridden member to an inner list, refusing
 * changes or locking on the inner SyncRoot. AddSorted and BinarySearchEx expect ascending order by
 * the elements' CompareTo.
 */
namespace qualeliaLogger.Database.Archiver
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using qualelia.IoConfiguration;

    #endregion

    #region local classes

    internal class ArchiverSignalList : IList, ICloneable, IEnumerable<qualelia.Server.Archiver.ArchiverSignal>
    {
        #region Fields

        /// <summary>
        /// Array length used by the parameterless constructor, by EnsureCapacity when growing from
        /// an empty array, and by the Capacity setter when asked for zero.
        /// </summary>
        private const int defaultCapacity = 16;
        /// <summary>
        /// Backing store; slots from _size to the end hold null, because RemoveAt, RemoveRange and
        /// Clear clear the slots they vacate and a grown array starts empty past the copied items.
        /// </summary>
        private qualelia.Server.Archiver.ArchiverSignal[] _items;
        /// <summary>
        /// Number of slots in use, between 0 and _items.Length for a list that owns its array.
        /// </summary>
        private int _size;
        /// <summary>
        /// Change counter compared by Enumerator; the attribute excludes it from serialization.
        /// </summary>
        [NonSerialized]
        private int _version;

        #endregion

        #region Constructors

        // This constructor is called by the read-only and synchronized wrappers.
        private ArchiverSignalList(EnumeratorConstants tag)
        { }

        public ArchiverSignalList()
        {
            _items = new qualelia.Server.Archiver.ArchiverSignal[defaultCapacity];
        }

        public ArchiverSignalList(int capacity)
        {
            // Zero is accepted and gives an empty array; the first Add then grows it to
            // defaultCapacity through EnsureCapacity.
            if (capacity < 0)
                throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
            _items = new qualelia.Server.Archiver.ArchiverSignal[capacity];
        }

        public ArchiverSignalList(ArchiverSignalList collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Sized to the source's Count so AddRange fits without growing; for an empty source
            // the array has length 0 and AddRange returns early.
            _items = new qualelia.Server.Archiver.ArchiverSignal[collection.Count];
            AddRange(collection);
        }

        public ArchiverSignalList(qualelia.Server.Archiver.ArchiverSignal[] array)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            _items = new qualelia.Server.Archiver.ArchiverSignal[array.Length];
            AddRange(array);
        }

        #endregion

        #region Properties

        /// <summary>
        /// <para> Gets and sets the capacity of this list.  The capacity is the size of
        /// the internal array used to hold items.  When set, the internal 
        /// array of the list is reallocated to the given capacity.</para>
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return this._items.Length;
            }
            set
            {
                // Setting the current length does nothing, so TrimToSize on an already tight array
                // does not reallocate.
                if (value == _items.Length)
                    return;

                // Shrinking below Count would drop items, so it is refused.
                if (value < _size)
                    throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");

                // A zero request, reachable only when the list is empty, allocates defaultCapacity
                // slots instead of an empty array; TrimToSize on an empty list therefore leaves 16
                // slots.
                if (value == 0)
                {
                    _items = new qualelia.Server.Archiver.ArchiverSignal[defaultCapacity];
                    return;
                }
                qualelia.Server.Archiver.ArchiverSignal[] newItems = new qualelia.Server.Archiver.ArchiverSignal[value];
                // Only the used slots are copied; example: Count 3 in a 4-slot array, and Capacity
                // = 8 copies three references into a new 8-slot array.
                Array.Copy(_items, 0, newItems, 0, _size);
                _items = newItems;
            }
        }
        /// <summary>
        /// <para>Gets the number of elements actually contained in the list.</para>
        /// </summary>
        public virtual int Count
        {
            get
            {
                return _size;
            }
        }
        /// <summary>
        /// <para>Gets a value indicating whether the list has a fixed size.</para>
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// <para>Gets a value indicating whether the list is read-only.</para>
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// <para>Gets a value indicating whether access to the list is synchronized (thread-safe).</para>
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// <para>Gets or sets the element at the given index.</para>
        /// </summary>
        public virtual qualelia.Server.Archiver.ArchiverSignal this[int index]
        {
            get
            {
                // Reads are checked against Count, not the array length, so unused slots are never
                // returned.
                ValidateIndex(index);
                return _items[index];
            }
            set
            {
                ValidateIndex(index);
                // Replacing an element also counts as a change, so an open enumerator throws on
                // its next MoveNext.
                _version++;
                _items[index] = value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // A value of another type makes the cast throw InvalidCastException, while null
                // passes the cast.
                this[index] = (qualelia.Server.Archiver.ArchiverSignal)value;
            }
        }

        /// <summary>
        /// <para>Gets an object that can be used to synchronize access to the list.</para>
        /// </summary>
        public virtual object SyncRoot
        {
            // The list itself is the lock object, which SynchronizedList takes for each forwarded
            // call.
            get { return this; }
        }

        #endregion

        #region Public Methods

        public virtual int Add(qualelia.Server.Archiver.ArchiverSignal value)
        {
            // Grows only when full, and EnsureCapacity at least doubles the array; example: with
            // 16 slots full, the 17th Add grows the array to 32.
            if (_size == _items.Length) EnsureCapacity(_size + 1);
            _version++;
            _items[_size] = value;
            // Returns the index the item was stored at, then advances Count.
            return _size++;
        }

        int IList.Add(object value)
        {
            return Add((qualelia.Server.Archiver.ArchiverSignal)value);
        }

        public void AddSorted(qualelia.Server.Archiver.ArchiverSignal item)
        {
            // BinarySearchEx returns the index of an existing signal id or the bitwise complement
            // of the insertion point, so ~index keeps the list sorted; example: for ids A, C, E a
            // new D gives -3, and ~-3 = 2 inserts D before E.
            int index = BinarySearchEx(item.SignalId);

            if (index < 0)
            {
                this.Insert(~index, item);
            }
            else
            {
                // For an id already present, only Profile is copied onto the stored element; the
                // stored object stays in place and item itself is not added.
                this[index].Profile = item.Profile;
            }
        }

        public virtual void AddRange(ArchiverSignalList list)
        {
            if (list == null)
                throw new ArgumentNullException("collection");
            // The early return also matters when this list is full: CopyTo would otherwise get an
            // arrayIndex equal to the array length, which ValidateCopyToArgs rejects.
            if (list.Count == 0)
                return;
            // Grows to at least the combined size before copying, so CopyTo's room check passes.
            if (_size + list.Count > _items.Length) EnsureCapacity(_size + list.Count);
            _version++;
            // Copies references through the other list's CopyTo, which a ReadOnly or Synchronized
            // wrapper forwards to its inner list; both lists then share the same signal objects.
            list.CopyTo(_items, _size);
            _size += list.Count;
        }

        public virtual void AddRange(qualelia.Server.Archiver.ArchiverSignal[] array)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (array.Length == 0)
                return;
            if (_size + array.Length > _items.Length) EnsureCapacity(_size + array.Length);
            _version++;
            // References are copied, so the caller's array and this list refer to the same signal
            // objects.
            Array.Copy(array, 0, _items, _size, array.Length);
            _size += array.Length;
        }

        public virtual void AddRange(List<qualelia.Server.Archiver.ArchiverSignal> array)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (array.Count == 0)
                return;

            if (_size + array.Count > _items.Length) EnsureCapacity(_size + array.Count);
            _version++;
            array.CopyTo(0, _items, _size, array.Count);
            _size += array.Count;
        }

        public virtual int BinarySearch(qualelia.Server.Archiver.ArchiverSignal item)
        {
            // An empty list returns -1, the complement of insertion point 0.
            if (_size == 0)
                return -1;

            int lo = 0;
            int hi = _size - 1;
            int index;
            if (item == null)
            {
                do
                {
                    index = ((lo + hi) / 2);
                    if (_items[index] == null)
                        return index;

                    hi = index - 1;

                } while (lo <= hi);

                return ~lo;
            }

            do
            {
                index = ((lo + hi) / 2);
                // Here a negative result means item sorts before the probed element, so the search
                // continues in the left half.
                int r = item.CompareTo(_items[index]);

                if (r == 0)
                    return index;

                if (r < 0)
                    hi = index - 1;
                else
                    lo = index + 1;
            }
            while (lo <= hi);

            // With no equal element, lo ends at the first position whose element sorts after item,
            // and its complement is negative for every lo, including 0.
            return ~lo;
        }

        public int BinarySearchEx(qualelia.SignalId item)
        {
            // Uses Count and the indexer, which wrappers override, rather than the raw array, so
            // it also works on a wrapper.
            if (Count == 0)
                return -1;

            int lo = 0;
            int hi = Count - 1;
            int index;
            // A null id returns -1, which AddSorted reads as insertion point 0.
            if (item == null)
            {
                return -1; // no null possible
            }

            do
            {
                index = ((lo + hi) / 2);
                // The comparison runs element against id, the reverse of BinarySearch, so a
                // positive result moves left; example: for ids A, C, E, searching D probes C
                // (negative, lo = 2), then E (positive, hi = 1), and returns ~2 = -3.
                int r = this[index].CompareTo(item);

                if (r == 0)
                    return index;   // hit

                if (r > 0)
                    hi = index - 1;
                else
                    lo = index + 1;
            }
            while (lo <= hi);

            return ~lo; // insertion point
        }

        public virtual void Clear()
        {
            if (_size == 0)
                return;
            _version++;
            // Clears only the used slots so the array releases its references; the array length is
            // kept.
            Array.Clear(_items, 0, _size);
            _size = 0;
        }

        public virtual object Clone()
        {
            // The copy's array is exactly Count long, and it shares the element references with
            // this list.
            ArchiverSignalList newList = new ArchiverSignalList(_size);
            Array.Copy(_items, 0, newList._items, 0, _size);
            newList._size = _size;
            newList._version = _version;
            return newList;
        }

        public virtual bool Contains(qualelia.Server.Archiver.ArchiverSignal item)
        {
            // Linear scan through IndexOf, even when the list is sorted.
            return IndexOf(item) >= 0;
        }

        bool IList.Contains(object value)
        {
            return Contains((qualelia.Server.Archiver.ArchiverSignal)value);
        }

        public virtual void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array)
        {
            ValidateCopyToArgs(array, 0);
            // ValidateCopyToArgs has already checked that Count elements fit from arrayIndex
            // onward.
            Array.Copy(_items, 0, array, 0, _size);
        }

        public virtual void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array, int arrayIndex)
        {
            ValidateCopyToArgs(array, arrayIndex);
            Array.Copy(_items, 0, array, arrayIndex, _size);
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            ValidateCopyToArgs(array, arrayIndex);
            // Goes through ToArray and Count, which wrappers override, so this also works on a
            // ReadOnly or Synchronized wrapper whose own _items is null.
            Array.Copy(ToArray(), 0, array, arrayIndex, Count);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The enumerator keeps the list it was created on, so a wrapper's enumerator reads
            // through the wrapper's overridden indexer and Count.
            return new Enumerator(this);
        }

        IEnumerator<qualelia.Server.Archiver.ArchiverSignal> IEnumerable<qualelia.Server.Archiver.ArchiverSignal>.GetEnumerator()
        {
            return new Enumerator(this);
        }

        public virtual int IndexOf(qualelia.Server.Archiver.ArchiverSignal item)
        {
            // A null item matches the first null slot; otherwise item.Equals decides, so equality,
            // not the sort order, picks the match.
            if (item == null)
            {
                for (int i = 0; i < _size; i++)
                {
                    if (_items[i] == null)
                        return i;
                }
                return -1;
            }
            for (int i = 0; i < _size; i++)
            {
                if (item.Equals(_items[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        int IList.IndexOf(object item)
        {
            return IndexOf((qualelia.Server.Archiver.ArchiverSignal)item);
        }

        public virtual void Insert(int index, qualelia.Server.Archiver.ArchiverSignal item)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            // An index equal to Count is allowed and appends.
            if (index > _size)
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");

            if (_size == _items.Length)
                EnsureCapacity(_size + 1);
            _version++;
            if (index < _size)
            {
                // Shifts the tail one slot right; Array.Copy handles the overlapping ranges.
                // Example: Count 4 and Insert at 1 moves items 1 to 3 into slots 2 to 4.
                Array.Copy(_items, index, _items, index + 1, _size - index);
            }
            _items[index] = item;
            _size++;
        }

        void IList.Insert(int index, object item)
        {
            Insert(index, (qualelia.Server.Archiver.ArchiverSignal)item);
        }

        public static ArchiverSignalList ReadOnly(ArchiverSignalList list)
        {
            if (list == null)
                throw new ArgumentNullException("collection");
            return new ReadOnlyArchiverSignalList(list);
        }

        public virtual void Remove(qualelia.Server.Archiver.ArchiverSignal item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }

        void IList.Remove(object item)
        {
            Remove((qualelia.Server.Archiver.ArchiverSignal)item);
        }

        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);
            _version++;
            // The local _size shadows the field and holds the new count, which is also the index
            // of the last used slot before removal.
            int _size= this._size - 1;
            this._size = _size;
            // Example: Count 5 and RemoveAt(1) set the count to 4, move items 2 to 4 into slots 1
            // to 3, and clear slot 4.
            if (index < _size)
                Array.Copy(_items, index + 1, _items, index, _size - index);
            // Clears the vacated last slot so the array drops the removed reference.
            _items[_size] = null;
        }

        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");

            // index + count may equal Count, which removes up to the end.
            if (index + count > _size)
                throw new ArgumentException("Arguments denote invalid range of elements.");

            if (count == 0)
                return;
            _version++;
            _size -= count;
            if (index < _size)
            {
                // Example: Count 10 and RemoveRange(2, 3) give count 7, move items 5 to 9 into
                // slots 2 to 6, then clear slots 7 to 9.
                Array.Copy(_items, index + count, _items, index, _size - index);
            }

            Array.Clear(_items, _size, count);
        }

        public virtual void Sort()
        {
            if (_size <= 1)
                return;
            _version++;
            // Sorts only the used range with the elements' default comparison, the order
            // BinarySearch searches by.
            Array.Sort(_items, 0, _size);
        }

        public static ArchiverSignalList Synchronized(ArchiverSignalList list)
        {
            if (list == null)
                throw new ArgumentNullException("collection");
            return new SynchronizedList(list);
        }

        public virtual qualelia.Server.Archiver.ArchiverSignal[] ToArray()
        {
            qualelia.Server.Archiver.ArchiverSignal[] array = new qualelia.Server.Archiver.ArchiverSignal[_size];
            Array.Copy(_items, 0, array, 0, _size);
            return array;
        }

        public virtual void TrimToSize()
        {
            // Sets Capacity to Count; on an empty list the setter's zero case applies.
            Capacity = _size;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Read-only view: queries forward to the wrapped list, so later changes to that list show
        /// through the view, while each mutator throws NotSupportedException.
        /// </summary>
        private sealed class ReadOnlyArchiverSignalList : ArchiverSignalList
        {
            private ArchiverSignalList _list;
            /// <summary>
            /// Passes through the tag constructor, so this instance's own _items is null; the members
            /// it does not override work through the overridden ones.
            /// </summary>
            internal ReadOnlyArchiverSignalList(ArchiverSignalList list) : base(EnumeratorConstants.End) { _list = list; }


            public override int Capacity
            {
                get
                {
                    return _list.Capacity;
                }
                set
                {
                    throw new NotSupportedException("Read-only collections cannot be modified.");
                }
            }
            public override int Count
            {
                get
                {
                    return _list.Count;
                }
            }
            public override bool IsFixedSize
            {
                get
                {
                    // Reports fixed size and read-only whatever the wrapped list reports, since
                    // each mutator here throws.
                    return true;
                }
            }
            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            public override bool IsSynchronized
            {
                get
                {
                    return _list.IsSynchronized;
                }
            }

            public override qualelia.Server.Archiver.ArchiverSignal this[int index]
            {
                get
                {
                    return _list[index];
                }
                set
                {
                    throw new NotSupportedException("Read-only collections cannot be modified.");
                }
            }
            public override object SyncRoot
            {
                get
                {
                    // Returns the wrapped list's lock object, so a Synchronized wrapper around
                    // this view locks the same object as code that locks the inner list.
                    return _list.SyncRoot;
                }
            }
            public override int Add(qualelia.Server.Archiver.ArchiverSignal value)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }


            public override void AddRange(ArchiverSignalList list)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(qualelia.Server.Archiver.ArchiverSignal[] array)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void AddRange(List<qualelia.Server.Archiver.ArchiverSignal> array)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override int BinarySearch(qualelia.Server.Archiver.ArchiverSignal item)
            {
                return _list.BinarySearch(item);
            }

            public override void Clear()
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override object Clone()
            {
                // Wraps a clone of the inner list, so the result is read-only and does not see
                // later changes to the original.
                return new ReadOnlyArchiverSignalList((ArchiverSignalList)_list.Clone());
            }

            public override bool Contains(qualelia.Server.Archiver.ArchiverSignal item)
            {
                return _list.Contains(item);
            }


            public override void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array)
            {
                _list.CopyTo(array);
            }

            public override void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array, int arrayIndex)
            {
                _list.CopyTo(array, arrayIndex);
            }


            public override int IndexOf(qualelia.Server.Archiver.ArchiverSignal item)
            {
                return _list.IndexOf(item);
            }

            public override void Insert(int index, qualelia.Server.Archiver.ArchiverSignal item)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Remove(qualelia.Server.Archiver.ArchiverSignal item)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveAt(int index)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void RemoveRange(int index, int count)
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override void Sort()
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }

            public override qualelia.Server.Archiver.ArchiverSignal[] ToArray()
            {
                return _list.ToArray();
            }

            public override void TrimToSize()
            {
                throw new NotSupportedException("Read-only collections cannot be modified.");
            }
        }
        #region synchlist
        /// <summary>
        /// Wrapper that takes a lock on the wrapped list's SyncRoot around each call. Holding that
        /// lock across several calls, including a full enumeration, remains the caller's job, also
        /// for AddSorted, whose search and insert are several such calls.
        /// </summary>
        private sealed class SynchronizedList : ArchiverSignalList
        {
            private ArchiverSignalList _list;
            private object _root;

            internal SynchronizedList(ArchiverSignalList list) : base(EnumeratorConstants.End)
            {
                // _root comes from the wrapped list's SyncRoot, so wrapping a wrapper reuses the
                // innermost lock object.
                _root = list.SyncRoot;
                _list = list;
            }


            public override int Capacity
            {
                get
                {
                    lock (_root)
                    {
                        return _list.Capacity;
                    }
                }
                set
                {
                    lock (_root)
                    {
                        _list.Capacity = value;
                    }
                }
            }
            public override int Count
            {
                get
                {
                    lock (_root)
                    {
                        return _list.Count;
                    }
                }
            }
            public override bool IsFixedSize
            {
                get
                {
                    // These two flags are read without taking the lock.
                    return _list.IsFixedSize;
                }
            }
            public override bool IsReadOnly
            {
                get
                {
                    return _list.IsReadOnly;
                }
            }
            public override bool IsSynchronized
            {
                get
                {
                    return true;
                }
            }

            public override qualelia.Server.Archiver.ArchiverSignal this[int index]
            {
                get
                {
                    lock (_root)
                    {
                        return _list[index];
                    }
                }
                set
                {
                    lock (_root)
                    {
                        _list[index] = value;
                    }
                }
            }
            public override object SyncRoot
            {
                get
                {
                    return _root;
                }
            }

            public override int Add(qualelia.Server.Archiver.ArchiverSignal value)
            {
                lock (_root)
                {
                    return _list.Add(value);
                }
            }

            public override void AddRange(ArchiverSignalList list)
            {
                lock (_root)
                {
                    _list.AddRange(list);
                }
            }

            public override void AddRange(qualelia.Server.Archiver.ArchiverSignal[] array)
            {
                lock (_root)
                {
                    _list.AddRange(array);
                }
            }

            public override void AddRange(List<qualelia.Server.Archiver.ArchiverSignal> array)
            {
                lock (_root)
                {
                    _list.AddRange(array);
                }
            }

            public override int BinarySearch(qualelia.Server.Archiver.ArchiverSignal item)
            {
                lock (_root)
                {
                    return _list.BinarySearch(item);
                }
            }

            public override void Clear()
            {
                lock (_root)
                {
                    _list.Clear();
                }
            }

            public override object Clone()
            {
                lock (_root)
                {
                    // The clone is wrapped in a new SynchronizedList whose lock is the clone
                    // itself, not the original's lock.
                    return new SynchronizedList((ArchiverSignalList)_list.Clone());
                }
            }

            public override bool Contains(qualelia.Server.Archiver.ArchiverSignal item)
            {
                lock (_root)
                {
                    return _list.Contains(item);
                }
            }

            public override void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array)
            {
                lock (_root)
                {
                    _list.CopyTo(array);
                }
            }

            public override void CopyTo(qualelia.Server.Archiver.ArchiverSignal[] array, int arrayIndex)
            {
                lock (_root)
                {
                    _list.CopyTo(array, arrayIndex);
                }
            }


            public override int IndexOf(qualelia.Server.Archiver.ArchiverSignal item)
            {
                lock (_root)
                {
                    return _list.IndexOf(item);
                }
            }

            public override void Insert(int index, qualelia.Server.Archiver.ArchiverSignal item)
            {
                lock (_root)
                {
                    _list.Insert(index, item);
                }
            }

            public override void Remove(qualelia.Server.Archiver.ArchiverSignal item)
            {
                lock (_root)
                {
                    _list.Remove(item);
                }
            }

            public override void RemoveAt(int index)
            {
                lock (_root)
                {
                    _list.RemoveAt(index);
                }
            }

            public override void RemoveRange(int index, int count)
            {
                lock (_root)
                {
                    _list.RemoveRange(index, count);
                }
            }

            public override void Sort()
            {
                lock (_root)
                {
                    _list.Sort();
                }
            }

            public override qualelia.Server.Archiver.ArchiverSignal[] ToArray()
            {
                lock (_root)
                {
                    return _list.ToArray();
                }
            }

            public override void TrimToSize()
            {
                lock (_root)
                {
                    _list.TrimToSize();
                }
            }
        }
        #endregion
        private sealed class Enumerator : IEnumerator, IEnumerator<qualelia.Server.Archiver.ArchiverSignal>
        {
            /// <summary>
            /// List and Version are fixed at creation, and Index starts at -1, before the first
            /// element.
            /// </summary>
            private readonly ArchiverSignalList List;
            private readonly int Version;
            private int Index;

            internal Enumerator(ArchiverSignalList list)
            {
                this.List = list;
                Version = list._version;
                Index = -1;
            }

            public qualelia.Server.Archiver.ArchiverSignal Current
            {
                get
                {
                    // Throws before the first MoveNext and after MoveNext has returned false,
                    // because Index is then outside 0 to Count - 1; the version is not checked
                    // here.
                    List.ValidateEnumeratorIndex(Index);
                    return List[Index];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // Checks the snapshot before advancing, so an Add, Remove, indexer set, Sort or
                // Clear made after creation makes MoveNext throw InvalidOperationException.
                List.ValidateVersion(Version);
                return ++Index < List.Count;
            }

            public void Reset()
            {
                List.ValidateVersion(Version);
                Index = -1;
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Its only use here is to select the private tag constructor.
        /// </summary>
        enum EnumeratorConstants
        {
            End = 0
        };

        private void ValidateIndex(int index)
        {
            // Valid indexes run from 0 to Count - 1, and the two messages tell a negative index
            // from one that is too large.
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");

            if (index >= _size)
                throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
        }

        private void ValidateVersion(int version)
        {
            if (version != _version)
                throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
        }

        private void ValidateEnumeratorIndex(int index)
        {
            // Uses the virtual Count, so the check follows the wrapped list when called through a
            // wrapper.
            if (index < 0 || index >= Count)
                throw new InvalidOperationException("Enumerator is not on a collection element.");
        }

        private void ValidateCopyToArgs(Array array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (array.Rank > 1)
                throw new ArgumentException("Argument cannot be multidimensional.", "array");
            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
            // arrayIndex must lie inside the array, and then the remaining room must hold Count
            // elements; example: a 10-slot array with arrayIndex 4 takes at most 6, so Count 7
            // throws.
            if (arrayIndex >= array.Length)
                throw new ArgumentException("Argument must be less than array length.", "arrayIndex");
            if (this.Count > array.Length - arrayIndex)
                throw new ArgumentException("Argument section must be large enough for collection.", "array");
        }

        private void EnsureCapacity(int min)
        {
            // Doubles the current length, or starts at defaultCapacity from an empty array, and
            // never goes below min; example: 16 slots holding 16 items plus AddRange of 40 needs
            // 56, doubling gives 32, so 56 is used.
            int size = (_items.Length == 0) ? defaultCapacity : _items.Length * 2;
            if (size < min)
                size = min;

            // Growing through the Capacity setter reuses its copy of the used slots.
            this.Capacity = size;
        }

        #endregion
    }
    #endregion local classes
}
