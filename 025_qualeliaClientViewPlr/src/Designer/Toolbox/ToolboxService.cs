/*
 * Implements IToolboxService as in-memory bookkeeping: a list of tool entries, each tagged with an
 * optional category and host; a format-keyed table of creator callbacks; and one selected item.
 * Lookups filter the entry list, and an entry with no host counts for every host. Deserialization
 * accepts a ToolboxItem directly, or a Windows Forms data object that carries one. Failing that,
 * it uses a registered creator whose format the data holds. IsSupported and IsToolboxItem simply
 * test whether that deserialization succeeds.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

namespace qualelia.Client.View.Plr.Designer.Toolbox
{
    /// <summary>
    /// The designer's toolbox service. The tools come from the toolbox and library windows, which
    /// hand a picked tool to the root designer; this service only keeps the selected tool, the
    /// tool items and the creators for the designers that ask for them.
    /// </summary>
    internal class ToolboxService : IToolboxService
    {
        /// <summary>
        /// Adding the same item twice keeps two entries; removal drops every matching entry.
        /// </summary>
        private readonly ArrayList items = new ArrayList();            // (item, category, host) entries
        private readonly Hashtable creators = new Hashtable();         // format -> creator callback
        private ToolboxItem selectedItem;

        /// <summary>
        /// Entries without a category contribute no name, and each category appears once.
        /// </summary>
        public CategoryNameCollection CategoryNames =>
            new CategoryNameCollection(items.Cast<Entry>().Select(e => e.Category).Where(c => c != null).Distinct().ToArray());

        public string SelectedCategory { get; set; }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format) => creators[format] = creator;
        /// <summary>
        /// The host is not kept: creators are keyed by format alone, so a later creator for a
        /// format replaces the earlier one whatever its host.
        /// </summary>
        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) => creators[format] = creator;
        public void RemoveCreator(string format) => creators.Remove(format);
        /// <summary>
        /// This removes the format's creator whatever host is given.
        /// </summary>
        public void RemoveCreator(string format, IDesignerHost host) => creators.Remove(format);

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) => items.Add(new Entry(toolboxItem, null, host));
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) => items.Add(new Entry(toolboxItem, category, host));
        public void AddToolboxItem(ToolboxItem toolboxItem) => items.Add(new Entry(toolboxItem, null, null));
        public void AddToolboxItem(ToolboxItem toolboxItem, string category) => items.Add(new Entry(toolboxItem, category, null));

        public void RemoveToolboxItem(ToolboxItem toolboxItem) => Remove(e => e.Item == toolboxItem);
        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) => Remove(e => e.Item == toolboxItem && e.Category == category);

        private void Remove(Func<Entry, bool> match)
        {
            // Matches are copied into a list first, so the ArrayList is not changed while it is
            // being enumerated.
            foreach (Entry e in items.Cast<Entry>().Where(match).ToList())
                items.Remove(e);
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject) => DeserializeToolboxItem(serializedObject, null);

        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
        {
            if (serializedObject is ToolboxItem item)
                return item;
            if (serializedObject is System.Windows.Forms.IDataObject data)
            {
                if (data.GetData(typeof(ToolboxItem)) is ToolboxItem dataItem)
                    return dataItem;
                // Hashtable enumeration order is not defined, so when the data holds several
                // registered formats, any one of their creators may be the one used.
                foreach (DictionaryEntry creator in creators)
                    if (data.GetDataPresent((string)creator.Key))
                        return ((ToolboxItemCreatorCallback)creator.Value)(data, (string)creator.Key);
            }
            return null;
        }

        /// <summary>
        /// The DataObject is stored under the item's type, which DeserializeToolboxItem reads back
        /// through GetData(typeof(ToolboxItem)).
        /// </summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem) => new System.Windows.Forms.DataObject(toolboxItem);

        public bool IsSupported(object serializedObject, IDesignerHost host) => DeserializeToolboxItem(serializedObject, host) != null;
        public bool IsSupported(object serializedObject, ICollection filterAttributes) => DeserializeToolboxItem(serializedObject) != null;
        public bool IsToolboxItem(object serializedObject) => DeserializeToolboxItem(serializedObject) != null;
        public bool IsToolboxItem(object serializedObject, IDesignerHost host) => DeserializeToolboxItem(serializedObject, host) != null;

        public ToolboxItem GetSelectedToolboxItem() => selectedItem;
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) => selectedItem;

        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) => selectedItem = toolboxItem;

        /// <summary>
        /// The selection is cleared once the designer reports the selected tool as used.
        /// </summary>
        public void SelectedToolboxItemUsed() => selectedItem = null;

        /// <summary>
        /// Returning false tells the caller this service set no cursor.
        /// </summary>
        public bool SetCursor() => false;

        public ToolboxItemCollection GetToolboxItems() => Items(e => true);
        /// <summary>
        /// Entries added without a host are included for any host.
        /// </summary>
        public ToolboxItemCollection GetToolboxItems(IDesignerHost host) => Items(e => e.Host == null || e.Host == host);
        /// <summary>
        /// A null category matches only entries added without one.
        /// </summary>
        public ToolboxItemCollection GetToolboxItems(string category) => Items(e => e.Category == category);
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) => Items(e => e.Category == category && (e.Host == null || e.Host == host));

        private ToolboxItemCollection Items(Func<Entry, bool> match) =>
            new ToolboxItemCollection(items.Cast<Entry>().Where(match).Select(e => e.Item).ToArray());

        public void Refresh() { }

        private class Entry
        {
            public Entry(ToolboxItem item, string category, IDesignerHost host)
            {
                Item = item;
                Category = category;
                Host = host;
            }

            public ToolboxItem Item { get; }
            public string Category { get; }
            public IDesignerHost Host { get; }
        }
    }
}
