/*
 * Edits one interface item's address book and connection settings and shows a live diagnosis of
 * its CPUs. iomax loads the item into the controls and turns the refresh timer on; iomay writes
 * the controls back and turns it off. ionl sends a batch of diagnose requests, picked by the
 * visible tab, and stores the returned id. iomac accepts only results with that id and sends them
 * to the property tab's status panel or to the diagnose tab's tree and detail control. Selecting a
 * tree node swaps a lazily built detail control into the right panel and resends the request, so
 * that control's own requests are included.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Utility.Win32;

internal class iomvs : System.Windows.Forms.UserControl, iomid, iomih, iomii
{

    System.Windows.Forms.Label label1;
    System.Windows.Forms.TextBox tbMulticast;
    System.Windows.Forms.Label label2;
    System.Windows.Forms.Label label3;
    System.Windows.Forms.Label label4;
    System.Windows.Forms.TextBox tbPath;
    System.Windows.Forms.TextBox tbUserName;
    System.Windows.Forms.TextBox tbPassDummy;
    System.Windows.Forms.CheckBox ckActive;
    System.Windows.Forms.TextBox tbPortNr;
    Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    Crownwood.DotNetMagic.Controls.TabPage tabProp;
    Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    Crownwood.DotNetMagic.Controls.TreeControl tree;
    System.Windows.Forms.Splitter splitter1;
    System.Windows.Forms.Panel pnlControls;
    System.Windows.Forms.GroupBox groupProp;
    System.Windows.Forms.Timer updateTimer;
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Panel pnlCpuStatus;
    private System.Windows.Forms.Button btRestart;
    private System.Windows.Forms.Button btLog;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.CheckBox ckIgnore;
    private System.Windows.Forms.Button btTestPath;
    private System.Windows.Forms.Button btBrowse;
    private System.Windows.Forms.CheckBox ckAsync3;
    private System.Windows.Forms.CheckBox ckAsync2;
    private System.Windows.Forms.CheckBox ckAsync4;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.CheckBox ckAsync1;
    private System.Windows.Forms.Label lbPortNr;
    private System.Windows.Forms.NumericUpDown spTimeout;
    private System.Windows.Forms.CheckBox ckReconnect;

    /// <summary>
    /// Built in the constructor at a size scaled to the font. Its ioma event brings the user to the
    /// diagnose tab on the matching tree node.
    /// </summary>
    private ioman cpuStatusPanel;

    private System.Drawing.Image warningImage;

    #region constructor

    private System.Windows.Forms.CheckBox ckNoMulticast;
    private PasswordEdit passwordEdit;

    /// <summary>
    /// Set by iomax; null until then. ionl and the settings methods depend on it, and several
    /// methods also cast it to iocarg to reach the address book settings.
    /// </summary>
    private iocabm interfaceItem;
    /// <summary>
    /// Id of the last request batch that ionl sent. It starts at -1 so iomac drops every result
    /// until a batch has been set. Results from an older batch are dropped too.
    /// </summary>
    protected int requestId;
    /// <summary>
    /// The detail control now shown in pnlControls, or null. AddDiagnoseRequests and
    /// UpdateDiagnoseTab reach it only if it is an iomvr.
    /// </summary>
    private System.Windows.Forms.Control specificControl;
    /// <summary>
    /// The CHPCiInfo the tree was last built from. IsSameInfo compares against it so an unchanged
    /// CPU list keeps the tree and its selection.
    /// </summary>
    private CHPCiInfo lastInfo;
    /// <summary>
    /// This field and controllerControl are each created once on first use and then reused each
    /// time a node of that kind is selected.
    /// </summary>
    private iomvp cpuControl;
    private iomvm controllerControl;

    public iomvs()
    {
        // Set before InitializeComponent so no result can match until ionl has sent a request.
        this.requestId = -1;

        this.InitializeComponent();

        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
        tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
        tabProp.ImageIndex = 72;
        tabDiag.ImageIndex = 56;

        // select prop tab
        tabControl1.SelectedTab = tabProp;

        // The status cell size is designed for a 6x13 font. For example, AutoScaleDimensions of
        // 7x15 gives width ceil(76*7/6)=89 and height ceil(24*15/13)=28.
        int width = 76;
        int height = 24;

        SizeF by = new SizeF(6.0F, 13F);
        if (AutoScaleDimensions != by)
        {
            width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / by.Width));
            height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / by.Height));
        }

        cpuStatusPanel = new ioman(width, height, 0);   // no docking
        cpuStatusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlCpuStatus.Controls.Add(cpuStatusPanel);
        this.cpuStatusPanel.ioma += new iomal(this.OnCpuStatusChanged);


        warningImage = iomf.dye("warning.png");

        tree.ImageList = iomvl.ioma;

        // These anchors are set after InitializeComponent, so they override the ones applied from
        // resources. The path box widens with the group while the buttons and port field stay on
        // the right edge.
        tbPath.Anchor |= AnchorStyles.Right;
        btBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btTestPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btLog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btRestart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lbPortNr.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        tbPortNr.Anchor = AnchorStyles.Top | AnchorStyles.Right;

        // From here on the password is read and written only through passwordEdit, in iomay, iomax
        // and OnTestPathClick.
        passwordEdit = PasswordEdit.ReplaceControl(tbPassDummy);
    }

    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            // components holds updateTimer, so the timer is disposed here as well.
            if( components != null )
                components.Dispose();
        }
        base.Dispose( disposing );
    }
    #endregion

    #region Designer generated code
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // SHAutoComplete needs the text box's window handle, so it is called in OnLoad rather than
        // in the constructor. It runs only when iomht() is true, the same test OnBrowseClick uses
        // to pick the local folder dialog.
        if (iomjp.ape.iomht())
            WindowsAPI.SHAutoComplete(tbPath.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomvs));
        this.btRestart = new System.Windows.Forms.Button();
        this.groupProp = new System.Windows.Forms.GroupBox();
        this.ckReconnect = new System.Windows.Forms.CheckBox();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.ckAsync1 = new System.Windows.Forms.CheckBox();
        this.label7 = new System.Windows.Forms.Label();
        this.ckAsync4 = new System.Windows.Forms.CheckBox();
        this.ckAsync2 = new System.Windows.Forms.CheckBox();
        this.ckAsync3 = new System.Windows.Forms.CheckBox();
        this.btBrowse = new System.Windows.Forms.Button();
        this.btTestPath = new System.Windows.Forms.Button();
        this.ckIgnore = new System.Windows.Forms.CheckBox();
        this.label6 = new System.Windows.Forms.Label();
        this.btLog = new System.Windows.Forms.Button();
        this.tbPortNr = new System.Windows.Forms.TextBox();
        this.lbPortNr = new System.Windows.Forms.Label();
        this.ckActive = new System.Windows.Forms.CheckBox();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.tbUserName = new System.Windows.Forms.TextBox();
        this.tbPath = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.tbMulticast = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabProp = new Crownwood.DotNetMagic.Controls.TabPage();
        this.pnlCpuStatus = new System.Windows.Forms.Panel();
        this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
        this.pnlControls = new System.Windows.Forms.Panel();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.updateTimer = new System.Windows.Forms.Timer(this.components);
        this.ckNoMulticast = new System.Windows.Forms.CheckBox();
        this.groupProp.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
        this.tabControl1.SuspendLayout();
        this.tabProp.SuspendLayout();
        this.tabDiag.SuspendLayout();
        this.SuspendLayout();
        //
        // btRestart
        //
        resources.ApplyResources(this.btRestart, "btRestart");
        this.btRestart.Name = "btRestart";
        this.btRestart.Click += new System.EventHandler(this.OnRestartClick);
        //
        // groupProp
        //
        resources.ApplyResources(this.groupProp, "groupProp");
        this.groupProp.Controls.Add(this.ckNoMulticast);
        this.groupProp.Controls.Add(this.ckReconnect);
        this.groupProp.Controls.Add(this.spTimeout);
        this.groupProp.Controls.Add(this.ckAsync1);
        this.groupProp.Controls.Add(this.label7);
        this.groupProp.Controls.Add(this.ckAsync4);
        this.groupProp.Controls.Add(this.ckAsync2);
        this.groupProp.Controls.Add(this.ckAsync3);
        this.groupProp.Controls.Add(this.btBrowse);
        this.groupProp.Controls.Add(this.btTestPath);
        this.groupProp.Controls.Add(this.ckIgnore);
        this.groupProp.Controls.Add(this.label6);
        this.groupProp.Controls.Add(this.btLog);
        this.groupProp.Controls.Add(this.tbPortNr);
        this.groupProp.Controls.Add(this.lbPortNr);
        this.groupProp.Controls.Add(this.ckActive);
        this.groupProp.Controls.Add(this.tbPassDummy);
        this.groupProp.Controls.Add(this.tbUserName);
        this.groupProp.Controls.Add(this.tbPath);
        this.groupProp.Controls.Add(this.label4);
        this.groupProp.Controls.Add(this.label3);
        this.groupProp.Controls.Add(this.tbMulticast);
        this.groupProp.Controls.Add(this.label1);
        this.groupProp.Controls.Add(this.btRestart);
        this.groupProp.Controls.Add(this.label2);
        this.groupProp.Name = "groupProp";
        this.groupProp.TabStop = false;
        //
        // ckReconnect
        //
        resources.ApplyResources(this.ckReconnect, "ckReconnect");
        this.ckReconnect.Name = "ckReconnect";
        //
        // spTimeout
        //
        resources.ApplyResources(this.spTimeout, "spTimeout");
        this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spTimeout.Name = "spTimeout";
        this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        //
        // ckAsync1
        //
        resources.ApplyResources(this.ckAsync1, "ckAsync1");
        this.ckAsync1.Name = "ckAsync1";
        //
        // label7
        //
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        //
        // ckAsync4
        //
        resources.ApplyResources(this.ckAsync4, "ckAsync4");
        this.ckAsync4.Name = "ckAsync4";
        //
        // ckAsync2
        //
        resources.ApplyResources(this.ckAsync2, "ckAsync2");
        this.ckAsync2.Name = "ckAsync2";
        //
        // ckAsync3
        //
        resources.ApplyResources(this.ckAsync3, "ckAsync3");
        this.ckAsync3.Name = "ckAsync3";
        //
        // btBrowse
        //
        resources.ApplyResources(this.btBrowse, "btBrowse");
        this.btBrowse.Name = "btBrowse";
        this.btBrowse.Click += new System.EventHandler(this.OnBrowseClick);
        //
        // btTestPath
        //
        resources.ApplyResources(this.btTestPath, "btTestPath");
        this.btTestPath.Name = "btTestPath";
        this.btTestPath.Click += new System.EventHandler(this.OnTestPathClick);
        //
        // ckIgnore
        //
        resources.ApplyResources(this.ckIgnore, "ckIgnore");
        this.ckIgnore.Name = "ckIgnore";
        //
        // label6
        //
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        //
        // btLog
        //
        resources.ApplyResources(this.btLog, "btLog");
        this.btLog.Name = "btLog";
        this.btLog.Click += new System.EventHandler(this.OnLogClick);
        //
        // tbPortNr
        //
        this.tbPortNr.BackColor = System.Drawing.Color.Red;
        resources.ApplyResources(this.tbPortNr, "tbPortNr");
        this.tbPortNr.Name = "tbPortNr";
        this.tbPortNr.ReadOnly = true;
        //
        // lbPortNr
        //
        resources.ApplyResources(this.lbPortNr, "lbPortNr");
        this.lbPortNr.Name = "lbPortNr";
        //
        // ckActive
        //
        resources.ApplyResources(this.ckActive, "ckActive");
        this.ckActive.Name = "ckActive";
        //
        // tbPassDummy
        //
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        //
        // tbUserName
        //
        resources.ApplyResources(this.tbUserName, "tbUserName");
        this.tbUserName.Name = "tbUserName";
        //
        // tbPath
        //
        resources.ApplyResources(this.tbPath, "tbPath");
        this.tbPath.Name = "tbPath";
        //
        // label4
        //
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        //
        // label3
        //
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        //
        // tbMulticast
        //
        this.tbMulticast.BackColor = System.Drawing.Color.Red;
        resources.ApplyResources(this.tbMulticast, "tbMulticast");
        this.tbMulticast.Name = "tbMulticast";
        this.tbMulticast.ReadOnly = true;
        //
        // label1
        //
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        //
        // label2
        //
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        //
        // tabControl1
        //
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabProp,
            this.tabDiag});
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;
        this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
        //
        // tabProp
        //
        this.tabProp.Controls.Add(this.pnlCpuStatus);
        this.tabProp.Controls.Add(this.groupProp);
        this.tabProp.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabProp.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabProp.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabProp, "tabProp");
        this.tabProp.Name = "tabProp";
        this.tabProp.SelectBackColor = System.Drawing.Color.Empty;
        this.tabProp.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabProp.SelectTextColor = System.Drawing.Color.Empty;
        //
        // pnlCpuStatus
        //
        resources.ApplyResources(this.pnlCpuStatus, "pnlCpuStatus");
        this.pnlCpuStatus.Name = "pnlCpuStatus";
        //
        // tabDiag
        //
        this.tabDiag.Controls.Add(this.pnlControls);
        this.tabDiag.Controls.Add(this.splitter1);
        this.tabDiag.Controls.Add(this.tree);
        this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabDiag, "tabDiag");
        this.tabDiag.Name = "tabDiag";
        this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
        this.tabDiag.Selected = false;
        this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
        //
        // pnlControls
        //
        resources.ApplyResources(this.pnlControls, "pnlControls");
        this.pnlControls.Name = "pnlControls";
        //
        // splitter1
        //
        this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(this.splitter1, "splitter1");
        this.splitter1.Name = "splitter1";
        this.splitter1.TabStop = false;
        //
        // tree
        //
        this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
        this.tree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
        resources.ApplyResources(this.tree, "tree");
        this.tree.FocusNode = null;
        this.tree.HideLineNodes = null;
        this.tree.HotBackColor = System.Drawing.Color.Empty;
        this.tree.HotForeColor = System.Drawing.Color.Empty;
        this.tree.HotTrack = false;
        this.tree.LabelEdit = false;
        this.tree.Name = "tree";
        this.tree.SelectedNode = null;
        this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.tree.SelectOnGotFocus = true;
        this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
        //
        // updateTimer
        //
        this.updateTimer.Interval = 500;
        this.updateTimer.Tick += new System.EventHandler(this.OnTimerTick);
        // 
        // ckNoMulticast
        // 
        resources.ApplyResources(this.ckNoMulticast, "ckNoMulticast");
        this.ckNoMulticast.Name = "ckNoMulticast";
        //
        // iomvs
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "HPCiRequestInterfaceControl";
        this.groupProp.ResumeLayout(false);
        this.groupProp.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        this.tabControl1.ResumeLayout(false);
        this.tabProp.ResumeLayout(false);
        this.tabDiag.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Copies the edited values back into the item's settings. The timer stops here and is started
    /// again by iomax or by OnRestartClick. Edits made with the controls reach the item only
    /// through this method.
    /// </summary>
    public void iomay()
    {
        updateTimer.Enabled = false;

        qualelia.IoConfiguration.CHPCiTOCSettings settings = ((iocarg)interfaceItem).ioca.iocat;
        settings.AddressbookPath = tbPath.Text;
        settings.AddressbookUserName = tbUserName.Text;
        settings.AddressbookPassword = passwordEdit.Password;
        interfaceItem.iocbv.Enable = ckActive.Checked;
        interfaceItem.iocbv.HPCiTimeout = Convert.ToInt32(spTimeout.Value);
        interfaceItem.iocbv.IgnoreSignalsOnDeadCpus = ckIgnore.Checked;
        interfaceItem.iocbv.EnableCpuReconnectDetection = ckReconnect.Checked;
        interfaceItem.iocbv.ConnectWithoutMulticast = ckNoMulticast.Checked;

        // The four async check boxes map in order to UseAsyncMode indices 0 to 3.
        interfaceItem.iocbv.UseAsyncMode[0] = ckAsync1.Checked;
        interfaceItem.iocbv.UseAsyncMode[1] = ckAsync2.Checked;
        interfaceItem.iocbv.UseAsyncMode[2] = ckAsync3.Checked;
        interfaceItem.iocbv.UseAsyncMode[3] = ckAsync4.Checked;
    }

    /// <summary>
    /// Loads an item into the controls. The timer is enabled even when item is not an iocabm; in
    /// that case the method returns and the controls keep their old values.
    /// </summary>
    public void iomax(object item, object context)
    {
        updateTimer.Enabled = true;

        // display part
        interfaceItem = item as iocabm;
        if (interfaceItem == null)
        {
            return;
        }

        qualelia.IoConfiguration.CHPCiTOCSettings settings = ((iocarg)interfaceItem).ioca.iocat;

        tbPath.Text = settings.AddressbookPath;
        tbUserName.Text = settings.AddressbookUserName;
        passwordEdit.Password = settings.AddressbookPassword;
        ckActive.Checked = interfaceItem.iocbv.Enable;
        // spTimeout has a minimum of 1, and NumericUpDown.Value throws ArgumentOutOfRangeException
        // for a value outside its range.
        spTimeout.Value = interfaceItem.iocbv.HPCiTimeout;
        ckIgnore.Checked = interfaceItem.iocbv.IgnoreSignalsOnDeadCpus;
        ckReconnect.Checked = interfaceItem.iocbv.EnableCpuReconnectDetection;
        ckNoMulticast.Checked = interfaceItem.iocbv.ConnectWithoutMulticast;

        ckAsync1.Checked = interfaceItem.iocbv.UseAsyncMode[0];
        ckAsync2.Checked = interfaceItem.iocbv.UseAsyncMode[1];
        ckAsync3.Checked = interfaceItem.iocbv.UseAsyncMode[2];
        ckAsync4.Checked = interfaceItem.iocbv.UseAsyncMode[3];
    }
    #region Diagnose Stuff

    /// <summary>
    /// Builds and sends the request batch for the tab now shown. Without an item or a provider,
    /// nothing is sent and requestId keeps its old value.
    /// </summary>
    public void ionl(qualelia.IDiagnoseProvider provider)
    {
        // request part
        if (interfaceItem == null || provider == null)
            return;

        // clear the status panel
        cpuStatusPanel.Invalidate();

        // Any exception is ignored here. requestId then still holds the previous id, so results
        // for the new batch will not be shown.
        try
        {
            ArrayList requests = new ArrayList();

            if (tabProp.Selected)
                this.AddPropertyRequests(requests);
            else
                this.AddDiagnoseRequests(requests);

            DiagnoseRequest[] ar = new DiagnoseRequest[requests.Count];
            requests.CopyTo(ar);
            requestId = provider.SetRequests(ar, 500);
        }
        catch (Exception)
        {
            // exception when invalid pipe handle
        }
    }

    /// <summary>
    /// Results whose id is not the last one sent are ignored, so late answers to an earlier tab or
    /// node never overwrite the current view.
    /// </summary>
    public void iomac(string path, int id, object[] results)
    {
        if (id != requestId)
            return;

        // display results
        if (tabControl1.SelectedTab == tabProp)
            this.UpdatePropertyTab(results);
        else
            this.UpdateDiagnoseTab(results);
    }

    /// <summary>
    /// Gets the provider from the shared iomjp instance and resends the request batch. Tab changes
    /// and node selection both go through this method.
    /// </summary>
    public void iomb()
    {
        qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        ionl(provider);
    }
    #endregion

    private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        // setup the diagnosis update
        iomb();
    }

    /// <summary>
    /// fills the arraylist with all the diagnose requests we need
    /// to fill the cpu status in the Property tab
    /// </summary>
    /// <param name="requests"></param>
    protected void AddPropertyRequests(ArrayList requests)
    {
        DiagnoseRequest request = new DiagnoseRequest();
        request.RequestType = DiagnoseRequestType.CHPCi_GetCPUStatus;
        requests.Add(request);

    }

    /// <summary>
    /// updates the Property tab with the received requests
    /// </summary>
    /// <param name="results"></param>
    protected void UpdatePropertyTab(object[] results)
    {
        // results[0] holds the reply to the CPU status request, which both request builders always
        // add first.
        if (results.Length < 1)
            return;

        CHPCiInfo info = results[0] as CHPCiInfo;   // object can be null, don't cast, but use as
        // With no info, both multicast fields are emptied and shown red, and every slot in the
        // status panel gets iomb false.
        if (info == null)
        {
            TBHelper.Update(tbMulticast, "");
            TBHelper.UpdateBackColor(tbMulticast, Color.Red);
            TBHelper.Update(tbPortNr, "");
            TBHelper.UpdateBackColor(tbPortNr, Color.Red);
            for (int i = 0; i < cpuStatusPanel.ioma.Length; i++)
            {
                cpuStatusPanel.ioma[i].iomb = false;
            }
        }
        else
        {
            TBHelper.Update(tbMulticast, info.MulticastAddress);
            TBHelper.UpdateBackColor(tbMulticast, info.MulticastOK ? Color.Lime : Color.Red);
            TBHelper.Update(tbPortNr, info.MulticastPortNr);
            TBHelper.UpdateBackColor(tbPortNr, info.MulticastOK ? Color.Lime : Color.Red);

            // Each status maps to a bool, a number and an image. Alive, Reconnected, Disconnecting
            // and Removing give true. Unknown and Alive give 0, Dead and Reconnected give 1, and
            // the rest give 2. Only Disconnected and Disconnecting get warningImage.
            for (int i = 0; i < info.CpuInfos.Length; i++)
            {
                cpuStatusPanel.ioma[i].ioma = info.CpuInfos[i].FullName;

                switch (info.CpuInfos[i].Status)
                {
                    case HPCiCPUStatusEnum.CpuUnknown:
                        cpuStatusPanel.ioma[i].ioma = false;
                        cpuStatusPanel.ioma[i].ioma = 0;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                    case HPCiCPUStatusEnum.CpuAlive:
                        cpuStatusPanel.ioma[i].ioma = true;
                        cpuStatusPanel.ioma[i].ioma = 0;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                    case HPCiCPUStatusEnum.CpuDead:
                        cpuStatusPanel.ioma[i].ioma = false;
                        cpuStatusPanel.ioma[i].ioma = 1;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                    case HPCiCPUStatusEnum.CpuReconnected:
                        cpuStatusPanel.ioma[i].ioma = true;
                        cpuStatusPanel.ioma[i].ioma = 1;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                    case HPCiCPUStatusEnum.CpuDisconnected:
                        cpuStatusPanel.ioma[i].ioma = false;
                        cpuStatusPanel.ioma[i].ioma = 2;
                        cpuStatusPanel.ioma[i].ioma = warningImage;
                        break;
                    case HPCiCPUStatusEnum.CpuDisconnecting:
                        cpuStatusPanel.ioma[i].ioma = true;
                        cpuStatusPanel.ioma[i].ioma = 2;
                        cpuStatusPanel.ioma[i].ioma = warningImage;
                        break;
                    case HPCiCPUStatusEnum.CpuRemoved:
                        cpuStatusPanel.ioma[i].ioma = false;
                        cpuStatusPanel.ioma[i].ioma = 2;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                    case HPCiCPUStatusEnum.CpuRemoving:
                        cpuStatusPanel.ioma[i].ioma = true;
                        cpuStatusPanel.ioma[i].ioma = 2;
                        cpuStatusPanel.ioma[i].ioma = null;
                        break;
                }
                cpuStatusPanel.ioma[i].iomb = true;
            }
            // Slots past the CPU count get iomb false. For example, 3 CPUs keep slots 0 to 2 and
            // clear every slot from index 3 on.
            for (int i = info.CpuInfos.Length; i < cpuStatusPanel.ioma.Length; i++)
            {
                cpuStatusPanel.ioma[i].iomb = false;
            }
        }

        // Runs for null info as well, so a lost status also clears the tree.
        UpdateTree(info);
    }
    /// <summary>
    /// The timer is stopped while iomf runs and started again afterwards. Re-enabling a Windows
    /// Forms timer restarts its 500 ms interval, so the next tick comes a full interval after iomf
    /// returns.
    /// </summary>
    private void OnTimerTick(object sender, System.EventArgs e)
    {
        updateTimer.Enabled = false;
        cpuStatusPanel.iomf();
        updateTimer.Enabled = true;
    }

    /// <summary>
    /// fills the arraylist with all the diagnose requests we need
    /// to fill the cpu status in the Diagnose tab
    /// </summary>
    /// <param name="requests"></param>
    protected void AddDiagnoseRequests(ArrayList requests)
    {
        // The CPU status request goes first so results[0] is always the CHPCiInfo. The selected
        // detail control then appends its own requests behind it.
        DiagnoseRequest request = new DiagnoseRequest();
        request.RequestType = DiagnoseRequestType.CHPCi_GetCPUStatus;
        requests.Add(request);

        // call the specific control
        iomvr control = specificControl as iomvr;
        if (control != null)
            control.iopy(requests);
    }

    /// <summary>
    /// updates the Diagnose tab with the received requests
    /// </summary>
    /// <param name="results"></param>
    protected void UpdateDiagnoseTab(object[] results)
    {
        if (results.Length < 1)
            return;

        CHPCiInfo info = results[0] as CHPCiInfo;   // object can be null, don't cast, but use as
        UpdateTree(info); // works if info is null

        // call the specific control
        iomvr control = specificControl as iomvr;
        // The detail control receives the whole results array, including the CPU status at index 0
        // that this control already used.
        if (control != null)
            control.iopz(results);
    }

    /// <summary>
    /// updates the treeview with the received status
    /// </summary>
    /// <param name="info"></param>
    protected void UpdateTree(CHPCiInfo info)
    {
        // check if not already displayed
        if (IsSameInfo(info))
            return;

        // lastInfo is stored before the null check, so a null info clears the tree once and later
        // null results are treated as the same.
        lastInfo = info;
        tree.Nodes.Clear();
        if (info == null)
            return;

        Node node = null;
        // CPUs are grouped under one top-level node per controller name. Each CPU node's Tag is
        // its index in CpuInfos, and each controller node's Tag is its name string.
        // OnTreeAfterSelect chooses the detail control by that Tag type.
        for (int i = 0; i < info.CpuInfos.Length; i++)
        {
            string controller = info.CpuInfos[i].ControllerName;
            string cpu = info.CpuInfos[i].CpuName;

            Node contNode = GetControllerNode(controller);
            Node cpuNode = new Node(
                cpu,
                iomvl.iomc);
            cpuNode.Tag = i;
            contNode.Nodes.Add(cpuNode);
            if (node == null)
                node = cpuNode;
        }

        // Selecting the first CPU node fires AfterSelect, which shows the CPU detail control for
        // index 0. With no CPUs, node stays null.
        tree.SelectedNode = node;
    }

    /// <summary>
    /// Finds a top-level node by exact text and creates and adds one if none matches, so this never
    /// returns null.
    /// </summary>
    protected Node GetControllerNode(string controller)
    {
        foreach (Node node in tree.Nodes)
        {
            if (node.Text == controller)
                return node;
        }

        Node controllerNode = new Node(
            controller,
            iomvl.iomb);
        controllerNode.Tag = controller;
        tree.Nodes.Add(controllerNode);
        return controllerNode;
    }

    /// <summary>
    /// Two infos count as the same when both are null, when they are the same object, or when their
    /// CPU FullName lists match in order. For example, [A,B] against [A,C] differs at index 1 and
    /// gives false.
    /// </summary>
    protected bool IsSameInfo(CHPCiInfo info)
    {
        if (lastInfo == info)
            return true;

        // else
        if ((lastInfo == null && info != null) ||
            (lastInfo != null && info == null))
            return false;

        // else both are not null
        if (info.CpuInfos.Length != lastInfo.CpuInfos.Length)
            return false;

        // else the length is the same
        for (int i = 0; i < info.CpuInfos.Length; i++)
        {
            if (info.CpuInfos[i].FullName != lastInfo.CpuInfos[i].FullName)
                return false;
        }

        // all the same
        return true;
    }


    private iomvp GetCpuControl()
    {
        if (cpuControl == null)
        {
            cpuControl = new iomvp();
            cpuControl.Dock = DockStyle.Fill;
        }
        return cpuControl;
    }

    private iomvm GetControllerControl()
    {
        if (controllerControl == null)
        {
            controllerControl = new iomvm();
            controllerControl.Dock = DockStyle.Fill;
        }
        return controllerControl;
    }

    // find the right page to activate and do so
    private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
    {
        // remove old pages
        this.specificControl = null;

        // fire a new request
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        // Null selection empties the panel and resends the request, but only if something was
        // shown. A Tag that is neither a string nor an int leaves specificControl null and sends
        // nothing.
        if (e.Node == null)
        {
            if (this.pnlControls.Controls.Count > 0)
            {
                this.pnlControls.Controls.Clear();
                ionl(provider);
            }
            return;
        }

        string node = e.Node.Tag as string;
        if (node != null)
        {
            iomvm ctrl = GetControllerControl();
            // A null Parent means the control is not in the panel, because Clear removed it when
            // the other detail control was shown. Calling again for the same control skips the
            // panel rebuild.
            if (ctrl.Parent == null)
            {
                // first clear the contents of the panel
                // this is more efficient than childs one level up,
                // because nothing has to be done if we call the same
                // control multiple times.
                this.pnlControls.Controls.Clear();

                this.pnlControls.Controls.Add(ctrl);
            }
            // ionl runs only after specificControl is set, so the resent batch includes this
            // control's requests.
            ctrl.ioma(node, provider);
            this.specificControl = ctrl;
            ionl(provider);
            return;        
        }
        else if (e.Node.Tag is int)
        {
            int index = (int)e.Node.Tag;
            iomvp ctrl = GetCpuControl();
            if (ctrl.Parent == null)
            {
                // first clear the contents of the panel
                // this is more efficient than childs one level up,
                // because nothing has to be done if we call the same
                // control multiple times.
                this.pnlControls.Controls.Clear();

                this.pnlControls.Controls.Add(ctrl);
            }
            ctrl.ioma(index, provider);
            this.specificControl = ctrl;
            ionl(provider);
            return;
        }
    }

    protected void SelectNode(string path)
    {
        // A path such as "Ctrl\Cpu" splits into a controller name and a CPU name. Fewer than two
        // parts does nothing, and parts after the second are ignored.
        string[] parts = path.Split('\\');
        if (parts.Length < 2)
            return;

        // always need the first two elements to match!
        Node controllerNode = GetControllerNode(parts[0]);
        // Because GetControllerNode creates missing nodes, an unknown controller name adds a new
        // empty node to the tree and selects it.
        if (controllerNode == null)
            return;

        // now search for the right child
        foreach (Node node in controllerNode.Nodes)
        {
            if (node.Text == parts[1])
            {
                // found so select
                this.tree.SelectedNode = node;
                return;
            }
        }

        // no match so select this node
        this.tree.SelectedNode = controllerNode;
        return;
    }

    private void OnRestartClick(object sender, System.EventArgs e)
    {
        // Saving first makes the empty-path check and the call to iomhg use the values now in the
        // controls. This also leaves the timer stopped until it is re-enabled below.
        iomay();

        if (String.IsNullOrEmpty(((iocarg)interfaceItem).ioca.iocat.AddressbookPath))
        {
            // An empty address book path shows an error whose caption is the item's ioccz, and
            // nothing is sent.
            MessageBox.Show(this, qualelia.Client.IOManagerResources.iomxv, ((iocarg)interfaceItem).ioccz,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // force a diagnose call
        updateTimer.Enabled = true;

        iomjp.ape.iomhg(((iocarg)interfaceItem).ioca.iocat, interfaceItem.iocbv);
    }

    private void OnLogClick(object sender, System.EventArgs e)
    {
        iomjp.ape.iomhy("%serverpath%Log", "hpciLog.log");
    }

    private void OnTestPathClick(object sender, System.EventArgs e)
    {
        // test the linkpath
        iomjp.ape.iomhz(tbPath.Text, tbUserName.Text, passwordEdit.Password, false);
    }

    private void OnBrowseClick(object sender, System.EventArgs e)
    {
        string path = tbPath.Text;
        try
        {
            iomjp manager = iomjp.ape;
            // The iomht() result picks the dialog. When true, the local folder dialog's choice is
            // turned into a UNC path. Otherwise the server path browser is used, and the method
            // returns early if manager.ioma is not an IPdaServerManager2.
            if (manager.iomht())
            {
                // use own dialog that supports net shares
                qualelia.View.Utility.FolderBrowserDialogEx dialog = new FolderBrowserDialogEx();
                dialog.SelectedPath = path;
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog(manager) == DialogResult.OK)
                {
                    path = Shares.PathToUnc(dialog.SelectedPath, false);
                }
                dialog.Dispose();
            }
            else
            {
                IPdaServerManager2 serverManager = manager.ioma as IPdaServerManager2;
                if (serverManager == null) return;

                ServerPathBrowser browser = new ServerPathBrowser(serverManager);
                browser.iomb = false;
                browser.ioma = false;

                browser.ioma = path;

                if (browser.ShowDialog(manager) == DialogResult.OK)
                {
                    path = browser.ioma;
                }
                browser.Dispose();
            }
        }
        catch (Exception)
        {
        }

        // A cancelled dialog or an exception leaves path as it was, so the box keeps its old text.
        tbPath.Text = path;

    }

    #region Cpu status changed
    private void OnCpuStatusChanged(ioman sender, ioman.q e)
    {
        // Switching to the diagnose tab first matters because ionl checks tabProp.Selected. The
        // request sent when the node is selected then includes the diagnose requests.
        tabControl1.SelectedTab = tabDiag;
        SelectNode(e.ioma);
    }

    #endregion

    #region iomih Members

    /// <summary>
    /// Only the check box flips. The item's Enable value changes when iomay next saves the
    /// controls.
    /// </summary>
    public void iombb()
    {
        // toggle the active check
        ckActive.Checked = !ckActive.Checked;
    }
    #endregion
}
