/*
 * Fixed-capacity message list built on a deque that drops the oldest entry when full. It raises
 * ListChanged events so bound list controls can follow additions, removals and resets. Sorting,
 * searching and adding new rows through the binding are not supported.
 */
using System.Collections;
using System.ComponentModel;

namespace qualelia.View.GraphMan.Logging
{
    class LogMessageCollection : Deque<LogMessage>, IBindingList
    {
        public LogMessageCollection(int capacity)
            : base()
        {
            Capacity = capacity;
        }

        public override void Add(LogMessage item)
        {
            // When full, the front entry is removed and ItemDeleted is raised at index 0 before
            // ItemAdded. A listener therefore sees the indexes shift before the new last index
            // arrives. Without Count > 0, a capacity of 0 would try to remove from an empty deque.
            if (this.Count == this.Capacity && Count > 0)
            {
                this.RemoveFromFront();
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, 0));
            }

            this.AddToBack(item);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));
        }

        public override void Clear()
        {
            // Stops running enumerations before the indexes are reset, then raises Reset so
            // listeners reload the whole list.
            StopEnumerations();

            start = end = 0;

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        #region IBindinglist implementation

        public void AddIndex(PropertyDescriptor property)
        {
        }

        public object AddNew()
        {
            // AllowNew is false, so a binding has no reason to call this.
            throw new System.NotSupportedException();
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return false; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
        }

        public int Find(PropertyDescriptor property, object key)
        {
            return -1;
        }

        public bool IsSorted
        {
            get { return false; }
        }

        public event ListChangedEventHandler ListChanged;

        protected void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                this.ListChanged(this, e);
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
        }

        public void RemoveSort()
        {
        }

        public ListSortDirection SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return null; }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Exposes the base enumerator as the non-generic IEnumerator that IBindingList requires.
        /// </summary>
        new public IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }
        #endregion
    }
}
