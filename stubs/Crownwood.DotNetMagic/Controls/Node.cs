// Stand-in for the Crownwood.DotNetMagic tree nodes (Node, NodeCollection, event arguments, tree enums):
// own code written from the callers in this tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Collections;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// A node finds its tree through the chain of collections that own it: NodeCollection sets
    /// _owner on insert and clears it on removal, so a node outside any tree raises no events and
    /// asks for no redraw. Inserting a node that already sits in a collection first takes it out of
    /// that collection. Moving it forward within the same collection lowers the target index by
    /// one, so moving A in [A,B,C] to index 2 gives [B,A,C]. Text, image and font changes make the
    /// tree lay out again, while other property changes only repaint. Expand and Collapse let the
    /// tree's before-events cancel the change.
    /// </summary>
    public enum SelectMode
    {
        // one node at a time
        Single, SingleSelect, One, OneNode, Default, Control, FullRow, Always, AnyNode, OnEvent, OnMouseDown,
        RequireSelection, ClickAlways,
        // one node at a time, leaves only
        Leaf, LeafNodes,
        // several nodes (Ctrl toggles, Shift adds a range)
        Multiple, Many, Multi, MultiSelect, MultipleSelect, MultiExtended, MultiSimple, MultipleSeries, CheckBoxMouse,
        // several nodes of the same level
        MultiSameLevel
    }

    public enum ClickExpandAction { None, Expand, Toggle, SingleClick, DoubleClick, EntireItem, LabelClick, NodeSelected, SelectExpandNode }
    public enum TreeBorderStyle { None, FixedSingle, Fixed3D, Theme, GBar, OutlookGrouped }
    public enum CheckStates { None, NotVisible, Normal, CheckBox, Checkboxes, Standard, TwoStateCheck, ThreeStateCheck, ThreeCheckboxes, Radio }
    public enum NodeCheckStates { Inherit, None, NoBox, TwoStateCheck, ThreeState, Checked, UnChecked }
    public enum CheckState { Unchecked, Checked, Mixed, Indeterminate }
    public enum LineBoxVisibility { Everywhere, Nowhere }
    [Flags] public enum Indicators { None = 0, TreeLines = 1, ExpandedState = 2 }
    public enum Indicator { None, Bullet }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }

    public class CancelNodeEventArgs : CancelEventArgs
    {
        public CancelNodeEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }

    public class LabelEditEventArgs : CancelEventArgs
    {
        public LabelEditEventArgs(Node node, string label) { Node = node; Label = label; }
        public Node Node { get; }
        public string Label { get; set; }
    }

    public class StartDragEventArgs : CancelEventArgs
    {
        public StartDragEventArgs(Node node) { Node = node; Object = node; Effect = DragDropEffects.Copy | DragDropEffects.Move; }
        public Node Node { get; }
        /// <summary>What is handed to DoDragDrop; the node itself unless a handler puts something else.</summary>
        public object Object { get; set; }
        public DragDropEffects Effect { get; set; }
    }

    public delegate void NodeEventHandler(TreeControl tc, NodeEventArgs e);
    public delegate void CancelNodeEventHandler(TreeControl tc, CancelNodeEventArgs e);
    public delegate void LabelEditEventHandler(TreeControl tc, LabelEditEventArgs e);
    public delegate void StartDragEventHandler(TreeControl tc, StartDragEventArgs e);
    public delegate void NodeDragDropEventHandler(TreeControl tc, Node n, DragEventArgs e);

    /// <summary>A tree entry: text, images, check state and child nodes.</summary>
    public class Node
    {
        private string _text = "";
        private bool _expanded, _visible = true, _checked;
        private CheckState _checkState;
        private int _imageIndex = -1, _selectedImageIndex = -1;
        private Image _image, _selectedImage;
        private Color _foreColor = Color.Empty, _backColor = Color.Empty;
        private Font _nodeFont;
        internal NodeCollection _owner;

        public Node() { Nodes = new NodeCollection(this); }
        public Node(string text) : this() { _text = text ?? ""; }
        public Node(string text, int imageIndex) : this(text) { _imageIndex = imageIndex; }
        public Node(string text, int imageIndex, int selectedImageIndex) : this(text, imageIndex) { _selectedImageIndex = selectedImageIndex; }

        public NodeCollection Nodes { get; }
        public object Tag { get; set; }
        public object Key { get; set; }
        public bool Selectable { get; set; } = true;
        public NodeCheckStates CheckStates { get { return _checkStates; } set { _checkStates = value; Changed(); } }
        private NodeCheckStates _checkStates;
        public Indicator Indicator { get { return _indicator; } set { _indicator = value; Changed(); } }
        private Indicator _indicator;
        public int OverlayImageIndex { get { return _overlay; } set { _overlay = value; Changed(); } }
        private int _overlay = -1;

        public string Text { get { return _text; } set { _text = value ?? ""; Changed(true); } }
        public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; Changed(); } }
        public int SelectedImageIndex { get { return _selectedImageIndex; } set { _selectedImageIndex = value; Changed(); } }
        public Image Image { get { return _image; } set { _image = value; Changed(true); } }
        public Image SelectedImage { get { return _selectedImage; } set { _selectedImage = value; Changed(); } }
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Changed(); } }
        public Color BackColor { get { return _backColor; } set { _backColor = value; Changed(); } }
        public Font NodeFont { get { return _nodeFont; } set { _nodeFont = value; Changed(true); } }
        public void ResetForeColor() { ForeColor = Color.Empty; }
        public void ResetBackColor() { BackColor = Color.Empty; }

        public NodeCollection ParentNodes { get { return _owner; } }
        public Node Parent { get { return _owner?.ParentNode; } }
        public TreeControl TreeControl { get { return _owner?.Tree; } }
        public int Index { get { return _owner == null ? -1 : _owner.IndexOf(this); } }
        public Node NextNode { get { return Sibling(1); } }
        public Node PreviousNode { get { return Sibling(-1); } }
        public Node NextSiblingNode { get { return Sibling(1); } }
        public Node PreviousSiblingNode { get { return Sibling(-1); } }
        public Node LastNode { get { return Nodes.GetLastNode(); } }
        internal int Level { get { int l = 0; for (Node p = Parent; p != null; p = p.Parent) l++; return l; } }

        private Node Sibling(int step)
        {
            if (_owner == null) return null;
            int i = _owner.IndexOf(this) + step;
            return i >= 0 && i < _owner.Count ? _owner[i] : null;
        }

        public string FullPath
        {
            get
            {
                string sep = TreeControl?.PathSeparator ?? "\\";
                return Parent == null ? _text : Parent.FullPath + sep + _text;
            }
        }

        public int GetNodeCount() { return GetNodeCount(false); }
        public int GetNodeCount(bool includeSubTrees)
        {
            int n = Nodes.Count;
            if (includeSubTrees) foreach (Node c in Nodes) n += c.GetNodeCount(true);
            return n;
        }

        public bool Expanded { get { return _expanded; } set { if (value) Expand(); else Collapse(); } }
        public bool IsExpanded { get { return _expanded; } }

        public void Expand()
        {
            if (_expanded) return;
            TreeControl tc = TreeControl;
            if (tc != null && !tc.RaiseBeforeExpand(this)) return;
            _expanded = true;
            if (tc != null) { tc.NodesChanged(); tc.RaiseAfterExpand(this); }
        }

        public void Collapse()
        {
            if (!_expanded) return;
            TreeControl tc = TreeControl;
            if (tc != null && !tc.RaiseBeforeCollapse(this)) return;
            _expanded = false;
            if (tc != null) { tc.NodesChanged(); tc.RaiseAfterCollapse(this); }
        }

        public void ExpandAll() { Expand(); foreach (Node n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { foreach (Node n in Nodes) n.CollapseAll(); Collapse(); }

        public bool Visible { get { return _visible; } set { if (_visible != value) { _visible = value; TreeControl?.NodesChanged(); } } }
        public void Show() { Visible = true; }

        /// <summary>True when the node is shown: visible itself and under expanded, visible parents.</summary>
        public bool IsVisible
        {
            get
            {
                if (!_visible || TreeControl == null) return false;
                for (Node p = Parent; p != null; p = p.Parent) if (!p._visible || !p._expanded) return false;
                return true;
            }
        }

        /// <summary>The node shown in the row above this one.</summary>
        public Node PreviousDisplayedNode { get { return TreeControl?.DisplayedNeighbour(this, -1); } }
        public void Hide() { Visible = false; }

        public bool IsSelected { get { TreeControl tc = TreeControl; return tc != null && tc.IsNodeSelected(this); } }
        public void Select() { TreeControl?.SelectNode(this); }
        public void Deselect() { TreeControl?.DeselectNode(this); }

        public bool Checked
        {
            get { return _checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState == value) return;
                _checkState = value;
                _checked = value == CheckState.Checked;
                Changed();
            }
        }

        public Rectangle Bounds { get { TreeControl tc = TreeControl; return tc == null ? Rectangle.Empty : tc.GetNodeBounds(this); } }
        public void BeginEdit() { TreeControl?.BeginEdit(this); }
        public void Remove() { _owner?.Remove(this); }

        private void Changed(bool layout = false)
        {
            TreeControl tc = TreeControl;
            if (tc == null) return;
            if (layout) tc.NodesChanged(); else tc.Invalidate();
        }

        public override string ToString() { return _text; }
    }

    /// <summary>The child list of a node or the root list of a tree; keeps every node's parent link.</summary>
    public class NodeCollection : CollectionWithEvents<Node>
    {
        private readonly TreeControl _tree;

        public NodeCollection() { }
        internal NodeCollection(Node parent) { ParentNode = parent; }
        internal NodeCollection(TreeControl tree) { _tree = tree; }

        public Node ParentNode { get; }
        internal TreeControl Tree { get { return _tree ?? ParentNode?.TreeControl; } }

        /// <summary>Adds the node and hands it back (callers set its key on the result).</summary>
        public new Node Add(Node node) { base.Add(node); return node; }
        public void AddRange(IEnumerable<Node> nodes) { foreach (Node n in new List<Node>(nodes)) Add(n); }
        public Node GetLastNode() { return Count == 0 ? null : this[Count - 1]; }

        protected override int PrepareInsert(Node item, int index)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (item._owner == null) return index;
            if (item._owner == this && IndexOf(item) < index) index--;
            item._owner.Remove(item);
            return index;
        }

        protected override void Inserted(Node item)
        {
            item._owner = this;
            Tree?.NodesChanged();
        }

        protected override void Removing(Node item) { Tree?.NodeRemoving(item); }

        protected override void Removed(Node item, int index)
        {
            item._owner = null;
            Tree?.NodesChanged();
        }
    }

    /// <summary>The selected nodes of a tree, in the order they were selected.</summary>
    public class SelectedNodeCollection : ReadOnlyCollection<Node>
    {
        public SelectedNodeCollection(IList<Node> nodes) : base(nodes) { }
    }

    /// <summary>Draws the parts of a node; a tree uses one through TreeControl.NodeVC.</summary>
    public class DefaultNodeVC
    {
        public virtual void Initialize(TreeControl tree) { }

        public virtual void DrawText(TreeControl tree, Node node, Graphics graphics, Rectangle bounds, int offset)
        {
            bool sel = node.IsSelected;
            Color fore = sel ? tree.SelectedForeColor : (node.ForeColor.IsEmpty ? tree.ForeColor : node.ForeColor);
            Rectangle r = new Rectangle(bounds.X + offset, bounds.Y, Math.Max(0, bounds.Width - offset), bounds.Height);
            TextRenderer.DrawText(graphics, node.Text, node.NodeFont ?? tree.Font, r, fore,
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping);
        }
    }
}
