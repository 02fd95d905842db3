/*
 * A dialog that shows an I/O manager's configuration as a tree of devices, channels and signals.
 * The user picks a signal by typing its full symbol name, by browsing, or by searching, and sees
 * its comment, address and a datatype checked against the current mode. Setting XPactIoManager,
 * CurrentDataTypeMode or ContactMode clears both trees, and OnVisibleChanged rebuilds them the
 * next time the form is shown with an empty symbol tree. In selection mode OK passes the selected
 * signals to the module's AddSignal and the dialog stays open; otherwise OK and Cancel end it
 * through DialogResult. The checkbox states are read from the profile in the constructor and
 * written back on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

namespace XPactAddressbookGenerator
{
	/// <summary>
	/// Zusammenfassung für SymbolBrowser.
	/// </summary>
	class XPactSymbolBrowser : Form
	{
		/// <summary>
		/// Module that supplies the resource list and receives signals added in selection mode.
		/// </summary>
		XPactModule mXPactModule;
		bool mSelectionMode;
		/// <summary>
		/// Re-entrancy guard, set while code itself writes tbSymbol or the tree selection, so that
		/// tbSymbol_TextChanged and SymbolSelectionChanged ignore those changes instead of
		/// triggering each other.
		/// </summary>
		bool mDontEventText;
		/// <summary>
		/// Mirrors ckIgnoreTypes; when set, a digital/analog mismatch turns yellow instead of red
		/// in GetSymbolColor, and CheckDatatype accepts any signal.
		/// </summary>
		bool mIgnoreTypes;
		/// <summary>
		/// Signal last passed to SelectSignal; null when the typed text resolves to no signal.
		/// </summary>
		XPactConfigSignal mSignal;
		XPactIoManager mXPactIoManager;
		DataTypeMode mDataTypeMode;
		bool mContactMode;

		/// <summary>
		/// Selection mode allows multi-select, and OK adds signals while the form stays open;
		/// otherwise single-select and OK/Cancel close the dialog.
		/// </summary>
		public bool SelectionMode
		{
			get { return mSelectionMode; }
			set
			{
				mSelectionMode = value;
				if (!mSelectionMode)
				{
					btOK.Text = "OK";
					btCancel.Text = Ressources.GetString("Cancel");
					treeSym.SelectMode = SelectMode.Single;
					treeSearch.SelectMode = SelectMode.Single;
				}
				else
				{
					btOK.Text = Ressources.GetString("Add");
					btCancel.Text = Ressources.GetString("Close");
					treeSym.SelectMode = SelectMode.Multiple;
					treeSearch.SelectMode = SelectMode.Multiple;
				}
			}
		}

		/// <summary>
		/// mode of data type from xpact server
		/// </summary>
		public DataTypeMode CurrentDataTypeMode
		{
			get { return mDataTypeMode; }
			set
			{
				// Clearing the trees makes OnVisibleChanged rebuild them on the next show with the
				// new mode.
				if (mDataTypeMode == value)
					return;
				mDataTypeMode = value;
				treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
			}
		}

		public XPactIoManager XPactIoManager
		{
			get { return mXPactIoManager; }
			set
			{
				if (mXPactIoManager == value)
					return;
				mXPactIoManager = value;
				treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
			}
		}

		/// <summary>
		/// returns a bool defining if contacts are shown or symbols
		/// </summary>
		public bool ContactMode
		{
			get { return mContactMode; }
			set
			{
				if (mContactMode == value)
					return;
				mContactMode = value;
				treeSym.Nodes.Clear();
				treeSearch.Nodes.Clear();

				// The resource chooser is hidden in contact mode.
				cbResources.Visible = !mContactMode;
				lbResource.Visible = !mContactMode;
			}
		}

		public bool UseComment
		{
			get { return ckUseComment.Checked; }
		}

		/// <summary>
		/// sets/returns the symbol Text in the textbox
		/// </summary>
		public string SymbolText
		{
			get { return tbSymbol.Text; }
			set { tbSymbol.Text = value; }
		}

		/// <summary>
		/// sets/returns the Resource Text in the combobox
		/// </summary>
		public string ResourceText
		{
			get { return cbResources.Text; }
			set { cbResources.Text = value; }
		}

		public XPactConfigSignal SelectedSignal
		{
			get { return mSignal; }
		}


		public XPactSymbolBrowser(XPactModule module)
		{
			InitializeComponent();
			mXPactModule = module;

			var bm = Ressources.GetBitmap("XPactTree.bmp");
			imageList1.Images.AddStrip(bm);
            bm = Ressources.GetBitmap("XPact.bmp");
			imageList2.Images.AddStrip(bm);

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

			tabSymbol.ImageIndex = 1;
			tabSearch.ImageIndex = 0;
			tabSymbol.Selected = true;

			// Each option defaults to false when the profile has no entry.
			ckUseComment.Checked = qualelia.Utility.Profiler.ReadProfileBool("XPactConfig", "UseComment", false);
			ckSearchComments.Checked = qualelia.Utility.Profiler.ReadProfileBool("XPactConfig", "SearchComment", false);
            ckIgnoreTypes.Checked = qualelia.Utility.Profiler.ReadProfileBool("XPactConfig", "IgnoreTypes", false);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			qualelia.Utility.Profiler.WriteProfileBool("XPactConfig", "UseComment", ckUseComment.Checked);
			qualelia.Utility.Profiler.WriteProfileBool("XPactConfig", "SearchComment", ckSearchComments.Checked);
            qualelia.Utility.Profiler.WriteProfileBool("XPactConfig", "IgnoreTypes", ckIgnoreTypes.Checked);

			base.OnClosing(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// A rebuild only happens when the tree is empty, which is why the setters above
				// clear it.
				if (treeSym.Nodes.Count == 0)
				{
					FillSymList();
				}
				else if (cbResources.Text == "" && cbResources.Items.Count > 0)
				{
					cbResources.SelectedIndex = 0;
				}
			}
		}

		void FillSymList()
		{
			// Without a manager the tree stays empty, so the next show tries again.
			if (mXPactIoManager == null)
				return;
			// The request is asynchronous; the tree is built from whatever devices the manager
			// holds at this moment.
			if (!mXPactIoManager.IsXpConfigurationAvailable)
				mXPactIoManager.RequestXpConfigurationAsync(null);

			// The text is saved, cleared and set again so that tbSymbol_TextChanged runs against
			// the freshly built tree and reselects the matching node, even though the text ends up
			// unchanged.
			string xx = SymbolText;
			FillResList();
			FillSymTree();

			SymbolText = "";
			SymbolText = xx;
		}

		/// <summary>
		/// fills the resource combo box
		/// </summary>
		private void FillResList()
		{
			// The previous resource stays selected if it is still in the new list.
			string oldRes = ResourceText;
			cbResources.Items.Clear();
			List<string> reslist = mXPactModule.GetResources();
			if (reslist != null)
			{
				int realoldres = -1;
				for (int i = 0; i < reslist.Count; ++i)
				{
					if (reslist[i] == oldRes)
						realoldres = i;
					cbResources.Items.Add(reslist[i]);
				}

				// Falls back to the first entry: with the list [A, B], old "B" gives index 1,
				// while old "C" or an empty old text gives 0.
				if (oldRes.Length == 0 || realoldres < 0)
					realoldres = 0;
				if (cbResources.Items.Count > 0)
					cbResources.SelectedIndex = realoldres;
			}
		}

		private void FillSymTree()
		{
			FillSymTree(treeSym, false, false, "");
		}

		/// <summary>
		/// Builds root, then device, then channel, then signal nodes, dropping channels and devices
		/// left without children, so a search tree shows only branches with matches. Each device,
		/// channel and signal node gets its full symbol name as Key, which tbSymbol_TextChanged
		/// looks up with GetNodeFromKey.
		/// </summary>
		private void FillSymTree(TreeControl tree, bool searchMode, bool searchComment, string searchPattern)
		{
			tree.Nodes.Clear();

            Node root = new Node(mXPactIoManager.Name, cImageOffsetIoManager);
            root.Tag = mXPactIoManager;
            foreach (XPactConfigDevice xpDevice in mXPactIoManager.Devices)
            {
                if (ContactMode && !xpDevice.IsXPactContactConfig)
                    continue;
    
                Node dev = new Node(xpDevice.Name, cImageOffsetDevice);
				dev.Tag = xpDevice;
				dev.Key = xpDevice.GetFullSymbolName();
				foreach (XPactConfigChannel chn in xpDevice.Channels)
				{
					Node ch = new Node(chn.Name, cImageOffsetChannel);
					ch.Tag = chn;
					ch.Key = chn.GetFullSymbolName();
                    Node hierarchy = null;
					foreach (XPactConfigSignal sig in chn.Signals)
					{
						string sigTest = sig.GetFullSymbolName();
						// In search mode a signal is kept if the pattern matches its full symbol
						// name, or, with searchComment set, its comment or address.
						if (searchMode && !(
							SearchHelper.MatchString(searchPattern, sigTest) ||
							(searchComment && (
							SearchHelper.MatchString(searchPattern, sig.Comment) ||
							SearchHelper.MatchString(searchPattern, sig.Addr)
							)
							))
							)
							continue;

						// Signals with offset -1 are plain items; the others are grouped under a
						// list node.
						if (sig.Offset == -1)
						{
							Node sg = new Node(sig.Name, cImageOffsetSignalItem);
							sg.Tag = sig;
							sg.Key = sigTest;
							ch.Nodes.Add(sg);
						}
						else
						{
                            // A new group starts whenever the name does not begin with the current
                            // group's text, so consecutive "Val[0]", "Val[1]" share the group
                            // "Val" and "Other[0]" opens "Other". Group nodes get no Tag or Key.
                            if (hierarchy == null || !sig.Name.StartsWith(hierarchy.Text) )
                            {
                                int iStart = sig.Name.IndexOf('[');
                                hierarchy = new Node(sig.Name.Substring(0, iStart), cImageOffsetSignalList );
                                ch.Nodes.Add(hierarchy);
                            }
							Node sg = new Node(sig.Name, cImageOffsetSignalItem);
							sg.Tag = sig;
							sg.Key = sigTest;
                            hierarchy.Nodes.Add(sg);
						}
					}
					if (ch.Nodes.Count > 0)
						dev.Nodes.Add(ch);
				}

				if (dev.Nodes.Count > 0)
					root.Nodes.Add(dev);
			}
            // The root is added even when no device survives the filter.
            tree.Nodes.Add(root);
            root.Expand();
        }


		private void btOK_Click(object sender, System.EventArgs e)
		{
			// An empty resource defaults to the first entry before signals are added with it.
			if (cbResources.Text == "" && cbResources.Items.Count>0)
			{
				cbResources.SelectedIndex = 0;
			}

			if (mSelectionMode)
			{
				// Takes the selection from the tree on the visible tab; nodes without a signal Tag
				// (root, device, channel, group) are skipped.
				List<Node> sel = (tabSymbol.Selected ? treeSym : treeSearch).SortedSelectedNodes;
				if (sel.Count > 0)
				{

					foreach (Node n in sel)
					{
						XPactConfigSignal s = n.Tag as XPactConfigSignal;
						if (s != null)
						{
							// Stops at the first signal the module refuses, so later selected
							// signals are not added.
							if (!mXPactModule.AddSignal(s, cbResources.Text, s.DatatypeDigital, ckUseComment.Checked))
								return;
						}
					}
				}
			}
			else
                DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// In selection mode the form is only hidden, so its trees and state are reused on the
			// next show.
			if (mSelectionMode)
				Hide();
			else
                DialogResult = DialogResult.Cancel;
		}

		private bool CheckDatatype(XPactConfigSignal sig)
		{
			// Accepts every signal when types are ignored or the mode is unknown; otherwise the
			// signal's digital flag must match the mode.
			if (mIgnoreTypes || mDataTypeMode == DataTypeMode.Unknown)
				return true;
			return (mDataTypeMode == DataTypeMode.Digital) == sig.DatatypeDigital;
		}

		// events for signal tree
		private void SymbolSelectionChanged(TreeControl sender, NodeEventArgs e)
		{
			if (mDontEventText) return;

			// A null node or a node without a Tag clears the signal but keeps the typed text;
			// device and channel nodes leave everything unchanged.
			if (e.Node == null || e.Node.Tag == null)
			{
				SelectSignal(null, SymbolText, true);
				return;
			}

			XPactConfigSignal sig = e.Node.Tag as XPactConfigSignal;
			if (sig == null)
				return;
			SelectSignal(sig, sig.GetFullSymbolName(), true);
		}

		/// <summary>
		/// Updates the detail fields and OK button for s; with setText it also writes text into
		/// tbSymbol under the guard.
		/// </summary>
		void SelectSignal(XPactConfigSignal s, String text, bool setText)
		{
			mSignal = s;
			if (mSignal == null)
			{
				tbComment.Text = "";
				tbComment2.Text = "";
				tbDatatype.Text = "";
				btOK.Enabled = false;
				tbDatatype.BackColor = SystemColors.Control;
			}
			else
			{
				tbComment.Text = s.Comment;
                tbComment2.Text = s.Addr;
                tbDatatype.Text = s.DatatypeName;
				Color c = GetSymbolColor(s.DatatypeName, s.DatatypeDigital) ;
				tbDatatype.BackColor = c;
                // OK stays enabled for lime and yellow and is disabled only for red.
                btOK.Enabled = c != Color.Red;
			}

			if (setText)
			{
				mDontEventText = true;
				tbSymbol.Text = text;
				mDontEventText = false;
			}
		}

		Color GetSymbolColor(string text, bool digital)
		{
			// Red for an unknown or unsupported datatype. Lime when the mode is unknown or the
			// digital flag matches. A mismatch is yellow when types are ignored, else red.
			// Example: mode Digital, analog signal, ignore off gives red, so OK is disabled.
			CXPactDataType type = CXPactDataType.GetDatatype(text);
			if (type == null)
				return Color.Red;
			if (!type.Supported)
				return Color.Red;

			if (mDataTypeMode == DataTypeMode.Unknown || digital == (mDataTypeMode == DataTypeMode.Digital))
				return Color.Lime;
			if (mIgnoreTypes)
				return Color.Yellow;
			return Color.Red;
		}

		private void ckIgnoreTypes_CheckedChanged(object sender, System.EventArgs e)
		{
			mIgnoreTypes = ckIgnoreTypes.Checked;
			// Re-evaluates the colour and OK state for the current signal without touching the
			// text.
			SelectSignal(SelectedSignal, SymbolText, false);
		}


		private void tbSymbol_TextChanged(object sender, System.EventArgs e)
		{
			// Resolves the typed text by an exact key lookup in treeSym first. If that fails, it
			// uses SearchSignal and expands the device and then the channel found, selecting the
			// deepest node that exists. The finally block applies the selection on every return
			// path while the guard still suppresses SymbolSelectionChanged.
			if (mDontEventText) return;

			string text = tbSymbol.Text;
			mDontEventText = true;
			Node newSel = null;
			try
			{
				// Only treeSym is navigated, so its tab is brought to the front.
				tabSymbol.Selected = true;

				treeSym.DeselectAll();
				treeSearch.DeselectAll();

				if (text.Length == 0)
				{
					SelectSignal(null, text, false);
					return;
				}

				Node keyNode = treeSym.GetNodeFromKey(text);
				if (keyNode != null)
				{
					newSel = keyNode;
					SelectSignal(newSel.Tag as XPactConfigSignal, text, false);
					return;
				}

				XPactConfigDevice d;
				XPactConfigChannel c;
				XPactConfigSignal s;
				mXPactIoManager.SearchSignal(text, out d, out c, out s);

				SelectSignal(s, text, false);

				if (d == null)
					return;

				using (new WaitCursor())
				{
					Node node = treeSym.GetNodeFromKey(d.GetFullSymbolName());
					if (node == null)
						return;

					newSel = node;
					node.Expand();

					if (c == null)
						return;

					node = treeSym.GetNodeFromKey(c.GetFullSymbolName());
					if (node == null)
						return;

					newSel = node;
					node.Expand();
				}
			}
			finally
			{
				treeSym.SelectedNode = newSel;
				mDontEventText = false;
			}
		}

		private void btSearch_Click(object sender, System.EventArgs e)
		{
			using (new WaitCursor())
			{
			    treeSearch.Nodes.Clear();

                // Upper-cases the text and wraps it in wildcards for a contains match; "temp"
                // becomes "*TEMP*".
                string filter = "*" + tbSearch.Text.ToUpper() + "*";

                FillSymTree(treeSearch, true, ckSearchComments.Checked, filter);
			}
		}

		private void treeDoubleClick(object sender, EventArgs e)
		{
			TreeControl tree = sender as TreeControl;
			// A double-click acts as OK only when OK is enabled and the pointer is over the
			// selected node, not elsewhere in the tree.
			if (btOK.Enabled && tree != null && tree.SelectedNode != null)
			{
				// only handle a DoubleClick on a valid selected node
				if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
					return;

				btOK_Click(sender, e);
			}
		}


		private void tbSearch_Enter(object sender, System.EventArgs e)
		{
			// While the search box has focus, Enter runs the search instead of OK.
			AcceptButton = btSearch;
		}

		private void tbSearch_Leave(object sender, System.EventArgs e)
		{
			AcceptButton = btOK;
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tbSymbol;
		private System.Windows.Forms.Label label2;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
		private Crownwood.DotNetMagic.Controls.TreeControl treeSym;
		private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
		private Crownwood.DotNetMagic.Controls.TreeControl treeSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckUseComment;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.CheckBox ckSearchComments;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label lbResource;
		private System.Windows.Forms.ComboBox cbResources;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbDatatype;
		private System.Windows.Forms.CheckBox ckIgnoreTypes;
		private System.Windows.Forms.ImageList imageList2;
        private TextBox tbComment2;
        private Label label3;
        /// <summary>
        /// Image indexes into the strip loaded into imageList1 in the constructor.
        /// </summary>
        readonly int cImageOffsetIoManager = 1;
        readonly int cImageOffsetDevice = 2;
        readonly int cImageOffsetChannel = 3;
        readonly int cImageOffsetSignalItem = 4;
        readonly int cImageOffsetSignalList = 5;

        /// <summary>
        /// Die benutzten Ressourcen bereinigen.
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

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XPactSymbolBrowser));
			this.tbSymbol = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
			this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
			this.ckSearchComments = new System.Windows.Forms.CheckBox();
			this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.btSearch = new System.Windows.Forms.Button();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.ckUseComment = new System.Windows.Forms.CheckBox();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.lbResource = new System.Windows.Forms.Label();
			this.cbResources = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbDatatype = new System.Windows.Forms.TextBox();
			this.ckIgnoreTypes = new System.Windows.Forms.CheckBox();
            this.tbComment2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabSymbol.SuspendLayout();
            this.tabSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSymbol
            // 
            resources.ApplyResources(this.tbSymbol, "tbSymbol");
            this.tbSymbol.Name = "tbSymbol";
            this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BoldSelectedPage = true;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.ImageList = this.imageList2;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabSymbol,
            this.tabSearch});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList2, "imageList2");
            this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tabSymbol
            // 
            this.tabSymbol.Controls.Add(this.treeSym);
            this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSymbol, "tabSymbol");
            this.tabSymbol.Name = "tabSymbol";
            this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // treeSym
            // 
            this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            resources.ApplyResources(this.treeSym, "treeSym");
            this.treeSym.FocusNode = null;
            this.treeSym.HotBackColor = System.Drawing.Color.Empty;
            this.treeSym.HotForeColor = System.Drawing.Color.Empty;
            this.treeSym.ImageList = this.imageList1;
            this.treeSym.LabelEdit = false;
            this.treeSym.Name = "treeSym";
            this.treeSym.SelectedNode = null;
            this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeSym.SelectSameLevel = true;
            this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.SymbolSelectionChanged);
            this.treeSym.DoubleClick += new System.EventHandler(this.treeDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add(this.ckSearchComments);
            this.tabSearch.Controls.Add(this.treeSearch);
            this.tabSearch.Controls.Add(this.btSearch);
            this.tabSearch.Controls.Add(this.tbSearch);
            this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSearch, "tabSearch");
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSearch.Selected = false;
            this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // ckSearchComments
            // 
            resources.ApplyResources(this.ckSearchComments, "ckSearchComments");
            this.ckSearchComments.Name = "ckSearchComments";
            // 
            // treeSearch
            // 
            resources.ApplyResources(this.treeSearch, "treeSearch");
            this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            this.treeSearch.FocusNode = null;
            this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
            this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
            this.treeSearch.ImageList = this.imageList1;
            this.treeSearch.LabelEdit = false;
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.SelectedNode = null;
            this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeSearch.SelectSameLevel = true;
            this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.SymbolSelectionChanged);
            this.treeSearch.DoubleClick += new System.EventHandler(this.treeDoubleClick);
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // tbSearch
            // 
            this.tbSearch.AcceptsReturn = true;
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ckUseComment
            // 
            resources.ApplyResources(this.ckUseComment, "ckUseComment");
            this.ckUseComment.Name = "ckUseComment";
            this.ckUseComment.UseVisualStyleBackColor = true;
            // 
            // tbComment
            // 
            resources.ApplyResources(this.tbComment, "tbComment");
            this.tbComment.Name = "tbComment";
            this.tbComment.ReadOnly = true;
            // 
            // lbResource
            // 
            resources.ApplyResources(this.lbResource, "lbResource");
            this.lbResource.Name = "lbResource";
            // 
            // cbResources
            // 
            resources.ApplyResources(this.cbResources, "cbResources");
            this.cbResources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResources.FormattingEnabled = true;
            this.cbResources.Name = "cbResources";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbDatatype
            // 
            resources.ApplyResources(this.tbDatatype, "tbDatatype");
            this.tbDatatype.Name = "tbDatatype";
            this.tbDatatype.ReadOnly = true;
            // 
            // ckIgnoreTypes
            // 
            resources.ApplyResources(this.ckIgnoreTypes, "ckIgnoreTypes");
            this.ckIgnoreTypes.Name = "ckIgnoreTypes";
            this.ckIgnoreTypes.CheckedChanged += new System.EventHandler(this.ckIgnoreTypes_CheckedChanged);
            // 
            // tbComment2
            // 
            resources.ApplyResources(this.tbComment2, "tbComment2");
            this.tbComment2.Name = "tbComment2";
            this.tbComment2.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // XPactSymbolBrowser
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.tbComment2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ckIgnoreTypes);
            this.Controls.Add(this.tbDatatype);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbResources);
            this.Controls.Add(this.lbResource);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.ckUseComment);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbSymbol);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XPactSymbolBrowser";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabControl1.ResumeLayout(false);
            this.tabSymbol.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            this.tabSearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		#endregion
	}
}
