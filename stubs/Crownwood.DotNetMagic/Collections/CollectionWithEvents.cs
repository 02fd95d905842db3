// Stand-in for the collection base of Crownwood.DotNetMagic: a CollectionBase with typed access that tells the
// derived collection about inserted and removed items. Own code written from the callers in this tree.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Crownwood.DotNetMagic.Collections
{
    public abstract class CollectionWithEvents<T> : CollectionBase, IEnumerable<T> where T : class
    {
        public T this[int index] { get { return (T)List[index]; } set { List[index] = value; } }
        public void Add(T value) { Insert(Count, value); }
        public void AddRange(T[] values) { foreach (T v in values) Add(v); }
        /// <summary>An index past the end appends (callers pass int.MaxValue for "at the end").</summary>
        public void Insert(int index, T value) { index = PrepareInsert(value, index); List.Insert(System.Math.Min(index, Count), value); }
        public void Remove(T value) { if (List.Contains(value)) List.Remove(value); }
        public bool Contains(T value) { return List.Contains(value); }
        public int IndexOf(T value) { return List.IndexOf(value); }

        /// <summary>Walks a copy, so a loop may move the items into another collection (a tree's nodes up to its root).</summary>
        public new IEnumerator<T> GetEnumerator() { return InnerList.Cast<T>().ToList().GetEnumerator(); }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { return GetEnumerator(); }

        /// <summary>Called before an item goes in (e.g. to take it out of another collection); returns the index to use.</summary>
        protected virtual int PrepareInsert(T item, int index) { return index; }
        protected virtual void Inserted(T item) { }
        protected virtual void Removing(T item) { }
        protected virtual void Removed(T item, int index) { }

        protected override void OnInsertComplete(int index, object value) { Inserted((T)value); }
        protected override void OnRemove(int index, object value) { Removing((T)value); }
        protected override void OnRemoveComplete(int index, object value) { Removed((T)value, index); }
        protected override void OnSet(int index, object oldValue, object newValue) { Removing((T)oldValue); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { Removed((T)oldValue, index); Inserted((T)newValue); }

        protected override void OnClear()
        {
            // remove one by one so the owner hears of every item
            while (Count > 0) RemoveAt(Count - 1);
        }
    }
}
