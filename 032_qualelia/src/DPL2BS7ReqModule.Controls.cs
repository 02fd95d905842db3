/*
 * Adds a Diagnostics tab to a module panel and sends diagnose requests and responses to the bus
 * panel in that tab while it is selected, and to the base panel otherwise.
 * DPL2BS7ReqModuleControlEx inherits all of this and only returns true from iomo.
 * DpmsInspectorBusControl is a tabbed view with read-only bus parameter boxes and a hex dump of a
 * byte buffer. SelectedSlave records a chosen slave, with SlaveId -1 meaning no selection. iomar
 * and iomac read diagnosticsTab, so iomag must have run before either is called, because the tab
 * is only created there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

#region DPL2BS7ReqModuleControl

/// <summary>
/// Panel for the DP module.
/// </summary>
class DPL2BS7ReqModuleControl : iomik
{
    private System.ComponentModel.IContainer components = null;
    private Crownwood.DotNetMagic.Controls.TabPage diagnosticsTab;
    /// <summary>
    /// Created in the constructor so it already exists when iomag places it in the Diagnostics tab.
    /// </summary>
    private iomakb busControl;

    public DPL2BS7ReqModuleControl()
    {
        InitializeComponent();

        //add the extra panel 
        busControl = new iomakb();
        busControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region component designer generated code
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        this.SuspendLayout();

        this.Name = "DPL2BS7ReqModuleControl";

        this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Runs the base setup first, so iomcv is ready to take the new tab page.
    /// </summary>
    protected override void iomag(bool value)
    {
        base.iomag(value);

        //add the extra panel, once
        if (diagnosticsTab == null)
        {
            // The null check means repeated calls add the tab only once.
            this.diagnosticsTab = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Diagnostics"), this.busControl, this.iomcv.ImageList, 56);
            this.iomcv.TabPages.Add(this.diagnosticsTab);
        }
    }


    public override bool iomv
    {
        get { return false; }
    }

    public override void iomax(object source, object item)
    {
        base.iomax(source, item);

        // The as cast gives null when iomcz is not an ioctb, and the bus panel then receives null.
        this.busControl.ioma = this.iomcz as ioctb;
    }

    /// <summary>
    /// While the Diagnostics tab is selected, the bus panel builds the requests and may change
    /// waitInterval in place of the base panel.
    /// </summary>
    protected override void iomar(qualelia.IDiagnoseProvider provider, System.Collections.Generic.List<qualelia.DiagnoseRequest> requests, ref int waitInterval)
    {
        if (this.diagnosticsTab.Selected)
        {
            this.busControl.ioma(provider, requests, ref waitInterval);
        }
        else
        {
            base.iomar(provider, requests, ref waitInterval);
        }
    }


    public override void iomac(string name, int id, object[] data)
    {
        // Responses for any id other than iomdh are dropped before routing.
        if (id != this.iomdh) return;

        if (this.diagnosticsTab.Selected)
        {
            this.busControl.ioma(name, id, data);
        }
        else
        {
            base.iomac(name, id, data);
        }
    }

    protected override void iomae(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
    {
        base.iomae(sender, e);

        // Only a change to BusNr acts here. It passes Links[1] when iomdf equals iocahb.iomi and
        // Links[0] otherwise.
        if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
        {
            global::iomjp.ape.iombq(this.iomcz.Links[this.iomdf == iocahb.iomi ? 1 : 0]);
        }
    }


    protected override void ionr(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        // ioml runs before the base handler, and only when a page is being selected.
        if (newPage != null)
        {
            ioml();
        }

        base.ionr(tabControl, oldPage, newPage);
    }
}

#endregion

#region DPL2BS7ReqModuleControlEx

/// <summary>
/// Panel for the PROFIBUS AM2 (alone or with co-master) module.
/// </summary>
class DPL2BS7ReqModuleControlEx : DPL2BS7ReqModuleControl
{
    public DPL2BS7ReqModuleControlEx()
    {
    }

    #region Public overrides


    /// <summary>
    /// The only override in this subclass.
    /// </summary>
    public override bool iomo
    {
        get { return true; }
    }

    #endregion

}

#endregion

#region DpmsInspectorBusControl

/// <summary>
/// Panel for displaying the bus parameters and a hex dump of the module data.
/// </summary>
partial class DpmsInspectorBusControl : System.Windows.Forms.UserControl, iomakt
{
    /// <summary>
    /// Copied from the slave offset passed to iotl.
    /// </summary>
    private int slaveOffset;
    private DpmsInspectorControl inspector;

    //hex data dump
    private HexViewer hexPanel;
    /// <summary>
    /// Its length is sizeof(iomakj), so the dump spans exactly one such struct.
    /// </summary>
    private byte[] hexData;

    private System.ComponentModel.IContainer components;
    protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Label label8;
    private TextBox tbActive;
    private Label label7;
    private TextBox tbPhantom;
    private Label label6;
    private TextBox tbOffline;
    private TextBox tbStatus;
    private Label label5;
    private Label label3;
    private TextBox tbMaster;
    private Label label2;
    private TextBox tbCycleTime;
    private Label label1;
    private TextBox tbBaudrate;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    private Label label9;
    private TextBox tbDpVer;
    private Label label4;
    private TextBox tbOnline;
    protected cytaRio.Shared.Gui.Controls.TabPageEx busTab;
    private Label label10;
    private TextBox tbTimeout;
    protected Label label11;
    protected TextBox tbCorrupt;
    protected Label label12;
    protected TextBox tbHighAddr;

    public DpmsInspectorBusControl()
    {
        InitializeComponent();

        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl1);

        InitializeHexPanel();
    }

    /// <summary>
    /// Short-circuit evaluation stops at the first null, so it is true only when inspector, its Bus
    /// and Bus.ioni all exist.
    /// </summary>
    private bool HasBusInfo
    {
        get
        {
            return (this.inspector != null)
                && (this.inspector.Bus != null)
                && (this.inspector.Bus.ioni != null);
        }
    }

    /// <summary>
    /// Uses the owner's tree images, so the tabs' ImageIndex values refer to the same strip as the
    /// tree.
    /// </summary>
    public void iotk(DpmsInspectorControl owner)
    {
        tabControl1.ImageList = owner.TreeImages;

        this.inspector = owner;
    }

    /// <summary>
    /// Reads slaveInfo.Offset, so slaveInfo must not be null.
    /// </summary>
    public void iotl(string title, int imageIndex, SlaveAddress slaveInfo, string busId, string text)
    {
        slaveOffset = slaveInfo.Offset;
        this.busTab.Title = title;
        this.busTab.ImageIndex = imageIndex;
    }

    #region Hex dump

    /// <summary>
    /// Allocates memory and initializes the hex character dump panel.
    /// </summary>
    private unsafe void InitializeHexPanel()
    {
        hexData = new byte[sizeof(iomakj)];

        //put it in the container panel
        hexPanel = new HexViewer();
        hexPanel.Location = new Point(0, 3);
        // Leaves a 3 px margin above and below, matching the y of 3.
        hexPanel.Height = this.tabHex.Height - 6;
        // Not anchored left or right, so the width stays fixed and OnHexTabResize sets the
        // horizontal position.
        hexPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        hexPanel.SetData(hexData);

        tabHex.Controls.Add(hexPanel);

        tabHex.Resize += new EventHandler(OnHexTabResize);
    }

    /// <summary>
    /// Re-position the dump panel.
    /// </summary>
    private void OnHexTabResize(object sender, EventArgs e)
    {
        // Centers the panel horizontally. For example, a 400 px tab and a 300 px panel give x =
        // (400 - 300) / 2 = 50. The guard covers resizes that happen before InitializeHexPanel
        // creates the panel.
        if (hexPanel == null)
        {
            return;
        }

        //center the hex panel
        hexPanel.Location = new Point((tabHex.Width - hexPanel.Width) / 2, 3);
        hexPanel.Height = tabHex.Height - 6;
    }
    #endregion

    #region Disposing

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DpmsInspectorBusControl));
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.busTab = new cytaRio.Shared.Gui.Controls.TabPageEx();
        this.label10 = new System.Windows.Forms.Label();
        this.tbTimeout = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.tbDpVer = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tbOnline = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.tbActive = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.tbPhantom = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.tbOffline = new System.Windows.Forms.TextBox();
        this.tbStatus = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.tbMaster = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tbCycleTime = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.tbBaudrate = new System.Windows.Forms.TextBox();
        this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
        this.label11 = new System.Windows.Forms.Label();
        this.tbCorrupt = new System.Windows.Forms.TextBox();
        this.label12 = new System.Windows.Forms.Label();
        this.tbHighAddr = new System.Windows.Forms.TextBox();
        this.tabControl1.SuspendLayout();
        this.busTab.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowArrows = false;
        this.tabControl1.ShowClose = false;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.busTab,
        this.tabHex});
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;
        // 
        // busTab
        // 
        this.busTab.Controls.Add(this.label11);
        this.busTab.Controls.Add(this.tbCorrupt);
        this.busTab.Controls.Add(this.label12);
        this.busTab.Controls.Add(this.tbHighAddr);
        this.busTab.Controls.Add(this.label10);
        this.busTab.Controls.Add(this.tbTimeout);
        this.busTab.Controls.Add(this.label9);
        this.busTab.Controls.Add(this.tbDpVer);
        this.busTab.Controls.Add(this.label4);
        this.busTab.Controls.Add(this.tbOnline);
        this.busTab.Controls.Add(this.label8);
        this.busTab.Controls.Add(this.tbActive);
        this.busTab.Controls.Add(this.label7);
        this.busTab.Controls.Add(this.tbPhantom);
        this.busTab.Controls.Add(this.label6);
        this.busTab.Controls.Add(this.tbOffline);
        this.busTab.Controls.Add(this.tbStatus);
        this.busTab.Controls.Add(this.label5);
        this.busTab.Controls.Add(this.label3);
        this.busTab.Controls.Add(this.tbMaster);
        this.busTab.Controls.Add(this.label2);
        this.busTab.Controls.Add(this.tbCycleTime);
        this.busTab.Controls.Add(this.label1);
        this.busTab.Controls.Add(this.tbBaudrate);
        this.busTab.ImageIndex = 2;
        this.busTab.InactiveBackColor = System.Drawing.Color.Empty;
        this.busTab.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.busTab.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.busTab, "busTab");
        this.busTab.Name = "busTab";
        this.busTab.OverlayIndex = 0;
        this.busTab.SelectBackColor = System.Drawing.Color.Empty;
        this.busTab.SelectTextBackColor = System.Drawing.Color.Empty;
        this.busTab.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbTimeout
        // 
        resources.ApplyResources(this.tbTimeout, "tbTimeout");
        this.tbTimeout.Name = "tbTimeout";
        this.tbTimeout.ReadOnly = true;
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // tbDpVer
        // 
        resources.ApplyResources(this.tbDpVer, "tbDpVer");
        this.tbDpVer.Name = "tbDpVer";
        this.tbDpVer.ReadOnly = true;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbOnline
        // 
        resources.ApplyResources(this.tbOnline, "tbOnline");
        this.tbOnline.Name = "tbOnline";
        this.tbOnline.ReadOnly = true;
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // tbActive
        // 
        resources.ApplyResources(this.tbActive, "tbActive");
        this.tbActive.Name = "tbActive";
        this.tbActive.ReadOnly = true;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // tbPhantom
        // 
        resources.ApplyResources(this.tbPhantom, "tbPhantom");
        this.tbPhantom.Name = "tbPhantom";
        this.tbPhantom.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // tbOffline
        // 
        resources.ApplyResources(this.tbOffline, "tbOffline");
        this.tbOffline.Name = "tbOffline";
        this.tbOffline.ReadOnly = true;
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        this.tbStatus.ReadOnly = true;
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbMaster
        // 
        resources.ApplyResources(this.tbMaster, "tbMaster");
        this.tbMaster.Name = "tbMaster";
        this.tbMaster.ReadOnly = true;
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tbCycleTime
        // 
        resources.ApplyResources(this.tbCycleTime, "tbCycleTime");
        this.tbCycleTime.Name = "tbCycleTime";
        this.tbCycleTime.ReadOnly = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // tbBaudrate
        // 
        resources.ApplyResources(this.tbBaudrate, "tbBaudrate");
        this.tbBaudrate.Name = "tbBaudrate";
        this.tbBaudrate.ReadOnly = true;
        // 
        // tabHex
        // 
        this.tabHex.ImageIndex = 8;
        this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabHex, "tabHex");
        this.tabHex.Name = "tabHex";
        this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
        this.tabHex.Selected = false;
        this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // label11
        // 
        resources.ApplyResources(this.label11, "label11");
        this.label11.Name = "label11";
        // 
        // tbCorrupt
        // 
        resources.ApplyResources(this.tbCorrupt, "tbCorrupt");
        this.tbCorrupt.Name = "tbCorrupt";
        this.tbCorrupt.ReadOnly = true;
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // tbHighAddr
        // 
        resources.ApplyResources(this.tbHighAddr, "tbHighAddr");
        this.tbHighAddr.Name = "tbHighAddr";
        this.tbHighAddr.ReadOnly = true;
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "DpmsInspectorBusControl";
        this.tabControl1.ResumeLayout(false);
        this.busTab.ResumeLayout(false);
        this.busTab.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}

#endregion

#region SelectedSlave

/// <summary>
/// Selected slave info.
/// </summary>
class SelectedSlave
{
    /// <summary>
    /// -1 marks no selection, and IsValid tests for it.
    /// </summary>
    public int SlaveId;
    public int Offset;
    public iocsp Info;
    public int InputLength;
    public int OutputLength;
    public qualelia.DataType DataType;

    public SelectedSlave()
    {
        // Starts as invalid until a real slave id is given.
        SlaveId = -1;
    }

    public SelectedSlave(int slaveId, int offset, iocsp info, int inputLength, int outputLength, qualelia.DataType dataType)
    {
        SlaveId = slaveId;
        Offset = offset;
        Info = info;
        InputLength = inputLength;
        OutputLength = outputLength;
        DataType = dataType;
    }

    public bool IsValid
    {
        get { return SlaveId != -1; }
    }

    /// <summary>
    /// Shared invalid instance returned when no slave panel is active.
    /// </summary>
    public static readonly SelectedSlave Empty = new SelectedSlave();
}

#endregion
