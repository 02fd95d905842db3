/*
 * Edits a gauge container in place through a dialog. A tree on the left lists the circular gauges,
 * linear gauges and numeric indicators with their scales, pointers and ranges, plus any inserted
 * preference nodes. The right side shows an editor for the selected item above a live,
 * aspect-fitted preview of the container. Selecting a tree node always runs the same chain:
 * refresh the add combo, move the preview highlight, swap the editor, then set the remove and
 * z-order buttons. New elements are styled in a hidden scratch container before moving into the
 * real one, and Apply saves preference controls and syncs the container's input values. The three
 * collection nodes stay the last three root nodes, because dynamic nodes are only ever inserted at
 * index 0.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Dundas.Gauges.WinControl;
using qualelia.View.Utility;
using qualelia.Client.View;
using System.Drawing;


namespace qualelia.Views.Gauges
{
    internal partial class GaugePropertiesForm : Form
    {
        /// <summary>
        /// Raised from btnApply_Click, and so from OK as well, after the input values are synced
        /// and while no element is highlighted.
        /// </summary>
        public event EventHandler Apply;

        /// <summary>
        /// Editor for the root collection nodes and the fallback case; created once in the
        /// constructor and handed the whole container.
        /// </summary>
        private PanelControl cPanel;
        /// <summary>
        /// These editors start null, are created on first use by UpdatePropertyControl and are then
        /// reused for every element of their kind.
        /// </summary>
        private GaugesControl cGauges;
        private ScalesControl cScales;
        private RangesControl cRanges;
        private PointersControl cPointers;
        private NumIndsControl cNumInds;

        /// <summary>
        /// Controls created here whose disposal is handled in Dispose; an entry is disposed there
        /// only if it has no parent at that moment.
        /// </summary>
        private List<Control> createdControls = new List<Control>();

        /// <summary>
        /// Style applied to the scratch container so newly added elements get default appearance;
        /// exposed unchanged through Style.
        /// </summary>
        private GaugeStyle style;
        /// <summary>
        /// The container being edited; elements are changed, added and removed on it directly, and
        /// it is hosted in the preview panel.
        /// </summary>
        private GaugeContainer gc;
        /// <summary>
        /// Scratch container that is never placed on the form; it always holds one circular and one
        /// linear gauge at index 0 so scales and pointers can be styled inside a gauge.
        /// </summary>
        private GaugeContainer gcAdd;
        /// <summary>
        /// Passed only to the pointer and numeric indicator editors.
        /// </summary>
        private IViewHost host;

        /// <summary>
        /// The single element currently marked Selected in the preview; cleared and reset around
        /// each selection change and around the Apply event.
        /// </summary>
        private object prevSelectedObject;
        /// <summary>
        /// Distance from the dragged object's absolute location to the mouse at mouse down, so
        /// dragging keeps the grab point under the cursor.
        /// </summary>
        private SizeF moveOffset;
        /// <summary>
        /// Object hit at the last mouse down; null after mouse up, which stops any drag in
        /// gc_MouseMove.
        /// </summary>
        private object moveObject;
        /// <summary>
        /// Size of gc before it was placed on the form; used as the fixed aspect ratio when the
        /// preview panel is resized.
        /// </summary>
        private Size origSize;

        /// <summary>
        /// Payload of every tree node this form creates; nodes without it are skipped by the
        /// selection handlers.
        /// </summary>
        private class NodeTag
        {
            /// <summary>
            /// False for the collection roots and preference nodes, true for every element added
            /// through TreeAdd; drives btnRemove.Enabled.
            /// </summary>
            public bool allowRemove;
            /// <summary>
            /// Either a gauge collection, a gauge element, or a preference control from a dynamic
            /// node.
            /// </summary>
            public object gaugeObject;
            public NodeTag(bool allowRemove, object gaugeObject)
            {
                this.allowRemove = allowRemove;
                this.gaugeObject = gaugeObject;
            }
        }

        /// <summary>
        /// Payload of an add-combo item: where the new tree node goes and which collection receives
        /// the new element.
        /// </summary>
        private class ComboItemTag
        {
            /// <summary>
            /// Parent tree node for the new element, e.g. the gauge node when adding a scale,
            /// pointer or range.
            /// </summary>
            public Crownwood.DotNetMagic.Controls.Node node;
            /// <summary>
            /// Concrete collection type chosen here picks the branch taken in btnAdd_Click.
            /// </summary>
            public NamedCollection collection;
            public ComboItemTag(Crownwood.DotNetMagic.Controls.Node node, NamedCollection collection)
            {
                this.node = node;
                this.collection = collection;
            }
        }

        /// <summary>
        /// Wires the preview and scratch container, fills the tree from gc and selects the first
        /// root node, which is the circular gauge collection at this point.
        /// </summary>
        public GaugePropertiesForm(GaugeContainer gc, GaugeStyle style, IViewHost host)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.gauge_ico;

            this.gc = gc;
            this.host = host;
            this.style = style;

            // Both gauges added here are what btnAdd_Click later reaches as CircularGauges[0] and
            // LinearGauges[0]; removing them would break adding scales and pointers.
            this.gcAdd = new GaugeContainer();
            gcAdd.CircularGauges.Add(new CircularGauge());
            gcAdd.LinearGauges.Add(new LinearGauge());
            // gcAdd never gets a parent, so Dispose always disposes it through this list.
            createdControls.Add(gcAdd);

            // Captured before gc is placed in the panel, since scInner_Panel2_Resize later
            // overwrites gc.Size.
            this.origSize = gc.Size;

            // place gauge container on form
            scInner.Panel2.Controls.Add(gc);
            // Filled with the container and shown each time a collection root is selected.
            cPanel = new PanelControl(style);
            cPanel.Dock = DockStyle.Fill;
            createdControls.Add(cPanel);
            // The three handlers share moveObject and moveOffset: down records the target, move
            // drags it, up releases it.
            gc.MouseUp += new MouseEventHandler(gc_MouseUp);
            gc.MouseDown += new MouseEventHandler(gc_MouseDown);            
            gc.MouseMove += new MouseEventHandler(gc_MouseMove);

            // initialize images for the add combo
            ImageList.ImageCollection imgList = comboAdd.ImageList.Images;
            // The order of these nine images defines the numbers used in UpdateComboAdd: 0 to 3
            // circular gauge, scale, pointer, range, 4 to 7 the linear ones, and 8 the numeric
            // indicator.
            imgList.Add(Properties.Resources.circgauge);
            imgList.Add(Properties.Resources.circscale);
            imgList.Add(Properties.Resources.circpointer);
            imgList.Add(Properties.Resources.circrange);
            imgList.Add(Properties.Resources.lingauge);
            imgList.Add(Properties.Resources.linscale);
            imgList.Add(Properties.Resources.linpointer);
            imgList.Add(Properties.Resources.linrange);
            imgList.Add(Properties.Resources.numindic);

            // InitTree must run first because UpdateTree fills the three root nodes by their
            // position from the end.
            InitTree();
            UpdateTree();
            // Selecting the node raises the tree's select handling, which fills the combo, editor
            // and buttons for the first time.
            tree.SelectNode(tree.Nodes[0]);
        }

        /// <summary>
        /// Besides the designer components, disposes created controls that are not currently
        /// parented; a control still in a panel is left to the normal control tree disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // E.g. when a scale is being edited, cScales sits in scInner.Panel1 and is skipped
                // here, while unused editors and gcAdd are disposed.
                foreach (Control c in createdControls)
                    if (c.Parent == null)
                        c.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the same instance passed to the constructor, with all edits already applied to
        /// it.
        /// </summary>
        public GaugeContainer GaugeContainer
        {
            get { return gc; }
        }

        /// <summary>
        /// Returns the style instance passed to the constructor; this form only reads it.
        /// </summary>
        public GaugeStyle Style
        {
            get { return style; }
        }        

        // create tree nodes for gauge objects
        private void InitTree()
        {
            Crownwood.DotNetMagic.Controls.Node node;

            node = new Crownwood.DotNetMagic.Controls.Node();
            node.Image = Properties.Resources.circgauges;
            node.Text = Properties.Resources.CircularGauges;
            // Root nodes carry the live collections of gc, so later code tells them apart by
            // reference and type, and they can never be removed.
            node.Tag = new NodeTag(false, gc.CircularGauges);
            tree.Nodes.Add(node);

            node = new Crownwood.DotNetMagic.Controls.Node();
            node.Image = Properties.Resources.lingauges;
            node.Text = Properties.Resources.LinearGauges;
            node.Tag = new NodeTag(false, gc.LinearGauges);
            tree.Nodes.Add(node);

            node = new Crownwood.DotNetMagic.Controls.Node();
            node.Image = Properties.Resources.numindics;
            node.Text = Properties.Resources.NumericGauges;
            node.Tag = new NodeTag(false, gc.NumericIndicators);
            tree.Nodes.Add(node);
        }

        // append a custom control node to the tree
        public void AddDynamicPropertiesNode(DynamicViewPropertiesNode dynNode)
        {
            // A null node is ignored, leaving the tree and selection unchanged.
            if (dynNode == null)
                return;
            // Inserting at the front keeps the three collection nodes at the end, which
            // UpdateTree, UpdateComboAdd and btnAdd_Click rely on when indexing from Nodes.Count.
            tree.Nodes.Insert(0, ConvertNode(dynNode));
            tree.SelectNode(tree.Nodes[0]);
        }

        // Dynamically add child nodes to the tree. The method indirectly calls itself 
        // to support unknown depth of the tree. Returns first child node.
        private Crownwood.DotNetMagic.Controls.Node ConvertNode(IViewPreferencesNode parent)
        {
            // Builds the node for the passed preferences node, recursing for every child that has
            // children of its own and creating leaf nodes directly, then returns that top node.
            Crownwood.DotNetMagic.Controls.Node node = new Crownwood.DotNetMagic.Controls.Node();
            node.Image = parent.NodeImage;
            node.Text = parent.NodeName;
            node.Tag = new NodeTag(false, parent.PreferencesControl);

            // Each preference control is registered so it is disposed with the form if it is not
            // on screen when the form closes.
            createdControls.Add(parent.PreferencesControl);

            foreach (IViewPreferencesNode child in parent.Nodes)
            {
                // A child with its own children goes through ConvertNode again, so any depth is
                // mirrored; leaves get a plain node with the same kind of tag.
                if (child.Nodes.Count > 0) // add parent node
                {
                    node.Nodes.Add(ConvertNode(child));
                }
                else // add child node
                {
                    Crownwood.DotNetMagic.Controls.Node childNode = new Crownwood.DotNetMagic.Controls.Node();
                    childNode.Image = child.NodeImage;
                    childNode.Text = child.NodeName;
                    childNode.Tag = new NodeTag(false, child.PreferencesControl);
                    node.Nodes.Add(childNode);

                    createdControls.Add(child.PreferencesControl);
                }
            }
            // The returned node is the one for the passed parent; its children are already
            // attached.
            return node;
        }

        // add a single newly selected gauge object to the tree
        private void TreeAdd(Crownwood.DotNetMagic.Controls.Node parent, NamedElement element, int index, bool layout)
        {
            // When layout is true the call is a single user add: the tree is suspended here and
            // the new node is selected at the end; UpdateTree passes false and handles suspension
            // itself.
            if (layout)
                tree.SuspendLayout();

            // Tag marks the element removable and stores it for selection, editing and removal.
            Crownwood.DotNetMagic.Controls.Node node = new Crownwood.DotNetMagic.Controls.Node(element.Name);
            node.Tag = new NodeTag(true, element);
            // An out-of-range index appends. E.g. with 4 children, index 2 inserts in the middle,
            // while -1 or 4 both add at the end.
            if (index < 0 || index >= parent.Nodes.Count)
                parent.Nodes.Add(node);
            else
                parent.Nodes.Insert(index, node);

            // A gauge node gets children in a fixed order, scales then pointers then ranges;
            // btnAdd_Click relies on this order when computing insert positions.
            CircularGauge cg = element as CircularGauge;
            if (cg != null)
            {
                node.Image = Properties.Resources.circgauge;
                Crownwood.DotNetMagic.Controls.Node child;

                foreach (CircularScale cs in cg.Scales)
                {
                    child = new Crownwood.DotNetMagic.Controls.Node(cs.Name);
                    child.Image = Properties.Resources.circscale;
                    child.Tag = new NodeTag(true, cs);
                    node.Nodes.Add(child);
                }
                foreach (CircularPointer cp in cg.Pointers)
                {
                    child = new Crownwood.DotNetMagic.Controls.Node(cp.Name);
                    child.Image = Properties.Resources.circpointer;
                    child.Tag = new NodeTag(true, cp);
                    node.Nodes.Add(child);
                }
                foreach (CircularRange cr in cg.Ranges)
                {
                    child = new Crownwood.DotNetMagic.Controls.Node(cr.Name);
                    child.Image = Properties.Resources.circrange;
                    child.Tag = new NodeTag(true, cr);
                    node.Nodes.Add(child);
                }
            }
            else
            {
                // Linear gauges get the same scales, pointers, ranges order as circular ones.
                LinearGauge lg = element as LinearGauge;
                if (lg != null)
                {
                    node.Image = Properties.Resources.lingauge;
                    Crownwood.DotNetMagic.Controls.Node child;

                    foreach (LinearScale ls in lg.Scales)
                    {
                        child = new Crownwood.DotNetMagic.Controls.Node(ls.Name);
                        child.Image = Properties.Resources.linscale;
                        child.Tag = new NodeTag(true, ls);
                        node.Nodes.Add(child);
                    }
                    foreach (LinearPointer lp in lg.Pointers)
                    {
                        child = new Crownwood.DotNetMagic.Controls.Node(lp.Name);
                        child.Image = Properties.Resources.linpointer;
                        child.Tag = new NodeTag(true, lp);
                        node.Nodes.Add(child);
                    }
                    foreach (LinearRange lr in lg.Ranges)
                    {
                        child = new Crownwood.DotNetMagic.Controls.Node(lr.Name);
                        child.Image = Properties.Resources.linrange;
                        child.Tag = new NodeTag(true, lr);
                        node.Nodes.Add(child);
                    }
                }
                else if (element is CircularScale)
                {
                    // Elements that are not gauges only need an icon matching their kind; they
                    // have no children.
                    node.Image = Properties.Resources.circscale;
                }
                else if (element is CircularPointer)
                {
                    node.Image = Properties.Resources.circpointer;
                }
                else if (element is CircularRange)
                {
                    node.Image = Properties.Resources.circrange;
                }
                else if (element is LinearScale)
                {
                    node.Image = Properties.Resources.linscale;
                }
                else if (element is LinearPointer)
                {
                    node.Image = Properties.Resources.linpointer;
                }
                else if (element is LinearRange)
                {
                    node.Image = Properties.Resources.linrange;
                }
                else if (element is NumericIndicator)
                {
                    node.Image = Properties.Resources.numindic;
                }
            }
            // Expanding both parent and node keeps the new element and its scales, pointers and
            // ranges visible.
            parent.Expand();
            node.ExpandAll();
            // Only a single user add moves the tree selection to the new node; bulk rebuilding
            // leaves selection alone.
            if (layout)
            {
                tree.SelectNode(node);
                tree.ResumeLayout();
            }
        }

        // refresh tree control with new data
        private void UpdateTree()
        {
            // Rebuilds the gauge branches from gc; it runs from the constructor, before any
            // dynamic node can be inserted.
            tree.SuspendLayout();

            // The collection roots are addressed as the last three nodes: count-3 circular,
            // count-2 linear, count-1 numeric.
            int count = tree.Nodes.Count;

            // Clearing every root's children first means repeated calls do not duplicate nodes.
            foreach (Crownwood.DotNetMagic.Controls.Node node in tree.Nodes)
                node.Nodes.Clear();

            // TreeAdd is given layout false so it neither selects each node nor resumes layout
            // midway.
            foreach (CircularGauge cg in gc.CircularGauges)
                TreeAdd(tree.Nodes[count - 3], cg, -1, false);
            foreach (LinearGauge lg in gc.LinearGauges)
                TreeAdd(tree.Nodes[count - 2], lg, -1, false);
            foreach (NumericIndicator ni in gc.NumericIndicators)
                TreeAdd(tree.Nodes[count - 1], ni, -1, false);

            tree.ResumeLayout();
        }

        // update gauge selection combo box, depending on the current tree selection
        private void UpdateComboAdd()
        {
            // Rebuilds the add combo from the selected node so the offered kinds and the
            // preselected entry fit the selection.
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;
            // Preference nodes and nodes without this form's tag keep the previous combo contents.
            if (tag == null || tag.gaugeObject == null) // do not allow custom control selection
                return;

            comboAdd.SuspendLayout();

            // reset collection
            ComboBox.ObjectCollection items = comboAdd.Items;
            object go = tag.gaugeObject;
            // Items are rebuilt from scratch each time, so item tags never point at stale nodes or
            // collections.
            items.Clear();
            int count = tree.Nodes.Count;

            // A collection root offers the three top-level kinds and preselects the one matching
            // the selected root.
            if (go is NamedCollection)
            {
                ImageComboItem ici;

                // select add options based on the tree selection
                ici = new ImageComboItem(Properties.Resources.CircularGauge, 0);
                // The numeric argument lines up with the image list order set in the constructor,
                // e.g. 4 for the linear gauge image.
                ici.Tag = new ComboItemTag(tree.Nodes[count - 3], gc.CircularGauges);
                items.Add(ici);
                ici = new ImageComboItem(Properties.Resources.LinearGauge, 4);
                ici.Tag = new ComboItemTag(tree.Nodes[count - 2], gc.LinearGauges);
                items.Add(ici);
                ici = new ImageComboItem(Properties.Resources.NumericGauge, 8);
                ici.Tag = new ComboItemTag(tree.Nodes[count - 1], gc.NumericIndicators);
                items.Add(ici);

                // E.g. selecting the linear gauge collection preselects index 1, the linear gauge
                // item.
                if (go is CircularGaugeCollection)
                    comboAdd.SelectedIndex = 0;
                else if (go is LinearGaugeCollection)
                    comboAdd.SelectedIndex = 1;
                else if (go is NumericIndicatorCollection)
                    comboAdd.SelectedIndex = 2;
            }
            else if (go is CircularGauge || go is CircularScale || go is CircularPointer || go is CircularRange)
            {
                // For a circular gauge or its parts the combo offers a new circular gauge or a new
                // scale, pointer or range for the owning gauge.
                ImageComboItem item1 = new ImageComboItem(Properties.Resources.CircularGauge, 0);
                items.Add(item1);
                ImageComboItem item2 = new ImageComboItem(Properties.Resources.CircularScale, 1);
                items.Add(item2);
                ImageComboItem item3 = new ImageComboItem(Properties.Resources.CircularPointer, 2);
                items.Add(item3);
                ImageComboItem item4 = new ImageComboItem(Properties.Resources.CircularRange, 3);
                items.Add(item4);

                Crownwood.DotNetMagic.Controls.Node node;
                CircularGauge parent;
                // node ends up as the owning gauge's tree node and parent as that gauge, whether
                // the gauge itself or one of its parts is selected.
                CircularGauge gauge = go as CircularGauge;
                // gauge
                if (gauge != null)
                {
                    // Gauge selected: the gauge item is preselected and new parts go under this
                    // node.
                    node = tree.SelectedNode;
                    comboAdd.SelectedIndex = 0;
                    parent = gauge;
                }
                // scale, pointer, range
                else
                {
                    // Part selected: its tree parent is the gauge node, whose tag holds the owning
                    // gauge; the preselected item matches the part's kind.
                    node = tree.SelectedNode.Parent;
                    parent = (node.Tag as NodeTag).gaugeObject as CircularGauge;

                    if (go is CircularScale)
                        comboAdd.SelectedIndex = 1;
                    else if (go is CircularPointer)
                        comboAdd.SelectedIndex = 2;
                    else
                        comboAdd.SelectedIndex = 3;
                }
                // A new gauge always goes to the circular root, while new parts go into the owning
                // gauge's own collections.
                item1.Tag = new ComboItemTag(tree.Nodes[count - 3], gc.CircularGauges);
                item2.Tag = new ComboItemTag(node, parent.Scales);
                item3.Tag = new ComboItemTag(node, parent.Pointers);
                item4.Tag = new ComboItemTag(node, parent.Ranges);
            }
            else if (go is LinearGauge || go is LinearScale || go is LinearPointer || go is LinearRange)
            {
                // Mirrors the circular branch with linear types and images 4 to 7; a new gauge
                // goes to the linear root at count-2.
                ImageComboItem item1 = new ImageComboItem(Properties.Resources.LinearGauge, 4);
                items.Add(item1);
                ImageComboItem item2 = new ImageComboItem(Properties.Resources.LinearScale, 5);
                items.Add(item2);
                ImageComboItem item3 = new ImageComboItem(Properties.Resources.LinearPointer, 6);
                items.Add(item3);
                ImageComboItem item4 = new ImageComboItem(Properties.Resources.LinearRange, 7);
                items.Add(item4);

                Crownwood.DotNetMagic.Controls.Node node;
                LinearGauge parent;
                LinearGauge gauge = go as LinearGauge;
                // gauge
                if (gauge != null) 
                {
                    node = tree.SelectedNode;
                    comboAdd.SelectedIndex = 0;
                    parent = gauge;
                }
                // scale, pointer, range
                else 
                {
                    node = tree.SelectedNode.Parent;
                    parent = (node.Tag as NodeTag).gaugeObject as LinearGauge;

                    if (go is LinearScale)
                        comboAdd.SelectedIndex = 1;
                    else if (go is LinearPointer)
                        comboAdd.SelectedIndex = 2;
                    else
                        comboAdd.SelectedIndex = 3;
                }
                item1.Tag = new ComboItemTag(tree.Nodes[count - 2], gc.LinearGauges);
                item2.Tag = new ComboItemTag(node, parent.Scales);
                item3.Tag = new ComboItemTag(node, parent.Pointers);
                item4.Tag = new ComboItemTag(node, parent.Ranges);
            }
            else if (go is NumericIndicator)
            {
                // A numeric indicator has no child parts, so the only option is another indicator
                // in the numeric root.
                ImageComboItem item = new ImageComboItem(Properties.Resources.NumericGauge, 8);
                item.Tag = new ComboItemTag(tree.Nodes[count - 1], gc.NumericIndicators);
                items.Add(item);

                comboAdd.SelectedIndex = 0;
            }
            comboAdd.ResumeLayout();
        }

        /// <summary>
        /// Cancels label editing for the three collection roots and for preference nodes, so only
        /// gauge elements can be renamed.
        /// </summary>
        private void tree_BeforeLabelEdit(Crownwood.DotNetMagic.Controls.TreeControl tc, Crownwood.DotNetMagic.Controls.LabelEditEventArgs e)
        {
            // root, collection nodes and preferences are not editable
            object o = ((NodeTag)tree.SelectedNode.Tag).gaugeObject;
            // Roots are matched by reference to gc's collections, not by type.
            if (o == gc.CircularGauges || o == gc.LinearGauges || o == gc.NumericIndicators || o is IViewPropertyControl)
                e.Cancel = true;
        }

        /// <summary>
        /// Accepts a new label only if no element of the same collection already has it; otherwise
        /// the edit is cancelled and the old name stays.
        /// </summary>
        private void tree_AfterLabelEdit(Crownwood.DotNetMagic.Controls.TreeControl tc, Crownwood.DotNetMagic.Controls.LabelEditEventArgs e)
        {
            NamedElement ne = ((NodeTag)tree.SelectedNode.Tag).gaugeObject as NamedElement;
            // E.g. renaming "Scale 2" to "Scale 1" while "Scale 1" exists in that gauge's scales
            // is cancelled.
            if (ne.Collection.GetByName(e.Label) == null)
                ne.Name = e.Label;
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Central selection handler; nodes without a tag or with a null object do nothing, leaving
        /// the previous editor in place.
        /// </summary>
        private void tree_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl tc, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag == null || tag.gaugeObject == null)
                return;

            // Order matters: the combo, preview highlight and editor all read tree.SelectedNode,
            // and UpdateGaugeSelection also refreshes the z-order buttons.
            UpdateComboAdd();
            UpdateGaugeSelection();
            UpdatePropertyControl();

            // Collection roots and preference nodes disable Remove; gauge elements enable it.
            btnRemove.Enabled = tag.allowRemove;
        }

        /// <summary>
        /// Returns true when parent appears anywhere up the ParentObject chain of child, walking
        /// through gauges, numeric indicators and state indicators.
        /// </summary>
        private bool HasParent(NamedElement child, NamedElement parent)
        {            
            // E.g. with A parent of B and B parent of C, HasParent(C, A) checks B first, then A,
            // and returns true.
            GaugeBase gbc = child as GaugeBase;
            if (gbc != null)
            {
                if (gbc.ParentObject == null)
                    return false;
                if (gbc.ParentObject == parent)
                    return true;
                else
                    return HasParent(gbc.ParentObject, parent);
            }

            // Numeric indicators walk their chain the same way as gauges.
            NumericIndicator ni = child as NumericIndicator;
            if (ni != null)
            {
                if (ni.ParentObject == null)
                    return false;
                if (ni.ParentObject == parent)
                    return true;
                else
                    return HasParent(ni.ParentObject, parent);
            }

            // State indicators join the chain too, so a gauge placed inside one is still traced
            // back.
            StateIndicator si = child as StateIndicator;
            if (si != null)
            {
                if (si.ParentObject == null)
                    return false;
                if (si.ParentObject == parent)
                    return true;
                else
                    return HasParent(si.ParentObject, parent);
            }
            // Any other kind of element has no parent chain here and is never treated as a
            // descendant.
            return false;
        }

        /// <summary>
        /// Adds addElement as a candidate parent unless testElement is already one of its
        /// ancestors, which would make a cycle.
        /// </summary>
        private void AddIfNoChild(NamedElement addElement, NamedElement testElement, List<ParentElement> list)
        {
            if (!HasParent(addElement, testElement))
                list.Add(new ParentElement(addElement));
        }

        // returns all list of all gauge objects that are suitable for being parents for the passed element,
        // thus avoiding cyclic parent->child->parent relationships
        private List<ParentElement> GetSuitableParents(NamedElement element)
        {
            // Builds the choices for the parent list of the gauge and indicator editors: a null
            // entry first, then every gauge and indicator not descended from element.
            List<ParentElement> parents = new List<ParentElement>(1);
            parents.Add(new ParentElement(null)); // null is also allowed

            foreach (CircularGauge cg in gc.CircularGauges)
                AddIfNoChild(cg, element, parents);

            foreach (LinearGauge lg in gc.LinearGauges)
                AddIfNoChild(lg, element, parents);

            foreach (NumericIndicator ni in gc.NumericIndicators)
                AddIfNoChild(ni, element, parents);

            foreach (StateIndicator si in gc.StateIndicators)
                AddIfNoChild(si, element, parents);

            // The element itself passes the descendant test, so an entry wrapping it is asked to
            // be removed here; the list is rebuilt on every selection because parents change as
            // the user edits.
            parents.Remove(new ParentElement(element));
            return parents;
        }

        // update property control to edit the newly selected gauge object
        private void UpdatePropertyControl()
        {
            // Swaps the editor in the left panel to match the selected tree node, checked by
            // element kind in a fixed order.
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;
            if (tag == null || tag.gaugeObject == null)
                return;

            SplitterPanel panel = scInner.Panel1;
            NamedElement element = tag.gaugeObject as NamedElement;

            panel.SuspendLayout();
            // Clearing only detaches the previous editor; the cached editors and preference
            // controls stay alive for reuse.
            panel.Controls.Clear();
            // Each call first restores the defaults of preview shown and adding enabled; only the
            // preference branch turns them off again.
            scInner.Panel2Collapsed = false;
            comboAdd.Enabled = true;
            btnAdd.Enabled = true;

            if (element is CircularGauge || element is LinearGauge)
            {
                // Circular and linear gauges share one editor; creation and registration happen
                // only on first use.
                if (cGauges == null)
                {
                    cGauges = new GaugesControl();
                    cGauges.Dock = DockStyle.Fill;

                    createdControls.Add(cGauges);
                }
                // Parents are set before the element so the editor gets the current candidate list
                // for this element.
                cGauges.Parents = GetSuitableParents(element);
                cGauges.NamedElement = element;
                panel.Controls.Add(cGauges);
            }
            else if (element is CircularScale || element is LinearScale)
            {
                if (cScales == null)
                {
                    cScales = new ScalesControl();
                    cScales.Dock = DockStyle.Fill;

                    createdControls.Add(cScales);
                }
                cScales.NamedElement = element;
                panel.Controls.Add(cScales);
            }
            else if (element is CircularPointer || element is LinearPointer)
            {
                if (cPointers == null)
                {
                    // Pointer and numeric indicator editors are the ones built with the host.
                    cPointers = new PointersControl(host);
                    cPointers.Dock = DockStyle.Fill;

                    createdControls.Add(cPointers);
                }
                cPointers.NamedElement = element;
                panel.Controls.Add(cPointers);
            }
            else if (element is CircularRange || element is LinearRange)
            {
                if (cRanges == null)
                {
                    cRanges = new RangesControl();
                    cRanges.Dock = DockStyle.Fill;

                    createdControls.Add(cRanges);
                }
                cRanges.NamedElement = element;
                panel.Controls.Add(cRanges);
            }
            else if (element is NumericIndicator)
            {
                if (cNumInds == null)
                {
                    cNumInds = new NumIndsControl(host);
                    cNumInds.Dock = DockStyle.Fill;

                    createdControls.Add(cNumInds);
                }
                cNumInds.Parents = GetSuitableParents(element);
                cNumInds.NamedElement = element;
                panel.Controls.Add(cNumInds);
            }
            else if (tag.gaugeObject is IViewPropertyControl)
            {
                // Preference nodes show their own control, hide the preview and disable adding,
                // since no gauge kind belongs under them.
                panel.Controls.Add(tag.gaugeObject as Control);
                scInner.Panel2Collapsed = true;
                comboAdd.Enabled = false;
                btnAdd.Enabled = false;
            }
            // select the collection or gauge objects themselves to call the right property panel
            else
            {
                // Collection roots reach this branch and show the container-wide editor.
                panel.Controls.Add(cPanel);
                cPanel.GaugeContainer = gc;
            }
            panel.ResumeLayout();
            // Invalidating children too repaints the newly placed editor at once.
            panel.Invalidate(true);
        }

        // returns an element name depending on the passed gauge object
        private string GetElementName(NamedCollection nc)
        {
            // Builds a default name from a word chosen by collection kind and the first free
            // number starting at Count+1.
            string name = string.Empty;
            if (nc is CircularGaugeCollection)
                name = Properties.Resources.Circular;
            else if (nc is LinearGaugeCollection)
                name = Properties.Resources.Linear; 
            else if (nc is NumericIndicatorCollection)
                name = Properties.Resources.Numeric;
            else if (nc is CircularScaleCollection || nc is LinearScaleCollection)
                name = Properties.Resources.Scale;
            else if (nc is CircularPointerCollection || nc is LinearPointerCollection)
                name = Properties.Resources.Pointer;
            else if (nc is CircularRangeCollection || nc is LinearRangeCollection)
                name = Properties.Resources.Range;

            // Starting at Count+1 is usually free already, e.g. 2 scales named "Scale 1" and
            // "Scale 2" give "Scale 3".
            int num = nc.Count + 1;
            bool found = true;

            // search for the first unused name
            while (found)
            {
                if (nc.GetByName(name + " " + num.ToString()) == null)
                {
                    found = false;
                }
                else
                {
                    num++;
                }
            }
            // With names "Scale 1" and "Scale 3" the search tries 3, finds it taken and returns
            // "Scale 4".
            return name + " " + num.ToString();
        }

        /// <summary>
        /// Adds an element of the kind chosen in the combo into the collection stored in the item's
        /// tag and mirrors it in the tree; the collection's concrete type selects the branch.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (comboAdd.SelectedItem == null)
                return;

            // add selected element to the gauge container
            ComboItemTag tag = (comboAdd.SelectedItem as ImageComboItem).Tag as ComboItemTag;
            // tag.node is the tree parent: a collection root for gauges and indicators, the owning
            // gauge node for scales, pointers and ranges.
            NamedCollection nc = tag.collection;

            // Circular gauge: built with one scale and one pointer, named before they are added so
            // each gets its own numbering.
            CircularGaugeCollection newCG = nc as CircularGaugeCollection;
            if (newCG != null)
            {
                // first create it in gcAdd, get default appearance and then
                // move over into the main gauge container control
                CircularGauge newG = new CircularGauge();
                newG.Name = GetElementName(newCG);
                CircularScale newS = new CircularScale();
                newS.Name = GetElementName(newG.Scales);
                CircularPointer newP = new CircularPointer();
                newP.Name = GetElementName(newG.Pointers);
                newG.Scales.Add(newS);
                newG.Pointers.Add(newP);
                gcAdd.CircularGauges.Add(newG);
                // Styling the scratch container gives the new gauge, scale and pointer the style's
                // default appearance.
                style.ApplyTo(gcAdd);
                // The gauge is removed from the scratch container again, so gcAdd keeps only its
                // two fixed gauges.
                gcAdd.CircularGauges.Remove(newG);
                // A clone of the styled gauge goes into the real collection and the tree.
                CircularGauge clone = (CircularGauge)newG.Clone();
                newCG.Add(clone);
                TreeAdd(tag.node, clone, -1, true);
                return;
            }

            CircularScaleCollection newCS = nc as CircularScaleCollection;
            if (newCS != null)
            {
                // Scale count taken before adding: the new scale is inserted right after the
                // existing scale nodes, e.g. with 2 scales at tree index 2.
                int count = ((tag.node.Tag as NodeTag).gaugeObject as CircularGauge).Scales.Count;

                CircularScale newS = new CircularScale();
                newS.Name = GetElementName(newCS);
                // Styling needs the scale inside a gauge, so it is placed in the scratch circular
                // gauge and cleared out after ApplyTo.
                gcAdd.CircularGauges[0].Scales.Add(newS);
                style.ApplyTo(gcAdd);
                gcAdd.CircularGauges[0].Scales.Clear();
                CircularScale clone = (CircularScale)newS.Clone();
                // Each further scale is made 5 smaller than the last one, e.g. after a radius of
                // 40 the new one gets 35, so scales nest.
                if (newCS.Count > 0)
                    clone.Radius = ((CircularScale)newCS.GetByIndex(newCS.Count - 1)).Radius - 5;
                newCS.Add(clone);
                // Inserted under the gauge node at the computed position rather than appended
                // after pointers and ranges.
                TreeAdd(tag.node, clone, count, true);
                return;
            }

            CircularPointerCollection newCP = nc as CircularPointerCollection;
            if (newCP != null)
            {
                CircularGauge g = (tag.node.Tag as NodeTag).gaugeObject as CircularGauge;
                // Pointers follow all scales and pointers, e.g. 2 scales and 1 pointer put the new
                // pointer at tree index 3.
                int count = g.Scales.Count + g.Pointers.Count;

                CircularPointer newP = new CircularPointer();
                newP.Name = GetElementName(newCP);
                gcAdd.CircularGauges[0].Pointers.Add(newP);
                style.ApplyTo(gcAdd);
                gcAdd.CircularGauges[0].Pointers.Clear();
                // The styled pointer itself is added, without cloning, once it has been cleared
                // from the scratch gauge.
                newCP.Add(newP);
                TreeAdd(tag.node, newP, count, true);
                return;
            }

            CircularRangeCollection newCR = nc as CircularRangeCollection;
            if (newCR != null)
            {
                CircularGauge g = (tag.node.Tag as NodeTag).gaugeObject as CircularGauge;
                // Ranges are added unstyled and land after every existing child, which is the end
                // of the gauge node.
                int count = g.Scales.Count + g.Pointers.Count + g.Ranges.Count;

                CircularRange newR = new CircularRange();
                newR.Name = GetElementName(newCR);
                // Naming uses the range collection before the add, so its Count+1 gives the next
                // number.
                newCR.Add(newR);
                TreeAdd(tag.node, newR, count, true);
                return;
            }

            LinearGaugeCollection newLG = nc as LinearGaugeCollection;
            if (newLG != null)
            {
                LinearGauge newG = new LinearGauge();
                newG.Name = GetElementName(newLG);
                LinearScale newS = new LinearScale();
                newS.Name = GetElementName(newG.Scales);
                LinearPointer newP = new LinearPointer();
                newP.Name = GetElementName(newG.Pointers);
                newG.Scales.Add(newS);
                newG.Pointers.Add(newP);
                gcAdd.LinearGauges.Add(newG);
                style.ApplyTo(gcAdd);
                gcAdd.LinearGauges.Remove(newG);
                LinearGauge clone = (LinearGauge)newG.Clone();
                newLG.Add(clone);
                TreeAdd(tag.node, clone, -1, true);
                return;
            }

            LinearScaleCollection newLS = nc as LinearScaleCollection;
            if (newLS != null)
            {
                // Linear scales follow the circular scale logic, apart from the radius step.
                int count = ((tag.node.Tag as NodeTag).gaugeObject as LinearGauge).Scales.Count;

                LinearScale newS = new LinearScale();
                newS.Name = GetElementName(newLS);
                gcAdd.LinearGauges[0].Scales.Add(newS);
                style.ApplyTo(gcAdd);
                gcAdd.LinearGauges[0].Scales.Clear();
                // A clone of the styled scale goes into the real collection.
                LinearScale clone = (LinearScale)newS.Clone();
                newLS.Add(clone);
                TreeAdd(tag.node, clone, count, true);
                return;
            }

            LinearPointerCollection newLP = nc as LinearPointerCollection;
            if (newLP != null)
            {
                LinearGauge g = (tag.node.Tag as NodeTag).gaugeObject as LinearGauge;
                // Same position rule as circular pointers: after all existing scales and pointers.
                int count = g.Scales.Count + g.Pointers.Count;

                LinearPointer newP = new LinearPointer();
                newP.Name = GetElementName(newLP);
                gcAdd.LinearGauges[0].Pointers.Add(newP);
                style.ApplyTo(gcAdd);
                gcAdd.LinearGauges[0].Pointers.Clear();
                newLP.Add(newP);
                TreeAdd(tag.node, newP, count, true);
                return;
            }

            LinearRangeCollection newLR = nc as LinearRangeCollection;
            if (newLR != null)
            {
                LinearGauge g = (tag.node.Tag as NodeTag).gaugeObject as LinearGauge;
                // Same as circular ranges: unstyled and added at the end of the gauge node.
                int count = g.Scales.Count + g.Pointers.Count + g.Ranges.Count;

                LinearRange newR = new LinearRange();
                newR.Name = GetElementName(newLR);
                newLR.Add(newR);
                TreeAdd(tag.node, newR, count, true);
                return;
            }

            NumericIndicatorCollection newNI = nc as NumericIndicatorCollection;
            if (newNI != null)
            {
                NumericIndicator newN = new NumericIndicator();
                newN.Name = GetElementName(newNI);
                gcAdd.NumericIndicators.Add(newN);
                style.ApplyTo(gcAdd);
                gcAdd.NumericIndicators.Clear();
                // After styling, Parent is set to an empty string before the indicator joins the
                // real collection.
                newN.Parent = string.Empty;
                newNI.Add(newN);
                // Indicators are appended to the numeric root and selected.
                TreeAdd(tag.node, newN, -1, true);
                return;
            }
        }

        /// <summary>
        /// Removes the selected element from the collection that owns it, then drops its tree node.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // remove element from the gauge container
            NodeTag tag = (NodeTag)tree.SelectedNode.Tag;
            // Roots and preference nodes are not removable; the button is normally disabled for
            // them too.
            if (!tag.allowRemove)
                return;

            NamedElement g = tag.gaugeObject as NamedElement;

            if (g is CircularGauge)
            {
                gc.CircularGauges.Remove((CircularGauge)g);
            }
            else if (g is CircularScale)
            {
                // Parts are removed through their owning gauge's collection; if ParentElement is
                // not the expected gauge type, the model is left as it is.
                CircularGauge cg = g.ParentElement as CircularGauge;
                if (cg != null)
                    cg.Scales.Remove((CircularScale)g);
            }
            else if (g is CircularPointer)
            {
                CircularGauge cg = g.ParentElement as CircularGauge;
                if (cg != null)
                    cg.Pointers.Remove((CircularPointer)g);
            }
            else if (g is CircularRange)
            {
                CircularGauge cg = g.ParentElement as CircularGauge;
                if (cg != null)
                    cg.Ranges.Remove((CircularRange)g);
            }
            else if (g is LinearGauge)
            {
                gc.LinearGauges.Remove((LinearGauge)g);
            }
            else if (g is LinearScale)
            {
                LinearGauge lg = g.ParentElement as LinearGauge;
                if (lg != null)
                    lg.Scales.Remove((LinearScale)g);
            }
            else if (g is LinearPointer)
            {
                LinearGauge lg = g.ParentElement as LinearGauge;
                if (lg != null)
                    lg.Pointers.Remove((LinearPointer)g);
            }
            else if (g is LinearRange)
            {
                LinearGauge lg = g.ParentElement as LinearGauge;
                if (lg != null)
                    lg.Ranges.Remove((LinearRange)g);
            }
            else if (g is NumericIndicator)
            {
                gc.NumericIndicators.Remove((NumericIndicator)g);
            }

            // The tree node is removed in every case, including when the owning gauge lookup above
            // found nothing.
            tree.SelectedNode.Parent.Nodes.Remove(tree.SelectedNode);
        }

        /// <summary>
        /// OK runs the full Apply path first, then sets the result that closes the dialog.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            btnApply_Click(sender, e);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel only sets the result; edits already made on gc through this form are not undone
        /// here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Calls SaveProperties on every preference control found in the passed nodes, recursing
        /// only below nodes that hold one, so gauge branches are not visited.
        /// </summary>
        private void SaveDynamicNodes(Crownwood.DotNetMagic.Controls.NodeCollection coll)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node n in coll)
            {
                NodeTag tag = n.Tag as NodeTag;
                if (tag != null)
                {
                    IViewPropertyControl inputDisplays = tag.gaugeObject as IViewPropertyControl;
                    if (inputDisplays != null)
                    {
                        inputDisplays.SaveProperties();
                        // Children of a preference node are saved after their parent.
                        SaveDynamicNodes(n.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Saves preference controls, makes gc.Values match the value sources used by the pointers
        /// and numeric indicators, then raises Apply.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Dynamic preference controls are saved before anything else on each Apply.
            SaveDynamicNodes(tree.Nodes);

            // Remove invalid connected items from parents
            // Create a list of all input value names that are used
            List<string> usedNames = new List<string>();
            // Collects distinct non-empty value source names; e.g. pointers using "B" and "C" and
            // an indicator using "B" give {B, C}.
            foreach (CircularGauge g in gc.CircularGauges)
                foreach (CircularPointer c in g.Pointers)
                    if (!string.IsNullOrEmpty(c.ValueSource) && !usedNames.Contains(c.ValueSource))
                        usedNames.Add(c.ValueSource);
            foreach (LinearGauge g in gc.LinearGauges)
                foreach (LinearPointer c in g.Pointers)
                    if (!string.IsNullOrEmpty(c.ValueSource) && !usedNames.Contains(c.ValueSource))
                        usedNames.Add(c.ValueSource);
            foreach (NumericIndicator n in gc.NumericIndicators)
                if (!string.IsNullOrEmpty(n.ValueSource) && !usedNames.Contains(n.ValueSource))
                    usedNames.Add(n.ValueSource);

            // Create a list of all input value names that are no longer used
            List<InputValue> delList = new List<InputValue>();
            // Unused values are collected first so gc.Values is not modified while it is being
            // enumerated; with values {A, B} and used {B, C}, A is removed and C is added.
            foreach (InputValue v in gc.Values)
                if (!usedNames.Contains(v.Name))
                    delList.Add(v);

            // Remove items from the gauges actually
            foreach (InputValue v in delList)
                gc.Values.Remove(v);

            // Add new items if not present already
            foreach (string s in usedNames)
                if (gc.Values.GetByName(s) == null)
                    gc.Values.Add(s);

            // call plugin to apply settings
            SetSelection(prevSelectedObject, false);
            // The highlighted element is unselected while Apply handlers run and selected again
            // afterwards, so the highlight stays the same as before the call.
            if (Apply != null)
                Apply(this, e);
            SetSelection(prevSelectedObject, true);
        }

        // returns the ZOrder property for the passed objeect, or int.MinValue if not found
        private int ZOrder(object o)
        {
            // int.MinValue marks objects without a z-order, such as scales, pointers, collections
            // and preference controls.
            int ret = int.MinValue;

            GaugeBase gb = o as GaugeBase;
            if (gb != null)
            {
                ret = gb.ZOrder;
            }
            else
            {
                NumericIndicator ni = o as NumericIndicator;
                if (ni != null)
                {
                    ret = ni.ZOrder;
                }
            }
            return ret;
        }

        /// <summary>
        /// Enables send-back if any other top-level gauge or numeric indicator has a z-order at or
        /// below the selection, and bring-forward if any has one at or above it.
        /// </summary>
        private void UpdateZButtons()
        {
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;

            object sel = tag != null ? tag.gaugeObject : null;

            int order = ZOrder(sel);
            bool dec = false;
            bool inc = false;

            // Objects without a z-order leave both buttons disabled.
            if (order != int.MinValue)
            {
                foreach (CircularGauge cg in gc.CircularGauges)
                {
                    if (sel != cg)
                    {
                        // Equal values enable both directions; e.g. with others at 1, 3 and 3 and
                        // the selection at 3, both buttons are enabled.
                        if (cg.ZOrder <= order)
                            dec = true;
                        if (cg.ZOrder >= order)
                            inc = true;
                    }
                }
                foreach (LinearGauge lg in gc.LinearGauges)
                {
                    if (sel != lg)
                    {
                        if (lg.ZOrder <= order)
                            dec = true;
                        if (lg.ZOrder >= order)
                            inc = true;
                    }
                }
                foreach (NumericIndicator ni in gc.NumericIndicators)
                {
                    if (sel != ni)
                    {
                        if (ni.ZOrder <= order)
                            dec = true;
                        if (ni.ZOrder >= order)
                            inc = true;
                    }
                }
            }
            btnZDec.Enabled = dec;
            btnZInc.Enabled = inc;
        }

        /// <summary>
        /// Lowers the selected gauge's or numeric indicator's z-order by one, then re-evaluates
        /// both buttons.
        /// </summary>
        private void btnZDec_Click(object sender, EventArgs e)
        {
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;

            object sel = tag != null ? tag.gaugeObject : null;

            int order = ZOrder(sel);
            if (order == int.MinValue)
                return;

            GaugeBase gb = sel as GaugeBase;
            if (gb != null)
            {
                // No clamping: each click just subtracts one, e.g. 5 with others at 1 and 3 goes
                // to 4 and send-back stays enabled.
                gb.ZOrder = order = order - 1;
            }
            else
            {
                NumericIndicator ni = sel as NumericIndicator;
                if (ni != null)
                    ni.ZOrder = order = order - 1;
            }
            UpdateZButtons();
        }

        /// <summary>
        /// Raises the selected gauge's or numeric indicator's z-order by one, then re-evaluates
        /// both buttons.
        /// </summary>
        private void btnZInc_Click(object sender, EventArgs e)
        {
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;

            object sel = tag != null ? tag.gaugeObject : null;

            int order = ZOrder(sel);
            if (order == int.MinValue)
                return;

            GaugeBase gb = sel as GaugeBase;
            if (gb != null)
            {
                gb.ZOrder = order = order + 1;
            }
            else
            {
                NumericIndicator ni = sel as NumericIndicator;
                if (ni != null)
                    ni.ZOrder = order = order + 1;
            }
            UpdateZButtons();
        }

        /// <summary>
        /// Moves the preview highlight from the previously selected element to the newly selected
        /// one and remembers it.
        /// </summary>
        private void UpdateGaugeSelection()
        {
            NodeTag tag = tree.SelectedNode.Tag as NodeTag;
            if (tag == null || tag.gaugeObject == null)
                return;

            // Unselecting first keeps at most one element highlighted; a null previous object is
            // ignored by SetSelection.
            SetSelection(prevSelectedObject, false);
            SetSelection(tag.gaugeObject, true);
            prevSelectedObject = tag.gaugeObject;

            UpdateZButtons();
        }

        // sets the selected value of the specified object to true or false
        private void SetSelection(object o, bool selected)
        {
            // Sets the Selected flag on any supported gauge part; null, collections and preference
            // controls are ignored.
            if (o == null)
                return;

            // Types are tried one by one and the first match wins.
            GaugeBase gb = o as GaugeBase;
            if (gb != null)
            {
                gb.Selected = selected;
                return;
            }
            ScaleBase sb = o as ScaleBase;
            if (sb != null)
            {
                sb.Selected = selected;
                return;
            }
            CircularPointer cp = o as CircularPointer;
            if (cp != null)
            {
                cp.Selected = selected;
                return;
            }
            LinearPointer lp = o as LinearPointer;
            if (lp != null)
            {
                lp.Selected = selected;
                return;
            }
            RangeBase rb = o as RangeBase;
            if (rb != null)
            {
                rb.Selected = selected;
                return;
            }
            NumericIndicator ni = o as NumericIndicator;
            if (ni != null)
            {
                ni.Selected = selected;
                return;
            }
            StateIndicator si = o as StateIndicator;
            if (si != null)
            {
                si.Selected = selected;
                return;
            }
        }

        // shows allowed 1-click actions (selection and mousemove) in the gauge control and tree
        private void gc_MouseMove(object sender, MouseEventArgs e)
        {
            // With no button pressed the cursor reflects what a click would do: hand selects an
            // unselected item, the move cursor drags a selected gauge or indicator.
            if (e.Button == MouseButtons.None)
            {
                // Hit testing runs on every hover move so the cursor follows the object under the
                // mouse.
                HitTestResult hr = gc.HitTest(e.X, e.Y);

                if (hr.Success)
                {
                    object o = hr.Object;

                    GaugeBase gb = o as GaugeBase;
                    if (gb != null)
                    {
                        // Only gauges and numeric indicators can be dragged, so only they get the
                        // move cursor once selected.
                        gc.Cursor = gb.Selected ? Cursors.SizeAll : Cursors.Hand;
                        return;
                    }
                    NumericIndicator ni = o as NumericIndicator;
                    if (ni != null)
                    {
                        gc.Cursor = ni.Selected ? Cursors.SizeAll : Cursors.Hand;
                        return;
                    }
                    ScaleBase sb = o as ScaleBase;
                    if (sb != null)
                    {
                        // Selected scales, ranges and pointers show the plain arrow because
                        // clicking them again does nothing new.
                        gc.Cursor = sb.Selected ? Cursors.Arrow : Cursors.Hand;
                        return;
                    }
                    RangeBase rb = o as RangeBase;
                    if (rb != null)
                    {
                        gc.Cursor = rb.Selected ? Cursors.Arrow : Cursors.Hand;
                        return;
                    }
                    CircularPointer cp = o as CircularPointer;
                    if (cp != null)
                    {
                        gc.Cursor = cp.Selected ? Cursors.Arrow : Cursors.Hand;
                        return;
                    }
                    LinearPointer lp = o as LinearPointer;
                    if (lp != null)
                    {
                        gc.Cursor = lp.Selected ? Cursors.Arrow : Cursors.Hand;
                        return;
                    }
                    gc.Cursor = Cursors.Arrow;
                    return;
                }
                gc.Cursor = Cursors.Arrow;
            }
            // drag objects
            else if (e.Button == MouseButtons.Left) 
            {
                // A left drag with no recorded target, e.g. one started on empty space, does
                // nothing.
                if (moveObject == null)
                    return;

                // The cursor acts as drag state: a move cursor means a drag is under way;
                // otherwise this move only switches it on so the next move event drags.
                if (gc.Cursor == Cursors.SizeAll)
                {
                    // convert new absolute position back into relative position
                    GaugeBase gb = moveObject as GaugeBase;
                    if (gb != null)
                    {
                        // E.g. grabbed at (120,80) on a gauge at absolute (100,50) gives an offset
                        // of (20,30); moving to (150,90) puts the gauge at absolute (130,60)
                        // before conversion.
                        PointF newLoc = new PointF(e.X - moveOffset.Width, e.Y - moveOffset.Height);
                        newLoc = gc.GetRelPoint(gb.ParentObject, newLoc);
                        gb.Location.X = newLoc.X;
                        // The stored location is relative to the parent object, hence the
                        // conversion; the editor in the left panel then refreshes its location
                        // fields.
                        gb.Location.Y = newLoc.Y;
                        (scInner.Panel1.Controls[0] as GaugesControl).UpdateLocation();
                        return;
                    }

                    NumericIndicator ni = moveObject as NumericIndicator;
                    if (ni != null)
                    {
                        PointF newLoc = new PointF(e.X - moveOffset.Width, e.Y - moveOffset.Height);
                        newLoc = gc.GetRelPoint(ni.ParentObject, newLoc);
                        ni.Location.X = newLoc.X;
                        ni.Location.Y = newLoc.Y;
                        (scInner.Panel1.Controls[0] as NumIndsControl).UpdateLocation();
                        return;
                    }
                }
                else
                { // object requires updated selection status, assume selection will always be ok
                    // From here on the move cursor makes each later move event go through the drag
                    // branch above.
                    gc.Cursor = Cursors.SizeAll;
                }
            }
        }

        // select hit gauge
        private void gc_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the drag target and grab offset for any hit object, and selects it in the
            // tree when the cursor shows it is not selected yet.
            HitTestResult hr = gc.HitTest(e.X, e.Y);

            if (!hr.Success)
                return;

            PointF startPt = new PointF();
            GaugeBase gb = hr.Object as GaugeBase;
            if (gb != null)
            {
                // The location is converted to absolute coordinates so the offset can be measured
                // against the mouse position.
                startPt = gc.GetAbsPoint(gb.ParentObject, gb.Location);
            }
            else
            {
                NumericIndicator ni = hr.Object as NumericIndicator;
                if (ni != null)
                {
                    startPt = gc.GetAbsPoint(ni.ParentObject, ni.Location);
                }
            }
            // For objects that are not gauges or indicators startPt stays at the origin; the
            // offset is then unused since such objects are never dragged.
            moveOffset = new SizeF(e.X - startPt.X, e.Y - startPt.Y);
            moveObject = hr.Object;

            // update selected object if  not dragging
            if (gc.Cursor == Cursors.Hand) 
            {
                // Clicking an unselected item selects its tree node, which runs the usual
                // selection chain and highlights it.
                foreach (Crownwood.DotNetMagic.Controls.Node node in tree.Nodes)
                    if (SetTreeSelection(node, hr.Object))
                        break;
            }            
        }

        private void gc_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the target ends the drag; later left-button moves do nothing until the next
            // mouse down.
            moveObject = null;
        }

        // selects object in the tree
        private bool SetTreeSelection(Crownwood.DotNetMagic.Controls.Node node, object o)
        {
            // Selects the node holding o by walking this node's subtree; it returns true only when
            // the passed node itself matches, while deeper matches are selected during the
            // recursion.
            if ((node.Tag as NodeTag).gaugeObject == o)
            {
                tree.SelectedNode = node;
                return true;
            }

            foreach (Crownwood.DotNetMagic.Controls.Node child in node.Nodes)
                SetTreeSelection(child, o);
            return false;
        }

        /// <summary>
        /// Returns the largest rectangle with origSize's proportions that fits srcRect, centered
        /// along the axis with spare room.
        /// </summary>
        private Rectangle MaintainAspectRatio(Rectangle srcRect)
        {
            Rectangle resultRect = srcRect;
            double widthRatio = (double)srcRect.Width / (double)origSize.Width;
            double heightRatio = (double)srcRect.Height / (double)origSize.Height;
            double calculated;

            // The smaller ratio limits the fit. E.g. orig 200x100 in a 300x300 panel: ratios 1.5
            // and 3, so width 300, height 150, and y moves down by (300-150)/2 = 75.
            if (widthRatio <= heightRatio)
            {
                calculated = (double)origSize.Height / (double)origSize.Width;
                resultRect.Size = new Size(srcRect.Width, (int)(srcRect.Width * calculated));
                resultRect.Location = new Point(
                        srcRect.X,
                        srcRect.Y + (srcRect.Height - resultRect.Height) / 2);
            }
            else
            {
                calculated = (double)origSize.Width / (double)origSize.Height;
                resultRect.Size = new Size((int)(srcRect.Height * calculated), srcRect.Height);
                resultRect.Location = new Point(
                        srcRect.X + (srcRect.Width - resultRect.Width) / 2, 
                        srcRect.Y);
            }
            return resultRect;
        }

        private void scInner_Panel2_Resize(object sender, EventArgs e)
        {
            // The handler is wired in InitializeComponent, which runs before the constructor
            // assigns gc.
            if (gc == null)
                return;
            Rectangle newRect = MaintainAspectRatio(scInner.Panel2.ClientRectangle);

            // Resizing gc keeps the preview at its original proportions inside the panel.
            gc.Size = newRect.Size;
            gc.Location = newRect.Location;
        }

        private void GaugePropertiesForm_Load(object sender, EventArgs e)
        {
            // Fits the preview once at load, since the panel may not be resized again before the
            // form first shows.
            scInner_Panel2_Resize(this, e);
        }
    }
}
