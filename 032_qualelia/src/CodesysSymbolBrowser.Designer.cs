partial class CodesysSymbolBrowser
{
    private System.ComponentModel.IContainer components = null;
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
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbDatatype;
    private System.Windows.Forms.Button btUpdateSymbols;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbAccess;
    private System.Windows.Forms.CheckBox ckHideUnsupported;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodesysSymbolBrowser));
        this.tbSymbol = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
        this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
        this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.btSearch = new System.Windows.Forms.Button();
        this.tbSearch = new System.Windows.Forms.TextBox();
        this.btCancel = new System.Windows.Forms.Button();
        this.btOK = new System.Windows.Forms.Button();
        this.label4 = new System.Windows.Forms.Label();
        this.tbDatatype = new System.Windows.Forms.TextBox();
        this.btUpdateSymbols = new System.Windows.Forms.Button();
        this.label3 = new System.Windows.Forms.Label();
        this.tbAccess = new System.Windows.Forms.TextBox();
        this.ckHideUnsupported = new System.Windows.Forms.CheckBox();

        this.tabControl1.SuspendLayout();
        this.tabSymbol.SuspendLayout();
        this.tabSearch.SuspendLayout();
        this.SuspendLayout();

        resources.ApplyResources(this.tbSymbol, "tbSymbol");
        this.tbSymbol.Name = "tbSymbol";
        this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);

        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";

        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.BoldSelectedPage = true;
        this.tabControl1.IDEPixelBorder = true;
        this.tabControl1.ImageList = this.imageList1;
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.tabSymbol,
        this.tabSearch});
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;

        this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        resources.ApplyResources(this.imageList1, "imageList1");
        this.imageList1.TransparentColor = System.Drawing.Color.Magenta;

        this.tabSymbol.Controls.Add(this.treeSym);
        this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabSymbol, "tabSymbol");
        this.tabSymbol.Name = "tabSymbol";
        this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;

        this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.SelectExpandNode;
        resources.ApplyResources(this.treeSym, "treeSym");
        this.treeSym.FocusNode = null;
        this.treeSym.HotBackColor = System.Drawing.Color.Empty;
        this.treeSym.HotForeColor = System.Drawing.Color.Empty;
        this.treeSym.ImageList = this.imageList1;
        this.treeSym.LabelEdit = false;
        this.treeSym.Name = "treeSym";
        this.treeSym.SelectedNode = null;
        this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
        this.treeSym.SelectOnGotFocus = true;
        this.treeSym.SelectSameLevel = true;
        this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
        this.treeSym.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
        this.treeSym.DoubleClick += new System.EventHandler(this.tree_DoubleClick);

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

        resources.ApplyResources(this.treeSearch, "treeSearch");
        this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.SelectExpandNode;
        this.treeSearch.FocusNode = null;
        this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
        this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
        this.treeSearch.ImageList = this.imageList1;
        this.treeSearch.LabelEdit = false;
        this.treeSearch.Name = "treeSearch";
        this.treeSearch.SelectedNode = null;
        this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.SingleSelect;
        this.treeSearch.SelectOnGotFocus = true;
        this.treeSearch.SelectSameLevel = true;
        this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
        this.treeSearch.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
        this.treeSearch.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
        resources.ApplyResources(this.btSearch, "btSearch");
        this.btSearch.Name = "btSearch";
        this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
        this.tbSearch.AcceptsReturn = true;
        resources.ApplyResources(this.tbSearch, "tbSearch");
        this.tbSearch.Name = "tbSearch";
        this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
        this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new System.EventHandler(this.btOK_Click);
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        resources.ApplyResources(this.tbDatatype, "tbDatatype");
        this.tbDatatype.Name = "tbDatatype";
        this.tbDatatype.ReadOnly = true;
        resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
        this.btUpdateSymbols.Name = "btUpdateSymbols";
        this.btUpdateSymbols.UseVisualStyleBackColor = true;
        this.btUpdateSymbols.Click += new System.EventHandler(this.btUpdateSymbols_Click);
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        resources.ApplyResources(this.tbAccess, "tbAccess");
        this.tbAccess.Name = "tbAccess";
        this.tbAccess.ReadOnly = true;
        resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
        this.ckHideUnsupported.Checked = true;
        this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ckHideUnsupported.Name = "ckHideUnsupported";
        this.ckHideUnsupported.UseVisualStyleBackColor = true;
        this.ckHideUnsupported.CheckedChanged += new System.EventHandler(this.ckHideUnsupported_CheckedChanged);

        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.ckHideUnsupported);
        this.Controls.Add(this.tbAccess);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.btUpdateSymbols);
        this.Controls.Add(this.tbDatatype);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbSymbol);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tabControl1);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "CodesysSymbolBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;

        this.tabControl1.ResumeLayout(false);
        this.tabSymbol.ResumeLayout(false);
        this.tabSearch.ResumeLayout(false);
        this.tabSearch.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
