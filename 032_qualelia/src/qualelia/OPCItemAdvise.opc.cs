using System;
using System.Linq;

namespace qualelia
{
    // The item advises under the names the OPC module page uses (OPCDataHandler): items added to
    // and removed from the server connection, an item whose tag changed advised again, data
    // changes passed on (DataChange) while switched on (SuperDataChange).
    internal partial class OPCItemAdvise
    {
        public void AddItems(iocamk[] items) => AdviseItems(items);

        /// <summary>Adds the items from offset on (an inspection module's first four binary items are the server's own).</summary>
        public void AddItems(iocamk[] items, int offset) => AdviseItems(items, offset);

        /// <summary>Removes the items (null entries are skipped).</summary>
        public void RemoveItems(iocamk[] items) => UnadviseItems(items.Where(i => i != null).ToArray());

        /// <summary>The item's tag changed: it is advised again under its new tag.</summary>
        public void UpdateItem(iocamk item) => UnadviseItem(item);

        public void ClearItems() => Clear();

        /// <summary>Stops the data changes and removes every item from the server.</summary>
        public void Close() => Unadvise();

        public event EventHandler DataChange
        {
            add { OPCEvent += value; }
            remove { OPCEvent -= value; }
        }

        public bool SuperDataChange
        {
            get { return Advise; }
            set { Advise = value; }
        }
    }
}
