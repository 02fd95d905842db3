/*
 * Shows the signals of one data-file configuration as a tree and lets them be checked, selected
 * and dragged out as channel ids. Setting Config, Mode, Filter or BlockedTechnostring, or adding
 * or clearing special nodes, rebuilds the whole tree through Fill. Fill puts any special nodes
 * first, then a file node holding modules, groups or a flat signal list, filtered by
 * SignalTreeFilter flags. Most node keys come from the FileChannelIdParser, so callers can find
 * nodes by id. Check changes are pushed down to children and summed up to parents while
 * IgnoreCheckChange detaches the handler. Dragging turns the selected nodes' tags into a
 * ChannelDragObject and raises events before and after the drag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using System.Drawing;
using qualelia.IoConfiguration;
using qualelia.DatFile;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Properties;
using cytaRio.Shared.Gui.Data;
using CheckState = Crownwood.DotNetMagic.Controls.CheckState;

namespace qualelia.View.GraphMan.Data
{
	/// <summary>
	/// Tree control showing the signals of a data file.
	/// </summary>
	internal class FileSignalTree : System.Windows.Forms.UserControl
	{
		#region member variables

		/// <summary>
		/// Hosted tree. Node Tags hold CModule, CFileSignal, CGroup, connector base ids, info field
		/// strings or nothing for folders, and the drag and check code branches on these types.
		/// </summary>
		protected Crownwood.DotNetMagic.Controls.TreeControl tree;
		protected System.Windows.Forms.ImageList dragImageList;
		/// <summary>
		/// Null makes Fill show only the placeholder node built from emptyNodeText and
		/// emptyNodeImageIndex.
		/// </summary>
		protected qualelia.DatFile.CFileIoConfig config = null;
		/// <summary>
		/// Current layout. The Mode setter stores only Signals, Groups or Modules here.
		/// </summary>
		protected SignalTreeMode mode = SignalTreeMode.Modules;
		/// <summary>
		/// Flags that set which mode menu items are visible. The Mode setter does not check them.
		/// </summary>
		protected SignalTreeMode allowedMode = SignalTreeMode.All;
		/// <summary>
		/// Flags read by Fill to choose which signal kinds and extra nodes appear, and by
		/// tree_NodeDrag for the Invalid flag.
		/// </summary>
		protected SignalTreeFilter filter = SignalTreeFilter.Default;

		protected int emptyNodeImageIndex = 23;
		protected string emptyNodeText;
		protected bool allowDrag = true;
		protected bool expandVectors = false;
		protected System.Windows.Forms.ContextMenuStrip contextMenu;
		/// <summary>
		/// Changing it through BlockedTechnostring rebuilds the tree.
		/// </summary>
		protected string blockedTechno = string.Empty;

		/// <summary>
		/// Static, so it is shared by every instance. Changing it does not rebuild a tree; it
		/// affects node text only on the next Fill, and tooltips at once.
		/// </summary>
		public static SignalNameMode SignalNameMode;
		private System.Windows.Forms.ToolTip commentTooltip;
		private System.Windows.Forms.ToolStripMenuItem mSignals;
		private System.Windows.Forms.ToolStripMenuItem mModules;
		private System.Windows.Forms.ToolStripMenuItem mGroups;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mExpand;
		private System.Windows.Forms.ToolStripMenuItem mCollapse;
        /// <summary>
        /// True while tree_AfterCheck is unsubscribed, so check changes made by code are not
        /// propagated again.
        /// </summary>
        protected bool bIgnoreCheckChange = false;
		/// <summary>
		/// Read only by the tooltip code, to decide whether Comment2 is shown.
		/// </summary>
		protected bool showComment2 = true;
		/// <summary>
		/// Builds the keys of most nodes and the ids placed in drag objects, so it must be set
		/// before any Fill that has a config.
		/// </summary>
		protected FileChannelIdParser idParser;
		/// <summary>
		/// Modules with this number are left out in Modules mode only. It is -1 by default, and
		/// setting it takes effect on the next Fill.
		/// </summary>
		protected int blockedModNr = -1;
		/// <summary>
		/// The same Node objects are added again on every Fill after the tree is cleared, so their
		/// state lives across rebuilds.
		/// </summary>
		protected List<Node> specialNodes = new List<Node>();

		#endregion

		#region constructor etc.

		/// <summary>
		/// Does not call Fill, so the tree stays empty until Config, Mode, Filter or a special node
		/// is set.
		/// </summary>
		public FileSignalTree(FileChannelIdParser idParser)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.idParser = idParser;
			allowedMode = SignalTreeMode.All;
			tree.ImageList = SignalTreeImageList.List;
			tree.LabelEdit = false;
			dragImageList = new System.Windows.Forms.ImageList();
			dragImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;

			//Localize Context menu itmems
			System.Resources.ResourceManager rm = Resources.ResourceManager;
			// The designer stores resource key names as menu texts, and these are swapped for
			// localized strings. The separator has empty text and is skipped, and items added
			// later through AddContextMenuItem are not translated.
			foreach (ToolStripItem item in contextMenu.Items)
			{
				if (item.Text.Length > 0)
				{
					item.Text = rm.GetString(item.Text);
				}
			}

			//localize other items
			emptyNodeText = Resources.treeNoFileLoaded;

		}

		/// <summary>
		/// The components container owns the context menu and the tooltip. The base call disposes
		/// the hosted tree as a child control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion


		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Both DragDrop and DragOver of the tree go to tree_DragOver, which refuses every drop.
		/// DoubleClickExpand is None, so tree_DoubleClick does expanding itself.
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
			this.mExpand = new System.Windows.Forms.ToolStripMenuItem();
			this.mCollapse = new System.Windows.Forms.ToolStripMenuItem();
			this.commentTooltip = new System.Windows.Forms.ToolTip(this.components);
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.AutoEdit = false;
			this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
			this.tree.ContextMenuNode = this.contextMenu;
			this.tree.ContextMenuSpace = this.contextMenu;
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.DoubleClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.None;
			this.tree.FocusNode = null;
			this.tree.HotBackColor = System.Drawing.Color.Empty;
			this.tree.HotForeColor = System.Drawing.Color.Empty;
			this.tree.LabelEdit = false;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Default;
			this.tree.Size = new System.Drawing.Size(257, 355);
			this.tree.TabIndex = 0;
			this.tree.Text = "treeControl1";
			this.tree.NodeDrag += new Crownwood.DotNetMagic.Controls.StartDragEventHandler(this.tree_NodeDrag);
			this.tree.AfterCheck += new NodeEventHandler(tree_AfterCheck);
			this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
			this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
			this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
			this.tree.MouseMove +=new System.Windows.Forms.MouseEventHandler(tree_MouseMove);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSignals,
            this.mModules,
            this.mGroups,
            this.toolStripMenuItem1,
            this.mExpand,
            this.mCollapse});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(160, 142);
			// 
			// mSignals
			// 
			this.mSignals.Name = "mSignals";
			this.mSignals.Size = new System.Drawing.Size(159, 22);
			this.mSignals.Text = "treeShowSignals";
			this.mSignals.Click += new System.EventHandler(this.mSignals_Click);
			// 
			// mModules
			// 
			this.mModules.Checked = true;
			this.mModules.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mModules.Name = "mModules";
			this.mModules.Size = new System.Drawing.Size(159, 22);
			this.mModules.Text = "treeShowModules";
			this.mModules.Click += new System.EventHandler(this.mModules_Click);
			// 
			// mGroups
			// 
			this.mGroups.Name = "mGroups";
			this.mGroups.Size = new System.Drawing.Size(159, 22);
			this.mGroups.Text = "treeShowGroups";
			this.mGroups.Click += new System.EventHandler(this.mGroups_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(156, 6);
			// 
			// mExpand
			// 
			this.mExpand.Name = "mExpand";
			this.mExpand.Size = new System.Drawing.Size(159, 22);
			this.mExpand.Text = "treeExpandAll";
			this.mExpand.Click += new System.EventHandler(this.mExpand_Click);
			// 
			// mCollapse
			// 
			this.mCollapse.Name = "mCollapse";
			this.mCollapse.Size = new System.Drawing.Size(159, 22);
			this.mCollapse.Text = "treeCollapseAll";
			this.mCollapse.Click += new System.EventHandler(this.mCollapse_Click);
			// 
			// commentTooltip
			// 
			this.commentTooltip.AutoPopDelay = 5000;
			this.commentTooltip.InitialDelay = 500;
			this.commentTooltip.ReshowDelay = 500;
			// 
			// FileSignalTree
			// 
			this.Controls.Add(this.tree);
			this.Name = "FileSignalTree";
			this.Size = new System.Drawing.Size(257, 355);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region public methods and properties

		/// <summary>
		/// Compares by reference, so assigning the same instance again does not rebuild. After
		/// changing that config in place, call Fill.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CFileIoConfig Config
		{
			get { return this.config; }
			set
			{
				if (object.ReferenceEquals(this.config, value)) return;
				this.config = value;
				Fill(this.Mode);
			}
		}

		[Browsable(false)]
		public TreeControl Tree
		{
			get { return this.tree; }
		}

		/// <summary>
		/// Each of the Groups, Modules and Signals bits shows or hides its own menu item. The
		/// current Mode and the tree stay as they are.
		/// </summary>
		[DefaultValue(SignalTreeMode.All)]
		public SignalTreeMode AllowedMode
		{
			get {return allowedMode;}
			set
			{
				allowedMode = value;
				if ((allowedMode & SignalTreeMode.Groups) == SignalTreeMode.Groups)
				{
					mGroups.Visible = true;
				}
				else
				{
					mGroups.Visible = false;
				}
				if ((allowedMode & SignalTreeMode.Modules) == SignalTreeMode.Modules)
				{
					mModules.Visible = true;
				}
				else
				{
					mModules.Visible = false;
				}
				if ((allowedMode & SignalTreeMode.Signals) == SignalTreeMode.Signals)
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
		/// Any value other than Signals or Groups, such as All, is stored as Modules. Menu checks
		/// are updated first, then the tree is rebuilt, and ModeChanged is raised last, so handlers
		/// see the new nodes. Setting the current value does nothing.
		/// </summary>
		[DefaultValue(SignalTreeMode.Modules)]
		public SignalTreeMode Mode
		{
			get {return this.mode;}
			set
			{
				if (value == this.mode) return;
				this.mModules.Checked = false;
				this.mGroups.Checked = false;
				this.mSignals.Checked = false;
				switch (value)
				{
					case SignalTreeMode.Signals:
						this.mSignals.Checked = true;
						this.mode = value;
						break;
					case SignalTreeMode.Groups:
						this.mGroups.Checked = true;
						this.mode = value;
						break;
					default:
						this.mModules.Checked = true;
						this.mode = SignalTreeMode.Modules;
						break;
				}
				this.Fill(this.mode);
				if (this.ModeChanged != null) this.ModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised only by the Mode setter, after the tree has been refilled.
		/// </summary>
		public event EventHandler ModeChanged;

		/// <summary>
		/// The tree fills the control, so the flag is also forwarded to the tree, which is where
		/// drags actually arrive.
		/// </summary>
		public override bool AllowDrop
		{
			set	
			{
				base.AllowDrop = value;
				this.tree.AllowDrop = value;
			}
			get
			{
				return base.AllowDrop;
			}
		}

		/// <summary>
		/// Read when a drag starts. False cancels every drag from this tree.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowDrag
		{
			set {allowDrag = value;}
			get {return allowDrag;}
		}

		/// <summary>
		/// Rebuilds only when the flags really change.
		/// </summary>
		[DefaultValue(SignalTreeFilter.Default)]
		public SignalTreeFilter Filter
		{
			set
			{
				if (this.filter == value) return;
				this.filter = value;
				this.Fill(this.Mode);
			}
			get {return this.filter;}
		}

		/// <summary>
		/// The getter returns false for ThreeCheckboxes even though boxes are shown. The setter
		/// only switches between Checkboxes and None.
		/// </summary>
		[DefaultValue(false)]
		public bool CheckBoxes
		{
			set
			{
				if (value)
				{
					tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.Checkboxes;
				}
				else
				{
					tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.None;
				}
			}
			get
			{
				return ((tree.CheckStates != Crownwood.DotNetMagic.Controls.CheckStates.None) &&
					(tree.CheckStates != Crownwood.DotNetMagic.Controls.CheckStates.ThreeCheckboxes));
			}
		}

		/// <summary>
		/// Multiselect means the CheckBoxMouse select mode, and tree_NodeDrag uses the same test.
		/// SelectSameLevel is turned on here and is not reset when multiselect is switched off.
		/// </summary>
		[DefaultValue(false)]
		public bool MultiSelect
		{
			get 
			{
				return tree.SelectMode == SelectMode.CheckBoxMouse;
			}
			set 
			{
				if (MultiSelect == value) return;

				if (value)
				{
					tree.SelectMode = SelectMode.CheckBoxMouse;
					tree.SelectSameLevel = true;
				}
				else
				{
					tree.SelectMode = SelectMode.Default;
				}
			}
		}



		/// <summary>
		/// A changed value rebuilds the tree at once.
		/// </summary>
		public string BlockedTechnostring
		{
			get { return this.blockedTechno; }
			set
			{
				if (this.blockedTechno == value) return;
				this.blockedTechno = value;
				this.Fill(this.mode);
			}
		}

		/// <summary>
		/// Does not rebuild. The value is used on the next Fill in Modules mode.
		/// </summary>
		public int BlockedModuleNr
		{
			get {return blockedModNr;}
			set {blockedModNr = value;}
		}
		

		public bool ShowComment2
		{
			get {return showComment2;}
			set {showComment2 = value;}
		}

		/// <summary>
		/// Used only when Fill runs with a null config. An existing placeholder node keeps its old
		/// text.
		/// </summary>
		public string EmptyNodeText
		{
			get { return this.emptyNodeText; }
			set { this.emptyNodeText = value; }
		}

		public int EmptyNodeImageIndex
		{
			get { return this.emptyNodeImageIndex; }
			set { this.emptyNodeImageIndex = value; }
		}

		/// <summary>
		/// Read by CreateVectorNode while filling, so it takes effect on the next rebuild.
		/// </summary>
		public bool ExpandVectors
		{
			get { return this.expandVectors; }
			set { this.expandVectors = value; }
		}

		public int NrSpecialNodes
		{
			get {return specialNodes.Count;}
		}

		/// <summary>
		/// Wraps the id in a placeholder CFileSignal so that drags and GetSelectedSignals treat the
		/// node as a signal. The node key is SignalId.ToString(), the format GetSignalNode looks
		/// up. It turns on the SpecialNodes filter flag and rebuilds on every call. Duplicate ids
		/// are not checked.
		/// </summary>
		public void AddSpecialNode(ulong id, string text, Image image)
		{
            CFileSignal signal = new CFileSignal(new SignalId(id), "special", text, string.Empty, DataType.Float, 10000, string.Empty, string.Empty);
			Node node = new Node(text);
			node.Image = image;
			node.Tag = signal;
			node.Key = signal.Id.ToString();
			specialNodes.Add(node);
			filter |= SignalTreeFilter.SpecialNodes;
			Fill(Mode);
		}

		/// <summary>
		/// Leaves the SpecialNodes filter flag set. The rebuild simply has no special nodes to add.
		/// </summary>
		public void ClearSpecialNodes()
		{
			specialNodes.Clear();
			Fill(mode);
		}

		/// <summary>
		/// Linear search by signal id over the stored special nodes, whether or not they are shown.
		/// Returns null when none matches.
		/// </summary>
		public Node GetSpecialNode(SignalId id)
		{
			foreach (Node node in specialNodes)
			{
				CSignal sig = node.Tag as CSignal;
				if (sig != null && sig.Id == id)
				{
					return node;
				}
			}
			return null;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Uses the static SignalNameMode. It falls back to Name when the chosen comment is null or
		/// empty, or in any other mode. For example, Comment1 mode with an empty Comment1 gives
		/// Name.
		/// </summary>
		string GetSignalName(CSignal signal)
		{
			switch (SignalNameMode)
			{
				case SignalNameMode.Comment1:
					if (!string.IsNullOrEmpty(signal.Comment1)) return signal.Comment1;
					break;
				case SignalNameMode.Comment2:
					if (!string.IsNullOrEmpty(signal.Comment2)) return signal.Comment2;
					break;
			}

			return signal.Name;
		}

		/// <summary>
		/// Default overload: checkbox kept and info field subnodes added.
		/// </summary>
		Node CreateSignalNode(CFileSignal signal)
		{
			return CreateSignalNode(signal, false, true);
		}

		/// <summary>
		/// Returns null for a null or invalid signal, and every caller skips nulls. Expression
		/// signals show only the name, others show "IdString: name".
		/// </summary>
		Node CreateSignalNode(CFileSignal signal, bool hideCheckbox, bool showInfoFields)
		{
			if ((signal != null) && signal.Valid)
			{
				string text;
				string namepart = this.GetSignalName(signal);

				if (signal.IsExpression)
				{
					text = namepart;
				}
				else
				{
					text = signal.Id.IdString + ": " + namepart;
				}
				Node node = new Node(text, signal.ImageIndex);
				node.Tag = signal;
				node.Key = idParser.CreateId(signal);
				if (hideCheckbox)
					node.CheckStates = NodeCheckStates.None;

				// Each info field becomes a child node with image 164 and a key from the parser.
				// Its Tag is the string of the signal id with the field name appended, with no
				// separator.
				if (showInfoFields && signal.InfoFields != null)
				{
					string allsubnodes = signal.Id.ToString();
					foreach (string fieldName in signal.InfoFields)
					{
						Node subnode = new Node(fieldName, 164);
						subnode.Key = idParser.CreateId(signal, fieldName);
						subnode.Tag = allsubnodes + fieldName;
						node.Nodes.Add(subnode);
					}
				}
				return node;
			}
			return null;
		}

		/// <summary>
		/// Never returns null. Child signal nodes are built only when expandVectors is on, and
		/// their checkboxes are hidden.
		/// </summary>
		Node CreateVectorNode(CGroup vector, string vectorShortName, bool showInfoFields)
		{
			Node node = new Node(vectorShortName, vector.ImageIndex);
			node.Tag = vector;
			node.Key = idParser.CreateId(vector);
			if (!this.expandVectors) return node;

			foreach (CFileSignal signal in vector.Signals)
			{
				Node child = CreateSignalNode(signal, true, showInfoFields);
				if (child != null)
					node.Nodes.Add(child);
			}

			return node;
		}

		/// <summary>
		/// Walks a group path one part at a time, finding or making folder nodes with image 2, and
		/// returns the collection where the group's own node belongs. Any child whose Tag is not a
		/// CSignal counts as a folder, including group nodes. Only the last such child is compared
		/// with the part name; if it differs, a new folder is inserted right after it. So groups
		/// sharing a folder must come one after another to share one folder node. For "A\B\C", part
		/// 0 gives folder A, part 1 gives B inside A, and B's children are returned.
		/// </summary>
		private NodeCollection GetGroupParentNodes(NodeCollection nodes, string[] parts, int partIndex, ref int insertIndex)
		{
			// At the last part, insertIndex points just after the last non-signal child. New
			// groups then follow folders but come before trailing signal nodes. For children
			// [folder, group, signal] it is 2; with no such child it is 0.
			if (partIndex == parts.Length - 1) // last one, it is the endnode
			{
				insertIndex = 0;
				for (int i = nodes.Count - 1; i >= 0; --i)
				{
					if (!(nodes[i].Tag is CSignal))
					{
						insertIndex = i + 1;
						break;
					}
				}
				return nodes;
			}
			string partName = parts[partIndex];
			Node n = null;
			for (int i = nodes.Count - 1; i >= 0; --i)
			{
				if (!(nodes[i].Tag is CSignal))
				{
					if (nodes[i].Text == partName)
					{
						n = nodes[i];
						break;
					}
					else
					{
						n = new Node(partName, 2);
						nodes.Insert(i + 1, n);
						break;
					}
				}
			}
			// No folder found among the children, or the collection is empty, so the new folder is
			// appended.
			if (n == null)
			{
				n = new Node(partName, 2);
				nodes.Add(n);
			}
			return GetGroupParentNodes(n.Nodes, parts, partIndex + 1, ref insertIndex);
		}

		/// <summary>
		/// A name without a backslash gives one part, which puts the group directly under the file
		/// node.
		/// </summary>
		string[] SplitGroupName(string groupName)
		{
			return groupName.Split('\\');
		}

		#endregion

		#region Fillers

		public virtual void Fill(SignalTreeMode mode)
		{
			// Every rebuild starts from an empty tree. Check state, selection and expansion of
			// earlier nodes are lost, except on the reused special nodes.
			this.tree.Nodes.Clear();
			if (this.config == null)
			{
				Node node = new Node(emptyNodeText, emptyNodeImageIndex);
				this.tree.Nodes.Add(node);
				return;
			}

			// add special reserved node to the top of the tree
			if ((filter & SignalTreeFilter.SpecialNodes) == SignalTreeFilter.SpecialNodes)
			{
				// Special nodes go at top level, above the file node.
				foreach (Node specNode in specialNodes)
					this.tree.Nodes.Add(specNode);
			}

			//Create File node
			Node fileNode = new Node(config.FileName, 163);

			// Global info fields get an "info" folder as the file node's first child. Each child's
			// Tag is the field name, and its key comes from the parser.
			if ((filter & SignalTreeFilter.GlobalInfoFields) == SignalTreeFilter.GlobalInfoFields
				&& config.InfoFields.Count > 0)
			{
				Node infoFieldsNode = new Node("info", 54);
				foreach (string fieldname in config.InfoFields)
				{
					Node child = new Node(fieldname, 164);
					child.Tag = fieldname;
					child.Key = idParser.CreateId(fieldname);
					infoFieldsNode.Nodes.Add(child);
				}
				fileNode.Nodes.Add(infoFieldsNode);
			}

			// The file node is later found by SetFileName through its image index 163.
			this.tree.Nodes.Add(fileNode);

			bool bAnalog = (this.filter & SignalTreeFilter.Analog) == SignalTreeFilter.Analog;
			bool bDigital = (this.filter & SignalTreeFilter.Digital) == SignalTreeFilter.Digital;
			bool bVector = (this.filter & SignalTreeFilter.Vector) == SignalTreeFilter.Vector;
			bool bCamera = (this.filter & SignalTreeFilter.Camera) == SignalTreeFilter.Camera;
			bool bTechnono = (this.filter & SignalTreeFilter.Technostring) == SignalTreeFilter.Technostring;
			bool bChanInfoFields = (this.filter & SignalTreeFilter.ChannelInfoFields) == SignalTreeFilter.ChannelInfoFields;

			// With none of these five flags set, the file node keeps only the info folder.
			// ChannelInfoFields alone shows no signals.
			if (bAnalog || bDigital || bVector || bCamera || bTechnono) // if none show empty tree
			{
				switch (mode)
				{
						#region module mode
					case SignalTreeMode.Modules: //Modules mode
						foreach (CModule module in config.Modules)
						{
							// Modules with ModuleType 84 are skipped unless the Camera flag is
							// set. With Camera set, their analog signals show even without the
							// Analog flag.
							bool bIsCameraModule = (module.ModuleType == 84);
							if ((!bCamera) && (bIsCameraModule)) continue;

							if (module.ModuleNr == blockedModNr) continue; //module is already included in other tree

							// Module 3 named "X" gets the text "3. X". Module 8191 with image 33
							// is shown by its name alone.
							string text = String.Format("{0}. {1}", module.ModuleNr.ToString(), module.Name);
							if (module.ModuleNr == 8191 && (module.ImageIndex == 33))
							{
								text = module.Name;
							}

							Node moduleNode = new Node(text, module.ImageIndex);
							moduleNode.Tag = module;

							bool bHideCheckbox = false;
							CStructuredModule structuredModule = module as CStructuredModule;

							// Plain module: text signals need the Technostring flag, and other
							// analog signals need bShowAnalog. Digital signals need the Digital
							// flag.
							if (structuredModule == null)
							{
								bool bShowAnalog = bAnalog || (bCamera && bIsCameraModule);
								if (bShowAnalog || bTechnono)
								{
									for (int analogSignal = 0; analogSignal < module.Analog.Length; analogSignal++)
									{
										CFileSignal signal = module.Analog[analogSignal] as CFileSignal;
										if (signal.IsText)
										{
											if (!bTechnono) continue;
										}
										else if (!bShowAnalog) continue;

										Node signalNode = CreateSignalNode(signal, bHideCheckbox, bChanInfoFields);
										if (signalNode != null)
											moduleNode.Nodes.Add(signalNode);
									}
								}

								if (bDigital)
								{
									for (int digSignal = 0; digSignal < module.Digital.Length; digSignal++)
									{
										CFileSignal signal = module.Digital[digSignal] as CFileSignal;
										Node signalNode = CreateSignalNode(signal, bHideCheckbox, bChanInfoFields);
										if (signalNode != null)
											moduleNode.Nodes.Add(signalNode);
									}
								}
							}
							else
							{
								// Structured module: one node per connector, holding only valid
								// signals that pass the Analog or Digital flag. Connectors with no
								// signals or no passing signals are left out. The connector node's
								// Tag is its BaseId.
								for (int i = 0; i < structuredModule.Connectors.Length; ++i)
								{
									CConnector con = structuredModule.Connectors[i];
									if (con.Signals.Length == 0) continue;
									Node conNode = new Node(con.BaseId.ParentId.IdString + " " + con.Name, con.ImageIndex);
									conNode.Tag = con.BaseId;
									for (int sigIndex = 0; sigIndex < con.Signals.Length; ++sigIndex)
									{
										CFileSignal signal = con.Signals[sigIndex] as CFileSignal;
										if (signal == null || !signal.Valid) continue;
										if (signal.Digital && !bDigital) continue;
										if ((!signal.Digital) && !(bAnalog)) continue;
										Node signalNode = CreateSignalNode(signal, bHideCheckbox, bChanInfoFields);
										if (signalNode != null)
											conNode.Nodes.Add(signalNode);
									}
									if (conNode.Nodes.Count != 0)
										moduleNode.Nodes.Add(conNode);
								}
							}
							// Modules whose filtering left them empty are not shown.
							if (moduleNode.Nodes.Count > 0)
								fileNode.Nodes.Add(moduleNode);
						}
						// The "Vectors" folder is made only when the first vector group turns up,
						// so no empty folder appears.
						if (bVector)
						{
							Node vectorRootNode = null;
							foreach (CGroup group in config.Groups)
							{
								if (!group.Vector) continue;
								if (vectorRootNode == null)
								{
									vectorRootNode = new Node(Resources.treeVectors, 112);
									fileNode.Nodes.Add(vectorRootNode);
								}
								Node node = CreateVectorNode(group, group.Name, bChanInfoFields);
								if (node != null)
									vectorRootNode.Nodes.Add(node);
							}
						}
						break;
						#endregion
						#region group mode
					case SignalTreeMode.Groups: //Group mode
						List<Node> vectorNodes = new List<Node>();

						foreach (CGroup group in config.Groups)
						{
							//Split groupname into escaped parts
							string[] parts = this.SplitGroupName(group.Name);
							int insertIndex = 0;
							NodeCollection nodes = GetGroupParentNodes(fileNode.Nodes, parts, 0, ref insertIndex);

							// Vector groups show only with the Vector flag. Those with no folder
							// in their path are gathered and placed later.
							if (group.Vector)
							{
								if (bVector)
								{
									Node node = CreateVectorNode(group, parts[parts.Length - 1], bChanInfoFields);
									if (node != null)
									{
										if (parts.Length == 1)
											vectorNodes.Add(node);
										else
											nodes.Insert(insertIndex, node);
									}
								}
							}
							else
							{
								// Non-vector groups are always inserted, even when the filter
								// leaves them without signals.
								Node node = new Node(parts[parts.Length - 1], group.ImageIndex);
								node.Tag = group;
								nodes.Insert(insertIndex, node);
								for (int i = 0; i < group.Signals.Length; i++)
								{
									CFileSignal signal = group.Signals[i] as CFileSignal;
									if ((signal == null) || !signal.Valid) continue;
									if ((signal.Digital) && !bDigital) continue;
									if ((!signal.Digital) && (!bAnalog)) continue;
									Node childNode = CreateSignalNode(signal, false, bChanInfoFields);
									if (childNode != null)
										node.Nodes.Add(childNode);
								}
							}
						}
						//add separated vectors at the end
						if (fileNode.Nodes.Count > 0)
						{
							// Top-level vectors go under whatever node is last below the file node
							// at this point, which may be a group, a folder or the info folder.
							// When the file node has no children, they are dropped.
							Node proccessNode = fileNode.Nodes[fileNode.Nodes.Count - 1];
							foreach (Node n in vectorNodes)
							{
								proccessNode.Nodes.Add(n);
							}
						}
						break;
						#endregion
						#region signal mode
					// Flat list straight under the file node. Technostring, connectors and
					// blockedModNr are not used here; analog and digital signals come from each
					// module's arrays.
					case SignalTreeMode.Signals: //Signal mode
						foreach (CModule module in config.Modules)
						{
							bool bIsCameraModule = (module.ModuleType == 84);
							if ((!bCamera) && (bIsCameraModule)) continue;

							if (bAnalog)
							{
								for (int analogSignal = 0; analogSignal < module.Analog.Length; analogSignal++)
								{
									CFileSignal signal = module.Analog[analogSignal] as CFileSignal;
									Node signalNode = CreateSignalNode(signal, false, bChanInfoFields);
									if (signalNode != null)
										fileNode.Nodes.Add(signalNode);
								}
							}

							if (bDigital)
							{
								for (int digSignal = 0; digSignal < module.Digital.Length; digSignal++)
								{
									CFileSignal signal = module.Digital[digSignal] as CFileSignal;
									Node signalNode = CreateSignalNode(signal, false, bChanInfoFields);
									if (signalNode != null)
										fileNode.Nodes.Add(signalNode);
								}
							}
						}
						if (bVector)
						{
							foreach (CGroup group in config.Groups)
							{
								if (!group.Vector) continue;
								Node node = CreateVectorNode(group, group.Name, bChanInfoFields);
								if (node != null)
									fileNode.Nodes.Add(node);
							}
						}
						break;
						#endregion
				}
			}

			// Only the file node is expanded, so modules, groups and folders start collapsed.
			fileNode.Expand();
		}



		/// <summary>
		/// Renames only the first top-level node with the file image. Does nothing when there is
		/// none, for example while the placeholder is shown.
		/// </summary>
		public void SetFileName(string fileName)
		{
			foreach (Node node in tree.Nodes)
			{
				if (node.ImageIndex == 163)
				{
					node.Text = fileName;
					break;
				}
			}
		}

		/// <summary>
		/// Returns the index of the first node tagged with a CModule or CTechnostringConfig whose
		/// module number is greater than moduleNr, skipping other nodes. For modules 1, 4 and 7 and
		/// moduleNr 5, it gives the index of the node for 7. With no larger number it returns the
		/// count, which means append.
		/// </summary>
		protected int GetInsertIndex(int moduleNr, NodeCollection nodes)
		{
			foreach (Node n in nodes)
			{
				CModule module = n.Tag as CModule;
				if (module != null)
				{
					if (moduleNr < module.ModuleNr)
					{
						return n.Index;
					}
				}
				else
				{
					CTechnostringConfig techno = n.Tag as CTechnostringConfig;
					if (techno != null)
					{
						if (moduleNr < techno.ModuleNr)
						{
							return n.Index;
						}
					}
				}
			}
			return nodes.Count; //add to end;
		}

		#endregion

		#region external control
		/// <summary>
		/// Looks up by signalId.ToString(), the key format used for special nodes. Other signal
		/// nodes are keyed through idParser.
		/// </summary>
		public Node GetSignalNode(SignalId signalId)
		{
			return tree.GetNodeFromKey(signalId.ToString());
		}
        public Node GetTechnoSectionNode(string fullName)
        {
            return tree.GetNodeFromKey(PdaId.CreateTextId(fullName));
        }
		public Node GetVectorNode(string vectorName)
		{
			return tree.GetNodeFromKey(PdaId.CreateVectorId(vectorName));
		}

		/// <summary>
		/// Only selected nodes tagged with a CSignal count, sorted by the CSignal default
		/// comparison. With none, the result is an empty array.
		/// </summary>
		public CSignal[] GetSelectedSignals()
		{
            var ar = new List<CSignal>(tree.SelectedNodes.Count);
			foreach (Node n in tree.SelectedNodes)
			{
				CSignal s = n.Tag as CSignal;
				if (s != null)
					ar.Add(s);
			}
			ar.Sort();
			return ar.ToArray();
		}

		/// <summary>
		/// Raised once per user check, after children and parents have been updated.
		/// </summary>
		public event NodeEventHandler TreeAfterCheck;

		protected void OnTreeAfterCheck(TreeControl tc, NodeEventArgs e)
		{
            if (this.TreeAfterCheck!= null)
            this.TreeAfterCheck(tc, e);
		}

		/// <summary>
		/// Detaches or reattaches tree_AfterCheck. The early return on an unchanged value keeps the
		/// handler from being subscribed twice, which would make one click propagate and raise
		/// TreeAfterCheck twice.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IgnoreCheckChange
		{
			get { return bIgnoreCheckChange; }
			set
			{
				if (bIgnoreCheckChange == value) return;
				bIgnoreCheckChange = value;
				if (bIgnoreCheckChange)
					tree.AfterCheck -= new NodeEventHandler(tree_AfterCheck);
				else
					tree.AfterCheck += new NodeEventHandler(tree_AfterCheck);
			}
		}

		/// <summary>
		/// Propagation and TreeAfterCheck are suppressed while unchecking.
		/// </summary>
		public void UncheckAllNodes()
		{
			IgnoreCheckChange = true;
			UncheckNodes(tree.Nodes);
			IgnoreCheckChange = false;
		}

		/// <summary>
		/// Only descends below nodes that were not already unchecked, so children under an
		/// unchecked parent keep their own state.
		/// </summary>
		private void UncheckNodes(NodeCollection nodes)
		{
			foreach (Node node in nodes)
			{
				if (node.CheckState != CheckState.Unchecked)
				{
					node.CheckState = CheckState.Unchecked;
					if (node.Nodes.Count > 0) UncheckNodes(node.Nodes);
				}
			}
		}

		public void UpdateChecks()
		{
			UpdateChecksForNodes(tree.Nodes);
		}

		/// <summary>
		/// Rebuilds parent states bottom up from the leaves and returns the combined state of a
		/// collection. The flags mean that at least one child has that state. Children Checked and
		/// Unchecked give Mixed, all Unchecked give Unchecked, and an empty collection gives
		/// Checked. UpdateChecks drops the top-level result.
		/// </summary>
		protected CheckState UpdateChecksForNodes(NodeCollection nodes)
		{
			bool allUnchecked = false;
			bool allChecked = false;
			bool mixed = false;
			foreach (Node node in nodes)
			{
				if (node.Nodes.Count > 0) node.CheckState = UpdateChecksForNodes(node.Nodes);
				switch (node.CheckState)
				{
					case CheckState.Unchecked:
						allUnchecked = true;
						break;
					case CheckState.Checked:
						allChecked = true;
						break;
					default:
						mixed = true;
						break;
				}
			}

			if (mixed || (allChecked && allUnchecked)) return CheckState.Mixed;
			if (allUnchecked) return CheckState.Unchecked;
			return CheckState.Checked;
		}

		/// <summary>
		/// The flag is raised first so that the Checked and CheckState writes below do not re-enter
		/// this handler. The new state is pushed to all descendants, ancestors are recomputed, and
		/// only then is the event raised for the node the user changed.
		/// </summary>
		private void tree_AfterCheck(TreeControl tc, NodeEventArgs e)
		{
			if (bIgnoreCheckChange) return;

			IgnoreCheckChange = true;

			// Avoid check double propagation:
			CheckChildNodes(e.Node, e.Node.Checked);
			if (e.Node.Parent != null) UpdateCheckStateNode(e.Node.Parent);

			IgnoreCheckChange = false;
			OnTreeAfterCheck(tc, e);
		}

		/// <summary>
		/// Sets every descendant, at any depth, to the same value.
		/// </summary>
		private void CheckChildNodes(Node parentNode, bool bCheck)
		{
			foreach (Node node in parentNode.Nodes)
			{
				node.Checked = bCheck;
				if (node.Nodes.Count > 0) CheckChildNodes(node, bCheck);
			}
		}

		/// <summary>
		/// Recomputes one node from its direct children. For 3 children with 2 Checked it gives
		/// Mixed; all 3 Checked give Checked. It moves up to the parent only when this node's state
		/// really changed, which stops the climb early.
		/// </summary>
		private void UpdateCheckStateNode(Node node)
		{
			CheckState check = node.CheckState;
			int subCheck = 0;
			int subMixed = 0;
			foreach (Node subNode in node.Nodes)
			{
				CheckState subCheckState = subNode.CheckState;
				switch (subCheckState)
				{
					case CheckState.Mixed:
						subMixed++;
						break;
					case CheckState.Checked:
						subCheck++;
						break;
				}
			}
			if (subCheck == 0 && subMixed == 0)
			{
				// they're all unchecked
				node.CheckState = CheckState.Unchecked;
			}
			else if (subCheck == node.Nodes.Count && subMixed == 0)
			{
				// they're all checked
				node.CheckState = CheckState.Checked;
			}
			else
			{
				// it's somewhere in between
				node.CheckState = CheckState.Mixed;
			}
			if (check != node.CheckState && node.Parent != null) UpdateCheckStateNode(node.Parent);
		}

		#endregion

		#region Context menu

		/// <summary>
		/// Menu choices go through Mode, so they rebuild the tree and update the menu checks.
		/// Choosing the current mode does nothing.
		/// </summary>
		protected void mSignals_Click(object sender, System.EventArgs e)
		{
			this.Mode = SignalTreeMode.Signals;
		}

		protected void mModules_Click(object sender, System.EventArgs e)
		{
			this.Mode = SignalTreeMode.Modules;
		}

		protected void mGroups_Click(object sender, System.EventArgs e)
		{
			this.Mode = SignalTreeMode.Groups;
		}

		protected void mExpand_Click(object sender, System.EventArgs e)
		{
			this.tree.ExpandAll();
		}

		protected void mCollapse_Click(object sender, System.EventArgs e)
		{
			this.tree.CollapseAll();
		}

		/// <summary>
		/// Appended after the Expand and Collapse items and shown in every mode. Its text is used
		/// as given.
		/// </summary>
		public void AddContextMenuItem(ToolStripItem item)
		{
			contextMenu.Items.Add(item);
		}

		/// <summary>
		/// Disabling makes the menu's items unusable for both node and empty-space clicks, since
		/// the designer uses this one menu for both.
		/// </summary>
		public bool AllowContextMenu
		{
			get { return contextMenu.Enabled; }
			set { contextMenu.Enabled = value; }
		}
		#endregion

		#region drag images and objects
		/// <summary>
		/// Each side is capped at 255 pixels. The 22 extra pixels of width make room for the icon
		/// at x 2, with the text drawn at x 20. The caller owns the returned bitmap, which outlives
		/// the disposed Graphics objects.
		/// </summary>
		public Bitmap CreateDragImage(Node node)
		{
			Graphics g = tree.CreateGraphics();
			using (g)
			{
				Size size = node.Bounds.Size;
				Bitmap dragBitmap = new Bitmap(Math.Min(255, size.Width + 22), Math.Min(255, size.Height + 5), g);
				Graphics dragGraphics = Graphics.FromImage(dragBitmap);
				using (dragGraphics)
				{
					dragGraphics.FillRectangle(SystemBrushes.Highlight, 0, 0, dragBitmap.Width - 1, dragBitmap.Height - 1);
					dragGraphics.DrawImageUnscaled(node.Image != null ? node.Image : tree.ImageList.Images[node.ImageIndex], 2, 2);
					dragGraphics.DrawString(node.Text, tree.Font, SystemBrushes.HighlightText, 20, 2);
				}
				return dragBitmap;
			}
		}

		/// <summary>
		/// Widens a window around the selected node, one node on each side per loop, until all
		/// nodes fit or the height passes 255 and is clamped. endNode is exclusive. offsetY returns
		/// how far down the image the selected node sits. With 3 nodes, the selected one at index 1
		/// and an item height of 20, the window becomes 0 to 3 with height 60, so offsetY is 1/3 of
		/// 60, which is 20.
		/// </summary>
		public Bitmap CreateDragImage(IList<Node> nodes, Node selectedNode, ref int offsetY)
		{
			int selectedIndex = nodes.IndexOf(selectedNode);
			// A selected node not in the list gives null, and the caller then aborts the drag.
			if (selectedIndex == -1) return null;
			int startNode = selectedIndex;
			int endNode = selectedIndex;
			// Every row uses the first node's height plus 5.
			int itemHeight = nodes[0].Bounds.Height + 5;
			int height = 0;
			bool bDone = false;
			while (!bDone)
			{
				if (startNode > 0)
				{
					startNode--;
					height += itemHeight;
				}
				if (endNode < nodes.Count)
				{
					endNode ++;
					height += itemHeight;
				}
				if (height > 255)
				{
					height = 255;
					bDone = true;
				}
				if (startNode == 0 && endNode == nodes.Count) bDone = true;
			}

			int width = 0;
			for (int i = 0; i < nodes.Count; ++i)
			{
				width = Math.Max(width, nodes[i].Bounds.Width);
			}
			width += 22;
			width = Math.Min(255, width);

			float offsetFactor = (float) (selectedIndex - startNode) / (float) (endNode - startNode);
			offsetY = (int) (offsetFactor * height);

			Graphics g = tree.CreateGraphics();
			using (g)
			{
				Bitmap dragBitmap = new Bitmap(width, height, g);
				Graphics dragGraphics = Graphics.FromImage(dragBitmap);
				using (dragGraphics)
				{
					dragGraphics.FillRectangle(SystemBrushes.Highlight, 0, 0, width, height);
					int itemY = 2;
					for (int i = startNode; i < endNode; ++i)
					{
						dragGraphics.DrawImageUnscaled(nodes[i].Image != null ? nodes[i].Image : tree.ImageList.Images[nodes[i].ImageIndex], 2, itemY);
						dragGraphics.DrawString(nodes[i].Text, tree.Font, SystemBrushes.HighlightText, 20, itemY);
						itemY += itemHeight;
					}
				}
				return dragBitmap;
			}
		}

		/// <summary>
		/// Turns the dragged node, or all selected nodes in multiselect, into a drag object, then
		/// runs a WinForms drag with a drawn image. Any return before a drag object exists leaves
		/// the tree's own drag handling as it was.
		/// </summary>
		private void tree_NodeDrag(TreeControl tc, StartDragEventArgs e)
		{
			if (!allowDrag)
			{
				e.Cancel = true;
				return;
			}
			Node initiatorNode = e.Node;
            if (initiatorNode == null || initiatorNode.Tag == null) return;
			int offsetY = 0;
			Bitmap dragImage = null;
			object dragObject = null;

			bool bMultiSelect = tree.SelectMode == SelectMode.CheckBoxMouse;
			// With the Invalid flag, module, connector and group drags carry invalid signals too.
			// Otherwise only valid ones are included.
			bool bInvalid = (filter & SignalTreeFilter.Invalid) == SignalTreeFilter.Invalid;


			var list = tree.SortedSelectedNodes;
			// In a multi drag, the first selected node's tag decides how all the nodes are read.
			if (bMultiSelect && list.Count > 1) // multiple group drag
			{
				dragImage = CreateDragImage(list, initiatorNode, ref offsetY);
				if (dragImage == null) return;

				object firstTag = list[0].Tag;

				if (firstTag is CSignal)
				{
					CSignal[] array = new CSignal[list.Count];
					for (int j = 0; j < list.Count; ++j)
					{
						array[j] = list[j].Tag as CSignal;
					}
					Array.Sort(array);
					dragObject = CreateDragObject(array);
				}
				else if (firstTag is CModule)
				{
					var signals = new List<CSignal>();
					for (int i = 0; i < list.Count; ++i)
					{
						if (bInvalid && list[i].Tag is CModule)
						{
							signals.AddRange(((CModule)list[i].Tag).Analog);
							signals.AddRange(((CModule)list[i].Tag).Digital);
						}
						else
						{
							if (list[i].Tag is CModule)
							{
								CModule module = (CModule)list[i].Tag;

								for (int aa = 0; aa < module.Analog.Length; aa++)
								{
									if (module.Analog[aa].Valid)
									{
										signals.Add(module.Analog[aa]);
									}
								}

								for (int aa = 0; aa < module.Digital.Length; aa++)
								{
									if (module.Digital[aa].Valid)
									{
										signals.Add(module.Digital[aa]);
									}
								}
							}
						}
					}
					signals.Sort();
					dragObject = CreateDragObject(signals.ToArray());
				}
				else if (firstTag is CConnector)
				{
					var signals = new List<CSignal>();
					for (int i = 0; i < list.Count; ++i)
					{
						if (bInvalid)
						{
							signals.AddRange(((CConnector)list[i].Tag).Signals);
						}
						else
						{
							CConnector con = (CConnector)list[i].Tag;
							for (int aa = 0; aa < con.Signals.Length; aa++)
							{
								if (con.Signals[aa].Valid)
								{
									signals.Add(con.Signals[aa]);
								}
							}
						}
					}
					signals.Sort();
					dragObject = CreateDragObject(signals.ToArray());
				}
				else if (firstTag is CGroup)
				{
					var signals = new List<CSignal>();
					var vectors = new List<CGroup>();
					for (int i = 0; i < list.Count; ++i)
					{
						CGroup group = list[i].Tag as CGroup;
						if (group == null) continue;
						if (group.Vector)
						{
							vectors.Add(group);
						}
						else if (bInvalid)
						{
							signals.AddRange(group.Signals);
						}
						else
						{
							for (int a = 0; a < group.Signals.Length; ++a)
							{
								if (group.Signals[a].Valid)
									signals.Add(group.Signals[a]);
							}
						}
					}
					if (signals.Count > 0)
						dragObject = CreateDragObject(signals.ToArray());
					else if (vectors.Count > 0)
						dragObject = CreateVectorDragObject(vectors.ToArray());
				}
				else if (firstTag is CTechnostringConfig.CTechnostringSection)
				{
					var nodeTexts = new List<string>(list.Count);
					for (int i = 0; i < list.Count; ++i)
					{
						nodeTexts.Add((list[i].Key as String));
					}
					if (nodeTexts.Count > 0)
						dragObject = CreateTextDragObject(nodeTexts.ToArray());
				}
				else if (list[0].Key is string && ((string)(list[0].Key)).StartsWith("file0:"))
				{
					var nodeTexts = new List<string>(list.Count);
					for (int i = 0; i < list.Count; ++i)
					{
						nodeTexts.Add((list[i].Key as String));
					}
					if (nodeTexts.Count > 0)
						dragObject = CreateTextDragObject(nodeTexts.ToArray());
				}
				else
				{
					// Other tag types, such as folders or the file node, start no drag.
					return;
				}

			}
			else // single node drag
			{
				// A single node gets its own image. offsetY is set to the image height plus 3.
				dragImage = CreateDragImage(initiatorNode);
				if (dragImage == null) return;
				offsetY = dragImage.Height + 3;

				object nodeTag = initiatorNode.Tag;
				CSignal signal = nodeTag as CSignal;
				if (signal != null)
				{
					dragObject = CreateDragObject( new CSignal[] {signal});
				}
				else
				{
					CModule module = nodeTag as CModule;
					if (module != null)
					{
						var list2 = new List<CSignal>();
						if (bInvalid)
						{
							list2.AddRange(module.Analog);
							list2.AddRange(module.Digital);
						}
						else
						{
							for (int aa = 0; aa < module.Analog.Length; aa++)
							{
								if (module.Analog[aa].Valid)
								{
									list2.Add(module.Analog[aa]);
								}
							}

							for (int aa = 0; aa < module.Digital.Length; aa++)
							{
								if (module.Digital[aa].Valid)
								{
									list2.Add(module.Digital[aa]);
								}
							}
						}
						dragObject = CreateDragObject(list2.ToArray());
					}
					else
					{
						CGroup group = nodeTag as CGroup;
						if (group != null)
						{
							if (group.Vector)
							{
                                dragObject = CreateVectorDragObject(new CGroup[] { group });
							}
							else
							{
								var list2 = new List<CSignal>(group.Signals.Length);
								if (bInvalid)
								{
									list2.AddRange(group.Signals);
								}
								else
								{
									for (int i = 0; i < group.Signals.Length; i++)
									{
										if (group.Signals[i].Valid)
										{
											list2.Add(group.Signals[i]);
										}
									}
								}
								dragObject = CreateDragObject(list2.ToArray());
							}
						}
						else if (nodeTag is CTechnostringConfig)
						{
							var nodeTexts = new List<string>(initiatorNode.Nodes.Count);
							foreach (Node subNode in initiatorNode.Nodes)
							{
								nodeTexts.Add((subNode.Key as String));
							}
							if (nodeTexts.Count > 0)
								dragObject = CreateTextDragObject(nodeTexts.ToArray());
						}
						else if (nodeTag is CTechnostringConfig.CTechnostringSection)
						{
                            dragObject = CreateTextDragObject(new string[] { initiatorNode.Key as String });
						}
						else if (initiatorNode.Key is string && ((string)(initiatorNode.Key)).StartsWith("file0:"))
						{
							dragObject = CreateTextDragObject(new string[] { initiatorNode.Key as String });
						}
						else
							return;
					}
				}
			}


			
			// An empty collection, for example a module with no valid signals, gives no drag
			// object and ends here.
			if (dragObject == null) return;
			// Stops the tree control's own drag now that this control runs the drag itself. Update
			// repaints the tree before DoDragDrop blocks until the drop ends.
			e.Cancel = true;
			tree.Update();
			OnBeforeDrag();
			DragDropEffects effect = DragDropEffects.None;
			// The drag image is disposed once DoDragDrop returns. Only a ChannelDragObject carries
			// it.
			using (DragImage di = new DragImage(dragImage, Color.Transparent, new Point(-3, offsetY)))
			{
				ChannelDragObject channelObject = dragObject as ChannelDragObject;
				if (channelObject != null)
					channelObject.DragImage = di;
				effect = DoDragDrop(dragObject, DragDropEffects.Copy);
			}
			// Receives the effect chosen by the target, None when nothing was dropped.
			OnAfterDrag(effect, dragObject);
		}

		//Used with all except vector examples
		protected virtual object CreateDragObject(CSignal[] signals)
		{
			// An empty array gives null, and the drag is then aborted. One signal uses the
			// single-id constructor, several use the array constructor. Each signal is cast to
			// CFileSignal for the parser.
			if (signals.Length == 0)
				return null;

			if (signals.Length == 1)
			{
				return new ChannelDragObject(idParser.CreateId(signals[0] as CFileSignal));
			}
			else
			{
				var ids = new List<string>(signals.Length);
				for (int i = 0; i < signals.Length; ++i)
				{
					ids.Add(idParser.CreateId(signals[i] as CFileSignal));
				}
				return new ChannelDragObject(ids.ToArray());
			}

		}

		protected virtual object CreateTextDragObject(string[] fullSectionNames)
		{
			// The names are passed on unchanged as ids, following the same single or array rule as
			// CreateDragObject.
			if (fullSectionNames.Length == 0)
				return null;

			if (fullSectionNames.Length == 1)
			{
				return new ChannelDragObject(fullSectionNames[0]);
			}
			else
			{
				var ids = new List<string>(fullSectionNames.Length);
				for (int i = 0; i < fullSectionNames.Length; ++i)
				{
					ids.Add(fullSectionNames[i]);
				}
				return new ChannelDragObject(ids.ToArray());
			}

		}

		protected virtual object CreateVectorDragObject(CGroup[] vectors)
		{
			// Vector ids are built by the parser from the groups, following the same single or
			// array rule.
			if (vectors.Length == 0)
				return null;
			if (vectors.Length == 1)
			{
				return new ChannelDragObject(idParser.CreateId(vectors[0]));
			}
			else
			{
                var ids = new List<string>(vectors.Length);
				for (int i = 0; i < vectors.Length; ++i)
				{
					ids.Add(idParser.CreateId(vectors[i]));
				}
                return new ChannelDragObject(ids.ToArray());
			}
		}
		#endregion

		/// <summary>
		/// Returns null for a null node or for a node whose key is not a string.
		/// </summary>
		public virtual string GetIdFromNode(Node node)
		{
			if (node == null) return null;
			return node.Key as string;
		}

		/// <summary>
		/// A null or empty id gives null without searching the tree.
		/// </summary>
		public virtual Node GetNodeWithId(string id)
		{
			if (string.IsNullOrEmpty(id)) return null;
			return tree.GetNodeFromKey(id);
		}

		/// <summary>
		/// Raised just before DoDragDrop starts, after the drag object and image are ready.
		/// </summary>
		public event EventHandler BeforeDragEvent;

		protected void OnBeforeDrag()
		{
			if (BeforeDragEvent != null)
				BeforeDragEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raised after DoDragDrop returns, with the effect and the same drag object.
		/// </summary>
		public event Action<DragDropEffects, object> AfterDragEvent;

		protected void OnAfterDrag(DragDropEffects effects, object dragObject)
		{
			if (AfterDragEvent != null)
				AfterDragEvent(effects, dragObject);
		}

		/// <summary>
		/// Handles both DragOver and DragDrop, so nothing can be dropped on this tree even when
		/// AllowDrop is true.
		/// </summary>
		protected void tree_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
		}
		/// <summary>
		/// Last node a tooltip was set for. The tooltip is reset only when the mouse reaches a
		/// different node.
		/// </summary>
		Node tipNode;
		/// <summary>
		/// When the node text already shows a comment, because of SignalNameMode, that comment's
		/// tooltip line is replaced by the signal Name. For example, in Comment1 mode with Comment1
		/// set, the tooltip shows Name and then Comment2. Comment2 is shown only when showComment2
		/// is on. Nodes that are not signals, and empty space, clear the tooltip.
		/// </summary>
		private void tree_MouseMove(object sender, MouseEventArgs e)
		{
			Node n = tree.GetNodeAt(new Point(e.X, e.Y));
			if (n != null)
			{
				if (n != tipNode)
				{
					tipNode = n;
					CSignal sig = n.Tag as CSignal;
					if (sig != null)
					{
						string comment1 = sig.Comment1;
						string comment2 = sig.Comment2;
						if (SignalNameMode == SignalNameMode.Comment1)
						{
							if (!string.IsNullOrEmpty(comment1)) comment1 = sig.Name;
						}
						else if (SignalNameMode == SignalNameMode.Comment2)
						{
							if (!string.IsNullOrEmpty(comment2)) comment2 = sig.Name;
						}

						if ((comment1.Length > 0) && showComment2 && (comment2.Length > 0))
						{
							commentTooltip.SetToolTip(tree, comment1 + "\r\n" + comment2);
						}
						else if (comment1.Length > 0)
						{
							commentTooltip.SetToolTip(tree, comment1);
						}
						else if (showComment2 && (comment2.Length > 0))
						{
							commentTooltip.SetToolTip(tree, comment2);
						}
						else
						{
							commentTooltip.SetToolTip(tree, string.Empty);
						}
					}
					else
					{
						commentTooltip.SetToolTip(tree, string.Empty);
					}
				}
			}
			else
			{
				tipNode = null;
				commentTooltip.SetToolTip(tree, string.Empty);
			}
		}

		/// <summary>
		/// Toggles expansion only when the cursor is still over the selected node. Signal nodes are
		/// skipped, so their info field children cannot be opened by double click.
		/// </summary>
		private void tree_DoubleClick(object sender, EventArgs e)
		{
			Node n = tree.SelectedNode;
			if (n == null) return;
			if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != n) return;
			if (n.Tag is CFileSignal) return;

			if (n.IsExpanded)
			{
				n.Collapse();
			}
			else
			{
				n.Expand();
			}
		}
	}

}
