/*
 * Drives HdSignalTree and HdDynValueEdit against fakes. FakeReader hands out a FakeTree over a
 * fixed list of (id, text) signals, and FakeHost serves that reader as its only service. FakeTree
 * keeps the state HdSignalTree pushes into it. It rebuilds its TreeView when the logical filter or
 * comparer changes, unless a BeginStateChange bracket is still open. Selection flows back through
 * AfterSelect, which raises SignalSelected and then SelectionChanged with the node's Tag as the
 * signal id. The test checks ordering, filtering, selection and property application on the tree,
 * then the same tree reached through a value editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.View.Utility;
using Xunit;

namespace qualelia.HD.View.Tests
{
    /// <summary>A reader that hands its signal tree a fixed list of signals (id, name).</summary>
    class FakeReader : HdReader, IHdReader
    {
        readonly KeyValuePair<string, string>[] signals;
        public FakeReader(params KeyValuePair<string, string>[] signals) : base(HdUserType.PdaClient) { this.signals = signals; }
        /// <summary>
        /// searchable is ignored, and each call builds a new FakeTree over the same signals.
        /// </summary>
        IHdSignalTree IHdReader.CreateSignalTree(bool searchable) { return new FakeTree(signals); }
    }

    /// <summary>Lists the signals, filtered by analog/digital and sorted with the comparer it is given.</summary>
    class FakeTree : IHdSignalTree
    {
        readonly KeyValuePair<string, string>[] signals;
        readonly TreeView tree = new TreeView();
        IComparer comparer;
        HdTreeMode mode;
        HdTreeWriteFilter writeFilter;
        HdTreeLogicalFilter logicalFilter = HdTreeLogicalFilter.Signals;
        /// <summary>
        /// Counts open state-change brackets. While it is above zero Rebuild returns at once, and
        /// the EndStateChange that brings it back to zero does the deferred rebuild.
        /// </summary>
        int changes;

        public FakeTree(KeyValuePair<string, string>[] signals)
        {
            this.signals = signals;
            // The node's Tag holds the signal id, so both events report ids rather than display
            // texts.
            tree.AfterSelect += (s, e) => { SignalSelected?.Invoke((string)e.Node.Tag); SelectionChanged?.Invoke(); };
            tree.NodeMouseDoubleClick += (s, e) => DoubleClick?.Invoke((string)e.Node.Tag);
            Rebuild();
        }

        void Rebuild()
        {
            if (changes > 0) return;
            // A signal is kept when the bit for its type is set in logicalFilter: Digital for
            // digital ids, Analog otherwise. With Digital alone, only the valve is listed.
            List<TreeNode> nodes = signals.Where(s => (logicalFilter & (HdChannelTypeEnum.IsDigital(HdId.GetType(s.Key)) ? HdTreeLogicalFilter.Digital : HdTreeLogicalFilter.Analog)) != 0)
                .Select(s => new TreeNode(s.Value) { Tag = s.Key }).ToList();
            // Without a comparer, nodes stay in the reader's order.
            if (comparer != null) nodes.Sort((a, b) => comparer.Compare(a, b));
            // Clearing also drops nodes added by AddCustomNode, because they are not in signals.
            tree.Nodes.Clear();
            tree.Nodes.AddRange(nodes.ToArray());
        }

        /// <summary>
        /// Searches top-level nodes only and returns null for an unknown id, so assigning such an
        /// id to SelectedSignalId clears the selection.
        /// </summary>
        TreeNode Find(string id) { return tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => (string)n.Tag == id); }

        public Control Control { get { return tree; } }
        /// <summary>
        /// The setter raises ModeChanged on every assignment, even when the value is unchanged;
        /// WriteStatusFilter behaves the same way.
        /// </summary>
        public HdTreeMode Mode { get { return mode; } set { mode = value; ModeChanged?.Invoke(this, EventArgs.Empty); } }
        public HdTreeWriteFilter WriteStatusFilter { get { return writeFilter; } set { writeFilter = value; WriteStatusFilterChanged?.Invoke(this, EventArgs.Empty); } }
        public string WriteStatusFilterText { get { return writeFilter.ToString(); } }
        public HdTreeLogicalFilter LogicalFilter { get { return logicalFilter; } set { logicalFilter = value; Rebuild(); } }
        public HdTreeTypeFilter StoreTypeFilter { get; set; }
        public HdTreeContextOptions ContextOptions { get; set; }
        public HdTreeAggregateOptions AggregateOptions { get; set; }
        public List<string> StoreNameFilters { get; set; }
        public string LocationNameFilter { get; set; }
        public bool AllowDrag { get; set; }
        public bool MultiSelect { get; set; }
        public bool ShowAttachments { get; set; }
        public bool ShowCheckboxes { get; set; }
        public bool ShowAsterisks { get; set; }
        public string SelectedSignalId { get { return tree.SelectedNode?.Tag as string; } set { tree.SelectedNode = Find(value); } }
#pragma warning disable 67
        public event Action<Bitmap, List<string>> Drag;
        public event Action CheckedChanged;
#pragma warning restore 67
        public event Action<string> DoubleClick;
        public event Action<string> SignalSelected;
        public event Action SelectionChanged;
        public event EventHandler ModeChanged;
        public event EventHandler WriteStatusFilterChanged;
        public void BeginStateChange() { changes++; }
        public void EndStateChange() { changes--; Rebuild(); }
        public void SetComparer(IComparer comparer) { this.comparer = comparer; Rebuild(); }
        public void ExpandAll(int levels) { }
        /// <summary>
        /// Returns at most one id, since this tree only tracks a single selected node.
        /// </summary>
        public string[] GetSelectedSignalIds() { return SelectedSignalId == null ? new string[0] : new[] { SelectedSignalId }; }
        /// <summary>
        /// Only the first id is selected, and an empty array yields null, which clears the
        /// selection.
        /// </summary>
        public void SelectSignalIds(string[] ids) { SelectedSignalId = ids.FirstOrDefault(); }
        public string[] GetCheckedSignalIds() { return new string[0]; }
        public void CheckSignalIds(IEnumerable<string> ids) { }
        public void CheckAll() { }
        public void UncheckAll() { }
        /// <summary>
        /// A custom node's id is "custom:" plus its text. The node disappears at the next rebuild.
        /// </summary>
        public string AddCustomNode(string text, Image image) { string id = "custom:" + text; tree.Nodes.Add(new TreeNode(text) { Tag = id }); return id; }
        public void UpdateNameMode() { }
        public void UpdateLocalization() { }
    }

    /// <summary>A view host offering the reader as a service.</summary>
    class FakeHost : IViewHost3
    {
        readonly IHdReader reader;
        public FakeHost(IHdReader reader) { this.reader = reader; }
        /// <summary>
        /// Any service other than IHdReader comes back null, so an editor can get only the reader
        /// from this host.
        /// </summary>
        public object GetService(Type serviceType) { return serviceType == typeof(IHdReader) ? reader : null; }
        public IChannelTree CreateChannelTree() { return null; }
        public ITimeSynchronizer TimeSynchronizer { get { return null; } }
        public IDataProvider DataProvider { get { return null; } }
        public ImageList GetChannelImageList() { return null; }
        public string GetChannelIdFromClipboard(IDataObject dataObject) { return null; }
        public void Style(object control) { }
        public string HelpNamespace { get { return ""; } }
    }

    public class HdSignalTreeTests
    {
        /// <summary>
        /// Three ids on one store, two analog and one digital, used to check both filtering and
        /// ordering.
        /// </summary>
        static readonly string speed = HdId.Create(HdChannelType.Analog, "srv", "Line1", "[0:10]");
        static readonly string temp = HdId.Create(HdChannelType.Analog, "srv", "Line1", "[0:2]");
        static readonly string valve = HdId.Create(HdChannelType.Digital, "srv", "Line1", "[1:1]");

        static FakeReader Reader()
        {
            // Reader order is Speed, Valve, Temperature.
            return new FakeReader(new KeyValuePair<string, string>(speed, "[0:10] Speed"),
                new KeyValuePair<string, string>(valve, "[1:1] Valve open"),
                new KeyValuePair<string, string>(temp, "[0:2] Temperature"));
        }

        static string[] Texts(HdSignalTree tree)
        {
            return ((TreeView)tree.Control).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void TreeListsTheReadersSignalsAndPicksOneForTheValueEditor()
        {
            using (Form form = new Form())
            {
                // The expected listing differs from the reader's order. It also differs from an
                // ordinal sort of the texts, which puts "[0:10]" before "[0:2]". So the order
                // comes from the comparer HdSignalTree sets on the FakeTree.
                HdSignalTree tree = new HdSignalTree(Reader(), true);
                tree.Persistent = false;
                form.Controls.Add(tree.Control);
                form.Show();

                // Listed in PDA order, with the fixed logical filter reported as analog, digital and stores.
                Assert.Equal(new[] { "[0:2] Temperature", "[0:10] Speed", "[1:1] Valve open" }, Texts(tree));
                Assert.Equal(ChannelTreeFilter.Analog | ChannelTreeFilter.Digital | ChannelTreeFilter.Dates, tree.Filter);
                Assert.Equal(DataProviderType.Hd, tree.Providers);

                // Digital alone leaves only the valve. The filter is then widened again so that
                // the selection below can find the speed signal.
                tree.Filter = ChannelTreeFilter.Digital;
                Assert.Equal(new[] { "[1:1] Valve open" }, Texts(tree));
                tree.Filter = ChannelTreeFilter.Analog | ChannelTreeFilter.Digital;

                string picked = null;
                // AfterSelect delivers the selected id. Setting SelectedChannel raises it before
                // returning, so picked is already set at the next assert.
                tree.AfterSelect += (s, id) => picked = id;
                tree.SelectedChannel = speed;
                Assert.Equal(speed, picked);
                Assert.Equal(new[] { speed }, tree.GetSelectedChannels());

                // Apply turns the single StoreNameFilter string into a one-item StoreNameFilters
                // list.
                tree.Apply(new HdSignalTree.Properties { StoreNameFilter = "Line1", AllowDrag = true });
                Assert.Equal(new List<string> { "Line1" }, tree.StoreNameFilters);
                Assert.True(tree.AllowDrag);
            }

            using (Form form = new Form())
            {
                // The editor gets its tree through the host's reader, so the same three signals
                // appear in the same order.
                DynValueEdit edit = HdDynValueEdit.CreateEditor(new FakeHost(Reader()), new HdSignalTree.Properties());
                form.Controls.Add(edit);
                form.Show();
                HdSignalTree tree = (HdSignalTree)edit.Properties.ChannelTree;
                Assert.Equal(new[] { "[0:2] Temperature", "[0:10] Speed", "[1:1] Valve open" }, Texts(tree));

                edit.MinValue = 1;
                // With MinValue 1, a static 0.5 is raised to the minimum, so the default reads
                // back as 1.
                edit.EditValue = new DynValueSettings(0.5);
                Assert.True(edit.DynValue.IsStatic());
                Assert.Equal(1.0, edit.DynValue.DefaultValue);

                edit.EditValue = new DynValueSettings(5);
                edit.ShowPopup();
                // Picking a signal in the popup tree makes the value follow the valve while it
                // keeps 5 as its default.
                tree.SelectedChannel = valve;
                Assert.Equal(valve, edit.DynValue.ChannelId);
                Assert.Equal(5.0, edit.DynValue.DefaultValue);
            }
        }
    }
}
