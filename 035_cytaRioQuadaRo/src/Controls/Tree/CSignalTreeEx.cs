/*
 * A Windows Forms user control that wraps a DotNetMagic TreeControl to show signals grouped by
 * module, group or flat list, and lets the user drag them to other controls. Most settings
 * (config, mode, filter, check boxes, special nodes) are passed straight to a SignalTreeNodes
 * instance that builds and owns the tree's nodes. The context menu switches the view mode, toggles
 * the invalid-signal filter and expands or collapses the tree, and keeps its check marks in line
 * with the current state. A node drag reads the tag type of the dragged node (or of the first
 * selected node when several are selected), collects the matching signals or texts into a drag
 * object through virtual factory methods, and runs the drag with a bitmap drawn from the node
 * labels. Derived controls can override those factory methods and the BeforeDrag and AfterDrag
 * hooks to change what is dragged and react to the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.View.Utility;


namespace cytaRio.Shared.Gui.Controls.Tree
{
	public class CSignalTreeEx : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The DotNetMagic tree that fills the control; its Nodes collection is handed to
		/// signalTreeNodes, which fills it.
		/// </summary>
		protected Crownwood.DotNetMagic.Controls.TreeControl tree;
		/// <summary>
		/// Created in the constructor with 24-bit colour depth; drag bitmaps are built directly by
		/// CreateDragImage rather than taken from this list.
		/// </summary>
		protected System.Windows.Forms.ImageList dragImageList;
        protected ContextMenuStrip contextMenu;
        private ToolTip commentTooltip;
        private ToolStripMenuItem mSignals;
        private ToolStripMenuItem mModules;
        private ToolStripMenuItem mGroups;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mInvalidSignals;
        private ToolStripSeparator invalidSeparator;
        private ToolStripMenuItem mExpand;
        private ToolStripMenuItem mCollapse;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds and owns the tree's nodes; most public properties of this control only forward to
		/// it.
		/// </summary>
		protected SignalTreeNodes signalTreeNodes;
		/// <summary>
		/// Flag set of the modes the user may pick from the context menu; it controls menu item
		/// visibility only.
		/// </summary>
		protected SignalTreeMode allowedMode;
	    /// <summary>
	    /// Checked by tree_NodeDrag; when false every drag start is cancelled.
	    /// </summary>
	    protected bool allowDrag = true;

	    /// <summary>
	    /// True to show comment of signals (default).
	    /// </summary>
	    protected bool showComment2 = true;

        /// <summary>
        /// Signal name mode: show names or comments.
        /// </summary>
        public static SignalNameMode SignalNameMode;

	    /// <summary>
	    /// CTOR
	    /// </summary>
		public CSignalTreeEx()
		{
			// The designer setup must run first because the lines below use tree and contextMenu,
			// which it creates.
			InitializeComponent();
			// Handing over tree.Nodes lets signalTreeNodes add and remove nodes directly in this
			// tree.
			signalTreeNodes = new SignalTreeNodes(tree.Nodes);
			allowedMode = SignalTreeMode.All;
			// The tree uses the image list owned by SignalTreeNodes, so node ImageIndex values set
			// there match the icons here.
			tree.ImageList = SignalTreeNodes.ImageList;
			tree.LabelEdit = false;
			dragImageList = new ImageList();
			dragImageList.ColorDepth = ColorDepth.Depth24Bit;
            // The designer gives each menu item a resource key as its Text (for example
            // "treeShowSignals"); this loop replaces each key with the localized string.
            foreach (ToolStripItem item in contextMenu.Items)
            {
                // Separators have empty text and are skipped.
                if (item.Text.Length > 0)
                    item.Text = Resources.ResourceManager.GetString(item.Text);
            }
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The context menu and the tooltip were created with the components container, so
			// disposing the container disposes them too.
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSignals = new System.Windows.Forms.ToolStripMenuItem();
            this.mModules = new System.Windows.Forms.ToolStripMenuItem();
            this.mGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mInvalidSignals = new System.Windows.Forms.ToolStripMenuItem();
            this.invalidSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.mCollapse = new System.Windows.Forms.ToolStripMenuItem();
            this.commentTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.BorderIndent.Top = 1;
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            this.tree.ContextMenuNode = this.contextMenu;
            this.tree.ContextMenuSpace = this.contextMenu;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.FocusNode = null;
            this.tree.HideLineNodes = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.HotTrack = false;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
            this.tree.SelectOnGotFocus = true;
            this.tree.Size = new System.Drawing.Size(255, 353);
            this.tree.TabIndex = 0;
            this.tree.Text = "treeControl1";
            this.tree.NodeDrag += new Crownwood.DotNetMagic.Controls.StartDragEventHandler(this.tree_NodeDrag);
            this.tree.BeforeCheck += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeCheck);
            this.tree.AfterCheck += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCheck);
            this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
            this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
            this.tree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tree_MouseMove);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSignals,
            this.mModules,
            this.mGroups,
            this.toolStripMenuItem1,
            this.mInvalidSignals,
            this.invalidSeparator,
            this.mExpand,
            this.mCollapse});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(196, 148);
            // 
            // mSignals
            // 
            this.mSignals.Name = "mSignals";
            this.mSignals.Size = new System.Drawing.Size(195, 22);
            this.mSignals.Text = "treeShowSignals";
            this.mSignals.Click += new System.EventHandler(this.mSignals_Click);
            // 
            // mModules
            // 
            this.mModules.Checked = true;
            this.mModules.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mModules.Name = "mModules";
            this.mModules.Size = new System.Drawing.Size(195, 22);
            this.mModules.Text = "treeShowModules";
            this.mModules.Click += new System.EventHandler(this.mModules_Click);
            // 
            // mGroups
            // 
            this.mGroups.Name = "mGroups";
            this.mGroups.Size = new System.Drawing.Size(195, 22);
            this.mGroups.Text = "treeShowGroups";
            this.mGroups.Click += new System.EventHandler(this.mGroups_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(192, 6);
            // 
            // mInvalidSignals
            // 
            this.mInvalidSignals.Name = "mInvalidSignals";
            this.mInvalidSignals.Size = new System.Drawing.Size(195, 22);
            this.mInvalidSignals.Text = "treeShowInvalidSignals";
            this.mInvalidSignals.Click += new System.EventHandler(this.mShowInvalid_Click);
            // 
            // invalidSeparator
            // 
            this.invalidSeparator.Name = "invalidSeparator";
            this.invalidSeparator.Size = new System.Drawing.Size(192, 6);
            // 
            // mExpand
            // 
            this.mExpand.Name = "mExpand";
            this.mExpand.Size = new System.Drawing.Size(195, 22);
            this.mExpand.Text = "treeExpandAll";
            this.mExpand.Click += new System.EventHandler(this.mExpand_Click);
            // 
            // mCollapse
            // 
            this.mCollapse.Name = "mCollapse";
            this.mCollapse.Size = new System.Drawing.Size(195, 22);
            this.mCollapse.Text = "treeCollapseAll";
            this.mCollapse.Click += new System.EventHandler(this.mCollapse_Click);
            // 
            // commentTooltip
            // 
            this.commentTooltip.AutoPopDelay = 5000;
            this.commentTooltip.InitialDelay = 500;
            this.commentTooltip.ReshowDelay = 500;
            // 
            // CSignalTreeEx
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tree);
            this.Name = "CSignalTreeEx";
            this.Size = new System.Drawing.Size(255, 353);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
		/// the configuration holding the signals
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public qualelia.IoConfiguration.CIoConfig Config
		{
			set 
			{
				// Setting the config only passes it to signalTreeNodes; nothing here refills the
				// tree.
				signalTreeNodes.Config = value;
			}
			get
			{
				return signalTreeNodes.Config;
			}
		}

        /// <summary>
		/// the placeholders for inspectra signals
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<PlaceholderDefinition> Placeholders
		{
			set 
			{
                // Passed through to signalTreeNodes, like Config.
                signalTreeNodes.Placeholders = value;
			}
			get
			{
				return signalTreeNodes.Placeholders;
			}
		}

		/// <summary>
		/// TreeControl of this Signal Tree
		/// </summary>
		[Browsable(false)]
		public Crownwood.DotNetMagic.Controls.TreeControl Tree
		{
			get
			{
				return (Crownwood.DotNetMagic.Controls.TreeControl)this.tree;
			}
		}

		/// <summary>
		/// What modes will be shown (All-flags, set visible=false for not wanted modes)
		/// </summary>
		[DefaultValue(SignalTreeMode.All)]
		public SignalTreeMode AllowedMode
		{
			get { return allowedMode; }
			set
			{
				// The value is treated as flags; each of the three mode items is shown only when
				// its bit is set, e.g. Modules | Groups hides "show signals". The current Mode is
				// not changed here.
				allowedMode = value;
				if (((SignalTreeMode.Groups & allowedMode) == SignalTreeMode.Groups))
				{
					mGroups.Visible = true;
				}
				else
				{
					mGroups.Visible = false;
				}
				if (((SignalTreeMode.Modules & allowedMode) == SignalTreeMode.Modules))
				{
					mModules.Visible = true;
				}
				else
				{
					mModules.Visible = false;
				}
				if (((SignalTreeMode.Signals  & allowedMode) == SignalTreeMode.Signals))
				{
					mSignals.Visible = true;
				}
				else
				{
					mSignals.Visible = false;
				}
			}
		}

	    /// <summary>
	    /// Controls the visibility of the menu item "Show invalid signals"
	    /// </summary>
	    /// <value>
	    ///   <c>true</c> if [allow invalids]; otherwise, <c>false</c>.
	    /// </value>
	    [DefaultValue(true)]
	    public bool AllowInvalids
	    {
	        // Visibility of the menu item is the stored value itself; there is no separate field.
	        get { return mInvalidSignals.Visible; }
	        set
	        {
	            mInvalidSignals.Visible = value;
	            // The separator below the item is hidden with it so the menu does not show two
	            // separators next to each other.
	            invalidSeparator.Visible = value;
	        }
	    }

		/// <summary>
		/// Current tree mode
		/// </summary>
		[DefaultValue(SignalTreeMode.Modules)]
		public SignalTreeMode Mode
		{
			get
			{
				return signalTreeNodes.Mode;
			}
			set
			{
				// Returning early on an unchanged value means ModeChanged fires only for a real
				// change.
				if (Mode == value )
				{
					return;
				}

				signalTreeNodes.Mode = value;
				mModules.Checked = false;
				mGroups.Checked = false;
				mSignals.Checked = false;
				// Reads Mode back from signalTreeNodes after setting it; any value other than
				// Groups or Signals, such as All, marks the Modules item.
				switch (Mode)
				{
					case SignalTreeMode.Groups:
						mGroups.Checked = true;
						break;
					case SignalTreeMode.Signals:
						mSignals.Checked = true;
						break;
					default:
						mModules.Checked = true;
						break;
				}

				// Raised after the nodes and menu check marks are updated, so handlers see the new
				// state.
				if (ModeChanged != null)
					ModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when tree mode changes. Can be useful for saving the current mode...
		/// </summary>
		public event EventHandler ModeChanged;

		/// <summary>
		/// allow drag and drop operations inside the tree (Overwritten)
		/// </summary>
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				// Both this control and the inner tree get the value, because drag events arrive
				// on the tree, which fills the control.
				base.AllowDrop = value;
				tree.AllowDrop = value;
			}
		}

		/// <summary>
		/// allow signals being dragged to other controls
		/// </summary>
		[DefaultValue(true)]
		public bool AllowDrag
		{
			get { return allowDrag; }
			set { allowDrag = value; }
		}

		#region filter handling

		/// <summary>
		/// Forwarded to signalTreeNodes; the setter also mirrors the Invalid bit into the menu
		/// check mark.
		/// </summary>
		[DefaultValue(SignalTreeFilter.Default)]
		public SignalTreeFilter Filter
		{
            get { return signalTreeNodes.Filter; }
			set
			{
                signalTreeNodes.Filter = value;
                // Keeps the "show invalid signals" check mark matching the filter however the
                // filter was set, including from mShowInvalid_Click.
                mInvalidSignals.Checked = ((Filter & SignalTreeFilter.Invalid) == SignalTreeFilter.Invalid);
			}
		}

		#endregion

		#region checkbox handling

		[DefaultValue(false)]
		public bool CheckBoxes
		{
			get { return signalTreeNodes.CheckBoxes; }
			set
			{
                // Both the node builder and the tree's own check box display are switched, so
                // nodes and tree agree.
                signalTreeNodes.CheckBoxes = value;
				tree.CheckStates = value ? CheckStates.Normal : CheckStates.None;
			}
		}

        /// <summary>
		/// Multi select allowed?
		/// </summary>
		[DefaultValue(false)]
		public bool MultiSelect
		{
			// Only MultiSelect counts as true; any other SelectMode reads as false.
			get { return tree.SelectMode == SelectMode.MultiSelect; }
			set
			{
				// Early return avoids resetting SelectMode when nothing changes.
				if (MultiSelect == value)
				{
					return;
				}
				if (value)
				{
					// Multi-select is turned on together with SelectSameLevel; tree_NodeDrag
					// treats the whole selection by the tag type of its first node.
					tree.SelectMode = SelectMode.MultiSelect;
					tree.SelectSameLevel = true;
				}
				else
				{
					tree.SelectMode = SelectMode.SingleSelect;
				}
			}
		}

		/// <summary>
		/// Stored in signalTreeNodes; this control does not read it itself.
		/// </summary>
		public int BlockedModuleNr
		{
			get { return signalTreeNodes.BlockedModuleNr; }
            set { signalTreeNodes.BlockedModuleNr = value; }
		}

		/// <summary>
		/// Stored in signalTreeNodes, like BlockedModuleNr.
		/// </summary>
		public int BlockedModuleType
		{
			get { return signalTreeNodes.BlockedModuleType; }
			set { signalTreeNodes.BlockedModuleType = value; }
		}

		/// <summary>
		/// Filter for modules to show.
		/// </summary>
		[DefaultValue(null)]
		public Func<CModule, bool> IsModuleAllowed
		{
            // A null predicate is the default; the predicate is held and applied by
            // signalTreeNodes.
            get { return signalTreeNodes.IsModuleAllowed; }
            set { signalTreeNodes.IsModuleAllowed = value; }
		}

		/// <summary>
		/// Filter for signals to show.
		/// </summary>
		[DefaultValue(null)]
		public Func<CSignal, bool> IsSignalAllowed
		{
            // Held and applied by signalTreeNodes, like IsModuleAllowed.
            get { return signalTreeNodes.IsSignalAllowed; }
            set { signalTreeNodes.IsSignalAllowed = value; }
		}

        /// <summary>
        /// True to show comment of signals (default).
        /// </summary>
        public bool ShowComment2
        {
            // Read only by tree_MouseMove to decide whether Comment2 goes into the tooltip.
            get { return showComment2; }
            set { showComment2 = value; }
        }

        #endregion

        /// <summary>
		/// The text to be shown for empty nodes. Leave empty for no special nodes.
		/// </summary>
        public string EmptyNodeText
        {
            // Passed to signalTreeNodes, which uses it for empty nodes.
            get { return signalTreeNodes.EmptyNodeText; }
            set { signalTreeNodes.EmptyNodeText = value; }
        }

        /// <summary>
        /// The image to be shown for empty nodes
        /// </summary>
        public int EmptyNodeImageIndex
        {
            get { return signalTreeNodes.EmptyNodeImageIndex; }
            set { signalTreeNodes.EmptyNodeImageIndex = value; }
        }

		/// <summary>
        /// Signals inside a vector are expanded by index.
        /// </summary>
        public bool ExpandVectors
        {
            // Passed to signalTreeNodes, which builds the vector nodes.
            get { return signalTreeNodes.ExpandVectors; }
            set { signalTreeNodes.ExpandVectors = value; }
        }

        /// <summary>
		/// Fill the tree with nodes for all modules and groups.
		/// </summary>
		public void Fill(SignalTreeMode mode)
		{
			// Rebuilds the nodes through signalTreeNodes for the given mode.
			signalTreeNodes.Fill(mode);
		}

        public Node GetSignalNode(SignalId signalId)
		{
			// Looks the node up through signalTreeNodes; the result comes back as the library's
			// Node type.
			return signalTreeNodes.GetSignalNode(signalId);
		}

        #region special Nodes handling
        /// <summary>
        /// number of special nodes
        /// </summary>
        public int NrSpecialNodes
        {
            // Count kept by signalTreeNodes, which owns the special nodes.
            get { return signalTreeNodes.NrSpecialNodes; }
        }

        /// <summary>
        /// The two overloads differ only in taking an image-list index or an Image for the node
        /// icon.
        /// </summary>
        public void AddSpecialNode(ulong id, string text, int imageIndex)
        {
            signalTreeNodes.AddSpecialNode(id, text, imageIndex);
        }

        public void AddSpecialNode(ulong id, string text, Image image)
        {
            signalTreeNodes.AddSpecialNode(id, text, image);
        }

        /// <summary>
        /// Removes the special nodes through signalTreeNodes.
        /// </summary>
        public void ClearSpecialNodes()
        {
            signalTreeNodes.ClearSpecialNodes();
        }

        /// <summary>
        /// Special nodes are found by a SignalId, although they are added with a ulong id.
        /// </summary>
        public Node GetSpecialNode(SignalId id)
        {
            return signalTreeNodes.GetSpecialNode(id);
        }
        #endregion

        /// <summary>
		/// get all signals of selected nodes
		/// and return them sorted
		/// </summary>
		/// <returns></returns>
		public CSignal[] GetSelectedSignals()
		{
			// SortedSelectedNodes gives the selection in tree order; it is sorted again below by
			// the CSignal ordering.
			var nodes = tree.SortedSelectedNodes;
			var signals = new List<CSignal>(nodes.Count);
			foreach (Node node in nodes)
			{
				// Module, group, connector and other non-signal nodes are skipped, so an empty
				// selection or one without signals gives an empty array.
				CSignal signal = node.Tag as CSignal;
				if (signal != null)
				{
					signals.Add(signal);
				}
			}
			signals.Sort();
			return signals.ToArray();
		}

		#region Check
		/// <summary>
		/// Raised from tree_BeforeCheck unless IgnoreCheckChange is set; handlers may cancel the
		/// check change through the event args.
		/// </summary>
		public event CancelNodeEventHandler TreeBeforeCheck;
		protected void OnTreeBeforeCheck(TreeControl tc, CancelNodeEventArgs e)
		{
            if (TreeBeforeCheck != null)
				TreeBeforeCheck(tc, e);
		}
		/// <summary>
		/// Raised from tree_AfterCheck only when IgnoreCheckChange is off and signalTreeNodes
		/// reports a change.
		/// </summary>
		public event NodeEventHandler TreeAfterCheck;
		protected void OnTreeAfterCheck(TreeControl tc, NodeEventArgs e)
		{
            if (TreeAfterCheck != null)
				TreeAfterCheck(tc, e);
		}

		/// <summary>
		/// If true changing the checkboxes does not update ignoredSignalids or OnTreeAfterCheck(Only used in loading...)
		/// </summary>
		[Browsable(false), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IgnoreCheckChange
		{
			// Stored in signalTreeNodes; tree_BeforeCheck and tree_AfterCheck also read it to
			// decide whether to forward events.
			get { return signalTreeNodes.IgnoreCheckChange; }
			set { signalTreeNodes.IgnoreCheckChange = value; }
		}


		public void UncheckAllNodes()
		{
			// Clears check marks through signalTreeNodes.
			signalTreeNodes.UncheckAllNodes();
		}

		/// <summary>
		/// updates all nodes considering ignored signals
		/// </summary>
		public void UpdateChecks()
		{
		    // Refreshes check marks through signalTreeNodes.
		    signalTreeNodes.UpdateChecks();
		}

		#endregion

		private void tree_BeforeCheck(TreeControl tc, CancelNodeEventArgs e)
		{
			// While IgnoreCheckChange is set the check change is not offered to listeners and
			// cannot be cancelled by them.
			if (!IgnoreCheckChange)
				OnTreeBeforeCheck(tc, e);
		}
	
		private void tree_AfterCheck(TreeControl tc, NodeEventArgs e)
		{
			if (!IgnoreCheckChange)
			{
                // signalTreeNodes updates its own state first; listeners are told only if it
                // returns true.
                if (signalTreeNodes.UpdateAfterCheck(e.Node))
				    OnTreeAfterCheck(tc, e);
			}
		}

		/// <summary>
		/// Menu handlers
		/// </summary>
		protected void mSignals_Click(object sender, System.EventArgs e)
		{
			// Going through the Mode property updates the nodes, the menu check marks and raises
			// ModeChanged in one step.
			Mode = SignalTreeMode.Signals;
		}
		
		protected void mModules_Click(object sender, System.EventArgs e)
		{
			Mode = SignalTreeMode.Modules;
		}
		
		protected void mGroups_Click(object sender, System.EventArgs e)
		{
			Mode = SignalTreeMode.Groups;
		}

		protected void mExpand_Click(object sender, System.EventArgs e)
		{
			// Acts on the whole tree, not only the node under the context menu.
			tree.ExpandAll();
		}

		protected void mCollapse_Click(object sender, System.EventArgs e)
		{
			tree.CollapseAll();
		}

        private void mShowInvalid_Click(object sender, EventArgs e)
        {
            // The current check mark stands for the current Invalid bit, so clicking flips it:
            // checked clears the bit, unchecked sets it. The Filter setter then updates the check
            // mark.
            if (mInvalidSignals.Checked)
                Filter &= ~(SignalTreeFilter.Invalid);
            else
                Filter |= (SignalTreeFilter.Invalid);
        }

		/// <summary>
		/// Adds an item to the context menu
		/// </summary>
		/// <param name="item"></param>
        public void AddContextMenuItem(ToolStripItem item)
		{
			// Items added here are appended after Collapse and keep their text as given, since the
			// localization loop ran in the constructor.
			contextMenu.Items.Add(item);
		}
		
		/// <summary>
		/// creates an image displayed during dragging
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public Bitmap CreateDragImage(Node node)
		{
			Bitmap image;
		    // Draws one node as a highlighted strip: icon at (2,2) and label at x 20.
		    string nodeText = node.Text;
            using (Graphics g = tree.CreateGraphics())
			{
				Size size = node.Bounds.Size;
				// Width adds 22 pixels for the icon and margin, height adds 5; each side is capped
				// at 255, so a node 300 pixels wide gives a 255-pixel bitmap with a cut-off label.
				image = new Bitmap(Math.Min(255, size.Width + 22), Math.Min(255, size.Height + 5), g);
                using (Graphics graph = Graphics.FromImage(image))
				{
					graph.FillRectangle(SystemBrushes.Highlight, 0, 0, image.Width, image.Height);
                    // A node without its own Image falls back to the tree's image list at its
                    // ImageIndex.
                    graph.DrawImageUnscaled(node.Image != null ? node.Image : tree.ImageList.Images[node.ImageIndex], 2, 2);
                    graph.DrawString(nodeText, tree.Font, SystemBrushes.HighlightText, 20, 2);
				}
			}
			return image;
		}

		/// <summary>
		/// create a bitmap with height maximum 255 for the selected nodes
		/// offsetY tells on which height the clicked node is in the image
		/// </summary>
		public Bitmap CreateDragImage(IList<Node> nodes, Node selectedNode, ref int offsetY)
		{
			// find selected node
            int selectedIndex = nodes.IndexOf(selectedNode);
            // Returns null when the clicked node is not in the list; tree_NodeDrag then ends the
            // drag start without dragging.
            if (selectedIndex == -1)
                return null;

            //select minimum area covering all selected nodes
            int index1 = selectedIndex;
            // index1 is inclusive and index2 exclusive; both grow out from the clicked node, one
            // row each per pass, until all rows fit or the height passes 255.
            int index2 = selectedIndex;
            // Every row is given the first node's height plus 5 pixels of spacing.
            int nodeHeight = nodes[0].Bounds.Height + 5;
            int diff = 0;
            bool stop = false;
		    while (!stop)
		    {
                // Each pass moves index1 up one row and index2 down one row while each can still
                // move. Example with 3 nodes of height 16 and the middle one clicked: rows are 21
                // pixels; pass one gives index1 0, index2 2, diff 42; pass two gives index2 3,
                // diff 63 and stops.
                if (index1 > 0)
                {
                    index1--;
                    diff += nodeHeight;
                }

                if (index2 < nodes.Count)
                {
                    index2++;
                    diff += nodeHeight;
                }

                // Once the rows exceed 255 pixels the image height is held at 255 and the rows
                // outside index1..index2 are left out of the picture.
                if (diff > 255) // to high ignore upper and lower nodes
                {
                    diff = 255;
                    stop = true;
                }

                // Both ends reached means every selected node is in the picture.
                if (index1 == 0 && index2 == nodes.Count)
                    stop = true;
		    }

            int width = 0;
            // Width comes from the widest node in the whole list, plus 22 for the icon, capped at
            // 255.
            for (int i = 0; i < nodes.Count; i++)
                width = Math.Max(width, nodes[i].Bounds.Width);
            width += 22;
            width = Math.Min(255, width);
            
            // compute offset of selected node within drag image
            float ratio = ((float)(selectedIndex - index1)) / (index2 - index1);
            offsetY = (int)(ratio*diff);
            
            // create the bitmap
            using (Graphics g = tree.CreateGraphics())
            {
                var image = new Bitmap(width, diff, g);
                using (Graphics graph = Graphics.FromImage(image))
                {
                    // Same look as the single-node image: highlighted background, icon at x 2,
                    // label at x 20, rows nodeHeight apart starting at y 2.
                    graph.FillRectangle(SystemBrushes.Highlight, 0, 0, width, diff);
                    int y = 2;
                    for (int i = index1; i < index2; i++)
                    {
                        graph.DrawImageUnscaled(nodes[i].Image != null ? nodes[i].Image : tree.ImageList.Images[nodes[i].ImageIndex], 2, y);
                        graph.DrawString(nodes[i].Text, tree.Font, SystemBrushes.HighlightText, 20, y);
                        y += nodeHeight;
                    }
                }
                return image;
            }
		}
		
		/// <summary>
		/// A drag operation has been started.
		/// </summary>
		/// <param name="tc"></param>
		/// <param name="e"></param>
		private void tree_NodeDrag(TreeControl tc, StartDragEventArgs e)
		{
            // With dragging disabled the tree's own drag start is cancelled and nothing is
            // dragged.
            if (!allowDrag)
            {
                e.Cancel = true;
                return;
            }

		    Node selectedNode = e.Node;
            // Nodes without a tag carry nothing to drag; this return leaves e.Cancel as it was.
            if (selectedNode == null || selectedNode.Tag == null)
                return;

            int offsetY = 0;
            Bitmap image = null;
		    object dragObject = null;
            bool multiSelect = (tree.SelectMode == SelectMode.MultiSelect);
            // Invalid signals go into the drag object only when the tree's filter currently shows
            // them.
            bool showInvalid = ((Filter & SignalTreeFilter.Invalid) == SignalTreeFilter.Invalid);
		    List<Node> selectedNodes = tree.SortedSelectedNodes;
		    
			// A single node, or a multi-select tree with one node selected, takes the single-node
			// path further down.
			if (multiSelect && selectedNodes.Count > 1)
			{
                image = CreateDragImage(selectedNodes, selectedNode, ref offsetY);
                if (image == null)
                    return;
			    // The whole selection is handled by the type of the first node's tag.
			    object firstTag = selectedNodes[0].Tag;
			    
				if (firstTag is CSignal)
				{
                    // Every selected node's tag is cast to CSignal and the array is sorted before
                    // it becomes the drag object.
                    var selectedSignals = new CSignal[selectedNodes.Count];
                    for (int i = 0; i < selectedNodes.Count; i++)
                    {
                        selectedSignals[i] = selectedNodes[i].Tag as CSignal;
                    }
                    Array.Sort(selectedSignals);
				    dragObject = CreateDragObject(selectedSignals);
				}
				else if (firstTag is CModule)
				{
					// check if we can create drag object for multiple modules
					var selectedModules = new List<CModule>();
					foreach (var node in selectedNodes)
					{
						if (node.Tag is CModule)
						{
							selectedModules.Add((CModule)node.Tag);
						}								
					}

					// Modules are combined into one drag object only when every selected node is a
					// module and the override agrees; the base CanCombineModulesInDragObject
					// returns false, so the base class always takes the signal list branch.
					if (selectedNodes.Count == selectedModules.Count && CanCombineModulesInDragObject(selectedModules))
					{
						dragObject = CreateCombinedModuleDragObject(selectedModules);
					}
					else
					{
						var list = new List<CSignal>();
						for (int i = 0; i < selectedNodes.Count; i++)
						{
						    // Per module, analog signals are added before digital ones; valid ones
						    // only unless invalid signals are shown, and the list is then sorted.
						    if (showInvalid && selectedNodes[i].Tag is CModule)
						    {
								list.AddRange(((CModule)selectedNodes[i].Tag).Analog);
						        list.AddRange(((CModule)selectedNodes[i].Tag).Digital);
						    }
						    else
						    {
						        var tag = selectedNodes[i].Tag;
						        if (tag is CModule)
						        {
						            var module = (CModule) tag;
						            for (int j = 0; j < module.Analog.Length; j++)
						            {
						                if (module.Analog[j].Valid)
						                    list.Add(module.Analog[j]);
						            }
						            for (int j = 0; j < module.Digital.Length; j++)
						            {
						                if (module.Digital[j].Valid)
						                    list.Add(module.Digital[j]);
						            }
						        }
						    }
						}
						list.Sort();
						dragObject = CreateDragObject(list.ToArray());
					}
				}
				else if (firstTag is CConnector)
				{
					var list = new List<CSignal>();
					for (int i = 0; i < selectedNodes.Count; i++)
					{
						// Each selected node's tag is treated as a CConnector; its signals are
						// filtered by Valid unless invalid signals are shown.
						if (showInvalid)
							list.AddRange(((CConnector)selectedNodes[i].Tag).Signals);
						else
						{
							CConnector connector = (CConnector) selectedNodes[i].Tag;
							for (int j = 0; j < connector.Signals.Length; j++)
							{
								if (connector.Signals[j].Valid)
									list.Add(connector.Signals[j]);
							}
						}
					}
					list.Sort();
					dragObject = CreateDragObject(list.ToArray());
				}
				else if (firstTag is CGroup)
				{
					var list = new List<CSignal>();
					var vectors = new List<CGroup>();
					for (int i = 0; i < selectedNodes.Count; i++)
					{
					    CGroup group = selectedNodes[i].Tag as CGroup;
					    if (group != null)
					    {
					        // Vector groups are held apart; the others are flattened with their
					        // subgroups through GetGroupSignals.
					        if (group.Vector)
					        {
					            vectors.Add(group);
					        }
					        else
					        {
					            list.AddRange(GetGroupSignals(selectedNodes[i], showInvalid));
					        }
					    }
					}

				    // Non-vector signals win: the vector groups become the drag object only when
				    // the flattened list is empty.
				    if (list.Count > 0)
				    {
				        dragObject = CreateDragObject(list.ToArray());
				    }
				    else if (vectors.Count > 0)
				    {
                        dragObject = CreateVectorDragObject(vectors.ToArray());
				    }
                    
				}
                else if (firstTag is CTechnostringConfig.CTechnostringSection)
				{
					// Section nodes contribute their node keys as text; the base
					// CreateTextDragObject returns null, so without an override this drag ends at
					// the null check below.
					List<string> list = new List<string>();
					for(int i = 0; i < selectedNodes.Count; i++)
					{
						list.Add((string) selectedNodes[i].Key);
					}
					dragObject = CreateTextDragObject(list.ToArray());
				}
                else if (selectedNodes[0].Key != null && selectedNodes[0].Key is string && ((string)selectedNodes[0].Key).StartsWith("{hd:"))
				{
					List<string> list = new List<string>();
					for(int i = 0; i < selectedNodes.Count; i++)
					{
						list.Add((string) selectedNodes[i].Key);
					}
					dragObject = CreateTextDragObject(list.ToArray());
				}
				else
				{
					return;
				}
			}
			else
			{
				image = CreateDragImage(selectedNode);
                if (image == null)
                    return;
				
				// For a single node the drag image hot spot sits 3 pixels below the bottom of the
				// image.
				offsetY = image.Height + 3;
                object firstTag = selectedNode.Tag;
                if (firstTag is CSignal)
                {
                    dragObject = CreateDragObject(new CSignal[] { firstTag as CSignal });
                }
                else if (firstTag is CModule)
                {
					CModule module = firstTag as CModule;
					dragObject = CreateModuleDragObject(module, showInvalid);
                }
				else if (firstTag is CGroup)
                {
					CGroup group = (CGroup)firstTag;
                    dragObject = CreateGroupDragObject(group, selectedNode, showInvalid);
                }
                else if (firstTag is CConnector)
                {
                    CConnector connector = firstTag as CConnector;
                    dragObject = CreateConnectorDragObject(connector, showInvalid);
                }
                else if (firstTag is CTechnostringConfig)
                {
                    // A technostring config node drags the keys of its direct child nodes; with no
                    // children nothing is dragged.
                    List<string> list = new List<string>(selectedNode.Nodes.Count);
                    foreach (Node node in selectedNode.Nodes)
				    {
					    list.Add((string) node.Key);
				    }
				    if (list.Count > 0)
				    {
					    dragObject = CreateTextDragObject(list.ToArray());
				    }
                }
				else if (firstTag is CTechnostringConfig.CTechnostringSection)
                {
					dragObject = CreateTextDragObject(new string[] { (string)selectedNode.Key });
                }
                else if (selectedNode.Key != null && selectedNode.Key is string && ((string)selectedNode.Key).StartsWith("{hd:"))
				{
					dragObject = CreateTextDragObject(new string[] { (string)selectedNode.Key });
				}
				else
				{
					return;
				}
            }

            // Factory methods may return null (the text, combined-module and custom overrides), in
            // which case no drag starts.
            if (dragObject == null)
                return;

            // The tree's own drag start is cancelled and the drag is run here with DragDropHelper
            // instead.
            e.Cancel = true;
            // Repaints the tree before the drag runs.
            this.tree.Update();
            
            // Called right before the drag, so overrides can prepare state that AfterDrag later
            // clears.
            this.BeforeDrag();
            DragDropEffects dropEffect = DragDropEffects.None;
			// The image shifts 3 pixels left of the cursor and offsetY down; the using block
			// disposes it once the drag returns.
			using (var dragImage = new DragImage(image, Color.Transparent, new Point(-3, offsetY)))
            {
				AddDragImage(dragObject, dragImage);
				// Only Copy is offered; the result is handed to AfterDrag, even when it is None.
				dropEffect = DragDropHelper.DoDragDropWithExceptions(this, dragObject, DragDropEffects.Copy);
            }
            this.AfterDrag(dropEffect, dragObject);
		}

		/// <summary>
		/// Adds drag image to drag object
		/// </summary>
		protected virtual void AddDragImage(object dragObject, object dragImage)
	    {	        
	    }

	    /// <summary>
		/// Creates the drag object from the selected signals
		/// </summary>
		protected virtual object CreateDragObject(CSignal[] signals, string name = null)
		{
			// Default drag object for signal lists; name is null for selections that are not tied
			// to a single module or connector.
			return new SignalDrag(signals, name);
		}

		/// <summary>
		/// Creates the drag object from the selected module
		/// </summary>
		protected virtual object CreateModuleDragObject(CModule module, bool bShowInvalid)
		{
            // Analog signals come before digital ones; invalid signals are left out unless
            // bShowInvalid is set. The module name goes with the drag object.
            List<CSignal> list = new List<CSignal>();
            if (bShowInvalid)
            {
                list.AddRange(module.Analog);
                list.AddRange(module.Digital);
            }
            else
            {
                for (int i = 0; i < module.Analog.Length; i++)
                {
                    if (module.Analog[i].Valid)
                        list.Add(module.Analog[i]);
                }
                for (int i = 0; i < module.Digital.Length; i++)
                {
                    if (module.Digital[i].Valid)
                        list.Add(module.Digital[i]);
                }
            }
		    return CreateDragObject(list.ToArray(), module.Name);
		}

        /// <summary>
        /// Check if drag object can be created from several modules
        /// </summary>
        protected virtual bool CanCombineModulesInDragObject(List<CModule> modules)
		{
		    // Base returns false, so multi-module drags fall back to a flat signal list.
		    return false;
		}

		/// <summary>
		/// Creates the drag object from the selected modules
		/// </summary>
		protected virtual object CreateCombinedModuleDragObject(List<CModule> modules)
		{
			// Only reached when CanCombineModulesInDragObject is overridden to return true; the
			// base returns null.
			return null;
		}
		
        /// <summary>
        /// Creates the drag object from the selected group
        /// </summary>
		protected virtual object CreateGroupDragObject(CGroup group, Node node, bool bShowInvalid)
		{
			// A vector group is dragged as a vector object and its node's children are not walked.
			if (group.Vector)
			{
				return CreateVectorDragObject(new CGroup[] {group});
			}

			List<CSignal> list = GetGroupSignals(node, bShowInvalid);
		    return CreateDragObject(list.ToArray());
		}


	    private List<CSignal> GetGroupSignals(Node node, bool bShowInvalid)
	    {
	        // Walks the node tree depth-first: each child group's signals come before the group's
	        // own Signals. Child nodes whose tag is not a CGroup, such as signal leaves, add
	        // nothing, so a group's signals come only from its Signals array. Example: a group
	        // with signals A, B and a subgroup with C gives C, A, B.
	        List<CSignal> list = new List<CSignal>();
	        CGroup group = node.Tag as CGroup;
	        if (group != null)
	        {
	            foreach (Node child in node.Nodes)
	            {
	                list.AddRange(GetGroupSignals(child, bShowInvalid));
	            }
	            if (bShowInvalid)
	            {
	                list.AddRange(group.Signals);
	            }
	            else
	            {
	                for (int i = 0; i < group.Signals.Length; i++)
	                {
	                    if (group.Signals[i].Valid)
	                        list.Add(group.Signals[i]);
	                }
	            }
	        }
	        return list;
	    }

	    /// <summary>
		/// Creates the drag object from the fullsection names
		/// </summary>
		/// <param name="fullSectionNames"></param>
		/// <returns></returns>
		protected virtual object CreateTextDragObject(string[] fullSectionNames)
		{
			// Base returns null; tree_NodeDrag then starts no drag for text nodes.
			return null;
		}
		
        /// <summary>
        /// Creates the drag object from the selected vectors
        /// </summary>
        protected virtual object CreateVectorDragObject(CGroup[] vectors)
        {
            var signals = new List<CSignal>();
            // Every signal of every vector goes in, in vector order, with no Valid filter and no
            // name.
            Array.ForEach(vectors, v => signals.AddRange(v.Signals));
            return new SignalDrag(signals.ToArray(), null);
        }

        /// <summary>
        /// Creates the drag object from the selected connector
        /// </summary>
        protected virtual object CreateConnectorDragObject(CConnector conn, bool bShowInvalid)
        {
            var list = new List<CSignal>(conn.Signals.Length);
            foreach (CSignal signal in conn.Signals)
            {
                // Keeps each signal that is valid, or every signal when bShowInvalid is set; the
                // connector name goes with the drag object.
                if (bShowInvalid || signal.Valid)
                    list.Add(signal);
            }
		    return CreateDragObject(list.ToArray(), conn.Name);
        }

		/// <summary>
		/// Override to prepare for drag and drop
		/// </summary>
		protected virtual void BeforeDrag()
		{
            
		}
		/// <summary>
		/// Override to do something after the drag and drop operation has finished
		/// </summary>
		/// <param name="effects"></param>
		protected virtual void AfterDrag(DragDropEffects effects, object dragObject)
		{
		}
				
		/// <summary>
		/// Prevent dragover and drop to tree control
		/// </summary>
		protected void tree_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Hooked to both DragOver and DragDrop of the tree, so nothing can be dropped on it.
			e.Effect = DragDropEffects.None;
		}

	    /// <summary>
	    /// Last node the tooltip was set for; the tooltip is rebuilt only when the mouse moves to
	    /// another node.
	    /// </summary>
	    private Node tipNode;
        
		/// <summary>
		/// Display signal comment or name in a tooltip
		/// </summary>
		private void tree_MouseMove(object sender, MouseEventArgs e)
		{
			// Converts the mouse position to the node under it; null when the pointer is over
			// empty space.
			Node node = tree.GetNodeAt(new Point(e.X, e.Y));
            if (node != null)
            {
				if (node != tipNode)
				{
					tipNode = node;
					CSignal signal = node.Tag as CSignal;
					if (signal != null)
					{
						string comment = signal.Comment1;
                        string comment2 = signal.Comment2;
						// In CommentAsName mode a non-empty Comment1 is replaced by the signal
						// name for the tooltip; Comment2AsName does the same for Comment2. An
						// empty comment stays empty.
						if (SignalNameMode == SignalNameMode.CommentAsName)
						{
							if (!string.IsNullOrEmpty(comment))
								comment = signal.Name;
						}
						else if (SignalNameMode == SignalNameMode.Comment2AsName)
						{
							if (!string.IsNullOrEmpty(comment2))
								comment2 = signal.Name;
						}

						// Both parts are shown on two lines when both are non-empty and
						// showComment2 is on; otherwise whichever single part is allowed, or an
						// empty tooltip.
						if (comment.Length > 0 && showComment2 && comment2.Length > 0)
						{
							commentTooltip.SetToolTip(tree, comment + "\r\n" + comment2);
						}
						else if (comment.Length > 0)
						{
							commentTooltip.SetToolTip(tree, comment);
						}
						else if (showComment2 && comment2.Length > 0)
						{
							commentTooltip.SetToolTip(tree, comment2);
						}
						else
						{
							commentTooltip.SetToolTip(tree, "");
						}
					}
					else
					{
						// Non-signal nodes clear the tooltip.
						commentTooltip.SetToolTip(tree, "");
					}
				}
            }
            else
            {
                // Clearing tipNode makes the next node under the pointer set its tooltip again,
                // even if it is the same node as before.
                tipNode = null;
                commentTooltip.SetToolTip(tree, "");
            }
		}

	}
}
