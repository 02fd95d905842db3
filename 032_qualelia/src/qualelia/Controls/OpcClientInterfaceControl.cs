/*
 * Shows live statistics for one OPC client interface (input or output) and edits its
 * configuration. The constructor binds a banded grid to a fixed array of 240 connection rows, and
 * the row-indicator and cell draw handlers paint the grid from that array. CreateInterface loads
 * an OpcClientConfiguration into the check boxes and spinner, and UpdateRdData writes them back.
 * OnEnable registers a diagnose request and stores its id; UpdateRequest accepts only results
 * carrying that id, refreshes the rows and repaints. The reset button sends a counter-reset
 * command for the same interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace qualelia.Controls
{
	public partial class OpcClientInterfaceControl : UserControl, IDiagnoseListener, IInterfaceControl
	{
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        private System.Windows.Forms.CheckBox ckTimeout;
        /// <summary>
        /// Designer limits this spinner to 10..300 and starts it at 30; its value becomes the
        /// magnitude of the configuration timeout.
        /// </summary>
        private qualelia.View.Utility.ImmediateNumericUpDown spTimeout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckClearOnStop;
        private System.Windows.Forms.CheckBox ckIgnore;
        private System.Windows.Forms.CheckBox ckConnectionPerMod;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colEndpoint;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colError;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataSize;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMsgCount;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colActDur;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvgDur;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMinDur;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMaxDur;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandEndpoint;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gbRespTimeHeader;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gbSendDurationHeader;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand10;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand11;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand12;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Selects the interface instance: true maps to offset and interface number 1, false to 0.
        /// </summary>
        private bool m_bOutput;
        private GridColumnLayoutPersister m_columnLayout;
        /// <summary>
        /// Id returned by SetRequests in OnEnable; UpdateRequest drops any data whose id differs.
        /// </summary>
        private int m_requestId;
        /// <summary>
        /// Grid rows. The draw handlers index this array directly with the row handle, which is
        /// valid because sorting, grouping and filtering are turned off in the designer.
        /// </summary>
        private OpcClientConnectionInfo[] m_connectionInfos;
        /// <summary>
        /// Created on first indicator paint and reused afterwards: right-aligned horizontally,
        /// centered vertically.
        /// </summary>
        private StringFormat m_sfCenterMiddle;
        private OpcClientConfiguration m_configuration;
        /// <summary>
        /// Set while CreateInterface loads the timeout so the spinner's change handler leaves
        /// ckTimeout alone.
        /// </summary>
        private bool m_bDoNotChange;

		public OpcClientInterfaceControl(bool isOutput)
		{
			InitializeComponent();

			m_bOutput = isOutput;

			this.gbRespTimeHeader.Caption = TextLanguageConverter.LCT(isOutput ? "SendInterval" : "ResponseTime");
			this.gbSendDurationHeader.Visible = false;

			// The row count is fixed at 240; UpdateRequest fills as many rows as it gets data for
			// and blanks the rest.
			m_connectionInfos = new OpcClientConnectionInfo[240];
			for (int i = 0; i < m_connectionInfos.Length; i++)
				m_connectionInfos[i] = new OpcClientConnectionInfo();
			gridControl1.DataSource = m_connectionInfos;

			// Caption resources hold the two characters backslash-r-backslash-n as text; this
			// turns them into real line breaks for the multi-line band headers.
			foreach (GridBand band in this.bandedGridView1.Bands)
				band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
			foreach (GridColumn col in this.bandedGridView1.Columns)
				col.Caption = col.Caption.Replace("\\r\\n", "\r\n");

			// The EventHandler signature matches only the (object, EventArgs) overload, so this
			// wires the handler that ticks ckTimeout.
			this.spTimeout.ValueChanged += new EventHandler(spTimeout_ValueChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.Controls.OpcClientInterfaceControl));
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.ckTimeout = new System.Windows.Forms.CheckBox();
            this.spTimeout = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.ckClearOnStop = new System.Windows.Forms.CheckBox();
            this.ckIgnore = new System.Windows.Forms.CheckBox();
            this.ckConnectionPerMod = new System.Windows.Forms.CheckBox();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colEndpoint = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMsgCount = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colActDur = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvgDur = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMinDur = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMaxDur = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandEndpoint = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gbRespTimeHeader = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gbSendDurationHeader = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand10 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand11 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand12 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            // 
            // ckTimeout
            // 
            resources.ApplyResources(this.ckTimeout, "ckTimeout");
            this.ckTimeout.Name = "ckTimeout";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spTimeout.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ckClearOnStop
            // 
            resources.ApplyResources(this.ckClearOnStop, "ckClearOnStop");
            this.ckClearOnStop.Name = "ckClearOnStop";
            // 
            // ckIgnore
            // 
            resources.ApplyResources(this.ckIgnore, "ckIgnore");
            this.ckIgnore.Name = "ckIgnore";
            // 
            // ckConnectionPerMod
            // 
            resources.ApplyResources(this.ckConnectionPerMod, "ckConnectionPerMod");
            this.ckConnectionPerMod.Name = "ckConnectionPerMod";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.bandEndpoint,
            this.gridBand2,
            this.gridBand5,
            this.gridBand3,
            this.gbRespTimeHeader,
            this.gbSendDurationHeader});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colError,
            this.colMsgCount,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax,
            this.colActDur,
            this.colAvgDur,
            this.colMinDur,
            this.colMaxDur,
            this.colDataSize,
            this.colEndpoint});
            this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.bandedGridView1.GridControl = this.gridControl1;
            this.bandedGridView1.IndicatorWidth = 28;
            this.bandedGridView1.Name = "bandedGridView1";
            this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.bandedGridView1.OptionsBehavior.Editable = false;
            this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
            this.bandedGridView1.OptionsCustomization.AllowFilter = false;
            this.bandedGridView1.OptionsCustomization.AllowGroup = false;
            this.bandedGridView1.OptionsCustomization.AllowSort = false;
            this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
            this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
            this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.bandedGridView1.OptionsView.ShowColumnHeaders = false;
            this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.bandedGridView1_CustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.bandedGridView1_CustomDrawCell);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colEndpoint
            // 
            this.colEndpoint.AppearanceCell.Options.UseTextOptions = true;
            this.colEndpoint.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colEndpoint, "colEndpoint");
            this.colEndpoint.FieldName = "EndPoint";
            this.colEndpoint.Name = "colEndpoint";
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colError, "colError");
            this.colError.FieldName = "NrErrors";
            this.colError.Name = "colError";
            // 
            // colDataSize
            // 
            this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
            this.colDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colDataSize, "colDataSize");
            this.colDataSize.FieldName = "DataSize";
            this.colDataSize.Name = "colDataSize";
            // 
            // colMsgCount
            // 
            this.colMsgCount.AppearanceCell.Options.UseTextOptions = true;
            this.colMsgCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMsgCount, "colMsgCount");
            this.colMsgCount.FieldName = "NrMessages";
            this.colMsgCount.Name = "colMsgCount";
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActCycleTime";
            this.colAct.Name = "colAct";
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgCycleTime";
            this.colAvg.Name = "colAvg";
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinCycleTime";
            this.colMin.Name = "colMin";
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxCycleTime";
            this.colMax.Name = "colMax";
            // 
            // colActDur
            // 
            resources.ApplyResources(this.colActDur, "colActDur");
            this.colActDur.Name = "colActDur";
            // 
            // colAvgDur
            // 
            resources.ApplyResources(this.colAvgDur, "colAvgDur");
            this.colAvgDur.Name = "colAvgDur";
            // 
            // colMinDur
            // 
            resources.ApplyResources(this.colMinDur, "colMinDur");
            this.colMinDur.Name = "colMinDur";
            // 
            // colMaxDur
            // 
            resources.ApplyResources(this.colMaxDur, "colMaxDur");
            this.colMaxDur.Name = "colMaxDur";
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.DoCheckCounters);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colName);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            // 
            // bandEndpoint
            // 
            resources.ApplyResources(this.bandEndpoint, "bandEndpoint");
            this.bandEndpoint.Columns.Add(this.colEndpoint);
            this.bandEndpoint.OptionsBand.AllowMove = false;
            this.bandEndpoint.VisibleIndex = 1;
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.colError);
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 2;
            // 
            // gridBand5
            // 
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.Columns.Add(this.colDataSize);
            this.gridBand5.OptionsBand.AllowMove = false;
            this.gridBand5.VisibleIndex = 3;
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.colMsgCount);
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 4;
            // 
            // gbRespTimeHeader
            // 
            resources.ApplyResources(this.gbRespTimeHeader, "gbRespTimeHeader");
            this.gbRespTimeHeader.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand6,
            this.gridBand7,
            this.gridBand8,
            this.gridBand9});
            this.gbRespTimeHeader.OptionsBand.AllowMove = false;
            this.gbRespTimeHeader.VisibleIndex = 5;
            // 
            // gridBand6
            // 
            resources.ApplyResources(this.gridBand6, "gridBand6");
            this.gridBand6.Columns.Add(this.colAct);
            this.gridBand6.OptionsBand.AllowMove = false;
            this.gridBand6.VisibleIndex = 0;
            // 
            // gridBand7
            // 
            resources.ApplyResources(this.gridBand7, "gridBand7");
            this.gridBand7.Columns.Add(this.colAvg);
            this.gridBand7.OptionsBand.AllowMove = false;
            this.gridBand7.VisibleIndex = 1;
            // 
            // gridBand8
            // 
            resources.ApplyResources(this.gridBand8, "gridBand8");
            this.gridBand8.Columns.Add(this.colMin);
            this.gridBand8.OptionsBand.AllowMove = false;
            this.gridBand8.VisibleIndex = 2;
            // 
            // gridBand9
            // 
            resources.ApplyResources(this.gridBand9, "gridBand9");
            this.gridBand9.Columns.Add(this.colMax);
            this.gridBand9.OptionsBand.AllowMove = false;
            this.gridBand9.VisibleIndex = 3;
            // 
            // gbSendDurationHeader
            // 
            resources.ApplyResources(this.gbSendDurationHeader, "gbSendDurationHeader");
            this.gbSendDurationHeader.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand4,
            this.gridBand10,
            this.gridBand11,
            this.gridBand12});
            this.gbSendDurationHeader.OptionsBand.AllowMove = false;
            this.gbSendDurationHeader.VisibleIndex = 6;
            // 
            // gridBand4
            // 
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.Columns.Add(this.colActDur);
            this.gridBand4.OptionsBand.AllowMove = false;
            this.gridBand4.VisibleIndex = 0;
            // 
            // gridBand10
            // 
            resources.ApplyResources(this.gridBand10, "gridBand10");
            this.gridBand10.Columns.Add(this.colAvgDur);
            this.gridBand10.OptionsBand.AllowMove = false;
            this.gridBand10.VisibleIndex = 1;
            // 
            // gridBand11
            // 
            resources.ApplyResources(this.gridBand11, "gridBand11");
            this.gridBand11.Columns.Add(this.colMinDur);
            this.gridBand11.OptionsBand.AllowMove = false;
            this.gridBand11.VisibleIndex = 2;
            // 
            // gridBand12
            // 
            resources.ApplyResources(this.gridBand12, "gridBand12");
            this.gridBand12.Columns.Add(this.colMaxDur);
            this.gridBand12.OptionsBand.AllowMove = false;
            this.gridBand12.VisibleIndex = 3;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.ckConnectionPerMod);
            this.Controls.Add(this.ckIgnore);
            this.Controls.Add(this.ckClearOnStop);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.spTimeout);
            this.Controls.Add(this.ckTimeout);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Name = "OPCInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Needs both a loaded configuration (CreateInterface) and a provider; otherwise no request
        /// is registered.
        /// </summary>
        public void OnEnable(IDiagnoseProvider provider)
        {
            if (m_configuration == null || provider == null)
                return;

            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[] { new DiagnoseRequest() };
                requests[0].RequestType = DiagnoseRequestType.OPCStats;
                requests[0].Id = 10;
                // Offset picks the interface, 1 for output and 0 for input, matching InterfaceNr
                // in DoCheckCounters.
                requests[0].Offset = m_bOutput ? 1 : 0;
                // The returned id is kept so UpdateRequest can recognise replies to this request
                // among others.
                m_requestId = provider.SetRequests(requests, 250);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// data[0] must be a List&lt;COpcClientConnDiag&gt;; any other type leaves the rows
        /// unchanged.
        /// </summary>
        public void UpdateRequest(string diagName, int requestId, object[] data)
        {
            if (m_requestId != requestId)
                return;

            List<COpcClientConnDiag> connections = data[0] as List<COpcClientConnDiag>;
            if (connections == null)
                return;

            // With 3 connections, rows 0..2 take their data and rows 3..239 get UpdateInfo(null).
            for (int i = 0; i < m_connectionInfos.Length; i++)
			{
			    if (i < connections.Count)
                    m_connectionInfos[i].UpdateInfo(connections[i]);
                else
                    m_connectionInfos[i].UpdateInfo(null);
			}
            // The grid reads the array again only when it repaints, so an invalidate is needed to
            // show the new values.
            bandedGridView1.Invalidate();
        }

        /// <summary>
        /// Click handler of btResetCounters. It does nothing when the engine does not implement
        /// IDiagnoseProvider3.
        /// </summary>
        private void DoCheckCounters(object sender, EventArgs e)
        {
            IDiagnoseProvider3 provider = ApplicationEngine.ApListener.Engine3(false) as IDiagnoseProvider3;
            if (provider == null)
                return;

            try
            {
                PhysId physId = new PhysId();
                physId.InterfaceType = PcInterfaceType.Opc;
                physId.InterfaceNr = m_bOutput ? 1 : 0;
                provider.DoCommandEx(DiagCommandType.ResetInterfaceCounters, physId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the widest indicator label and widens the indicator column to fit it; the column
        /// never shrinks. It searches from the end for the last redundant row: if row 7 is
        /// redundant, the text is "6+7"; with none, it is "239".
        /// </summary>
        void spTimeout_ValueChanged()
        {
            string txt = (m_connectionInfos.Length - 1).ToString();

            for (int i = m_connectionInfos.Length - 1; i >= 0; i--)
            {
                if (m_connectionInfos[i].IsRedundant)
                {
                    txt = (i - 1).ToString() + "+" + i.ToString();
                    break;
                }
            }

            using (Graphics g = gridControl1.CreateGraphics())
            {

                AppearanceObject ao = bandedGridView1.Appearance.Row;

                SizeF sz = g.MeasureString(txt, ao.Font);

                int width = (int)Math.Ceiling(sz.Width);
                if (width > bandedGridView1.IndicatorWidth)
                    bandedGridView1.IndicatorWidth = width;
            }
        }

        /// <summary>
        /// Replaces the default indicator with the row number. Two redundant rows that share an Id
        /// get one double-height indicator labelled "n+n+1".
        /// </summary>
        private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            // Negative handles are not data rows and keep the default drawing.
            if (e.RowHandle < 0 || gv == null)
                return;

            OpcClientConnectionInfo row = gv.GetRow(e.RowHandle) as OpcClientConnectionInfo;
            if (row == null)
                return;

            if (m_sfCenterMiddle == null)
            {
                m_sfCenterMiddle = new StringFormat();
                m_sfCenterMiddle.Alignment = StringAlignment.Far;
                m_sfCenterMiddle.LineAlignment = StringAlignment.Center;
            }

            if (row.IsRedundant)
            {
                // A redundant row is the primary of its pair when the next row has the same Id.
                // Example: rows 4 and 5 share an Id, so row 4 is the primary and row 5 the
                // secondary.
                bool primary = (e.RowHandle + 1 < m_connectionInfos.Length) && (m_connectionInfos[e.RowHandle+1].Id == row.Id);

                Rectangle r;
                if (primary)
                {
                    // The primary's rectangle starts at its own top and spans two rows.
                    r = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height * 2);
                }
                else
                {
                    // The secondary's rectangle starts one row higher, so both rows of the pair
                    // compute the same two-row rectangle.
                    r = new Rectangle(e.Bounds.Left, e.Bounds.Top - e.Bounds.Height, e.Bounds.Width, e.Bounds.Height * 2);
                }

                //first gray out the secondary, so the primary is rendered over it
                Rectangle r2 = e.Info.Bounds;
                // Paints the indicator background over the full pair rectangle with no text or
                // glyph, then restores the original bounds. This happens before clipping, so the
                // secondary's background extends into the row above.
                e.Info.Bounds = r;
                e.Info.DisplayText = null;
                e.Info.ImageIndex = -1;    // using this to disable drawing glyph, which isn't smart.
                e.Painter.DrawObject(e.Info);
                e.Info.Bounds = r2;

                // now clip it, so the following does not overlap to the row below. yes, really ugly.
                e.Graphics.SetClip(e.Bounds);

                // Applies the same 4 px right margin as single rows.
                r.Width -= 4; //margin

                // Both rows of the pair produce the same label, for example "4+5". Each is clipped
                // to its own half, so together they show one centered label.
                int first = primary ? e.RowHandle : e.RowHandle - 1;
                string txt = first.ToString() + "+" + (first + 1).ToString();

                e.Appearance.DrawString(e.Cache, txt, r, m_sfCenterMiddle);

                //see if we need to invalidate other row's header since we have overlapped it
                if (!primary && (gv.IsRowVisible(e.RowHandle - 1) != RowVisibleState.Visible))
                    gv.InvalidateColumnHeader(null);
            }
            else
            {
                e.Info.DisplayText = null;
                e.Info.ImageIndex = -1;
                // Single rows draw their own background with no glyph, then their handle number
                // shifted 2 px down with a 4 px right margin.
                e.Painter.DrawObject(e.Info);

                Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2,
                    e.Bounds.Width - 4, e.Bounds.Height);

                e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(),
                                        r, m_sfCenterMiddle);
            }

            // Prevents the grid from drawing its default indicator over this one.
            e.Handled = true;
        }

        private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var gv = sender as GridView;
            if (gv == null)
                return;

            var row = gv.GetRow(e.RowHandle) as OpcClientConnectionInfo;
            if (row == null)
                return;

            // Grey: not configured. Red: configured but not connected. Orange: connected but not
            // active. Pale green: connected and active.
            e.Appearance.BackColor = row.Configured ? (row.Connected ? (row.IsActive ? Color.PaleGreen : Color.Orange) : Color.Red) : Color.Gainsboro;

            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            if (row.Configured)
            {
                if (e.Column == colName)
                {
					// Only the name is left-aligned; every other cell stays centered.
					e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    e.DisplayText = row.Name;
                }
                else if (e.Column == colEndpoint)
                {
                    // The endpoint cell shows ServerName rather than the column's bound EndPoint
                    // field.
                    e.DisplayText = row.ServerName;
                }
                else if (e.Column == colError)
                {
                    e.DisplayText = row.NrErrors.ToString();
                }
                else if (e.Column == colDataSize)
                {
                    e.DisplayText = row.DataSize;
                }
                else if (e.Column == colMsgCount)
                {
                    e.DisplayText = row.NrMessages.ToString();
                }
                else if (e.Column == colAct)
                {
                    // Times use one decimal in the current culture: 12.345 becomes "12.3 ms".
                    e.DisplayText = row.ActCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == colAvg)
                {
                    e.DisplayText = row.AvgCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == colMin)
                {
                    e.DisplayText = row.MinCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == colMax)
                {
                    e.DisplayText = row.MaxCycleTime.ToString("f1") + " ms";
                }
                else if (e.Column == colActDur)
                {
                    e.DisplayText = row.ActDuration.ToString("f1") + " ms";
                }
                else if (e.Column == colAvgDur)
                {
                    e.DisplayText = row.AvgDuration.ToString("f1") + " ms";
                }
                else if (e.Column == colMinDur)
                {
                    e.DisplayText = row.MinDuration.ToString("f1") + " ms";
                }
                else if (e.Column == colMaxDur)
                {
                    e.DisplayText = row.MaxDuration.ToString("f1") + " ms";
                }

            }
            else
            {
                // Every cell of an unconfigured row shows "?" on grey.
                e.DisplayText = "?";
            }
        }

        /// <summary>
        /// Requires CreateInterface to have set m_configuration. The timeout's sign stores whether
        /// it is enabled: 30 with the box checked is stored as 30, unchecked as -30.
        /// </summary>
        public void UpdateRdData()
        {
            m_configuration.m_allowInaccessible = this.ckAllowInaccessible.Checked;

            if (ckTimeout.Checked)
                m_configuration.Timeout = Convert.ToInt32(this.spTimeout.Value);
            else
                m_configuration.Timeout = - Convert.ToInt32(this.spTimeout.Value);
 
            m_configuration.ClearDataWhenStop = this.ckClearOnStop.Checked;
            m_configuration.IgnoreWhenStop = this.ckIgnore.Checked;
            m_configuration.CreateConnPerModule = this.ckConnectionPerMod.Checked;
           
        }

        public void CreateInterface(object rdData, object unused)
        {
            m_configuration = rdData as OpcClientConfiguration;

            this.ckAllowInaccessible.Checked = m_configuration.m_allowInaccessible;
            
            //timeout
            m_bDoNotChange = true;
            // Decodes the signed timeout: -30 unchecks the box and shows 30. 0 unchecks it and is
            // raised to the spinner minimum of 10.
            this.ckTimeout.Checked = m_configuration.Timeout > 0;
            this.spTimeout.Value = Math.Max(spTimeout.Minimum, Math.Abs(m_configuration.Timeout));
            m_bDoNotChange = false;

            this.ckClearOnStop.Checked = m_configuration.ClearDataWhenStop;
            this.ckIgnore.Checked = m_configuration.IgnoreWhenStop;
            this.ckConnectionPerMod.Checked = m_configuration.CreateConnPerModule;

            // The per-module connection option is shown only if Shift is held when the interface
            // is created.
            this.ckConnectionPerMod.Visible = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

            // The layout key is per unit and direction; for example, unit 3 input gives
            // "3_I_Connections".
            string memento = m_configuration.m_unitId.ToString() + "_" + (m_bOutput ? "O" : "I") + "_Connections";
            // A persister bound to another key is stopped and replaced. One with the same key just
            // restores the saved layout.
            if (m_columnLayout != null && m_columnLayout.Memento != memento)
            {
                m_columnLayout.Stop();
                m_columnLayout = null;
            }

            if (m_columnLayout == null)
            {
                m_columnLayout = new GridColumnLayoutPersister(bandedGridView1, memento, 1);
            }
            else
            {
                m_columnLayout.Restore();
            }
        }

        /// <summary>
        /// Any user change to the timeout value turns the timeout on. Programmatic loads set
        /// m_bDoNotChange to skip this.
        /// </summary>
        private void spTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (m_bDoNotChange)
                return;

            this.ckTimeout.Checked = true;
        }
    }
}
