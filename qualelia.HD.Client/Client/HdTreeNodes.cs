/*
 * Fills a host-owned DotNetMagic node collection with one node per store and its signals, using a
 * store list the host passes in through UpdateStores. UpdateStores and SetComparer only record
 * state; nodes change when UpdateNodes runs, directly or through EndStateChange(true) once every
 * batch has ended. Node image indexes are the shared static ImageList's indexes plus the offset
 * the host gives, so they point into the host's larger image list. Checks survive rebuilds by id,
 * and search, drag and check queries all work on the string tags of the nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The HD part of a host's signal tree: fills a node collection with one node per store of the
    /// reader (filtered like the reader's own tree) holding its signals. Node tags hold signal ids; image indexes are
    /// offset by the place of ImageList's images in the host's image list.
    /// </summary>
    public partial class HdTreeNodes
    {
        /// <summary>
        /// Static, so every instance and the host share the same module images.
        /// </summary>
        static ImageList moduleImages;
        static ImageList imageList;

        /// <summary>The module images the host program shows for module nodes, shared by all trees.</summary>
        public static ImageList ModuleImages { get { return moduleImages; } }

        public static void SetModuleImages(ImageList list)
        {
            moduleImages = list;
        }

        /// <summary>The node images: 0 server, 1 time store, 2 length store, 3 event store, 4 empty.</summary>
        public static ImageList ImageList
        {
            get
            {
                // Made on first use: five 16 by 16 bitmaps, each a filled 10 by 10 square, in the
                // order server, time store, length store, event store, empty, matching
                // LogicalType.
                if (imageList == null)
                {
                    imageList = new ImageList();
                    Color[] colors = { Color.SteelBlue, Color.SeaGreen, Color.DarkOrange, Color.Firebrick, Color.Gray };
                    foreach (Color c in colors)
                    {
                        Bitmap bmp = new Bitmap(16, 16);
                        using (Graphics g = Graphics.FromImage(bmp))
                        using (Brush b = new SolidBrush(c))
                            g.FillRectangle(b, 3, 3, 10, 10);
                        imageList.Images.Add(bmp);
                    }
                }
                return imageList;
            }
        }

        public static Image GetImage(int index)
        {
            // An index outside the list gives null instead of throwing.
            return index >= 0 && index < ImageList.Images.Count ? ImageList.Images[index] : null;
        }

        /// <summary>
        /// Where these images start in the host's image list; it is added to every image index this
        /// class sets.
        /// </summary>
        readonly int imageOffset;
        /// <summary>
        /// A copy of the list given to UpdateStores, so later changes to the caller's list do not
        /// reach the tree.
        /// </summary>
        readonly List<HdReaderStore> stores = new List<HdReaderStore>();
        /// <summary>
        /// Only picks the text of the placeholder node shown when no store is visible.
        /// </summary>
        bool connected;
        int stateChanges;
        IComparer comparer;

        public HdTreeNodes(int imageOffset)
        {
            this.imageOffset = imageOffset;
            DisplayEmptyNode = true;
        }

        /// <summary>The collection the nodes are put into (set by the host).</summary>
        public NodeCollection Nodes { get; set; }
        public bool DisplayEmptyNode { get; set; }
        public bool ShowCheckboxes { get; set; }
        public HdTreeMode Mode { get; set; }
        public HdTreeWriteFilter WriteStatusFilter { get; set; }
        public HdTreeTypeFilter StoreTypeFilter { get; set; }
        public HdTreeLogicalFilter LogicalFilter { get; set; }
        public HdTreeAggregateOptions AggregateOptions { get; set; }
        /// <summary>When set, only these signal ids are shown.</summary>
        public HashSet<string> SignalIdFilter { get; set; }

        public void BeginStateChange() { stateChanges++; }

        public void EndStateChange(bool update)
        {
            if (stateChanges > 0) stateChanges--;
            // The count never goes below zero. A rebuild happens only when the caller asks for one
            // and no batch is still open; EndStateChange(false) just closes a batch.
            if (update && stateChanges == 0) UpdateNodes();
        }

        public void SetComparer(IComparer comparer) { this.comparer = comparer; }

        public void UpdateStores(List<HdReaderStore> readerStores, bool isConnected)
        {
            stores.Clear();
            // A null list leaves no stores, which shows the placeholder when DisplayEmptyNode is
            // set.
            if (readerStores != null) stores.AddRange(readerStores);
            connected = isConnected;
        }

        bool Visible(HdReaderStore s)
        {
            // Hidden or invalid stores are dropped only while LogicalFilter has the Validity bit;
            // without it they are shown.
            if ((s.Hidden || !s.Valid) && (LogicalFilter & HdTreeLogicalFilter.Validity) != 0) return false;
            switch (StoreTypeFilter)
            {
                // Same type rule as the reader's own tree: both event values keep event stores,
                // LengthBased keeps length stores, and anything else keeps every store.
                case HdTreeTypeFilter.Event: case HdTreeTypeFilter.Events: return s.Type == HdStoreType.Event;
                case HdTreeTypeFilter.LengthBased: return s.Type == HdStoreType.Length;
            }
            return true;
        }

        static string IdOf(HdReaderStore s)
        {
            return s.Type == HdStoreType.Event ? HdId.GetAsteriskId(s.Id.ServerHost, s.Id.StoreName)
                : HdId.Create(HdChannelType.Unknown, s.Id.ServerHost, s.Id.StoreName, "");
        }

        /// <summary>Rebuilds the nodes, keeping the check marks of ids still shown.</summary>
        public void UpdateNodes()
        {
            // Without a host collection there is nothing to fill, and the call does nothing.
            if (Nodes == null) return;
            string[] checkedIds = GetCheckedSignalIds();
            Nodes.Clear();
            List<Node> list = new List<Node>();
            foreach (HdReaderStore s in stores.Where(Visible))
            {
                string id = IdOf(s);
                // The store's own id has to be in the filter too. A filter that holds a signal id
                // but not the id of its store hides that store and the signal with it.
                if (SignalIdFilter != null && !SignalIdFilter.Contains(id)) continue;
                // The 1 skips the server image at index 0, so the store type's numeric value picks
                // the store image. With an offset of 20, a type whose value is 2 gets image 22.
                // Signal nodes below take the same image as their store.
                Node storeNode = new Node(s.Id.StoreName, imageOffset + 1 + (int)s.Type) { Tag = id, Key = id };
                foreach (HdReaderSignal signal in s.Signals)
                    if (SignalIdFilter == null || SignalIdFilter.Contains(signal.Id))
                        storeNode.Nodes.Add(new Node(signal.Name, imageOffset + 1 + (int)s.Type) { Tag = signal.Id, Key = signal.Id });
                list.Add(storeNode);
            }
            // Store nodes are sorted by their text; their signals keep the store's order.
            if (comparer != null) list.Sort((a, b) => comparer.Compare(a.Text, b.Text));
            if (list.Count == 0 && DisplayEmptyNode)
                list.Add(new Node(connected ? "(no stores)" : "(not connected)", imageOffset + 4));
            foreach (Node n in list)
            {
                // Only the top-level nodes in the list are given checkboxes here.
                if (ShowCheckboxes && n.Tag != null) n.CheckStates = NodeCheckStates.TwoStateCheck;
                Nodes.Add(n);
            }
            CheckSignalIds(checkedIds);
        }

        IEnumerable<Node> All(NodeCollection nodes)
        {
            // A null collection yields nothing, so the queries below work before the host sets
            // Nodes.
            if (nodes == null) yield break;
            foreach (Node n in nodes)
            {
                yield return n;
                foreach (Node c in All(n.Nodes)) yield return c;
            }
        }

        public string[] GetCheckedSignalIds()
        {
            return All(Nodes).Where(n => n.Checked && n.Tag is string).Select(n => (string)n.Tag).ToArray();
        }

        public void CheckSignalIds(IEnumerable<string> ids)
        {
            HashSet<string> set = new HashSet<string>(ids ?? new string[0]);
            // Only nodes with string tags are touched: ids in the set are checked and the rest
            // unchecked. Null ids uncheck them all.
            foreach (Node n in All(Nodes)) if (n.Tag is string) n.Checked = set.Contains((string)n.Tag);
        }

        /// <summary>The ids a drag of node carries: its own, and with children those below it.</summary>
        public List<string> GetDragIds(Node node, bool withChildren)
        {
            List<string> ids = new List<string>();
            if (node == null) return ids;
            if (node.Tag is string) ids.Add((string)node.Tag);
            // Descendants follow the node's own id, depth-first with parents before children.
            if (withChildren) ids.AddRange(All(node.Nodes).Where(n => n.Tag is string).Select(n => (string)n.Tag));
            return ids;
        }

        /// <summary>Passes a check mark down to the children; true when anything changed.</summary>
        public bool UpdateAfterCheck(Node node)
        {
            bool changed = false;
            foreach (Node c in All(node.Nodes))
                if (c.Checked != node.Checked) { c.Checked = node.Checked; changed = true; }
            return changed;
        }

        public List<ISignalSearchResult> SearchNodes(string text, bool caseSensitive)
        {
            StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // An ordinal substring match on the node text; a null or empty text matches every
            // tagged node.
            return All(Nodes).Where(n => n.Tag is string && (n.Text ?? "").IndexOf(text ?? "", cmp) >= 0)
                .Select(n => (ISignalSearchResult)new SearchResult(n)).ToList();
        }

        class SearchResult : ISignalSearchResult
        {
            public SearchResult(Node n)
            {
                // Id and Key are both the node's tag, and Group is the store name taken from that
                // id.
                Id = Key = (string)n.Tag;
                Name = n.Text;
                Group = HdId.GetStoreName(Id);
                Tag = n;
                ImageIndex = n.ImageIndex;
            }

            public string Id { get; private set; }
            public string Key { get; private set; }
            public string Name { get; private set; }
            public string Comment1 { get { return ""; } }
            public string Comment2 { get { return ""; } }
            public string Module { get { return ""; } }
            public string Group { get; private set; }
            public object Tag { get; private set; }
            public int ImageIndex { get; private set; }
            public int ProviderId { get { return HdId.GlobalProviderId; } }
        }
    }
}
