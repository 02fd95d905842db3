/*
 * Shows HD event stores as a tree and lets the user edit it. UpdateConfig builds one root per
 * store from a cached EventConfig or, failing that, from the writer signals the server reports,
 * and places each event under folder nodes built from its folder path. New folders and events go
 * under TargetFolder, which is the selected folder or the parent of a selected event, and new
 * events get the next numeric id of their store. The configs dictionary caches each store's
 * configuration between rebuilds, so SetConfig and ClearConfigs change what the next UpdateConfig
 * shows. UpdateButtons sets the tool bar's visibility and enabled state after each flag change and
 * selection change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>The tag of an event node: its HD id, its definition and the local data, if any.</summary>
    public class ControlEventTreeData
    {
        public ControlEventTreeData(string id, EventWriterSignal signal, LocalEventData local)
        {
            Id = id;
            EventWriterSignal = signal;
            LocalEventData = local;
        }

        public string Id { get; set; }
        public EventWriterSignal EventWriterSignal { get; set; }
        /// <summary>
        /// Null for events read from the server; AddEvent fills it for events created here.
        /// </summary>
        public LocalEventData LocalEventData { get; set; }
    }

    /// <summary>
    /// The event tree of HD stores: one root node per store (tag: its EventConfig), folder nodes
    /// (no tag) and event nodes (tag: ControlEventTreeData). The tool bar adds folders and events,
    /// deletes, moves, imports and exports; a panel beside the tree holds a signal tree.
    /// </summary>
    public class ControlEventTree : UserControl
    {
        /// <summary>
        /// LabelEdit starts off; ContextOptions and UpdateButtons turn it on only when renaming is
        /// allowed and the control is not read-only.
        /// </summary>
        readonly TreeControl tree = new TreeControl { Dock = DockStyle.Fill, LabelEdit = false };
        readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
        readonly ToolStrip tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        readonly ToolStripButton btFolder = new ToolStripButton("New folder");
        readonly ToolStripButton btEvent = new ToolStripButton("New event");
        readonly ToolStripButton btWizard = new ToolStripButton("Wizard...");
        readonly ToolStripButton btDelete = new ToolStripButton("Delete");
        readonly ToolStripButton btUp = new ToolStripButton("Up");
        readonly ToolStripButton btDown = new ToolStripButton("Down");
        readonly ToolStripButton btImport = new ToolStripButton("Import...");
        readonly ToolStripButton btExport = new ToolStripButton("Export...");
        readonly ContextMenuStrip menu = new ContextMenuStrip();
        /// <summary>
        /// Cached configuration per store name, matched without regard to case, so "Alarms" and
        /// "ALARMS" share one entry; UpdateConfig fills it for stores it had to read from the
        /// server.
        /// </summary>
        readonly Dictionary<string, EventConfig> configs = new Dictionary<string, EventConfig>(StringComparer.OrdinalIgnoreCase);
        HdTreeContextOptions contextOptions;
        IEventWizard wizard;
        /// <summary>
        /// Flags read by UpdateButtons; each property setter below calls it so the tool bar follows
        /// at once.
        /// </summary>
        bool readOnly, allowEdit = true, allowUpDown = true, allowImportExport = true;

        public ControlEventTree()
        {
            tools.Items.AddRange(new ToolStripItem[] { btFolder, btEvent, btWizard, btDelete, btUp, btDown, btImport, btExport });
            // The tree is added before the tool strip so the strip docks to the top and the tree
            // fills what is left.
            split.Panel1.Controls.Add(tree);
            split.Panel1.Controls.Add(tools);
            Controls.Add(split);
            Size = new System.Drawing.Size(420, 300);
            // Starts empty, so no store is shown until the host fills it or sets
            // AllowNoStoreFilter.
            StoreFilter = new List<string>();
            tree.SelectMode = SelectMode.Single;
            // Buttons are updated before the public event is raised, so handlers see a tool bar
            // that already matches the new selection.
            tree.AfterSelectionChanged += delegate { UpdateButtons(); if (AfterSelectionChanged != null) AfterSelectionChanged(); };
            tree.AfterLabelEdit += OnAfterLabelEdit;
            btFolder.Click += delegate { AddFolder(); };
            btEvent.Click += delegate { AddEvent(null); };
            btWizard.Click += delegate { RunWizard(); };
            btDelete.Click += delegate { DeleteSelected(); };
            btUp.Click += delegate { MoveSelected(-1); };
            btDown.Click += delegate { MoveSelected(1); };
            btImport.Click += delegate { if (ImportClicked != null) ImportClicked(this, EventArgs.Empty); };
            btExport.Click += delegate { if (ExportClicked != null) ExportClicked(this, EventArgs.Empty); };
            // Only non-root nodes can be renamed; store roots keep their name.
            menu.Items.Add("Rename", null, delegate { if (tree.SelectedNode != null && tree.SelectedNode.Parent != null) tree.SelectedNode.BeginEdit(); });
            // Goes through the setter so the context menu and LabelEdit are derived from the
            // options at start-up.
            ContextOptions = HdTreeContextOptions.All;
            UpdateButtons();
        }

        public event Action AfterSelectionChanged;
        /// <summary>Raised after the user renamed an event or folder.</summary>
        public event Action AfterSelectionNameEdit;
        /// <summary>Raised when a new event node needs its local data (the host's event configuration).</summary>
        internal event Action<Node> EventAdded;
        internal event EventHandler ImportClicked, ExportClicked;

        public IHdReader Reader { get; set; }
        /// <summary>The stores shown; empty shows all stores only with AllowNoStoreFilter.</summary>
        public List<string> StoreFilter { get; set; }
        public bool AllowNoStoreFilter { get; set; }
        internal TreeControl Tree { get { return tree; } }
        internal SplitContainer Split { get { return split; } }

        public bool MultiSelect
        {
            get { return tree.SelectMode == SelectMode.Multiple; }
            set { tree.SelectMode = value ? SelectMode.Multiple : SelectMode.Single; }
        }

        public bool ReadOnly { get { return readOnly; } set { readOnly = value; UpdateButtons(); } }
        public bool AllowEditEvents { get { return allowEdit; } set { allowEdit = value; UpdateButtons(); } }
        public bool AllowUpDown { get { return allowUpDown; } set { allowUpDown = value; UpdateButtons(); } }
        public bool AllowImportExport { get { return allowImportExport; } set { allowImportExport = value; UpdateButtons(); } }
        public bool ButtonsVisible { get { return tools.Visible; } set { tools.Visible = value; } }
        public bool ButtonsEnabled { get { return tools.Enabled; } set { tools.Enabled = value; } }
        public IEventWizard EventWizard { get { return wizard; } set { wizard = value; UpdateButtons(); } }

        public HdTreeContextOptions ContextOptions
        {
            get { return contextOptions; }
            set
            {
                contextOptions = value;
                // Renaming needs the Rename flag and must not be overruled by NoContextMenu; for
                // example, Rename together with NoContextMenu gives no menu and no label editing.
                bool rename = (value & HdTreeContextOptions.Rename) != 0 && (value & HdTreeContextOptions.NoContextMenu) == 0;
                tree.ContextMenuNode = rename ? menu : null;
                // UpdateButtons recomputes this from ContextMenuNode, which is how a later
                // ReadOnly change takes effect.
                tree.LabelEdit = rename && !readOnly;
            }
        }

        public void HideSignalTree(bool hide) { split.Panel2Collapsed = hide; }

        /// <summary>
        /// Replaces whatever control the signal panel held; null just empties it.
        /// </summary>
        internal void SetSignalTreeControl(Control c)
        {
            split.Panel2.Controls.Clear();
            if (c == null) return;
            c.Dock = DockStyle.Fill;
            split.Panel2.Controls.Add(c);
        }

        public SelectedNodeCollection SelectedNodes { get { return tree.SelectedNodes; } }

        public bool IsSignal(object tag) { return tag is ControlEventTreeData; }

        ControlEventTreeData SelectedData { get { return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as ControlEventTreeData; } }

        public EventWriterSignal SelectedSignal { get { return SelectedData == null ? null : SelectedData.EventWriterSignal; } }

        /// <summary>The HD id of the selected event; setting selects the event with that id.</summary>
        public string SelectedSignalId
        {
            get { return SelectedData == null ? null : SelectedData.Id; }
            set
            {
                // Ids are compared with ==, so the match is exact and case-sensitive. An id that
                // no event has leaves the selection as it is, while null clears it.
                Node n = value == null ? null : tree.EnumerateNodes().FirstOrDefault(x => x.Tag is ControlEventTreeData && ((ControlEventTreeData)x.Tag).Id == value);
                if (n != null) n.Select();
                else if (value == null) tree.ClearSelection();
            }
        }

        /// <summary>Sets the configuration of a store; UpdateConfig shows it instead of reading the server's.</summary>
        internal void SetConfig(EventConfig config) { configs[config.StoreName] = config; }

        internal EventConfig GetConfig(string store)
        {
            EventConfig c;
            // Returns null for a store with no cached configuration, which makes UpdateConfig
            // build one.
            return configs.TryGetValue(store, out c) ? c : null;
        }

        internal void ClearConfigs() { configs.Clear(); }

        /// <summary>
        /// Decides which store roots appear. A non-empty StoreFilter is used as given. Otherwise
        /// the result is empty, unless AllowNoStoreFilter is set; then it is the cached stores
        /// plus, when connected, the server's event stores, merged without case duplicates.
        /// </summary>
        IEnumerable<string> Stores()
        {
            if (StoreFilter != null && StoreFilter.Count > 0) return StoreFilter;
            if (!AllowNoStoreFilter) return Enumerable.Empty<string>();
            IEnumerable<string> known = configs.Keys;
            if (Reader != null && Reader.IsConnected())
                known = known.Concat(Reader.Stores.Where(s => s.Type == HdStoreType.Event).Select(s => s.Id.StoreName));
            return known.Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Rebuilds the tree: per store its known configuration, else the events the server has.</summary>
        public void UpdateConfig()
        {
            // Layout is suspended while all roots are rebuilt and resumed once at the end.
            tree.SuspendLayout();
            tree.Nodes.Clear();
            foreach (string store in Stores())
            {
                EventConfig c = GetConfig(store);
                if (c == null)
                {
                    // Without a reader the connection gets an empty host and port 0.
                    string host = Reader != null ? Reader.ServerHost : "";
                    c = new EventConfig(new HdStoreConnection(host, Reader != null ? Reader.ServerPort : 0, store, "", ""));
                    // Signals are only fetched when connected; a null answer from GetWriterSignals
                    // yields a store with no events.
                    if (Reader != null && Reader.IsConnected() && Reader.EventManager != null)
                        c.Signals.AddRange(Reader.EventManager.GetWriterSignals(store) ?? new List<EventWriterSignal>());
                    // Because the entry is cached, later rebuilds reuse these signals instead of
                    // asking the server again, until ClearConfigs or SetConfig replace it.
                    configs[store] = c;
                }
                // The root's tag is the EventConfig; AddEvent relies on this when it casts the tag
                // of a target folder's root.
                Node root = new Node(store) { Tag = c };
                tree.Nodes.Add(root);
                foreach (EventWriterSignal s in c.Signals)
                    AddEventNode(root, s.Folder, new ControlEventTreeData(EventId(c, s.Id), s, null));
                root.Expand();
            }
            tree.ResumeLayout();
            UpdateButtons();
        }

        /// <summary>
        /// Builds the HD id from the store's server host, the store name and the event's own id.
        /// </summary>
        internal static string EventId(EventConfig c, string id)
        {
            return HdId.GetEventId(c.Connection.HdStoreId.ServerHost, c.StoreName, id);
        }

        /// <summary>
        /// Walks the folder names downwards, reusing an untagged child whose text matches exactly
        /// and creating it otherwise. For example, folder ["A","B"] puts the event at root/A/B, and
        /// a second event with ["A"] reuses the same A node.
        /// </summary>
        internal Node AddEventNode(Node root, IEnumerable<string> folder, ControlEventTreeData data)
        {
            Node parent = root;
            foreach (string f in folder ?? Enumerable.Empty<string>())
            {
                Node sub = parent.Nodes.Cast<Node>().FirstOrDefault(n => n.Tag == null && n.Text == f);
                if (sub == null) parent.Nodes.Add(sub = new Node(f));
                parent = sub;
            }
            Node node = new Node(data.EventWriterSignal.Name) { Tag = data };
            parent.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Returns the store root of any node; null stays null.
        /// </summary>
        internal static Node RootOf(Node n)
        {
            while (n != null && n.Parent != null) n = n.Parent;
            return n;
        }

        /// <summary>Folder names from below the store node down to folder (inclusive).</summary>
        internal static List<string> FolderPath(Node folder)
        {
            List<string> path = new List<string>();
            // The loop stops before the root, whose Parent is null, and skips event nodes, so
            // root/A/B gives ["A","B"].
            for (Node n = folder; n != null && n.Parent != null; n = n.Parent)
                if (n.Tag == null) path.Insert(0, n.Text);
            return path;
        }

        /// <summary>
        /// With nothing selected, the first store root is used; a selected event yields its parent,
        /// so new items land beside it. The result is null only when the tree is empty.
        /// </summary>
        Node TargetFolder()
        {
            Node n = tree.SelectedNode ?? (tree.Nodes.Count > 0 ? tree.Nodes[0] : null);
            return n != null && n.Tag is ControlEventTreeData ? n.Parent : n;
        }

        /// <summary>An id not used in the store yet: one above the highest numeric id.</summary>
        internal static string NextId(Node root)
        {
            // Non-numeric ids are skipped: ids "3", "7" and "x" give "8", and a store without
            // events gives "1".
            int max = 0, v;
            foreach (Node n in Flatten(root.Nodes))
            {
                ControlEventTreeData d = n.Tag as ControlEventTreeData;
                if (d != null && int.TryParse(d.EventWriterSignal.Id, out v)) max = Math.Max(max, v);
            }
            return (max + 1).ToString();
        }

        /// <summary>
        /// Depth-first and pre-order: each node comes before its descendants.
        /// </summary>
        internal static IEnumerable<Node> Flatten(NodeCollection nodes)
        {
            foreach (Node n in nodes)
            {
                yield return n;
                foreach (Node c in Flatten(n.Nodes)) yield return c;
            }
        }

        /// <summary>
        /// Adds the folder under TargetFolder, selects it and starts label editing at once when
        /// editing is allowed.
        /// </summary>
        void AddFolder()
        {
            Node parent = TargetFolder();
            if (parent == null) return;
            Node f = new Node("New folder");
            parent.Nodes.Add(f);
            parent.Expand();
            f.Select();
            if (tree.LabelEdit) f.BeginEdit();
        }

        /// <summary>Adds an event below the selected folder; from a local configuration when given.</summary>
        internal Node AddEvent(Server.Archiver.EventSignalConfig config)
        {
            // Order matters: the id comes from NextId before the node is added, and the node is
            // added before EventAdded is raised and before Select, so handlers find it in the tree
            // already complete.
            Node parent = TargetFolder();
            if (parent == null) return null;
            Node root = RootOf(parent);
            EventConfig c = (EventConfig)root.Tag;
            // A given configuration supplies the signal's settings, but its id and folder are
            // always replaced by those of the target position.
            EventWriterSignal s = config != null ? EventWriterSignal.FromConfig(config) : new EventWriterSignal { Name = "New event" };
            s.Id = NextId(root);
            s.Folder = FolderPath(parent);
            // The local data keeps the wizard or import configuration in Tag; it is null for a
            // plain new event.
            LocalEventData local = new LocalEventData(EventId(c, s.Id), c.StoreName) { Tag = config };
            Node node = new Node(s.Name) { Tag = new ControlEventTreeData(local.Id, s, local) };
            parent.Nodes.Add(node);
            parent.Expand();
            if (EventAdded != null) EventAdded(node);
            node.Select();
            return node;
        }

        /// <summary>
        /// The wizard is given 0 as its first id, but AddEvent renumbers each event. Since each new
        /// node is in the tree before the next NextId call, the ids run on consecutively. Each
        /// event the wizard creates is then flagged as automatically generated.
        /// </summary>
        void RunWizard()
        {
            if (wizard == null || TargetFolder() == null) return;
            List<Server.Archiver.EventSignalConfig> list = wizard.CreateEvents(FindForm(), 0);
            if (list == null) return;
            foreach (Server.Archiver.EventSignalConfig c in list)
            {
                Node n = AddEvent(c);
                if (n != null) ((ControlEventTreeData)n.Tag).LocalEventData.IsAutomaticallyGenerated = true;
            }
        }

        void DeleteSelected()
        {
            // The selection is copied first because removing nodes changes it; roots are never
            // deleted.
            foreach (Node n in tree.SelectedNodes.Cast<Node>().ToList())
                if (n.Parent != null) n.Parent.Nodes.Remove(n);
            // Raised once, after all removals.
            if (AfterSelectionChanged != null) AfterSelectionChanged();
        }

        /// <summary>
        /// Moves the selected node one place among its siblings; the buttons pass -1 or 1.
        /// </summary>
        void MoveSelected(int step)
        {
            Node n = tree.SelectedNode;
            if (n == null || n.Parent == null) return;
            NodeCollection siblings = n.Parent.Nodes;
            int i = siblings.IndexOf(n), j = i + step;
            // At either end nothing moves: the first node with step -1 gives j = -1. Otherwise,
            // for example i = 2 with step 1, after removal index 3 is just after the former next
            // sibling.
            if (j < 0 || j >= siblings.Count) return;
            siblings.Remove(n);
            siblings.Insert(j, n);
            // Re-selects the moved node after it was taken out and put back.
            n.Select();
        }

        void OnAfterLabelEdit(object sender, Crownwood.DotNetMagic.Controls.LabelEditEventArgs e)
        {
            // Empty labels and store roots are refused, as is every edit while read-only.
            if (readOnly || string.IsNullOrEmpty(e.Label) || e.Node.Parent == null) { e.Cancel = true; return; }
            ControlEventTreeData d = e.Node.Tag as ControlEventTreeData;
            // Folder nodes keep only the new text; event nodes also rename their signal.
            if (d != null) d.EventWriterSignal.Name = e.Label;
            // Queued with BeginInvoke so listeners run after this handler has returned and the
            // edit is finished.
            BeginInvoke(new Action(() => { if (AfterSelectionNameEdit != null) AfterSelectionNameEdit(); }));
        }

        /// <summary>
        /// Visibility follows the flags, and enabling follows the selection: delete and move need a
        /// selected non-root node, and adding needs at least one store root.
        /// </summary>
        void UpdateButtons()
        {
            bool edit = !readOnly && allowEdit;
            Node sel = tree.SelectedNode;
            btFolder.Visible = btEvent.Visible = btDelete.Visible = edit;
            btWizard.Visible = edit && wizard != null;
            btUp.Visible = btDown.Visible = !readOnly && allowUpDown;
            // Export stays enabled even when read-only; only import is disabled.
            btImport.Visible = btExport.Visible = allowImportExport;
            btImport.Enabled = !readOnly;
            btDelete.Enabled = btUp.Enabled = btDown.Enabled = sel != null && sel.Parent != null;
            btFolder.Enabled = btEvent.Enabled = btWizard.Enabled = tree.Nodes.Count > 0;
            // Label editing needs the rename menu to be attached and the control not to be
            // read-only.
            tree.LabelEdit = tree.ContextMenuNode != null && !readOnly;
        }
    }
}
