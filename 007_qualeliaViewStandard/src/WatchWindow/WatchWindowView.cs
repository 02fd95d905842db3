/*
 * Implements a watch window: a grid of signals whose current values update while data arrives,
 * optionally grouped into named sections that the user can reorder, rename, collapse and delete.
 * Items live in a bindable list shown by the grid, and sections live in a separate list. Section
 * Order values are kept equal to their indexes, and each item's Order is kept equal to its list
 * index after reorders, because selection and group row handles are computed from these numbers.
 * Channels are referenced through the host's data provider when items are added by the host, by
 * drag and drop, by editing the signal cell or by loading XML, and released when items are removed
 * or the control is disposed. Realtime updates arrive through AdvanceTime and only repaint the
 * value column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Standard.Properties;
using qualelia.View.Utility;

namespace qualelia.View.Standard.WatchWindow
{

	internal partial class WatchWindowView : UserControl, IMultiSourceView, IViewWithProperties2
	{

        /// <summary>
        /// Binding list that also supplies the grid's column properties through ITypedList and adds
        /// block moves, bulk appends and a full sort, each followed by at most one change
        /// notification.
        /// </summary>
        private class WatchItemList : BindingList<WatchItem>, ITypedList
        {
            
            public WatchItemList ()
            {
                // Lets the grid's new-item row at the bottom create entries; Items_AddingNew
                // supplies the object.
                AllowNew = true;
            }

            /// <summary>
            /// Exchanges two entries through the indexer; the move methods turn notifications off
            /// first, so the grid learns of the change only through a later layout refresh by the
            /// caller.
            /// </summary>
            private void Swap(int index1, int index2)
            {
                WatchItem item1 = this[index1];
                this[index1] = this[index2];
                this[index2] = item1;
            }

            /// <summary>
            /// Expects ascending indexes. Swapping each with its predecessor in that order shifts
            /// the whole block up by one: in a,b,c,d with indexes 2,3, the result is a,c,d,b.
            /// Returns false without change when empty or when the first index is already 0.
            /// </summary>
            public bool MoveUp(int[] indexes)
            {
                if (indexes.Length == 0 || indexes[0] == 0)
                    return false;            

                // Notifications stay off during the swaps so the grid is not told once per swap;
                // the previous setting is restored afterwards.
                var bOldRaiseEvents = RaiseListChangedEvents;
                RaiseListChangedEvents = false;

                foreach (var i in indexes)
                {
                    Swap(i-1, i);
                }

                RaiseListChangedEvents = bOldRaiseEvents;
                return true;
            }

            /// <summary>
            /// Mirror of MoveUp. Ascending indexes walked in reverse move the block down by one: in
            /// a,b,c,d with indexes 1,2, the result is a,d,b,c. Returns false when empty or when
            /// the last index is already the final row.
            /// </summary>
            public bool MoveDown(int[] indexes)
            {
                if (indexes.Length == 0 || indexes[indexes.Length - 1] >= this.Count -1)
                    return false;

                var bOldRaiseEvents = RaiseListChangedEvents;
                RaiseListChangedEvents = false;

                foreach (var i in indexes.Reverse())
                {
                    Swap(i, i + 1);
                }

                RaiseListChangedEvents = bOldRaiseEvents;
                return true;
            }

            /// <summary>
            /// Appends straight to the underlying list, so only one notification is sent. That is
            /// ItemAdded with the new index when exactly one item was appended, otherwise a Reset.
            /// Nothing is sent if notifications were off on entry.
            /// </summary>
            public void AddRange(IEnumerable<WatchItem> newItems)
            {
                var bOld = RaiseListChangedEvents;
                RaiseListChangedEvents = false;
                var oldCount = Count;
                (Items as List<WatchItem>).AddRange(newItems);
                RaiseListChangedEvents = bOld;
                if (!RaiseListChangedEvents)
                    return;

                if (Count - oldCount == 1)
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, oldCount));
                else
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }

            #region ITypedList members

            /// <summary>
            /// Reports WatchItem's properties regardless of the accessors, so the grid's columns
            /// bind to WatchItem fields such as Id, Value and SectionName.
            /// </summary>
            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return TypeDescriptor.GetProperties(typeof(WatchItem));
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return "WatchItem";
            }

            #endregion

            /// <summary>
            /// Sorts the underlying list with WatchItem's own comparison and announces a Reset so
            /// bound views rebuild.
            /// </summary>
            public void Sort()
            {                
                (Items as List<WatchItem>)?.Sort();
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        #region view implementation                

        /// <summary>
        /// Written as the root element name in SaveToXml, looked up again in LoadFromXml, and
        /// reported as ViewType.
        /// </summary>
        public const string PluginViewType = "WatchWindow";

        #region Init

        /// <summary>
        /// Rows bound to the grid; after each reorder, callers renumber them so Order matches the
        /// index.
        /// </summary>
        WatchItemList items;
        /// <summary>
        /// Sections in display order. Each section's Order is kept equal to its index, and loading,
        /// deleting and regrouping all leave at least one section in the list.
        /// </summary>
        List<WatchSection> sections;

        readonly ToolStripItem propertyMenu;
        readonly ContextMenuStrip contextMenu;

        private readonly WatchWindowSettings settings;

        private readonly GridLayoutSerializer gridLayoutSerializer;

        IViewHost3 host;

        /// <summary>
        /// True while LoadFromXml applies saved group states, so the expand and collapse handlers
        /// do not write into the sections.
        /// </summary>
        bool bLoading;

        /// <summary>
        /// Sets up the grid binding and its signal editor before any data is loaded. It starts with
        /// one unnamed section, binds the grid to an empty list, and installs a channel tree editor
        /// on the signal column.
        /// </summary>
        public WatchWindowView(IViewHost3 host)
        {
            this.host = host;
            viewName = Resources.WatchWindowName;
            bRealtime = true;

            InitializeComponent();

            // context menu
            contextMenu = new ContextMenuStrip();
            // The context menu holds only the properties entry, which Locked disables.
            propertyMenu = contextMenu.Items.Add(Resources.Properties + @"...",
                                                 Resources.prop_small, OnShowProperties);
            ContextMenuStrip = contextMenu;

            settings = new WatchWindowSettings();

            sections = new List<WatchSection>();
            // A single unnamed section keeps the section column hidden and gives new items a
            // section to join.
            sections.Add(new WatchSection(String.Empty));
            items = new WatchWindowView.WatchItemList();
            grid.DataSource = items;

            //setup tree view edit
            RepositoryItemChannelTreeEdit treeEdit = new RepositoryItemChannelTreeEdit();
            grid.RepositoryItems.Add(treeEdit);
            treeEdit.ChannelTree = host.CreateChannelTree();
            treeEdit.ChannelIdParser = this.host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            // When the host returns no channel tree, the provider selection, the filter and the
            // extra tree entry are skipped, but the editor is still installed.
            if (treeEdit.ChannelTree != null)
            {
                var t2 = treeEdit.ChannelTree as IChannelTree2;
                if (t2 != null)
                    t2.Providers = DataProviderType.All;

                treeEdit.ChannelTree.Filter = ChannelTreeFilter.Inputs | ChannelTreeFilter.Outputs |
                                              ChannelTreeFilter.Logics;                
                treeEdit.AddSpecialNode("~unassigned~", Resources.Unassigned, Resources.remove_small);
            }
            
            treeEdit.DrawImages = false;
            colSignal.ColumnEdit = treeEdit;
            // Picking a tree node commits the edit at once instead of waiting for the editor to
            // lose focus.
            treeEdit.EditValueChanged += TreeEdit_EditValueChanged;

            // Only the unnamed section exists yet, so this removes the section column.
            UpdateSectionVisibility();

            //make button background the same as the control
            btUp.BackColor = SystemColors.Control;
            btDown.BackColor = SystemColors.Control;
            btDelete.BackColor = SystemColors.Control;
            btSection.BackColor = SystemColors.Control;

            items.AddingNew += Items_AddingNew;


            // The section column is left out of the saved grid layout because
            // UpdateSectionVisibility adds and removes it according to the sections.
            var exclude = new List<string>(new[] { colSection.FieldName });
            gridLayoutSerializer = new GridLayoutSerializer(gridView, GridLayoutSerializer.PropertyFlags.BackColorStyleCondition, exclude);            
        } 
        #endregion

        #region IMultiSourceView members

        string viewName;

        public Control MainControl
        {
            get { return this; }
        }

        public string ViewType
        {
            get { return WatchWindowView.PluginViewType; }
        }

        public string ViewName
        {
            get { return this.viewName; }
            set { this.viewName = value; }
        }

        bool bLocked;
        /// <summary>
        /// Locking makes the grid read-only, disables the properties menu and recomputes which
        /// buttons are enabled.
        /// </summary>
        public bool Locked
        {
            get { return bLocked; }
            set
            {
                bLocked = value;
                gridView.OptionsBehavior.Editable = !bLocked;
                propertyMenu.Enabled = !bLocked;
                EnableButtons();
            }
        }

        bool bHidden;
        public bool Hidden
        {
            get { return bHidden; }
            set { bHidden = value; }
        }

        bool bRealtime;
        public bool Realtime
        {
            get { return bRealtime; }
            set { bRealtime = value; }
        }

        /// <summary>
        /// Fixed 200 ms refresh interval reported to the host.
        /// </summary>
        public TimeSpan UpdateTime
        {
            get { return TimeSpan.FromMilliseconds(200); }
        }

        /// <summary>
        /// Add and remove do nothing, so handlers are discarded and the event is never raised;
        /// EndDrag behaves the same.
        /// </summary>
        public event EventHandler BeginDrag
        {
            add { }
            remove { }
        }

        public event EventHandler EndDrag
        {
            add { }
            remove { }
        }

        public void AddChannel(string id)
        {
            var channels = new List<string>();
            channels.Add(id);
            AddChannels(channels);
        }

        /// <summary>
        /// Requests references for all ids in one call and uses the returned channel array in the
        /// same order as ids. New items go into the last section with orders continuing after the
        /// current items. They are appended with a single notification and then selected.
        /// </summary>
        public void AddChannels(List<string> ids)
        {
            var dp = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dp == null)
                return;
            IChannelInfo2[] channels;
            dp.AddReferencesEx(ids.ToArray(), out channels);

            var newItems = new List<WatchItem>(ids.Count);

            for (int i = 0; i < ids.Count; i++)
            {
                var item = new WatchItem(ids[i]);
                item.Channel = channels[i];
                item.Section = sections[sections.Count - 1];
                // Order continues the numbering: with 3 existing items, the new ones get 3, 4 and
                // so on.
                item.Order = items.Count + newItems.Count;
                newItems.Add(item);
            }

            items.AddRange(newItems);

            SelectItems(newItems);
        }

        /// <summary>
        /// Releases the data provider references for every item with a valid id. Dispose calls it
        /// so the references held by the window are returned.
        /// </summary>
        private void RemoveChannels()
        {
            var channels = new List<string>(items.Count);

            foreach (var item in items)
            {
                if (item.HasValidId)
                    channels.Add(item.Id);
            }

            this.host.DataProvider.RemoveReferences(channels.ToArray());
        }

        /// <summary>
        /// Ignored unless Realtime. Each item refreshes its own value from the advance data, and
        /// the visible value cells are repainted only if at least one item reported a change.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (!Realtime)
                return;
            var anyChange = false;
            foreach (var item in items)
            {
                if (item.UpdateValue(advanceInfos))
                    anyChange = true;
            }

            if (anyChange)
                RefreshValueColumn();
        }

        /// <summary>
        /// This overload does nothing; values change only through the AdvanceInfo overload.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bTimeResync)
        { }

        /// <summary>
        /// Appends to the caller's list; items without a valid id, such as a fresh unassigned row,
        /// are skipped.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            foreach (var item in items)
                if (item.HasValidId)
                    channels.Add(item.Id);
        }

        public void HandleBeginDrag()
        {}

        public void HandleEndDrag()
        {}

        /// <summary>
        /// Writes, inside one element named by PluginViewType: the view name, the grid layout,
        /// every section with its collapsed flag, every item with a valid id plus its section name,
        /// and then the settings. Items refer to sections by name, which LoadFromXml resolves back
        /// to objects.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(WatchWindowView.PluginViewType);

            XmlHelper.AddElement(xmlOut, "ViewName", ViewName);

            xmlOut.WriteStartElement("GridColumns");
            gridLayoutSerializer.SaveLayout(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("WatchSections");
            foreach (var section in sections)
            {
                xmlOut.WriteStartElement("Section");
                XmlHelper.AddElement(xmlOut, "Name", section.Name);
                XmlHelper.AddElement(xmlOut, "Collapsed", section.Collapsed);
                xmlOut.WriteEndElement();                            
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("WatchItems");
            foreach (var item in this.items)
            {
                if (item.HasValidId)
                {
                    xmlOut.WriteStartElement("Item");
                    XmlHelper.AddElement(xmlOut, "channelId", item.Id);
                    XmlHelper.AddElement(xmlOut, "Section", item.SectionName);
                    xmlOut.WriteEndElement();
                }
            }
            xmlOut.WriteEndElement(); 
            
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();    
        }

        /// <summary>
        /// Replaces the whole content. Sections are rebuilt in saved order with Order equal to
        /// index, items are attached to the section whose name matches, and all channel references
        /// are requested in one call.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {           
            items.Clear();
            sections.Clear();
            // The finally block restores at least one section even when the input is null, lacks
            // the root element, or loading throws.
            try
            {
                if (xmlIn == null)
                    return;
                
                var root = xmlIn[WatchWindowView.PluginViewType];
                if (root == null)
                    return;

                ViewName = XmlHelper.LoadElementString(root, "ViewName", ViewName);

                var colsNode = root["GridColumns"];
                if (colsNode != null)
                    gridLayoutSerializer.LoadLayout(colsNode);

                bLoading = true;
                // Notifications stay off while items are added one by one; the grid is refreshed
                // once after sorting.
                items.RaiseListChangedEvents = false;
                var secNode = root["WatchSections"];
                if (secNode != null)
                {
                    foreach (XmlNode node in secNode.ChildNodes)
                    {
                        var section = new WatchSection(XmlHelper.LoadElementString(node,"Name",String.Empty));                            
                        
                        section.Collapsed = XmlHelper.LoadElementBool(node, "Collapsed", section.Collapsed);
                        
                        section.Order = sections.Count;
                        sections.Add(section);
                    }
                }
                // Input without sections still gets the default unnamed section.
                if (sections.Count == 0)
                    sections.Add(new WatchSection(String.Empty));

                //list of signals to add
                List<string> signalNames = new List<string>();

                var node2 = root["WatchItems"];
                if (node2 != null)
                {
                    // Keeps the last matched section, so runs of items in the same section skip
                    // the name search. An item whose section name matches none gets a null
                    // section.
                    var section = sections[0];
                    foreach (XmlNode node in node2.ChildNodes)
                    {
                        string id = XmlHelper.LoadElementString(node, "channelId", null);
                        var item = new WatchItem(id);
                        // Entries without a valid channel id are dropped. This also keeps items
                        // and signalNames index-aligned for the channel assignment below.
                        if (item.HasValidId)
                        {
                            string sectionName = XmlHelper.LoadElementString(node, "Section", string.Empty);
                            if (section == null || section.Name != sectionName)
                                section = sections.FirstOrDefault(s => s.Name == sectionName);
                            item.Section = section;
                            item.Order = items.Count;
                            items.Add(item);
                            signalNames.Add(id);
                        }
                    }
                }                

                var dp = host.GetService(typeof(IDataProvider2)) as IDataProvider2;

                if (dp != null)
                {
                    IChannelInfo2[] channels;
                    dp.AddReferencesEx(signalNames.ToArray(), out channels);

                    // channels[i] belongs to items[i] because items started empty and each kept
                    // item added exactly one name to signalNames, in the same order.
                    for (int i = 0; i < channels.Length; i++)
                    {
                        items[i].Channel = channels[i];
                    }
                }

                // Sorting happens before notifications are restored, and the explicit
                // RefreshDataSource below makes the grid rebuild once.
                items.Sort();
                items.RaiseListChangedEvents = true;

                grid.RefreshDataSource();

                UpdateSectionVisibility();
                // Group row handles are negative and counted from -1, so the section with Order 0
                // is handle -1 and the one with Order 2 is handle -3; this relies on the groups
                // being laid out in section order.
                foreach (var section in sections)
                {
                    if (section.Collapsed)
                        gridView.CollapseGroupRow(-section.Order - 1);
                    else
                        gridView.ExpandGroupRow(-section.Order - 1);
                }
                bLoading = false;


                // Settings are read last, from the same root element.
                settings.LoadFromXml(root);
                ApplySettings();
            }
            finally
            {
                if (sections.Count == 0)
                    sections.Add(new WatchSection(String.Empty));  
            }
        }

        public void OnChannelsUpdated()
        {
            gridView.RefreshData();
        }

        /// <summary>
        /// Only a locked view whose user interaction settings forbid changing signals refuses; an
        /// unlocked view always allows it.
        /// </summary>
        public bool AllowChangeSignals
        {
            get
            {
                if (Locked && !settings.UserInteractionSettings.AllowChangeSignals)
                    return false;

                return true;
            }
        }

        #endregion

        #region IViewWithProperties

        void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(this);
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        public event DynamicPropertiesEventHandler PropertiesShown;

        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// Raises BeforePropertiesShown, then builds one settings page whose control is created on
        /// demand. PropertiesShown subscribers receive that node so they can add child pages, and
        /// the user interaction page is added before the modal dialog opens. The Save handler is
        /// attached only while the dialog is open.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            var props = new GenericViewProperties();
            var node = props.AddNode(Resources.WatchWindowName, Resources.watch_small, null, () => new WatchWindowSettingsControl(settings,host), false);
            if( PropertiesShown != null )
                PropertiesShown(node,this);
            node.Nodes.Add(new UserInteractionPropertiesNode(settings.UserInteractionSettings));
            props.Save += OnApplyProperties;

            var form = new ViewPropertiesForm(props);
            form.Height = 550;
            form.ShowDialog(parent);
            form.Dispose();
            
            props.Save -= OnApplyProperties;
        }

        /// <summary>
        /// Runs when the dialog saves, then notifies PropertiesApplied subscribers, passing the
        /// view as the second argument.
        /// </summary>
        void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            if( PropertiesApplied != null )
                PropertiesApplied(null,this);
        }

        private void ApplySettings()
        {

        }  

        #endregion

        #endregion

        #region misc event handlers

        /// <summary>
        /// Supplies the object for the grid's new-item row: an item with no channel id, placed in
        /// the last section and ordered after the existing items.
        /// </summary>
        private void Items_AddingNew(object sender, AddingNewEventArgs e)
        {
            var item = new WatchItem();
            item.Section = sections[sections.Count - 1];
            item.Order = items.Count;
            e.NewObject = item;
        }


        /// <summary>
        /// Walks visible indexes from the top row until the grid returns Int32.MinValue for no next
        /// row. Each index is converted to a row handle and only its value cell is invalidated, so
        /// signal and section cells are not repainted.
        /// </summary>
        private void RefreshValueColumn()
        {
            //currently all watch window items are realtime
            int rowHandle = gridView.TopRowIndex;
            while (rowHandle != Int32.MinValue)
            {
                gridView.InvalidateRowCell(gridView.GetVisibleRowHandle(rowHandle), colValue);
                rowHandle = gridView.GetNextVisibleRow(rowHandle);
            }
        }

        /// <summary>
        /// The value column's text comes from the item's Value here, so invalidating the cell is
        /// enough to show the latest value.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != colValue)
                return;

            var item = gridView.GetRow(e.RowHandle) as WatchItem;
            if (item != null)
                e.DisplayText = item.Value;
        }

        /// <summary>
        /// An editor opened on the value cell starts with the item's current value.
        /// </summary>
        private void gridView_ShownEditor(object sender, EventArgs e)
        {
            if (gridView.FocusedColumn != colValue)
                return;
            var item = gridView.GetRow(gridView.FocusedRowHandle) as WatchItem;
            if (item != null)
                gridView.ActiveEditor.EditValue = item.Value;
        }

        /// <summary>
        /// Closes the editor and posts the row, committing the picked channel. If nothing is
        /// selected, the focused data row is selected so the buttons reflect it.
        /// </summary>
        private void TreeEdit_EditValueChanged(object sender, EventArgs e)
        {
            gridView.CloseEditor();
            gridView.UpdateCurrentRow();
            if (gridView.GetSelectedRows().Length == 0 && gridView.DataRowCount > 0 && gridView.FocusedRowHandle != Int32.MinValue)
                gridView.SelectRow(gridView.FocusedRowHandle);
        }

        /// <summary>
        /// Swaps channel references when the signal cell changes. The old id's reference is
        /// released and the item's channel cleared, then a reference for the new id is requested
        /// and attached. An empty id on either side skips that half, and an unchanged value does
        /// nothing.
        /// </summary>
        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column != colSignal)
                return;
            // The previous id is taken from the active editor, so this relies on an editor still
            // being active when the value is posted.
            var oldValue = gridView.ActiveEditor.OldEditValue as string;

            //unassigned are the same
            var newValue = e.Value as string;
            if (oldValue == newValue)
                return;

            var item = gridView.GetRow(e.RowHandle) as WatchItem;
            if (item == null)
                return;
            if (!String.IsNullOrEmpty(oldValue))
            {
                host.DataProvider.RemoveReferences(new[] { oldValue });
                item.Channel = null;
            }


            if (!String.IsNullOrEmpty(newValue))
            {
                var dp = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
                if (dp != null)
                {
                    IChannelInfo2[] channels;
                    dp.AddReferencesEx(new[] { newValue }, out channels);

                    item.Channel = channels[0];
                }
            }
        }
        #endregion

        #region drag and drop support
        
        /// <summary>
        /// Accepts a drop only when signals may be changed and the dragged data holds supported
        /// channels.
        /// </summary>
        private void grid_DragOver(object sender, DragEventArgs e)
        {
            if (AllowChangeSignals && DragDropHelper.IsDragObjectSupported(e.Data, host, GetSupportedChannelTypes()))
                e.Effect = e.AllowedEffect;
            else
                e.Effect = DragDropEffects.None;
        }
                
        /// <summary>
        /// Inserts dropped channels where the mouse is. Over an item row they go into that item's
        /// section at its index; over a group row, into that row's section after all items;
        /// elsewhere, into the last section after all items. Vector channels are expanded into one
        /// item per sub-channel.
        /// </summary>
        private void grid_DragDrop(object sender, DragEventArgs e)
        {
            var ids = DragDropHelper.GetIds(e.Data, host, GetSupportedChannelTypes());
            if (ids == null || ids.Length == 0)
                return;            

            var dp = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dp == null)
                return;

            var pt = grid.PointToClient(new Point(e.X, e.Y));
            var hit = gridView.CalcHitInfo(pt);

            var item = gridView.GetRow(hit.RowHandle) as WatchItem;

            WatchSection section = null;
            int order = items.Count;
            if (item != null)
            {
                section = item.Section;
                if (!hit.InGroupRow)
                    order = items.IndexOf(item);                       
            }
            else
            {
                section = sections[sections.Count - 1];
            }

            // Notifications stay off while items are appended and renumbered; the grid is
            // refreshed once at the end.
            items.RaiseListChangedEvents = false;

            IChannelInfo2[] ci;
            // ci is used in the same order as ids.
            dp.AddReferencesEx(ids, out ci);

            var newItems = new List<WatchItem>(ids.Length);

            for (int i = 0; i < ids.Length; i++)
            {
                var cInfo = ci[i];
                var vci = cInfo as IVectorChannelInfo2;
                if (vci != null)
                {
                    foreach (var sci in vci.SubChannels)
                    {
                        var newItem = new WatchItem(sci.Id);
                        newItem.Channel = sci;
                        newItem.Section = section;
                        newItem.Order = order + newItems.Count;
                        items.Add(newItem);
                        newItems.Add(newItem);
                    }
                }
                else
                {
                    var newItem = new WatchItem(ids[i]);
                    newItem.Channel = cInfo;
                    newItem.Section = section;
                    newItem.Order = order + newItems.Count;
                    items.Add(newItem);
                    newItems.Add(newItem);
                }
            }

            // Makes room in the Order numbering by shifting existing items from the drop index on
            // by the number of new items. Example: with five items and two dropped at index 2, the
            // new ones get 2 and 3 and the old items at 2, 3 and 4 become 4, 5 and 6. UpdateOrder
            // renumbers everything again after sorting.
            var count = items.Count - newItems.Count;
            for (var i = order; i < count; i++)
            {
                items[i].Order += newItems.Count;
            }

            items.Sort();
            UpdateOrder();
            
            items.RaiseListChangedEvents = true;

            grid.RefreshDataSource();

            SelectItems(newItems);
        }

        /// <summary>
        /// Selects the given items, using each Order as its row handle, and focuses the last one.
        /// This holds only while Order equals the row's position, which UpdateOrder maintains.
        /// SelectionChanged is muted meanwhile, and the buttons are recomputed once at the end.
        /// </summary>
        private void SelectItems(List<WatchItem> newItems)
        {
            
            bIgnoreSelectionChange = true;
            gridView.ClearSelection();
            foreach (var newItem in newItems)
            {
                gridView.SelectRow(newItem.Order);
            }
            gridView.FocusedRowHandle = newItems[newItems.Count - 1].Order;            
            bIgnoreSelectionChange = false;

            EnableButtons();
        }
        #endregion

        #region moving/removing items

        /// <summary>
        /// Shows the section column, grouped at level 0, only while at least one section has a
        /// name. With only unnamed sections the column is removed and the grid is flat.
        /// </summary>
        private void UpdateSectionVisibility()
        {
            if (sections.FirstOrDefault(s => !String.IsNullOrEmpty(s.Name)) != null)
            {
                if (!gridView.Columns.Contains(colSection))
                {
                    gridView.Columns.Add(colSection);
                    colSection.GroupIndex = 0;
                }
            }
            else
            {
                if (gridView.Columns.Contains(colSection))
                    gridView.Columns.Remove(colSection);
            }
        }

        /// <summary>
        /// Sets button states from the selection. If no selected row yields an item, everything is
        /// disabled. A mix of group and item rows, or a locked view, enables only delete, and only
        /// if AllowChangeSignals. Otherwise delete and section are enabled, and up and down depend
        /// on where the selection sits within its section or within the section list.
        /// </summary>
        private void EnableButtons()
        {
            var selection = gridView.GetSelectedRows();
            int minFullOrder = Int32.MaxValue;
            int maxFullOrder = Int32.MinValue;
            WatchSection section = null;
            bool bGroup = false;
            bool bItem = false;
            foreach (var selected in selection)
            {
                if (gridView.IsGroupRow(selected))
                    bGroup = true;
                else
                    bItem = true;

                var item = gridView.GetRow(selected) as WatchItem;
                if (item != null)
                {
                    minFullOrder = Math.Min(minFullOrder, item.FullOrder);
                    maxFullOrder = Math.Max(maxFullOrder, item.FullOrder);
                    // Keeps the section of the last selected item; the up and down limits are
                    // checked against that section only.
                    section = item.Section;
                }

            }

            if (minFullOrder == Int32.MaxValue)
            {
                btUp.Enabled = false;
                btDown.Enabled = false;
                btDelete.Enabled = false;
                btSection.Enabled = false;
                return;
            }

            if (bItem & bGroup)
            {
                btUp.Enabled = false;
                btDown.Enabled = false;
                btDelete.Enabled = AllowChangeSignals;
                btSection.Enabled = false;
                return;
            }

            if (Locked)
            {
                btUp.Enabled = false;
                btDown.Enabled = false;
                btDelete.Enabled = AllowChangeSignals;
                btSection.Enabled = false;
                return;
            }

            btDelete.Enabled = true;
            btSection.Enabled = true;
            if (bItem)
            {
                int sectionFirstOrder;
                int sectionLastOrder;
                if (maxFullOrder - minFullOrder >= 1000000 ||
                    !GetSectionItemOrderNumbers(section, out sectionFirstOrder, out sectionLastOrder))
                {
                    btUp.Enabled = false;
                    btDown.Enabled = false;
                }
                else if (minFullOrder == sectionFirstOrder)
                {
                    // The selection starts at the first item of its section: up is off, and down
                    // stays on only if the selection does not also reach the section's last item.
                    btUp.Enabled = false;
                    btDown.Enabled = maxFullOrder < sectionLastOrder;
                }
                else if (maxFullOrder == sectionLastOrder)
                {
                    btUp.Enabled = true;
                    btDown.Enabled = false;
                }
                else
                {
                    btUp.Enabled = true;
                    btDown.Enabled = true;
                }
            }
            else if (bGroup)
            {
                // For group rows, the sections of the first and last selected handles decide the
                // state. The first section cannot move up and the last cannot move down, and a
                // null sect2 makes the comparison false, which disables down.
                var sect1 = (gridView.GetRow(selection[0]) as WatchItem)?.Section;
                var sect2 = (gridView.GetRow(selection[selection.Length - 1]) as WatchItem)?.Section;
                if (sect1 != null && sect1.Order == 0)
                {
                    btUp.Enabled = false;
                    btDown.Enabled = sect2?.Order < sections.Count - 1;
                }
                else if (sect2 != null &&sect2.Order == sections.Count - 1)
                {
                    btUp.Enabled = true;
                    btDown.Enabled = false;    
                }
                else
                {
                    btUp.Enabled = true;
                    btDown.Enabled = true;                    
                }
            }
        }

        /// <summary>
        /// Scans items in list order and reports the FullOrder of the first and last item in the
        /// section's first contiguous run, stopping at the next item of another section. Returns
        /// false, with the sentinel values left in place, when the section has no items.
        /// </summary>
        private bool GetSectionItemOrderNumbers(WatchSection section, out int firstOrder, out int lastOrder)
        {
            firstOrder = Int32.MaxValue;
            lastOrder = Int32.MinValue;

            foreach (var item in items)
            {
                if (item.Section == section)
                {
                    if (firstOrder == int.MaxValue)
                        firstOrder = item.FullOrder;
                    lastOrder = item.FullOrder;
                }
                else if (firstOrder != Int32.MaxValue)
                {
                    //next section                                          
                    break;
                }
            }

            return firstOrder != int.MaxValue;
        }


        /// <summary>
        /// Set while the selection is changed programmatically, so gridView_SelectionChanged does
        /// not recompute the buttons at each intermediate step.
        /// </summary>
        bool bIgnoreSelectionChange;

        /// <summary>
        /// Moves the selection up one step. Selected group rows swap their sections with the
        /// previous section, and selected item rows swap with the item above. The same rows are
        /// then reselected at their new handles.
        /// </summary>
        private void btUp_Click(object sender, EventArgs e)
        {
            var selection = gridView.GetSelectedRows();
            if (selection.Length == 0)
                return;
            gridView.CloseEditor();
            if (gridView.IsGroupRow(selection[0]))
            {
                // Converts group row handles to section indexes: handle -2 becomes 1 and handle -3
                // becomes 2.
                var sections = new int[selection.Length];
                for (int i = 0; i < sections.Length; i++)
                    sections[i] = Math.Abs(selection[i]) - 1;
                

                //new orders will be: 1,0,2,3,4,...
                //next action the loop will do is swapping 1 and 0 shortly before 2
                foreach (var order in sections)
                {
                    var tmp = this.sections[order - 1];
                    this.sections[order - 1] = this.sections[order];
                    this.sections[order] = tmp;
                }

                //reset all ordinals so they match the index
                for (var i = 0; i < this.sections.Count; i++)
                    this.sections[i].Order = i;                
                
                // Items are resorted after the sections change order, and then renumbered so Order
                // matches the new positions again.
                items.Sort();
                UpdateOrder();
                gridView.LayoutChanged();

                bIgnoreSelectionChange = true;
                gridView.ClearSelection();                
                foreach (var i in selection)
                {
                    // A group moving up gets a handle one higher: the group at -2 becomes -1.
                    gridView.SelectRow(i + 1);
                }
                // Focus follows the rows by the same one-handle step.
                gridView.FocusedRowHandle = gridView.FocusedRowHandle + 1;
                
                bIgnoreSelectionChange = false;
                EnableButtons();
            }
            else
            {
                // MoveUp needs ascending indexes. Because Order equals the row handle, the handles
                // serve directly as list indexes.
                Array.Sort(selection);
                items.MoveUp(selection);
                UpdateOrder();
                gridView.LayoutChanged();
                bIgnoreSelectionChange = true;
                gridView.ClearSelection();
                foreach (var i in selection)
                {
                    gridView.SelectRow(i - 1);
                }
                gridView.FocusedRowHandle = gridView.FocusedRowHandle - 1;
                bIgnoreSelectionChange = false;
                EnableButtons();
            }
        }        

        /// <summary>
        /// Mirror of btUp_Click: group rows swap with the next section and item rows swap with the
        /// item below.
        /// </summary>
        private void btDown_Click(object sender, EventArgs e)
        {
            var selection = gridView.GetSelectedRows();
            if (selection.Length == 0)
                return;
            gridView.CloseEditor();

            if (gridView.IsGroupRow(selection[0]))
            {
                // Same handle-to-index mapping as in btUp_Click. Walking in reverse lets adjacent
                // selected sections each move down one place.
                var sections = new int[selection.Length];
                for (int i = 0; i < sections.Length; i++)
                    sections[i] = Math.Abs(selection[i]) - 1;
                

                //new orders will be: 0,1,2,...,Count-3,Count-2,Count-1, minus 1 -> new orders = 0,1,... Count-3,Count-1,Count-2
                //next loop item for switching will be number Count-2 and Count-1
                foreach (var i in sections.Reverse())
                {
                    var tmp = this.sections[i + 1];
                    this.sections[i + 1] = this.sections[i];
                    this.sections[i] = tmp;
                }

                //reset all ordinals so they match the index
                for (var i = 0; i < this.sections.Count; i++)
                    this.sections[i].Order = i;

                items.Sort();
                UpdateOrder();
                gridView.LayoutChanged();
                bIgnoreSelectionChange = true;
                gridView.ClearSelection();
                foreach (var i in selection)
                {
                    // A group moving down gets a handle one lower: the group at -1 becomes -2.
                    gridView.SelectRow(i - 1);
                }
                gridView.FocusedRowHandle = gridView.FocusedRowHandle - 1;
                bIgnoreSelectionChange = false;
                EnableButtons();
            }
            else
            {
                // MoveDown also needs ascending indexes, which it then walks from the end.
                Array.Sort(selection);
                items.MoveDown(selection);
                UpdateOrder();
                gridView.LayoutChanged();
                bIgnoreSelectionChange = true;
                gridView.ClearSelection();
                foreach (var i in selection)
                {
                    gridView.SelectRow(i + 1);
                }
                gridView.FocusedRowHandle = gridView.FocusedRowHandle + 1;
                bIgnoreSelectionChange = false;
                EnableButtons();
            }
        }

        /// <summary>
        /// The Delete key goes through the button state, so locked views and mixed selections
        /// follow the same rules as the button.
        /// </summary>
        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (btDelete.Enabled)
                    btDelete_Click(sender, e);
            }
        }

        /// <summary>
        /// A group row contributes every item of its section and an item row contributes itself;
        /// the set drops duplicates when a group and its items are both selected. Removal runs with
        /// notifications off and grid updates suspended. Empty sections are then dropped, the rest
        /// is resorted and renumbered, and channel references are released only after the grid
        /// update ends.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            var selection = gridView.GetSelectedRows();
            //decreasing index
            Array.Sort(selection, (i1, i2) => i2 - i1);
            var deleted = new HashSet<WatchItem>();
            foreach (var selected in selection)
            {
                var item = gridView.GetRow(selected) as WatchItem;
                if (item != null)
                {
                    if (gridView.IsGroupRow(selected))
                    {
                        var section = item.Section;
                        foreach (var sectionItem in items.Where(it => it.Section == section))
                            deleted.Add(sectionItem);
                    }
                    else
                        deleted.Add(item);
                }
            }

            gridView.BeginUpdate();
            gridView.CloseEditor();
            var raise = items.RaiseListChangedEvents;
            items.RaiseListChangedEvents = false;
            var ids = new List<string>(deleted.Count);
            foreach (var item in deleted)
            {
                if (item.HasValidId)
                    ids.Add(item.Id);
                items.Remove(item);
            }

            RemoveUnusedSections();

            items.Sort();

            UpdateOrder();
            items.RaiseListChangedEvents = raise;
            UpdateSectionVisibility();


            gridView.EndUpdate();
            // References are released in one call, and only when a removed item had a valid id.
            if (ids.Count > 0)
                host.DataProvider.RemoveReferences(ids.ToArray());

            // The focused row is reselected so the buttons reflect a real selection after the
            // removal.
            gridView.ClearSelection();
            gridView.SelectRow(gridView.FocusedRowHandle);

            EnableButtons();
        }

        /// <summary>
        /// Sets Order equal to the list index; SelectItems and the reselection after moves depend
        /// on this.
        /// </summary>
        private void UpdateOrder()
        {
            for (int i = 0; i < items.Count; i++)
                items[i].Order = i;
        }
      
        /// <summary>
        /// Assigns the selection to a section chosen in a dialog. An existing name moves the rows
        /// there. A new name renames the section when exactly one group row is selected, and
        /// otherwise creates a new section at the end. Items under selected group rows follow their
        /// group, but only directly selected items are reselected afterwards.
        /// </summary>
        private void btSection_Click(object sender, EventArgs e)
        {
            var selection = gridView.GetSelectedRows();
            if (selection.Length == 0)
                return;

            var focusedItem = gridView.GetRow(gridView.FocusedRowHandle) as WatchItem;
            if (focusedItem == null)
                return;
            
            WatchSection section = null;
            List<WatchItem> newItems;
            using (WatchAddToSectionForm f = new WatchAddToSectionForm(this.sections, focusedItem.Section))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                string sectionName = f.SelectedSection;
                section = sections.FirstOrDefault(s => s.Name == sectionName);
                if (section == null)
                {
                    if (selection.Length == 1 && gridView.IsGroupRow(selection[0]))
                    {
                        // Renaming in place keeps the section object, its Order and its collapsed
                        // state.
                        section = (gridView.GetRow(selection[0]) as WatchItem).Section;
                        section.Name = sectionName;
                    }
                    else
                    {
                        section = new WatchSection(sectionName);
                        section.Order = sections.Count;
                        // The new section takes the next Order, matching its index at the end of
                        // the list.
                        sections.Add(section);
                    }
                }                
            }

            grid.BeginUpdate();

            newItems = new List<WatchItem>(selection.Length);
            foreach (var handle in selection)
            {
                if (gridView.IsGroupRow(handle))
                {
                    var count = gridView.GetChildRowCount(handle);
                    for (int i = 0; i < count; i++)
                    {
                        var item = gridView.GetRow(gridView.GetChildRowHandle(handle, i)) as WatchItem;
                        if (item != null)
                        {
                            item.Section = section;
                        }
                    }
                }
                else
                {
                    var item = gridView.GetRow(handle) as WatchItem;
                    if (item != null)
                    {
                        item.Section = section;
                        newItems.Add(item);
                    }
                }
            }

            // Sections emptied by the move are dropped and the rest renumbered before items are
            // sorted.
            RemoveUnusedSections();

            items.Sort();
            UpdateOrder();
            
            grid.EndUpdate();

            UpdateSectionVisibility();
            gridView.LayoutChanged();

            bIgnoreSelectionChange = true;
            gridView.ClearSelection();

            // When only group rows were moved, the target section's group is selected instead; its
            // handle is -Order-1, so Order 1 gives -2.
            if (newItems.Count > 0)
            {
                foreach (var item in newItems)
                {
                    gridView.SelectRow(item.Order);
                    if (item == focusedItem)
                        gridView.FocusedRowHandle = item.Order;
                }
            }
            else
            {
                var groupHandle = -section.Order - 1;
                gridView.SelectRow(groupHandle);
                gridView.FocusedRowHandle = groupHandle;
            }

            bIgnoreSelectionChange = false;
            EnableButtons();          
        }

        /// <summary>
        /// Removes sections with no items, iterating backward so RemoveAt does not shift indexes
        /// still to be visited. It keeps at least the unnamed section and renumbers Order to match
        /// the indexes.
        /// </summary>
        private void RemoveUnusedSections()
        {
            for (int i = sections.Count - 1; i >= 0; i--)
            {
                if (items.FirstOrDefault(item => item.Section == sections[i]) == null)
                    sections.RemoveAt(i);
            }
            
            if (sections.Count == 0)
                sections.Add(new WatchSection(String.Empty));

            for (int i = 0; i < sections.Count; i++)
                sections[i].Order = i;
        }

        private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bIgnoreSelectionChange)
                EnableButtons();
        }

        /// <summary>
        /// Orders the section column by position in the list source instead of by name, so groups
        /// appear in the order the item list gives them. Source rows 3 and 7 compare as -1.
        /// </summary>
        private void gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column != colSection)
                return;
            if (e.ListSourceRowIndex1 < e.ListSourceRowIndex2)
                e.Result = -1;
            else if (e.ListSourceRowIndex1 > e.ListSourceRowIndex2)
                e.Result = 1;
            else
                e.Result = 0;
            e.Handled = true;
        }

        private void gridView_GroupRowStateExpanded(object sender, RowEventArgs e)
        {
            UpdateSectionState(e.RowHandle, false);
        }

        private void gridView_GroupRowStateCollapsed(object sender, RowEventArgs e)
        {
            UpdateSectionState(e.RowHandle, true);
        }

        /// <summary>
        /// update collapsed/expanded state of a section
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="bCollapsed"></param> if true, group is collapsed
        private void UpdateSectionState(int rowHandle, bool bCollapsed)
        {
            // LoadFromXml applies the states from the sections themselves, and expand or collapse
            // events raised while it refreshes the grid must not overwrite the loaded flags.
            if (bLoading)
                return;

            // The row returned for the group handle supplies the section whose flag is stored;
            // SaveToXml writes that flag.
            var item = gridView.GetRow(rowHandle) as WatchItem;
            if (item != null && item.Section != null)
            {
                item.Section.Collapsed = bCollapsed;
            }
        }

        #endregion WATCH

    }
}
