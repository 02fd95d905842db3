/*
 * Implements a dialog that browses the modules and variables of one symbol file and picks variable
 * addresses from them. FilePath names the file, and WebSyncSymbolManager resolves it to the loaded
 * file. Each time the form becomes visible, LoadCFC builds a module tree whose variable lists are
 * filled in only when a module is expanded. A second tab holds a flat wildcard search. Typing an
 * address, selecting a node and moving the array-index spinner each update the others, so every
 * programmatic change is wrapped in m_bProgrammaticChange to stop the handlers from feeding back
 * into each other. OK either registers the selected variables in the VariableHash or
 * SavVariableHash given to the constructor (Add mode), or ends the modal dialog so the caller can
 * read SelectedVariable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    // dialog to lookup module and variable addresses from m1 configuration files. 
    // this browser should work with all PDA clients but is M1 specific.
    internal class SymbolEditor : Form
    {

        #region web sync

        /// <summary>
        /// Indices into the icon strip loaded from M1Symbols.bmp. The tree code also uses
        /// ImageIndex to tell node kinds apart: UpdateNodeHierarchy treats only iconModuleFolder
        /// nodes as folders and inserts new folders before the first iconVariable node. Changing
        /// these values therefore changes lookup and ordering, not just the pictures. iconVariable
        /// and iconMCFCTask share the value 3.
        /// </summary>
        protected static readonly int iconModuleSymbol = 2;
        protected static readonly int iconModuleFolder = 0;
        protected static readonly int iconVariable = 3;
        protected static readonly int iconMCFCTask = 3;
        protected static readonly int iconSearchTabMCFCTask = 4;

        #endregion

        #region fields


        /// <summary>
        /// '/' separates module path parts and '.' separates structure or array members.
        /// GenerateNodeHierarchyFromList and UpdateNodeHierarchy split names on both characters,
        /// while TrimOperand and onAddressChanged use only '/'.
        /// </summary>
        protected static readonly char cSeparator = '/';
        protected static readonly char cArraySeparator = '.';
        /// <summary>
        /// Shown in the type, access and length labels when no variable is selected.
        /// </summary>
        protected static readonly string cUnknownComponent = "??";

        /// <summary>
        /// Identity objects used as Tag on placeholder child nodes. onBeforeExpand compares by
        /// reference, so only a node created by CreateDummyModuleNode triggers lazy loading of a
        /// module.
        /// </summary>
        protected static readonly object cModuleMarker = new object();
        protected static readonly object cVariableMarker = new object();

        // locals
        bool m_bAdd;
        /// <summary>
        /// Set while code itself changes the address text, tab or tree selection, so
        /// onAddressChanged, onSelected and onTabChanged do not react to their own side effects.
        /// </summary>
        bool m_bProgrammaticChange;
        /// <summary>
        /// When true, variables that are neither Allowed nor (under m_bIOMgrRestricted)
        /// IoManagerAllowed are hidden from the tree and the search results. The value is persisted
        /// in the profile.
        /// </summary>
        bool m_bShowOnlyAllowed;
        /// <summary>
        /// When false, array component nodes are not attached under their array and are left out of
        /// search results. The value is persisted in the profile.
        /// </summary>
        bool m_bShowArrayComps;
        /// <summary>
        /// Backing field of IOManagerRestricted. When true, only IoManagerAllowed variables are
        /// listed at all, and the two filter checkboxes are hidden.
        /// </summary>
        bool m_bRestrictedView;
        /// <summary>
        /// Set only by the SavVariableHash constructor. It widens "allowed" so that an
        /// IoManagerAllowed variable also counts, in the filters, in the OK check and in the colour
        /// check.
        /// </summary>
        bool m_bIOMgrRestricted;

        /// <summary>
        /// Path of the symbol file. It prefixes every address typed into tbVariable before lookup.
        /// </summary>
        string m_address;
        DataTypeMode m_DataTypeMode;
        VariableHash m_varhash;


        
        SavVariableHash m_savhash;
        /// <summary>
        /// Symbol file resolved for m_address, or null when nothing is loaded. While it is null,
        /// address lookup and search do nothing.
        /// </summary>
        WebSyncSymbolFile m_currentModule;
        M1Variable m_currentVariable;
        /// <summary>
        /// Set while the spinner's bounds and value are assigned from a variable, so
        /// onSpArrayChanged does not write them back.
        /// </summary>
        bool m_bExpanding;
        /// <summary>
        /// Re-entry guard for onBeforeExpand while it fills a module's children.
        /// </summary>
        bool m_bExpandError;
        string m_searchstring;

        #endregion

        // construct this dialog with the specified hash for updating
        public SymbolEditor(VariableHash hash)
        {
            
            // InitializeComponent must run before the controls are touched in Setup.
            m_searchstring = "";

            InitializeComponent();

            m_varhash = hash;

            // don't really like this to be here
            m_savhash = null;

            Setup();
        }

        /// <summary>
        /// Used for the I/O manager. m_bIOMgrRestricted lets IoManagerAllowed variables pass the
        /// allowed checks and makes the checkboxes hidden. Setup then reads m_bShowOnlyAllowed from
        /// the profile.
        /// </summary>
        public SymbolEditor(SavVariableHash hash)
        {
            m_searchstring = "";

            InitializeComponent();

            m_savhash = hash;
            m_varhash = null;

            m_bIOMgrRestricted = true;
            m_bShowOnlyAllowed = true;

            Setup();
        }

        void Setup()
        {
            // Assigning through the DataTypeMode property clears both trees whenever the mode
            // actually changes.
            m_bAdd = true;
            DataTypeMode = DataTypeMode.Auto;
            m_address = FilePath;
            lbDeviceName.Text = m_address;
            // load the icon strip for the variable and module views
            Bitmap bmp = Loc.LoadBitmap("M1Symbols.bmp");
            // Splitting the strip into images gives the icon indices declared at the top of the
            // class.
            imageList1.Images.AddStrip(bmp);

            // Setting Checked below raises CheckedChanged. The handlers return at once because the
            // field already matches, so the tree is not rebuilt during construction.
            m_bShowOnlyAllowed = Profiler.ReadProfileBool("M1VariableBrowser", "ShowOnlyAllowed", true);
            ckShowAllowedOnly.Checked = m_bShowOnlyAllowed;
            m_bShowArrayComps = Profiler.ReadProfileBool("M1VariableBrowser", "ShowArrayComps", true);
            ckShowArrayComps.Checked = m_bShowArrayComps;

            TabControlStyle.Style(tabControl1);
            tabCFC.ImageIndex = iconMCFCTask;
            tabSearch.ImageIndex = iconSearchTabMCFCTask;

            // The designer sets SelectedIndex to 1 (the search tab), so the tree tab is selected
            // explicitly here.
            tabCFC.Selected = true;

            ckShowAllowedOnly.Visible = !IOManagerRestricted;
            ckShowArrayComps.Visible = !IOManagerRestricted;
        }

        /// <summary>
        /// Releases the designer-created components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated layout. Both trees share the same select, deselect, expand and
        /// double-click handlers, so every handler must work out which tree is active from
        /// tabCFC.Selected or from the sender.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolEditor));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmSymbols = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sortBySymbolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortByOperandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lbAddress = new System.Windows.Forms.Label();
            this.lbVariable = new System.Windows.Forms.Label();
            this.lbTypeNoVar = new System.Windows.Forms.Label();
            this.lbLengthNoVar = new System.Windows.Forms.Label();
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.tbVariable = new System.Windows.Forms.TextBox();
            this.lbDataType = new System.Windows.Forms.Label();
            this.lbLength = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbArrayIndexNoVar = new System.Windows.Forms.Label();
            this.spArrayIndex = new System.Windows.Forms.NumericUpDown();
            this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.tabCFC = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeCFC = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.ckShowAllowedOnly = new System.Windows.Forms.CheckBox();
            this.lbAccessNoVar = new System.Windows.Forms.Label();
            this.lbAccess = new System.Windows.Forms.Label();
            this.ckShowArrayComps = new System.Windows.Forms.CheckBox();
            this.cmSymbols.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spArrayIndex)).BeginInit();
            this.tabSearch.SuspendLayout();
            this.tabCFC.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // cmSymbols
            // 
            this.cmSymbols.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortBySymbolToolStripMenuItem,
            this.sortByOperandToolStripMenuItem});
            this.cmSymbols.Name = "cmSymbols";
            resources.ApplyResources(this.cmSymbols, "cmSymbols");
            // 
            // sortBySymbolToolStripMenuItem
            // 
            this.sortBySymbolToolStripMenuItem.Checked = true;
            this.sortBySymbolToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sortBySymbolToolStripMenuItem.Name = "sortBySymbolToolStripMenuItem";
            resources.ApplyResources(this.sortBySymbolToolStripMenuItem, "sortBySymbolToolStripMenuItem");
            // 
            // sortByOperandToolStripMenuItem
            // 
            this.sortByOperandToolStripMenuItem.Name = "sortByOperandToolStripMenuItem";
            resources.ApplyResources(this.sortByOperandToolStripMenuItem, "sortByOperandToolStripMenuItem");
            // 
            // lbAddress
            // 
            resources.ApplyResources(this.lbAddress, "lbAddress");
            this.lbAddress.Name = "lbAddress";
            // 
            // lbVariable
            // 
            resources.ApplyResources(this.lbVariable, "lbVariable");
            this.lbVariable.Name = "lbVariable";
            // 
            // lbTypeNoVar
            // 
            resources.ApplyResources(this.lbTypeNoVar, "lbTypeNoVar");
            this.lbTypeNoVar.Name = "lbTypeNoVar";
            // 
            // lbLengthNoVar
            // 
            resources.ApplyResources(this.lbLengthNoVar, "lbLengthNoVar");
            this.lbLengthNoVar.Name = "lbLengthNoVar";
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lbDeviceName, "lbDeviceName");
            this.lbDeviceName.Name = "lbDeviceName";
            // 
            // tbVariable
            // 
            resources.ApplyResources(this.tbVariable, "tbVariable");
            this.tbVariable.Name = "tbVariable";
            this.tbVariable.TextChanged += new System.EventHandler(this.onAddressChanged);
            // 
            // lbDataType
            // 
            resources.ApplyResources(this.lbDataType, "lbDataType");
            this.lbDataType.BackColor = System.Drawing.Color.Lime;
            this.lbDataType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbDataType.Name = "lbDataType";
            // 
            // lbLength
            // 
            resources.ApplyResources(this.lbLength, "lbLength");
            this.lbLength.BackColor = System.Drawing.Color.Lime;
            this.lbLength.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbLength.Name = "lbLength";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.onOK);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.onCancel);
            // 
            // lbArrayIndexNoVar
            // 
            resources.ApplyResources(this.lbArrayIndexNoVar, "lbArrayIndexNoVar");
            this.lbArrayIndexNoVar.Name = "lbArrayIndexNoVar";
            // 
            // spArrayIndex
            // 
            resources.ApplyResources(this.spArrayIndex, "spArrayIndex");
            this.spArrayIndex.BackColor = System.Drawing.Color.Lime;
            this.spArrayIndex.Name = "spArrayIndex";
            this.spArrayIndex.ValueChanged += new System.EventHandler(this.onSpArrayChanged);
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
            this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
            this.tabSearch.GotFocus += new System.EventHandler(this.onSearchTabGotFocus);
            // 
            // treeSearch
            // 
            resources.ApplyResources(this.treeSearch, "treeSearch");
            this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            this.treeSearch.FocusNode = null;
            this.treeSearch.HideLineNodes = null;
            this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
            this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
            this.treeSearch.HotTrack = false;
            this.treeSearch.ImageList = this.imageList1;
            this.treeSearch.LabelEdit = false;
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.SelectedNode = null;
            this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeSearch.SelectOnGotFocus = true;
            this.treeSearch.SelectSameLevel = true;
            this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.onSelected);
            this.treeSearch.AfterDeselect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.onDeselected);
            this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.onBeforeExpand);
            this.treeSearch.DoubleClick += new System.EventHandler(this.onDoubleClick);
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.Click += new System.EventHandler(this.onSearch);
            // 
            // tbSearch
            // 
            this.tbSearch.AcceptsReturn = true;
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Enter += new System.EventHandler(this.onSearchEnter);
            this.tbSearch.Leave += new System.EventHandler(this.onSearchLeave);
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
            this.tabCFC.Selected = false;
            this.tabCFC.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabCFC.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // treeCFC
            // 
            this.treeCFC.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            resources.ApplyResources(this.treeCFC, "treeCFC");
            this.treeCFC.FocusNode = null;
            this.treeCFC.HideLineNodes = null;
            this.treeCFC.HotBackColor = System.Drawing.Color.Empty;
            this.treeCFC.HotForeColor = System.Drawing.Color.Empty;
            this.treeCFC.HotTrack = false;
            this.treeCFC.ImageList = this.imageList1;
            this.treeCFC.LabelEdit = false;
            this.treeCFC.LineVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.Nowhere;
            this.treeCFC.Name = "treeCFC";
            this.treeCFC.SelectedNode = null;
            this.treeCFC.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeCFC.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeCFC.SelectOnGotFocus = true;
            this.treeCFC.SelectSameLevel = true;
            this.treeCFC.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.onSelected);
            this.treeCFC.AfterDeselect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.onDeselected);
            this.treeCFC.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.onBeforeExpand);
            this.treeCFC.DoubleClick += new System.EventHandler(this.onDoubleClick);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BoldSelectedPage = true;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 1;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabCFC,
            this.tabSearch});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanging += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.onTabChanging);
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.onTabChanged);
            // 
            // ckShowAllowedOnly
            // 
            resources.ApplyResources(this.ckShowAllowedOnly, "ckShowAllowedOnly");
            this.ckShowAllowedOnly.Name = "ckShowAllowedOnly";
            this.ckShowAllowedOnly.CheckedChanged += new System.EventHandler(this.ShowOnlyAllowedCheckedChanged);
            // 
            // lbAccessNoVar
            // 
            resources.ApplyResources(this.lbAccessNoVar, "lbAccessNoVar");
            this.lbAccessNoVar.Name = "lbAccessNoVar";
            // 
            // lbAccess
            // 
            resources.ApplyResources(this.lbAccess, "lbAccess");
            this.lbAccess.BackColor = System.Drawing.Color.Lime;
            this.lbAccess.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbAccess.Name = "lbAccess";
            // 
            // ckShowArrayComps
            // 
            resources.ApplyResources(this.ckShowArrayComps, "ckShowArrayComps");
            this.ckShowArrayComps.Name = "ckShowArrayComps";
            this.ckShowArrayComps.UseVisualStyleBackColor = true;
            this.ckShowArrayComps.CheckedChanged += new System.EventHandler(this.ShowArrayCompsCheckedChanged);
            // 
            // SymbolEditor
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.ckShowArrayComps);
            this.Controls.Add(this.lbAccessNoVar);
            this.Controls.Add(this.lbAccess);
            this.Controls.Add(this.ckShowAllowedOnly);
            this.Controls.Add(this.spArrayIndex);
            this.Controls.Add(this.lbArrayIndexNoVar);
            this.Controls.Add(this.lbLengthNoVar);
            this.Controls.Add(this.lbTypeNoVar);
            this.Controls.Add(this.lbVariable);
            this.Controls.Add(this.tbVariable);
            this.Controls.Add(this.lbAddress);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lbLength);
            this.Controls.Add(this.lbDataType);
            this.Controls.Add(this.lbDeviceName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "M1SymbolEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.cmSymbols.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spArrayIndex)).EndInit();
            this.tabSearch.ResumeLayout(false);
            this.tabSearch.PerformLayout();
            this.tabCFC.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Label lbVariable;
        private System.Windows.Forms.Label lbTypeNoVar;
        private System.Windows.Forms.Label lbLengthNoVar;
        private System.Windows.Forms.Label lbDeviceName;
        private System.Windows.Forms.TextBox tbVariable;
        private System.Windows.Forms.Label lbDataType;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbLength;
        private System.Windows.Forms.Label lbArrayIndexNoVar;
        /// <summary>
        /// Array index spinner. Its range and value come from the selected array variable in
        /// ShowSelectedVariable, and it is shown only for array variables outside the restricted
        /// view.
        /// </summary>
        private System.Windows.Forms.NumericUpDown spArrayIndex;
        private System.Windows.Forms.ContextMenuStrip cmSymbols;
        private System.Windows.Forms.ToolStripMenuItem sortBySymbolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortByOperandToolStripMenuItem;
        private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
        private Crownwood.DotNetMagic.Controls.TreeControl treeSearch;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.TextBox tbSearch;
        private Crownwood.DotNetMagic.Controls.TabPage tabCFC;
        private Crownwood.DotNetMagic.Controls.TreeControl treeCFC;
        private System.Windows.Forms.CheckBox ckShowAllowedOnly;
        private System.Windows.Forms.Label lbAccessNoVar;
        private System.Windows.Forms.Label lbAccess;
        private System.Windows.Forms.CheckBox ckShowArrayComps;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;

        #endregion

        // public properties
        public bool Add
        {
            // In Add mode the dialog stays open and OK registers every selected node. Otherwise OK
            // and Cancel end a modal dialog with one chosen variable.
            get{return m_bAdd;}
            set
            {
                m_bAdd = value;
                if(!m_bAdd)
                {
                    btOK.Text = "OK";
                    btCancel.Text = Loc.LoadString("Cancel");
                }
                else
                {
                    btOK.Text = Loc.LoadString("Add");
                    btCancel.Text = Loc.LoadString("Close");
                }

                // dang. needed for select behavior              
                treeCFC.SelectMode = m_bAdd ? SelectMode.Multiple : SelectMode.Single;
                treeSearch.SelectMode = m_bAdd ? SelectMode.Multiple : SelectMode.Single;
            }
        }

        public DataTypeMode DataTypeMode
        {
            get { return m_DataTypeMode; }
            set 
            {
                // Clearing the trees makes LoadCFC rebuild them on the next show, because LoadCFC
                // skips loading whenever treeCFC already has nodes.
                if (m_DataTypeMode == value) return;
                m_DataTypeMode = value; 
                treeCFC.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }

        /// <summary>
        /// Setting this only toggles the checkbox visibility. The filters read the flag the next
        /// time the tree is built or a search runs.
        /// </summary>
        public bool IOManagerRestricted
        {
            get { return m_bRestrictedView; }
            set
            {
                m_bRestrictedView = value;
                ckShowAllowedOnly.Visible = !value;
                ckShowArrayComps.Visible = !value;
            }
        }

        public string VariableName
        {
            get
            {
                return tbVariable.Text;
            }
            set
            {
                tbVariable.Text = value;
            }
        }
        public string FilePath
        {
            get
            {
                return m_address;
            }
            set
            {
                // Only an actual change resets the dialog. Load empties the trees, and they are
                // rebuilt by LoadCFC the next time the form becomes visible.
                if (m_address == value) return;
                m_address = value;
                lbDeviceName.Text = m_address;
                Load();
            }
        }

        public M1Variable SelectedVariable
        {
            get
            {
                return m_currentVariable;
            }
        }
        public void Load()
        {
            // Dropping the module also disables onAddressChanged and onSearch until LoadCFC
            // resolves the file again.
            m_currentModule = null;
            // The flag keeps selection handlers quiet while nodes are removed.
            m_bProgrammaticChange = true;
            treeCFC.Nodes.Clear();
            treeSearch.Nodes.Clear();
            m_bProgrammaticChange = false;
            // Runs with the flag off, but onAddressChanged returns at once because m_currentModule
            // is now null.
            tbVariable.Text = "";
        }

        void onOK(object sender, EventArgs e)
        {
            // Add mode keeps the dialog open: each selected node tagged with an allowed variable
            // is registered under its address in whichever hash was supplied. Nothing is
            // registered unless DataTypeMode is Auto. Folder and module nodes are skipped because
            // their Tag is not an M1Variable.
            if (Add)
            {
                List<Node> lstNodes = GetSelectedNodes();
                foreach (Node n in lstNodes)
                {
                    M1Variable variable = n.Tag as M1Variable;
                    if (variable != null && (variable.Allowed
                        || m_bIOMgrRestricted && variable.IoManagerAllowed))
                    {
                        if (DataTypeMode == DataTypeMode.Auto)
                        {
                            if (m_varhash != null) m_varhash.Register(variable, variable.Address);
                            if (m_savhash != null) m_savhash.Register(variable, variable.Address);
                        }
                    }
                }
            }
            else
            {
                // Ends the modal dialog. The caller reads SelectedVariable or VariableName
                // afterwards.
                DialogResult = DialogResult.OK;
            }
        }

        void onCancel(object sender, EventArgs e)
        {
            if (Add)
            {
                // Hiding instead of closing keeps the form and its loaded tree. Showing it again
                // runs LoadCFC, which returns early because treeCFC still has nodes.
                Hide();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Loading is deferred to the moment of showing, so a FilePath set before ShowDialog is
            // picked up.
            if (Visible)
            {
                LoadCFC();
            }
        }

        void LoadCFC()
        {
            // check
            if (treeCFC.Nodes.Count != 0)
            {
                // when the current module is set to something the wisb sym file
                // has been loaded allready.
                // no need to reload
                return;
            }

            // The manager maps the file path to its symbol file. A null result leaves the tree
            // empty.
            m_currentModule = WebSyncSymbolManager.Instance.FindWebSyncSymbol(m_address);
            if (m_currentModule == null)
            {
                // nothing was loaded            
                return;
            }

            using (new WaitCursor())
            {
                // A file that is not yet loaded is loaded through a modal XMLLoadDialog owned by
                // the parent form before the tree is built.
                if (!m_currentModule.Loaded)
                {
                    XMLLoadDialog dg = new XMLLoadDialog(m_currentModule);
                    dg.ShowDialog(ParentForm);
                    dg.Dispose();
                }

                //load the bastard
                string oldVarName = VariableName;
                LoadWebSyncSymFile();
                // Clearing the text first guarantees that the old value raises TextChanged again.
                // onAddressChanged then finds and selects the same address in the freshly built
                // tree.
                VariableName = "";
                VariableName = oldVarName;
            }
        }

        void OnModuleSelected(qualelia.IoConfiguration.CM1Object o)
        {
            // The flag stops onAddressChanged from looking up the text written here, which would
            // fight the node the user just clicked.
            m_bProgrammaticChange = true;

            // In either restricted mode an IoManagerAllowed variable is shown by its key.
            // Everything else is shown by its full symbol name with the leading module part
            // removed by TrimOperand. A null object clears the text.
            if (IOManagerRestricted || m_bIOMgrRestricted)
            {
                if (o is M1Variable && (o as M1Variable).IoManagerAllowed)
                    tbVariable.Text = o != null ? TrimOperand(((o as M1Variable).GetKey())) : "";
                else
                    tbVariable.Text = o != null ? TrimOperand(o.GetFullSymbolName()) : "";
            }
            else
                tbVariable.Text = o != null ? TrimOperand(o.GetFullSymbolName()) : "";

            m_currentVariable = o as M1Variable;
            // A module or folder object passes the cast as null, so the details show the unknown
            // state and OK is disabled.
            ShowSelectedVariable(m_currentVariable);
            m_bProgrammaticChange = false;
        }

        void ShowSelectedVariable(M1Variable variable)
        {
            // The final colour decides more than appearance: OK is enabled only when it ends up
            // Lime. Gray (no variable) and Red (not allowed) both disable OK.
            Color cBackground = Color.Gray;

            // fill variable info
            if (variable == null)
            {
                lbDataType.Text = cUnknownComponent;
                lbAccess.Text = cUnknownComponent;
                lbLength.Text = cUnknownComponent;
                lbArrayIndexNoVar.Visible = false;
                spArrayIndex.Visible = false;

                cBackground = Color.Gray;
            }
            else
            {
                lbDataType.Text = variable.DataType;
                lbAccess.Text = variable.Access;
                lbLength.Text = variable.Length.ToString();


                // The restricted view accepts only IoManagerAllowed variables and never changes
                // the spinner's visibility.
                if (IOManagerRestricted)
                {
                    cBackground = variable.IoManagerAllowed ? Color.Lime : Color.Red;
                }
                else
                {
                    // A variable is accepted when Allowed, or when IoManagerAllowed under
                    // m_bIOMgrRestricted. This is the same test onOK applies before registering.
                    cBackground = variable.Allowed || m_bIOMgrRestricted && variable.IoManagerAllowed ? Color.Lime : Color.Red;

                    // IoManagerAllowed variables are addressed by key, so the array spinner stays
                    // hidden for them even when they are arrays.
                    if (variable.IoManagerAllowed)
                    {
                        lbArrayIndexNoVar.Visible = false;
                        spArrayIndex.Visible = false;
                    }
                    else
                    {
                        if (variable.IsArray)
                        {
                            // Setting Minimum, Maximum and Value raises ValueChanged. The flag
                            // makes onSpArrayChanged ignore those events instead of writing the
                            // index back.
                            m_bExpanding = true; // prevent change event
                            spArrayIndex.Minimum = variable.ArrayMin;
                            spArrayIndex.Maximum = variable.ArrayMax;
                            spArrayIndex.Value = variable.ArrayIndex;
                            m_bExpanding = false;
                            lbArrayIndexNoVar.Visible = true;
                            spArrayIndex.Visible = true;
                        }
                        else
                        {
                            lbArrayIndexNoVar.Visible = false;
                            spArrayIndex.Visible = false;
                        }
                    }
                }
            }

            lbDataType.BackColor = cBackground;
            lbAccess.BackColor = cBackground;
            lbLength.BackColor = cBackground;
            spArrayIndex.BackColor = cBackground;
            btOK.Enabled = cBackground == Color.Lime;
        }

        /// <summary>
        /// Removes everything up to and including the first '/' when it is not at position 0. For
        /// example "MOD/var" has '/' at 3, length 7 &gt; 5, so the result is "var". A remainder
        /// shorter than two characters yields an empty string, and text without a '/' past position
        /// 0 is returned unchanged.
        /// </summary>
        string TrimOperand(string s)
        {
            int i = s.IndexOf(cSeparator);
            if (i > 0)
            {
                if (s.Length > i + 2) return s.Substring(i + 1, s.Length - i - 1);        // remove the module part
                else return string.Empty;
            }
            else return s;
        }

        void onTabChanging(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            // Only the switch to the tree tab shows a wait cursor. onTabChanged restores the
            // default cursor once the switch is done.
            if (newPage == tabCFC)
            {
                this.Cursor = Cursors.WaitCursor;
            }

        }

        void onTabChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            Cursor = Cursors.Default;
            // Programmatic tab switches, such as the one in onAddressChanged, leave the shown
            // details alone.
            if (m_bProgrammaticChange) return;

            // check which tab is selected
            Node selectedNode = null;

            // The details panel follows the selected node of whichever tab is now active, or
            // resets to the unknown state when that tree has no selection.
            if (tabCFC.Selected)
            {
                selectedNode = treeCFC.SelectedNode;
            }
            else
            {
                selectedNode = treeSearch.SelectedNode;
            }

            if (selectedNode != null)
            {
                OnModuleSelected(selectedNode.Tag as M1Variable);
            }
            else
            {
                OnModuleSelected(null);
            }
        }

        void onAddressChanged(object sender, EventArgs e)
        {
            // Runs when the user edits the address text. It selects the matching node and shows
            // its details, expanding the owning module if needed.
            if (m_bProgrammaticChange) return;

            // also check if there is xml data for searching
            if (m_currentModule == null || treeCFC.Nodes.Count == 0) return;

            m_bProgrammaticChange = true;

            Node n = null;
            try
            {
                // The lookup always works in the module tree, so that tab is forced active and
                // both selections are cleared first.
                tabCFC.Selected = true;

                treeCFC.DeselectAll();
                treeSearch.DeselectAll();

                // Typed text is relative to the file. For example, a path "P" and text "MOD/var"
                // give the lookup key "P/MOD/var".
                string fullname = m_address + cSeparator + tbVariable.Text;

                if (fullname.Split(cSeparator).Length < 2) return;

                // Fast path: the node already exists because its module was expanded earlier.
                Node node = treeCFC.GetNodeFromKey(fullname);

                if (node != null)
                {
                    n = node;

                    treeCFC.SelectedNode = node;

                    ShowSelectedVariable(node.Tag as M1Variable);

                    return;
                }

                WebSyncSymbolFile retMod;
                M1Module retSym;
                M1Variable retVar;

                // Otherwise the manager resolves the name into its file, module and variable. The
                // details are shown even when no variable matched, which turns the labels gray and
                // disables OK.
                WebSyncSymbolManager.Instance.FindWebSyncSymbol(fullname, out retMod, out retSym, out retVar);

                ShowSelectedVariable(retVar);

                if (retSym == null)
                {
                    return;
                }

                using(new WaitCursor())
                {
                    //first get the symobl.
                    Node symbNode = treeCFC.GetNodeFromKey(m_address + cSeparator + retSym.Name);
                    n = symbNode;

                    // Expanding the module node fills in its variables through onBeforeExpand.
                    symbNode.Expand();
                    
                    //if the treeview is not visible yet, we have to load the child nodes ourselves
                    //as beforeexpand doesn't get thrown when control is invisble
                    if (!treeCFC.IsHandleCreated)
                        this.onBeforeExpand(treeCFC, new CancelNodeEventArgs(symbNode));

                  
                    if (retVar == null)
                        return;

                    
                    //check if variable is child of symbol
                    Node varNode = treeCFC.GetNodeFromKey (retVar.GetKey());

                    if (varNode == null) 
                        return;

                    n = varNode;
                    treeCFC.SelectedNode = n;

                    return;
                }
            }
            finally
            {
                // Runs on every return path, so a failed lookup cannot leave the handlers
                // permanently suppressed.
                m_bProgrammaticChange = false;
            }
        }

        bool IsWithinBrackets(string s)
        {
            // True for names ending in ']' that contain '['. For example "A[3]" passes, while
            // "A[3].x" does not.
            if (s.EndsWith("]") && s.IndexOf("[") != -1) return true;
            else return false;
        }


        Node GetNodeFromText(NodeCollection nodes, string s)
        {
            foreach (Node n in nodes)
            {
                // Case-insensitive text comparison. The first match in collection order wins.
                if (string.Compare(n.Text, s, true) == 0) return n;
            }

            return null;
        }

        Node GetNodeFromNodes(NodeCollection nodes, object tag)
        {
            foreach (Node n in nodes)
            {
                // Matches by reference equality of the Tag.
                if (n.Tag == tag) return n;
            }
            return null;
        }

        /// <summary>
        /// Builds the children of a module node from its variables. Variables hidden by the current
        /// filters are skipped. Each remaining variable is placed in a folder path taken from its
        /// name, except array components, which are held back and attached under their array in a
        /// second pass once every array node exists.
        /// </summary>
        void GenerateNodeHierarchyFromList(NodeCollection nodes, M1Module module)
        {
            Node categoryNode = null;
            string currentCategory = "";

            List<M1Variable> noParents = new List<M1Variable>();

            Dictionary<string, Node> dctStructToBeUpdate = new Dictionary<string, Node>();

            foreach (M1Variable v in module.Variables)
            {
                if (IOManagerRestricted)
                {
                    if (!v.IoManagerAllowed) continue;
                }
                else
                {
                    if (m_bShowOnlyAllowed && !v.Allowed && (!m_bIOMgrRestricted || !v.IoManagerAllowed)) continue;
                }

                // A non-array variable whose full name ends in a bracketed index is an array
                // component. It is deferred because its parent array may come later in the list.
                if (!v.IsArray && IsWithinBrackets(v.GetFullName()))
                {
                    //bit brute force but works
                    noParents.Add(v);
                    continue;
                }

                // Split point between folder path and leaf name. Names starting with '.' split
                // only at the last '/'; others split at the last '/' or '.', whichever is later.
                // For example "grp/sub.val" gives folders "grp" and "sub" with a leaf "val", and a
                // name without separators becomes a direct child.
                int i = v.Name[0] == cArraySeparator ? v.Name.LastIndexOf(cSeparator) : Math.Max(v.Name.LastIndexOf(cSeparator), v.Name.LastIndexOf(cArraySeparator));


                if (i < 0)
                {
                    Node n = new Node(v.Name);
                    n.ImageIndex = iconVariable;
                    n.Tag = v;
                    n.Key = v.GetKey();
                    nodes.Add(n);

                    if (v.IsArray)
                    {
                        // Array nodes are remembered by key so the second pass can find them.
                        dctStructToBeUpdate[((string)n.Key)] = n;
                    }
                }
                else
                {
                    string symbol = v.Name.Substring(0, i);
                    // Consecutive variables with the same prefix reuse the cached folder node. For
                    // a new prefix, UpdateNodeHierarchy finds existing folders, so prefixes that
                    // recur out of order still land in the same folder.
                    if (symbol != currentCategory)
                    {
                        currentCategory = symbol;
                        categoryNode = UpdateNodeHierarchy(nodes, currentCategory);
                    }

                    Node n = new Node(v.Name.Substring(i + 1));
                    n.ImageIndex = iconVariable;
                    n.Tag = v;
                    n.Key = (v.GetKey());
                    categoryNode.Nodes.Add(n);

                    if (v.IsArray)
                    {
                        dctStructToBeUpdate[((string)n.Key)] = n;
                    }
                }
            }

            // Second pass over the held-back array components, which runs only if any were found.
            if (noParents.Count > 0)
            {
                foreach(Node vEper in dctStructToBeUpdate.Values)
                {
                    ((M1Variable)vEper.Tag).GetKey();
                }

                //if there are any nodes without parents
                //they're created here
                foreach (M1Variable v in noParents)
                {
                    // Same split rule as the first pass. The leaf name keeps its bracket suffix,
                    // for example "val[4]".
                    int i = v.Name[0] == cArraySeparator ? v.Name.LastIndexOf(cSeparator) : Math.Max(v.Name.LastIndexOf(cSeparator), v.Name.LastIndexOf(cArraySeparator));

                    string name = i < 0 ? v.Name : v.Name.Substring(i + 1);
                    //creates the parent of the array component
                    string parentname = v.GetKey();

                    //create parent node
                    Node parent;
                    // When no node is registered under the component's key, a node for it is added
                    // to the last category node and registered. The dictionary lookup below
                    // therefore always finds a parent.
                    if(!dctStructToBeUpdate.ContainsKey(parentname))
                    {
                        Node n = new Node(name);
                        n.ImageIndex = iconVariable;
                        n.Tag = v;
                        n.Key = (v.GetKey());
                        categoryNode.Nodes.Add(n);
                        dctStructToBeUpdate[((string)n.Key)] = n;
                    }

                    //can just use the same name on the array child
                    Node compNode = new Node(name);
                    compNode.ImageIndex = iconVariable;
                    compNode.Tag = v;
                    compNode.Key = (v.GetKey());

                    parent = dctStructToBeUpdate[(string)(compNode.Key)];
                    // Components are attached under their parent only when ShowArrayComps is on,
                    // but their index is still recorded on the parent variable below.
                    if (m_bShowArrayComps)
                        parent.Nodes.Add(compNode);

                    //checks if actual array is array by [int] notation
                    string parseText = name.Substring(name.LastIndexOf("[") + 1);
                    parseText = parseText.Substring(0, parseText.LastIndexOf("]"));

                    int index;
                    if (Int32.TryParse(parseText, out index))
                    {
                        ((M1Variable)(parent.Tag)).AddArrayIndex(index);
                    }
                }
            }
        }

        /// <summary>
        /// Walks or creates one folder per path part and returns the deepest folder node. Both
        /// separators count, so "grp/sub.x" gives grp → sub → x.
        /// </summary>
        Node UpdateNodeHierarchy(NodeCollection nodes, string s)
        {
            foreach (string part in s.Split(cSeparator, cArraySeparator))
            {
                bool found = false;

                // Only folder-icon nodes with the same text match, searched from the end of the
                // collection. A variable node with the same text is never reused as a folder.
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    Node n = nodes[i];
                    if (n.Text == part && n.ImageIndex == iconModuleFolder)
                    {
                        nodes = n.Nodes;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    Node n = new Node(part, iconModuleFolder);
                    if (nodes.Count == 0)
                    {
                        nodes.Add(n);
                    }
                    else
                    {
                        // New folders are inserted before the first variable node, which keeps
                        // folders grouped above variables at each level.
                        int j;
                        for (j = 0; j < nodes.Count; j++)
                        {
                            if (nodes[j].ImageIndex == iconVariable) break;
                        }
                        nodes.Insert(j, n);
                    }
                    nodes = n.Nodes;
                }
            }

            // After the loop, nodes is the child collection of the last folder, so its ParentNode
            // is that folder.
            return nodes.ParentNode;
        }

        void onSelected(TreeControl sender, NodeEventArgs e)
        {
            // Nodes without a Tag (folders) only take part in default highlighting.
            if (e.Node == null || e.Node.Tag == null) return;

            // The selected colour is set even during programmatic changes. onDeselected resets it.
            e.Node.ForeColor = sender.SelectedForeColor;

            // show the properties
            if (m_bProgrammaticChange) return;

            // Module and variable tags both qualify, so selecting a module also rewrites the
            // address text.
            if (!(e.Node.Tag is qualelia.IoConfiguration.CM1Object variable)) return;

            OnModuleSelected(variable);
        }

        void onDeselected(TreeControl sender, NodeEventArgs e)
        {
            if (e.Node != null) e.Node.ResetForeColor();
        }

        void onDoubleClick(object sender, EventArgs e)
        {
            TreeControl tree = sender as TreeControl;
            // Acts only when the current selection already enabled OK.
            if (btOK.Enabled && tree != null && tree.SelectedNode != null)
            {
                // double click on node only OK if it is the selected node
                if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
                    return;

                onOK(sender, e);
            }
        }

        void onBeforeExpand(TreeControl sender, CancelNodeEventArgs e)
        {
            //Check for recursion
            if (m_bExpandError) return;

            // check for modules
            if (e.Node.Nodes.Count < 1) return;
            // Only modules whose first child is the placeholder from CreateDummyModuleNode are
            // filled in. Modules that are already filled, and folders, are left as they are.
            if (e.Node.Nodes[0].Tag != cModuleMarker) return;

            m_bExpandError = true;
            using (new WaitCursor())
            {
                // clear
                e.Node.Nodes.RemoveAt(0);

                // load variables of this module
                M1Module module = e.Node.Tag as M1Module;

                GenerateNodeHierarchyFromList(e.Node.Nodes, module);
            }
            m_bExpandError = false;
        }

        Node CreateDummyModuleNode()
        {
            Node n = new Node("DummyModule");
            n.Tag = cModuleMarker;
            return n;
        }

        /// <summary>
        /// Variable nodes get the marker object as their Tag, so they are never mistaken for
        /// selectable variables.
        /// </summary>
        Node CreateDummyVariableNode()
        {
            Node n = new Node("DummyVariable");
            n.Tag = cVariableMarker;
            return n;
        }

        List<Node> GetSelectedNodes()
        {
            List<Node> lstNodes = null;
            if (tabCFC.Selected)
            {
                lstNodes = treeCFC.SortedSelectedNodes;
            }
            else if (tabSearch.Selected)
            {
                lstNodes = treeSearch.SortedSelectedNodes;
            }
            // Returns an empty list rather than null, so onOK can iterate without a check.
            if (lstNodes == null) return new List<Node>();
            return lstNodes;
        }

        /// <summary>
        /// Rebuilds only the top level of the tree: one node per module, keyed by its full symbol
        /// name. A module gets a placeholder child, which gives it an expander and defers building
        /// its variable list, only if at least one of its variables would pass the current filter.
        /// Other modules appear as leaves.
        /// </summary>
        void LoadWebSyncSymFile()
        {
            if (m_currentModule == null) return;

            //enumerate the file
            treeCFC.Nodes.Clear();

            foreach (M1Module mod in m_currentModule.Modules)
            {
                Node module = new Node(mod.Name);
                module.ImageIndex = iconModuleSymbol;
                module.Tag = mod;
                module.Key = mod.GetFullSymbolName();

                if(this.IOManagerRestricted)
                {
                    if (mod.Variables.Find(v => v.IoManagerAllowed) != null)
                    {
                        //do not load variables into module for speed
                        //will be done when module is expanded

                        //just add it as a subnode
                        module.Nodes.Add(CreateDummyModuleNode());
                    }
                }
                else if (mod.Variables.Find(v => v.Allowed || m_bIOMgrRestricted && v.IoManagerAllowed) != null)
                {
                    //do not load variables into module for speed
                    //will be done when module is expanded

                    //just add it as a dummy node
                    module.Nodes.Add(CreateDummyModuleNode ());
                }

                treeCFC.Nodes.Add(module);
            }
        }

        /// <summary>
        /// Fills the search tab with a flat list of matching variables, each shown by its full
        /// name. The same allowed filter as the tree applies, and array components are skipped when
        /// ShowArrayComps is off. The first hit is selected.
        /// </summary>
        void onSearch(object sender, EventArgs e)
        {
            //goes through all the modules / symbols / variables and searches for matches.
            if (m_currentModule == null) return;

            try
            {
                using (new WaitCursor())
                {
                    GenerateSearchString();

                    // reset the list
                    treeSearch.Nodes.Clear();

                    NodeCollection resultsContainer = treeSearch.Nodes;

                    // The file is loaded here because a search can run before LoadCFC has loaded
                    // it.
                    m_currentModule.Load();

                    //foreach module in the collection check if it matches.
                    foreach (M1Module module in m_currentModule.Modules)
                    {
                        foreach (M1Variable variable in module.Variables)
                        {
                            string sFullname = variable.GetFullName();

                            if (IOManagerRestricted)
                            {
                                if (!variable.IoManagerAllowed) continue;
                            }
                            else
                            {
                                if (m_bShowOnlyAllowed && !variable.Allowed && (!m_bIOMgrRestricted || !variable.IoManagerAllowed)
                                    || !m_bShowArrayComps && !variable.IsArray && IsWithinBrackets(sFullname))
                                    continue;
                            }

                            if (MatchName(sFullname))
                            {
                                Node n = new Node(sFullname);
                                n.ImageIndex = iconVariable;
                                n.Tag = variable;
                                resultsContainer.Add(n);
                            }
                        }
                    }

                    if (treeSearch.Nodes.Count > 0)
                    {
                        treeSearch.SelectedNode = treeSearch.Nodes[0];
                    }
                }
            }
            catch (Exception exep)
            {
                // Any failure during loading or matching is reported in a message box instead of
                // leaving the dialog.
                MessageBox.Show(exep.Message);
            }
        }

        void onSearchEnter(object sender, EventArgs e)
        {
            // While the search box has focus, Enter runs the search instead of pressing OK.
            AcceptButton = btSearch;
        }

        void onSearchLeave(object sender, EventArgs e)
        {
            AcceptButton = btOK;
        }

        void onSearchTabGotFocus(object sender, EventArgs e)
        {
            tbSearch.Select();
        }

        void GenerateSearchString()
        {
            // Wraps the text in asterisks and uppercases it. For example "ab" becomes "*AB*".
            m_searchstring = "*" + tbSearch.Text + "*";
            m_searchstring = m_searchstring.ToUpper();
        }

        bool MatchName(string n)
        {
            if (SearchHelper.MatchString(m_searchstring, n)) return true;

            return false;
        }

        void onSpArrayChanged(object sender, EventArgs e)
        {
            // Ignores the value changes caused by ShowSelectedVariable setting the spinner range.
            if (m_bExpanding) return;

            try
            {
                TreeControl tree = tabCFC.Selected ? treeCFC : treeSearch;
                M1Variable n = tree.SelectedNode?.Tag as M1Variable;

                if (n == null) return;

                int i = Convert.ToInt32(spArrayIndex.Value);
                // The chosen index is stored on the variable itself, and its full name, including
                // the index, is written to the address box. The flag keeps onAddressChanged from
                // re-resolving it.
                n.ArrayIndex = i;
                
                m_bProgrammaticChange = true;
                tbVariable.Text = n.GetFullName();
                m_bProgrammaticChange = false;
            }
            catch (Exception)
            {
                //don't do anything sir ...
            }
        }

        void ShowOnlyAllowedCheckedChanged(object sender, EventArgs e)
        {
            // Setup assigns Checked from the profile, so an unchanged value is ignored to avoid a
            // rebuild during construction.
            if (ckShowAllowedOnly.Checked == m_bShowOnlyAllowed) return;

            m_bShowOnlyAllowed = ckShowAllowedOnly.Checked;
            

            Profiler.WriteProfileBool("M1VariableBrowser", "ShowOnlyAllowed", m_bShowOnlyAllowed);

            using (new WaitCursor())
            {
                string oldVarName = VariableName;
                // Rebuilding the tree drops all expanded modules. Resetting the text to empty and
                // back makes onAddressChanged reselect the previous address.
                LoadWebSyncSymFile();
                VariableName = "";
                VariableName = oldVarName;
            }
        }

        void ShowArrayCompsCheckedChanged(object sender, EventArgs e)
        {
            // An unchanged value is ignored, for the same reason as in
            // ShowOnlyAllowedCheckedChanged.
            if (ckShowArrayComps.Checked == m_bShowArrayComps) return;

            m_bShowArrayComps = ckShowArrayComps.Checked;


            Profiler.WriteProfileBool("M1VariableBrowser", "ShowArrayComps", m_bShowArrayComps);

            using (new WaitCursor())
            {
                string oldVarName = VariableName;
                // The tree is rebuilt so the new component setting applies when modules are
                // expanded again, and the previous address is reselected through the
                // empty-then-restore text change.
                LoadWebSyncSymFile();
                VariableName = "";
                VariableName = oldVarName;
            }
        }

    }
}
