/*
 * Shows per-module SQL statistics in a banded, read-only grid. When a provider is handed over, the
 * control registers one SqlStatistics request with a 1000 ms interval and keeps the returned key.
 * Each result that carries that key is merged in place into the Diagnose list, which stays bound
 * as the grid's data source. The grid is then either re-read or only re-laid out. Cells are
 * coloured by connection state, and rows are grouped by connection name but ordered by connection
 * index. Two buttons open the server's SQL log file and ask the server to reset the SQL counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.IoManager.SqlDatabase;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.SqlDatabase;
using System.Diagnostics;
using qualelia.Processing;

namespace qualelia.Client.IoManager
{
    public class SqlDiagnoseControl : UserControl, IDiagnoseClient
    {
        /// <summary>
        /// SetDiagnoseProvider does nothing while this is null, so it has to be assigned before the
        /// provider is handed over.
        /// </summary>
        internal MainForm mainForm;

        // Identification key of our diagnosecommand. It is the result of IDiagnoseProvider.SetRequests
        // and needed to identify Update-diagnose-parameters
        private int _requestKey;

        // List of our internal data model.
        // We currently do not use MVVM, because we only need this representation once an we don't want to re-initialize
        // expensive bindings everytime our list gets updated.
        private List<SqlModuleDiagVM> Diagnose;

        private IContainer components;
        private Panel panel1;
        private Button btResetCounters;
        private Button btOpenLogFile;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private RepositoryItemTextEdit readonlyTextEdit;
        private AdvBandedGridView gridView;
        private GridBand bandModule;
        private BandedGridColumn colModule;
        private GridBand bandStatements;
        private GridBand bandStatSent;
        private BandedGridColumn colSendCount;
        private GridBand bandStatErrors;
        private BandedGridColumn colErrorCount;
        private GridBand bandRows;
        private GridBand bandRowsMax;
        private BandedGridColumn colMaxRows;
        private GridBand bandRowsLast;
        private BandedGridColumn colRowCount;
        private GridBand bandRespTime;
        private GridBand bandRespMin;
        private BandedGridColumn colExecMin;
        private GridBand bandRespMax;
        private BandedGridColumn colExecMax;
        private GridBand bandRespAvg;
        private BandedGridColumn colExecAvg;
        private GridBand bandRespLast;
        private BandedGridColumn colExecLast;
        private BandedGridColumn colDbConn;

        public SqlDiagnoseControl()
        {
            InitializeComponent();
            Diagnose = new List<SqlModuleDiagVM>();
            gridControl1.DataSource = Diagnose;
        }

        #region IDiagnoseClient

        // as soon as you handover a refernce of the diagnose provider you may invoke here any
        // request to this provider for updated data.
        public void SetDiagnoseProvider(IDiagnoseProvider diagnoseprovider)
        {
            if (mainForm == null || diagnoseprovider == null)
                return;
            // Any exception is swallowed, and _requestKey then keeps its previous value, so
            // incoming results are matched against that value.
            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest(DiagnoseRequestType.SqlStatistics);
                // Set Request with default interval of 1sec (1000 ms) to the provider
                _requestKey = diagnoseprovider.SetRequests(requests, 1000);
            }
            catch (Exception)
            {
            }
        }


        // This method is called from the MainForm with a fixed interval controled by the provider (see SetRequests above)
        // in case we have new data (here a list of qualelia.IoConfiguration.SqlDatabase.SqlModuleDiag).
        // results[0] is then expected to be that list.
        void IDiagnoseClient.OnDiagnoseResult(string key, int request, object[] results) => UpdateDiagnoseInfo(key, request, results);

        /// <summary>
        /// Merges by position instead of rebuilding the list, so the bound list instance never
        /// changes. For example, with 3 rows shown and 2 received, changed starts true because the
        /// counts differ, rows 0 and 1 are updated, and row 2 is removed.
        /// </summary>
        public void UpdateDiagnoseInfo(string key, int request, object[] results)
        {
            // Return in case it was for a different tab (set via SetRequests)
            if (_requestKey != request)
                return;

            // First result is our list of SqlModuleDiag
            var diag = results?[0] as List<SqlModuleDiag>;

            // Just update the data in our Diagnose list or add new items.
            bool changed = (diag?.Count ?? 0) != Diagnose.Count;
            // A null result array, or a first element that is not a List<SqlModuleDiag>, leaves
            // diag null and empties the grid. changed is true here only if rows were shown before.
            if (diag == null)
                Diagnose.Clear();
            else
            {
                // Matching is by index, so the provider's order decides which view model receives
                // which module's values.
                for (int i = 0; i < diag.Count; ++i)
                {
                    if (i >= Diagnose.Count)
                    {
                        Diagnose.Add(new SqlModuleDiagVM(diag[i]));
                    }
                    else
                    {
                        // Update reports whether any value differed, and that result feeds
                        // changed.
                        var update = Diagnose[i].Update(diag[i]);
                        Debug.WriteLineIf(update, $"Update Diag {diag[i].ConnectionIndex} {diag[i].ConnectionProperties?.DbConnectionName}");
                        changed |= update;
                    }
                }
                // Drops surplus rows from the end until the counts match.
                while (Diagnose.Count > diag.Count)
                {
                    Diagnose.RemoveAt(Diagnose.Count - 1);
                }
            }

            // Notify the Model that contents have changed
            if (changed)
            {
                // RefreshDataSource re-reads the list so added, removed or changed rows appear.
                // Otherwise LayoutChanged only redraws the existing rows.
                gridControl1.RefreshDataSource();
            }
            else
            {
                gridView.LayoutChanged();
            }
        }
        #endregion

        private void SqlOpenLogButton_Click(object sender, EventArgs e)
        {
            // Asks the client controller to show the log file from the server's log folder.
            ClientController.Instance.ShowServerFile("%serverpath%log", "sqlInterfaceLog.txt");
        }

        /// <summary>
        /// Returns silently if the server proxy is not an IDiagnoseProvider3, and ignores errors
        /// from the command. Reset counters show up only with the next periodic result.
        /// </summary>
        private void SqlResetButton_Click(object sender, EventArgs e)
        {
            // Everything happens internally, next update will be without counters. 
            if (!(ClientController.Instance.GetServerProxy(false) is IDiagnoseProvider3 idiagnoseprovider3))
                return;
            try
            {
                idiagnoseprovider3.DoCommand(DiagCommandType.ResetSqlDiag, null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Order decides the colour: a disconnected module is red even if its last statement also
        /// failed, orange marks a failed last statement on a live connection, and green marks
        /// everything else.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var item = gridView.GetRow(e.RowHandle) as SqlModuleDiagVM;
            if (item == null)
                return;
            if (!item.Connected)
                e.Appearance.BackColor = Color.Red;
            else if (!item.LastStatementOk)
                e.Appearance.BackColor = Color.Orange;
            else
                e.Appearance.BackColor = Color.PaleGreen;
        }

        /// <summary>
        /// colDbConn shows DbConnName but has a custom sort mode, so its groups follow
        /// ConnectionIndex rather than alphabetical name order. If either row is not a view model,
        /// the event is left unhandled and the grid's default comparison applies.
        /// </summary>
        private void gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column != colDbConn)
                return;
            var a = e.RowObject1 as SqlModuleDiagVM;
            var b = e.RowObject2 as SqlModuleDiagVM;
            if (a == null || b == null)
                return;
            e.Result = a.ConnectionIndex.CompareTo(b.ConnectionIndex);
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives a value column centred text, the shared read-only editor and its binding field. It
        /// also blocks focusing, grouping, moving, sorting and the customization form for that
        /// column.
        /// </summary>
        private static void SetupValueColumn(BandedGridColumn column, RepositoryItemTextEdit edit, string fieldName, string name)
        {
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            column.ColumnEdit = edit;
            column.FieldName = fieldName;
            column.Name = name;
            column.OptionsColumn.AllowFocus = false;
            column.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            column.OptionsColumn.AllowMove = false;
            column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            column.OptionsColumn.ShowInCustomizationForm = false;
        }

        /// <summary>
        /// Stops the user from moving, resizing or pressing a band header, and turns off
        /// hot-tracking.
        /// </summary>
        private static void LockBand(GridBand band)
        {
            band.OptionsBand.AllowHotTrack = false;
            band.OptionsBand.AllowMove = false;
            band.OptionsBand.AllowPress = false;
            band.OptionsBand.AllowSize = false;
        }

        /// <summary>
        /// GroupCount = 1 together with the ascending sort on colDbConn makes the connection name
        /// the single grouping level, and AutoExpandAllGroups keeps every group open. Column
        /// headers are hidden, so the band captions, loaded from resources, serve as headers. The
        /// grid is not editable, and column moving, filtering and sorting are switched off.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SqlDiagnoseControl));
            this.panel1 = new Panel();
            this.btResetCounters = new Button();
            this.btOpenLogFile = new Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView = new AdvBandedGridView();
            this.bandModule = new GridBand();
            this.colModule = new BandedGridColumn();
            this.readonlyTextEdit = new RepositoryItemTextEdit();
            this.bandStatements = new GridBand();
            this.bandStatSent = new GridBand();
            this.colSendCount = new BandedGridColumn();
            this.bandStatErrors = new GridBand();
            this.colErrorCount = new BandedGridColumn();
            this.bandRows = new GridBand();
            this.bandRowsMax = new GridBand();
            this.colMaxRows = new BandedGridColumn();
            this.bandRowsLast = new GridBand();
            this.colRowCount = new BandedGridColumn();
            this.bandRespTime = new GridBand();
            this.bandRespMin = new GridBand();
            this.colExecMin = new BandedGridColumn();
            this.bandRespMax = new GridBand();
            this.colExecMax = new BandedGridColumn();
            this.bandRespAvg = new GridBand();
            this.colExecAvg = new BandedGridColumn();
            this.bandRespLast = new GridBand();
            this.colExecLast = new BandedGridColumn();
            this.colDbConn = new BandedGridColumn();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.gridControl1).BeginInit();
            ((ISupportInitialize)this.gridView).BeginInit();
            ((ISupportInitialize)this.readonlyTextEdit).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btResetCounters);
            this.panel1.Controls.Add(this.btOpenLogFile);
            this.panel1.Name = "panel1";
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new EventHandler(this.SqlResetButton_Click);
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new EventHandler(this.SqlOpenLogButton_Click);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { this.readonlyTextEdit });
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView });
            // 
            // gridView
            // 
            this.gridView.Bands.AddRange(new GridBand[] { this.bandModule, this.bandStatements, this.bandRows, this.bandRespTime });
            this.gridView.Columns.AddRange(new BandedGridColumn[] { this.colDbConn, this.colModule, this.colSendCount, this.colErrorCount, this.colRowCount, this.colMaxRows, this.colExecMin, this.colExecMax, this.colExecAvg, this.colExecLast });
            this.gridView.GridControl = this.gridControl1;
            this.gridView.GroupCount = 1;
            this.gridView.IndicatorWidth = 28;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsView.ColumnAutoWidth = true;
            this.gridView.OptionsView.ShowColumnHeaders = false;
            this.gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(this.colDbConn, DevExpress.Data.ColumnSortOrder.Ascending) });
            this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CustomColumnSort += new CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            // 
            // bandModule
            // 
            resources.ApplyResources(this.bandModule, "bandModule");
            this.bandModule.Columns.Add(this.colModule);
            LockBand(this.bandModule);
            this.bandModule.VisibleIndex = 0;
            // 
            // colModule
            // 
            resources.ApplyResources(this.colModule, "colModule");
            SetupValueColumn(this.colModule, this.readonlyTextEdit, "Name", "colModule");
            this.colModule.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colModule.OptionsFilter.AllowFilter = false;
            // 
            // readonlyTextEdit
            // 
            this.readonlyTextEdit.AppearanceReadOnly.Options.UseTextOptions = true;
            this.readonlyTextEdit.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
            this.readonlyTextEdit.Name = "readonlyTextEdit";
            this.readonlyTextEdit.ReadOnly = true;
            // 
            // bandStatements
            // 
            resources.ApplyResources(this.bandStatements, "bandStatements");
            this.bandStatements.Children.AddRange(new GridBand[] { this.bandStatSent, this.bandStatErrors });
            LockBand(this.bandStatements);
            this.bandStatements.VisibleIndex = 1;
            // 
            // bandStatSent
            // 
            resources.ApplyResources(this.bandStatSent, "bandStatSent");
            this.bandStatSent.Columns.Add(this.colSendCount);
            this.bandStatSent.VisibleIndex = 0;
            resources.ApplyResources(this.colSendCount, "colSendCount");
            SetupValueColumn(this.colSendCount, this.readonlyTextEdit, "StatementsSent", "colSendCount");
            // 
            // bandStatErrors
            // 
            resources.ApplyResources(this.bandStatErrors, "bandStatErrors");
            this.bandStatErrors.Columns.Add(this.colErrorCount);
            this.bandStatErrors.VisibleIndex = 1;
            resources.ApplyResources(this.colErrorCount, "colErrorCount");
            SetupValueColumn(this.colErrorCount, this.readonlyTextEdit, "StatementsErrors", "colErrorCount");
            // 
            // bandRows
            // 
            resources.ApplyResources(this.bandRows, "bandRows");
            this.bandRows.Children.AddRange(new GridBand[] { this.bandRowsMax, this.bandRowsLast });
            this.bandRows.VisibleIndex = 2;
            // 
            // bandRowsMax
            // 
            resources.ApplyResources(this.bandRowsMax, "bandRowsMax");
            this.bandRowsMax.Columns.Add(this.colMaxRows);
            this.bandRowsMax.VisibleIndex = 0;
            resources.ApplyResources(this.colMaxRows, "colMaxRows");
            SetupValueColumn(this.colMaxRows, this.readonlyTextEdit, "MaxRows", "colMaxRows");
            // 
            // bandRowsLast
            // 
            resources.ApplyResources(this.bandRowsLast, "bandRowsLast");
            this.bandRowsLast.Columns.Add(this.colRowCount);
            this.bandRowsLast.VisibleIndex = 1;
            resources.ApplyResources(this.colRowCount, "colRowCount");
            SetupValueColumn(this.colRowCount, this.readonlyTextEdit, "Rows", "colRowCount");
            // 
            // bandRespTime
            // 
            resources.ApplyResources(this.bandRespTime, "bandRespTime");
            this.bandRespTime.Children.AddRange(new GridBand[] { this.bandRespMin, this.bandRespMax, this.bandRespAvg, this.bandRespLast });
            LockBand(this.bandRespTime);
            this.bandRespTime.VisibleIndex = 3;
            // 
            // bandRespMin
            // 
            resources.ApplyResources(this.bandRespMin, "bandRespMin");
            this.bandRespMin.Columns.Add(this.colExecMin);
            this.bandRespMin.VisibleIndex = 0;
            resources.ApplyResources(this.colExecMin, "colExecMin");
            SetupValueColumn(this.colExecMin, this.readonlyTextEdit, "ExecTimeMin", "colExecMin");
            // 
            // bandRespMax
            // 
            resources.ApplyResources(this.bandRespMax, "bandRespMax");
            this.bandRespMax.Columns.Add(this.colExecMax);
            this.bandRespMax.VisibleIndex = 1;
            resources.ApplyResources(this.colExecMax, "colExecMax");
            SetupValueColumn(this.colExecMax, this.readonlyTextEdit, "ExecTimeMax", "colExecMax");
            // 
            // bandRespAvg
            // 
            resources.ApplyResources(this.bandRespAvg, "bandRespAvg");
            this.bandRespAvg.Columns.Add(this.colExecAvg);
            this.bandRespAvg.VisibleIndex = 2;
            resources.ApplyResources(this.colExecAvg, "colExecAvg");
            SetupValueColumn(this.colExecAvg, this.readonlyTextEdit, "ExecTimeAvg", "colExecAvg");
            // 
            // bandRespLast
            // 
            resources.ApplyResources(this.bandRespLast, "bandRespLast");
            this.bandRespLast.Columns.Add(this.colExecLast);
            this.bandRespLast.VisibleIndex = 3;
            resources.ApplyResources(this.colExecLast, "colExecLast");
            SetupValueColumn(this.colExecLast, this.readonlyTextEdit, "ExecTime", "colExecLast");
            // 
            // colDbConn
            // 
            resources.ApplyResources(this.colDbConn, "colDbConn");
            this.colDbConn.FieldName = "DbConnName";
            this.colDbConn.Name = "colDbConn";
            this.colDbConn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // SqlDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.panel1);
            this.Name = "SqlDiagnoseControl";
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.gridControl1).EndInit();
            ((ISupportInitialize)this.gridView).EndInit();
            ((ISupportInitialize)this.readonlyTextEdit).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
