// Stand-in for the Crownwood.DotNetMagic TreeControl: a drawn tree with images, check boxes, single or
// multiple selection, label editing, node dragging and context menus. Own code written from the callers in this tree.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>Extra space between the tree's border and its rows.</summary>
    public class BorderIndentEdges
    {
        public int Left { get; set; } = 1;
        public int Top { get; set; } = 1;
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    public class TreeControl : Control
    {
        public delegate void PreProcessDialogKeyHandler(Keys basicKey, bool shiftKey, bool controlKey, ref bool handled);

        private const int BoxSize = 9, CheckSize = 13;
        private readonly List<Node> _rows = new List<Node>();
        private readonly List<Node> _selected = new List<Node>();
        private readonly Dictionary<Node, int> _levels = new Dictionary<Node, int>();
        private bool _layoutDirty = true;
        private int _maxWidth;
        private Node _focus, _anchor, _hot, _dragNode, _hoverNode;
        private Point _dragStart;
        private DateTime _hoverSince;
        private TextBox _editBox;
        private Node _editNode;
        private ImageList _imageList;
        private TreeBorderStyle _borderStyle = TreeBorderStyle.Fixed3D;
        private readonly HScrollBar _hScroll = new HScrollBar { Visible = false, Dock = DockStyle.Bottom };

        public TreeControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Nodes = new NodeCollection(this);
            BackColor = SystemColors.Window;
            VScroll = new VScrollBar { Visible = false, Dock = DockStyle.Right };
            VScroll.ValueChanged += (s, e) => Invalidate();
            _hScroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(VScroll);
            Controls.Add(_hScroll);
            Padding = new Padding(2);
        }

        public NodeCollection Nodes { get; }
        public VScrollBar VScroll { get; }

        // look
        public TreeBorderStyle BorderStyle { get { return _borderStyle; } set { _borderStyle = value; Padding = new Padding(value == TreeBorderStyle.None ? 0 : value == TreeBorderStyle.FixedSingle ? 1 : 2); Invalidate(); } }
        public BorderIndentEdges BorderIndent { get; } = new BorderIndentEdges();
        public LineBoxVisibility LineVisibility { get { return _lineVis; } set { _lineVis = value; Invalidate(); } }
        private LineBoxVisibility _lineVis;
        public LineBoxVisibility BoxVisibility { get { return _boxVis; } set { _boxVis = value; Invalidate(); } }
        private LineBoxVisibility _boxVis;
        public Indicators Indicators { get; set; } = Indicators.TreeLines | Indicators.ExpandedState;
        public int Indent { get; set; } = 19;
        public int ColumnWidth { get; set; }
        public bool ExtendToRight { get { return _extend; } set { _extend = value; Invalidate(); } }
        private bool _extend;
        public ImageList ImageList { get { return _imageList; } set { _imageList = value; NodesChanged(); } }
        public int ImageIndex { get; set; } = -1;
        public int SelectedImageIndex { get; set; } = -1;
        public DefaultNodeVC NodeVC { get { return _nodeVC; } set { _nodeVC = value; value?.Initialize(this); Invalidate(); } }
        private DefaultNodeVC _nodeVC;
        public Color SelectedBackColor { get; set; } = SystemColors.Highlight;
        public Color SelectedForeColor { get; set; } = SystemColors.HighlightText;
        public Color SelectedNoFocusBackColor { get; set; } = SystemColors.Control;
        public Color HotBackColor { get; set; } = Color.Empty;
        public Color HotForeColor { get; set; } = Color.Empty;
        public bool HotTrack { get; set; }
        public bool Tooltips { get; set; }
        public bool Infotips { get; set; }
        public string PathSeparator { get; set; } = "\\";
        /// <summary>Nodes drawn without the connecting lines; kept for the callers that clear it.</summary>
        public NodeCollection HideLineNodes { get; set; }

        // behaviour
        public SelectMode SelectMode { get; set; } = SelectMode.Single;
        public bool SelectSameLevel { get; set; }
        public bool SelectOnGotFocus { get; set; }
        public CheckStates CheckStates { get { return _checkStates; } set { _checkStates = value; NodesChanged(); } }
        private CheckStates _checkStates;
        public ClickExpandAction ClickExpand { get; set; } = ClickExpandAction.None;
        public ClickExpandAction DoubleClickExpand { get; set; } = ClickExpandAction.Toggle;
        public bool AutoCollapse { get; set; }
        public bool LabelEdit { get; set; }
        public bool AutoEdit { get; set; }
        public bool GroupAutoEdit { get; set; }
        public bool ExpandOnDragHover { get; set; } = true;
        public bool Locked { get; set; }
        public ContextMenuStrip ContextMenuNode { get; set; }
        public ContextMenuStrip ContextMenuSpace { get; set; }

        public event NodeEventHandler AfterSelect, AfterDeselect, AfterExpand, AfterCollapse, AfterCheck;
        public event CancelNodeEventHandler BeforeSelect, BeforeExpand, BeforeCheck, ShowContextMenuNode;
        /// <summary>Raised before the empty-space context menu shows; a handler may fill ContextMenuSpace or cancel it.</summary>
        public event CancelEventHandler ShowContextMenuSpace;
        public event EventHandler AfterSelectionChanged;
        public event LabelEditEventHandler BeforeLabelEdit, AfterLabelEdit;
        public event StartDragEventHandler NodeDrag;
        public event NodeDragDropEventHandler NodeDragOver, NodeDragDrop;
        public event DragEventHandler ClientDragDrop;
        public event PreProcessDialogKeyHandler PreProcessDialogKey;

        // ---- nodes --------------------------------------------------------------------------------------------

        public IEnumerable<Node> EnumerateNodes() { return Enumerate(Nodes); }

        private static IEnumerable<Node> Enumerate(NodeCollection nodes)
        {
            foreach (Node n in nodes)
            {
                yield return n;
                foreach (Node c in Enumerate(n.Nodes)) yield return c;
            }
        }

        public Node GetFirstNode() { return Nodes.Count > 0 ? Nodes[0] : null; }

        public Node GetNodeFromKey(object key)
        {
            if (key == null) return null;
            foreach (Node n in EnumerateNodes()) if (Equals(n.Key, key)) return n;
            return null;
        }

        /// <summary>Expands the top level nodes.</summary>
        public void Expand() { foreach (Node n in new List<Node>(Nodes)) n.Expand(); }

        internal Node DisplayedNeighbour(Node node, int step)
        {
            EnsureLayout();
            int i = _rows.IndexOf(node);
            return i < 0 || i + step < 0 || i + step >= _rows.Count ? null : _rows[i + step];
        }

        public void ExpandAll() { foreach (Node n in new List<Node>(Nodes)) n.ExpandAll(); }
        public void CollapseAll() { foreach (Node n in new List<Node>(Nodes)) n.CollapseAll(); }

        /// <summary>The node shown in the top row (the first row scrolled into view), or null when the tree is empty.</summary>
        public Node GetFirstDisplayedNode()
        {
            EnsureLayout();
            int top = VScroll.Visible ? VScroll.Value : 0;
            return top < _rows.Count ? _rows[top] : null;
        }

        /// <summary>Expands the parents of a node and scrolls it into view.</summary>
        public void EnsureDisplayed(Node node)
        {
            if (node == null || node.TreeControl != this) return;
            for (Node p = node.Parent; p != null; p = p.Parent) p.Expand();
            EnsureLayout();
            int row = _rows.IndexOf(node);
            if (row < 0) return;
            int top = VScroll.Visible ? VScroll.Value : 0, count = VisibleRowCount;
            if (row < top) SetTop(row);
            else if (row >= top + count) SetTop(row - count + 1);
        }

        internal void NodesChanged() { _layoutDirty = true; Invalidate(); }

        internal void NodeRemoving(Node node)
        {
            foreach (Node n in Enumerate(node.Nodes)) Forget(n);
            Forget(node);
        }

        private void Forget(Node n)
        {
            _selected.Remove(n);
            if (_focus == n) _focus = null;
            if (_anchor == n) _anchor = null;
            if (_hot == n) _hot = null;
            if (_dragNode == n) _dragNode = null;
            if (_editNode == n) EndEdit(true);
        }

        internal bool RaiseBeforeExpand(Node n)
        {
            CancelNodeEventArgs e = new CancelNodeEventArgs(n);
            BeforeExpand?.Invoke(this, e);
            return !e.Cancel;
        }

        internal bool RaiseBeforeCollapse(Node n) { return true; }
        internal void RaiseAfterExpand(Node n) { AfterExpand?.Invoke(this, new NodeEventArgs(n)); }
        internal void RaiseAfterCollapse(Node n) { AfterCollapse?.Invoke(this, new NodeEventArgs(n)); }

        // ---- selection ----------------------------------------------------------------------------------------

        private bool IsMulti { get { return SelectMode >= SelectMode.Multiple; } }
        private bool SameLevelOnly { get { return SelectSameLevel || SelectMode == SelectMode.MultiSameLevel; } }

        public Node SelectedNode
        {
            get { return _selected.Count > 0 ? _selected[_selected.Count - 1] : null; }
            set { SetSelection(value, false); }
        }

        public SelectedNodeCollection SelectedNodes { get { return new SelectedNodeCollection(_selected.ToArray()); } }
        public int SelectedCount { get { return _selected.Count; } }

        /// <summary>The selected nodes in the order they are shown in the tree.</summary>
        public List<Node> SortedSelectedNodes
        {
            get
            {
                List<Node> list = new List<Node>();
                foreach (Node n in EnumerateNodes()) if (_selected.Contains(n)) list.Add(n);
                return list;
            }
        }

        public Node FocusNode
        {
            get { return _focus; }
            set { _focus = value; Invalidate(); }
        }

        internal bool IsNodeSelected(Node n) { return _selected.Contains(n); }

        /// <summary>Selects a node: replaces the selection, or adds to it when several nodes may be selected.</summary>
        public void SelectNode(Node node) { SetSelection(node, IsMulti); }

        internal void DeselectNode(Node node)
        {
            if (Deselect(node)) SelectionChanged();
        }

        public void ClearSelection() { SetSelection(null, false); }
        public void DeselectAll() { SetSelection(null, false); }

        public virtual void OnAfterSelect(Node node) { AfterSelect?.Invoke(this, new NodeEventArgs(node)); }

        private bool Select(Node n)
        {
            if (n == null || _selected.Contains(n) || n.TreeControl != this) return false;
            CancelNodeEventArgs e = new CancelNodeEventArgs(n);
            BeforeSelect?.Invoke(this, e);
            if (e.Cancel) return false;
            _selected.Add(n);
            OnAfterSelect(n);
            return true;
        }

        private bool Deselect(Node n)
        {
            if (!_selected.Remove(n)) return false;
            AfterDeselect?.Invoke(this, new NodeEventArgs(n));
            return true;
        }

        private void SetSelection(Node node, bool add)
        {
            bool changed = false;
            if (!add)
                foreach (Node n in _selected.ToArray())
                    if (n != node) changed |= Deselect(n);
            if (node != null)
            {
                changed |= Select(node);
                _focus = _anchor = node;
            }
            if (changed) SelectionChanged();
            else Invalidate();
        }

        private void SelectionChanged()
        {
            Invalidate();
            AfterSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Selection by mouse or keyboard, following SelectMode and the Ctrl and Shift keys.</summary>
        private void UserSelect(Node node, bool ctrl, bool shift)
        {
            if (node == null || !node.Selectable) return;
            if ((SelectMode == SelectMode.Leaf || SelectMode == SelectMode.LeafNodes) && node.Nodes.Count > 0) { _focus = node; Invalidate(); return; }
            if (!IsMulti || (!ctrl && !shift)) { SetSelection(node, false); return; }
            if (SameLevelOnly && _selected.Count > 0 && Level(_selected[0]) != Level(node)) return;
            if (shift && _anchor != null && _rows.Contains(_anchor))
            {
                int a = _rows.IndexOf(_anchor), b = _rows.IndexOf(node);
                bool changed = false;
                if (!ctrl)
                    foreach (Node n in _selected.ToArray())
                    {
                        int i = _rows.IndexOf(n);
                        if (i < Math.Min(a, b) || i > Math.Max(a, b)) changed |= Deselect(n);
                    }
                for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++)
                    if (_rows[i].Selectable && (!SameLevelOnly || Level(_rows[i]) == Level(_anchor))) changed |= Select(_rows[i]);
                _focus = node;
                if (changed) SelectionChanged(); else Invalidate();
                return;
            }
            if (_selected.Contains(node)) { if (Deselect(node)) SelectionChanged(); _focus = _anchor = node; }
            else SetSelection(node, true);
        }

        private int Level(Node n) { int l; return _levels.TryGetValue(n, out l) ? l : n.Level; }

        // ---- layout -------------------------------------------------------------------------------------------

        private int RowHeight
        {
            get
            {
                int h = Font.Height + 3;
                if (_imageList != null) h = Math.Max(h, _imageList.ImageSize.Height + 2);
                return Math.Max(h, 16);
            }
        }

        private Rectangle Area
        {
            get
            {
                Rectangle r = DisplayRectangle;
                if (VScroll.Visible) r.Width -= VScroll.Width;
                if (_hScroll.Visible) r.Height -= _hScroll.Height;
                r.X += BorderIndent.Left; r.Y += BorderIndent.Top;
                r.Width -= BorderIndent.Left + BorderIndent.Right; r.Height -= BorderIndent.Top + BorderIndent.Bottom;
                return r;
            }
        }

        private int VisibleRowCount { get { return Math.Max(1, Area.Height / RowHeight); } }

        private void EnsureLayout()
        {
            if (!_layoutDirty) return;
            _layoutDirty = false;
            _rows.Clear();
            _levels.Clear();
            AddRows(Nodes, 0);
            _maxWidth = 0;
            for (int i = 0; i < _rows.Count; i++)
                _maxWidth = Math.Max(_maxWidth, TextRect(_rows[i], i, 0).Right + _hScroll.Value);
            UpdateScrollBars();
        }

        private void AddRows(NodeCollection nodes, int level)
        {
            foreach (Node n in nodes)
            {
                if (!n.Visible) continue;
                _rows.Add(n);
                _levels[n] = level;
                if (n.Expanded) AddRows(n.Nodes, level + 1);
            }
        }

        private void UpdateScrollBars()
        {
            Rectangle d = DisplayRectangle;
            int rh = RowHeight;
            bool v = _rows.Count * rh > d.Height - BorderIndent.Top;
            int width = d.Width - (v ? VScroll.Width : 0);
            bool h = _maxWidth > width;
            if (h && !v) v = _rows.Count * rh > d.Height - BorderIndent.Top - _hScroll.Height;
            VScroll.Visible = v;
            _hScroll.Visible = h;
            int count = VisibleRowCount;
            VScroll.Maximum = Math.Max(0, _rows.Count - 1);
            VScroll.LargeChange = count;
            if (VScroll.Value > Math.Max(0, _rows.Count - count)) VScroll.Value = Math.Max(0, _rows.Count - count);
            if (!v) VScroll.Value = 0;
            _hScroll.Maximum = Math.Max(0, _maxWidth);
            _hScroll.LargeChange = Math.Max(1, width);
            if (!h) _hScroll.Value = 0;
        }

        private void SetTop(int row)
        {
            if (!VScroll.Visible) return;
            VScroll.Value = Math.Max(0, Math.Min(row, Math.Max(0, _rows.Count - VisibleRowCount)));
        }

        private bool ShowsCheck(Node n)
        {
            switch (n.CheckStates)
            {
                case NodeCheckStates.None:
                case NodeCheckStates.NoBox: return false;
                case NodeCheckStates.Inherit: return _checkStates != CheckStates.None && _checkStates != CheckStates.NotVisible;
                default: return true;
            }
        }

        private Image NodeImage(Node n, out int index)
        {
            bool sel = _selected.Contains(n);
            index = -1;
            if (sel && n.SelectedImage != null) return n.SelectedImage;
            if (n.Image != null) return n.Image;
            index = sel && n.SelectedImageIndex >= 0 ? n.SelectedImageIndex : n.ImageIndex >= 0 ? n.ImageIndex
                : sel && SelectedImageIndex >= 0 ? SelectedImageIndex : ImageIndex;
            return _imageList != null && index >= 0 && index < _imageList.Images.Count ? _imageList.Images[index] : null;
        }

        /// <summary>Left edge of the row's expand box, check box, image and text.</summary>
        private void RowParts(Node n, out int box, out int check, out int image, out int text)
        {
            Rectangle a = Area;
            box = a.X - _hScroll.Value + Level(n) * Indent;
            check = box + Indent;
            image = check + (ShowsCheck(n) ? CheckSize + 3 : 0);
            int ix;
            Image img = NodeImage(n, out ix);
            int iw = img != null ? (n.Image != null || n.SelectedImage != null ? img.Width : _imageList.ImageSize.Width) + 3 : 0;
            text = image + iw;
        }

        private Rectangle TextRect(Node n, int row, int top)
        {
            int box, check, image, text;
            RowParts(n, out box, out check, out image, out text);
            int w = TextRenderer.MeasureText(n.Text, n.NodeFont ?? Font, Size.Empty, TextFormatFlags.NoPrefix).Width + 4;
            return new Rectangle(text, Area.Y + (row - top) * RowHeight, w, RowHeight);
        }

        internal Rectangle GetNodeBounds(Node node)
        {
            EnsureLayout();
            int row = _rows.IndexOf(node);
            if (row < 0) return Rectangle.Empty;
            return TextRect(node, row, VScroll.Visible ? VScroll.Value : 0);
        }

        public Node GetNodeAt(Point pt) { return GetNodeAt(pt.X, pt.Y); }

        /// <summary>The node on the row at this client y, wherever x is.</summary>
        public Node GetNodeAt(int y) { return GetNodeAt(DisplayRectangle.X, y); }

        public Node GetNodeAt(int x, int y)
        {
            EnsureLayout();
            Rectangle a = Area;
            if (y < a.Y || x < DisplayRectangle.X || x >= a.Right + BorderIndent.Right) return null;
            int row = (y - a.Y) / RowHeight + (VScroll.Visible ? VScroll.Value : 0);
            return row >= 0 && row < _rows.Count ? _rows[row] : null;
        }

        // ---- painting -----------------------------------------------------------------------------------------

        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureLayout();
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Rectangle a = Area;
            int rh = RowHeight, top = VScroll.Visible ? VScroll.Value : 0;
            g.SetClip(Rectangle.Intersect(DisplayRectangle, new Rectangle(DisplayRectangle.X, DisplayRectangle.Y,
                DisplayRectangle.Width - (VScroll.Visible ? VScroll.Width : 0), DisplayRectangle.Height - (_hScroll.Visible ? _hScroll.Height : 0))));
            using (Pen line = new Pen(SystemColors.GrayText) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                for (int row = top; row < _rows.Count && (row - top) * rh < a.Height; row++)
                    PaintRow(g, _rows[row], row, top, line);
            g.ResetClip();
            Rectangle c = ClientRectangle;
            if (_borderStyle == TreeBorderStyle.FixedSingle) ControlPaint.DrawBorder(g, c, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            else if (_borderStyle != TreeBorderStyle.None) ControlPaint.DrawBorder3D(g, c, Border3DStyle.Sunken);
            base.OnPaint(e);
        }

        private void PaintRow(Graphics g, Node n, int row, int top, Pen line)
        {
            int box, check, image, text;
            RowParts(n, out box, out check, out image, out text);
            int rh = RowHeight, y = Area.Y + (row - top) * rh, mid = y + rh / 2;
            bool hasChildren = n.Nodes.Count > 0;
            if (_lineVis != LineBoxVisibility.Nowhere && (Indicators & Indicators.TreeLines) != 0)
            {
                int cx = box + Indent / 2;
                g.DrawLine(line, cx, mid, box + Indent - 2, mid);
                g.DrawLine(line, cx, y, cx, n.NextSiblingNode != null ? y + rh : mid);
                for (Node p = n.Parent; p != null; p = p.Parent)
                {
                    cx -= Indent;
                    if (p.NextSiblingNode != null) g.DrawLine(line, cx, y, cx, y + rh);
                }
            }
            if (hasChildren && _boxVis != LineBoxVisibility.Nowhere)
            {
                Rectangle b = new Rectangle(box + (Indent - BoxSize) / 2, mid - BoxSize / 2, BoxSize - 1, BoxSize - 1);
                g.FillRectangle(SystemBrushes.Window, b);
                g.DrawRectangle(SystemPens.ControlDark, b);
                g.DrawLine(SystemPens.WindowText, b.X + 2, mid, b.Right - 2, mid);
                if (!n.Expanded) g.DrawLine(SystemPens.WindowText, b.X + b.Width / 2, b.Y + 2, b.X + b.Width / 2, b.Bottom - 2);
            }
            if (ShowsCheck(n))
            {
                Rectangle cb = new Rectangle(check, mid - CheckSize / 2, CheckSize, CheckSize);
                if (_checkStates == CheckStates.Radio) ControlPaint.DrawRadioButton(g, cb, n.Checked ? ButtonState.Checked : ButtonState.Normal);
                else if (n.CheckState == CheckState.Mixed || n.CheckState == CheckState.Indeterminate) ControlPaint.DrawMixedCheckBox(g, cb, ButtonState.Checked);
                else ControlPaint.DrawCheckBox(g, cb, n.Checked ? ButtonState.Checked : ButtonState.Normal);
            }
            int ix;
            Image img = NodeImage(n, out ix);
            if (img != null)
            {
                Size s = n.Image != null || n.SelectedImage != null ? img.Size : _imageList.ImageSize;
                Rectangle ir = new Rectangle(image, mid - s.Height / 2, s.Width, s.Height);
                g.DrawImage(img, ir);
                if (n.OverlayImageIndex >= 0 && _imageList != null && n.OverlayImageIndex < _imageList.Images.Count)
                    g.DrawImage(_imageList.Images[n.OverlayImageIndex], ir);
            }
            Rectangle tr = TextRect(n, row, top);
            if (_extend) tr.Width = Math.Max(tr.Width, Area.Right - tr.X);
            bool sel = _selected.Contains(n), hot = HotTrack && n == _hot;
            Color back = sel ? (Focused ? SelectedBackColor : SelectedNoFocusBackColor) : hot && !HotBackColor.IsEmpty ? HotBackColor : n.BackColor;
            if (!back.IsEmpty) using (SolidBrush br = new SolidBrush(back)) g.FillRectangle(br, tr);
            if (_nodeVC != null) _nodeVC.DrawText(this, n, g, tr, 0);
            else
            {
                Color fore = sel && Focused ? SelectedForeColor : hot && !HotForeColor.IsEmpty ? HotForeColor : n.ForeColor.IsEmpty ? ForeColor : n.ForeColor;
                TextRenderer.DrawText(g, n.Text, n.NodeFont ?? Font, tr, fore, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            if (n == _focus && Focused) ControlPaint.DrawFocusRectangle(g, tr);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            _layoutDirty = true;
            base.OnLayout(levent);
        }

        protected override void OnFontChanged(EventArgs e) { NodesChanged(); base.OnFontChanged(e); }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (SelectOnGotFocus && _selected.Count == 0 && _focus != null) SetSelection(_focus, false);
            Invalidate();
        }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        // ---- mouse --------------------------------------------------------------------------------------------

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (VScroll.Visible) SetTop(VScroll.Value - e.Delta / 40);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_editBox != null) EndEdit(false);
            if (!Focused) Focus();
            Node n = GetNodeAt(e.X, e.Y);
            if (n == null) return;
            int box, check, image, text;
            RowParts(n, out box, out check, out image, out text);
            if (e.Button == MouseButtons.Left)
            {
                if (e.X >= box && e.X < box + Indent && n.Nodes.Count > 0) { ToggleByUser(n); return; }
                if (ShowsCheck(n) && e.X >= check && e.X < check + CheckSize) { ToggleCheck(n); return; }
                bool wasOnlySelected = _selected.Count == 1 && _selected[0] == n;
                UserSelect(n, (ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
                if (wasOnlySelected && AutoEdit && e.Clicks == 1) BeginEdit(n);
                else if (e.Clicks == 1) ClickAction(n, ClickExpand);
                _dragNode = n;
                _dragStart = e.Location;
            }
            else if (e.Button == MouseButtons.Right && !_selected.Contains(n))
                UserSelect(n, false, false);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Node n = GetNodeAt(e.X, e.Y);
            if (n != null && e.Button == MouseButtons.Left) ClickAction(n, DoubleClickExpand);
        }

        private void ClickAction(Node n, ClickExpandAction action)
        {
            if (action == ClickExpandAction.None || n.Nodes.Count == 0) return;
            if (action == ClickExpandAction.Toggle || action == ClickExpandAction.DoubleClick) ToggleByUser(n);
            else if (!n.Expanded) ToggleByUser(n);
        }

        private void ToggleByUser(Node n)
        {
            if (n.Expanded) { n.Collapse(); return; }
            if (AutoCollapse && n.ParentNodes != null)
                foreach (Node s in n.ParentNodes) if (s != n) s.Collapse();
            n.Expand();
        }

        private void ToggleCheck(Node n)
        {
            if (Locked) return;
            CancelNodeEventArgs c = new CancelNodeEventArgs(n);
            BeforeCheck?.Invoke(this, c);
            if (c.Cancel) return;
            n.Checked = !n.Checked;
            AfterCheck?.Invoke(this, new NodeEventArgs(n));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (HotTrack)
            {
                Node h = GetNodeAt(e.X, e.Y);
                if (h != _hot) { _hot = h; Invalidate(); }
            }
            if (_dragNode == null || e.Button != MouseButtons.Left || Locked || NodeDrag == null) return;
            Size ds = SystemInformation.DragSize;
            if (Math.Abs(e.X - _dragStart.X) < ds.Width && Math.Abs(e.Y - _dragStart.Y) < ds.Height) return;
            StartDragEventArgs args = new StartDragEventArgs(_dragNode);
            _dragNode = null;
            NodeDrag(this, args);
            if (!args.Cancel && args.Object != null) DoDragDrop(args.Object, args.Effect);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hot != null) { _hot = null; Invalidate(); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragNode = null;
            if (e.Button != MouseButtons.Right) return;
            Node n = GetNodeAt(e.X, e.Y);
            if (n != null)
            {
                CancelNodeEventArgs c = new CancelNodeEventArgs(n);
                ShowContextMenuNode?.Invoke(this, c);
                if (!c.Cancel) ContextMenuNode?.Show(this, e.Location);
            }
            else
            {
                CancelEventArgs c = new CancelEventArgs();
                ShowContextMenuSpace?.Invoke(this, c);
                if (!c.Cancel) ContextMenuSpace?.Show(this, e.Location);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            Node n = GetNodeAt(PointToClient(new Point(e.X, e.Y)));
            if (n == null) return;
            NodeDragOver?.Invoke(this, n, e);
            if (n != _hoverNode) { _hoverNode = n; _hoverSince = DateTime.Now; }
            else if (ExpandOnDragHover && !n.Expanded && n.Nodes.Count > 0 && (DateTime.Now - _hoverSince).TotalMilliseconds > 800) n.Expand();
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            _hoverNode = null;
            Node n = GetNodeAt(PointToClient(new Point(e.X, e.Y)));
            if (n != null) NodeDragDrop?.Invoke(this, n, e);
            else ClientDragDrop?.Invoke(this, e);
        }

        // ---- keyboard -----------------------------------------------------------------------------------------

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool handled = false;
            PreProcessDialogKey?.Invoke(e.KeyCode, e.Shift, e.Control, ref handled);
            if (handled) { e.Handled = true; return; }
            base.OnKeyDown(e);
            if (e.Handled) return;
            EnsureLayout();
            Node f = _focus ?? SelectedNode;
            int row = f == null ? -1 : _rows.IndexOf(f);
            Node target = null;
            switch (e.KeyCode)
            {
                case Keys.Up: target = row > 0 ? _rows[row - 1] : _rows.Count > 0 ? _rows[0] : null; break;
                case Keys.Down: target = row + 1 < _rows.Count ? _rows[row + 1] : null; break;
                case Keys.Home: target = _rows.Count > 0 ? _rows[0] : null; break;
                case Keys.End: target = _rows.Count > 0 ? _rows[_rows.Count - 1] : null; break;
                case Keys.Left:
                    if (f == null) break;
                    if (f.Expanded && f.Nodes.Count > 0) f.Collapse(); else target = f.Parent;
                    break;
                case Keys.Right:
                    if (f == null || f.Nodes.Count == 0) break;
                    if (!f.Expanded) ToggleByUser(f); else target = f.Nodes[0];
                    break;
                case Keys.Space:
                    if (f != null && ShowsCheck(f)) ToggleCheck(f);
                    else if (f != null) UserSelect(f, e.Control, false);
                    break;
                case Keys.F2:
                    if (f != null) BeginEdit(f);
                    break;
                default: return;
            }
            e.Handled = true;
            if (target == null) return;
            if (e.Control && IsMulti && !e.Shift) { _focus = target; Invalidate(); }
            else UserSelect(target, false, e.Shift);
            EnsureDisplayed(target);
        }

        // ---- label editing ------------------------------------------------------------------------------------

        internal void BeginEdit(Node node)
        {
            if (!LabelEdit || Locked || node == null) return;
            EndEdit(false);
            EnsureDisplayed(node);
            LabelEditEventArgs args = new LabelEditEventArgs(node, node.Text);
            BeforeLabelEdit?.Invoke(this, args);
            if (args.Cancel) return;
            Rectangle r = GetNodeBounds(node);
            _editNode = node;
            _editBox = new TextBox { Text = node.Text, Font = node.NodeFont ?? Font, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                Bounds = new Rectangle(r.X, r.Y, Math.Max(r.Width + 20, 80), r.Height) };
            _editBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { EndEdit(false); e.Handled = e.SuppressKeyPress = true; }
                else if (e.KeyCode == Keys.Escape) { EndEdit(true); e.Handled = e.SuppressKeyPress = true; }
            };
            _editBox.LostFocus += (s, e) => EndEdit(false);
            Controls.Add(_editBox);
            _editBox.Focus();
            _editBox.SelectAll();
        }

        private void EndEdit(bool cancel)
        {
            TextBox box = _editBox;
            Node node = _editNode;
            if (box == null) return;
            _editBox = null;
            _editNode = null;
            Controls.Remove(box);
            box.Dispose();
            if (!cancel && node != null)
            {
                LabelEditEventArgs args = new LabelEditEventArgs(node, box.Text);
                AfterLabelEdit?.Invoke(this, args);
                if (!args.Cancel) node.Text = args.Label;
            }
            Focus();
        }
    }
}
