/*
 * Presents one interface node for editing and live diagnosis in three tabs: its settings, DMA
 * timing, and a hex view of its memory. iomax binds a node and copies its values into the
 * controls, and iomay copies the edited controls back into that node. iomax must run first,
 * because every handler reads rmInterface. ionl then reads the PCI details, the node id and the
 * visible memory window once, and registers a request set with the diagnose provider. iomac takes
 * each result batch, checks it against requestId, and fills the hex view, the counter fields and
 * the task grid; scrolling the hex view resubmits the set for the new window, and swap or offset
 * mode changes are sent to the device at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using cytaRio.Shared.Gui.Controls;

using qualelia;
using qualelia.Driver;
using qualelia.Utility;
using qualelia.IoConfiguration;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

public class iomla : UserControl, iomid, iomih, iomii
{
    /// <summary>
    /// Device ids compared with the node's iocf: they decide which offset-mode lists are offered
    /// and, for 0x5565 only, that diagnostic counters are shown and requested.
    /// </summary>
    private const int Pcie5576DeviceId = 0x5576;
    private const int Pcie5565DeviceId = 0x5565;

    public iomla()
        :
        base()
    {
        // -1 means no request set is registered, so iomac ignores results until ionl stores the id
        // returned by SetRequests.
        this.requestId = -1;
        // Must exist before InitHexViewer runs, which hands it to the viewer as the initial 1024
        // zero bytes.
        memoryBuffer = new byte[1024];
        // One null slot: HexViewer_Refresh checks diagRequests[0] and so does nothing until ionl
        // has built a real request set.
        this.diagRequests = new DiagnoseRequest[1];
        // -1 means no counter or DMA result is expected; ionl sets the real positions in the
        // result array.
        this.rfmDiagIndex = -1;
        this.dmaDiagIndex = -1;
        InitializeComponent();

        // Dit doen vanwege weird MS behaviour waarbij ColumnPanelRowHeight een andere (te kleine waarde genereert)
        SizeF resized = new SizeF(6F, 13F);
        // The designer header height assumes a 6x13 scale; for other scales it is multiplied by
        // the height ratio and rounded up, e.g. a 7x15 scale gives 15/13 ≈ 1.154 and 40 becomes
        // ceil(46.15) = 47.
        if (CurrentAutoScaleDimensions != resized)
        {
            float resizeHeight = CurrentAutoScaleDimensions.Height / resized.Height;
            gridViewTasks.ColumnPanelRowHeight = (int)(Math.Ceiling(gridViewTasks.ColumnPanelRowHeight * resizeHeight));
        }

        InitHexViewer();

        TabControlStyle.Style(tabControl1);
        tabControl1.ImageList = SignalTreeImageList.List;
        tabProp.ImageIndex = 13;
        tabHex.ImageIndex = 56;
        tabDMA.ImageIndex = 113;
        tabControl1.SelectedTab = tabProp;

        // Both offset text boxes are enabled only while the counter checkbox is checked, through
        // data binding rather than a handler.
        tbDiagOffset.DataBindings.Add("Enabled", ckEnableDiagCounters, "Checked");
        tbResetOffset.DataBindings.Add("Enabled", ckEnableDiagCounters, "Checked");

        // lbWarning is swapped for a LabelWithHeader that takes over its position, size and text;
        // the designer label is then removed from its parent, so only the new control is shown.
        warningControl = new LabelWithHeader();
        warningControl.Location = lbWarning.Location;
        warningControl.Size = lbWarning.Size;
        warningControl.Text = lbWarning.Text;
        warningControl.IconType = iomaj.iome;

        lbWarning.Parent.Controls.Add(warningControl);
        lbWarning.Parent.Controls.Remove(lbWarning);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(iomla));
        label1 = new Label();
        tbNodeID = new TextBox();
        gbPci = new GroupBox();
        tbDevId = new TextBox();
        label9 = new Label();
        tbMemLength = new TextBox();
        label7 = new Label();
        tbIOLength = new TextBox();
        label8 = new Label();
        tbMemAddr = new TextBox();
        label6 = new Label();
        tbIOAddr = new TextBox();
        label5 = new Label();
        tbVendor = new TextBox();
        label4 = new Label();
        tbBusNr = new TextBox();
        label3 = new Label();
        tbSlotNr = new TextBox();
        label2 = new Label();
        groupBox1 = new GroupBox();
        ckForceAlignment = new CheckBox();
        spMaxLength = new NumericUpDown();
        ckOffsetCheck = new CheckBox();
        cbOffsetMode = new ComboBox();
        label13 = new Label();
        label12 = new Label();
        label11 = new Label();
        cbSwapMode = new ComboBox();
        label10 = new Label();
        ckInuse = new CheckBox();
        tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        tabProp = new Crownwood.DotNetMagic.Controls.TabPage();
        gbCounters = new GroupBox();
        ckEnableStatusLed = new CheckBox();
        label24 = new Label();
        tbStatusLed = new TextBox();
        lbWarning = new Label();
        tbWriteActive = new TextBox();
        btResetDiag = new Button();
        label23 = new Label();
        tbResetOffset = new TextBox();
        tbDiagOffset = new TextBox();
        ckEnableDiagCounters = new CheckBox();
        label22 = new Label();
        label21 = new Label();
        label20 = new Label();
        label19 = new Label();
        label18 = new Label();
        label17 = new Label();
        label16 = new Label();
        tbRxFifoFull = new TextBox();
        tbRxFifoAlmostFull = new TextBox();
        tbRxSignalLoss = new TextBox();
        tbRxSignalDetected = new TextBox();
        tbTxFifoAlmostFull = new TextBox();
        tbTxFifoNotEmpty = new TextBox();
        tbTxFifoEmpty = new TextBox();
        tbSyncLoss = new TextBox();
        tbBadData = new TextBox();
        tbNotOwnData = new TextBox();
        label15 = new Label();
        tbOwnData = new TextBox();
        label14 = new Label();
        tabDMA = new Crownwood.DotNetMagic.Controls.TabPage();
        tbDmaSupported = new Label();
        gridTasks = new GridControl();
        gridViewTasks = new GridView();
        gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
        repositoryItemTextEdit1 = new RepositoryItemTextEdit();
        gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
        gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
        gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
        gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
        gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
        btResetDma = new Button();
        label47 = new Label();
        label48 = new Label();
        label49 = new Label();
        tbDmaAct = new Label();
        tbDmaMin = new Label();
        tbDmaMax = new Label();
        label46 = new Label();
        tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
        gbPci.SuspendLayout();
        groupBox1.SuspendLayout();
        ((ISupportInitialize)(spMaxLength)).BeginInit();
        tabControl1.SuspendLayout();
        tabProp.SuspendLayout();
        gbCounters.SuspendLayout();
        tabDMA.SuspendLayout();
        ((ISupportInitialize)(gridTasks)).BeginInit();
        ((ISupportInitialize)(gridViewTasks)).BeginInit();
        ((ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
        SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // tbNodeID
        // 
        resources.ApplyResources(tbNodeID, "tbNodeID");
        tbNodeID.Name = "tbNodeID";
        tbNodeID.ReadOnly = true;
        tbNodeID.TabStop = false;
        // 
        // gbPci
        // 
        resources.ApplyResources(gbPci, "gbPci");
        gbPci.Controls.Add(tbDevId);
        gbPci.Controls.Add(label9);
        gbPci.Controls.Add(tbMemLength);
        gbPci.Controls.Add(label7);
        gbPci.Controls.Add(tbIOLength);
        gbPci.Controls.Add(label8);
        gbPci.Controls.Add(tbMemAddr);
        gbPci.Controls.Add(label6);
        gbPci.Controls.Add(tbIOAddr);
        gbPci.Controls.Add(label5);
        gbPci.Controls.Add(tbVendor);
        gbPci.Controls.Add(label4);
        gbPci.Controls.Add(tbBusNr);
        gbPci.Controls.Add(label3);
        gbPci.Controls.Add(tbSlotNr);
        gbPci.Controls.Add(label2);
        gbPci.Name = "gbPci";
        gbPci.TabStop = false;
        // 
        // tbDevId
        // 
        resources.ApplyResources(tbDevId, "tbDevId");
        tbDevId.Name = "tbDevId";
        tbDevId.ReadOnly = true;
        tbDevId.TabStop = false;
        // 
        // label9
        // 
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        // 
        // tbMemLength
        // 
        resources.ApplyResources(tbMemLength, "tbMemLength");
        tbMemLength.Name = "tbMemLength";
        tbMemLength.ReadOnly = true;
        tbMemLength.TabStop = false;
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // tbIOLength
        // 
        resources.ApplyResources(tbIOLength, "tbIOLength");
        tbIOLength.Name = "tbIOLength";
        tbIOLength.ReadOnly = true;
        tbIOLength.TabStop = false;
        // 
        // label8
        // 
        resources.ApplyResources(label8, "label8");
        label8.Name = "label8";
        // 
        // tbMemAddr
        // 
        resources.ApplyResources(tbMemAddr, "tbMemAddr");
        tbMemAddr.Name = "tbMemAddr";
        tbMemAddr.ReadOnly = true;
        tbMemAddr.TabStop = false;
        // 
        // label6
        // 
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // 
        // tbIOAddr
        // 
        resources.ApplyResources(tbIOAddr, "tbIOAddr");
        tbIOAddr.Name = "tbIOAddr";
        tbIOAddr.ReadOnly = true;
        tbIOAddr.TabStop = false;
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // tbVendor
        // 
        resources.ApplyResources(tbVendor, "tbVendor");
        tbVendor.Name = "tbVendor";
        tbVendor.ReadOnly = true;
        tbVendor.TabStop = false;
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // tbBusNr
        // 
        resources.ApplyResources(tbBusNr, "tbBusNr");
        tbBusNr.Name = "tbBusNr";
        tbBusNr.ReadOnly = true;
        tbBusNr.TabStop = false;
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // tbSlotNr
        // 
        resources.ApplyResources(tbSlotNr, "tbSlotNr");
        tbSlotNr.Name = "tbSlotNr";
        tbSlotNr.ReadOnly = true;
        tbSlotNr.TabStop = false;
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // groupBox1
        // 
        resources.ApplyResources(groupBox1, "groupBox1");
        groupBox1.Controls.Add(ckForceAlignment);
        groupBox1.Controls.Add(spMaxLength);
        groupBox1.Controls.Add(ckOffsetCheck);
        groupBox1.Controls.Add(cbOffsetMode);
        groupBox1.Controls.Add(label13);
        groupBox1.Controls.Add(label12);
        groupBox1.Controls.Add(label11);
        groupBox1.Controls.Add(cbSwapMode);
        groupBox1.Controls.Add(label10);
        groupBox1.Controls.Add(ckInuse);
        groupBox1.Controls.Add(label1);
        groupBox1.Controls.Add(tbNodeID);
        groupBox1.Name = "groupBox1";
        groupBox1.TabStop = false;
        // 
        // ckForceAlignment
        // 
        resources.ApplyResources(ckForceAlignment, "ckForceAlignment");
        ckForceAlignment.Name = "ckForceAlignment";
        // 
        // spMaxLength
        // 
        spMaxLength.Increment = new decimal(new int[] {
        256,
        0,
        0,
        0});
        resources.ApplyResources(spMaxLength, "spMaxLength");
        spMaxLength.Maximum = new decimal(new int[] {
        256000,
        0,
        0,
        0});
        spMaxLength.Minimum = new decimal(new int[] {
        256,
        0,
        0,
        0});
        spMaxLength.Name = "spMaxLength";
        spMaxLength.Value = new decimal(new int[] {
        1024,
        0,
        0,
        0});
        // 
        // ckOffsetCheck
        // 
        resources.ApplyResources(ckOffsetCheck, "ckOffsetCheck");
        ckOffsetCheck.Name = "ckOffsetCheck";
        // 
        // cbOffsetMode
        // 
        resources.ApplyResources(cbOffsetMode, "cbOffsetMode");
        cbOffsetMode.Name = "cbOffsetMode";
        cbOffsetMode.SelectedIndexChanged += new System.EventHandler(cbOffsetMode_SelectedIndexChanged);
        // 
        // label13
        // 
        resources.ApplyResources(label13, "label13");
        label13.Name = "label13";
        // 
        // label12
        // 
        resources.ApplyResources(label12, "label12");
        label12.Name = "label12";
        // 
        // label11
        // 
        resources.ApplyResources(label11, "label11");
        label11.Name = "label11";
        // 
        // cbSwapMode
        // 
        resources.ApplyResources(cbSwapMode, "cbSwapMode");
        cbSwapMode.Items.AddRange(new object[] {
        resources.GetString("cbSwapMode.Items"),
        resources.GetString("cbSwapMode.Items1"),
        resources.GetString("cbSwapMode.Items2"),
        resources.GetString("cbSwapMode.Items3"),
        resources.GetString("cbSwapMode.Items4")});
        cbSwapMode.Name = "cbSwapMode";
        cbSwapMode.SelectedIndexChanged += new System.EventHandler(cbSwapMode_SelectedIndexChanged);
        // 
        // label10
        // 
        resources.ApplyResources(label10, "label10");
        label10.Name = "label10";
        // 
        // ckInuse
        // 
        resources.ApplyResources(ckInuse, "ckInuse");
        ckInuse.Name = "ckInuse";
        ckInuse.CheckedChanged += new System.EventHandler(ckInuse_CheckedChanged);
        // 
        // tabControl1
        // 
        resources.ApplyResources(tabControl1, "tabControl1");
        tabControl1.MediaPlayerDockSides = false;
        tabControl1.Name = "tabControl1";
        tabControl1.OfficeDockSides = false;
        tabControl1.PositionTop = true;
        tabControl1.SelectedIndex = 1;
        tabControl1.ShowDropSelect = false;
        tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        tabProp,
        tabDMA,
        tabHex});
        tabControl1.TextTips = true;
        // 
        // tabProp
        // 
        tabProp.Controls.Add(gbCounters);
        tabProp.Controls.Add(groupBox1);
        tabProp.Controls.Add(gbPci);
        tabProp.InactiveBackColor = Color.Empty;
        tabProp.InactiveTextBackColor = Color.Empty;
        tabProp.InactiveTextColor = Color.Empty;
        resources.ApplyResources(tabProp, "tabProp");
        tabProp.Name = "tabProp";
        tabProp.SelectBackColor = Color.Empty;
        tabProp.Selected = false;
        tabProp.SelectTextBackColor = Color.Empty;
        tabProp.SelectTextColor = Color.Empty;
        // 
        // gbCounters
        // 
        gbCounters.Controls.Add(ckEnableStatusLed);
        gbCounters.Controls.Add(label24);
        gbCounters.Controls.Add(tbStatusLed);
        gbCounters.Controls.Add(lbWarning);
        gbCounters.Controls.Add(tbWriteActive);
        gbCounters.Controls.Add(btResetDiag);
        gbCounters.Controls.Add(label23);
        gbCounters.Controls.Add(tbResetOffset);
        gbCounters.Controls.Add(tbDiagOffset);
        gbCounters.Controls.Add(ckEnableDiagCounters);
        gbCounters.Controls.Add(label22);
        gbCounters.Controls.Add(label21);
        gbCounters.Controls.Add(label20);
        gbCounters.Controls.Add(label19);
        gbCounters.Controls.Add(label18);
        gbCounters.Controls.Add(label17);
        gbCounters.Controls.Add(label16);
        gbCounters.Controls.Add(tbRxFifoFull);
        gbCounters.Controls.Add(tbRxFifoAlmostFull);
        gbCounters.Controls.Add(tbRxSignalLoss);
        gbCounters.Controls.Add(tbRxSignalDetected);
        gbCounters.Controls.Add(tbTxFifoAlmostFull);
        gbCounters.Controls.Add(tbTxFifoNotEmpty);
        gbCounters.Controls.Add(tbTxFifoEmpty);
        gbCounters.Controls.Add(tbSyncLoss);
        gbCounters.Controls.Add(tbBadData);
        gbCounters.Controls.Add(tbNotOwnData);
        gbCounters.Controls.Add(label15);
        gbCounters.Controls.Add(tbOwnData);
        gbCounters.Controls.Add(label14);
        resources.ApplyResources(gbCounters, "gbCounters");
        gbCounters.Name = "gbCounters";
        gbCounters.TabStop = false;
        // 
        // ckEnableStatusLed
        // 
        resources.ApplyResources(ckEnableStatusLed, "ckEnableStatusLed");
        ckEnableStatusLed.Name = "ckEnableStatusLed";
        ckEnableStatusLed.UseVisualStyleBackColor = true;
        // 
        // label24
        // 
        resources.ApplyResources(label24, "label24");
        label24.Name = "label24";
        // 
        // tbStatusLed
        // 
        resources.ApplyResources(tbStatusLed, "tbStatusLed");
        tbStatusLed.Name = "tbStatusLed";
        tbStatusLed.ReadOnly = true;
        tbStatusLed.TabStop = false;
        // 
        // lbWarning
        // 
        resources.ApplyResources(lbWarning, "lbWarning");
        lbWarning.Name = "lbWarning";
        // 
        // tbWriteActive
        // 
        resources.ApplyResources(tbWriteActive, "tbWriteActive");
        tbWriteActive.Name = "tbWriteActive";
        tbWriteActive.ReadOnly = true;
        tbWriteActive.TabStop = false;
        // 
        // btResetDiag
        // 
        resources.ApplyResources(btResetDiag, "btResetDiag");
        btResetDiag.Name = "btResetDiag";
        btResetDiag.UseVisualStyleBackColor = true;
        btResetDiag.Click += new System.EventHandler(btResetDiag_Click);
        // 
        // label23
        // 
        resources.ApplyResources(label23, "label23");
        label23.Name = "label23";
        // 
        // tbResetOffset
        // 
        resources.ApplyResources(tbResetOffset, "tbResetOffset");
        tbResetOffset.Name = "tbResetOffset";
        // 
        // tbDiagOffset
        // 
        resources.ApplyResources(tbDiagOffset, "tbDiagOffset");
        tbDiagOffset.Name = "tbDiagOffset";
        // 
        // ckEnableDiagCounters
        // 
        resources.ApplyResources(ckEnableDiagCounters, "ckEnableDiagCounters");
        ckEnableDiagCounters.Name = "ckEnableDiagCounters";
        ckEnableDiagCounters.UseVisualStyleBackColor = true;
        // 
        // label22
        // 
        resources.ApplyResources(label22, "label22");
        label22.Name = "label22";
        // 
        // label21
        // 
        resources.ApplyResources(label21, "label21");
        label21.Name = "label21";
        // 
        // label20
        // 
        resources.ApplyResources(label20, "label20");
        label20.Name = "label20";
        // 
        // label19
        // 
        resources.ApplyResources(label19, "label19");
        label19.Name = "label19";
        // 
        // label18
        // 
        resources.ApplyResources(label18, "label18");
        label18.Name = "label18";
        // 
        // label17
        // 
        resources.ApplyResources(label17, "label17");
        label17.Name = "label17";
        // 
        // label16
        // 
        resources.ApplyResources(label16, "label16");
        label16.Name = "label16";
        // 
        // tbRxFifoFull
        // 
        resources.ApplyResources(tbRxFifoFull, "tbRxFifoFull");
        tbRxFifoFull.Name = "tbRxFifoFull";
        tbRxFifoFull.ReadOnly = true;
        tbRxFifoFull.TabStop = false;
        // 
        // tbRxFifoAlmostFull
        // 
        resources.ApplyResources(tbRxFifoAlmostFull, "tbRxFifoAlmostFull");
        tbRxFifoAlmostFull.Name = "tbRxFifoAlmostFull";
        tbRxFifoAlmostFull.ReadOnly = true;
        tbRxFifoAlmostFull.TabStop = false;
        // 
        // tbRxSignalLoss
        // 
        resources.ApplyResources(tbRxSignalLoss, "tbRxSignalLoss");
        tbRxSignalLoss.Name = "tbRxSignalLoss";
        tbRxSignalLoss.ReadOnly = true;
        tbRxSignalLoss.TabStop = false;
        // 
        // tbRxSignalDetected
        // 
        resources.ApplyResources(tbRxSignalDetected, "tbRxSignalDetected");
        tbRxSignalDetected.Name = "tbRxSignalDetected";
        tbRxSignalDetected.ReadOnly = true;
        tbRxSignalDetected.TabStop = false;
        // 
        // tbTxFifoAlmostFull
        // 
        resources.ApplyResources(tbTxFifoAlmostFull, "tbTxFifoAlmostFull");
        tbTxFifoAlmostFull.Name = "tbTxFifoAlmostFull";
        tbTxFifoAlmostFull.ReadOnly = true;
        tbTxFifoAlmostFull.TabStop = false;
        // 
        // tbTxFifoNotEmpty
        // 
        resources.ApplyResources(tbTxFifoNotEmpty, "tbTxFifoNotEmpty");
        tbTxFifoNotEmpty.Name = "tbTxFifoNotEmpty";
        tbTxFifoNotEmpty.ReadOnly = true;
        tbTxFifoNotEmpty.TabStop = false;
        // 
        // tbTxFifoEmpty
        // 
        resources.ApplyResources(tbTxFifoEmpty, "tbTxFifoEmpty");
        tbTxFifoEmpty.Name = "tbTxFifoEmpty";
        tbTxFifoEmpty.ReadOnly = true;
        tbTxFifoEmpty.TabStop = false;
        // 
        // tbSyncLoss
        // 
        resources.ApplyResources(tbSyncLoss, "tbSyncLoss");
        tbSyncLoss.Name = "tbSyncLoss";
        tbSyncLoss.ReadOnly = true;
        tbSyncLoss.TabStop = false;
        // 
        // tbBadData
        // 
        resources.ApplyResources(tbBadData, "tbBadData");
        tbBadData.Name = "tbBadData";
        tbBadData.ReadOnly = true;
        tbBadData.TabStop = false;
        // 
        // tbNotOwnData
        // 
        resources.ApplyResources(tbNotOwnData, "tbNotOwnData");
        tbNotOwnData.Name = "tbNotOwnData";
        tbNotOwnData.ReadOnly = true;
        tbNotOwnData.TabStop = false;
        // 
        // label15
        // 
        resources.ApplyResources(label15, "label15");
        label15.Name = "label15";
        // 
        // tbOwnData
        // 
        resources.ApplyResources(tbOwnData, "tbOwnData");
        tbOwnData.Name = "tbOwnData";
        tbOwnData.ReadOnly = true;
        tbOwnData.TabStop = false;
        // 
        // label14
        // 
        resources.ApplyResources(label14, "label14");
        label14.Name = "label14";
        // 
        // tabDMA
        // 
        tabDMA.Controls.Add(tbDmaSupported);
        tabDMA.Controls.Add(gridTasks);
        tabDMA.Controls.Add(btResetDma);
        tabDMA.Controls.Add(label47);
        tabDMA.Controls.Add(label48);
        tabDMA.Controls.Add(label49);
        tabDMA.Controls.Add(tbDmaAct);
        tabDMA.Controls.Add(tbDmaMin);
        tabDMA.Controls.Add(tbDmaMax);
        tabDMA.Controls.Add(label46);
        tabDMA.InactiveBackColor = Color.Empty;
        tabDMA.InactiveTextBackColor = Color.Empty;
        tabDMA.InactiveTextColor = Color.Empty;
        resources.ApplyResources(tabDMA, "tabDMA");
        tabDMA.Name = "tabDMA";
        tabDMA.SelectBackColor = Color.Empty;
        tabDMA.SelectTextBackColor = Color.Empty;
        tabDMA.SelectTextColor = Color.Empty;
        // 
        // tbDmaSupported
        // 
        tbDmaSupported.BackColor = Color.Red;
        tbDmaSupported.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(tbDmaSupported, "tbDmaSupported");
        tbDmaSupported.Name = "tbDmaSupported";
        // 
        // gridTasks
        // 
        resources.ApplyResources(gridTasks, "gridTasks");
        gridTasks.MainView = gridViewTasks;
        gridTasks.Name = "gridTasks";
        gridTasks.RepositoryItems.AddRange(new RepositoryItem[] {
        repositoryItemTextEdit1});
        gridTasks.ViewCollection.AddRange(new BaseView[] {
        gridViewTasks});
        // 
        // gridViewTasks
        // 
        gridViewTasks.Appearance.FocusedCell.Options.UseTextOptions = true;
        gridViewTasks.Appearance.FocusedCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        gridViewTasks.Appearance.FocusedRow.BackColor = SystemColors.Window;
        gridViewTasks.Appearance.FocusedRow.ForeColor = SystemColors.WindowText;
        gridViewTasks.Appearance.FocusedRow.Options.UseBackColor = true;
        gridViewTasks.Appearance.FocusedRow.Options.UseForeColor = true;
        gridViewTasks.Appearance.FocusedRow.Options.UseTextOptions = true;
        gridViewTasks.Appearance.FocusedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        gridViewTasks.Appearance.HeaderPanel.Options.UseTextOptions = true;
        gridViewTasks.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        gridViewTasks.Appearance.HideSelectionRow.BackColor = SystemColors.Window;
        gridViewTasks.Appearance.HideSelectionRow.ForeColor = SystemColors.WindowText;
        gridViewTasks.Appearance.HideSelectionRow.Options.UseBackColor = true;
        gridViewTasks.Appearance.HideSelectionRow.Options.UseForeColor = true;
        gridViewTasks.Appearance.HideSelectionRow.Options.UseTextOptions = true;
        gridViewTasks.Appearance.HideSelectionRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        gridViewTasks.Appearance.Row.Options.UseTextOptions = true;
        gridViewTasks.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        gridViewTasks.Appearance.SelectedRow.BackColor = SystemColors.Window;
        gridViewTasks.Appearance.SelectedRow.ForeColor = SystemColors.WindowText;
        gridViewTasks.Appearance.SelectedRow.Options.UseBackColor = true;
        gridViewTasks.Appearance.SelectedRow.Options.UseForeColor = true;
        gridViewTasks.Appearance.SelectedRow.Options.UseTextOptions = true;
        gridViewTasks.Appearance.SelectedRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        gridViewTasks.ColumnPanelRowHeight = 40;
        gridViewTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        gridColumn1,
        gridColumn2,
        gridColumn3,
        gridColumn4,
        gridColumn5,
        gridColumn6});
        gridViewTasks.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        gridViewTasks.GridControl = gridTasks;
        gridViewTasks.Name = "gridViewTasks";
        gridViewTasks.OptionsBehavior.AutoSelectAllInEditor = false;
        gridViewTasks.OptionsBehavior.AutoUpdateTotalSummary = false;
        gridViewTasks.OptionsBehavior.Editable = false;
        gridViewTasks.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        gridViewTasks.OptionsBehavior.SmartVertScrollBar = false;
        gridViewTasks.OptionsCustomization.AllowFilter = false;
        gridViewTasks.OptionsCustomization.AllowGroup = false;
        gridViewTasks.OptionsCustomization.AllowSort = false;
        gridViewTasks.OptionsDetail.AllowZoomDetail = false;
        gridViewTasks.OptionsDetail.EnableMasterViewMode = false;
        gridViewTasks.OptionsMenu.EnableColumnMenu = false;
        gridViewTasks.OptionsMenu.EnableFooterMenu = false;
        gridViewTasks.OptionsMenu.EnableGroupPanelMenu = false;
        gridViewTasks.OptionsNavigation.AutoMoveRowFocus = false;
        gridViewTasks.OptionsNavigation.UseTabKey = false;
        gridViewTasks.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        gridViewTasks.OptionsView.ShowGroupPanel = false;
        gridViewTasks.OptionsView.ShowIndicator = false;
        // 
        // gridColumn1
        // 
        resources.ApplyResources(gridColumn1, "gridColumn1");
        gridColumn1.ColumnEdit = repositoryItemTextEdit1;
        gridColumn1.FieldName = "CycleTime";
        gridColumn1.Name = "gridColumn1";
        // 
        // repositoryItemTextEdit1
        // 
        repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
        repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
        repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // gridColumn2
        // 
        resources.ApplyResources(gridColumn2, "gridColumn2");
        gridColumn2.ColumnEdit = repositoryItemTextEdit1;
        gridColumn2.FieldName = "CopyTimeAct";
        gridColumn2.Name = "gridColumn2";
        // 
        // gridColumn3
        // 
        resources.ApplyResources(gridColumn3, "gridColumn3");
        gridColumn3.ColumnEdit = repositoryItemTextEdit1;
        gridColumn3.FieldName = "CopyTimeMin";
        gridColumn3.Name = "gridColumn3";
        // 
        // gridColumn4
        // 
        resources.ApplyResources(gridColumn4, "gridColumn4");
        gridColumn4.ColumnEdit = repositoryItemTextEdit1;
        gridColumn4.FieldName = "CopyTimeMax";
        gridColumn4.Name = "gridColumn4";
        // 
        // gridColumn5
        // 
        resources.ApplyResources(gridColumn5, "gridColumn5");
        gridColumn5.ColumnEdit = repositoryItemTextEdit1;
        gridColumn5.FieldName = "CopySize";
        gridColumn5.Name = "gridColumn5";
        // 
        // gridColumn6
        // 
        resources.ApplyResources(gridColumn6, "gridColumn6");
        gridColumn6.ColumnEdit = repositoryItemTextEdit1;
        gridColumn6.FieldName = "MaxRefCount";
        gridColumn6.Name = "gridColumn6";
        // 
        // btResetDma
        // 
        resources.ApplyResources(btResetDma, "btResetDma");
        btResetDma.Name = "btResetDma";
        btResetDma.Click += new System.EventHandler(btResetDma_Click);
        // 
        // label47
        // 
        resources.ApplyResources(label47, "label47");
        label47.Name = "label47";
        // 
        // label48
        // 
        resources.ApplyResources(label48, "label48");
        label48.Name = "label48";
        // 
        // label49
        // 
        resources.ApplyResources(label49, "label49");
        label49.Name = "label49";
        // 
        // tbDmaAct
        // 
        tbDmaAct.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(tbDmaAct, "tbDmaAct");
        tbDmaAct.Name = "tbDmaAct";
        // 
        // tbDmaMin
        // 
        tbDmaMin.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(tbDmaMin, "tbDmaMin");
        tbDmaMin.Name = "tbDmaMin";
        // 
        // tbDmaMax
        // 
        tbDmaMax.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(tbDmaMax, "tbDmaMax");
        tbDmaMax.Name = "tbDmaMax";
        // 
        // label46
        // 
        resources.ApplyResources(label46, "label46");
        label46.Name = "label46";
        // 
        // tabHex
        // 
        tabHex.InactiveBackColor = Color.Empty;
        tabHex.InactiveTextBackColor = Color.Empty;
        tabHex.InactiveTextColor = Color.Empty;
        resources.ApplyResources(tabHex, "tabHex");
        tabHex.Name = "tabHex";
        tabHex.SelectBackColor = Color.Empty;
        tabHex.Selected = false;
        tabHex.SelectTextBackColor = Color.Empty;
        tabHex.SelectTextColor = Color.Empty;
        // 
        // ReflMemInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(tabControl1);
        Name = "ReflMemInterfaceControl";
        gbPci.ResumeLayout(false);
        gbPci.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((ISupportInitialize)(spMaxLength)).EndInit();
        tabControl1.ResumeLayout(false);
        tabProp.ResumeLayout(false);
        gbCounters.ResumeLayout(false);
        gbCounters.PerformLayout();
        tabDMA.ResumeLayout(false);
        tabDMA.PerformLayout();
        ((ISupportInitialize)(gridTasks)).EndInit();
        ((ISupportInitialize)(gridViewTasks)).EndInit();
        ((ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
        ResumeLayout(false);
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
    }

    public void iomay()
    {
        // Gegevens van de controls naar de interface kopieren
        rmInterface.iocdz = cbSwapMode.SelectedIndex;
        // The spin box holds the length in units of 1024; e.g. 1024 is stored as 1048576 in the
        // RM_MaxLen value.
        int length = Convert.ToInt32(spMaxLength.Value) * 1024;
        ((iocarg)rmInterface).ioca.iocbl("RM_MaxLen").ioce = length;
        // The two-entry list offers only the first and third offsets of the four-entry list, so
        // its index is doubled: selecting "0x80000" (index 1) stores 2, matching index 2 of the
        // four-entry list.
        if (cbOffsetMode.Items.Count == 2)
        {
            rmInterface.iocea = cbOffsetMode.SelectedIndex * 2;
        }
        else
        {
            rmInterface.iocea = cbOffsetMode.SelectedIndex;
        }
        rmInterface.iocec = ckOffsetCheck.Checked;
        rmInterface.ioca = ckForceAlignment.Checked;
        // Counter settings are written back only for 0x5565 devices, as decided by iomax.
        if (hasDiagCounters)
        {
            // Replace strips every "0x" occurrence; the rest must then parse as hex digits.
            string input = tbDiagOffset.Text.Replace("0x", "");
            try
            {
                rmInterface.ioced = int.Parse(input, NumberStyles.HexNumber);
                // The enable flag is kept as the sign of the stored offset: unchecked,
                // "0x00001000" becomes -4096. An offset of 0 cannot carry the flag, and iomax
                // reads it back as disabled.
                if (!ckEnableDiagCounters.Checked)
                {
                    rmInterface.ioced *= -1;
                }
                // Reset offset
                input = tbResetOffset.Text.Replace("0x", "");
                rmInterface.iocee = int.Parse(input, NumberStyles.HexNumber);
                rmInterface.iocb = ckEnableStatusLed.Checked;
            }
            catch (Exception)
            {
                // A parse failure restores both boxes from the stored values; if only the reset
                // offset fails, ioced has already been updated while iocee and iocb keep their old
                // values.
                tbDiagOffset.Text = "0x" + Math.Abs(rmInterface.ioced).ToString("X8");
                tbResetOffset.Text = "0x" + rmInterface.iocee.ToString("X8");
            }
        }

        hexViewer.iomac();

    }

    public void iomax(object node, object context)
    {
        iocayb page = node as iocayb;
        // Rebinding the same node returns early, so the controls keep any edits not yet copied
        // back by iomay.
        if (page == this.rmInterface)
        {
            return;
        }
        // rmInterface is assigned before any control is set, so the ckInuse and cbSwapMode
        // handlers fired by the assignments below find the model already equal and submit nothing.
        this.rmInterface = page;
        ckInuse.Checked = ((iocarg)this.rmInterface).iogu;
        cbSwapMode.Enabled = !this.rmInterface.iocd && iomjp.ape.ioma.HasRight(PdaServerRightsFlag.SetNewIoConfig);    // value should not be changed when connected to a DHP module or PDA server does not have write permission
        cbSwapMode.SelectedIndex = this.rmInterface.iocdz;
        // RM_MaxLen is shown divided by 1024; a quotient outside the spin range 256..256000 makes
        // NumericUpDown throw.
        spMaxLength.Value = ((iocarg)this.rmInterface).ioca.iocbl("RM_MaxLen").ioce / 1024;
        // Offset mode is selectable only for the two known devices below a threshold on ioceb:
        // under 1024 for 0x5576, under 256 for 0x5565. Any other device gets the single fixed
        // entry.
        cbOffsetMode.Enabled =
            ((this.rmInterface.iocf == Pcie5576DeviceId) && this.rmInterface.ioceb < 1024) ||
            ((this.rmInterface.iocf == Pcie5565DeviceId) && this.rmInterface.ioceb < 256);
        if (!cbOffsetMode.Enabled)
        {
            cbOffsetMode.Items.Clear();
            cbOffsetMode.Items.Add("0x00000");
            cbOffsetMode.SelectedIndex = 0;
        }
        else
        {
            cbOffsetMode.Items.Clear();
            if (this.rmInterface.iocf == Pcie5576DeviceId)
            {
                // For 0x5576, an ioceb of exactly 256 offers four offsets and iocea is the index;
                // any other value under 1024 offers two, and iocea / 2 maps a stored 0 or 2 back
                // to index 0 or 1.
                if (this.rmInterface.ioceb == 256)
                {
                    cbOffsetMode.Items.AddRange(new object[] { "0x00000", "0x40000", "0x80000", "0xC0000" });
                    cbOffsetMode.SelectedIndex = this.rmInterface.iocea;
                }
                else
                {
                    cbOffsetMode.Items.AddRange(new object[] { "0x00000", "0x80000" });
                    cbOffsetMode.SelectedIndex = this.rmInterface.iocea / 2;
                }
            }
            else if (this.rmInterface.iocf == Pcie5565DeviceId)
            {
                cbOffsetMode.Items.AddRange(new object[] { "0x0000000", "0x4000000", "0x8000000", "0xC000000" });
                cbOffsetMode.SelectedIndex = this.rmInterface.iocea;
            }
        }

        // The visibility of the counters group and the requests built in ionl both follow this
        // flag.
        hasDiagCounters = this.rmInterface.iocf == Pcie5565DeviceId;
        gbCounters.Visible = hasDiagCounters;
        ckEnableDiagCounters.Checked = this.rmInterface.ioced > 0;
        // The sign of ioced carries the enable flag, so the box shows only the magnitude, as eight
        // hex digits.
        tbDiagOffset.Text = "0x" + Math.Abs(this.rmInterface.ioced).ToString("X8");
        tbResetOffset.Text = "0x" + this.rmInterface.iocee.ToString("X8");
        ckEnableStatusLed.Checked = this.rmInterface.iocb;

        tbBusNr.Text = this.rmInterface.BusNr.ToString();
        tbSlotNr.Text = this.rmInterface.ioee.ToString();
        ckOffsetCheck.Checked = this.rmInterface.iocec;
        ckForceAlignment.Checked = this.rmInterface.ioca;
        // The alignment checkbox is locked whenever iocc is set, but it still shows the stored
        // value.
        ckForceAlignment.Enabled = !this.rmInterface.iocc;
        // The DMA label text and color follow iokg, which also decides in ionl whether a DMA
        // request is added.
        TBHelper.Update(tbDmaSupported, iomf.ioma("DMA" + (((iocarg)this.rmInterface).iokg ? "Supported" : "NotSupported")));
        TBHelper.UpdateBackColor(tbDmaSupported, ((iocarg)this.rmInterface).iokg ? Color.LimeGreen : Color.Red);
    }

    public void ionl(IDiagnoseProvider provider)
    {
        try
        {
            // The same id, taken from iocb, addresses every read, write and request for this node.
            int id = (int)((iocarg)rmInterface).iocb;

            // If the provider is not an IDiagnoseProvider3, pciInfo is null and the PCI fields
            // are left as they are.
            PciInfo pciInfo = (provider as IDiagnoseProvider3)?.DoCommandEx(DiagCommandType.DiagCmdGetLocalPciInfo, id) as PciInfo;

            if (pciInfo != null)
            {
                tbBusNr.Text = pciInfo.BusNr.ToString();
                tbSlotNr.Text = pciInfo.SlotNr.ToString();
                tbVendor.Text = pciInfo.VendorName;
                tbIOAddr.Text = "0x" + pciInfo.IO_Address.ToString("X8");
                tbIOLength.Text = "0x" + pciInfo.IO_Length.ToString("X8");
                tbMemAddr.Text = "0x" + pciInfo.Mem_Address.ToString("X8");
                tbMemLength.Text = "0x" + pciInfo.Mem_Length.ToString("X8");
                tbDevId.Text = "0x" + pciInfo.DeviceId.ToString("X4");
            }

            // A one-byte read at offset -4 supplies the node id; a null or empty result shows
            // "??".
            byte[] nodeIdBytes = provider.ReadMemory(id, -4, 1);
            if (nodeIdBytes != null && nodeIdBytes.Length > 0)
            {
                tbNodeID.Text = nodeIdBytes[0].ToString();
            }
            else
            {
                tbNodeID.Text = "??";
            }

            // Only the window currently visible in the hex viewer is read: VisibleByteCount bytes
            // starting at FirstVisibleAddress.
            memoryBuffer = provider.ReadMemory(id, hexViewer.FirstVisibleAddress, hexViewer.VisibleByteCount);
            // Geheugenoffset naar viewer sturen
            if (memoryBuffer != null)
            {
                // When the read fails, the viewer is given a zeroed buffer instead of an offset
                // update.
                hexViewer.SetData(memoryBuffer, hexViewer.FirstVisibleAddress, rmInterface.ioce);
            }
            else
            {
                hexViewer.SetData(new byte[1024]);
            }

            // Request 0 always covers the visible memory window, and iomac reads results[0] as
            // that memory. The optional counter and DMA requests follow, and their positions are
            // recorded so iomac can find their results; e.g. a 0x5565 node without iokg gets
            // rfmDiagIndex 1 and dmaDiagIndex -1.
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>(3);
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.RequestReset;
            request.Id = id;
            request.Offset = hexViewer.FirstVisibleAddress;
            request.Size = hexViewer.VisibleByteCount;
            requests.Add(request);

            if (hasDiagCounters)
            {
                rfmDiagIndex = requests.Count;
                request = new DiagnoseRequest();
                request.RequestType = DiagnoseRequestType.RequestDmaNotDefaultModeInfo;
                request.Id = id;
                requests.Add(request);
            }
            else
            {
                rfmDiagIndex = -1;
            }

            if (((iocarg)rmInterface).iokg)
            {
                dmaDiagIndex = requests.Count;
                request = new DiagnoseRequest();
                request.RequestType = DiagnoseRequestType.RequestDmaInfo;
                request.Id = id;
                requests.Add(request);
            }
            else
            {
                dmaDiagIndex = -1;
            }

            // Kept in diagRequests so HexViewer_Refresh can move request 0 to a new window and
            // resubmit the same set.
            diagRequests = requests.ToArray();


            // iomac matches incoming results against the returned id. If anything earlier throws,
            // the catch below swallows it and requestId keeps its previous value.
            requestId = provider.SetRequests(diagRequests, 250);
        }
        catch (Exception)
        {
        }


    }

    public void iomac(string source, int id, object[] results)
    {
        // Results from an older or cleared request set are dropped; this is why HexViewer_Refresh
        // sets requestId to -1 before replacing the set.
        if (id != requestId)
        {
            return;
        }

        // Position 0 holds the memory block from the first request; an entry that is not a byte[]
        // leaves the viewer unchanged.
        byte[] memory = results[0] as byte[];
        if (memory != null)
        {
            hexViewer.iomat(memory, 0, memory.Length, 0, hexViewer.iomc);
        }

        RfmDiag rfmDiag = null;
        // An index of -1, or one beyond the result count, leaves null, which selects the
        // placeholder display below.
        if (rfmDiagIndex >= 0 && rfmDiagIndex < results.Length)
        {
            rfmDiag = results[rfmDiagIndex] as RfmDiag;
        }

        // Without counter data every field shows "??" and the colored status fields return to the
        // neutral control color, so values from an earlier node are not left showing.
        if (rfmDiag == null)
        {
            TBHelper.Update(tbOwnData, "??");
            TBHelper.Update(tbNotOwnData, "??");
            TBHelper.Update(tbBadData, "??");
            TBHelper.Update(tbSyncLoss, "??");
            TBHelper.Update(tbTxFifoEmpty, "??");
            TBHelper.UpdateBackColor(tbTxFifoEmpty, SystemColors.Control);
            TBHelper.Update(tbTxFifoNotEmpty, "??");
            TBHelper.Update(tbTxFifoAlmostFull, "??");
            TBHelper.UpdateBackColor(tbStatusLed, SystemColors.Control);
            TBHelper.Update(tbRxSignalDetected, "??");
            TBHelper.UpdateBackColor(tbRxSignalDetected, SystemColors.Control);
            TBHelper.Update(tbRxSignalLoss, "??");
            TBHelper.Update(tbRxFifoAlmostFull, "??");
            TBHelper.Update(tbRxFifoFull, "??");
            TBHelper.Update(tbWriteActive, "??");
        }
        else
        {
            TBHelper.Update(tbOwnData, rfmDiag.RfmOwnDataCnt);
            TBHelper.Update(tbNotOwnData, rfmDiag.RfmOwnDataNotCnt);
            TBHelper.Update(tbBadData, rfmDiag.RfmBadDataCnt);
            TBHelper.Update(tbSyncLoss, rfmDiag.RfmSyncLossCnt);

            // Bit 0x2 of the status word drives the TX FIFO empty field, and bit 0x1 below drives
            // RX signal detection; e.g. a status word of 3 shows both green and 0 shows both red.
            bool txFifoEmpty = ((rfmDiag.RfmStatusWord & 0x00000002) != 0);
            TBHelper.Update(tbTxFifoEmpty, (txFifoEmpty == true) ? iomf.ioma("TxFifoEmpty") : iomf.ioma("TxFifoNotEmpty"));
            TBHelper.UpdateBackColor(tbTxFifoEmpty, (txFifoEmpty == true) ? Color.LimeGreen : Color.Red);

            TBHelper.Update(tbTxFifoNotEmpty, rfmDiag.RfmTxFifoEmptyNotCnt);
            TBHelper.Update(tbTxFifoAlmostFull, rfmDiag.RfmTxFifoAlmostFullCnt);
            // The status LED box is red whenever RfmStatusToggle is non-zero, otherwise gray.
            TBHelper.UpdateBackColor(tbStatusLed, rfmDiag.RfmStatusToggle != 0 ? Color.Red : Color.Gray);


            bool rxSignalDetected = ((rfmDiag.RfmStatusWord & 0x00000001) != 0);
            TBHelper.Update(tbRxSignalDetected, (rxSignalDetected == true) ? iomf.ioma("RxSigDetect") : iomf.ioma("RxNotSigDetect"));
            TBHelper.UpdateBackColor(tbRxSignalDetected, (rxSignalDetected == true) ? Color.LimeGreen : Color.Red);

            TBHelper.Update(tbRxSignalLoss, rfmDiag.RfmRxSigLossCnt);
            TBHelper.Update(tbRxFifoAlmostFull, rfmDiag.RfmRxFifoAlmostFullCnt);
            TBHelper.Update(tbRxFifoFull, rfmDiag.RfmRxFifoFullCnt);
            TBHelper.Update(tbWriteActive, rfmDiag.WriteInRFMActive != 0 ? iomf.ioma("WriteActive") : iomf.ioma("WriteInactive"));
        }

        CDmaModeDiag dmaDiag = null;
        if (dmaDiagIndex >= 0 && dmaDiagIndex < results.Length)
        {
            dmaDiag = results[dmaDiagIndex] as CDmaModeDiag;
        }

        if (dmaDiag == null)
        {
            TBHelper.Update(tbDmaAct, "?");
            TBHelper.Update(tbDmaMin, "?");
            TBHelper.Update(tbDmaMax, "?");
            // DataSource is cleared only when it is set, which avoids rebinding the grid on every
            // result batch.
            if (gridTasks.DataSource != null)
            {
                gridTasks.DataSource = null;
            }
        }
        else
        {
            TBHelper.Update(tbDmaAct, dmaDiag.DmaCopyTimesAct.ToString() + " µs");
            TBHelper.Update(tbDmaMin, dmaDiag.DmaCopyTimesMin.ToString() + " µs");
            TBHelper.Update(tbDmaMax, dmaDiag.DmaCopyTimesMax.ToString() + " µs");
            // The columns bind by field name (CycleTime, CopyTimeAct, CopyTimeMin, CopyTimeMax,
            // CopySize, MaxRefCount) to the items in Tasks.
            gridTasks.DataSource = dmaDiag.Tasks;
        }
    }

    private void InitHexViewer()
    {
        // Runs from the constructor after InitializeComponent, so tabHex already has its designer
        // size. The viewer is centered horizontally, sits 6 pixels from the top, is 8 pixels
        // shorter than the tab, and is anchored top and bottom so it grows with the tab's height.
        hexViewer = new HexViewer();
        hexViewer.Height = tabHex.Height - 8;
        hexViewer.Location = new Point(tabHex.Width / 2 - hexViewer.Width / 2, 6);
        hexViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        hexViewer.SetData(memoryBuffer);
        // Scrolling triggers HexViewer_Refresh, and edits made in the viewer go to the device
        // through HexViewer_WriteMemory.
        hexViewer.ViewChanged += HexViewer_Refresh;
        hexViewer.WriteData += new iomae(HexViewer_WriteMemory);
        tabHex.Controls.Add(hexViewer);
    }

    private void HexViewer_Refresh(object sender, EventArgs e)
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        // Skipped until ionl has built the request set, since the constructor leaves
        // diagRequests[0] null.
        if (provider != null && diagRequests != null && diagRequests[0] != null)
        {
            // Setting requestId to -1 before clearing makes iomac discard any batch for the old
            // window that arrives before the new id is known.
            requestId = -1;
            provider.ClearRequests();
            int id = (int)((iocarg)rmInterface).iocb;
            // The new window is read at once, so the viewer does not wait for the next result
            // batch; a null read keeps the old data on screen.
            memoryBuffer = provider.ReadMemory(id, hexViewer.FirstVisibleAddress, hexViewer.VisibleByteCount);
            if (memoryBuffer != null)
            {
                hexViewer.ReplaceData(memoryBuffer, 0, memoryBuffer.Length, 0, hexViewer.FirstVisibleAddress);
            }
            diagRequests[0].Offset = hexViewer.FirstVisibleAddress;
            diagRequests[0].Size = hexViewer.VisibleByteCount;
            requestId = provider.SetRequests(diagRequests, 250);
        }

    }

    private void HexViewer_WriteMemory(int offset, byte[] data)
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        // A missing provider, or null or empty data, skips the write.
        if (provider != null && data != null && data.Length > 0)
        {
            int id = (int)((iocarg)rmInterface).iocb;
            provider.WriteMemory(id, offset, data);
        }
    }

    private void ckInuse_CheckedChanged(object sender, EventArgs e)
    {
        // Acts only on a real change, so setting the checkbox from iomax to the stored value does
        // nothing.
        if (((iocarg)rmInterface).iogu != ckInuse.Checked)
        {
            ((iocarg)rmInterface).iogu = ckInuse.Checked;
            // Every signal of every device under this interface is given the same Enabled state as
            // the interface.
            foreach (iocarf device in ((iocarg)rmInterface).iocc)
            {
                foreach (iocals signal in device.iocac)
                {
                    if (signal.ioca.Enabled != ((iocarg)rmInterface).iogu)
                    {
                        signal.ioca.Enabled = ((iocarg)rmInterface).iogu;
                    }
                }
            }
            iomjp.ape.iomcj(rmInterface, false);
        }
    }

    private void cbSwapMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The model is updated even while the box is disabled; only the device command is skipped
        // then.
        if (rmInterface.iocdz != cbSwapMode.SelectedIndex)
        {
            rmInterface.iocdz = cbSwapMode.SelectedIndex;
            if (!cbSwapMode.Enabled)
                return;				// do not submit config when connected to a DHP module (value should not be changed)
            SubmitRMMode();
        }
    }

    private void cbOffsetMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (rmInterface.iocea != cbOffsetMode.SelectedIndex)
        {
            // The index is converted as in iomay, doubled for the two-entry list.
            if (cbOffsetMode.Items.Count == 2)
            {
                rmInterface.iocea = cbOffsetMode.SelectedIndex * 2;
            }
            else
            {
                rmInterface.iocea = cbOffsetMode.SelectedIndex;
            }

            if (!cbOffsetMode.Enabled)
                return;				// do not submit config when connected to a DHP module (value should not be changed)
            SubmitRMMode();
        }
    }

    /// <summary>
    /// Sends swap mode and offset mode together in one command, so a change in either handler goes
    /// out with the other's current value. Nothing is sent when there is no panel or when iomhv()
    /// returns true.
    /// </summary>
    private void SubmitRMMode()
    {
        iomjp pMSpanel = iomjp.ape;
        if (pMSpanel == null)
        {
            return;
        }
        if (pMSpanel.iomhv())
        {
            return;
        }

        // A provider that is not IDiagnoseProvider2 becomes null here, and then no command is
        // sent.
        IDiagnoseProvider2 hlp = pMSpanel.ioma.CreateDiagnoseProvider() as IDiagnoseProvider2;

        if (hlp != null)
        {
            int id = (int)((iocarg)rmInterface).iocb;
            hlp.DoCommand(DiagCommandType.DiagCmdSetRMMode, new SetRMModeArgs(id, rmInterface.iocdz, rmInterface.iocea));
        }
    }

    private void btResetDiag_Click(object sender, EventArgs e)
    {
        try
        {
            IDiagnoseProvider provider = iomjp.ape.iomhb(false);
            IDiagnoseProvider2 provider2 = provider as IDiagnoseProvider2;

            // The counter reset is addressed with iocb.InterfaceNr rather than the integer id used
            // elsewhere. Any failure, including a provider that is not IDiagnoseProvider2, is
            // absorbed and the click does nothing.
            provider2.DoCommand(DiagCommandType.DiagCmdDiagResetRFM, ((iocarg)rmInterface).iocb.InterfaceNr);
        }
        catch (Exception)
        {
        }
    }

    private void btResetDma_Click(object sender, EventArgs e)
    {
        try
        {
            IDiagnoseProvider provider = iomjp.ape.iomhb(false);
            IDiagnoseProvider2 provider2 = provider as IDiagnoseProvider2;

            // The DMA reset uses the integer id from iocb, as the memory reads do; failures are
            // absorbed in the same way.
            provider2.DoCommand(DiagCommandType.DiagCmdDiagReset, (int)((iocarg)rmInterface).iocb);
        }
        catch (Exception)
        {
        }
    }

    public void iombb()
    {
        // Toggling the checkbox goes through ckInuse_CheckedChanged, so the signals and the panel
        // are updated just as for a click.
        ckInuse.Checked = !ckInuse.Checked;
    }

    #region Data

    private Label label1;
    private TextBox tbNodeID;
    private GroupBox gbPci;
    private TextBox tbDevId;
    private Label label9;
    private TextBox tbMemLength;
    private Label label7;
    private TextBox tbIOLength;
    private Label label8;
    private TextBox tbMemAddr;
    private Label label6;
    private TextBox tbIOAddr;
    private Label label5;
    private TextBox tbVendor;
    private Label label4;
    private TextBox tbBusNr;
    private Label label3;
    private TextBox tbSlotNr;
    private Label label2;
    private GroupBox groupBox1;
    private Label label10;
    private CheckBox ckInuse;
    private ComboBox cbSwapMode;
    private System.ComponentModel.Container components = null;
    private HexViewer hexViewer = null;
    /// <summary>
    /// The node currently shown; null until iomax runs, and every handler dereferences it.
    /// </summary>
    private iocayb rmInterface = null;
    /// <summary>
    /// The id returned by SetRequests; -1 while no set is registered or while one is being
    /// replaced.
    /// </summary>
    private int requestId;
    /// <summary>
    /// The last memory window read; each read replaces it, possibly with null.
    /// </summary>
    private byte[] memoryBuffer;
    private Label label11;
    private Label label12;
    private ComboBox cbOffsetMode;
    private Label label13;
    private CheckBox ckOffsetCheck;
    private NumericUpDown spMaxLength;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabProp;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    private GroupBox gbCounters;
    private TextBox tbOwnData;
    private Label label14;
    private Label label17;
    private Label label16;
    private TextBox tbRxFifoFull;
    private TextBox tbRxFifoAlmostFull;
    private TextBox tbRxSignalLoss;
    private TextBox tbRxSignalDetected;
    private TextBox tbTxFifoAlmostFull;
    private TextBox tbTxFifoNotEmpty;
    private TextBox tbTxFifoEmpty;
    private TextBox tbSyncLoss;
    private TextBox tbBadData;
    private TextBox tbNotOwnData;
    private Label label15;
    private Label label20;
    private Label label19;
    private Label label18;
    private Label label22;
    private Label label21;
    private CheckBox ckEnableDiagCounters;
    private TextBox tbDiagOffset;
    private Label label23;
    private TextBox tbResetOffset;
    private Button btResetDiag;
    private Label lbWarning;
    private TextBox tbWriteActive;
    private Label label24;
    private TextBox tbStatusLed;
    private Crownwood.DotNetMagic.Controls.TabPage tabDMA;
    private Button btResetDma;
    private Label label47;
    private Label label48;
    private Label label49;
    private Label tbDmaAct;
    private Label tbDmaMin;
    private Label tbDmaMax;
    private Label label46;
    private Label tbDmaSupported;
    private GridControl gridTasks;
    private GridView gridViewTasks;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
    private CheckBox ckEnableStatusLed;
    private CheckBox ckForceAlignment;
    private LabelWithHeader warningControl;

    /// <summary>
    /// True only for 0x5565 devices; set by iomax and read by iomay and ionl.
    /// </summary>
    bool hasDiagCounters;
    /// <summary>
    /// Request 0 is the memory window; the rest are optional diagnostics, at the positions given by
    /// the two indices below.
    /// </summary>
    qualelia.DiagnoseRequest[] diagRequests;
    int rfmDiagIndex; // index of qualelia.Driver.RfmDiag object in results
    int dmaDiagIndex; // index of qualelia.Driver.CDmaModeDiag object in results
    #endregion
}
