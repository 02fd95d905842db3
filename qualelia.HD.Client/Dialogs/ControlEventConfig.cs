/*
 * Edits per-store event configurations: a tree whose root nodes carry an EventConfig and whose
 * event nodes carry ControlEventTreeData, plus an editor panel for the selected event. ShowEvent
 * copies one event into the text boxes, the FieldRow list and the trigger panel while the loading
 * flag is set. Commit copies them back and runs on leaving a box, on a cell change, on a selection
 * change and before anything is counted or serialized. InitializeEventConfig takes a cloned
 * baseline of each store's signals, which ServerEventsChanged compares against and
 * SerialzeServerEvents renews. TransferLocalEvents copies chosen events into a new store
 * configuration with renumbered ids, and Export and Import write and read one serialized store per
 * line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.View;
using qualelia.HD.Client.ClientServices;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.Server.Archiver;
using qualelia.View.Utility;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>
    /// Edits the events of HD event stores: the event tree on the left; on the right the selected
    /// event's texts, its fields with the channels that fill them, and its trigger. Server events
    /// are the definitions the store writes (EventWriterSignal); local events add what this I/O
    /// configuration triggers and measures (LocalEventData).
    /// </summary>
    public class ControlEventConfig : UserControl
    {
        /// <summary>
        /// One row of the fields grid. Kind holds one of the Float, Text or Blob constants; Channel
        /// is filled only for float and text rows of an event that has local data.
        /// </summary>
        public class FieldRow
        {
            public string Kind { get; set; }
            public string Name { get; set; }
            public string Format { get; set; }
            public string Channel { get; set; }
        }

        /// <summary>
        /// Commit splits rows into FloatFields, TextFields and BlobFields by these values, so grid
        /// order is kept only within each kind.
        /// </summary>
        const string Float = "Float", Text = "Text", Blob = "Blob";
        readonly ControlEventTree eventTree = new ControlEventTree { Dock = DockStyle.Fill, AllowNoStoreFilter = false };
        readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 260 };
        readonly TableLayoutPanel editor = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        readonly TextBox tbName = new TextBox { Dock = DockStyle.Fill };
        readonly TextBox tbComment1 = new TextBox { Dock = DockStyle.Fill };
        readonly TextBox tbComment2 = new TextBox { Dock = DockStyle.Fill };
        readonly ComboBox cbPriority = new ComboBox { Dock = DockStyle.Fill };
        readonly TextBox tbMessage = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 60, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };
        readonly GridControl grid = new GridControl { Dock = DockStyle.Fill, Height = 140, AllowDrop = true };
        readonly GridView view = new GridView();
        readonly Panel triggerHost = new Panel { Dock = DockStyle.Fill, Height = 120 };
        readonly ToolStrip fieldTools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill };
        readonly BindingList<FieldRow> rows = new BindingList<FieldRow>();
        readonly List<EventConfig> loaded = new List<EventConfig>();
        /// <summary>
        /// Baseline per store root text, compared case-insensitively. It holds clones taken at load
        /// or save time, so later edits to the live signals do not change it.
        /// </summary>
        readonly Dictionary<string, List<EventWriterSignal>> originals = new Dictionary<string, List<EventWriterSignal>>(StringComparer.OrdinalIgnoreCase);
        RepositoryItemChannelTreeEdit numericEditor, textEditor;
        ISignalDragDropHandler numericDrop, textDrop;
        IEventTrigger trigger;
        ControlEventTreeData current;
        /// <summary>
        /// True while ShowEvent fills the controls, so that events raised by that filling do not
        /// commit half-loaded values into the event.
        /// </summary>
        bool loading;

        public ControlEventConfig()
        {
            // Channel values used when a float or text field has no channel set.
            DefaultNumericChannelValue = EventSignalField.InvalidChannelId;
            DefaultTextChannelValue = EventSignalField.InvalidTextChannelId;
            grid.MainView = view;
            view.OptionsView.ShowGroupPanel = false;
            view.Columns.AddVisible("Kind").OptionsColumn.AllowEdit = false;
            view.Columns.AddVisible("Name");
            view.Columns.AddVisible("Format");
            view.Columns.AddVisible("Channel");
            view.CustomRowCellEdit += OnCustomRowCellEdit;
            // Any committed cell edit writes the whole event back at once, not only when focus
            // leaves.
            view.CellValueChanged += delegate { Commit(); };
            grid.DataSource = rows;
            // A copy drop is allowed only on a float or text row of an event with local data, and
            // only when editing is allowed. The target is the focused row, not the row under the
            // pointer.
            grid.DragOver += (s, e) => e.Effect = DropHandlerOf(FocusedRow) != null && !ReadOnly ? DragDropEffects.Copy : DragDropEffects.None;
            grid.DragDrop += OnGridDragDrop;
            fieldTools.Items.Add("Add float", null, delegate { AddField(Float); });
            fieldTools.Items.Add("Add text", null, delegate { AddField(Text); });
            fieldTools.Items.Add("Add blob", null, delegate { AddField(Blob); });
            fieldTools.Items.Add("Remove", null, delegate { if (FocusedRow != null) { rows.Remove(FocusedRow); Commit(); } });
            fieldTools.Items.Add("Events for selected signals", null, delegate { AddEventsForSelectedSignals(); });
            AddRow("Name", tbName);
            AddRow("Comment 1", tbComment1);
            AddRow("Comment 2", tbComment2);
            AddRow("Priority", cbPriority);
            AddRow("Message", tbMessage);
            AddRow("", fieldTools);
            AddRow("Fields", grid);
            AddRow("Trigger", triggerHost);
            // These entries commit when they lose focus; the message box is handled separately
            // below.
            foreach (Control c in new Control[] { tbName, tbComment1, tbComment2, cbPriority })
                c.Leave += delegate { Commit(); };
            // While the multi-line message has focus, the host is asked to drop its default
            // button, so Enter adds a line; on leaving, the text is committed and the button is
            // restored.
            tbMessage.Enter += delegate { if (DisableDefaultButton != null) DisableDefaultButton(this, EventArgs.Empty); };
            tbMessage.Leave += delegate { Commit(); if (EnableDefaultButton != null) EnableDefaultButton(this, EventArgs.Empty); };
            split.Panel1.Controls.Add(eventTree);
            split.Panel2.Controls.Add(editor);
            Controls.Add(split);
            Size = new System.Drawing.Size(760, 480);
            eventTree.HideSignalTree(true);
            eventTree.AfterSelectionChanged += OnSelectionChanged;
            // After a rename in the tree, the name box shows the new name, so the next Commit does
            // not write back the old one.
            eventTree.AfterSelectionNameEdit += delegate { if (current != null) tbName.Text = current.EventWriterSignal.Name; };
            eventTree.ExportClicked += delegate { Export(); };
            eventTree.ImportClicked += delegate { Import(); };
            // Starts with an empty, disabled editor until an event is selected.
            ShowEvent(null);
        }

        /// <summary>
        /// The table has two columns, so each call fills one row: the label, then the control.
        /// </summary>
        void AddRow(string label, Control c)
        {
            editor.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            editor.Controls.Add(c);
        }

        /// <summary>Raised while a multi-line entry has the focus, so that Enter stays in it.</summary>
        public event EventHandler DisableDefaultButton;
        public event EventHandler EnableDefaultButton;

        public string DefaultNumericChannelValue { get; set; }
        public string DefaultTextChannelValue { get; set; }
        /// <summary>The signal tree from which "Events for selected signals" takes the signals.</summary>
        public IChannelTree ChannelTree { get; set; }
        public bool ReadOnly { get; private set; }
        public IEventWizard EventWizard { get { return eventTree.EventWizard; } set { eventTree.EventWizard = value; } }

        /// <summary>The trigger panel of local events; shown when it is a control.</summary>
        public IEventTrigger EventTrigger
        {
            get { return trigger; }
            set
            {
                // The old trigger is unsubscribed so it no longer writes into the current event.
                // The new one is docked in the panel and then loaded with the current event;
                // setting null only empties the panel.
                if (trigger != null) trigger.PropertyChanged -= OnTriggerChanged;
                trigger = value;
                triggerHost.Controls.Clear();
                if (trigger == null) return;
                trigger.PropertyChanged += OnTriggerChanged;
                Control c = trigger as Control;
                if (c != null) { c.Dock = DockStyle.Fill; triggerHost.Controls.Add(c); }
                ShowEvent(current);
            }
        }

        /// <summary>
        /// The editor is registered with the grid so OnCustomRowCellEdit can assign it to the
        /// Channel cells of float rows. The drop handler turns dragged data into signal ids for
        /// those rows.
        /// </summary>
        public void SetNumericChannelEditor(RepositoryItemChannelTreeEdit edit, ISignalDragDropHandler dropHandler)
        {
            numericEditor = edit;
            numericDrop = dropHandler;
            if (edit != null) grid.RepositoryItems.Add(edit);
        }

        public void SetTextChannelEditor(RepositoryItemChannelTreeEdit edit, ISignalDragDropHandler dropHandler)
        {
            textEditor = edit;
            textDrop = dropHandler;
            if (edit != null) grid.RepositoryItems.Add(edit);
        }

        /// <summary>Shows the host's signal tree beside the event tree.</summary>
        public void SetChannelTreeCtrl(Control ctrl)
        {
            eventTree.SetSignalTreeControl(ctrl);
            eventTree.HideSignalTree(ctrl == null);
        }

        /// <summary>
        /// Shows the events of stores: per store the saved configuration among eventConfigs (the
        /// levels' full event configurations), else what the reader's server has.
        /// </summary>
        public void InitializeEventConfig(IHdReader reader, List<string> stores, List<string> eventConfigs, bool readOnly)
        {
            // Resets everything kept from an earlier call before loading again.
            ReadOnly = readOnly;
            loaded.Clear();
            originals.Clear();
            eventTree.ClearConfigs();
            // Texts that do not parse are skipped. Every parsed configuration is kept in loaded,
            // which TransferLocalEvents reads, but only those of the listed stores are shown in
            // the tree.
            foreach (string s in eventConfigs ?? new List<string>())
            {
                EventConfig c = EventConfig.LoadFromString(s);
                if (c == null) continue;
                loaded.Add(c);
                if (stores != null && stores.Contains(c.StoreName, StringComparer.OrdinalIgnoreCase)) eventTree.SetConfig(c);
            }
            eventTree.Reader = reader;
            eventTree.StoreFilter = stores ?? new List<string>();
            eventTree.ReadOnly = readOnly;
            eventTree.UpdateConfig();
            foreach (Node root in eventTree.Tree.Nodes)
                originals[root.Text] = CurrentSignals(root).Select(w => w.Clone()).ToList();
            ShowEvent(null);
        }

        /// <summary>Attaches the local events to their nodes; unknown ones become new events of their store.</summary>
        public void InitializeLocalEvents(List<LocalEventData> events)
        {
            // Local data is first removed from every event, so events missing from the list end up
            // without any.
            List<Node> all = ControlEventTree.Flatten(eventTree.Tree.Nodes).ToList();
            foreach (Node n in all)
                if (n.Tag is ControlEventTreeData) ((ControlEventTreeData)n.Tag).LocalEventData = null;
            foreach (LocalEventData local in events ?? new List<LocalEventData>())
            {
                // An event is matched by its id. If none matches, a new event is made in the root
                // named like the local event's store, or else in the first root; with no roots it
                // is skipped.
                Node node = all.FirstOrDefault(n => n.Tag is ControlEventTreeData && ((ControlEventTreeData)n.Tag).Id == local.Id);
                if (node != null) { ((ControlEventTreeData)node.Tag).LocalEventData = local; continue; }
                Node root = eventTree.Tree.Nodes.Cast<Node>().FirstOrDefault(r => string.Equals(r.Text, local.StoreName, StringComparison.OrdinalIgnoreCase))
                    ?? (eventTree.Tree.Nodes.Count > 0 ? eventTree.Tree.Nodes[0] : null);
                if (root == null) continue;
                EventSignalConfig config = local.Tag as EventSignalConfig;
                // XML in the tag is parsed once and stored back in the tag, so later calls reuse
                // the parsed configuration.
                if (config == null && local.Tag is XmlNode) local.Tag = config = EventSignalConfig.LoadFromXml((XmlNode)local.Tag, true);
                EventWriterSignal w = config != null ? EventWriterSignal.FromConfig(config) : new EventWriterSignal { Name = local.Id };
                w.Id = ControlEventTree.NextId(root);
                // The local event's id is changed to the id of its new node in this store.
                local.Id = ControlEventTree.EventId((EventConfig)root.Tag, w.Id);
                eventTree.AddEventNode(root, w.Folder, new ControlEventTreeData(local.Id, w, local));
            }
            // Reloads the selected event so it shows any local data attached above.
            ShowEvent(current);
        }

        public NodeCollection GetEventNodes() { return eventTree.Tree.Nodes; }

        /// <summary>An inactive placeholder event that keeps folder when it has no other event.</summary>
        public Node CreateEmptyFolderEvent(Node folder)
        {
            // The node is built but not inserted; its local data is inactive, and its folder path
            // is that of the given folder.
            Node root = ControlEventTree.RootOf(folder);
            EventConfig c = (EventConfig)root.Tag;
            EventWriterSignal w = new EventWriterSignal { Name = ClientConstants.EmptyFolderEventName, Id = ControlEventTree.NextId(root), Folder = ControlEventTree.FolderPath(folder) };
            string id = ControlEventTree.EventId(c, w.Id);
            return new Node(w.Name) { Tag = new ControlEventTreeData(id, w, new LocalEventData(id, c.StoreName) { Active = false }) };
        }

        /// <summary>The ids of server events added, changed or removed since they were loaded or saved.</summary>
        public List<string> ServerEventsChanged()
        {
            // Commits first so that open edits count. For each store, a current signal is reported
            // when IsSame is false against the baseline entry with the same Id (null if there is
            // none), and a baseline Id missing now is reported too. With baseline ids 1 and 2 and
            // current ids 2 (edited) and 3, the result is 2, 3, 1.
            Commit();
            List<string> changed = new List<string>();
            foreach (Node root in eventTree.Tree.Nodes)
            {
                EventConfig c = (EventConfig)root.Tag;
                List<EventWriterSignal> now = CurrentSignals(root), before;
                if (!originals.TryGetValue(root.Text, out before)) before = new List<EventWriterSignal>();
                foreach (EventWriterSignal w in now)
                    if (!w.IsSame(before.FirstOrDefault(b => b.Id == w.Id))) changed.Add(ControlEventTree.EventId(c, w.Id));
                foreach (EventWriterSignal b in before)
                    if (!now.Any(w => w.Id == b.Id)) changed.Add(ControlEventTree.EventId(c, b.Id));
            }
            return changed;
        }

        /// <summary>The events of store as one configuration text for the writing client (origin).</summary>
        public string SerialzeServerEvents(string storeName, string serverAddress, int serverPort, Guid originId, string originName, string userName, string password)
        {
            Commit();
            // A store not shown in the tree still gives a configuration, with the connection and
            // origin but without the tree's events.
            EventConfig c = new EventConfig(new HdStoreConnection(serverAddress, serverPort, storeName, userName, password)) { OriginId = originId, OriginName = originName ?? "" };
            Node root = eventTree.Tree.Nodes.Cast<Node>().FirstOrDefault(r => string.Equals(r.Text, storeName, StringComparison.OrdinalIgnoreCase));
            if (root != null)
            {
                c.Signals = CurrentSignals(root);
                // Saving resets the baseline, so ServerEventsChanged reports nothing for this
                // store until it is edited again.
                originals[root.Text] = c.Signals.Select(w => w.Clone()).ToList();
            }
            return c.SaveToString();
        }

        /// <summary>
        /// Moves the local events (by HD id) out of the loaded configurations and the tree into
        /// store targetStore (currentStore: the level's store until now); fullEventConfig becomes the configuration of the moved events. Returns the
        /// new HD id of each moved event by its old one.
        /// </summary>
        public Dictionary<string, string> TransferLocalEvents(string targetStore, string currentStore, string serverAddress, int serverPort, List<string> localEvents,
            Guid originId, string originName, string userName, string password, ref string fullEventConfig)
        {
            Dictionary<string, string> ids = new Dictionary<string, string>();
            EventConfig target = new EventConfig(new HdStoreConnection(serverAddress, serverPort, targetStore, userName, password)) { OriginId = originId, OriginName = originName ?? "" };
            Node root = eventTree.Tree.Nodes.Cast<Node>().FirstOrDefault(r => string.Equals(r.Text, targetStore, StringComparison.OrdinalIgnoreCase));
            // Ids already taken in the target store. The set starts empty when the target is the
            // current store, so moved events keep their ids; it also starts empty when the target
            // is not shown.
            HashSet<string> used = new HashSet<string>(root == null || string.Equals(targetStore, currentStore, StringComparison.OrdinalIgnoreCase)
                ? new List<string>() : CurrentSignals(root).Select(w => w.Id));
            int next = 1;
            Commit();
            // Loaded configurations come before the tree. The ids check below takes an event only
            // the first time its id is seen, so the loaded version is used when an event appears
            // in both.
            IEnumerable<Tuple<EventConfig, EventWriterSignal>> sources = loaded.SelectMany(c => c.Signals.Select(w => Tuple.Create(c, w)))
                .Concat(eventTree.Tree.Nodes.Cast<Node>().SelectMany(r => CurrentSignals(r).Select(w => Tuple.Create((EventConfig)r.Tag, w))));
            foreach (Tuple<EventConfig, EventWriterSignal> t in sources)
            {
                EventConfig c = t.Item1;
                EventWriterSignal w = t.Item2;
                string oldId = ControlEventTree.EventId(c, w.Id);
                if (localEvents == null || !localEvents.Contains(oldId) || ids.ContainsKey(oldId)) continue;
                EventWriterSignal moved = w.Clone();
                while (used.Contains(moved.Id)) moved.Id = (next++).ToString();
                used.Add(moved.Id);
                target.Signals.Add(moved);
                // Maps the old event id to the event id for the target server, store and new
                // signal id.
                ids[oldId] = HdId.GetEventId(serverAddress, targetStore, moved.Id);
            }
            // The caller's configuration text is replaced by the target store's events only.
            fullEventConfig = target.SaveToString();
            return ids;
        }

        /// <summary>
        /// Walks every event node below the root and sets each signal's Folder from its parent's
        /// path, so moves in the tree show in comparisons and saves. It returns the live signal
        /// objects, not copies.
        /// </summary>
        List<EventWriterSignal> CurrentSignals(Node root)
        {
            List<EventWriterSignal> list = new List<EventWriterSignal>();
            foreach (Node n in ControlEventTree.Flatten(root.Nodes))
            {
                ControlEventTreeData d = n.Tag as ControlEventTreeData;
                if (d == null) continue;
                d.EventWriterSignal.Folder = ControlEventTree.FolderPath(n.Parent);
                list.Add(d.EventWriterSignal);
            }
            return list;
        }

        void OnSelectionChanged()
        {
            // The event that was shown is committed before the editor switches to the new
            // selection.
            Commit();
            Node n = eventTree.Tree.SelectedNode;
            ShowEvent(n == null ? null : n.Tag as ControlEventTreeData);
        }

        /// <summary>
        /// Null when no row is focused or the focused handle is not a data row.
        /// </summary>
        FieldRow FocusedRow { get { return view.GetRow(view.FocusedRowHandle) as FieldRow; } }

        /// <summary>
        /// First pair whose field name matches; def when there is no list or no match.
        /// </summary>
        static string Channel(List<Tuple<string, string>> channels, string name, string def)
        {
            Tuple<string, string> t = channels == null ? null : channels.FirstOrDefault(c => c.Item1 == name);
            return t != null ? t.Item2 : def;
        }

        void ShowEvent(ControlEventTreeData data)
        {
            loading = true;
            current = data;
            EventWriterSignal w = data == null ? null : data.EventWriterSignal;
            LocalEventData local = data == null ? null : data.LocalEventData;
            editor.Enabled = w != null;
            tbName.Text = w == null ? "" : w.Name;
            tbComment1.Text = w == null ? "" : w.Comment1;
            tbComment2.Text = w == null ? "" : w.Comment2;
            cbPriority.Text = w == null ? "" : w.Priority;
            // Stored messages use "\n" between lines; the box uses Environment.NewLine, and Commit
            // converts back.
            tbMessage.Text = w == null ? "" : (w.Format ?? "").Replace("\n", Environment.NewLine);
            foreach (TextBox t in new[] { tbName, tbComment1, tbComment2, tbMessage }) t.ReadOnly = ReadOnly;
            cbPriority.Enabled = fieldTools.Enabled = !ReadOnly;
            view.OptionsBehavior.Editable = !ReadOnly;
            rows.Clear();
            if (w != null)
            {
                // A float field without a stored format shows "1.00". Events without local data
                // show an empty channel.
                for (int i = 0; i < w.FloatFields.Count; i++)
                    rows.Add(new FieldRow { Kind = Float, Name = w.FloatFields[i], Format = i < w.FloatFormats.Count ? w.FloatFormats[i] : "1.00",
                        Channel = local == null ? "" : Channel(local.NumericChannels, w.FloatFields[i], DefaultNumericChannelValue) });
                foreach (string f in w.TextFields)
                    rows.Add(new FieldRow { Kind = Text, Name = f, Format = "", Channel = local == null ? "" : Channel(local.TextChannels, f, DefaultTextChannelValue) });
                foreach (string f in w.BlobFields)
                    rows.Add(new FieldRow { Kind = Blob, Name = f, Format = "", Channel = "" });
            }
            grid.RefreshDataSource();
            if (trigger != null)
            {
                if (local != null) trigger.LoadSignal(local);
                // The trigger is disabled without local data or in read-only mode; without local
                // data it is not reloaded, so it keeps its previous content.
                trigger.SetEnabled(local == null ? 0 : ReadOnly ? 0 : 1);
            }
            loading = false;
        }

        /// <summary>Writes the editor's entries into the selected event.</summary>
        void Commit()
        {
            // PostEditor pushes an open cell edit into rows before they are read.
            if (loading || current == null || ReadOnly) return;
            view.PostEditor();
            EventWriterSignal w = current.EventWriterSignal;
            LocalEventData local = current.LocalEventData;
            // An empty name box keeps the old name, so an event never gets an empty name here.
            if (tbName.Text.Length > 0) w.Name = tbName.Text;
            w.Comment1 = tbComment1.Text;
            w.Comment2 = tbComment2.Text;
            w.Priority = cbPriority.Text;
            w.Format = tbMessage.Text.Replace(Environment.NewLine, "\n");
            w.FloatFields = rows.Where(r => r.Kind == Float).Select(r => r.Name ?? "").ToList();
            w.FloatFormats = rows.Where(r => r.Kind == Float).Select(r => string.IsNullOrEmpty(r.Format) ? "1.00" : r.Format).ToList();
            w.TextFields = rows.Where(r => r.Kind == Text).Select(r => r.Name ?? "").ToList();
            w.BlobFields = rows.Where(r => r.Kind == Blob).Select(r => r.Name ?? "").ToList();
            if (local != null)
            {
                local.NumericChannels.Clear();
                // Channels are paired with fields by name; an empty channel is stored as the
                // default value.
                local.NumericChannels.AddRange(rows.Where(r => r.Kind == Float).Select(r => Tuple.Create(r.Name ?? "", string.IsNullOrEmpty(r.Channel) ? DefaultNumericChannelValue : r.Channel)));
                local.TextChannels.Clear();
                local.TextChannels.AddRange(rows.Where(r => r.Kind == Text).Select(r => Tuple.Create(r.Name ?? "", string.IsNullOrEmpty(r.Channel) ? DefaultTextChannelValue : r.Channel)));
            }
            Node n = eventTree.Tree.SelectedNode;
            // The tree text follows the name only while the selected node still belongs to the
            // event being committed.
            if (n != null && n.Tag == current && n.Text != w.Name) n.Text = w.Name;
        }

        void AddField(string kind)
        {
            if (current == null) return;
            string def = kind == Float ? DefaultNumericChannelValue : kind == Text ? DefaultTextChannelValue : "";
            // The name counts fields of the same kind: with two float rows the new one is
            // "Float3". The channel is the default only for events with local data.
            rows.Add(new FieldRow { Kind = kind, Name = kind + (rows.Count(r => r.Kind == kind) + 1), Format = kind == Float ? "1.00" : "", Channel = current.LocalEventData == null ? "" : def });
            Commit();
            grid.RefreshDataSource();
        }

        void OnCustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != "Channel") return;
            FieldRow r = view.GetRow(e.RowHandle) as FieldRow;
            // Float and text rows get the channel editors; blob rows and other columns keep the
            // grid's default editor.
            e.RepositoryItem = r == null ? null : r.Kind == Float ? numericEditor : r.Kind == Text ? textEditor : null;
        }

        ISignalDragDropHandler DropHandlerOf(FieldRow r)
        {
            if (r == null || current == null || current.LocalEventData == null) return null;
            return r.Kind == Float ? numericDrop : r.Kind == Text ? textDrop : null;
        }

        void OnGridDragDrop(object sender, DragEventArgs e)
        {
            FieldRow r = FocusedRow;
            ISignalDragDropHandler h = DropHandlerOf(r);
            // Only the first dropped signal is used as the row's channel.
            string[] ids = h == null || ReadOnly ? null : h.GetSignalIds(e.Data);
            if (ids == null || ids.Length == 0) return;
            r.Channel = ids[0];
            grid.RefreshDataSource();
            Commit();
        }

        void OnTriggerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Trigger changes write straight into the selected event's local data; changes raised
            // while loading or in read-only mode are ignored.
            if (loading || ReadOnly || current == null || current.LocalEventData == null) return;
            trigger.StoreSignal(current.LocalEventData);
        }

        /// <summary>Adds one local event per signal selected in ChannelTree, triggered by it.</summary>
        void AddEventsForSelectedSignals()
        {
            if (ChannelTree == null || ReadOnly) return;
            // Ids that SignalId.Parse rejects are skipped; each other id becomes a new event
            // triggered by that signal.
            foreach (string id in ChannelTree.GetSelectedChannels() ?? new string[0])
            {
                SignalId sid;
                try { sid = SignalId.Parse(id); }
                catch (FormatException) { continue; }
                eventTree.AddEvent(new EventSignalConfig(-1, id) { TriggerSignalId = sid });
            }
        }

        void Export()
        {
            using (SaveFileDialog dlg = new SaveFileDialog { DefaultExt = "txt", Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                Commit();
                // One line per shown store, with an empty user name and password. Each call also
                // resets that store's baseline.
                List<string> texts = eventTree.Tree.Nodes.Cast<Node>().Select(r => SerialzeServerEvents(r.Text, ((EventConfig)r.Tag).Connection.HdStoreId.ServerHost,
                    ((EventConfig)r.Tag).Connection.HdStoreId.ServerPort, ((EventConfig)r.Tag).OriginId, ((EventConfig)r.Tag).OriginName, "", "")).ToList();
                System.IO.File.WriteAllLines(dlg.FileName, texts);
            }
        }

        /// <summary>Reads exported configurations; the events of a shown store are added to it.</summary>
        void Import()
        {
            using (OpenFileDialog dlg = new OpenFileDialog { DefaultExt = "txt", Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                foreach (string line in System.IO.File.ReadAllLines(dlg.FileName))
                {
                    EventConfig c = EventConfig.LoadFromString(line);
                    Node root = c == null ? null : eventTree.Tree.Nodes.Cast<Node>().FirstOrDefault(r => string.Equals(r.Text, c.StoreName, StringComparison.OrdinalIgnoreCase));
                    if (root == null) continue;
                    // Events are matched by folder path plus name joined with backslashes.
                    // Imported events whose path and name already exist are skipped, and lines
                    // that do not parse or name a store not shown are ignored.
                    HashSet<string> names = new HashSet<string>(CurrentSignals(root).Select(w => string.Join("\\", w.Folder) + "\\" + w.Name));
                    foreach (EventWriterSignal w in c.Signals.Where(w => !names.Contains(string.Join("\\", w.Folder) + "\\" + w.Name)))
                    {
                        // Each added event gets a new id in the store and no local data.
                        w.Id = ControlEventTree.NextId(root);
                        eventTree.AddEventNode(root, w.Folder, new ControlEventTreeData(ControlEventTree.EventId((EventConfig)root.Tag, w.Id), w, null));
                    }
                }
            }
        }
    }
}
