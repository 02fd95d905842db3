/*
 * Shows live IEC 61850 connection diagnostics in a banded grid, grouped by source, and edits three
 * flags of the I/O configuration. IoConfigSet must run first: it stores the configuration, which
 * CopyToIoConfig writes the checkbox states back into and which OnOpen requires before it
 * registers a single connections request with the diagnose provider. Each OnGetResponse call that
 * carries the stored listener id either rebuilds or updates in place the Iec61850ConnectionInfo
 * array bound to the grid. The custom-draw, tooltip and double-click handlers all read that array
 * through the grid's row handles to colour rows, label indicators and group headers, and select
 * the matching module in the main dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager.IEC61850;
using qualelia.IO;
using qualelia.IoConfiguration;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Helpers;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Client.IoManager.IEC61850
{
    using IoConfig = global::iocagx; // the document type; the DGM200E page imports a namespace qualelia.IoConfig
    internal partial class Iec61850InterfaceControl : UserControl, IIec61850Interface, IDiagnoseListener
    {
        #region Fields
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.CheckBox ckClear;
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleSymbols;
        protected DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.Button btOpenLog;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView gridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMsgCounter;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUpdate;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSize;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set by IoConfigSet and null until then; OnOpen checks for null, while CopyToIoConfig and
        /// the double-click handler assume it is already set.
        /// </summary>
        private IoConfig m_Config;
        /// <summary>
        /// Id returned by SetRequests in OnOpen; OnGetResponse drops every response whose listener
        /// id differs from it.
        /// </summary>
        private int m_ListenerId;
        /// <summary>
        /// Array bound to the grid. It is replaced when the connection count changes and otherwise
        /// updated element by element, so the grid rows keep their identity between polls.
        /// </summary>
        private Iec61850ConnectionInfo[] m_IEC61850Connections;
        /// <summary>
        /// Both string formats are created on the first indicator paint that needs them and are
        /// then reused for every later paint.
        /// </summary>
        private StringFormat m_formatRightRowIndicator;
        private StringFormat m_formatCenteredString;
        /// <summary>
        /// Tooltip cache: m_nToolTipRowHandle is -1 until the mouse first enters a row, and the
        /// tooltip is rebuilt only when the row handle under the mouse changes.
        /// </summary>
        private ToolTipControlInfo m_superToolTipInfo;
        private int m_nToolTipRowHandle = -1;
        #endregion

        #region Constructor
        public Iec61850InterfaceControl()
        {
            InitializeComponent();
            m_IEC61850Connections = new Iec61850ConnectionInfo[0];
            // Binding an empty array means the grid has a valid source before the first response
            // arrives. The loop below turns the literal backslash-r-backslash-n text in the band
            // captions into real line breaks, giving multi-line band headers.
            gridControl1.DataSource = m_IEC61850Connections;

            // HACKMODE: workaround for problem in DevExpress GridView
            foreach (GridBand band in gridView1.Bands)
                    band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip controller created in InitializeComponent.
            if (disposing && (components != null))
            {

                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Iec61850InterfaceControl));
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btResetCounters = new System.Windows.Forms.Button();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessibleSymbols = new System.Windows.Forms.CheckBox();
            this.btOpenLog = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMsgCounter = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colUpdate = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSource = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTipController
            // 
            this.toolTipController.InitialDelay = 1;
            this.toolTipController.ReshowDelay = 1;
            this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.toolTipController.SetSuperTip(this.btResetCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetCounters.SuperTip"))));
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // ckClear
            // 
            resources.ApplyResources(this.ckClear, "ckClear");
            this.ckClear.Name = "ckClear";
            this.toolTipController.SetSuperTip(this.ckClear, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckClear.SuperTip"))));
            this.ckClear.UseVisualStyleBackColor = true;
            // 
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            this.toolTipController.SetSuperTip(this.ckAllowInaccessible, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessible.SuperTip"))));
            // 
            // ckAllowInaccessibleSymbols
            // 
            resources.ApplyResources(this.ckAllowInaccessibleSymbols, "ckAllowInaccessibleSymbols");
            this.ckAllowInaccessibleSymbols.Name = "ckAllowInaccessibleSymbols";
            this.toolTipController.SetSuperTip(this.ckAllowInaccessibleSymbols, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessibleSymbols.SuperTip"))));
            // 
            // btOpenLog
            // 
            resources.ApplyResources(this.btOpenLog, "btOpenLog");
            this.btOpenLog.Name = "btOpenLog";
            this.toolTipController.SetSuperTip(this.btOpenLog, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btOpenLog.SuperTip"))));
            this.btOpenLog.Click += new System.EventHandler(this.OpenLogButtonClick);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            // 
            // gridControl1.EmbeddedNavigator
            // 
            this.gridControl1.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.EmbeddedNavigatorName;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ToolTipController = this.toolTipController;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2,
            this.gridBand3,
            this.gridBand4,
            this.gridBand5});
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colUpdate,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax,
            this.colSize,
            this.colMsgCounter,
            this.colSource});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.GroupCount = 1;
            this.gridView1.IndicatorWidth = 28;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ColumnAutoWidth = true;
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSource, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView1_CustomDrawGroupRow);
            this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colName);
            this.gridBand1.OptionsBand.AllowMove = false;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.colMsgCounter);
            this.gridBand2.OptionsBand.AllowMove = false;
            // 
            // colMsgCounter
            // 
            resources.ApplyResources(this.colMsgCounter, "colMsgCounter");
            this.colMsgCounter.FieldName = "MsgCounter";
            this.colMsgCounter.Name = "colMsgCounter";
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.colUpdate);
            this.gridBand3.OptionsBand.AllowMove = false;
            // 
            // colUpdate
            // 
            resources.ApplyResources(this.colUpdate, "colUpdate");
            this.colUpdate.FieldName = "ActUpdateTime";
            this.colUpdate.Name = "colUpdate";
            // 
            // gridBand4
            // 
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand6,
            this.gridBand7,
            this.gridBand8,
            this.gridBand9});
            this.gridBand4.OptionsBand.AllowMove = false;
            // 
            // gridBand6
            // 
            resources.ApplyResources(this.gridBand6, "gridBand6");
            this.gridBand6.Columns.Add(this.colAct);
            this.gridBand6.OptionsBand.AllowMove = false;
            // 
            // colAct
            // 
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActRespTime";
            this.colAct.Name = "colAct";
            // 
            // gridBand7
            // 
            resources.ApplyResources(this.gridBand7, "gridBand7");
            this.gridBand7.Columns.Add(this.colAvg);
            this.gridBand7.OptionsBand.AllowMove = false;
            // 
            // colAvg
            // 
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgRespTime";
            this.colAvg.Name = "colAvg";
            // 
            // gridBand8
            // 
            resources.ApplyResources(this.gridBand8, "gridBand8");
            this.gridBand8.Columns.Add(this.colMin);
            this.gridBand8.OptionsBand.AllowMove = false;
            // 
            // colMin
            // 
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinRespTime";
            this.colMin.Name = "colMin";
            // 
            // gridBand9
            // 
            resources.ApplyResources(this.gridBand9, "gridBand9");
            this.gridBand9.Columns.Add(this.colMax);
            this.gridBand9.OptionsBand.AllowMove = false;
            // 
            // colMax
            // 
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxRespTime";
            this.colMax.Name = "colMax";
            // 
            // gridBand5
            // 
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.Columns.Add(this.colSize);
            this.gridBand5.OptionsBand.AllowMove = false;
            // 
            // colSize
            // 
            resources.ApplyResources(this.colSize, "colSize");
            this.colSize.FieldName = "DataSize";
            this.colSize.Name = "colSize";
            // 
            // colSource
            // 
            resources.ApplyResources(this.colSource, "colSource");
            this.colSource.FieldName = "Source";
            this.colSource.Name = "colSource";
            this.colSource.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // Iec61850InterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.btOpenLog);
            this.Controls.Add(this.ckAllowInaccessibleSymbols);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckClear);
            this.Controls.Add(this.btResetCounters);
            this.Name = "Iec61850InterfaceControl";
            this.toolTipController.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Private control methods

        // copy data from control to IoConfig
        public void CopyToIoConfig()
        {
            // Writes the three checkbox states into the configuration that IoConfigSet stored.
            m_Config.ClearCountersOnLoaded = ckClear.Checked;
            m_Config.AllowInaccessibleArrays = ckAllowInaccessible.Checked;
            m_Config.AllowInaccessibleSymbols = ckAllowInaccessibleSymbols.Checked;
        }

        #endregion

        #region IIec61850Interface members
        public void IoConfigSet(object ioconfig, object source)
        {
            // The three reads below need ioconfig to be of the document type; the checkboxes then
            // reflect the stored flags until CopyToIoConfig writes them back.
            m_Config = ioconfig as IoConfig;
            ckClear.Checked = m_Config.ClearCountersOnLoaded;
            ckAllowInaccessible.Checked = m_Config.AllowInaccessibleArrays;
            ckAllowInaccessibleSymbols.Checked = m_Config.AllowInaccessibleSymbols;
        }

        public void OnOpen(IDiagnoseProvider provider)
        {
            // Without a configuration or provider, no request is registered and m_ListenerId keeps
            // its previous value.
            if (m_Config == null || provider == null)
                return;

            try
            {
                // Requests only the connection list. The id SetRequests returns is what later
                // responses are matched against, and an exception leaves the previous id in place.
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.R_Iec61850Connections;
                
                m_ListenerId = provider.SetRequests(requests, 250);
            }
            catch (Exception)
            { }
        }

        public void OnGetResponse(string Name, int ListenerID, object[] responses)
        {
            if (this.m_ListenerId != ListenerID)
                return;

            // Only the first response element is read. Any other type there ends the call without
            // the repaint at the bottom.
            List<CIec61850ConnDiag> diagValues = responses[0] as List<CIec61850ConnDiag>;
            if (diagValues == null)
                return;

            // A change in count rebuilds the array; an equal count updates by index, which relies
            // on the provider listing the connections in the same order each time. For example,
            // going from 3 to 4 connections builds 4 new objects, while 4 then 4 calls UpdateInfo
            // on each existing one.
            if (m_IEC61850Connections.Length != diagValues.Count)
            {
                // Each entry is built from the diagnostic value at the same index, and the grid is
                // rebound to the new array.
                m_IEC61850Connections = new Iec61850ConnectionInfo[diagValues.Count];
                for (int i = 0; i < m_IEC61850Connections.Length; ++i)
                    m_IEC61850Connections[i] = new Iec61850ConnectionInfo(diagValues[i]);

                gridControl1.DataSource = m_IEC61850Connections;
                gridView1.LayoutChanged();  // must do explicitly, because we init the source array in this routine
                // Rebinding regroups the rows by source, so every group is expanded again so that
                // all connections stay visible.
                gridView1.ExpandAllGroups();                
            }
            else
            {
                // The non-short-circuiting |= makes sure every element is updated, even after an
                // earlier one has already reported a change.
                bool bRefresh = false;
                for (int i = 0; i < m_IEC61850Connections.Length; ++i)
                   bRefresh |= m_IEC61850Connections[i].UpdateInfo(diagValues[i]);

                if (bRefresh)
                {
                    // The data source is refreshed only when at least one UpdateInfo reported a
                    // change, which avoids regrouping on unchanged polls.
                    gridControl1.RefreshDataSource();
                    gridView1.LayoutChanged();  // must do explicitly, because we init the source array in this routine
                    gridView1.ExpandAllGroups();
                }
            }

            gridView1.Invalidate();  // always repaint (for activity indicator)
        }


        #endregion

        #region GUI events
        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Tooltips are supplied only for the grid; other controls keep their resource-defined
            // super tips.
            if (e.SelectedControl != gridControl1)
                return;

            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;

            GridHitInfo gridInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (gridInfo.InRow)
            {
                // When the mouse stays on the same row, the cached tooltip object is returned
                // without calling Translate again.
                if (m_nToolTipRowHandle != gridInfo.RowHandle)
                {
                    // cache for quicker response
                    m_nToolTipRowHandle = gridInfo.RowHandle;

                    Iec61850ConnectionInfo row = view.GetRow(m_nToolTipRowHandle) as Iec61850ConnectionInfo;
                    if (row != null)
                    {
                        // The first line comes from the DataSet and ControlBlock values. An
                        // overloaded connection adds a second line that shows its UpdateTime.
                        String toolTip = MultiLanguage.Translate("Iec61850ConnTooltip", row.DataSet, row.ControlBlock); 
                        if (row.IsOverload)
                            toolTip += "\r\n" + MultiLanguage.Translate("Iec61850OverloadDetected", row.UpdateTime);

                        // The tooltip object id combines the hit-test kind with the row handle, so
                        // the controller treats each row as a separate tooltip target.
                        m_superToolTipInfo = new ToolTipControlInfo(gridInfo.HitTest.ToString() + gridInfo.RowHandle.ToString(), toolTip);
                    }
                    else 
                        m_superToolTipInfo = null;
                }

                // Cache superTip for speed
                if (m_superToolTipInfo != null)
                    e.Info = m_superToolTipInfo;
            }
        }

        /// <summary>
        /// Nothing happens if the main dialog's provider does not implement IDiagnoseProvider2.
        /// Exceptions from DoCommand are swallowed, and the grid shows the cleared counters only
        /// once the next response arrives.
        /// </summary>
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // send clear diagnostic request
            IDiagnoseProvider2 provider = IoManagerMain.m_MainDlg.GetDiagnoseProviders(false) as IDiagnoseProvider2;
            if (provider == null)
                return;

            try
            {
                provider.DoCommand(DiagCommandType.DC_ClearIec61850Connections, null);
            }
            catch(Exception)
            { }
        }

        private void OpenLogButtonClick(object sender, EventArgs e)
        {
            // Passes a directory containing a %serverpath% placeholder and the log file name to
            // the main dialog.
            IoManagerMain.m_MainDlg.OpenFile("%serverpath%Log", "Iec61850Log.txt");
        }

        // custom draw row indicator to make it more user-friendly
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // An invalid row handle is skipped and left to the grid's default drawing.
            if ((e.RowHandle == GridControl.InvalidRowHandle) || view == null)
                return;
            // Clearing the default text and image before drawing the background leaves the
            // indicator cell empty, so only the custom text below appears in it.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Group row handles are negative, starting at -1, so Math.Abs(handle + 1) numbers the
            // groups from zero: -1 gives 0 and -3 gives 2.
            if (view.IsGroupRow(e.RowHandle))
            {
                if (m_formatRightRowIndicator == null)
                {
                    m_formatRightRowIndicator = new StringFormat();
                    m_formatRightRowIndicator.Alignment = StringAlignment.Far;
                }

                // The rectangle is moved down by 2 pixels and made 4 pixels narrower, so the
                // right-aligned number keeps clear of the cell edges.
                Rectangle rect = new Rectangle(e.Bounds.Left,
                                               e.Bounds.Top + 2,
                                               e.Bounds.Width - 4,
                                               e.Bounds.Height);

                String rowHandle = Math.Abs(e.RowHandle + 1).ToString();
                e.Appearance.DrawString(e.Cache, rowHandle, rect, m_formatRightRowIndicator);
            }
            else
            {
                Iec61850ConnectionInfo connection = view.GetRow(e.RowHandle) as Iec61850ConnectionInfo;
                if (connection != null)
                {
                    // GO takes precedence: a connection flagged as both Goose and SV is labelled
                    // GO, and one flagged as neither is labelled MMS.
                    String modtypetext = connection.IsGoose ? "GO" : (connection.IsSV ? "SV" : "MMS");

                    if (m_formatCenteredString == null)
                    {
                        m_formatCenteredString = new StringFormat();
                        m_formatCenteredString.Alignment = StringAlignment.Center;
                        m_formatCenteredString.LineAlignment = StringAlignment.Center;
                    }                    
                    e.Appearance.DrawString(e.Cache, modtypetext, e.Bounds, m_formatCenteredString);
                }
            }

            // Marking the event handled stops the grid from painting its default indicator over
            // the custom drawing.
            e.Handled = true;
        }

        private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // The view is grouped and sorted on colSource. Other columns, colName included, fall
            // through without setting Handled.
            if (e.Column == colSource)
            {
                String s1 = e.Value1 as String;
                String s2 = e.Value2 as String;

                // Equal sources compare as 0, which keeps their rows in one group. Different
                // sources are ordered by list position, not alphabetically: a source B at index 0
                // sorts before a source A at index 1.
                if (String.Compare(s1, s2) == 0)
                {
                    e.Result = 0;
                }
                else
                {
                    if (e.ListSourceRowIndex1 > e.ListSourceRowIndex2)
                        e.Result = 1;
                    else
                        e.Result = -1;
                }

                e.Handled = true;
            }
        }

        // custom draw row styles
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // trigger source drawing only for data rows
            GridView view = sender as GridView;
            if (view == null)
                return;

            Iec61850ConnectionInfo connection = view.GetRow(e.RowHandle) as Iec61850ConnectionInfo;
            if (connection == null)
                return;

            // Every cell of the row gets the state colour: red when disconnected, orange when
            // connected but overloaded, and pale green otherwise.
            e.Appearance.BackColor = connection.Connected ? (connection.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red;
            // Cells are centred by default; only the name column below is switched back to near
            // alignment.
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            // column-specific text
            if (e.Column == colName)
            {
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                e.DisplayText = connection.Name;
            }
            else if (e.Column == colMsgCounter)
            {
                e.DisplayText = connection.MsgCounter.ToString();
            }
            else if (e.Column == colUpdate)
            {
                e.DisplayText = connection.ActUpdateTime;
            }
            else if (e.Column == colAct)
            {
                e.DisplayText = connection.ActRespTime;
            }
            else if (e.Column == colAvg)
            {
                e.DisplayText = connection.AvgRespTime;
            }
            else if (e.Column == colMin)
            {
                e.DisplayText = connection.MinRespTime;
            }
            else if (e.Column == colMax)
            {
                e.DisplayText = connection.MaxRespTime;
            }
            else if (e.Column == colSize)
            {
                // Columns that are not listed, such as colSource, keep the grid's own display
                // text.
                e.DisplayText = connection.DataSize.ToString();
            }
        }

        private void gridView1_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            GridGroupRowInfo gr = e.Info as GridGroupRowInfo;
            if (gr != null)
            {
                Iec61850ConnectionInfo connection = gridView1.GetRow(e.RowHandle) as Iec61850ConnectionInfo;
                if (connection != null)
                {
                    // The header shows the source and, after a tab, the translated error text
                    // built from the connection's Errors value.
                    gr.GroupText = connection.Source + "\t" + MultiLanguage.Translate("Iec61850ConnErrors", connection.Errors);
                }
                else
                {
                    // Without a connection row, the header falls back to the grouped value as
                    // text.
                    gr.GroupText = gr.EditValue.ToString();
                }
            }
        }
        #endregion

        #region DoubleClick

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no position, so the current cursor position is converted into
            // grid client coordinates.
            Point pt = gridControl1.PointToClient(Cursor.Position);
            GridHitInfo info = gridView1.CalcHitInfo(pt);

            if (!info.IsValid || !info.InRow)
                return;

            Iec61850ConnectionInfo connection = gridView1.GetRow(info.RowHandle) as Iec61850ConnectionInfo;
            if (connection == null)
                return;

            // extract module type and module id
            String conn = connection.Name;
            // The name must end in "(id)" followed by one closing character. For "Feeder(12)", the
            // length is 10 and the '(' is at index 6, so Substring(7, 2) gives "12". A name
            // without '(' or with fewer than two characters after it returns.
            int index = conn.LastIndexOf('(');
            if (index < 0 || index > conn.Length - 3)
                return;

            int modtypeid = -1;
            if (!Int32.TryParse(conn.Substring(index + 1, conn.Length - index - 2), out modtypeid))
                return;

            // The configuration must be a GuiIoConfig at run time. Nothing is selected unless the
            // module exists and its ModType matches the connection's.
            IoModule module = ((GuiIoConfig)m_Config).Modules.FindModuleById(modtypeid);
            if (module == null || module.ModType != connection.ModType)
                return;

            // if connection marked as group, look for group in module instead
            if (gridView1.IsGroupRow(info.RowHandle))
            {
                // On a group row, the module's group is selected when the module is a
                // GroupedIoModule; otherwise the module itself is selected.
                GroupedIoModule group = module as GroupedIoModule;
                if (group != null)
                    module = group.Group;
            }

            // Selection is handed to the main dialog, which shows the module in its own view.
            IoManagerMain.m_MainDlg.SelectModule(module);
        }
        #endregion
    }
}
