using qualelia;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using CheckState = Crownwood.DotNetMagic.Controls.CheckState;

namespace qualelia.Controls
{
    /// <summary>
    /// The generic signal tree.
    /// </summary>
    public class SignalTree : UserControl
    {
        #region fields

        /// <summary>
        /// The tree control
        /// </summary>
        protected TreeControl m_tree;

        /// <summary>
        /// The images of the tree
        /// </summary>
        protected ImageList m_images;

        /// <summary>
        /// The context menu
        /// </summary>
        protected ContextMenuStrip m_contextMenu;

        /// <summary>
        /// The ToolTip used for the tree's banner nodes
        /// </summary>
        private ToolTip m_banner_tooltip;

        /// <summary>
        /// The ContextMenuStrip separator
        /// </summary>
        private ToolStripSeparator m_menu_separator;

        /// <summary>
        /// The MenuItem that collapses all the nodes
        /// </summary>
        private ToolStripMenuItem m_collapse;

        /// <summary>
        /// The MenuItem that expands all the nodes
        /// </summary>
        private ToolStripMenuItem m_expand;

        /// <summary>
        /// The components container
        /// </summary>
        private System.ComponentModel.IContainer m_components;

        /// <summary>
        /// The IO configuration
        /// </summary>
        protected qualelia.IoConfiguration.CIoConfig m_ioConfig;

        /// <summary>
        /// Enum flag, what the tree should view.
        /// </summary>
        protected TreeViewMode m_viewType;

        /// <summary>
        /// What should the tree view.
        /// </summary>
        protected TreeViewMode m_tempViewType;

        /// <summary>
        /// Flags indicating which sources the tree shows.
        /// </summary>
        protected SourceFlags m_treeView;

        /// <summary>
        /// The changed event
        /// </summary>
        private EventHandler m_changed;

        /// <summary>
        /// The tool tip text
        /// </summary>
        protected string m_ToolTip = string.Empty;

        /// <summary>
        /// The image width / height for the ImageList
        /// </summary>
        protected int m_imageSize = 23;

        /// <summary>
        /// Flag indicating if signals can be dragged from this control
        /// </summary>
        protected bool m_allowDrag = true;

        /// <summary>
        /// The entries to add to the tree
        /// </summary>
        protected List<Node> m_sources = new List<Node>();

        /// <summary>
        /// Flag indictaing whether this control responds to CheckChange events.
        /// CheckChange events shall be disabled when a checklogic is executed
        /// </summary>
        protected bool m_disable_checklogic = false;

        /// <summary>
        /// Fires if a user checked or un-checked the checkbox next to a signal.
        /// </summary>
        private NodeEventHandler m_afterChecked;

        /// <summary>
        /// The last hovered node
        /// </summary>
        private Node m_lastHoveredNode;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalTree"/> class.
        /// </summary>
        public SignalTree()
        {
            // The tree and menu items must exist before the image list and the menu texts below
            // are touched.
            InitializeComponent();
            
            m_tree.ImageList = SignalTreeImageList.List;
            m_tree.LabelEdit = false;
            m_images = new ImageList();

            m_images.ColorDepth = ColorDepth.Depth24Bit;

            // Menu texts start as lookup keys such as "treeExpandAll" and are replaced by their
            // localized text here.
            foreach (ToolStripItem s in this.m_contextMenu.Items)
            {
                // The separator has no text, so it is skipped and never looked up.
                if (s.Text.Length > 0)
                    s.Text = global::iomf.ioma(s.Text);
            }
        }

        /// <summary>
        /// Unmanaged resources cleanup
        /// </summary>
        /// <param name="disposing">true if this instance is disposing, <c>false</c> otherwise</param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing)
            {
                // The container owns the context menu and the banner ToolTip, so disposing it
                // releases both.
                if(m_components != null)
                    m_components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        void InitializeComponent()
        {
            this.m_components = new System.ComponentModel.Container();
            this.m_tree = new TreeControl();
            this.m_contextMenu = new ContextMenuStrip(this.m_components);
            this.m_menu_separator = new System.Windows.Forms.ToolStripSeparator();
            this.m_expand = new ToolStripMenuItem();
            this.m_collapse = new ToolStripMenuItem();
            this.m_banner_tooltip = new System.Windows.Forms.ToolTip(m_components);

            this.m_contextMenu.SuspendLayout();
            this.SuspendLayout();

            // m_tree
            this.m_tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
            this.m_tree.ContextMenuNode = this.m_contextMenu;
            this.m_tree.ContextMenuSpace = this.m_contextMenu;
            this.m_tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tree.FocusNode = null;
            this.m_tree.HotBackColor = System.Drawing.Color.Empty;
            this.m_tree.HotForeColor = System.Drawing.Color.Empty;
            this.m_tree.Location = new System.Drawing.Point(0, 0);
            this.m_tree.Name = "tree";
            this.m_tree.SelectedNode = null;
            this.m_tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.m_tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Always;
            this.m_tree.Size = new System.Drawing.Size(257, 355);
            this.m_tree.TabIndex = 0;
            this.m_tree.Text = "treeControl1";
            this.m_tree.NodeDrag += new StartDragEventHandler(treeDrag);
            this.m_tree.DragOver += new System.Windows.Forms.DragEventHandler(treeDragOver);
            this.m_tree.DragDrop += new System.Windows.Forms.DragEventHandler(treeDragOver);
            m_tree.MouseMove += new MouseEventHandler(m_tree_MouseMove);
            this.m_tree.AfterCheck += new Crownwood.DotNetMagic.Controls.NodeEventHandler(treeAfterCheck);

            //m_contextMenu
            this.m_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menu_separator,
            this.m_expand,
            this.m_collapse});
            this.m_contextMenu.Name = "contextMenu";
            this.m_contextMenu.Size = new System.Drawing.Size(197, 170);

            //m_menu_separator
            this.m_menu_separator.Name = "toolStripMenuItem1";
            this.m_menu_separator.Size = new System.Drawing.Size(193, 6);
            
            //m_expand
            this.m_expand.Name = "mExpand";
            this.m_expand.Size = new System.Drawing.Size(196, 22);
            this.m_expand.Text = "treeExpandAll";
            this.m_expand.Click += new System.EventHandler(this.treeExpandAll);

            //m_collapse
            this.m_collapse.Name = "mCollapse";
            this.m_collapse.Size = new System.Drawing.Size(196, 22);
            this.m_collapse.Text = "treeCollapseAll";
            this.m_collapse.Click += new System.EventHandler(this.treeCollapseAll);

            //m_banner_tooltip
            this.m_banner_tooltip.AutoPopDelay = 5000;
            this.m_banner_tooltip.InitialDelay = 500;
            this.m_banner_tooltip.ReshowDelay = 500;

            this.Controls.Add(this.m_tree);
            this.Size = new System.Drawing.Size(257, 355);
            this.m_contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A reference to the configuration. 
        /// Setting a different configuration rebuilds the tree.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public qualelia.IoConfiguration.CIoConfig IoCfg
        {
            get { return m_ioConfig; }
            set
            {
                // The casts to object force a reference comparison, so an overloaded equality
                // operator on the configuration type cannot skip the rebuild. Assigning the same
                // instance again never rebuilds.
                if ((object)m_ioConfig != (object)value)
                {
                    m_ioConfig = value;
                    // The rebuild uses the built view mode, not ViewType, which is only stored.
                    CreateTree(m_tempViewType);
                }
            }
        }

        /// <summary>
        /// Gets the internal tree control
        /// </summary>
        [Browsable(false)]
        public TreeControl Tree
        {
            get { return m_tree; }
        }

        /// <summary>
        /// Gets or sets the type of the view.
        /// </summary>
        /// <value>The type of the view.</value>
        [DefaultValue(TreeViewMode.Default)]
        public TreeViewMode ViewType
        {
            get { return m_viewType; }
            set { m_viewType = value; }
        }

        #region setTreeView

        /// <summary>
        /// The view mode the tree is currently built with.
        /// </summary>
        [DefaultValue(TreeViewMode.Default)]
        public TreeViewMode viewType
        {
            get { return m_tempViewType; }
            set
            {
                // Setting the same mode again neither rebuilds the tree nor raises Changed.
                if (value == m_tempViewType)
                    return;

                m_tempViewType = value;
                CreateTree(m_tempViewType);

                // Changed fires only after the tree has been rebuilt with the new mode.
                if (m_changed != null)
                    m_changed(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Occurs when something changed in the tree
        /// </summary>
        public event EventHandler Changed
        {
            // Compare-and-swap loop: if another thread replaced the delegate between the read and
            // the swap, the combine is retried on the newer value, so no subscription is lost.
            add
            {
                EventHandler handler = m_changed;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler newEvent = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_changed, newEvent, assumed);
                } while (handler != assumed);
            }
            // Same retry loop as add, so a concurrent add and remove cannot overwrite each other.
            remove
            {
                EventHandler handler = m_changed;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler newEvent = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_changed, newEvent, assumed);
                } while (handler != assumed);
            }
        }

        /// <value>
        /// Allow dragging in this tree
        /// </value>
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            set
            {
                // The inner tree fills this control and receives the mouse events, so the flag has
                // to be copied to it too.
                base.AllowDrop = value;
                m_tree.AllowDrop = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether signals can be dragged from the tree.
        /// </summary>
        /// <value>Flag indicating whether signals can be dragged from the tree</value>
        [DefaultValue(true)]
        public bool AllowDrag
        {
            get
            {
                return m_allowDrag;
            }
            set
            {
                m_allowDrag = value;
            }
        }

        /// <summary>
        /// Gets or sets the way the input signals should be displayed.
        /// </summary>
        /// <value>SourceFlags indicating how the input signals are displayed</value>
        [DefaultValue(SourceFlags.None)]
        public SourceFlags SourceType
        {
            get { return m_treeView; }
            set
            {
                if (m_treeView == value)
                    return;
                m_treeView = value;
                CreateTree(m_tempViewType);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SignalTree" /> has checkable nodes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if checkable; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool CheckEnabled
        {
            get
            {
                // A radio tree also counts as not checkable, so the getter can return false after
                // a true value was set elsewhere.
                return m_tree.CheckStates != CheckStates.None && m_tree.CheckStates != CheckStates.Radio;
            }
            set
            {
                // The tree only ever gets two-state check boxes here. Mixed is set only in code by
                // the parent logic.
                if (value)
                    m_tree.CheckStates = CheckStates.TwoStateCheck;
                else
                    m_tree.CheckStates = CheckStates.None;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree supports multi source selection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [multi source selection]; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool MultiSourceSelection
        {
            get
            {
                return (m_tree.SelectMode == SelectMode.MultiExtended);
            }
            set
            {
                // Leaving early keeps SelectSameLevel from being set again when nothing changed.
                if (this.MultiSourceSelection == value)
                    return;
                if (value)
                {
                    m_tree.SelectMode = SelectMode.MultiExtended;
                    // A multi-selection is kept to nodes of one level, so a dragged group always
                    // comes from siblings.
                    m_tree.SelectSameLevel = true;
                }
                else
                {
                    m_tree.SelectMode = SelectMode.Always;
                }

            }
        }

        /// <summary>
        /// Gets or sets the tool tip storing the number of signals.
        /// </summary>
        /// <value>The ToolTip property for the number of signals</value>
        public string ToolTip
        {
            get
            {
                return m_ToolTip;
            }
            set
            {
                m_ToolTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the received images.
        /// </summary>
        /// <value>The size of the received images</value>
        public int SignalImageSize
        {
            get { return m_imageSize; }
            set { m_imageSize = value; }
        }

        /// <summary>
        /// Gets the number of signals in the tree.
        /// </summary>
        /// <value>The number of signals</value>
        public int Count
        {
            get
            {
                return m_sources.Count;
            }
        }

        /// <summary>Adds a source to the tree</summary>
        /// <param name="srcId">The Id of the source</param>
        /// <param name="tagData">The Object assigned to the node's Tag property</param>
        /// <param name="text">The entry's label</param>
        /// <param name="imageIndex">The imagelist's index of the entry's icon</param>
        public void AddSource(ulong srcId, object tagData, string text, int imageIndex)
        {
            Node src = new Node(text, imageIndex);
            src.Tag = tagData;
            src.Key = srcId;
            m_sources.Add(src);
            // This overload does not rebuild the tree. After adding a batch of sources, call
            // CreateTree so they appear.
            m_treeView |= SourceFlags.Device;
        }

        /// <summary>
        /// Adds a source to the tree. 
        /// </summary>
        /// <param name="srcId">The Id of the source</param>
        /// <param name="tagData">The Object assigned to the node's Tag property</param>
        /// <param name="text">The entry's label</param>
        /// <param name="image">The bitmap placed into the node</param>
        public void AddSource(ulong srcId, object tagData, string text, Image image)
        {
            Node src = new Node(text);
            src.Image = image;
            src.Tag = tagData;
            src.Key = srcId;
            m_sources.Add(src);
            m_treeView |= SourceFlags.Device;
            // This overload rebuilds at once, so adding many sources this way rebuilds the tree
            // once for each source.
            CreateTree(this.m_tempViewType);
        }

        /// <summary>
        /// Resets the entries. 
        /// </summary>
        public void ResetEntries()
        {
            m_sources.Clear();
            CreateTree(m_tempViewType);
        }

        /// <summary>
        /// Gets a source's node.
        /// </summary>
        /// <param name="id">The source's Id</param>
        /// <returns>The matching node if there is one</returns>
        public Node GetSource(ulong id)
        {
            foreach (Node m_source in m_sources)
            {
                // Keys that are not ulong are skipped, not cast, so nodes added some other way
                // cannot throw here. Duplicate ids return the first match.
                if (m_source.Key is UInt64 && id == (UInt64)m_source.Key)
                {
                    return m_source;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the tree.
        /// </summary>
        /// <param name="viewType">Flags indicating what to display</param>
        public virtual void CreateTree(TreeViewMode viewType)
        {
            // The stored Node objects are added back themselves, so their check and expand states
            // carry over across rebuilds.
            m_tree.Nodes.Clear();
            // add source nodes
            if ((m_treeView & SourceFlags.Device) == SourceFlags.Device)
            {
                foreach(Node node in m_sources)
                {
                    m_tree.Nodes.Add(node);
                }
            }
            
        }

        /// <summary>
        /// The event fired after the signal has been checked.
        /// </summary>
        public event Crownwood.DotNetMagic.Controls.NodeEventHandler AfterChecked
        {
            add
            {
                Crownwood.DotNetMagic.Controls.NodeEventHandler handler = m_afterChecked;
                Crownwood.DotNetMagic.Controls.NodeEventHandler assumed;
                do
                {
                    assumed = handler;
                    Crownwood.DotNetMagic.Controls.NodeEventHandler newEvent = (Crownwood.DotNetMagic.Controls.NodeEventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_afterChecked, newEvent, assumed);
                } while (handler != assumed);
            }
            remove
            {
                Crownwood.DotNetMagic.Controls.NodeEventHandler handler = m_afterChecked;
                Crownwood.DotNetMagic.Controls.NodeEventHandler assumed;
                do
                {
                    assumed = handler;
                    Crownwood.DotNetMagic.Controls.NodeEventHandler newEvent = (Crownwood.DotNetMagic.Controls.NodeEventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_afterChecked, newEvent, assumed);
                } while (handler != assumed);
            }
        }

        /// <summary>
        /// Fires the AfterChecked event
        /// </summary>
        /// <param name="sender">The object which has send the event</param>
        /// <param name="args">Additional information about the event</param>
        protected void OnAfterChecked(TreeControl sender, NodeEventArgs args)
        {
            // Raised only after the tree's own check changes are done, so handlers see the final
            // states.
            if (m_afterChecked != null)
                m_afterChecked(sender, args);
        }

        /// <summary>
        /// Gets or sets a flag indictaing whether this control responds to CheckChange events.
        /// CheckChange events shall be disabled when a checklogic is executed
        /// </summary>
        /// <remarks>
        ///   <para>Setting this property does not raise any events.</para>
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableCheckLogic
        {
            get { return m_disable_checklogic; }
            set
            {
                // The flag and the AfterCheck subscription must always agree. The handler is
                // subscribed in InitializeComponent while the flag starts false, so each change
                // adds or removes exactly one subscription.
                if (m_disable_checklogic == value)
                    return;

                m_disable_checklogic = value;

                // Unsubscribing stops the node.Checked assignments made by the check logic from
                // starting the handler again.
                if (m_disable_checklogic) 
                    m_tree.AfterCheck -= new Crownwood.DotNetMagic.Controls.NodeEventHandler(treeAfterCheck);
                else
                    m_tree.AfterCheck += new Crownwood.DotNetMagic.Controls.NodeEventHandler(treeAfterCheck);
            }
        }

        /// <summary>
        /// Resets the state of the nodes.
        /// </summary>
        public void ResetNodeState()
        {
                // Unchecking nodes here must not spread to parents or children or fire
                // AfterChecked.
                DisableCheckLogic = true;
                ResetNode(m_tree.Nodes);
                DisableCheckLogic = false;
        }

        /// <summary>
        /// Resets the node.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        void ResetNode(NodeCollection nodes)
        {
            foreach (Node node in nodes)
            {
                // Only a node that is not unchecked is cleared and has its children walked.
                // Children below a node that is already unchecked keep their state.
                if (node.CheckState != CheckState.Unchecked)
                {
                    node.CheckState = CheckState.Unchecked;

                    if (node.Nodes.Count > 0)
                        ResetNode(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Sets the check state for the structure below the given nodes
        /// </summary>
        public void SetCheckState()
        {
            SetCheckState(m_tree.Nodes);
        }

        /// <summary>
        /// Sets the check state of a node tree recursively
        /// </summary>
        /// <param name="nodes">The nodes to begin with</param>
        /// <returns>The new CheckState of the passed node</returns>
        protected CheckState SetCheckState(NodeCollection nodes)
        {
            // The three flags record which states turned up among the siblings, so the parent
            // state follows from them.
            bool uncheck = false;
            bool indeterminate = false;
            bool check = false;

            foreach (Node node in nodes)
            {
                // Children are resolved first, depth-first, so each parent is summed from states
                // that are already final.
                if (node.Nodes.Count > 0)
                {
                    node.CheckState = SetCheckState(node.Nodes);
                }

                switch (node.CheckState)
                {
                    case CheckState.Unchecked:
                        uncheck = true;
                        break;
                    case CheckState.Checked:
                        check = true;
                        break;
                    default:
                        indeterminate = true;
                        break;
                }

            }
            // determine calculated node checkstate
            if (indeterminate || check && uncheck)
                return CheckState.Mixed;
            if (uncheck)
                return CheckState.Unchecked;
            return CheckState.Checked;
        }

        /// <summary>
        /// Handles AfterCheck for the tree
        /// </summary>
        /// <param name="sender">The tree</param>
        /// <param name="args">Event arguments</param>
        void treeAfterCheck(TreeControl sender, NodeEventArgs args)
        {
            // Guard for the moments when AfterCheck still fires while the check logic is running.
            if (m_disable_checklogic) return; // do not fire if in a magic loop

            // disable check logic
            DisableCheckLogic = true;
            // set nodes below
            CheckChildren(args.Node, args.Node.Checked);

            //set nodes above
            if(args.Node.Parent!=null)
                CheckParents(args.Node.Parent);
            // enable check logic
            DisableCheckLogic = false;

            // fire event
            OnAfterChecked(sender, args);
        }

        /// <summary>
        /// Recurses a node's children and sets its CheckState accordingly
        /// </summary>
        /// <param name="top_node">The parent node</param>
        /// <param name="check">A Value indicating whether to check or un-chekc</param>
        private void CheckChildren(Node top_node, bool check)
        {
            foreach (Node node in top_node.Nodes)
            {
                    // This assignment raises AfterCheck, which is why the logic is turned off
                    // during the call.
                    node.Checked = check;
                    if (node.Nodes.Count > 0)
                        CheckChildren(node, check);
            }
        }

        /// <summary>
        /// Recurses a node's parents and updates its checkstate depending on 
        /// whether all children are similar.
        /// </summary>
        /// <param name="node">A child node</param>
        private void CheckParents(Node node)
        {
            // The old state is kept so the walk up can stop as soon as a level does not change.
            CheckState prevState = node.CheckState;
            int mixedCount = 0;
            int checkCount = 0;

            foreach (Node child in node.Nodes)
            {
                switch (child.CheckState)
                {
                    case CheckState.Mixed:
                        ++mixedCount;
                        break;
                    case CheckState.Checked:
                        ++checkCount;
                        break;
                }
            }

            // Example with three children: none checked or mixed gives Unchecked, three checked
            // gives Checked, two checked gives Mixed.
            if (checkCount == 0 && mixedCount == 0)
                node.CheckState = CheckState.Unchecked;
            else if (checkCount == node.Nodes.Count && mixedCount == 0)
                node.CheckState = CheckState.Checked;
            else
                node.CheckState = CheckState.Mixed;

            // The next parent is only updated when this node changed, so an unchanged level ends
            // the walk early.
            if (prevState != node.CheckState)
                if (node.Parent != null)
                    CheckParents(node.Parent);
        }

        /// <summary>
        /// The method which is called when the contextmenu item "Expand All" is clicked.
        /// Expands all the nodes of the TreeControl.
        /// </summary>
        /// <param name="sender">The object which has sent the event.</param>
        /// <param name="e">Additional information about the event.</param>
        protected void treeExpandAll(object sender, EventArgs e)
        {
            m_tree.ExpandAll();
        }

        /// <summary>
        /// The method which is called when the contextmenuitem "Collapse All" is clicked
        /// Collapses all the nodes of the TreeControl.
        /// </summary>
        /// <param name="sender">The object which has sent the event</param>
        /// <param name="e">Additional information about the event</param>
        protected void treeCollapseAll(object sender, EventArgs e)
        {
            m_tree.CollapseAll();
        }

        /// <summary>
        /// Use this when you want to add a ContextMenuStrip item which is placed above the treeExpand/treeCollapse items.
        /// label Expand all
        /// label Collapse All
        /// </summary>
        /// <param name="item">The item to add</param>
        public void AddContextItem(ToolStripItem item)
        {
            // Items go after the Expand and Collapse entries. Only the separator and both entries
            // are added in InitializeComponent.
            m_contextMenu.Items.Add(item);
        }

        /// <summary>
        /// Takes a snapshot of a Node
        /// </summary>
        /// <param name="node">The Node you want to take a snapshot from</param>
        /// <returns>A snapshot of the Node</returns>
        public Bitmap GetSingleNodeSnapshot(Node node)
        {
            using (System.Drawing.Graphics grfx = m_tree.CreateGraphics())
            {
                string nodeText = node.Text;
                Size textSize = node.Bounds.Size;
                // Example: bounds 80 by 16 give a 102 by 21 bitmap. Each side is capped at 255
                // pixels.
                Bitmap bitmap = new Bitmap(Math.Min(255, textSize.Width + 22), Math.Min(255, textSize.Height + 5), grfx);
                using (Graphics gbm = Graphics.FromImage(bitmap))
                {
                    Image img = node.Image;
                    // A node Image wins over the list index. An index outside the list leaves no
                    // icon, not an exception.
                    if(img == null && node.ImageIndex >= 0 && node.ImageIndex < m_tree.ImageList.Images.Count)
                    {
                        img = m_tree.ImageList.Images[node.ImageIndex];
                    }
                    gbm.FillRectangle(SystemBrushes.Highlight, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                    if (img != null)
                        gbm.DrawImageUnscaled(img, 2, 2);
                    // The text starts at x = 20 so it does not cover the icon drawn at x = 2.
                    gbm.DrawString(nodeText, m_tree.Font, SystemBrushes.HighlightText, 20, 2);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Gets the snapshot used for multi-source dragging
        /// </summary>
        /// <param name="src_nodes">The complete array of nodes including this one and the ones you want to drag</param>
        /// <param name="node">The Node you want to take a Snaphot from inside the array</param>
        /// <param name="offset">The Offset for this picture</param>
        /// <returns>The snapshot image of the node</returns>
        public Bitmap GetMultiNodeSnapshot(IList<Node> src_nodes,Node node,ref int offset)
        {
            // A node that is not in the list gives null, and the drag stops.
            int nodeIndex = src_nodes.IndexOf(node);
            if (nodeIndex == -1)
                return null;
            
            int highestId = nodeIndex;
            int lowestId = nodeIndex;

            // Every row is as high as the first node plus 5 pixels of spacing.
            int rowlen = src_nodes[0].Bounds.Height + 5;

            int loop_counter = 0;
            bool done = false; 

            // The window grows by one row up and one row down per pass until it spans the whole
            // list or reaches 255 pixels.
            while (done == false)
            {
                if (highestId > 0)
                {
                    --highestId;
                    loop_counter += rowlen;
                }
                if (lowestId < src_nodes.Count)
                {
                    ++lowestId;
                    loop_counter += rowlen;
                }

                // The height is capped at 255. Rows past this height are still drawn but fall
                // outside the bitmap.
                if (loop_counter > 255)
                {
                    loop_counter = 255;
                    done = true;
                }
                if (highestId == 0 && lowestId == src_nodes.Count)
                    done = true;
            }

           
            int width = 0;
            for (int i = 0; i < src_nodes.Count; ++i)
                width = Math.Max(width, src_nodes[i].Bounds.Width);
            width += 22;
            width = Math.Min(255, width);

            // Example: 3 nodes 16 high give rowlen 21. Dragging index 1 ends with highestId 0,
            // lowestId 3 and height 63, so fact is 1/3 and offset 21, which is the dragged node's
            // row.
            float fact = ((float)(nodeIndex - highestId)) / (lowestId - highestId);
            offset = (int)(fact*loop_counter);

            using (System.Drawing.Graphics grfx = m_tree.CreateGraphics())
            {
                Bitmap bitmap = new Bitmap(width, loop_counter, grfx);
                using (Graphics gbm = Graphics.FromImage(bitmap))
                {
                    gbm.FillRectangle(SystemBrushes.Highlight, 0, 0, width, loop_counter);
                    int y = 2;
                    for (int i = highestId; i < lowestId; ++i)
                    {
                        // The node Image is used first. If it is missing, the list icon at
                        // ImageIndex is used.
                        Image img = ((Node)src_nodes[i]).Image;
                        int imgIndex = ((Node)src_nodes[i]).ImageIndex;
                        if (img == null && imgIndex >= 0 && imgIndex < m_tree.ImageList.Images.Count)
                            img = m_tree.ImageList.Images[imgIndex];
                        if (img != null)
                            gbm.DrawImageUnscaled(img, 2, y);
                        gbm.DrawString(((Node)src_nodes[i]).Text, m_tree.Font, SystemBrushes.HighlightText, 20, y);
                        y += rowlen;
                    }
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Drags a node (and all selected nodes)
        /// </summary>
        /// <param name="sender">The treenode calling the event</param>
        /// <param name="e">Additinal information about the event</param>
        void treeDrag(TreeControl sender, StartDragEventArgs e)
        {            
            // Cancelling here blocks the drag completely, and no subclass hook is called.
            if (!m_allowDrag)
            {
                // no dragging allowed, so cancel the event
                e.Cancel = true;
                return;
            }
            Crownwood.DotNetMagic.Controls.Node node = e.Node;
            // Nodes without a Tag, such as group headers, cannot be dragged. The start event is
            // left as it is.
            if (node == null || node.Tag == null)
                return;

            int offset = 0;
            Bitmap ghostImage = null;

            object data = null;

            bool mselect = (m_tree.SelectMode==SelectMode.MultiExtended);

            List<Node> selected_nodes = m_tree.SortedSelectedNodes;
            if (mselect && selected_nodes.Count > 1)
            {
                // In a multi-selection the image shows all selected rows, and the cursor sits on
                // the row that was grabbed.
                ghostImage = GetMultiNodeSnapshot(selected_nodes, node, ref offset); 
                if (ghostImage == null)
                    return;
                // Only the first selected node's Tag is passed to the subclass, which builds the
                // payload for the whole selection.
                object tag1 = selected_nodes[0].Tag;
                data = GetSourceAsDraggedObject(tag1);
            }
            else
            {
                
                ghostImage = GetSingleNodeSnapshot(node);
                if (ghostImage == null)
                        return;
                // The single image is placed below the cursor, 3 pixels from its bottom edge.
                offset = ghostImage.Height + 3;
                object tag = node.Tag;
                data = GetSourceAsDraggedObject(tag);
            }


            // A null payload from GetSourceAsDraggedObject means the source cannot be dragged, and
            // the drag stops before anything is cancelled.
            if (data == null) return;

            // The tree's own drag is cancelled so that DoDragDrop below carries the payload.
            e.Cancel = true;
            // The tree is repainted before the modal drag loop starts, so the selection shows
            // while dragging.
            m_tree.Update();

            OnPrepareDragData();

            DragDropEffects dde = DragDropEffects.None;
            // The drag image is disposed once DoDragDrop returns, so subclasses must not keep it
            // after OnDraggingSignals.
            using (DragImage img = new DragImage(ghostImage, Color.Transparent, new Point(-3, offset)))
            {
                OnDraggingSignals(data, img);
                // Only Copy is offered, so targets can never move a source out of this tree.
                dde = DoDragDrop(data, DragDropEffects.Copy);
            }
            // Called even when the drop was refused, with dde set to None.
            OnFinishedDragging(dde,data);            
        }

        /// <summary>
        /// Gets the source as dragged object.
        /// </summary>
        /// <param name="o">The source.</param>
        /// <returns>The data to drag, or null if the source cannot be dragged</returns>
        protected virtual object GetSourceAsDraggedObject(object o)
        {
            // The base returns null, so a tree without an override never starts a drag.
            return null;
        }

        /// <summary>
        /// Called when [dragging signals].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="shot">The shot.</param>
        protected virtual void OnDraggingSignals(object data, object shot)
        {
        }

        /// <summary>
        /// Called when [prepare drag data].
        /// </summary>
        protected virtual void OnPrepareDragData()
        {
        }

        /// <summary>
        /// Called when [finished dragging].
        /// </summary>
        /// <param name="dde">The dde.</param>
        /// <param name="ioEntry">The io entry.</param>
        protected virtual void OnFinishedDragging(DragDropEffects dde, object ioEntry)
        {
        }

        /// <summary>
        /// Overrides drag over so that the tree cannot become a destination for drag and drop
        /// </summary>
        /// <param name="sender">The tree</param>
        /// <param name="e">Additional information about the event</param>
        protected void treeDragOver(object sender, DragEventArgs e)
        {
            // Also wired to DragDrop, so this tree never accepts a drop from itself or from any
            // other source.
            e.Effect = DragDropEffects.None;
        }

        void m_tree_MouseMove(object sender, MouseEventArgs e)
        {
            // The hovered node is tracked so that leaving every node clears the banner ToolTip.
            Node node = m_tree.GetNodeAt(new Point(e.X, e.Y));
            if (node != null)
            {
                if (node != m_lastHoveredNode)
                {
                    m_lastHoveredNode = node;
                }
            }
            else
            {
                m_lastHoveredNode = null;
                // The empty text removes the ToolTip as soon as the pointer is over empty space.
                m_banner_tooltip.SetToolTip(m_tree, "");
            }
        }
        
    }
}
