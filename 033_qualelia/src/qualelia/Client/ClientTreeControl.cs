/*
 * Provides a two-tab signal browser: one tab holds a ClientSignalTree, and the other searches that
 * tree's nodes and lists the matches in a four-column list view. A search either replaces the
 * results, narrows them (And) or adds to them (Or); every result row keeps its node's key in a
 * hidden fifth sub-item. Double-clicking a row or tree node, or dragging rows, passes those keys
 * to the main form's channel list. The user picks which columns are visible; that choice is stored
 * in the profile, and the visible columns share the list width equally.
 */
namespace qualelia.Client
{
    using Crownwood.DotNetMagic.Common;
    using Crownwood.DotNetMagic.Controls;
    using VisualStyle = Crownwood.DotNetMagic.Common.VisualStyle;
    using qualelia;
    using qualelia.IoConfiguration;
    using qualelia.Utility;
    using cytaRio.Shared.Gui.Controls.Tree;
    using cytaRio.Shared.Gui.Data;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ClientTreeControl : UserControl
    {
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private System.Windows.Forms.ImageList imageList1;
        private Crownwood.DotNetMagic.Controls.TabPage tabSignals;
        private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.CheckBox ckAnd;
        private System.Windows.Forms.CheckBox ckOr;
        private ListView resultsList;
        private ColumnHeader colName;
        private CheckBox ckSearchComments;
        private ToolTip toolTip1;
        private bool allowDoubleClickInsert;
        private ColumnHeader colComment1;
        private ColumnHeader colComment2;
        private ContextMenuStrip gridContextMenu;
        private ToolStripMenuItem miComment1;
        private ToolStripMenuItem miComment2;
        private ToolStripMenuItem miName;
        private ColumnHeader colModuleName;
        private ToolStripMenuItem miModuleName;
        private bool m_drawAsInClient;
        private System.ComponentModel.IContainer components;
        protected qualelia.Client.ClientInstanceControl m_clientControl;
        private ClientSignalTree m_signalTree;
        private bool m_isModalPropertyBrowser;
        /// <summary>
        /// Indexed like resultsList.Columns (0 name, 1 comment 1, 2 comment 2, 3 module name); the
        /// menu item Tags hold the same indices.
        /// </summary>
        private bool[] m_gridColumnVisibility;
        /// <summary>
        /// Upper-cased pattern built by SetSearchStrings. It is reused by And searches and by the
        /// comment matching.
        /// </summary>
        private string m_searchStr;
        private bool m_searchComments;
        /// <summary>
        /// Re-entry guard for ShowGridColumnsResized.
        /// </summary>
        private bool m_resizeColumnsWaiting;
        /// <summary>
        /// List client width at the last resize, so a SizeChanged without a width change does
        /// nothing.
        /// </summary>
        private int m_gridLastWidth;
        public event EventHandler ModeChanged;

        public ClientTreeControl(qualelia.Client.ClientInstanceControl clientControl)
        {
            m_searchStr = string.Empty;
            InitializeComponent();
            m_clientControl = clientControl;
            imageList1.Images.AddStrip(Properties.Resources.SignalTreeImages);
            resultsList.SmallImageList = SignalTreeImageList.List;
            m_signalTree = new ClientSignalTree(clientControl);
            m_signalTree.BorderStyle = BorderStyle.None;
            m_signalTree.Dock = DockStyle.Fill;
            m_signalTree.Tree.DoubleClick += SignalTree_DoubleClick;
            m_signalTree.MultiSelect = true;
            m_signalTree.ExpandVectors = true;
            // Adds these bits to the tree's existing filter instead of replacing it.
            m_signalTree.Filter |= SignalTreeFilter.FilterChannelListBit | SignalTreeFilter.FilterShowPostAnalysisBit | SignalTreeFilter.FilterShowDatCoResultBit;
			m_signalTree.ModeChanged += signalTree_ModeChanged;
            tabSignals.Control = m_signalTree;
            tabSignals.ImageIndex = 0;
            tabSearch.ImageIndex = 1;
            tabControl1.SelectedTab = tabSignals;
            ThemeUtil.ChangeTabPageColors(tabControl1);
            // The Tag is the column index that ColumnValueChangedMenu_Click reads back.
            miName.Tag = 0;
            miComment1.Tag = 1;
            miComment2.Tag = 2;
            miModuleName.Tag = 3;
            m_gridColumnVisibility = new bool[4];
            for (int i = 0; i < m_gridColumnVisibility.Length; i++)
            {
                // The profile keys are ShowColumn0 to ShowColumn3. By default only the name column
                // is shown.
                m_gridColumnVisibility[i] = Profiler.ReadProfileBool("ClientSignalTree", "ShowColumn" + i.ToString(), i == 0);
            }
            ShowGridColumnsResized(true);
            allowDoubleClickInsert = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The list was assigned from SignalTreeImageList rather than created here, so it
                // is only detached, not disposed.
                resultsList.SmallImageList = null;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.Client.ClientTreeControl));
            tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            imageList1 = new System.Windows.Forms.ImageList();
            tabSignals = new Crownwood.DotNetMagic.Controls.TabPage();
            tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
            ckSearchComments = new System.Windows.Forms.CheckBox();
            resultsList = new System.Windows.Forms.ListView();
            colName = new System.Windows.Forms.ColumnHeader();
            colComment1 = new System.Windows.Forms.ColumnHeader();
            colComment2 = new System.Windows.Forms.ColumnHeader();
            gridContextMenu = new System.Windows.Forms.ContextMenuStrip();
            miName = new System.Windows.Forms.ToolStripMenuItem();
            miComment1 = new System.Windows.Forms.ToolStripMenuItem();
            miComment2 = new System.Windows.Forms.ToolStripMenuItem();
            ckOr = new System.Windows.Forms.CheckBox();
            ckAnd = new System.Windows.Forms.CheckBox();
            tbSearch = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            colModuleName = new System.Windows.Forms.ColumnHeader();
            miModuleName = new System.Windows.Forms.ToolStripMenuItem();
            tabControl1.SuspendLayout();
            tabSearch.SuspendLayout();
            gridContextMenu.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.ImageList = imageList1;
            tabControl1.MediaPlayerDockSides = false;
            tabControl1.Name = "tabControl1";
            tabControl1.OfficeDockSides = false;
            tabControl1.SelectedIndex = 1;
            tabControl1.ShowDropSelect = false;
            tabControl1.Style = VisualStyle.Plain;
            tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            tabSignals,
            tabSearch});
            tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            tabControl1.TextTips = true;
            // 
            // imageList1
            // 
            imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(imageList1, "imageList1");
            imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tabSignals
            // 
            tabSignals.InactiveBackColor = System.Drawing.Color.Empty;
            tabSignals.InactiveTextBackColor = System.Drawing.Color.Empty;
            tabSignals.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(tabSignals, "tabSignals");
            tabSignals.Name = "tabSignals";
            tabSignals.SelectBackColor = System.Drawing.Color.Empty;
            tabSignals.Selected = false;
            tabSignals.SelectTextBackColor = System.Drawing.Color.Empty;
            tabSignals.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabSearch
            // 
            tabSearch.Controls.Add(ckSearchComments);
            tabSearch.Controls.Add(resultsList);
            tabSearch.Controls.Add(ckOr);
            tabSearch.Controls.Add(ckAnd);
            tabSearch.Controls.Add(tbSearch);
            tabSearch.Controls.Add(label1);
            tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
            tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
            tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(tabSearch, "tabSearch");
            tabSearch.Name = "tabSearch";
            tabSearch.SelectBackColor = System.Drawing.Color.Empty;
            tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
            tabSearch.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // ckSearchComments
            // 
            resources.ApplyResources(ckSearchComments, "ckSearchComments");
            ckSearchComments.Name = "ckSearchComments";
            // 
            // resultsList
            // 
            resultsList.AllowDrop = true;
            resources.ApplyResources(resultsList, "resultsList");
            resultsList.BorderStyle = BorderStyle.FixedSingle;
            resultsList.Columns.AddRange(new ColumnHeader[] {
            colName,
            colComment1,
            colComment2,
            colModuleName});
            resultsList.ContextMenuStrip = gridContextMenu;
            resultsList.FullRowSelect = true;
            resultsList.HideSelection = false;
            resultsList.Name = "resultsList";
            resultsList.UseCompatibleStateImageBehavior = false;
            resultsList.View = System.Windows.Forms.View.Details;
            resultsList.ColumnClick += resultsList_ColumnClick;
            resultsList.ItemDrag += resultsList_ItemDrag;
            resultsList.SizeChanged += resultsList_SizeChanged;
            resultsList.DoubleClick += resultsList_DoubleClick;
            resultsList.MouseMove += resultsList_MouseMove;
            // 
            // colName
            // 
            resources.ApplyResources(colName, "colName");
            // 
            // colComment1
            // 
            resources.ApplyResources(colComment1, "colComment1");
            // 
            // colComment2
            // 
            resources.ApplyResources(colComment2, "colComment2");
            // 
            // gridContextMenu
            // 
            gridContextMenu.Items.AddRange(new ToolStripItem[] {
            miName,
            miComment1,
            miComment2,
            miModuleName});
            gridContextMenu.Name = "gridContextMenu";
            resources.ApplyResources(gridContextMenu, "gridContextMenu");
            gridContextMenu.Opening += gridContextMenu_Opening;
            // 
            // miName
            // 
            miName.Name = "miName";
            resources.ApplyResources(miName, "miName");
            miName.Click += ColumnValueChangedMenu_Click;
            // 
            // miComment1
            // 
            miComment1.Name = "miComment1";
            resources.ApplyResources(miComment1, "miComment1");
            miComment1.Click += ColumnValueChangedMenu_Click;
            // 
            // miComment2
            // 
            miComment2.Name = "miComment2";
            resources.ApplyResources(miComment2, "miComment2");
            miComment2.Click += ColumnValueChangedMenu_Click;
            // 
            // ckOr
            // 
            resources.ApplyResources(ckOr, "ckOr");
            ckOr.Name = "ckOr";
            ckOr.CheckedChanged += chOr_CheckedChanged;
            // 
            // ckAnd
            // 
            resources.ApplyResources(ckAnd, "ckAnd");
            ckAnd.Name = "ckAnd";
            ckAnd.CheckedChanged += ckAnd_CheckedChanged;
            // 
            // tbSearch
            // 
            resources.ApplyResources(tbSearch, "tbSearch");
            tbSearch.Name = "tbSearch";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // toolTip1
            // 
            toolTip1.ShowAlways = true;
            // 
            // colModuleName
            // 
            resources.ApplyResources(colModuleName, "colModuleName");
            // 
            // miModuleName
            // 
            miModuleName.Name = "miModuleName";
            resources.ApplyResources(miModuleName, "miModuleName");
            miModuleName.Click += ColumnValueChangedMenu_Click;
            // 
            // ClientTreeControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Name = "SignalTreeSearchControl";
            tabControl1.ResumeLayout(false);
            tabSearch.ResumeLayout(false);
            tabSearch.PerformLayout();
            gridContextMenu.ResumeLayout(false);
            ResumeLayout(false);

        }

        /// <summary>
        /// The Or and And boxes exclude each other, and both may be cleared, which means a plain
        /// new search.
        /// </summary>
        private void chOr_CheckedChanged(object sender, EventArgs e)
        {
            if (ckOr.Checked)
                ckAnd.Checked = false;
        }

        private void ckAnd_CheckedChanged(object sender, EventArgs e)
        {
            if (ckAnd.Checked)
                ckOr.Checked = false;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CIoConfig Config
        {
            get
            {
                return m_signalTree.Config;
            }
            set
            {
                // Existing results hold tags from the old configuration, so they are dropped when
                // it changes.
                if (m_signalTree.Config == value)
                    return;
                m_signalTree.Config = value;
                resultsList.Items.Clear();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowDoubleClickInsert
        {
            get { return allowDoubleClickInsert; }
            set { allowDoubleClickInsert = value; }
        }

        public CIoMetadata Metadata
        {
            get
            {
                return m_signalTree.Metadata;
            }
            set
            {
                if (m_signalTree.Metadata == value)
                    return;
                m_signalTree.Metadata = value;
            }
        }

        public ClientSignalTree SignalTree
        {
            get
            {
                return m_signalTree;
            }
        }

        public bool IsModalPropertyBrowser
        {
            get
            {
                return m_isModalPropertyBrowser;
            }
            set
            {
                m_isModalPropertyBrowser = value;
                // In modal property-browser mode, Insert and resultsList_ItemDrag also return
                // early, so signals cannot reach the channel list by any route here.
                m_signalTree.AllowDrag = !m_isModalPropertyBrowser;
                m_signalTree.StartWaitCursorOnFill = m_isModalPropertyBrowser;
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Enter in the search box runs the search, and returning true keeps the key from any
            // further default handling.
            if (keyData == Keys.Return && tbSearch.Focused)
            {
                DoSearch();
                return true;
            }
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }

        private void DoSearch()
        {
            // This returns before BeginUpdate, so the finally block never calls EndUpdate without
            // a matching BeginUpdate.
            if (m_signalTree.Config == null)
                return;

            try
            {
                using (new WaitCursor())
                {
                    resultsList.BeginUpdate();
                    if (!ckAnd.Checked && !ckOr.Checked)
                        resultsList.Items.Clear();
                    SetSearchStrings();

                    // An And search scans only the current results. A row stays if its name
                    // matches, or if comment search is on and its signal's comments match;
                    // otherwise it is removed. The loop runs backwards so that removals do not
                    // shift rows still to be visited.
                    if (ckAnd.Checked)
                    {
                        // connect with last search
                        for (int i = resultsList.Items.Count - 1; i >= 0; i--)
                        {
                            string name = resultsList.Items[i].SubItems[0].Text;
                            if (!SearchHelper.MatchString(m_searchStr, name))
                            {
                                CSignal Signal = resultsList.Items[i].Tag as CSignal;
                                if (!(m_searchComments && Signal != null && MatchSignalComments(Signal)))
                                    resultsList.Items.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        // new search
                        List<ListViewItem> items = new List<ListViewItem>();
                        AddSearchedItem(m_signalTree.Tree.Nodes, items);
                        // An Or search drops new matches whose Tag is already in the list,
                        // comparing object references, then appends the rest. With neither box
                        // checked the list was cleared above, so every match is added.
                        if (ckOr.Checked && items.Count > 0 && resultsList.Items.Count > 0)
                        {
                            for (int i = items.Count - 1; i >= 0; i--)
                            {
                                var key = items[i].Tag;
                                bool exists = false;
                                foreach (ListViewItem item in resultsList.Items)
                                {
                                    if (item.Tag == key)
                                    {
                                        exists = true;
                                        break;
                                    }
                                }

                                if (exists)
                                    items.RemoveAt(i);
                            }
                        }

                        if (items.Count > 0)
                            resultsList.Items.AddRange(items.ToArray());
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Any failure during the search is only shown to the user. The finally block still
                // ends the list update.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                resultsList.EndUpdate();
            }
        }

        private ListViewItem CreateItem(Node node)
        {
            ListViewItem item = null;
            CSignal signal = node.Tag as CSignal;
            if (signal != null)
            {
                // The fifth sub-item holds the node key. It has no column and is not shown, but
                // double-click and drag read it as the last sub-item.
                item = new ListViewItem(
                    new[] {
                        node.Text,
                        GetComment1(signal),
                        GetComment2(signal),
                        GetSignalModuleName(node),
                        (string)node.Key,
                    },
                    node.ImageIndex)
                {
                    Tag = node.Tag
                };
            }
            else
            {
                // Nodes that are not signals get empty comment cells but the same layout, so the
                // key is still the last sub-item.
                item = new ListViewItem(
                    new[] {
                        node.Text,      // name -- column 0
                        string.Empty,   // comment1 -- column 1
                        string.Empty,   // comment2 -- column 2
                        GetSignalModuleName(node),  // module name -- column 3
                        (string)node.Key,   // key -- column 4
                    },
                    node.ImageIndex)
                {
                    Tag = node.Tag
                };
            }
            return item;
        }

        private string GetComment1(CSignal signal)
        {
            // In Comment mode this column holds the signal name instead of Comment1, but only if
            // Comment1 is non-empty. An empty Comment1 gives "", and a Comment1 of "x" gives Name.
            if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment)
            {
                // use name instead of Comment1
                if (string.IsNullOrEmpty(signal.Comment1))
                    return string.Empty;
                return signal.Name;
            }
            else
                return signal.Comment1;
        }

        private string GetComment2(CSignal signal)
        {
            // use name instead of Comment2
            if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment2)
            {
                // Same substitution as GetComment1, for Comment2 mode.
                if (string.IsNullOrEmpty(signal.Comment2))
                    return string.Empty;
                return signal.Name;
            }
            else
                return signal.Comment2;
        }

        private string GetSignalModuleName(Node node)
        {
            if (node == null)
                return string.Empty;

            // In alphabetic mode the module name is taken from the root node's text, after the
            // first ". " if one follows at least one character. For example, "3. Pumps" gives
            // "Pumps", while text that starts with ". " is returned whole. A root node itself
            // falls through to the lookups below.
            if (m_signalTree.Mode == SignalTreeMode.AnalogDigitalAlphabetic)
            {
                // use the text of the root node
                Node parent = node;
                while (parent.Parent != null)
                    parent = parent.Parent;
                if (parent != node)
                {
                    string text = parent.Text;
                    int pos = text.IndexOf(". ");
                    if (pos > 0)
                        return text.Substring(pos + 2);
                    else
                        return text;
                }
            }

            // find module per modulenr
            CSignal signal = node.Tag as CSignal;
            if (signal != null)
            {
                // Returns the name of the first configured module whose number matches, or "" if
                // none does.
                int moduleNr = (int)signal.Id.ModuleNr;
                foreach (CModule module in m_signalTree.Config.Modules)
                {
                    if (module.ModuleNr == moduleNr)
                        return module.Name;
                }
            }
            else if (node.Tag is CTechnostringConfig.CTechnostringSection)
            {
                string key = node.Key as string;
                string textId;
                // For a technostring section, returns the part of the parsed text id before its
                // first dot; for example, "abc.def" gives "abc".
                if (key != null && PdaId.ParseTextId(key, out textId))
                    return textId.Split('.')[0];
            }
            return string.Empty;
        }

        private void AddSearchedItem(NodeCollection nodes, List<ListViewItem> viewItems)
        {
            foreach (Node node in nodes)
            {
                string key = node.Key as string;
                // A node with a key counts as a result and its children are not searched. A node
                // without a key is only a container and is searched recursively.
                if (!string.IsNullOrEmpty(key))
                {
                    if (SearchHelper.MatchString(m_searchStr, node.Text))
                    {
                        viewItems.Add(CreateItem(node));
                    }
                    else if (m_searchComments)
                    {
                        CSignal signal = node.Tag as CSignal;
                        if (signal != null && MatchSignalComments(signal))
                        {
                            viewItems.Add(CreateItem(node));
                        }
                    }
                }
                else if (node.Nodes.Count > 0)
                    AddSearchedItem(node.Nodes, viewItems);
            }
        }

        private void SetSearchStrings()
        {
            // The entered text is wrapped in asterisks and upper-cased, and the comment option is
            // captured at the same moment, so And filtering and the tree scan use one consistent
            // pattern.
            m_searchStr = "*" + tbSearch.Text + "*";
            m_searchStr = m_searchStr.ToUpper();
            m_searchComments = ckSearchComments.Checked;
        }

        private bool MatchSignalComments(CSignal Signal)
        {
            // Empty comments are skipped. The name is checked only when a name mode is set, which
            // matches the comment columns where GetComment1/GetComment2 show the name.
            if (Signal.Comment1.Length > 0)
                if (SearchHelper.MatchString(m_searchStr, Signal.Comment1))
                    return true;

            if (Signal.Comment2.Length > 0)
                if (SearchHelper.MatchString(m_searchStr, Signal.Comment2))
                    return true;

            if (CSignalTreeEx.SignalNameMode != SignalNameMode.None)
            {
                if (SearchHelper.MatchString(m_searchStr, Signal.Name))
                    return true;
            }
            return false;
        }

        private void resultsList_SizeChanged(object sender, EventArgs e)
        {
            ShowGridColumnsResized(false);
        }

        private void resultsList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Any column header toggles the order. Without an item sorter, ListView sorts by item
            // text, so rows are always sorted by name.
            if (resultsList.Sorting == SortOrder.Ascending)
                resultsList.Sorting = SortOrder.Descending;
            else
                resultsList.Sorting = SortOrder.Ascending;
            resultsList.Sort();
        }

        private void SignalTree_DoubleClick(object sender, System.EventArgs e)
        {
            if (!allowDoubleClickInsert)
                return;
            Crownwood.DotNetMagic.Controls.TreeControl tree = m_signalTree.Tree;
            if (tree.SelectedNode == null)
                return;
            Point mouse = tree.PointToClient(Cursor.Position);
            Node nodeAtMouse = tree.GetNodeAt(mouse);
            // Inserts only when the double-click landed on the selected node, so a double-click on
            // empty space does not insert an earlier selection.
            if (nodeAtMouse != tree.SelectedNode)
                return;
            string text = m_signalTree.GetKey(tree.SelectedNode);
            if (string.IsNullOrEmpty(text))
                return;

            Insert(text);
        }

        private void resultsList_DoubleClick(object sender, EventArgs e)
        {
            if (!allowDoubleClickInsert)
                return;
            ListViewItem item = resultsList.FocusedItem;
            if (item == null)
                return;

            // The last sub-item is the node key set by CreateItem.
            Insert(item.SubItems[item.SubItems.Count - 1].Text);
        }

        private void Insert(string text)
        {
            if (m_isModalPropertyBrowser || text == null)
                return;

            m_clientControl.MainForm.AddToChannelList(text);
        }

        private void resultsList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (m_isModalPropertyBrowser)
                return;

            List<string> chIds = new List<string>();

            ListView.SelectedListViewItemCollection items = resultsList.SelectedItems;

            foreach (ListViewItem item in items)
            {
                // Every selected row contributes its key, not only the focused one.
                chIds.Add(item.SubItems[item.SubItems.Count - 1].Text);
            }

            var dataObject = new qualelia.Client.View.ChannelDragObject(chIds.ToArray());

            int offset = 0;
            Bitmap dragImage = CreateDragImage(items, resultsList.FocusedItem, ref offset);
            using (qualelia.View.Utility.DragImage di = new qualelia.View.Utility.DragImage(dragImage, Color.Transparent, new Point(-3, offset)))
            {
                dataObject.DragImage = di;
                // DoDragDrop blocks until the drop ends, so these two calls bracket the whole
                // drag. The drag image is disposed afterwards.
                m_clientControl.MainForm.BeginSwitchDataObject();
                DoDragDrop(dataObject, DragDropEffects.Copy);
                m_clientControl.MainForm.EndSwitchDataObject();
            }
        }

        private System.Drawing.Bitmap CreateDragImage(ListView.SelectedListViewItemCollection items, ListViewItem item, ref int registrationHeight)
        {
            // The focused row's position within the selection, or 0 when no row has focus. If the
            // focused row is not selected, no image is built.
            int focused = item != null ? items.IndexOf(item) : 0;
            if (focused == -1)
                return null;

            // [start, end) is a window of selected rows that grows around the focused row, one row
            // on each side per pass, until it covers the whole selection or its height would pass
            // 255. For example, with 3 rows, focus on row 1 and a 17-pixel row (22 per entry), the
            // window grows to [0,2) and then [0,3), giving a height of 66.
            int start = focused;
            int end = focused;
            int entryHeight = items[0].Bounds.Height + 5;
            int height = 0;
            bool ready = false;
            while (!ready)
            {
                if (start > 0)
                {
                    start--;
                    height += entryHeight;
                }

                if (end < items.Count)
                {
                    end++;
                    height += entryHeight;
                }

                if (height > 255)
                {
                    height = 255;
                    ready = true;
                }

                if (start == 0 && end == items.Count)
                    ready = true;
            }

            // calculate width
            int width = 0;
            for (int i = 0; i < items.Count; i++)
            {
                width = Math.Max(width, items[i].Bounds.Width);
            }
            width += 22;
            // The width is the widest selected row plus 22 for icon and margins, capped at 255.
            width = Math.Min(255, width);

            // registration height
            float percentFocused = (float)(focused - start) / (float)(end - start);
            // The focused row's top as a share of the image height; in the example, 1/3 of 66
            // gives 22. It becomes the vertical offset of the cursor in the drag image.
            registrationHeight = (int)(percentFocused * height);

            Bitmap image;
            using (var refegraphics = resultsList.CreateGraphics())
            {
                image = new Bitmap(width, height, refegraphics);
                using (var graphics = Graphics.FromImage(image))
                {
                    // first fill with big entryfocus, then format each entry
                    graphics.FillRectangle(SystemBrushes.Highlight, 0, 0, width, height);

                    // Each row draws its icon at x 2 and its text at x 20. Rows below a capped
                    // height fall outside the bitmap and are clipped.
                    int h = 2;
                    for (int i = start; i < end; i++)
                    {
                        int imageIndex = items[i].ImageIndex;
                        if (imageIndex >= 0 && imageIndex < resultsList.SmallImageList.Images.Count)
                        {
                            graphics.DrawImageUnscaled(resultsList.SmallImageList.Images[items[i].ImageIndex], 2, h);
                        }
                        graphics.DrawString(items[i].Text, resultsList.Font, SystemBrushes.HighlightText, 20f, h);
                        h += entryHeight;
                    }
                }
            }
            return image;
        }

        private void resultsList_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = resultsList.GetItemAt(e.X, e.Y);
            CSignal signal = item?.Tag as CSignal;
            if (signal != null)
            {
                string comment1 = signal.Comment1;
                string comment2 = signal.Comment2;

                // Applies the same name-for-comment substitution as the result columns, so the
                // tooltip matches what the row shows.
                if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment)
                {
                    if (!string.IsNullOrEmpty(comment1))
                        comment1 = signal.Name;
                }
                else if (CSignalTreeEx.SignalNameMode == SignalNameMode.Comment2)
                {
                    if (!string.IsNullOrEmpty(comment2))
                        comment2 = signal.Name;
                }

                string text = string.Empty;
                if (comment1.Length > 0 && comment2.Length > 0)
                {
                    text = comment1 + "\r\n" + comment2;
                }
                else if (comment1.Length > 0)
                {
                    text = comment1;
                }
                else if (comment2.Length > 0)
                {
                    text = comment2;
                }

                // Setting only on change avoids re-setting the tooltip on every mouse move over
                // the same row.
                if (toolTip1.GetToolTip(resultsList) != text)
                {
                    toolTip1.SetToolTip(resultsList, text);
                }
                return;
            }

            // Rows that are not signals, and empty space, get no tooltip.
            toolTip1.SetToolTip(resultsList, string.Empty);
        }

        public void Fill()
        {
            // Refilling replaces the tree nodes, so the search is rerun whenever there is search
            // text or existing results, to rebuild rows from the new nodes.
            m_signalTree.Fill(m_signalTree.Mode);
            if (!string.IsNullOrEmpty(tbSearch.Text) || resultsList.Items.Count > 0)
            {
                DoSearch();
            }
        }

        private void ShowGridColumnsResized(bool forceResize)
        {
            if (m_gridColumnVisibility == null || m_resizeColumnsWaiting)
                return;
            if (!forceResize)
            {
                if (m_gridLastWidth == resultsList.ClientSize.Width)
                    return;
            }
            // Visible columns share the client width equally and hidden ones get width 0. For
            // example, 400 pixels with 3 visible columns gives 133 each, and the remainder is left
            // unused.
            m_resizeColumnsWaiting = true;
            int count = 0;
            for (int i = 0; i < m_gridColumnVisibility.Length; i++)
            {
                if (m_gridColumnVisibility[i])
                    count++;
            }
            m_gridLastWidth = resultsList.ClientSize.Width;
            int nextWidth = m_gridLastWidth / count;
            for (int i = 0; i < m_gridColumnVisibility.Length; i++)
            {
                if (m_gridColumnVisibility[i])
                    resultsList.Columns[i].Width = nextWidth;
                else
                    resultsList.Columns[i].Width = 0;
            }
            m_resizeColumnsWaiting = false;
        }

        private void ColumnValueChangedMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            int index = (int)item.Tag;
            // Checked reflects the current visibility, set in gridContextMenu_Opening, so a click
            // toggles that column. The last visible column cannot be hidden.
            if (item.Checked)
            {
                int count = 0;
                for (int i = 0; i < m_gridColumnVisibility.Length; i++)
                {
                    if (m_gridColumnVisibility[i])
                        count++;
                }
                if (count == 1)
                    return;
                m_gridColumnVisibility[index] = false;
            }
            else
            {
                m_gridColumnVisibility[index] = true;
            }

            // The choice is persisted at once under the same profile key the constructor reads.
            Profiler.WriteProfileBool("ClientSignalTree", "ShowColumn" + index.ToString(), m_gridColumnVisibility[index]);

            ShowGridColumnsResized(true);
        }

        private void gridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Column widths are the source of truth for the check marks, since hidden columns have
            // width 0.
            miName.Checked = colName.Width > 0;
            miComment1.Checked = colComment1.Width > 0;
            miComment2.Checked = colComment2.Width > 0;
            miModuleName.Checked = colModuleName.Width > 0;
        }

        internal void ApplyResources()
        {
            // Re-applies localized resources for the current UI culture to the controls listed
            // here, inside one layout suspension.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.Client.ClientTreeControl));
            this.SuspendLayout();
            resources.ApplyResources(this.tabControl1, "tabControl1");
            resources.ApplyResources(this.tabSignals, "tabSignals");
            resources.ApplyResources(this.tabSearch, "tabSearch");
            resources.ApplyResources(this.ckSearchComments, "ckSearchComments");
            resources.ApplyResources(this.resultsList, "resultsList");
            resources.ApplyResources(this.colName, "colName");
            resources.ApplyResources(this.ckOr, "ckOr");
            resources.ApplyResources(this.ckAnd, "ckAnd");
            resources.ApplyResources(this.tbSearch, "tbSearch");
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.colComment1, "colComment1");
            resources.ApplyResources(this.colComment2, "colComment2");
            resources.ApplyResources(this.gridContextMenu, "gridContextMenu");
            resources.ApplyResources(this.miComment1, "miComment1");
            resources.ApplyResources(this.miComment2, "miComment2");
            resources.ApplyResources(this.miName, "miName");
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        private void signalTree_ModeChanged(object sender, EventArgs e)
        {
	        // Forwards the tree's mode change, with the tree as sender.
	        if (ModeChanged != null)
		        ModeChanged(sender, e);
        }
    }
}
