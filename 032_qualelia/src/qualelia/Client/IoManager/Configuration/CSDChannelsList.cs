/*
 * Adapts a caller-supplied List<CSDChannel> to IBindingList and ITypedList so that a data grid can
 * show and edit CSD channels. Every member forwards to the wrapped list, which is kept by
 * reference, so edits made through this adapter change the caller's list directly. Add, AddNew and
 * RemoveAt (and so Remove) raise ListChanged with the affected index. Insert, Clear and the
 * indexer setters change the list without raising any event. Grid-created rows come only from
 * AddNew, which stops at 50 items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Configuration
{
    //
    // Class CSDChannelsList
    //
    // Description: CSD channels list (for CSD channels grid)
    //
    internal class CSDChannelsList : IBindingList, ITypedList
    {
        #region member data

        private System.Collections.Generic.List<CSDChannel> _List;
        /// <summary>
        /// Holds the combined ListChanged subscribers. It is null while nobody subscribes, which is
        /// why every raise uses ?.Invoke.
        /// </summary>
        private ListChangedEventHandler m_listChangedEvent;

        #endregion
        //
        // constructor
        //
        public CSDChannelsList(System.Collections.Generic.List<CSDChannel> list)
        {
            // There is no null check here, so a null list fails only later, on the first member
            // access.
            _List = list;
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public CSDChannel this[int index]
        {
            get
            {
                return _List[index];
            }
            set
            {
                _List[index] = value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return _List[index];
            }
            set
            {
                // The cast throws InvalidCastException for a value that is not a CSDChannel, and
                // the list is left unchanged.
                _List[index] = (CSDChannel)value;
            }
        }

        public void RemoveAt(int index)
        {
            _List.RemoveAt(index);
            // Raised after the removal, so a handler that reads the list already sees the shifted
            // items. The index is the removed item's old position.
            m_listChangedEvent?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        public void Insert(int index, object item)
        {
            _List.Insert(index, (CSDChannel)item);
        }

        public void Remove(object item)
        {
            // Lookup uses List.IndexOf, so it relies on CSDChannel's equality. A non-CSDChannel
            // argument throws at the cast, while an item not in the list returns quietly without
            // an event.
            int index = _List.IndexOf((CSDChannel)item);
            if (index < 0)
                return;

            RemoveAt(index);
        }

        public bool Contains(object item)
        {
            return _List.Contains((CSDChannel)item);
        }

        public void Clear()
        {
            _List.Clear();
        }
        public int IndexOf(object item)
        {
            return _List.IndexOf((CSDChannel)item);
        }
        public int Add(object item)
        {
            _List.Add((CSDChannel)item);
            // After Add the new item is last, so its index is Count - 1. For example, with 3 items
            // before the call it lands at 2, which is both reported in ItemAdded and returned.
            // AllowNew is not checked here, so items added this way can take the count past 50.
            int idx = _List.Count - 1;
            m_listChangedEvent?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, idx));
            return idx;
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }


        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public int Count
        {
            get
            {
                return _List.Count;
            }
        }

        public void CopyTo(Array array, int index)
        {
            // The array must really be a CSDChannel[]. For any other array type the as-cast yields
            // null and List.CopyTo throws.
            CSDChannel[] targ = (array as CSDChannel[]);
            _List.CopyTo(targ, index);
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        #region IBindingList Members
        /// <summary>
		/// Unimplemented
		/// </summary>
		/// <param name="prop"></param>
		public void AddIndex(System.ComponentModel.PropertyDescriptor prop)
        {

        }
        public bool AllowNew
        {
            // Caps rows created by the grid: with 49 items this is true, and at 50 it turns false
            // so AddNew returns null.
            get { return this.Count < 50; }
        }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="direction"></param>
        public void ApplySort(System.ComponentModel.PropertyDescriptor prop, System.ComponentModel.ListSortDirection direction)
        {

        }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        public System.ComponentModel.PropertyDescriptor SortProperty { get { return null; } }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public int Find(System.ComponentModel.PropertyDescriptor prop, object key)
        {
            return -1;
        }

        /// <summary>
        /// Unimplemented.
        /// </summary>
		public bool SupportsSorting { get { return false; } }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        public bool IsSorted { get { return false; } }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool AllowRemove { get { return true; } }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        public bool SupportsSearching { get { return false; } }

        /// <summary>
        /// Unimplemented. Returns Ascending.
        /// </summary>
        public System.ComponentModel.ListSortDirection SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }
        /// <summary>
        /// Fires when the list changes.
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler ListChanged
        {
            add
            {
                // Subscribers are combined into the private delegate field that RemoveAt, Add and
                // AddNew invoke.
                m_listChangedEvent = (ListChangedEventHandler)System.Delegate.Combine(m_listChangedEvent, value);
            }
            remove
            {
                m_listChangedEvent = (ListChangedEventHandler)System.Delegate.Remove(m_listChangedEvent, value);
            }
        }

        /// <summary>
        /// Returns true.
        /// </summary>
        public bool SupportsChangeNotification { get { return true; } }
        /// <summary>
        /// Unimplemented
        /// </summary>
        public void RemoveSort()
        {

        }
        /// <summary>
        /// Adds a new CSDChannel to the list. Returns null if the list is full.
        /// </summary>
        /// <returns></returns>
        public object AddNew()
        {
            if (!this.AllowNew)
                return null;

            // Built with CSDChannel's parameterless constructor and appended at the end, mirroring
            // Add, so ItemAdded reports Count - 1.
            CSDChannel strtmp = new CSDChannel();

            _List.Add(strtmp);

            int index = _List.Count - 1;
            m_listChangedEvent?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));

            return strtmp;
        }

        public bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public void RemoveIndex(PropertyDescriptor prop)
        {
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // listAccessors is ignored, so the grid's columns are always CSDChannel's public
            // properties as TypeDescriptor reports them.
            return TypeDescriptor.GetProperties(typeof(CSDChannel));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            // The name is a fixed string, and nothing in this class depends on its value.
            return "Dummy";
        }
        #endregion
    }  //  class CSDChannelsList

}  //  namespace qualelia.Client.IoManager.Configuration
