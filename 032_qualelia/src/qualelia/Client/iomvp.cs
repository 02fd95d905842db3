/*
 * A WinForms user control that shows diagnostic data for one CPU, chosen by id: name and
 * connection status, time-class cycles, load and version figures, message counters, and a grid of
 * data interfaces. Data arrives by two routes. ioma asks the provider directly when the id
 * changes. In the batched route, iopy appends a request to a shared list and remembers its index,
 * and iopz later reads the result at that index. Both routes end in UpdateInfo, which fills or
 * clears the text boxes according to the reported status and passes the interface array to
 * UpdateDataInterfaces. iopy must run before iopz so that resultIndex points at this control's
 * result.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// The grid stays bound to dataInterfaceItems, which UpdateDataInterfaces replaces, refills or
    /// refreshes. cpuId and resultIndex tie this instance to one CPU and to one slot in a batched
    /// request list.
    /// </summary>
    public class iomvp : System.Windows.Forms.UserControl, iomvr
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tbSymbols;
        private System.Windows.Forms.TextBox tbRes;
        private System.Windows.Forms.TextBox tbT1;
        private System.Windows.Forms.TextBox tbCpuLoad;
        private System.Windows.Forms.TextBox tbAgLoad;
        private System.Windows.Forms.TextBox tbAgVersion;
        private System.Windows.Forms.TextBox tbNrReqSig;
        private System.Windows.Forms.TextBox tbTime;
        private System.Windows.Forms.TextBox tbT2;
        private System.Windows.Forms.TextBox tbT3;
        private System.Windows.Forms.TextBox tbT4;
        private System.Windows.Forms.TextBox tbReqResp;
        private System.Windows.Forms.TextBox tbReq;
        private System.Windows.Forms.TextBox tbDiscResp;
        private System.Windows.Forms.TextBox tbDisc;
        private System.Windows.Forms.TextBox tbWD;
        private System.Windows.Forms.TextBox tbSeq;
        private System.Windows.Forms.TextBox tbRecv;
        private System.Windows.Forms.TextBox tbSend;
        private System.Windows.Forms.TextBox tbPortNr;
        private System.Windows.Forms.TextBox tbIPAddr;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tbFullName;
        private System.Windows.Forms.TextBox tbIPStatus;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbDataStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbWDResp;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colTC;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHPCiType;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHPCiOffset;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHPCiSize;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCItf;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCOffset;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCSize;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCSwap;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Position of this control's request in the list given to iopy; iopz reads the same
        /// position from the result array. It is 0 until iopy has run.
        /// </summary>
        private int resultIndex;
        /// <summary>
        /// Grid rows, kept between updates so existing item objects are updated in place. Its
        /// length is the last interface count received, or 0.
        /// </summary>
        internal qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem[] dataInterfaceItems;

        /// <summary>
        /// -1 means no CPU chosen yet, so the first ioma call with any other id fetches data.
        /// </summary>
        protected int cpuId = -1;

        public iomvp()
        {
            // The grid is bound to an empty array here so it has a data source before any update,
            // and UpdateDataInterfaces can compare that reference with the current array.
            this.InitializeComponent();
            this.dataInterfaceItems = new qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem[0];
            this.gridControl1.DataSource = this.dataInterfaceItems;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components such as imageList1 only on an explicit dispose,
            // not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Texts, sizes and positions come from the resource file, every value
        /// box is read-only and the grid cannot be edited. The grid has three bands: time class,
        /// the Name/HPCiOffset/HPCiSize fields and the PC fields. Column FieldName values must
        /// match HPCiDataInterfaceItem property names, or the cells stay empty.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomvp));
            groupBox1 = new System.Windows.Forms.GroupBox();
            tbT4 = new System.Windows.Forms.TextBox();
            tbT3 = new System.Windows.Forms.TextBox();
            tbT2 = new System.Windows.Forms.TextBox();
            tbTime = new System.Windows.Forms.TextBox();
            tbNrReqSig = new System.Windows.Forms.TextBox();
            tbAgVersion = new System.Windows.Forms.TextBox();
            tbAgLoad = new System.Windows.Forms.TextBox();
            tbCpuLoad = new System.Windows.Forms.TextBox();
            tbT1 = new System.Windows.Forms.TextBox();
            tbRes = new System.Windows.Forms.TextBox();
            tbSymbols = new System.Windows.Forms.TextBox();
            tbFullName = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            tbWDResp = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            tbIPStatus = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            tbReqResp = new System.Windows.Forms.TextBox();
            tbReq = new System.Windows.Forms.TextBox();
            tbDiscResp = new System.Windows.Forms.TextBox();
            tbDisc = new System.Windows.Forms.TextBox();
            tbWD = new System.Windows.Forms.TextBox();
            tbSeq = new System.Windows.Forms.TextBox();
            tbRecv = new System.Windows.Forms.TextBox();
            tbSend = new System.Windows.Forms.TextBox();
            tbPortNr = new System.Windows.Forms.TextBox();
            tbIPAddr = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label24 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            gridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            colTC = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            colHPCiType = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            colHPCiOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            colHPCiSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            colPCItf = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            colPCOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            colPCSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            colPCSwap = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            imageList1 = new System.Windows.Forms.ImageList(components);
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tbDataStatus = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit3)).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            groupBox1.Controls.Add(this.tbT4);
            groupBox1.Controls.Add(this.tbT3);
            groupBox1.Controls.Add(this.tbT2);
            groupBox1.Controls.Add(this.tbTime);
            groupBox1.Controls.Add(this.tbNrReqSig);
            groupBox1.Controls.Add(this.tbAgVersion);
            groupBox1.Controls.Add(this.tbAgLoad);
            groupBox1.Controls.Add(this.tbCpuLoad);
            groupBox1.Controls.Add(this.tbT1);
            groupBox1.Controls.Add(this.tbRes);
            groupBox1.Controls.Add(this.tbSymbols);
            groupBox1.Controls.Add(this.tbFullName);
            groupBox1.Controls.Add(this.label13);
            groupBox1.Controls.Add(this.label11);
            groupBox1.Controls.Add(this.label10);
            groupBox1.Controls.Add(this.label9);
            groupBox1.Controls.Add(this.label8);
            groupBox1.Controls.Add(this.label7);
            groupBox1.Controls.Add(this.label5);
            groupBox1.Controls.Add(this.label4);
            groupBox1.Controls.Add(this.label1);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // tbT4
            // 
            resources.ApplyResources(this.tbT4, "tbT4");
            tbT4.Name = "tbT4";
            tbT4.ReadOnly = true;
            // 
            // tbT3
            // 
            resources.ApplyResources(this.tbT3, "tbT3");
            tbT3.Name = "tbT3";
            tbT3.ReadOnly = true;
            // 
            // tbT2
            // 
            resources.ApplyResources(this.tbT2, "tbT2");
            tbT2.Name = "tbT2";
            tbT2.ReadOnly = true;
            // 
            // tbTime
            // 
            resources.ApplyResources(this.tbTime, "tbTime");
            tbTime.Name = "tbTime";
            tbTime.ReadOnly = true;
            // 
            // tbNrReqSig
            // 
            resources.ApplyResources(this.tbNrReqSig, "tbNrReqSig");
            tbNrReqSig.Name = "tbNrReqSig";
            tbNrReqSig.ReadOnly = true;
            // 
            // tbAgVersion
            // 
            resources.ApplyResources(this.tbAgVersion, "tbAgVersion");
            tbAgVersion.Name = "tbAgVersion";
            tbAgVersion.ReadOnly = true;
            // 
            // tbAgLoad
            // 
            resources.ApplyResources(this.tbAgLoad, "tbAgLoad");
            tbAgLoad.Name = "tbAgLoad";
            tbAgLoad.ReadOnly = true;
            // 
            // tbCpuLoad
            // 
            resources.ApplyResources(this.tbCpuLoad, "tbCpuLoad");
            tbCpuLoad.Name = "tbCpuLoad";
            tbCpuLoad.ReadOnly = true;
            // 
            // tbT1
            // 
            resources.ApplyResources(this.tbT1, "tbT1");
            tbT1.Name = "tbT1";
            tbT1.ReadOnly = true;
            // 
            // tbRes
            // 
            resources.ApplyResources(this.tbRes, "tbRes");
            tbRes.Name = "tbRes";
            tbRes.ReadOnly = true;
            // 
            // tbSymbols
            // 
            resources.ApplyResources(this.tbSymbols, "tbSymbols");
            tbSymbols.Name = "tbSymbols";
            tbSymbols.ReadOnly = true;
            // 
            // tbFullName
            // 
            resources.ApplyResources(this.tbFullName, "tbFullName");
            tbFullName.Name = "tbFullName";
            tbFullName.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            label1.Name = "label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            groupBox2.Controls.Add(this.tbWDResp);
            groupBox2.Controls.Add(this.label3);
            groupBox2.Controls.Add(this.tbIPStatus);
            groupBox2.Controls.Add(this.label6);
            groupBox2.Controls.Add(this.tbReqResp);
            groupBox2.Controls.Add(this.tbReq);
            groupBox2.Controls.Add(this.tbDiscResp);
            groupBox2.Controls.Add(this.tbDisc);
            groupBox2.Controls.Add(this.tbWD);
            groupBox2.Controls.Add(this.tbSeq);
            groupBox2.Controls.Add(this.tbRecv);
            groupBox2.Controls.Add(this.tbSend);
            groupBox2.Controls.Add(this.tbPortNr);
            groupBox2.Controls.Add(this.tbIPAddr);
            groupBox2.Controls.Add(this.label16);
            groupBox2.Controls.Add(this.label18);
            groupBox2.Controls.Add(this.label19);
            groupBox2.Controls.Add(this.label20);
            groupBox2.Controls.Add(this.label21);
            groupBox2.Controls.Add(this.label22);
            groupBox2.Controls.Add(this.label23);
            groupBox2.Controls.Add(this.label24);
            groupBox2.Controls.Add(this.label25);
            groupBox2.Controls.Add(this.label26);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // tbWDResp
            // 
            resources.ApplyResources(this.tbWDResp, "tbWDResp");
            tbWDResp.Name = "tbWDResp";
            tbWDResp.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            label3.Name = "label3";
            // 
            // tbIPStatus
            // 
            resources.ApplyResources(this.tbIPStatus, "tbIPStatus");
            tbIPStatus.Name = "tbIPStatus";
            tbIPStatus.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            label6.Name = "label6";
            // 
            // tbReqResp
            // 
            resources.ApplyResources(this.tbReqResp, "tbReqResp");
            tbReqResp.Name = "tbReqResp";
            tbReqResp.ReadOnly = true;
            // 
            // tbReq
            // 
            resources.ApplyResources(this.tbReq, "tbReq");
            tbReq.Name = "tbReq";
            tbReq.ReadOnly = true;
            // 
            // tbDiscResp
            // 
            resources.ApplyResources(this.tbDiscResp, "tbDiscResp");
            tbDiscResp.Name = "tbDiscResp";
            tbDiscResp.ReadOnly = true;
            // 
            // tbDisc
            // 
            resources.ApplyResources(this.tbDisc, "tbDisc");
            tbDisc.Name = "tbDisc";
            tbDisc.ReadOnly = true;
            // 
            // tbWD
            // 
            resources.ApplyResources(this.tbWD, "tbWD");
            tbWD.Name = "tbWD";
            tbWD.ReadOnly = true;
            // 
            // tbSeq
            // 
            resources.ApplyResources(this.tbSeq, "tbSeq");
            tbSeq.Name = "tbSeq";
            tbSeq.ReadOnly = true;
            // 
            // tbRecv
            // 
            resources.ApplyResources(this.tbRecv, "tbRecv");
            tbRecv.Name = "tbRecv";
            tbRecv.ReadOnly = true;
            // 
            // tbSend
            // 
            resources.ApplyResources(this.tbSend, "tbSend");
            tbSend.Name = "tbSend";
            tbSend.ReadOnly = true;
            // 
            // tbPortNr
            // 
            resources.ApplyResources(this.tbPortNr, "tbPortNr");
            tbPortNr.Name = "tbPortNr";
            tbPortNr.ReadOnly = true;
            // 
            // tbIPAddr
            // 
            resources.ApplyResources(this.tbIPAddr, "tbIPAddr");
            tbIPAddr.Name = "tbIPAddr";
            tbIPAddr.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            label16.Name = "label16";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            label25.Name = "label25";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            label26.Name = "label26";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            groupBox3.Controls.Add(this.gridControl1);
            groupBox3.Controls.Add(this.tbDataStatus);
            groupBox3.Controls.Add(this.label2);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            // 
            // gridControl1.EmbeddedNavigator
            // 
            this.gridControl1.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iombbs;
            gridControl1.MainView = this.gridView1;
            gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemCheckEdit1});
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand2,
            this.gridBand1,
            this.gridBand3});
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colTC,
            this.colHPCiType,
            this.colHPCiOffset,
            this.colHPCiSize,
            this.colPCItf,
            this.colPCOffset,
            this.colPCSize,
            this.colPCSwap});
            gridView1.GridControl = this.gridControl1;
            gridView1.Images = this.imageList1;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
            gridView1.OptionsBehavior.Editable = false;
            gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            gridView1.OptionsCustomization.AllowFilter = false;
            gridView1.OptionsDetail.AllowZoomDetail = false;
            gridView1.OptionsDetail.EnableMasterViewMode = false;
            gridView1.OptionsFilter.AllowFilterEditor = false;
            gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            gridView1.OptionsView.RowAutoHeight = true;
            gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowIndicator = false;
            // 
            // gridBand2
            // 
            this.gridBand2.Columns.Add(this.colTC);
            resources.ApplyResources(this.gridBand2, "gridBand2");
            // 
            // colTC
            // 
            this.colTC.AppearanceCell.Options.UseTextOptions = true;
            this.colTC.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colTC, "colTC");
            this.colTC.ColumnEdit = this.repositoryItemTextEdit1;
            this.colTC.FieldName = "TimeClass";
            this.colTC.Name = "colTC";
            this.colTC.OptionsColumn.AllowEdit = false;
            this.colTC.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colTC.OptionsColumn.ReadOnly = true;
            this.colTC.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colHPCiType);
            this.gridBand1.Columns.Add(this.colHPCiOffset);
            this.gridBand1.Columns.Add(this.colHPCiSize);
            // 
            // colHPCiType
            // 
            resources.ApplyResources(this.colHPCiType, "colHPCiType");
            this.colHPCiType.ColumnEdit = this.repositoryItemTextEdit1;
            this.colHPCiType.FieldName = "Name";
            this.colHPCiType.Name = "colHPCiType";
            this.colHPCiType.OptionsColumn.AllowEdit = false;
            this.colHPCiType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colHPCiType.OptionsColumn.ReadOnly = true;
            this.colHPCiType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colHPCiOffset
            // 
            resources.ApplyResources(this.colHPCiOffset, "colHPCiOffset");
            this.colHPCiOffset.ColumnEdit = this.repositoryItemTextEdit1;
            this.colHPCiOffset.FieldName = "HPCiOffset";
            this.colHPCiOffset.Name = "colHPCiOffset";
            this.colHPCiOffset.OptionsColumn.AllowEdit = false;
            this.colHPCiOffset.OptionsColumn.AllowSize = false;
            this.colHPCiOffset.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colHPCiOffset.OptionsColumn.ReadOnly = true;
            this.colHPCiOffset.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colHPCiSize
            // 
            resources.ApplyResources(this.colHPCiSize, "colHPCiSize");
            this.colHPCiSize.ColumnEdit = this.repositoryItemTextEdit1;
            this.colHPCiSize.FieldName = "HPCiSize";
            this.colHPCiSize.Name = "colHPCiSize";
            this.colHPCiSize.OptionsColumn.AllowEdit = false;
            this.colHPCiSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colHPCiSize.OptionsColumn.ReadOnly = true;
            this.colHPCiSize.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.colPCItf);
            this.gridBand3.Columns.Add(this.colPCOffset);
            this.gridBand3.Columns.Add(this.colPCSize);
            this.gridBand3.Columns.Add(this.colPCSwap);
            // 
            // colPCItf
            // 
            resources.ApplyResources(this.colPCItf, "colPCItf");
            this.colPCItf.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPCItf.FieldName = "PCItf";
            this.colPCItf.Name = "colPCItf";
            this.colPCItf.OptionsColumn.AllowEdit = false;
            this.colPCItf.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colPCItf.OptionsColumn.ReadOnly = true;
            this.colPCItf.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colPCOffset
            // 
            resources.ApplyResources(this.colPCOffset, "colPCOffset");
            this.colPCOffset.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPCOffset.FieldName = "PCOffset";
            this.colPCOffset.Name = "colPCOffset";
            this.colPCOffset.OptionsColumn.AllowEdit = false;
            this.colPCOffset.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colPCOffset.OptionsColumn.ReadOnly = true;
            this.colPCOffset.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colPCSize
            // 
            resources.ApplyResources(this.colPCSize, "colPCSize");
            this.colPCSize.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPCSize.FieldName = "PCSize";
            this.colPCSize.Name = "colPCSize";
            this.colPCSize.OptionsColumn.AllowEdit = false;
            this.colPCSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colPCSize.OptionsColumn.ReadOnly = true;
            this.colPCSize.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colPCSwap
            // 
            this.colPCSwap.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colPCSwap.FieldName = "PCSwap";
            resources.ApplyResources(this.colPCSwap, "colPCSwap");
            this.colPCSwap.Name = "colPCSwap";
            this.colPCSwap.OptionsColumn.AllowEdit = false;
            this.colPCSwap.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colPCSwap.OptionsColumn.FixedWidth = true;
            this.colPCSwap.OptionsColumn.ReadOnly = true;
            this.colPCSwap.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "swap.png");
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEdit2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemTextEdit3
            // 
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // tbDataStatus
            // 
            resources.ApplyResources(this.tbDataStatus, "tbDataStatus");
            this.tbDataStatus.Name = "tbDataStatus";
            this.tbDataStatus.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "HPCiCPUControl";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit3)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Returns at once when the id is unchanged, so choosing the same CPU again does not
        /// refresh it; later refreshes for that CPU come through iopy/iopz. cpuId is stored before
        /// the fetch, so a failed fetch still records the new id.
        /// </summary>
        public void ioma(int id, qualelia.IDiagnoseProvider provider)
        {
            if (id == cpuId)
            {
                return;
            }
            cpuId = id;

            // If the provider is not an IDiagnoseProvider3, or the reply is not a
            // CHPCiFullCPUInfo, info is null and UpdateInfo clears the whole display.
            qualelia.CHPCiFullCPUInfo info = (provider as qualelia.IDiagnoseProvider3)?.DoCommandEx(
                qualelia.DiagCommandType.GetHPCiCPUInfo, CreateRequest()) as qualelia.CHPCiFullCPUInfo;

            this.UpdateInfo(info);
        }

        /// <summary>
        /// Uses the current cpuId, so a request built by iopy asks for whichever CPU ioma chose
        /// last, or -1 if ioma has not run.
        /// </summary>
        protected qualelia.DiagnoseRequest CreateRequest()
        {
            return new qualelia.DiagnoseRequest()
            {
                RequestType = qualelia.DiagnoseRequestType.HPCiCPUInfo,
                Id = cpuId
            };
        }
        
        /// <summary>
        /// Null clears every box and resets the status colours to SystemColors.Control. Otherwise
        /// the status decides the connection, data and symbol boxes and whether the detail fields
        /// are filled.
        /// </summary>
        protected void UpdateInfo(qualelia.CHPCiFullCPUInfo a)
        {
            if (a == null)
            {
                qualelia.Utility.TBHelper.Update(tbFullName, "");
                qualelia.Utility.TBHelper.Update(tbIPStatus, "");
                qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, System.Drawing.SystemColors.Control);
                qualelia.Utility.TBHelper.Update(tbDataStatus, "");
                qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.SystemColors.Control);
                qualelia.Utility.TBHelper.Update(tbSymbols, "");
                qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, System.Drawing.SystemColors.Control);
                qualelia.Utility.TBHelper.Update(tbRes, "");
                qualelia.Utility.TBHelper.Update(tbT1, "");
                qualelia.Utility.TBHelper.Update(tbT2, "");
                qualelia.Utility.TBHelper.Update(tbT3, "");
                qualelia.Utility.TBHelper.Update(tbT4, "");
                qualelia.Utility.TBHelper.Update(tbCpuLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgVersion, "");
                qualelia.Utility.TBHelper.Update(tbNrReqSig, "");
                qualelia.Utility.TBHelper.Update(tbTime, "");
                qualelia.Utility.TBHelper.Update(tbIPAddr, "");
                qualelia.Utility.TBHelper.Update(tbPortNr, "");
                qualelia.Utility.TBHelper.Update(tbSend, "");
                qualelia.Utility.TBHelper.Update(tbRecv, "");
                qualelia.Utility.TBHelper.Update(tbSeq, "");
                qualelia.Utility.TBHelper.Update(tbWD, "");
                qualelia.Utility.TBHelper.Update(tbWDResp, "");
                qualelia.Utility.TBHelper.Update(tbDisc, "");
                qualelia.Utility.TBHelper.Update(tbDiscResp, "");
                qualelia.Utility.TBHelper.Update(tbReq, "");
                qualelia.Utility.TBHelper.Update(tbReqResp, "");
                UpdateDataInterfaces(null);
                return;
            }

            qualelia.Utility.TBHelper.Update(tbFullName, a.FullName);

            // The connected and disconnected texts are looked up once through iomf.ioma and reused
            // by several cases.
            string strConn = iomf.ioma("Connected");
            string strDisc = iomf.ioma("Disconnected");

            // Any status that no case handles leaves valid false, so the detail fields are cleared
            // and the status boxes keep their previous text.
            bool valid = false;
            switch (a.Status)
            {
                // Both disabled statuses show the disconnected text on red and differ only in the
                // symbols box. They leave tbDataStatus to the else branch below, where
                // UpdateDataInterfaces(null) sets it to "0/0" on red.
                case qualelia.HPCiCPUStatusEnum.HPCiDisabled:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strDisc);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, System.Drawing.Color.Lime);
                    valid = false;
                    break;
                case qualelia.HPCiCPUStatusEnum.HPCiDisabledNotLoaded:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strDisc);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    valid = false;
                    break;
                // The enabled statuses set valid, so UpdateDataInterfaces runs later and writes
                // tbDataStatus again from its mapped count.
                case qualelia.HPCiCPUStatusEnum.HPCiEnabledSyncLost:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strConn);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, iomf.ioma("error"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                    valid = true;
                    break;
                case qualelia.HPCiCPUStatusEnum.HPCiEnabledNotLoaded:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strConn);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, iomf.ioma("error"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    valid = true;
                    break;
                // HPCiDisabledSocketErr shares this branch with HPCiEnabled and is shown as
                // connected with data OK.
                case qualelia.HPCiCPUStatusEnum.HPCiEnabled:
                case qualelia.HPCiCPUStatusEnum.HPCiDisabledSocketErr:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strConn);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, "OK");
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                    valid = true;
                    break;
                case qualelia.HPCiCPUStatusEnum.HPCiEnabledNotLoadedSocketErr:
                case qualelia.HPCiCPUStatusEnum.HPCiDisabledSocketErrNotLoaded:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, strConn);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, "OK");
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strLoaded"));
                    qualelia.Utility.TBHelper.Update(tbSymbols, iomf.ioma("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    valid = true;
                    break;
            }

            if (valid)
            {
                qualelia.Utility.TBHelper.Update(tbRes, a.NrOfResources);
                // TimeClassCycle entries 0 to 3 feed T1 to T4, each divided by 1000 and shown with
                // " ms"; for example 2500 becomes "2.5 ms". The array needs at least four entries.
                qualelia.Utility.TBHelper.Update(tbT1, (((double)a.TimeClassCycle[0] / 1000.0)) + " ms");
                qualelia.Utility.TBHelper.Update(tbT2, (((double)a.TimeClassCycle[1] / 1000.0)) + " ms");
                qualelia.Utility.TBHelper.Update(tbT3, (((double)a.TimeClassCycle[2] / 1000.0)) + " ms");
                qualelia.Utility.TBHelper.Update(tbT4, (((double)a.TimeClassCycle[3] / 1000.0)) + " ms");
                // "f2" gives two decimals; for example a load of 12.3 shows as "12.30%".
                qualelia.Utility.TBHelper.Update(tbCpuLoad, a.CpuLoad.ToString("f2") + "%");
                qualelia.Utility.TBHelper.Update(tbAgLoad, a.AgentLoad.ToString("f2") + "%");
                // Only the top three bytes of VersionNr become a dotted version and the lowest
                // byte is ignored; for example 0x01020300 shows as "1.2.3".
                qualelia.Utility.TBHelper.Update(tbAgVersion, 
                    ((byte)((a.VersionNr & 0xFF000000) >> 0x18)).ToString() + "." +
                    ((byte)((a.VersionNr & 0x00FF0000) >> 0x10)).ToString() + "." +
                    ((byte)((a.VersionNr & 0x0000FF00) >> 0x08)).ToString());
                qualelia.Utility.TBHelper.Update(tbNrReqSig, a.NrOfRequestedSignals);
                // Shows only the time of day in 24-hour form; the date part is not displayed.
                qualelia.Utility.TBHelper.Update(tbTime, a.HPCiTime.ToString("HH:mm:ss"));

                qualelia.Utility.TBHelper.Update(tbIPAddr, a.IPAddress);
                qualelia.Utility.TBHelper.Update(tbPortNr, a.IPPortNr);
                qualelia.Utility.TBHelper.Update(tbSend, a.MessageDiag.SendCount);
                qualelia.Utility.TBHelper.Update(tbRecv, a.MessageDiag.RecvCount);
                qualelia.Utility.TBHelper.Update(tbSeq, a.MessageDiag.SeqErrors);
                qualelia.Utility.TBHelper.Update(tbWD, a.MessageDiag.WatchdogCount);
                qualelia.Utility.TBHelper.Update(tbWDResp, a.MessageDiag.WatchdogRespCount);
                qualelia.Utility.TBHelper.Update(tbDisc, a.MessageDiag.DiscCount);
                qualelia.Utility.TBHelper.Update(tbDiscResp, a.MessageDiag.DiscRespCount);
                qualelia.Utility.TBHelper.Update(tbReq, a.MessageDiag.ReqCount);
                qualelia.Utility.TBHelper.Update(tbReqResp, a.MessageDiag.ReqRespCount);

                // Called only for valid statuses; it also overwrites tbDataStatus with the
                // mapped/total ratio and its colour.
                UpdateDataInterfaces(a.DataInterfaces);
            }
            else
            {
                // Only the detail fields are cleared here; the name and the status boxes set by
                // the switch keep their values.
                qualelia.Utility.TBHelper.Update(tbRes, "");
                qualelia.Utility.TBHelper.Update(tbT1, "");
                qualelia.Utility.TBHelper.Update(tbT2, "");
                qualelia.Utility.TBHelper.Update(tbT3, "");
                qualelia.Utility.TBHelper.Update(tbT4, "");
                qualelia.Utility.TBHelper.Update(tbCpuLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgVersion, "");
                qualelia.Utility.TBHelper.Update(tbNrReqSig, "");
                qualelia.Utility.TBHelper.Update(tbTime, "");
                qualelia.Utility.TBHelper.Update(tbIPAddr, "");
                qualelia.Utility.TBHelper.Update(tbPortNr, "");
                qualelia.Utility.TBHelper.Update(tbSend, "");
                qualelia.Utility.TBHelper.Update(tbRecv, "");
                qualelia.Utility.TBHelper.Update(tbSeq, "");
                qualelia.Utility.TBHelper.Update(tbWD, "");
                qualelia.Utility.TBHelper.Update(tbWDResp, "");
                qualelia.Utility.TBHelper.Update(tbDisc, "");
                qualelia.Utility.TBHelper.Update(tbDiscResp, "");
                qualelia.Utility.TBHelper.Update(tbReq, "");
                qualelia.Utility.TBHelper.Update(tbReqResp, "");
                UpdateDataInterfaces(null);
            }
        }

        /// <summary>
        /// resultIndex is the list count taken before Add, so it is the index of the request just
        /// appended; for example, with 3 entries already present the request goes to index 3.
        /// </summary>
        public void iopy(System.Collections.ArrayList a)
        {
            resultIndex = a.Count;
            a.Add(CreateRequest());
        }

        /// <summary>
        /// If the result array is too short for resultIndex, the display is left unchanged. An
        /// entry that is not a CHPCiFullCPUInfo becomes null through the as cast, and UpdateInfo
        /// then clears the display.
        /// </summary>
        public void iopz(object[] a)
        {
            if (resultIndex < a.Length)
            {
                UpdateInfo(a[resultIndex] as qualelia.CHPCiFullCPUInfo);
            }
        }

        /// <summary>
        /// Reuses row objects by position and rebinds or refreshes the grid only when something
        /// changed, so an unchanged poll does not reset the grid. It ends by showing how many
        /// interfaces have a PC interface name.
        /// </summary>
        protected void UpdateDataInterfaces(qualelia.CHPCiFullCPUInfo.CHPCiCPUDataInterface[] a)
        {
            if (a == null || a.Length == 0)
            {
                // The array is replaced only when rows exist, which avoids rebinding an already
                // empty grid. The focused row is reset before and after rebinding so that no row
                // stays selected.
                if (dataInterfaceItems.Length > 0)
                {
                    dataInterfaceItems = new qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem[0];
                    this.gridView1.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                    this.gridControl1.DataSource = dataInterfaceItems;
                    this.gridView1.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                }
                qualelia.Utility.TBHelper.Update(tbDataStatus, "0/0");
                qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
                return;
            }
            // A new array is made only when the count changes. All its slots start null, so every
            // item is recreated and changed becomes true; with an equal count the existing items
            // are updated in place.
            if (dataInterfaceItems.Length != a.Length)
            {
                dataInterfaceItems = new qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem[a.Length];
            }
            int mapped = 0;
            // The IO configuration from iomjp.ape is passed to every item's Update call.
            iocagx d = iomjp.ape.IoConfig;
            bool changed = false;
            for (int h = 0; h < a.Length; h++)
            {
                qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem i = dataInterfaceItems[h];
                if (i == null)
                {
                    i = new qualelia.Client.IoManager.HPCi.HPCiDataInterfaceItem(a[h]);
                    dataInterfaceItems[h] = i;
                    changed = true;
                }
                // |= does not short-circuit, so Update runs for every item even after a change has
                // been found.
                changed |= i.Update(a[h], d);
                // An item counts as mapped when its PCItf text is not empty.
                if (i.PCItf.Length > 0)
                {
                    mapped++;
                }
            }
            if (changed)
            {
                this.gridView1.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                // After a reallocation the grid still holds the old array and must be rebound;
                // otherwise refreshing the same array is enough. BestFitColumns then fits column
                // widths to the new contents.
                if (gridControl1.DataSource == dataInterfaceItems)
                {
                    gridControl1.RefreshDataSource();
                }
                else
                {
                    gridControl1.DataSource = dataInterfaceItems;
                }
                this.gridView1.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                this.gridView1.BestFitColumns();
            }
            // Shows mapped/total, for example "3/5": lime when all are mapped, yellow for some,
            // red for none, such as "0/5".
            qualelia.Utility.TBHelper.Update(tbDataStatus, mapped.ToString() + "/" + dataInterfaceItems.Length.ToString());
            if (mapped == dataInterfaceItems.Length)
            {
                qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.Color.Lime);
            }
            else if (mapped > 0)
            {
                qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.Color.Yellow);
            }
            else
            {
                qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, System.Drawing.Color.Red);
            }
        }
    }
}
