/*
 * Shows a modal or non-modal picker over a signal hierarchy: each entry in
 * rootProcessor.linkedCPUs becomes a root node, with CPUs, function blocks and signals beneath it.
 * One tab holds a browse tree whose block and signal levels are loaded only when a node is first
 * expanded; the other tab holds a tree built from search matches. Every node's Key is its
 * backslash-joined path, and that path is what tbSymbol shows. Text edits select and expand the
 * matching node, and tree selections write the text back, with selChangedInProgress stopping the
 * two from feeding each other. Changing the CPU or data-type filter empties the trees, and they
 * are refilled the next time the form becomes visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using qualelia.Client;
using qualelia.HW;
using qualelia.IoConfiguration;
using qualelia.Utility;

using System.Collections.Generic;
using qualelia.GFL;

using DataTypeMode = qualelia.Client.IoManager.DataTypeMode;


namespace qualelia.View.Forms
{
	/// <summary>
	/// Has two modes: as a dialog, OK and Cancel set DialogResult; in select mode the form stays
	/// open and OK hands each chosen signal to the parent form.
	/// </summary>
	class SDSymbolBrowser : System.Windows.Forms.Form
	{
        private TextBox tbSymbol;
        private Label label4;
        private Label label2;
        private Label label1;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabCFC;
        private TreeControl treeCFC;
        private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
        private TreeControl treeSearch;
        private Button btSearch;
        private TextBox tbSearch;
        private Button btCancel;
        private Button btOK;
        private Label lbDataType;
        private Label lbBGT;
        private Label label6;
        private Label lbCPU;
        private CheckBox ckShowAllowedOnly;
        private Label label3;
        private Label lbTimeClass;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Receives the chosen signals through HandleCFCNode when OK is pressed in select mode;
        /// when the form is built with null, rootProcessor falls back to the default root.
        /// </summary>
        private SelectSig iParent;
        private bool isInSelectMode = false;
        /// <summary>
        /// Rewritten by every InfoSetCPU call; it is null whenever the symbol shown is not a
        /// signal.
        /// </summary>
        private CIOSigObject iSelectedSignal;
        private DataTypeMode dataTypeMode = DataTypeMode.Mixed;
        /// <summary>
        /// Set while code writes tbSymbol.Text or changes the tree selection itself, so the
        /// TextChanged and AfterSelect handlers return without undoing that work.
        /// </summary>
        private bool selChangedInProgress = false;

        /// <summary>
        /// Persisted in the profile; when true, blocks without allowed signals and signals that are
        /// not fully usable are left out of both trees.
        /// </summary>
        private bool iShowOnlyAllowed = false;

        //cached root object for faster processing
        private CInformationBase rootProcessor;
        /// <summary>
        /// Null means every root entry is shown; otherwise only the linkedCPUs entry whose key
        /// equals this name is used by the fill, search and IOAllowed check loops.
        /// </summary>
        private string iCPUName = null;

        /// <summary>
        /// Upper-cased copy of the search box, set by btSearch_Click before any MatchesString call.
        /// </summary>
        private string searchString = null;
        /// <summary>
        /// Sentinel tags for placeholder child nodes; treeSig_BeforeExpand compares tags by
        /// reference to these objects to know which level still has to be loaded.
        /// </summary>
        static readonly object DummyFP = new object();
        static readonly object DummyFB = new object();
        /// <summary>
        /// Dotted CPU names are split on this character so that one CPU can be nested under another
        /// CPU node that has the same prefix.
        /// </summary>
        static readonly char[] s_separators = { '.' };

		/// <summary>
		/// Picks the root information object from the parent's module type and prefixes the title
		/// to match; a null parent uses the default root and keeps the title unchanged.
		/// </summary>
		public SDSymbolBrowser(SelectSig sigForm)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            iParent = sigForm;

            TabControlStyle.Style(tabControl1);
            tabControl1.ImageList = CSDIconLib.Images;
            tabCFC.ImageIndex = CSDIconLib.IconProcessor;
            tabSearch.ImageIndex = CSDIconLib.IconMagnifier;
            tabCFC.Selected = true;

            treeCFC.ImageList = CSDIconLib.Images;
            treeSearch.ImageList = CSDIconLib.Images;

            iShowOnlyAllowed = Profiler.ReadProfileBool("SDSignalBrowser", "ShowOnlyAllowed", true);
            // Setting Checked raises CheckedChanged, but the handler returns at once because the
            // value already equals iShowOnlyAllowed.
            ckShowAllowedOnly.Checked = iShowOnlyAllowed;

            //store root objects
            if (sigForm != null)
            {
                switch (sigForm.GetModuleType())
                {
                    case IoConfiguration.ModuleType.mEM510:
                        rootProcessor = CTdcInformation.Instance;
                        this.Text = "TDC " + this.Text;
                        break;
                    case IoConfiguration.ModuleType.mEM214:
                    case IoConfiguration.ModuleType.mEM210:
                        rootProcessor = CGlobalInformation.Instance;
                        this.Text = "FM458 " + this.Text;
                        break;
                    case IoConfiguration.ModuleType.mAM200:
                    case IoConfiguration.ModuleType.mAM201:
                        rootProcessor = CGlobalInformation.Instance;
                        this.Text = "TDC " + this.Text;
                        break;
                    default:
                        rootProcessor = CSimadynInformation.Instance;
                        this.Text = "Simadyn-D " + this.Text;
                        break;
                }
            }
            else
            {
                rootProcessor = CSimadynInformation.Instance;
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

        /// <summary>
        /// Both trees are wired to the same AfterSelect, BeforeExpand and DoubleClick handlers, so
        /// those handlers must work out which tree is involved from the sender or the node.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SDSymbolBrowser));
            this.tbSymbol = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabCFC = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeCFC = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.lbDataType = new System.Windows.Forms.Label();
            this.lbBGT = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbCPU = new System.Windows.Forms.Label();
            this.ckShowAllowedOnly = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbTimeClass = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabCFC.SuspendLayout();
            this.tabSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSymbol
            // 
            resources.ApplyResources(this.tbSymbol, "tbSymbol");
            this.tbSymbol.Name = "tbSymbol";
            this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BoldSelectedPage = true;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabCFC,
            this.tabSearch});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabCFC
            // 
            this.tabCFC.Controls.Add(this.treeCFC);
            this.tabCFC.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabCFC.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabCFC.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabCFC, "tabCFC");
            this.tabCFC.Name = "tabCFC";
            this.tabCFC.SelectBackColor = System.Drawing.Color.Empty;
            this.tabCFC.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabCFC.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // treeCFC
            // 
            this.treeCFC.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
            resources.ApplyResources(this.treeCFC, "treeCFC");
            this.treeCFC.FocusNode = null;
            this.treeCFC.HotBackColor = System.Drawing.Color.Empty;
            this.treeCFC.HotForeColor = System.Drawing.Color.Empty;
            this.treeCFC.LabelEdit = false;
            this.treeCFC.Name = "treeCFC";
            this.treeCFC.SelectedNode = null;
            this.treeCFC.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeCFC.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
            this.treeCFC.SelectOnGotFocus = true;
            this.treeCFC.SelectSameLevel = true;
            this.treeCFC.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeSig_AfterSelect);
            this.treeCFC.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.treeSig_BeforeExpand);
            this.treeCFC.DoubleClick += new System.EventHandler(this.treeControl_DoubleClick);
            // 
            // tabSearch
            // 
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
            // treeSearch
            // 
            resources.ApplyResources(this.treeSearch, "treeSearch");
            this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
            this.treeSearch.FocusNode = null;
            this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
            this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
            this.treeSearch.LabelEdit = false;
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.SelectedNode = null;
            this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
            this.treeSearch.SelectOnGotFocus = true;
            this.treeSearch.SelectSameLevel = true;
            this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeSig_AfterSelect);
            this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.treeSig_BeforeExpand);
            this.treeSearch.DoubleClick += new System.EventHandler(this.treeControl_DoubleClick);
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
            // lbDataType
            // 
            resources.ApplyResources(this.lbDataType, "lbDataType");
            this.lbDataType.BackColor = System.Drawing.Color.Lime;
            this.lbDataType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbDataType.Name = "lbDataType";
            // 
            // lbBGT
            // 
            resources.ApplyResources(this.lbBGT, "lbBGT");
            this.lbBGT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbBGT.Name = "lbBGT";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lbCPU
            // 
            resources.ApplyResources(this.lbCPU, "lbCPU");
            this.lbCPU.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbCPU.Name = "lbCPU";
            // 
            // ckShowAllowedOnly
            // 
            resources.ApplyResources(this.ckShowAllowedOnly, "ckShowAllowedOnly");
            this.ckShowAllowedOnly.Name = "ckShowAllowedOnly";
            this.ckShowAllowedOnly.CheckedChanged += new System.EventHandler(this.ckShowAllowedOnly_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbTimeClass
            // 
            resources.ApplyResources(this.lbTimeClass, "lbTimeClass");
            this.lbTimeClass.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbTimeClass.Name = "lbTimeClass";
            // 
            // SDSymbolBrowser
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbTimeClass);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lbCPU);
            this.Controls.Add(this.tbSymbol);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.ckShowAllowedOnly);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lbDataType);
            this.Controls.Add(this.lbBGT);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SDSymbolBrowser";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabControl1.ResumeLayout(false);
            this.tabCFC.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            this.tabSearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Select mode turns OK into an Add button and lets both trees select several nodes in a
        /// series; Cancel then only hides the form.
        /// </summary>
        public bool IsInSelectMode
        {
            get { return isInSelectMode; }
            set 
            {
                isInSelectMode = value;
                if (!isInSelectMode)
                {
                    btOK.Text = "OK";
                    btCancel.Text = LanguageModuleBase.StrToIni("Cancel");
                    treeCFC.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
                    treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
                }
                else
                {
                    btOK.Text = LanguageModuleBase.StrToIni("Add");
                    btCancel.Text = LanguageModuleBase.StrToIni("Close");
                    treeCFC.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.MultipleSeries;
                    treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.MultipleSeries;
                }
            }
        }
        
        /// <summary>
        /// Clears both trees only when the mode really changes; OnVisibleChanged rebuilds the
        /// browse tree when the form next becomes visible with no nodes.
        /// </summary>
        public DataTypeMode DataTypeFilter
        {
            get { return dataTypeMode; }
            set
            {
                if (dataTypeMode == value) return;
                dataTypeMode = value;
                treeCFC.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }

        /// <summary>
        /// Same clearing rule as DataTypeFilter: an unchanged name keeps the existing trees.
        /// </summary>
        public String CPUFilter
        {
            get { return iCPUName; }
            set
            {
                if (iCPUName == value) return;

                iCPUName = value;

                treeCFC.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }

        /// <summary>
        /// Setting this raises tbSymbol_TextChanged, which selects the matching node once the
        /// browse tree has been filled.
        /// </summary>
        public string Symbol
        {
            get { return tbSymbol.Text; }
            set { tbSymbol.Text = value; }
        }

        public CIOSigObject SelectedSignal
        {
            get { return iSelectedSignal; }
        }
        /// <summary>
        /// Refreshes the info labels for symObj and enables OK only when symObj is a signal shown
        /// in lime, so a CPU or block can never be confirmed. The data type label turns lime for a
        /// valid signal that fits the filter, yellow for a valid signal of the other kind, and red
        /// for an invalid one. For example, with the filter set to Digital and a valid analog
        /// signal, IsDigital false is compared with true, the result is false, and the label turns
        /// yellow.
        /// </summary>
        void InfoSetCPU(CSymbolObject symObj, string symbol, bool setTextBox)
        {
            CFBObject fb = symObj as CFBObject;
            CIOSigObject sig = symObj as CIOSigObject;
            iSelectedSignal = sig;

            Color c = SystemColors.Control;
            if (sig != null)
            {
                lbDataType.Text = sig.DataTypeString;

                if (sig.Valid)
                {
                    if (dataTypeMode == DataTypeMode.Mixed || sig.IsDigital == (dataTypeMode == DataTypeMode.Digital))
                        c = Color.Lime;
                    else
                        c = Color.Yellow;
                }
                else
                    c = Color.Red;

                lbTimeClass.Text = sig.TimeClassString;
            }
            else if (fb != null)
            {
                lbDataType.Text = "";
                lbTimeClass.Text = fb.TimeClassString;
            }
            else
            {
                lbDataType.Text = "";
                lbTimeClass.Text = "";
            }

            lbDataType.BackColor = c;
            btOK.Enabled = c == Color.Lime;

            lbBGT.Text = "";
            lbCPU.Text = "";

            // The root entry is looked up by the text before the first backslash, e.g.
            // "G\\C1\\F\\S" gives "G". A symbol without a backslash returns here, before the text
            // box update below.
            if (symbol != null && symbol.Length >= 2)
            {
                int fi = symbol.IndexOf('\\');
                if (fi < 0)
                    return;
                String BGTName = symbol.Substring(0, fi);
                CBGTObject BGTObject = rootProcessor.GetBGTObject(BGTName);
                if (BGTObject != null)
                {
                    lbBGT.Text = CBGTObject.GetBGTName(BGTObject.Name);
                    lbCPU.Text = CBGTObject.GetBGTCPU(BGTObject.Name);
                }
            }

            // The guard keeps tbSymbol_TextChanged from navigating the tree again for a node that
            // is already selected.
            if (setTextBox)
            {
                //no need to update the tree again
                selChangedInProgress = true;
                tbSymbol.Text = symbol;
                selChangedInProgress = false;
            }
        }

        /// <summary>
        /// Runs only when the form becomes visible with an empty browse tree. Each included root
        /// entry is checked, and the first one with IOAllowed false opens the configuration dialog,
        /// after which checking stops. The tree is then rebuilt, and the text is cleared and
        /// restored because assigning an unchanged value to a TextBox raises no TextChanged event;
        /// the event is needed to reselect the node for the saved symbol.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible && treeCFC.Nodes.Count == 0)
            {

                using (new WaitCursor())
                {
                    for (int i = 0; i < rootProcessor.linkedCPUs.Count; ++i)
                    {
                        string name = (string)rootProcessor.linkedCPUs.GetKey(i);
                        if (iCPUName != null && name != iCPUName)
                            continue;
                        CBGTObject bgt = (CBGTObject)rootProcessor.linkedCPUs.GetByIndex(i);
                        if (!bgt.IOAllowed)
                        {
                            FormShowConfig f = new FormShowConfig(rootProcessor);
                            f.ShowDialog(MainForm.Instance);
                            break;
                        }
                    }
                    String selected = tbSymbol.Text;
                    FillCFCTree();
                    tbSymbol.Text = "";
                    tbSymbol.Text = selected;
                }
            }
        }

        /// <summary>
        /// A node without a tag clears the info panel; tags that are not CSymbolObject, such as the
        /// placeholder sentinels, are ignored.
        /// </summary>
        void treeSig_AfterSelect(object sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            if (selChangedInProgress)
                return;

            if (e.Node == null || e.Node.Tag == null)
            {
                InfoSetCPU(null, "", true);
                return;
            }

            CSymbolObject symObj = e.Node.Tag as CSymbolObject;
            if (symObj == null)
                return;

            InfoSetCPU(symObj, e.Node.Key as string, true);
        }

        /// <summary>
        /// Treated as OK only when the cursor is over the selected node, so double-clicking empty
        /// space or another node does not confirm.
        /// </summary>
        void treeControl_DoubleClick(object sender, EventArgs e)
        {
            TreeControl tree = sender as TreeControl;
            if (btOK.Enabled && tree != null && tree.SelectedNode != null &&
				tree.GetNodeAt(tree.PointToClient(Cursor.Position)) == tree.SelectedNode)
                btOK_Click(sender, e);
        }

        /// <summary>
        /// Set while placeholder children are being replaced, so a BeforeExpand raised during that
        /// work returns at once.
        /// </summary>
        bool expandCancel = false;
        void treeSig_BeforeExpand(object sender, Crownwood.DotNetMagic.Controls.CancelNodeEventArgs e)
        {
            //avoid recursive expanding
            if (expandCancel)
                return;

            // Only the first child is tested; a placeholder is always the sole child that the node
            // creators add.
            if (e.Node.Nodes.Count < 1)
                return;

            // The placeholder is removed before filling so that it does not stay next to the real
            // children.
            if (e.Node.Nodes[0].Tag == DummyFP)
            {
                expandCancel = true;
                using (new WaitCursor())
                {
                    e.Node.Nodes.RemoveAt(0);

                    CCPUObject cpu = e.Node.Tag as CCPUObject;
                    FillCPUTree(e.Node, cpu);
                }
                expandCancel = false;
            }
            else if (e.Node.Nodes[0].Tag == DummyFB)
            {
                expandCancel = true;
                using (new WaitCursor())
                {
                    e.Node.Nodes.RemoveAt(0);

                    CFBObject fb = e.Node.Tag as CFBObject;
                    FillFBTree(e.Node, fb);
                }
                expandCancel = false;
            }
        }

        Node CreateDummyNodeFP()
        {
            Node tn = new Node("DummyFP");
            tn.Tag = DummyFP;
            return tn;
        }

        Node CreateDummyNodeFB()
        {
            Node tn = new Node("DummyFB");
            tn.Tag = DummyFB;
            return tn;
        }


        /// <summary>
        /// Root node for the browse tree: every CPU node is created right away, while the blocks
        /// under each CPU wait for their placeholder to be expanded.
        /// </summary>
        Node CreateBGTNode(CBGTObject bgt, string name)
        {
            Node TN = new Node(name, CSDIconLib.IconBGT);
            TN.Tag = bgt;
            TN.Key = name;
            foreach (CCPUObject cpu in bgt.linkedCPUs)
            {
                CreateCPUNode(TN, cpu);
            }
            return TN;
        }

        /// <summary>
        /// AutoCreateNodes may place the node under an existing sibling and shorten its text, but
        /// the Key always uses the full CPU name. For example, with a parent keyed "G" that already
        /// holds a node "A", a CPU named "A.B" appears as "B" under "A" and is keyed "G\\A.B". A
        /// placeholder is added only when blocks.Capacity is above zero.
        /// </summary>
        Node CreateCPUNode(Node pn, CCPUObject cpu)
        {
            String name = cpu.Name;
            NodeCollection bNC = AutoCreateNodes(pn.Nodes, ref name);

            Node tn = new Node(name, CSDIconLib.IconCPU);
            tn.Tag = cpu;
			tn.Key = pn.Key + "\\" + cpu.Name;
			if (cpu.blocks.Capacity > 0)
				tn.Nodes.Add(CreateDummyNodeFP());
			bNC.Add(tn);
            return tn;
        }

        /// <summary>
        /// Used by the search tree when a block path matches; the placeholder lets the block's
        /// signals load on expansion, as in the browse tree.
        /// </summary>
        Node CreateFBNode(Node pn, CFBObject fb)
        {
            Node tn = new Node(fb.Name, CSDIconLib.IconBlock);
            tn.Tag = fb;
            tn.Key = pn.Key + "\\" + fb.Name;
            tn.Nodes.Add(CreateDummyNodeFB());
            pn.Nodes.Add(tn);
            return tn;
        }

        /// <summary>
        /// Follows the colour rule of InfoSetCPU: IconSignal matches lime, IconSignalDiff matches
        /// yellow, and IconSignalForbidden matches red.
        /// </summary>
        int GetIcon(CIOSigObject sig)
        {
            if (sig.Valid)
            {
                if (dataTypeMode == DataTypeMode.Mixed || sig.IsDigital == (dataTypeMode == DataTypeMode.Digital))
                    return CSDIconLib.IconSignal;
                else
                    return CSDIconLib.IconSignalDiff;
            }
            return CSDIconLib.IconSignalForbidden;
        }

        /// <summary>
        /// Nodes that carry a signal get a new icon; every other node is searched recursively
        /// through its children.
        /// </summary>
        void SetIconCPUTree(NodeCollection coll)
        {
            foreach (Node tn in coll)
            {
                CIOSigObject sig = tn.Tag as CIOSigObject;
                if (sig != null)
                {
                    int icon = GetIcon(sig);
                    tn.ImageIndex = icon;
                    continue;
                }
                if (tn.Nodes.Count > 0)
                    SetIconCPUTree(tn.Nodes);
            }
        }

        /// <summary>
        /// Block info must be loaded before cpu.blocks is read. Each block node gets a placeholder
        /// so that its signals load on first expansion.
        /// </summary>
        private void FillCPUTree(Node node, CCPUObject cpu)
        {
            cpu.GetBlockInfoAndCreateSignals();

            String fbName = node.Key + "\\";
            foreach (CFBObject fb in cpu.blocks)
            {
                if (!iShowOnlyAllowed || fb.HasAllowedSignals((int)dataTypeMode))
                {
                    Node tn = new Node(fb.Name, CSDIconLib.IconBlock);
                    tn.Tag = fb;
                    tn.Key = fbName + fb.Name;
                    tn.Nodes.Add(CreateDummyNodeFB());
                    node.Nodes.Add(tn);
                }
            }
        }

        /// <summary>
        /// When only allowed signals are shown, a signal is kept only if GetIcon gives IconSignal,
        /// meaning it is valid and fits the data-type filter.
        /// </summary>
        private void FillFBTree(Node node, CFBObject fb)
        {
            String sigPath = node.Key + "\\";
            foreach (CIOSigObject iosig in fb.inVariableStructure)
            {
                int icon = GetIcon(iosig);
                if (!iShowOnlyAllowed || icon == CSDIconLib.IconSignal)
                {
                    Node tn = new Node(iosig.Name, icon);
                    tn.Tag = iosig;
                    tn.Key = sigPath + iosig.Name;
                    node.Nodes.Add(tn);
                }
            }
        }

        /// <summary>
        /// Search-tree root: it is tagged with the CPU's parent object, has no children yet and is
        /// expanded, so the matches added later are visible at once.
        /// </summary>
        private Node CreateBGTNode(CCPUObject cpu, String StringPath)
        {
            Node tn = new Node(StringPath, CSDIconLib.IconBGT);
            tn.Tag = cpu.Parent;
            tn.Key = StringPath;
            tn.Expand();
            return tn;
        }

        /// <summary>
        /// Creates the root through rootNode the first time any CPU under it matches; the caller
        /// adds rootNode to the search tree afterwards. Unlike the browse-tree version, the node
        /// has no placeholder and is expanded, because the matching blocks are added straight into
        /// it.
        /// </summary>
        private Node CreateCPUNode(CFBObject fb, String pathPrefix, ref Node rootNode)
        {
            CCPUObject cpu = (CCPUObject)fb.Parent;
            if (rootNode == null)
                rootNode = CreateBGTNode(cpu, pathPrefix);

            string NameWop = cpu.Name;
            NodeCollection bNC = AutoCreateNodes(rootNode.Nodes, ref NameWop);

            Node cpuNode = new Node(NameWop, CSDIconLib.IconCPU);
            cpuNode.Tag = cpu;
            cpuNode.Key = rootNode.Key + "\\" + cpu.Name;
            bNC.Add(cpuNode);
            cpuNode.Expand();

            return cpuNode;
        }

        /// <summary>
        /// Only root and CPU nodes are built here; blocks and signals are added by
        /// treeSig_BeforeExpand.
        /// </summary>
        private void FillCFCTree()
        {
            treeCFC.Nodes.Clear();

            for (int i = 0; i < rootProcessor.linkedCPUs.Count; ++i)
            {
                string name = (string)rootProcessor.linkedCPUs.GetKey(i);
                if (iCPUName != null && name != iCPUName)
                    continue;
                CBGTObject bgt = (CBGTObject)rootProcessor.linkedCPUs.GetByIndex(i);
                Node bgtNode = CreateBGTNode(bgt, name);
                treeCFC.Nodes.Add(bgtNode);
            }
        }

        /// <summary>
        /// Walks down the existing nodes named by the dotted prefix and trims those parts from
        /// name. Trace for "A.B.C" where "A" holds "B": "A" is found and name becomes "B.C", then
        /// "B" is found and name becomes "C", and a single part ends the recursion with B's
        /// children returned. If a prefix is not found, coll is returned with name left as it was.
        /// </summary>
        NodeCollection AutoCreateNodes(NodeCollection coll, ref string name)
        {
            string[] paths = name.Split(s_separators);
            if (paths.Length <= 1)
                return coll;
            foreach (Node tn in coll)
            {
                if (tn.Text == paths[0])
                {
                    name = name.Substring(paths[0].Length + 1, name.Length - paths[0].Length - 1);
                    return AutoCreateNodes(tn.Nodes, ref name);
                }
            }
            return coll;
        }

        /// <summary>
        /// Maps the typed path onto the browse tree and selects the deepest node that could be
        /// reached. An exact key lookup is tried first. Otherwise the symbol is resolved into
        /// objects, and each level is expanded in turn, because expanding fires BeforeExpand, which
        /// loads the children that the next key lookup needs. The finally block selects the node
        /// found, or null, and releases the guard.
        /// </summary>
        private void tbSymbol_TextChanged(object sender, System.EventArgs e)
        {
            if (selChangedInProgress || treeCFC.Nodes.Count == 0)
                return;

            String selected = tbSymbol.Text;

            selChangedInProgress = true;
            Node node = null;

            try
            {
                tabCFC.Selected = true;
                treeCFC.DeselectAll();
                treeSearch.DeselectAll();

                // Shorter text only clears the selection.
                if (selected.Length < 2)
                    return;

                Node nd = treeCFC.GetNodeFromKey(selected);
                if (nd != null)
                {
                    node = nd;
                    InfoSetCPU(nd.Tag as CSymbolObject, selected, false);
                    return;
                }

                int fi = selected.IndexOf('\\');
                if (fi < 0)
                    return;

                string CPUKey = selected.Substring(0, fi);
                CBGTObject BGTObject;
                CCPUObject CPUObject;
                CFBObject FBObject;
                CIOSigObject IO;

                rootProcessor.GetInfoOfSelectedSymbol(selected, out BGTObject, out CPUObject, out FBObject, out IO);

                // A path that names a block but no signal shows block info; otherwise IO is shown,
                // and IO may be null, which clears the panel.
                if (IO == null && FBObject != null)
                {
                    InfoSetCPU(FBObject, selected, false);
                }
                else
                {
                    InfoSetCPU(IO, selected, false);
                }

                if (BGTObject == null)
                    return;
                using (new WaitCursor())
                {
                    // A node keyed by the group name exists at the root only when the processor
                    // filter does not exclude that group.
                    Node nc = treeCFC.GetNodeFromKey(CPUKey);
                    if (nc == null)
                        return;
                    node = nc;
                    nc.Expand();

                    if (CPUObject == null)
                        return;

                    String KeyCPU = CPUKey + "\\" + CPUObject.Name;
                    nc = treeCFC.GetNodeFromKey(KeyCPU);
                    if (nc == null)
                    {
                        //still can't find it. probably auto-nodes in it
                        String[] paths = KeyCPU.Split(s_separators);
                        KeyCPU = paths[0];
                        for (int i = 0; i < paths.Length; ++i)
                        {
                            nc = treeCFC.GetNodeFromKey(KeyCPU);
                            if (nc == null)
                                return;
                            nc.Expand();
                            node = nc;
                            if (i != paths.Length - 1)
                                KeyCPU = KeyCPU + "." + paths[i + 1];
                        }
                    }

                    node = nc;
                    nc.Expand();

                    if (FBObject == null)
                        return;

                    // After the dotted-prefix loop KeyCPU again holds the full CPU key, so the
                    // block key is built the same way as in FillCPUTree.
                    String KeyFB = KeyCPU + "\\" + FBObject.Name;
                    nc = treeCFC.GetNodeFromKey(KeyFB);
                    if (nc == null)
                        return;

                    node = nc;
                    nc.Expand();
                    nc = treeCFC.GetNodeFromKey(selected);
                    if (nc == null)
                        return;

                    node = nc;
                    return;
                }
            }
            finally
            {
                // Runs on every return path, so the selection always reflects how far the path
                // could be followed.
                treeCFC.SelectedNode = node;
                selChangedInProgress = false;
            }
        }

        /// <summary>
        /// Builds the search tree from matches against the full backslash paths. A match at a level
        /// adds that subtree and skips searching below it: a root match adds the whole root with
        /// its CPU nodes, a CPU match adds a CPU node that loads lazily, and a block match adds a
        /// block node with a placeholder. Signals are matched only inside blocks whose own path did
        /// not match. Parent nodes are created only when the first match below them is found. Any
        /// exception is reported in a message box.
        /// </summary>
        private void btSearch_Click(object sender, System.EventArgs e)
        {
            try
            {
                InfoSetCPU(null, "", true);
                qualelia.Utility.HiResTimer HRTimer = new Utility.HiResTimer();
                HRTimer.Start();

                using (new WaitCursor())
                {
                    searchString = tbSearch.Text.ToUpper();

                    treeSearch.Nodes.Clear();
                    for (int i = 0; i < rootProcessor.linkedCPUs.Count; ++i)
                    {
                        string name = (string)rootProcessor.linkedCPUs.GetKey(i);
                        if (iCPUName != null && name != iCPUName)
                            continue;
                        CBGTObject bgt = (CBGTObject)rootProcessor.linkedCPUs.GetByIndex(i);
                        Node bgtNode = null;
                        // The continue also skips the add at the end of the loop, so the root is
                        // not added twice.
                        if (MatchesString(name))
                        {
                            bgtNode = CreateBGTNode(bgt, name);
                            treeSearch.Nodes.Add(bgtNode);
                            continue;
                        }
                        foreach (CCPUObject ccpu in bgt.linkedCPUs)
                        {
                            String cpuName = name + "\\" + ccpu.Name;
                            if (MatchesString(cpuName))
                            {
                                if (bgtNode == null)
                                    bgtNode = CreateBGTNode(ccpu, name);
                                CreateCPUNode(bgtNode, ccpu);
                                continue;
                            }

                            // Blocks must be loaded before the block and signal paths can be
                            // checked.
                            ccpu.GetBlockInfoAndCreateSignals();

                            Node cpuNode = null;
                            foreach (CFBObject fb in ccpu.blocks)
                            {
                                if (iShowOnlyAllowed && !fb.HasAllowedSignals((int)dataTypeMode))
                                    continue;

                                String fbName = cpuName + "\\" + fb.Name;
                                if (MatchesString(fbName))
                                {
                                    if (cpuNode == null)
                                        cpuNode = CreateCPUNode(fb, name, ref bgtNode);
                                    CreateFBNode(cpuNode, fb);
                                    continue;
                                }

                                Node fbNode = null;
                                foreach (CIOSigObject iosig in fb.inVariableStructure)
                                {
                                    int icon = GetIcon(iosig);
                                    if (iShowOnlyAllowed && icon != CSDIconLib.IconSignal)
                                        continue;

                                    String sigName = fbName + "\\" + iosig.Name;
                                    if (MatchesString(sigName))
                                    {
                                        if (fbNode == null)
                                        {
                                            // Built here instead of by CreateFBNode because it
                                            // holds only the matching signals and needs no
                                            // placeholder.
                                            fbNode = new Node(fb.Name, CSDIconLib.IconBlock);
                                            fbNode.Tag = fb;
                                            fbNode.Key = fbName;
                                            fbNode.Expand();
                                            if (cpuNode == null)
                                                cpuNode = CreateCPUNode(fb, name, ref bgtNode);
                                            cpuNode.Nodes.Add(fbNode);
                                        }
                                        Node sigNode = new Node(iosig.Name, icon);
                                        sigNode.Tag = iosig;
                                        sigNode.Key = sigName;
                                        fbNode.Nodes.Add(sigNode);
                                    }
                                }
                            }
                        }
                        // A root is added only when something beneath it matched.
                        if (bgtNode != null)
                            treeSearch.Nodes.Add(bgtNode);
                    }
                }
                HRTimer.Stop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //returns whether the search string is contained in the given string
        private bool MatchesString(string wut)
        {
            // The search text is compared with the whole path, so it may include backslashes to
            // match across levels.
            return wut.IndexOf(searchString) >= 0;
        }

        /// <summary>
        /// While the search box has focus, Return runs the search instead of OK.
        /// </summary>
        void tbSearch_Enter(object sender, EventArgs e)
        {
            AcceptButton = btSearch;
        }

        void tbSearch_Leave(object sender, EventArgs e)
        {
            AcceptButton = btOK;
        }
        /// <summary>
        /// Refreshes the info panel from the selection of the tab now shown; a tab without a
        /// selection clears it.
        /// </summary>
        void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            Node selNode = null;
            if (tabCFC.Selected)
                selNode = treeCFC.SelectedNode;
            else
                selNode = treeSearch.SelectedNode;

            if (selNode != null)
            {
                InfoSetCPU(selNode.Tag as CSymbolObject, selNode.Key as string, true);
            }
            else
                InfoSetCPU(null, "", true);
        }
        /// <summary>
        /// In select mode, each selected node of the active tree is passed in sorted order to the
        /// parent, skipping nodes that are not valid signals; a false return stops the remaining
        /// nodes, and the form stays open. Otherwise setting DialogResult closes the dialog.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e)
        {
            if (isInSelectMode)
            {
                foreach (Node tn in (tabCFC.Selected ? treeCFC : treeSearch).SortedSelectedNodes)
                {
                    CIOSigObject sigO = tn.Tag as CIOSigObject;
                    if (sigO == null || !sigO.Valid)
                        continue;

                    string key = tn.Key as string;
                    if (key != null)
                    {
                        if (!iParent.HandleCFCNode(key, sigO))
                            return; //cancel
                    }
                }
            }
            else
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// In select mode the form is only hidden, so its trees and state are kept for the next
        /// time it is shown.
        /// </summary>
        private void btCancel_Click(object sender, System.EventArgs e)
        {
            if (isInSelectMode)
                Hide();
            else
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Persists the new setting and rebuilds only the browse tree; the search tree keeps its
        /// old contents until the next search. Clearing and restoring the text makes TextChanged
        /// fire again, so the previous symbol is reselected.
        /// </summary>
        private void ckShowAllowedOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ckShowAllowedOnly.Checked == iShowOnlyAllowed)
                return;
            iShowOnlyAllowed = ckShowAllowedOnly.Checked;
            Profiler.WriteProfileBool("SDSignalBrowser", "ShowOnlyAllowed", iShowOnlyAllowed);
            using (new WaitCursor())
            {
                String selected = tbSymbol.Text;
                FillCFCTree();
                tbSymbol.Text = "";
                tbSymbol.Text = selected;
            }
        }
    }
}
