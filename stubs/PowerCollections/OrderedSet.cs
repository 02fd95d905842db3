// Stand-in for Wintellect PowerCollections' OrderedSet<T>: a set kept in the items' natural order, built on SortedSet<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    public class OrderedSet<T> : IEnumerable<T>
    {
        private readonly SortedSet<T> m_items;

        public OrderedSet()
        {
            m_items = new SortedSet<T>(Comparer<T>.Default);
        }

        public OrderedSet(IEnumerable<T> collection)
        {
            m_items = new SortedSet<T>(collection, Comparer<T>.Default);
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        /// <summary>The item at this position in the order (counted from the lowest).</summary>
        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= m_items.Count)
                    throw new ArgumentOutOfRangeException("index");
                return m_items.ElementAt(index);
            }
        }

        /// <summary>Adds the item unless an equal one is already there; tells whether it was added.</summary>
        public bool TryAdd(T item)
        {
            return m_items.Add(item);
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public T GetFirst()
        {
            if (m_items.Count == 0)
                throw new InvalidOperationException("The set is empty.");
            return m_items.Min;
        }

        public T GetLast()
        {
            if (m_items.Count == 0)
                throw new InvalidOperationException("The set is empty.");
            return m_items.Max;
        }

        public T RemoveFirst()
        {
            T first = GetFirst();
            m_items.Remove(first);
            return first;
        }

        public OrderedSet<T> Clone()
        {
            return new OrderedSet<T>(m_items);
        }

        /// <summary>The items that match, in order (a copy, so the set may change while they are used).</summary>
        public IEnumerable<T> FindAll(Predicate<T> match)
        {
            return m_items.Where(item => match(item)).ToList();
        }

        /// <summary>The items from <paramref name="from"/> upwards, that item itself only when inclusive.</summary>
        public IEnumerable<T> RangeFrom(T from, bool fromInclusive)
        {
            if (m_items.Count == 0 || Comparer<T>.Default.Compare(from, m_items.Max) > 0)
                return new T[0];
            IEnumerable<T> range = m_items.GetViewBetween(from, m_items.Max);
            return fromInclusive ? range : range.Where(item => Comparer<T>.Default.Compare(item, from) != 0);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
