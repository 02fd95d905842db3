/*
 * Presents a Windows Forms panel for one controller interface with three tabs: live status,
 * counters, port lights and an I/O slot grid; PCI board data; and a hex view of selectable device
 * memory regions. SetOwner must run first, since it stores the configuration that almost every
 * other method reads and fills the region list. Update registers one periodic diagnose request
 * with the provider (raw memory when the hex tab is selected, controller diagnostics otherwise)
 * and keeps its id in m_requestId. DisplayDiagInfo then applies only results carrying that id. Hex
 * offsets and start addresses are kept per region, so switching regions returns to the last viewed
 * position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Docking;

using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia;
using qualelia.Utility;
using qualelia.Driver;
using qualelia.Controls;
using qualelia.Diagnostics;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Gui;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls;

using WC = qualelia.Utility.WaitCursor;


using Crownwood.DotNetMagic.Controls;
using qualelia.Processing.Gui.Controls;
using qualelia.Gui;

namespace qualelia.Profinet
{
    public partial class CP1616InterfaceControl : UserControl, IDiagnoseTransactionHost, IDiagCommands
    {
        private System.Windows.Forms.Label lbMemRegion;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
        private Crownwood.DotNetMagic.Controls.TabPage tabHex;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.Button btOpenLog;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.Columns.GridColumn colIO;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private DevExpress.XtraGrid.Columns.GridColumn colMode;
        private DevExpress.XtraGrid.Columns.GridColumn colStation;
        private DevExpress.XtraGrid.Columns.GridColumn colSlot;
        private DevExpress.XtraGrid.Columns.GridColumn colSubSlot;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbMax;
        private System.Windows.Forms.TextBox tbAct;
        private System.Windows.Forms.TextBox tbMin;
        private System.Windows.Forms.TextBox tbOpfault;
        private System.Windows.Forms.TextBox tbNewCycle;
        private System.Windows.Forms.TextBox tbStartOp;
        private System.Windows.Forms.TextBox tbRtInt;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbIrtInt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.Button btTraceDump;
        private System.Windows.Forms.Label lbDma;
        private System.Windows.Forms.Label lbDMAText;
        private System.Windows.Forms.TextBox tbFwVersion;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbPort4;
        private System.Windows.Forms.TextBox tbPort3;
        private System.Windows.Forms.TextBox tbPort2;
        private System.Windows.Forms.TextBox tbPort1;
        private System.Windows.Forms.Label lbPorts;
        private System.Windows.Forms.ComboBox cbMemRegion;
        private System.Windows.Forms.TextBox tbMemSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btMemDump;
        private Crownwood.DotNetMagic.Controls.TabPage tabBoardInfo;
        private System.Windows.Forms.TextBox tbDevId;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbVendor;
        private System.Windows.Forms.TextBox tbSlotNr;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbBusNr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gbIRT;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Set by SetOwner and read by most handlers for PhysId, MemorySizes and IsAltusi, so those
        /// handlers depend on SetOwner having run first.
        /// </summary>
        private CPNControllerCfgInfo m_config;
        /// <summary>
        /// Port boxes in bit order: DisplayDiagInfo colours entry i from bit i of PortsStatus.
        /// </summary>
        private System.Windows.Forms.TextBox[] m_pPorts;
        private HexViewControl m_hexView;
        /// <summary>
        /// Region labels used by UpdateViews when IsAltusi is false; the list index is the
        /// PhysId.Position that selects the region.
        /// </summary>
        private string[] m_cp16Types = new string[]
            {
                " 0: FPGA registers", " 1: TTU", " 2: TPA", " 3: IRTE IOCC",
                " 4: ICU GPIO SCRB", " 5: Dualport RAM", " 6: DMA I/O", " 7: DMA 2"
            };
        /// <summary>
        /// Id returned by the last SetRequests call. DisplayDiagInfo drops results with any other
        /// id, and OnHexByteChanged sets it to -1 while it swaps requests so late results for the
        /// old offset are ignored.
        /// </summary>
        private int m_requestId = -1;
        /// <summary>
        /// Holds the single request last registered; the hex handlers reuse its Id as the memory
        /// target for reads and writes.
        /// </summary>
        private DiagnoseRequest[] m_requests = new DiagnoseRequest[1];
        /// <summary>
        /// Last block read for the hex view; the initial 1024 zero bytes are what InitHexView shows
        /// before any read.
        /// </summary>
        private byte[] m_hexBuffer = new byte[1024];
        /// <summary>
        /// Saved hex offset per region, indexed by PhysId.Position; written by
        /// UpdateCurrentHexAddress and read back by Update. Eight entries cover the largest region
        /// count UpdateViews builds.
        /// </summary>
        private int[] m_memOffsets = new int[8];
        /// <summary>
        /// Saved hex start address per region, same indexing and lifecycle as m_memOffsets.
        /// </summary>
        private int[] m_memAddresses = new int[8];

        public CP1616InterfaceControl()
        {
            // Must come first: the port array and InitHexView below need the designer controls to
            // exist.
            InitializeComponent();

            m_pPorts = new[]
                {
                    tbPort1, tbPort2, tbPort3, tbPort4
                };

            // Adds the hex view to tabHex, which InitializeComponent has just created.
            InitHexView();

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.SelectedTab = tabConfig;
            tabControl1.ImageList = SignalTreeImageList.List;
            tabConfig   .ImageIndex = 100;
            tabBoardInfo.ImageIndex = 13;
            tabHex.ImageIndex = 56;

            // DMA starts as inactive; DisplayDiagInfo overwrites the text and colour once
            // controller diagnostics arrive.
            lbDma.Text = Res.Get("Inactive");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Layout values come from resources. The handlers wired here (tab change, the four
        /// buttons, the region combo and the grid RowStyle) are the entry points into the rest of
        /// the class.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CP1616InterfaceControl));
            lbMemRegion = new System.Windows.Forms.Label();
            tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
            tbPort1 = new System.Windows.Forms.TextBox();
            gbIRT = new System.Windows.Forms.GroupBox();
            label10 = new System.Windows.Forms.Label();
            tbIrtInt = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            tbRtInt = new System.Windows.Forms.TextBox();
            tbStartOp = new System.Windows.Forms.TextBox();
            tbNewCycle = new System.Windows.Forms.TextBox();
            tbOpfault = new System.Windows.Forms.TextBox();
            btResetCounters = new System.Windows.Forms.Button();
            tbMin = new System.Windows.Forms.TextBox();
            label19 = new System.Windows.Forms.Label();
            tbAct = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            tbMax = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            tbPort4 = new System.Windows.Forms.TextBox();
            tbPort3 = new System.Windows.Forms.TextBox();
            tbPort2 = new System.Windows.Forms.TextBox();
            lbPorts = new System.Windows.Forms.Label();
            tbFwVersion = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            lbDma = new System.Windows.Forms.Label();
            lbDMAText = new System.Windows.Forms.Label();
            btTraceDump = new System.Windows.Forms.Button();
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            colIO = new DevExpress.XtraGrid.Columns.GridColumn();
            colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            colSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            colSubSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            colMode = new DevExpress.XtraGrid.Columns.GridColumn();
            colStation = new DevExpress.XtraGrid.Columns.GridColumn();
            colTime = new DevExpress.XtraGrid.Columns.GridColumn();
            btOpenLog = new System.Windows.Forms.Button();
            btReset = new System.Windows.Forms.Button();
            lbStatus = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            tabBoardInfo = new Crownwood.DotNetMagic.Controls.TabPage();
            tbDevId = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            tbVendor = new System.Windows.Forms.TextBox();
            tbSlotNr = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tbBusNr = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            btMemDump = new System.Windows.Forms.Button();
            tbMemSize = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            cbMemRegion = new System.Windows.Forms.ComboBox();
            tabControl1.SuspendLayout();
            tabConfig.SuspendLayout();
            gbIRT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            tabBoardInfo.SuspendLayout();
            tabHex.SuspendLayout();
            SuspendLayout();
            // 
            // lbMemRegion
            // 
            resources.ApplyResources(lbMemRegion, "lbMemRegion");
            lbMemRegion.Name = "lbMemRegion";
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.MediaPlayerDockSides = false;
            tabControl1.Name = "tabControl1";
            tabControl1.OfficeDockSides = false;
            tabControl1.PositionTop = true;
            tabControl1.SelectedIndex = 0;
            tabControl1.ShowDropSelect = false;
            tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { tabConfig, tabBoardInfo, tabHex });
            tabControl1.TextTips = true;
            tabControl1.SelectionChanged += new SelectTabHandler(TabControlSelectionChanged);
            // 
            // tabConfig
            // 
            tabConfig.Controls.Add(tbPort1);
            tabConfig.Controls.Add(gbIRT);
            tabConfig.Controls.Add(tbPort4);
            tabConfig.Controls.Add(tbPort3);
            tabConfig.Controls.Add(tbPort2);
            tabConfig.Controls.Add(lbPorts);
            tabConfig.Controls.Add(tbFwVersion);
            tabConfig.Controls.Add(label21);
            tabConfig.Controls.Add(lbDma);
            tabConfig.Controls.Add(lbDMAText);
            tabConfig.Controls.Add(btTraceDump);
            tabConfig.Controls.Add(gridControl1);
            tabConfig.Controls.Add(btOpenLog);
            tabConfig.Controls.Add(btReset);
            tabConfig.Controls.Add(lbStatus);
            tabConfig.Controls.Add(label1);
            tabConfig.InactiveBackColor = Color.Empty;
            tabConfig.InactiveTextBackColor = Color.Empty;
            tabConfig.InactiveTextColor = Color.Empty;
            resources.ApplyResources(tabConfig, "tabConfig");
            tabConfig.Name = "tabConfig";
            tabConfig.SelectBackColor = Color.Empty;
            tabConfig.SelectTextBackColor = Color.Empty;
            tabConfig.SelectTextColor = Color.Empty;
            // 
            // tbPort1
            // 
            tbPort1.BackColor = Color.DarkGray;
            resources.ApplyResources(tbPort1, "tbPort1");
            tbPort1.Name = "tbPort1";
            tbPort1.ReadOnly = true;
            // 
            // gbIRT
            // 
            resources.ApplyResources(gbIRT, "gbIRT");
            gbIRT.Controls.Add(label10);
            gbIRT.Controls.Add(tbIrtInt);
            gbIRT.Controls.Add(label11);
            gbIRT.Controls.Add(tbRtInt);
            gbIRT.Controls.Add(tbStartOp);
            gbIRT.Controls.Add(tbNewCycle);
            gbIRT.Controls.Add(tbOpfault);
            gbIRT.Controls.Add(btResetCounters);
            gbIRT.Controls.Add(tbMin);
            gbIRT.Controls.Add(label19);
            gbIRT.Controls.Add(tbAct);
            gbIRT.Controls.Add(label18);
            gbIRT.Controls.Add(tbMax);
            gbIRT.Controls.Add(label17);
            gbIRT.Controls.Add(label12);
            gbIRT.Controls.Add(label16);
            gbIRT.Controls.Add(label13);
            gbIRT.Controls.Add(label15);
            gbIRT.Controls.Add(label14);
            gbIRT.Name = "gbIRT";
            gbIRT.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // tbIrtInt
            // 
            resources.ApplyResources(tbIrtInt, "tbIrtInt");
            tbIrtInt.Name = "tbIrtInt";
            tbIrtInt.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // tbRtInt
            // 
            resources.ApplyResources(tbRtInt, "tbRtInt");
            tbRtInt.Name = "tbRtInt";
            tbRtInt.ReadOnly = true;
            // 
            // tbStartOp
            // 
            resources.ApplyResources(tbStartOp, "tbStartOp");
            tbStartOp.Name = "tbStartOp";
            tbStartOp.ReadOnly = true;
            // 
            // tbNewCycle
            // 
            resources.ApplyResources(tbNewCycle, "tbNewCycle");
            tbNewCycle.Name = "tbNewCycle";
            tbNewCycle.ReadOnly = true;
            // 
            // tbOpfault
            // 
            resources.ApplyResources(tbOpfault, "tbOpfault");
            tbOpfault.Name = "tbOpfault";
            tbOpfault.ReadOnly = true;
            // 
            // btResetCounters
            // 
            resources.ApplyResources(btResetCounters, "btResetCounters");
            btResetCounters.Name = "btResetCounters";
            btResetCounters.UseVisualStyleBackColor = true;
            btResetCounters.Click += new EventHandler(ResetCtr_Click);
            // 
            // tbMin
            // 
            resources.ApplyResources(tbMin, "tbMin");
            tbMin.Name = "tbMin";
            tbMin.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // tbAct
            // 
            resources.ApplyResources(tbAct, "tbAct");
            tbAct.Name = "tbAct";
            tbAct.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // tbMax
            // 
            resources.ApplyResources(tbMax, "tbMax");
            tbMax.Name = "tbMax";
            tbMax.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // tbPort4
            // 
            tbPort4.BackColor = Color.DarkGray;
            resources.ApplyResources(tbPort4, "tbPort4");
            tbPort4.Name = "tbPort4";
            tbPort4.ReadOnly = true;
            // 
            // tbPort3
            // 
            tbPort3.BackColor = Color.DarkGray;
            resources.ApplyResources(tbPort3, "tbPort3");
            tbPort3.Name = "tbPort3";
            tbPort3.ReadOnly = true;
            // 
            // tbPort2
            // 
            tbPort2.BackColor = Color.DarkGray;
            resources.ApplyResources(tbPort2, "tbPort2");
            tbPort2.Name = "tbPort2";
            tbPort2.ReadOnly = true;
            // 
            // lbPorts
            // 
            resources.ApplyResources(lbPorts, "lbPorts");
            lbPorts.Name = "lbPorts";
            // 
            // tbFwVersion
            // 
            resources.ApplyResources(tbFwVersion, "tbFwVersion");
            tbFwVersion.Name = "tbFwVersion";
            tbFwVersion.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // lbDma
            // 
            lbDma.BackColor = Color.Red;
            lbDma.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(lbDma, "lbDma");
            lbDma.Name = "lbDma";
            // 
            // lbDMAText
            // 
            resources.ApplyResources(lbDMAText, "lbDMAText");
            lbDMAText.Name = "lbDMAText";
            // 
            // btTraceDump
            // 
            resources.ApplyResources(btTraceDump, "btTraceDump");
            btTraceDump.Name = "btTraceDump";
            btTraceDump.UseVisualStyleBackColor = true;
            btTraceDump.Click += new EventHandler(TraceDump_Click);
            // 
            // gridControl1
            // 
            resources.ApplyResources(gridControl1, "gridControl1");
            gridControl1.MainView = gridView1;
            gridControl1.Name = "gridControl1";
            gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.Columns.AddRange(new GridColumn[] { colIO, colAddress, colLength, colStation, colSlot, colSubSlot, colMode, colTime });
            gridView1.FocusRectStyle = DrawFocusRectStyle.None;
            gridView1.GridControl = gridControl1;
            gridView1.GroupCount = 1;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.Editable = false;
            gridView1.OptionsCustomization.AllowFilter = false;
            gridView1.OptionsMenu.EnableColumnMenu = false;
            gridView1.OptionsMenu.EnableFooterMenu = false;
            gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowIndicator = false;
            gridView1.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(colIO, DevExpress.Data.ColumnSortOrder.Ascending) });
            gridView1.RowStyle += new RowStyleEventHandler(gridView1_RowStyle);
            // 
            // colIO
            // 
            resources.ApplyResources(colIO, "colIO");
            colIO.FieldName = "Direction";
            colIO.Name = "colIO";
            // 
            // colAddress
            // 
            colAddress.AppearanceCell.Options.UseTextOptions = true;
            colAddress.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colAddress, "colAddress");
            colAddress.FieldName = "LogicalAddress";
            colAddress.Name = "colAddress";
            // 
            // colLength
            // 
            colLength.AppearanceCell.Options.UseTextOptions = true;
            colLength.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colLength, "colLength");
            colLength.FieldName = "Length";
            colLength.Name = "colLength";
            // 
            // colSlot
            // 
            colSlot.AppearanceCell.Options.UseTextOptions = true;
            colSlot.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colSlot, "colSlot");
            colSlot.FieldName = "Slot";
            colSlot.Name = "colSlot";
            // 
            // colSubSlot
            // 
            colSubSlot.AppearanceCell.Options.UseTextOptions = true;
            colSubSlot.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colSubSlot, "colSubSlot");
            colSubSlot.FieldName = "Subslot";
            colSubSlot.Name = "colSubSlot";
            // 
            // colMode
            // 
            colMode.AppearanceCell.Options.UseTextOptions = true;
            colMode.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colMode, "colMode");
            colMode.FieldName = "Mode";
            colMode.Name = "colMode";
            // 
            // colStation
            // 
            colStation.AppearanceCell.Options.UseTextOptions = true;
            colStation.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colStation, "colStation");
            colStation.FieldName = "Station";
            colStation.Name = "colStation";
            // 
            // colTime
            // 
            colTime.AppearanceCell.Options.UseTextOptions = true;
            colTime.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colTime, "colTime");
            colTime.FieldName = "CycleTime";
            colTime.Name = "colTime";
            // 
            // btOpenLog
            // 
            resources.ApplyResources(btOpenLog, "btOpenLog");
            btOpenLog.Name = "btOpenLog";
            btOpenLog.UseVisualStyleBackColor = true;
            btOpenLog.Click += new EventHandler(btOpenLog_Click);
            // 
            // btReset
            // 
            resources.ApplyResources(btReset, "btReset");
            btReset.Name = "btReset";
            btReset.UseVisualStyleBackColor = true;
            btReset.Click += new EventHandler(btReset_Click);
            // 
            // lbStatus
            // 
            lbStatus.BackColor = Color.Red;
            lbStatus.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(lbStatus, "lbStatus");
            lbStatus.Name = "lbStatus";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // tabBoardInfo
            // 
            tabBoardInfo.Controls.Add(tbDevId);
            tabBoardInfo.Controls.Add(label9);
            tabBoardInfo.Controls.Add(tbVendor);
            tabBoardInfo.Controls.Add(tbSlotNr);
            tabBoardInfo.Controls.Add(label4);
            tabBoardInfo.Controls.Add(label2);
            tabBoardInfo.Controls.Add(tbBusNr);
            tabBoardInfo.Controls.Add(label3);
            tabBoardInfo.InactiveBackColor = Color.Empty;
            tabBoardInfo.InactiveTextBackColor = Color.Empty;
            tabBoardInfo.InactiveTextColor = Color.Empty;
            resources.ApplyResources(tabBoardInfo, "tabBoardInfo");
            tabBoardInfo.Name = "tabBoardInfo";
            tabBoardInfo.SelectBackColor = Color.Empty;
            tabBoardInfo.Selected = false;
            tabBoardInfo.SelectTextBackColor = Color.Empty;
            tabBoardInfo.SelectTextColor = Color.Empty;
            // 
            // tbDevId
            // 
            resources.ApplyResources(tbDevId, "tbDevId");
            tbDevId.Name = "tbDevId";
            tbDevId.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // tbVendor
            // 
            resources.ApplyResources(tbVendor, "tbVendor");
            tbVendor.Name = "tbVendor";
            tbVendor.ReadOnly = true;
            // 
            // tbSlotNr
            // 
            resources.ApplyResources(tbSlotNr, "tbSlotNr");
            tbSlotNr.Name = "tbSlotNr";
            tbSlotNr.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tbBusNr
            // 
            resources.ApplyResources(tbBusNr, "tbBusNr");
            tbBusNr.Name = "tbBusNr";
            tbBusNr.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // tabHex
            // 
            tabHex.Controls.Add(btMemDump);
            tabHex.Controls.Add(tbMemSize);
            tabHex.Controls.Add(label5);
            tabHex.Controls.Add(cbMemRegion);
            tabHex.Controls.Add(lbMemRegion);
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
            // btMemDump
            // 
            resources.ApplyResources(btMemDump, "btMemDump");
            btMemDump.Name = "btMemDump";
            btMemDump.UseVisualStyleBackColor = true;
            btMemDump.Click += new EventHandler(btMemDump_Click);
            // 
            // tbMemSize
            // 
            resources.ApplyResources(tbMemSize, "tbMemSize");
            tbMemSize.Name = "tbMemSize";
            tbMemSize.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // cbMemRegion
            // 
            cbMemRegion.DropDownStyle = ComboBoxStyle.DropDownList;
            cbMemRegion.FormattingEnabled = true;
            resources.ApplyResources(cbMemRegion, "cbMemRegion");
            cbMemRegion.Name = "cbMemRegion";
            cbMemRegion.SelectedIndexChanged += new EventHandler(cbMemRegion_SelectedIndexChanged);
            // 
            // CP1616InterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Name = "CP1616InterfaceControl";
            tabControl1.ResumeLayout(false);
            tabConfig.ResumeLayout(false);
            tabConfig.PerformLayout();
            gbIRT.ResumeLayout(false);
            gbIRT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            tabBoardInfo.ResumeLayout(false);
            tabBoardInfo.PerformLayout();
            tabHex.ResumeLayout(false);
            tabHex.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The constructor already creates the hex view, and InitHexView returns early when one
        /// exists, so this adds no second control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (m_hexView == null)
            {
                InitHexView();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Example: with a tab client height of 400 and tbMemSize.Bottom of 30, the view gets
        /// height 364 and top 35, ending at 399. A tab width of 600 and a view width of 500 give x
        /// = 50, centring it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (m_hexView != null)
            {
                m_hexView.Height = tabHex.ClientSize.Height - 6 - tbMemSize.Bottom;
                m_hexView.Location = new Point(
                    (tabHex.Width - m_hexView.Width) / 2,
                    5 + tbMemSize.Bottom);
            }
        }

        /// <summary>
        /// Saves the current hex position for the active region before the view cursor is reset, so
        /// Update can restore it later.
        /// </summary>
        public void ShowHardDiag()
        {
            UpdateCurrentHexAddress();
            m_hexView.ResetUscursor();
        }

        /// <summary>
        /// The owner must be a CPNControllerCfgInfo; otherwise m_config is null and the IsAltusi
        /// check throws. It decides which port boxes, DMA labels and how many memory regions are
        /// shown.
        /// </summary>
        public void SetOwner(object owner, object args)
        {
            m_config = owner as CPNControllerCfgInfo;

            if (m_config.IsAltusi)
            {
                lbPorts.Text = Res.Get("Ports") + ":";
                tbPort3.Visible = true;
                tbPort4.Visible = true;
                lbDma.Visible = true;
                lbDMAText.Visible = true;
                // Five regions, labelled "0" to "4" by UpdateViews because IsAltusi is true.
                UpdateViews(5);
            }
            else
            {
                lbPorts.Text = Res.Get("Ports") + " X1:";
                tbPort3.Visible = false;
                tbPort4.Visible = false;
                lbDma.Visible = false;
                lbDMAText.Visible = false;
                // Eight regions, labelled from m_cp16Types.
                UpdateViews(8);
            }

            // The memory dump button appears only if Shift is held at the moment SetOwner runs.
            btMemDump.Visible = Control.ModifierKeys.HasFlag(Keys.Shift);
        }

        /// <summary>
        /// Fills the board tab from a PCI info command, then registers the periodic request. Any
        /// exception skips everything after the point where it occurs, including the request
        /// registration. That covers a provider that does not implement IDiagnoseProvider3, where
        /// data is null.
        /// </summary>
        public void UpdateConfigPage(IDiagnoseProvider provider)
        {
            try
            {
                PciInfo data = (provider as IDiagnoseProvider3)?.DoCommandEx(DiagCommandType.GetPciInfo, (int)m_config.PhysId) as PciInfo;
                tbBusNr.Text = data.BusNr.ToString();
                tbSlotNr.Text = data.SlotNr.ToString();
                tbVendor.Text = data.VendorName;
                // Four uppercase hex digits, e.g. 4660 becomes "0x1234".
                tbDevId.Text = "0x" + data.DeviceId.ToString("X4");

                Update(provider);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Replaces whatever request is registered with one matching the selected tab: raw memory
        /// of the chosen region for the hex tab, controller diagnostics otherwise.
        /// </summary>
        private void Update(IDiagnoseProvider provider)
        {
            if (tabHex.Selected)
            {
                PhysId physId = m_config.PhysId;
                // PhysId is a value copied from the config with the region index in Position; no
                // selection (-1) maps to region 0.
                physId.Position = Math.Max(0, cbMemRegion.SelectedIndex);

                int id = (int)physId;

                tbMemSize.Text = Utility.TBHelper.FormatBytes((ulong) m_config.MemorySizes[physId.Position], 0);
                // Despite its name, this is the start offset, clamped so a full view fits.
                // Example: region size 4096, ByteCount 1024, saved offset 3500 gives min(3500,
                // 3072) = 3072. A region smaller than ByteCount gives a negative bound, clamped to
                // 0.
                int length = Math.Max(0, Math.Min(m_memOffsets[physId.Position], m_config.MemorySizes[physId.Position] - m_hexView.ByteCount));

                // Synchronous read so the view fills at once; a null result shows 1024 zero bytes
                // instead.
                m_hexBuffer = provider.ReadMemory(id, length, m_hexView.ByteCount);
                if (m_hexBuffer != null)
                {
                    m_hexView.Update(m_hexBuffer, length, m_config.MemorySizes[physId.Position]);
                }
                else
                {
                    m_hexView.Update(new byte[1024]);
                }
                // Restores the start address saved for this region by UpdateCurrentHexAddress.
                m_hexView.StartAdress = m_memAddresses[physId.Position];

                // The periodic request follows the view's current offset and chunk size, so
                // DisplayDiagInfo can paint its result from view position 0.
                m_requests = new DiagnoseRequest[1];
                m_requests[0] = new DiagnoseRequest();
                m_requests[0].RequestType = DiagnoseRequestType.RawAbsMemory;
                m_requests[0].Id = id;
                m_requests[0].Offset = m_hexView.Offset;
                m_requests[0].Size = m_hexView.ChunkSize;
                m_requestId = provider.SetRequests(m_requests, 250);
            }
            else
            {
                // On the other tabs, one controller diagnostics request is registered for the
                // whole interface, without a region position.
                m_requests = new DiagnoseRequest[1];
                m_requests[0] = new DiagnoseRequest();
                m_requests[0].RequestType = DiagnoseRequestType.CP1616CtrlDiag;
                m_requests[0].Id = (int)m_config.PhysId;
                m_requestId = provider.SetRequests(m_requests, 500);
            }
        }

        /// <summary>
        /// Re-registers the request for the current tab when a connection exists; exceptions from
        /// Update are discarded.
        /// </summary>
        private void OnTimerReadDiagGUI()
        {
            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider != null)
            {
                try
                {
                    Update(provider);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Provider callback. A result is applied only if it answers the current request; the tab
        /// selected at arrival decides how the payload is read.
        /// </summary>
        public void DisplayDiagInfo(string deviceName, int requestId, object[] data)
        {
            if (requestId != m_requestId) return;
            if (data == null || data.Length == 0) return;

            if (tabHex.Selected)
            {
                // The hex request delivers a byte array that covers the view's current chunk.
                byte[] buf = data[0] as byte[];
                if (buf != null)
                {
                    m_hexView.Update(buf, 0, buf.Length, 0);
                }
            }
            else
            {
                // The diagnostics request delivers a CPNControllerConfig; any other payload is
                // ignored.
                CPNControllerConfig info = data[0] as CPNControllerConfig;
                if (info == null)
                {
                    return;
                }

                UpdateIODevice(info.Slots);

                if (info.ControllerName.Length > 0)
                {
                    TBHelper.Update(lbStatus, info.ControllerName + " : " + info.Status);
                }
                else
                {
                    TBHelper.Update(lbStatus, info.Status);
                }

                // Only a status equal to the localized "Online" text turns green; every other
                // status is red.
                lbStatus.BackColor = info.Status == Res.Get("Online") ? Color.Lime : Color.Red;

                TBHelper.Update(lbDma, info.Diag.DmaUsed ? Res.Get("Active") : Res.Get("Inactive"));
                lbDma.BackColor = info.Diag.DmaUsed ? Color.Lime : Color.Red;

                TBHelper.Update(tbIrtInt, info.Diag.CounterIRTInterrupt);
                TBHelper.Update(tbRtInt, info.Diag.CounterRTInterrupt);
                TBHelper.Update(tbNewCycle, info.Diag.CounterNewCycle);
                TBHelper.Update(tbStartOp, info.Diag.CounterStartOP);
                TBHelper.Update(tbOpfault, info.Diag.CounterOPFault);
                // IRTCopyTime entries 0, 1 and 2 feed actual, min and max; scaled by 1e6 with
                // three decimals, 0.0000125 shows as "12.500 µs".
                TBHelper.Update(tbAct, (info.Diag.IRTCopyTime[0]*1e6).ToString("f3") + " µs");
                TBHelper.Update(tbMin, (info.Diag.IRTCopyTime[1]*1e6).ToString("f3") + " µs");
                TBHelper.Update(tbMax, (info.Diag.IRTCopyTime[2]*1e6).ToString("f3") + " µs");
                
                TBHelper.Update(tbFwVersion,
                    String.Format("{0}.{1}.{2}.{3}", 
                    (info.FwVersion>>24)&0xff, (info.FwVersion>>16)&0xff, (info.FwVersion>>8)&0xff, (info.FwVersion>>0)&0xff));
                
                
                // Bit i lights port box i, e.g. PortsStatus 5 (binary 0101) makes ports 1 and 3
                // lime and the others grey. Hidden boxes are still coloured.
                for (int i=0; i <m_pPorts.Length; i++)
                {
                    TBHelper.UpdateBackColor(m_pPorts[i], (info.PortsStatus & (1 << i)) != 0 ? Color.Lime : Color.DarkGray);
                }

            }
        }

        /// <summary>
        /// Creates the view once and wires navigation (ByteChanged) and editing (BytesWritten) back
        /// to this control.
        /// </summary>
        private void InitHexView()
        {
            if (m_hexView != null) return;

            m_hexView = new HexViewControl();
            m_hexView.Update(m_hexBuffer);
            m_hexView.ByteChanged += OnHexByteChanged;
            m_hexView.BytesWritten += new HexWriteEventHandler(WriteMemory);
            tabHex.Controls.Add(m_hexView);
        }

        /// <summary>
        /// Runs when the hex view moves. It reads the new chunk at once and re-registers the
        /// periodic request at the new offset, using the memory Id from the last Update. It does
        /// nothing before a request exists.
        /// </summary>
        private void OnHexByteChanged(object sender, EventArgs e)
        {
            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider != null && m_requests != null && m_requests[0] != null)
            {
                // Invalidate first so any result already in flight for the old offset is rejected
                // by DisplayDiagInfo.
                m_requestId = -1;
                provider.ClearRequests();

                int id = m_requests[0].Id;

                m_hexBuffer = provider.ReadMemory(id, m_hexView.Offset, m_hexView.ChunkSize);
                if (m_hexBuffer != null)
                {
                    m_hexView.Update(m_hexBuffer, 0, m_hexBuffer.Length, 0, m_hexView.Offset);
                }
                m_requests[0].Offset = m_hexView.Offset;
                m_requests[0].Size = m_hexView.ChunkSize;
                m_requestId = provider.SetRequests(m_requests, 250);
            }
        }

        /// <summary>
        /// Writes edited bytes to the region of the current request at the given offset; null or
        /// empty data and a missing connection are ignored.
        /// </summary>
        private void WriteMemory(int offset, byte[] data)
        {
            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider != null && data != null && data.Length > 0 )
            {
                int id = m_requests[0].Id;
                provider.WriteMemory(id, offset, data);
            }
        }

        /// <summary>
        /// Drops the registered request and rebuilds it for the current tab and region.
        /// </summary>
        private void OnHexViewAddressChanged(object sender, System.EventArgs e)
        {
            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider == null) return;

            provider.ClearRequests();
            Update(provider);
        }

        /// <summary>
        /// Passes the interface PhysId to the main form to reset the device.
        /// </summary>
        private void btReset_Click(object sender, EventArgs e)
        {
            MainForm.Instance.ResetDevice((int) m_config.PhysId);
        }

        /// <summary>
        /// Asks the device to clear its diagnostic counters; failures are ignored, and the boxes
        /// show new values with the next diagnostics result.
        /// </summary>
        private void ResetCtr_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider2 provider = MainForm.Instance.CheckConnection(false) as IDiagnoseProvider2;
            if (provider == null) return;

            try
            {
                provider.DoCommand(DiagCommandType.CP1616ResetDiag, m_config.PhysId.InterfaceNr);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The log file is looked up under the server path token, not on the client.
        /// </summary>
        private void btOpenLog_Click(object sender, EventArgs e)
        {
            MainForm.Instance.StartLogViewer("%serverpath%Log", "profinetlog.txt");
        }

        /// <summary>
        /// The selected tab decides the request type, so it is re-registered on each tab change
        /// once a configuration is set.
        /// </summary>
        private void TabControlSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (m_config != null)
            {
                OnTimerReadDiagGUI();
            }
        }


        /// <summary>
        /// A change in row count rebinds the list and expands all groups. Otherwise rows are
        /// compared field by field, differing rows are replaced in the bound list, and the grid is
        /// only relaid out, which keeps its group state.
        /// </summary>
        private void UpdateIODevice(List<CPNCtrlSlot> slots)
        {
            List<CPNCtrlSlot> saveSlots = gridControl1.DataSource as List<CPNCtrlSlot>;

            if( saveSlots == null || saveSlots.Count != slots.Count )
            {
                gridControl1.DataSource = slots;
                gridView1.ExpandAllGroups();
            }
            else
            {
                bool changed = false;
                for (int i=0; i < slots.Count; ++i)
                {
                    if (i < saveSlots.Count)
                    {
                        CPNCtrlSlot o1 = saveSlots[i];
                        CPNCtrlSlot o2 = slots[i];

                        // Good is compared too, because gridView1_RowStyle colours rows by it.
                        if (o1.Direction != o2.Direction ||
                             o1.LogicalAddress != o2.LogicalAddress ||
                             o1.Length != o2.Length ||
                             o1.Station != o2.Station ||
                             o1.Slot != o2.Slot ||
                             o1.Subslot != o2.Subslot ||
                             o1.Mode != o2.Mode ||
                             o1.CycleTime != o2.CycleTime ||
                             o1.Good != o2.Good)
                        {
                            changed = true;
                            saveSlots[i] = o2;
                        }
                    }
                    else
                    {
                        saveSlots.Add(slots[i]);
                        changed = true;
                    }
                }

                if(changed)
                {
                    gridView1.LayoutChanged();
                }
            }

        }

        /// <summary>
        /// Only input rows are coloured, pale green when Good and tomato otherwise; group rows and
        /// outputs keep the default look.
        /// </summary>
        private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (gridView1.IsGroupRow(e.RowHandle)) return;
            CPNCtrlSlot obj = gridView1.GetRow(e.RowHandle) as CPNCtrlSlot;

            if (obj == null || !obj.Input) return;

            if (obj.Good)
            {
                e.Appearance.BackColor = Color.PaleGreen;
            }
            else
            {
                e.Appearance.BackColor = Color.Tomato;
            }
        }

        /// <summary>
        /// Asks for a target file, has the device write its trace buffer on the server side, then
        /// fetches that file. A false command result or any exception is reported in a message box.
        /// </summary>
        private void TraceDump_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider2 diag = MainForm.Instance.CheckConnection(false) as IDiagnoseProvider2;
            if (diag == null) return;

            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = Res.Get("TextFileFilter");
                sfd.AddExtension = true;
                sfd.Title = btTraceDump.Text;
                sfd.OverwritePrompt = true;
                sfd.ValidateNames = true;
                if (sfd.ShowDialog(MainForm.Instance) == DialogResult.OK)
                {
                    // WC shows a wait cursor for the duration of the command and the download.
                    using (new WC())
                    {
                        if (!diag.DoCommand(DiagCommandType.CP1616TraceDump, m_config.PhysId.InterfaceNr))
                        {
                            MessageBox.Show(this, "Dump of trace buffer failed!", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            GetServerTraceDump(sfd.FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Looks for the dump file in the server log folder and downloads it into the client log
        /// folder through the download dialog. It then copies it to the chosen name, overwriting,
        /// and opens it with its associated program. Any step that finds nothing returns quietly.
        /// </summary>
        private void GetServerTraceDump(string fileName)
        {
            try
            {
                IPdaServerManager2 serverMgr = MainForm.Instance.ServerMgr as IPdaServerManager2;
                if (serverMgr == null) return;
                IPdaServerFiles serverFile = serverMgr.GetServerSideFileHandler();
                if (serverFile == null) return;

                ServerFileInfo[] files = serverFile.GetFilesInfo("%serverpath%Log", "cp16XXdump.txt");
                if((files == null) || (files.Length == 0))
                {
                    MessageBox.Show(this, Res.Get("FileNotFound"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                String logPath = ClientPath.GetAbsolutePath("log");
                using (FileDownloadForm dlg = new FileDownloadForm(files, logPath, serverFile))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        File.Copy(Path.Combine(logPath, "cp16XXdump.txt"), fileName, true);
                        if (File.Exists(fileName))
                        {
                            // This is the parameterless Control.Update, which repaints pending
                            // regions before the external program starts; it is not the private
                            // Update(provider).
                            this.Update();
                            Process.Start(new ProcessStartInfo(fileName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Acts only while the hex tab is shown. Some of the calls below return early without a
        /// view, configuration or connection.
        /// </summary>
        private void cbMemRegion_SelectedIndexChanged(object sender, EventArgs args)
        {
            if (m_hexView == null || m_config == null) return;

            if (!tabHex.Selected) return;

            // m_requests still names the previous region here, so this saves that region's
            // position before Update builds the request for the new one.
            UpdateCurrentHexAddress();

            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider == null) return;

            provider.ClearRequests();
            Update(provider);
        }

        /// <summary>
        /// Decodes the region from the current request Id and stores the view's offset and start
        /// address for it; positions outside the eight array slots are skipped.
        /// </summary>
        private void UpdateCurrentHexAddress()
        {
            if (m_hexView != null && 
                m_requests != null && 
                m_requests.Length > 0 &&
                tabHex.Selected)
            {
                PhysId physId = new PhysId((uint) m_requests[0].Id);
                if (physId.Position >= 0 && physId.Position < m_memOffsets.Length)
                {
                    m_memOffsets[physId.Position] = m_hexView.Offset;
                    m_memAddresses[physId.Position] = m_hexView.StartAdress;
                }
            }
        }

        /// <summary>
        /// Copies a whole region to a user-chosen file in 8192-byte blocks; any exception is shown
        /// in a message box.
        /// </summary>
        private void btMemDump_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider provider = MainForm.Instance.CheckConnection(false);
            if (provider == null) return;

            try
            {
                String filename = "";
                int index = cbMemRegion.SelectedIndex;
                if (index < 0) return;

                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = @"Binary files (*.bin)|*.bin|All files (*.*)|*.*";
                    sfd.DefaultExt = ".bin";
                    sfd.AddExtension = true;
                    sfd.Title = @"Dump memory to file";
                    sfd.OverwritePrompt = true;
                    sfd.ValidateNames = true;
                    if (sfd.ShowDialog(MainForm.Instance) != DialogResult.OK)
                    {
                        return;
                    }
                    filename = sfd.FileName;
                }

                if (string.IsNullOrEmpty(filename)) return;

                using (new WC())
                {
                    const int blockSize = 8192;
                    var buffer = new byte[blockSize];

                    int size = m_config.MemorySizes[index];
                    int nRead = 0;

                    PhysId physId = m_config.PhysId;
                    physId.Position = index;
                    
                    using (var stream = File.Create(filename, buffer.Length, FileOptions.None))
                    using (var bw = new BinaryWriter(stream))
                    {
                        // Example: a region of 20000 bytes is read as 8192, 8192 and 3616 bytes at
                        // offsets 0, 8192 and 16384.
                        while (nRead < size)
                        {
                            int n = Math.Min(buffer.Length, size - nRead);
                            buffer = provider.ReadMemory((int)physId, nRead, n);

                            nRead += n;
                            // Writes the array exactly as the provider returned it for this block.
                            bw.Write(buffer);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MainForm.Instance, ex.Message, @"Dump memory to file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the region list only when the count changes and keeps the selection within
        /// range.
        /// </summary>
        private void UpdateViews(int cnt)
        {
            if( cnt != cbMemRegion.Items.Count)
            {
                // Example: index 6 of 8 entries switching to 5 entries becomes min(4, 6) = 4; no
                // selection (-1) becomes 0.
                int currentSize = Math.Min(cnt-1, Math.Max(0, cbMemRegion.SelectedIndex));
                
                cbMemRegion.Items.Clear();
                for (int i=0; i < cnt; ++i )
                {
                    // Named labels apply only when IsAltusi is false and a label exists for the
                    // index; otherwise the index number is used.
                    if(!m_config.IsAltusi && i < m_cp16Types.Length)
                    {
                        cbMemRegion.Items.Add(m_cp16Types[i]);
                    }
                    else
                    {
                        cbMemRegion.Items.Add(i.ToString());
                    }
                }

                // Setting this raises SelectedIndexChanged, whose handler returns early unless the
                // hex tab is selected.
                cbMemRegion.SelectedIndex = currentSize;
            }
        }
    }
}
