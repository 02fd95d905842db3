// Stand-in for the Crownwood.DotNetMagic TabbedGroups: leaves (tab controls) arranged in nested sequences,
// with a page context menu, resize bars and an XML layout. Own code written from the callers in this tree.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    public enum DisplayTabModes { ShowAll, ShowOnlyMultipleTabs, TabsOnTop, TabsOnBottom, Show, HideAll, InLineExternalButtons, None = HideAll }
    public enum IDE2005Style { Merging, ExtraMerging }

    public class TGCloseRequestEventArgs : CancelEventArgs
    {
        public TGCloseRequestEventArgs(TabGroupLeaf leaf, TabPage page) { Leaf = leaf; TabPage = page; }
        public TabGroupLeaf Leaf { get; }
        public TabPage TabPage { get; }
    }

    public class TGContextMenuEventArgs : CancelEventArgs
    {
        public TGContextMenuEventArgs(TabGroupLeaf leaf, TabPage page, ContextMenuStrip menu) { Leaf = leaf; TabPage = page; ContextMenuStrip = menu; }
        public TabGroupLeaf Leaf { get; }
        public TabPage TabPage { get; }
        public ContextMenuStrip ContextMenuStrip { get; }
    }

    public class TGPageSavingEventArgs : EventArgs
    {
        public TGPageSavingEventArgs(TabPage page, XmlTextWriter xmlOut) { TabPage = page; XmlOut = xmlOut; }
        public TabPage TabPage { get; }
        public XmlTextWriter XmlOut { get; }
    }

    public class TGPageLoadingEventArgs : EventArgs
    {
        public TGPageLoadingEventArgs(TabPage page, XmlReader xmlIn) { TabPage = page; XmlIn = xmlIn; }
        public TabPage TabPage { get; }
        public XmlReader XmlIn { get; }
    }

    public abstract class TabGroupBase
    {
        protected TabGroupBase(TabbedGroups groups, TabGroupSequence parent) { Groups = groups; Parent = parent; }
        public TabbedGroups Groups { get; }
        public TabGroupSequence Parent { get; internal set; }
        /// <summary>Share of the parent sequence, in percent.</summary>
        public decimal Space { get; set; } = 100;
    }

    /// <summary>One tab control of the groups.</summary>
    public class TabGroupLeaf : TabGroupBase
    {
        internal TabGroupLeaf(TabbedGroups groups, TabGroupSequence parent) : base(groups, parent)
        {
            TabControl = new TabControl();
        }

        public TabControl TabControl { get; }
        public Control GroupControl { get { return TabControl; } }
        public TabPageCollection TabPages { get { return TabControl.TabPages; } }
    }

    /// <summary>Leaves and sequences laid side by side (Horizontal) or one above the other (Vertical).</summary>
    public class TabGroupSequence : TabGroupBase
    {
        private readonly List<TabGroupBase> _children = new List<TabGroupBase>();

        internal TabGroupSequence(TabbedGroups groups, TabGroupSequence parent, Orientation direction) : base(groups, parent) { Direction = direction; }

        public Orientation Direction { get; set; }
        public int Count { get { return _children.Count; } }
        public TabGroupBase this[int index] { get { return _children[index]; } }
        internal List<TabGroupBase> Children { get { return _children; } }

        public TabGroupLeaf AddNewLeaf() { return InsertNewLeaf(_children.Count); }

        public TabGroupLeaf InsertNewLeaf(int index)
        {
            TabGroupLeaf leaf = new TabGroupLeaf(Groups, this);
            Insert(index, leaf);
            Groups.LeafCreated(leaf);
            return leaf;
        }

        internal TabGroupSequence InsertNewSequence(int index, Orientation direction)
        {
            TabGroupSequence seq = new TabGroupSequence(Groups, this, direction);
            Insert(index, seq);
            return seq;
        }

        private void Insert(int index, TabGroupBase child)
        {
            _children.Insert(index, child);
            child.Space = 100m / _children.Count;
            Rebalance(false);
            Groups.PerformLayout();
        }

        /// <summary>Removes every leaf and sequence.</summary>
        public void Clear()
        {
            foreach (TabGroupBase c in _children.ToArray()) Remove(c);
        }

        public void Remove(TabGroupBase child)
        {
            if (!_children.Remove(child)) return;
            if (child is TabGroupSequence s) s.Clear();
            else Groups.LeafRemoved((TabGroupLeaf)child);
            child.Parent = null;
            Rebalance(false);
            Groups.PerformLayout();
        }

        internal void Rebalance(bool equal)
        {
            decimal sum = _children.Sum(c => c.Space);
            foreach (TabGroupBase c in _children)
                c.Space = equal || sum <= 0 ? 100m / _children.Count : c.Space * 100m / sum;
        }
    }

    public class TabbedGroups : Control, ISupportInitialize
    {
        public delegate void TabControlCreatedHandler(TabbedGroups tg, TabControl tc);
        public delegate void TabControlRemovedHandler(TabbedGroups tg, TabControl tc);
        public delegate void PageCloseRequestHandler(TabbedGroups tg, TGCloseRequestEventArgs e);
        public delegate void PageContextMenuHandler(TabbedGroups tg, TGContextMenuEventArgs e);
        public delegate void GlobalSavingHandler(TabbedGroups tg, XmlTextWriter xmlOut);
        public delegate void GlobalLoadingHandler(TabbedGroups tg, XmlReader xmlIn);
        public delegate void PageSavingHandler(TabbedGroups tg, TGPageSavingEventArgs e);
        public delegate void PageLoadingHandler(TabbedGroups tg, TGPageLoadingEventArgs e);

        private const int Bar = 4;
        private TabGroupLeaf _active, _prominent;
        private DisplayTabModes _displayTabMode;
        private TabGroupSequence _dragSeq;
        private int _dragIndex;
        private readonly Dictionary<TabControl, TabGroupLeaf> _leaves = new Dictionary<TabControl, TabGroupLeaf>();

        public TabbedGroups()
        {
            RootSequence = new TabGroupSequence(this, null, Orientation.Horizontal);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public TabGroupSequence RootSequence { get; }
        public bool AtLeastOneLeaf { get; set; } = true;
        public bool SaveControls { get; set; } = true;
        public bool LayoutLock { get; set; }
        public bool ResizeBarLock { get; set; }
        public Color ResizeBarColor { get { return BackColor; } set { BackColor = value; } }
        public VisualStyle Style { get; set; } = VisualStyle.IDE;
        public IDE2005Style IDE2005StyleNormal { get; set; }
        public IDE2005Style IDE2005StyleProminent { get; set; }
        public IDE2005Style IDE2005StyleSelected { get; set; }
        public string CloseMenuText { get; set; } = "&Close";
        public string ProminentMenuText { get; set; } = "Pro&minent";
        public string RebalanceMenuText { get; set; } = "&Rebalance";
        public string MovePreviousMenuText { get; set; } = "Move to &Previous Tab Group";
        public string MoveNextMenuText { get; set; } = "Move to &Next Tab Group";
        public string NewVerticalMenuText { get; set; } = "New &Vertical Tab Group";
        public string NewHorizontalMenuText { get; set; } = "New &Horizontal Tab Group";

        public event TabControlCreatedHandler TabControlCreated;
        public event TabControlRemovedHandler TabControlRemoved;
        public event PageCloseRequestHandler PageCloseRequest;
        public event PageContextMenuHandler PageContextMenu;
        public event GlobalSavingHandler GlobalSaving;
        public event GlobalLoadingHandler GlobalLoading;
        public event PageSavingHandler PageSaving;
        public event PageLoadingHandler PageLoading;

        public DisplayTabModes DisplayTabMode
        {
            get { return _displayTabMode; }
            set { _displayTabMode = value; foreach (TabGroupLeaf l in Leaves()) ApplyTabMode(l.TabControl); }
        }

        public TabGroupLeaf ActiveLeaf
        {
            get { return _active; }
            set { _active = value; if (value != null && value.TabControl.CanFocus) value.TabControl.Focus(); }
        }

        public TabGroupLeaf ProminentLeaf
        {
            get { return _prominent; }
            set { _prominent = value; PerformLayout(); }
        }

        public void BeginInit() { }
        public void EndInit() { if (AtLeastOneLeaf && FirstLeaf() == null) RootSequence.AddNewLeaf(); }

        // ---- leaves -------------------------------------------------------------------------------------------

        private IEnumerable<TabGroupLeaf> Leaves() { return Leaves(RootSequence); }

        private static IEnumerable<TabGroupLeaf> Leaves(TabGroupSequence seq)
        {
            foreach (TabGroupBase c in seq.Children)
                if (c is TabGroupLeaf l) yield return l;
                else foreach (TabGroupLeaf x in Leaves((TabGroupSequence)c)) yield return x;
        }

        public TabGroupLeaf FirstLeaf() { return Leaves().FirstOrDefault(); }

        public TabGroupLeaf NextLeaf(TabGroupLeaf current)
        {
            List<TabGroupLeaf> all = Leaves().ToList();
            int i = all.IndexOf(current);
            return i >= 0 && i + 1 < all.Count ? all[i + 1] : null;
        }

        public TabGroupLeaf PreviousLeaf(TabGroupLeaf current)
        {
            List<TabGroupLeaf> all = Leaves().ToList();
            int i = all.IndexOf(current);
            return i > 0 ? all[i - 1] : null;
        }

        internal void LeafCreated(TabGroupLeaf leaf)
        {
            TabControl tc = leaf.TabControl;
            _leaves[tc] = leaf;
            tc.Style = Style;
            // Only Enter, MouseDown and ControlAdded or ControlRemoved are hooked on each new tab
            // control. PageDragStart is not hooked, so pages cannot be dragged from one leaf to
            // another as they can in the library. Pages move only through the context menu.
            tc.Enter += (s, e) => _active = leaf;
            tc.MouseDown += (s, e) => { _active = leaf; if (e.Button == MouseButtons.Right) ShowPageMenu(leaf, e.Location); };
            tc.ControlAdded += (s, e) => ApplyTabMode(tc);
            tc.ControlRemoved += (s, e) => ApplyTabMode(tc);
            Controls.Add(tc);
            ApplyTabMode(tc);
            if (_active == null) _active = leaf;
            TabControlCreated?.Invoke(this, tc);
        }

        internal void LeafRemoved(TabGroupLeaf leaf)
        {
            TabControl tc = leaf.TabControl;
            _leaves.Remove(tc);
            if (_active == leaf) _active = null;
            if (_prominent == leaf) _prominent = null;
            TabControlRemoved?.Invoke(this, tc);
            Controls.Remove(tc);
            tc.Dispose();
            if (_active == null) _active = FirstLeaf();
        }

        private void ApplyTabMode(TabControl tc)
        {
            bool hidden = _displayTabMode == DisplayTabModes.HideAll || _displayTabMode == DisplayTabModes.InLineExternalButtons
                || (_displayTabMode == DisplayTabModes.ShowOnlyMultipleTabs && tc.TabPages.Count < 2);
            tc.HideTabsMode = hidden ? HideTabsModes.HideAlways : HideTabsModes.ShowAlways;
            tc.PositionTop = _displayTabMode != DisplayTabModes.TabsOnBottom;
        }

        /// <summary>Removes a leaf's page; an emptied leaf goes too unless it is the last one that must stay.</summary>
        private void RemovePage(TabGroupLeaf leaf, TabPage page)
        {
            if (leaf.TabPages.Contains(page)) leaf.TabPages.Remove(page);
            if (leaf.TabPages.Count == 0 && leaf.Parent != null && !(AtLeastOneLeaf && Leaves().Count() == 1)) RemoveGroup(leaf);
        }

        private void RemoveGroup(TabGroupBase g)
        {
            TabGroupSequence parent = g.Parent;
            parent.Remove(g);
            if (parent.Count == 0 && parent.Parent != null) RemoveGroup(parent);
        }

        private void MovePage(TabGroupLeaf from, TabPage page, TabGroupLeaf to)
        {
            if (to == null || page == null) return;
            from.TabPages.Remove(page);
            to.TabPages.Add(page);
            to.TabControl.SelectedTab = page;
            RemovePage(from, page);
            ActiveLeaf = to;
        }

        private void NewGroup(TabGroupLeaf from, TabPage page, Orientation direction)
        {
            TabGroupSequence seq = from.Parent;
            int index = seq.Children.IndexOf(from);
            if (seq.Direction != direction)
            {
                TabGroupSequence inner = seq.InsertNewSequence(index, direction);
                inner.Space = from.Space;
                seq.Children.Remove(from);
                inner.Children.Add(from);
                from.Parent = inner;
                seq = inner;
                index = 0;
            }
            MovePage(from, page, seq.InsertNewLeaf(index + 1));
        }

        private void ShowPageMenu(TabGroupLeaf leaf, Point at)
        {
            TabPage page = leaf.TabControl.SelectedTab;
            if (page == null) return;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem(CloseMenuText, null, (s, e) => ClosePage(leaf, page), Keys.Control | Keys.Shift | Keys.C));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem(ProminentMenuText, null, (s, e) => ProminentLeaf = _prominent == leaf ? null : leaf, Keys.Control | Keys.Shift | Keys.T) { Checked = _prominent == leaf });
            menu.Items.Add(new ToolStripMenuItem(RebalanceMenuText, null, (s, e) => { RebalanceAll(RootSequence); PerformLayout(); }));
            if (!LayoutLock)
            {
                menu.Items.Add(new ToolStripSeparator());
                TabGroupLeaf prev = PreviousLeaf(leaf), next = NextLeaf(leaf);
                if (prev != null) menu.Items.Add(new ToolStripMenuItem(MovePreviousMenuText, null, (s, e) => MovePage(leaf, page, prev)));
                if (next != null) menu.Items.Add(new ToolStripMenuItem(MoveNextMenuText, null, (s, e) => MovePage(leaf, page, next)));
                if (leaf.TabPages.Count > 1)
                {
                    menu.Items.Add(new ToolStripMenuItem(NewVerticalMenuText, null, (s, e) => NewGroup(leaf, page, Orientation.Horizontal)));
                    menu.Items.Add(new ToolStripMenuItem(NewHorizontalMenuText, null, (s, e) => NewGroup(leaf, page, Orientation.Vertical)));
                }
            }
            TGContextMenuEventArgs args = new TGContextMenuEventArgs(leaf, page, menu);
            PageContextMenu?.Invoke(this, args);
            if (args.Cancel) { menu.Dispose(); return; }
            menu.Closed += (s, e) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(leaf.TabControl, at);
        }

        private void ClosePage(TabGroupLeaf leaf, TabPage page)
        {
            TGCloseRequestEventArgs args = new TGCloseRequestEventArgs(leaf, page);
            PageCloseRequest?.Invoke(this, args);
            if (!args.Cancel) RemovePage(leaf, page);
        }

        private static void RebalanceAll(TabGroupSequence seq)
        {
            seq.Rebalance(true);
            foreach (TabGroupBase c in seq.Children) if (c is TabGroupSequence s) RebalanceAll(s);
        }

        // ---- layout and resize bars ---------------------------------------------------------------------------

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_prominent != null && _prominent.Parent != null)
            {
                foreach (TabGroupLeaf l in Leaves()) l.TabControl.Visible = l == _prominent;
                _prominent.TabControl.Bounds = ClientRectangle;
                return;
            }
            Place(RootSequence, ClientRectangle);
        }

        private IEnumerable<Tuple<TabGroupBase, Rectangle>> Split(TabGroupSequence seq, Rectangle r)
        {
            bool h = seq.Direction == Orientation.Horizontal;
            int total = (h ? r.Width : r.Height) - Bar * Math.Max(0, seq.Count - 1), pos = h ? r.X : r.Y;
            for (int i = 0; i < seq.Count; i++)
            {
                int size = i == seq.Count - 1 ? (h ? r.Right : r.Bottom) - pos : (int)(total * seq[i].Space / 100m);
                yield return Tuple.Create(seq[i], h ? new Rectangle(pos, r.Y, size, r.Height) : new Rectangle(r.X, pos, r.Width, size));
                pos += size + Bar;
            }
        }

        private void Place(TabGroupSequence seq, Rectangle r)
        {
            foreach (Tuple<TabGroupBase, Rectangle> t in Split(seq, r))
                if (t.Item1 is TabGroupLeaf l) { l.TabControl.Visible = true; l.TabControl.Bounds = t.Item2; }
                else Place((TabGroupSequence)t.Item1, t.Item2);
        }

        /// <summary>Finds the resize bar under a point: the sequence and the index of the group before it.</summary>
        private bool BarAt(TabGroupSequence seq, Rectangle r, Point pt, out TabGroupSequence found, out int index, out Rectangle area)
        {
            int i = 0;
            found = null; index = -1; area = r;
            foreach (Tuple<TabGroupBase, Rectangle> t in Split(seq, r))
            {
                Rectangle c = t.Item2;
                if (c.Contains(pt)) return t.Item1 is TabGroupSequence s && BarAt(s, c, pt, out found, out index, out area);
                bool h = seq.Direction == Orientation.Horizontal;
                Rectangle bar = h ? new Rectangle(c.Right, r.Y, Bar, r.Height) : new Rectangle(r.X, c.Bottom, r.Width, Bar);
                if (i < seq.Count - 1 && bar.Contains(pt)) { found = seq; index = i; area = r; return true; }
                i++;
            }
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Rectangle area;
            if (!ResizeBarLock && e.Button == MouseButtons.Left && _prominent == null)
                BarAt(RootSequence, ClientRectangle, e.Location, out _dragSeq, out _dragIndex, out area);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragSeq == null)
            {
                TabGroupSequence seq = null;
                int index;
                Rectangle area;
                bool over = !ResizeBarLock && BarAt(RootSequence, ClientRectangle, e.Location, out seq, out index, out area);
                Cursor = over ? (seq.Direction == Orientation.Horizontal ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
                return;
            }
            // move the bar: the two groups beside it share their space anew
            Rectangle r = FindArea(RootSequence, ClientRectangle, _dragSeq);
            bool h = _dragSeq.Direction == Orientation.Horizontal;
            decimal length = Math.Max(1, h ? r.Width : r.Height);
            decimal before = 0;
            for (int i = 0; i < _dragIndex; i++) before += _dragSeq[i].Space;
            decimal pair = _dragSeq[_dragIndex].Space + _dragSeq[_dragIndex + 1].Space;
            decimal at = ((h ? e.X - r.X : e.Y - r.Y) * 100m / length) - before;
            at = Math.Max(5, Math.Min(pair - 5, at));
            _dragSeq[_dragIndex].Space = at;
            _dragSeq[_dragIndex + 1].Space = pair - at;
            PerformLayout();
        }

        private Rectangle FindArea(TabGroupSequence seq, Rectangle r, TabGroupSequence target)
        {
            if (seq == target) return r;
            foreach (Tuple<TabGroupBase, Rectangle> t in Split(seq, r))
                if (t.Item1 is TabGroupSequence s)
                {
                    Rectangle f = FindArea(s, t.Item2, target);
                    if (!f.IsEmpty) return f;
                }
            return Rectangle.Empty;
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _dragSeq = null; }

        // ---- XML layout ---------------------------------------------------------------------------------------

        public void SaveConfigToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("TabbedGroups");
            xmlOut.WriteAttributeString("FormatVersion", "1");
            xmlOut.WriteStartElement("CustomGlobalData");
            GlobalSaving?.Invoke(this, xmlOut);
            xmlOut.WriteEndElement();
            SaveSequence(xmlOut, RootSequence);
            xmlOut.WriteEndElement();
        }

        private void SaveSequence(XmlTextWriter w, TabGroupSequence seq)
        {
            w.WriteStartElement("Sequence");
            w.WriteAttributeString("Direction", seq.Direction.ToString());
            w.WriteAttributeString("Space", XmlConvert.ToString(seq.Space));
            foreach (TabGroupBase c in seq.Children)
            {
                if (c is TabGroupSequence s) { SaveSequence(w, s); continue; }
                TabGroupLeaf leaf = (TabGroupLeaf)c;
                w.WriteStartElement("Leaf");
                w.WriteAttributeString("Space", XmlConvert.ToString(leaf.Space));
                w.WriteAttributeString("Active", leaf == _active ? "1" : "0");
                foreach (TabPage page in leaf.TabPages)
                {
                    w.WriteStartElement("Page");
                    w.WriteAttributeString("Title", page.Title ?? "");
                    w.WriteAttributeString("ImageIndex", XmlConvert.ToString(page.ImageIndex));
                    w.WriteAttributeString("Selected", page.Selected ? "1" : "0");
                    w.WriteStartElement("CustomPageData");
                    PageSaving?.Invoke(this, new TGPageSavingEventArgs(page, w));
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        public void LoadConfigFromXml(XmlReader xmlIn)
        {
            xmlIn.MoveToContent();
            if (xmlIn.LocalName != "TabbedGroups" && !xmlIn.ReadToFollowing("TabbedGroups")) return;
            XElement root = XElement.Load(xmlIn.ReadSubtree());
            RootSequence.Clear();
            _active = null;
            _prominent = null;
            XElement global = root.Element("CustomGlobalData");
            if (global != null) GlobalLoading?.Invoke(this, Reader(global));
            XElement seq = root.Element("Sequence");
            if (seq != null) LoadSequence(seq, RootSequence);
            if (AtLeastOneLeaf && FirstLeaf() == null) RootSequence.AddNewLeaf();
            PerformLayout();
            if (_active == null) _active = FirstLeaf();
        }

        private static XmlReader Reader(XElement e)
        {
            XmlReader r = e.CreateReader();
            r.MoveToContent();
            return r;
        }

        private void LoadSequence(XElement e, TabGroupSequence seq)
        {
            Orientation dir;
            if (Enum.TryParse((string)e.Attribute("Direction"), out dir)) seq.Direction = dir;
            List<Tuple<TabGroupBase, decimal>> spaces = new List<Tuple<TabGroupBase, decimal>>();
            foreach (XElement c in e.Elements())
            {
                decimal space = (decimal?)c.Attribute("Space") ?? 100m;
                if (c.Name == "Sequence")
                {
                    TabGroupSequence s = seq.InsertNewSequence(seq.Count, Orientation.Horizontal);
                    LoadSequence(c, s);
                    spaces.Add(Tuple.Create<TabGroupBase, decimal>(s, space));
                }
                else if (c.Name == "Leaf")
                {
                    TabGroupLeaf leaf = seq.AddNewLeaf();
                    spaces.Add(Tuple.Create<TabGroupBase, decimal>(leaf, space));
                    TabPage selected = null;
                    foreach (XElement p in c.Elements("Page"))
                    {
                        TabPage page = new TabPage((string)p.Attribute("Title") ?? "");
                        page.ImageIndex = (int?)p.Attribute("ImageIndex") ?? -1;
                        leaf.TabPages.Add(page);
                        if ((string)p.Attribute("Selected") == "1") selected = page;
                        XElement data = p.Element("CustomPageData");
                        if (data != null) PageLoading?.Invoke(this, new TGPageLoadingEventArgs(page, Reader(data)));
                    }
                    if (selected != null) leaf.TabControl.SelectedTab = selected;
                    if ((string)c.Attribute("Active") == "1") _active = leaf;
                }
            }
            foreach (Tuple<TabGroupBase, decimal> t in spaces) t.Item1.Space = t.Item2;
            seq.Rebalance(false);
        }
    }
}
