/*
 * A WinForms control that edits three driver flags and shows a live status grid of Simotion
 * connections. FillControlData stores the config object and loads its flags into the checkboxes,
 * and UpdateConfigValues writes them back, so FillControlData must run first. Apply sends a single
 * connection-info diagnose request and keeps its id. DiagResponse accepts only the answer with
 * that id and copies the returned list into a fixed pool of 240 row wrappers that the grid is
 * bound to. The custom-draw handlers colour and format each row from its wrapper, and the tooltip
 * handler explains overloaded rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;

using qualelia.Utility;
using qualelia.Controls;
using qualelia.Client.IoManager.Simotion;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;

using qualelia.IoConfiguration;
using DevExpress.Utils;

namespace qualelia.IoConfiguration.Gui
{
    public partial class SimotionInterfaceControl : UserControl, IDriverUIPlugin, IDiagnoseConsumer
    {
        /// <summary>
        /// Stays null until FillControlData runs; UpdateConfigValues and the address-book button
        /// read it, so both need FillControlData to have run first.
        /// </summary>
        CSinamicsXplorerDriverConfig _Config = null;
        /// <summary>
        /// Passed to SetRequests in Apply as the timeout argument of the diagnose request.
        /// </summary>
        private const int TIMEOUT = 250;

        /// <summary>
        /// The grid's data source: one wrapper per row, created once and then updated in place, so
        /// the grid binding never has to be replaced.
        /// </summary>
        SimotionConnectionInfo[] _TestData;

        /// <summary>
        /// Id returned by the last successful SetRequests; DiagResponse drops any answer that
        /// carries a different id.
        /// </summary>
        int _DiagId = 0;

        /// <summary>
        /// Right-aligned format for the row numbers, created on the first row-indicator draw and
        /// then reused.
        /// </summary>
        StringFormat sf = null;


        public SimotionInterfaceControl()
        {
            InitializeComponent();

            // The pool has a fixed size: diagnostics past entry 240 have no row, and the rows
            // beyond the received count show as unconfigured.
            _TestData = new SimotionConnectionInfo[240];
            for (int i = 0; i < _TestData.Length; i++)
            {
                _TestData[i] = new SimotionConnectionInfo();
            }
            gridControl1.DataSource = _TestData;

            foreach (GridBand gb in bandedGridView1.Bands)
            {
                // Captions from the resources hold a literal backslash-r-backslash-n; replacing it
                // with a real line break lets a header wrap within the 40-pixel header height.
                gb.Caption = gb.Caption.Replace("\\r\\n", "\r\n");
            }
            foreach (GridColumn gc in bandedGridView1.Columns)
            {
                gc.Caption = gc.Caption.Replace("\\r\\n", "\r\n");
            }
        }

        /// <summary>
        /// Mirror of FillControlData: each checkbox goes back into the same property it was loaded
        /// from.
        /// </summary>
        public void UpdateConfigValues()
        {
            _Config.AllowAccessToInaccessibleOperands = ckAllowInaccessible.Checked;
            _Config.Clear = ckClear.Checked;
            _Config.AllowInaccessibleOperands = ckAllowInaccessibleOperands.Checked;
        }

        public void FillControlData(object dConfig, object mainWnd)
        {
            // dConfig must be a CSinamicsXplorerDriverConfig, because the next lines read from the
            // cast result without a null check.
            _Config = dConfig as CSinamicsXplorerDriverConfig;

            ckAllowInaccessible.Checked = _Config.AllowAccessToInaccessibleOperands;
            ckClear.Checked = _Config.Clear;
            ckAllowInaccessibleOperands.Checked = _Config.AllowInaccessibleOperands;
        }

        /// <summary>
        /// Does nothing without a config or a provider. If SetRequests throws, the exception is
        /// swallowed and _DiagId keeps its previous value, so the late answer to an older request
        /// can still be accepted.
        /// </summary>
        public void Apply(IDiagnoseProvider provider)
        {
            if (_Config == null || provider == null)
            {
                return;
            }

            try
            {
                DiagnoseRequest[] dr = new DiagnoseRequest[1];
                dr[0] = new qualelia.DiagnoseRequest();
                dr[0].RequestType = DiagnoseRequestType.Sinamic_ConnectionInfo;
                _DiagId = provider.SetRequests(dr, TIMEOUT);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// toDiag[0] must be a List&lt;CSinamicsXplorerDiag&gt;; anything else returns and leaves
        /// the grid unchanged.
        /// </summary>
        public void DiagResponse(string sender, int requestId, object[] toDiag)
        {
            if (_DiagId != requestId)
            {
                return;
            }

            // Only one request is sent
            // So there should be only on answer
            List<CSinamicsXplorerDiag> diags = toDiag[0] as List<CSinamicsXplorerDiag>;
            if (diags == null)
            {
                return;
            }

            // Example: with 3 diagnostics, rows 0 to 2 get data and rows 3 to 239 get null, so
            // they draw grey with "?".
            for (int i = 0; i < _TestData.Length; i++)
            {
                if (i < diags.Count)
                {
                    _TestData[i].UpdateInfo(diags[i]);
                }
                else
                {
                    _TestData[i].UpdateInfo(null);
                }
            }
            // The wrappers raise no change notifications, so a repaint must be forced for the new
            // values to appear.
            bandedGridView1.Invalidate();
        }

        /// <summary>
        /// Resets the counters through the main window's config form. Nothing happens if that form
        /// is not an IDiagnoseProvider2, and any exception is swallowed.
        /// </summary>
        private void btDoCommand_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider2 dp = MainForm.Instance.GetConfigForm(false) as IDiagnoseProvider2;
            if (dp == null)
                return;

            try
            {
                dp.DoCommand(DiagCommandType.SinamicsResetCounters, null);
            }
            catch (Exception)
            { }
        }

        #region -------- Grid Logic --------

        /// <summary>
        /// Replaces the indicator content with the zero-based row handle. Negative handles, which
        /// are not data rows, keep the default drawing.
        /// </summary>
        private void bandedGridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView View = sender as GridView;
            if (e.RowHandle < 0 || View == null) return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            // Draws the indicator background with no text or image, so only the number drawn below
            // appears.
            e.Painter.DrawObject(e.Info);
            if (sf == null)
            {
                sf = new StringFormat();
                sf.Alignment = StringAlignment.Far;
            }
            // Leaves 4 pixels of margin on the right and moves the text 2 pixels down inside the
            // indicator cell.
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, sf);
            // Setting Handled stops the grid from drawing the indicator a second time over this
            // one.
            e.Handled = true;
        }

        /// <summary>
        /// Overrides both the colour and the text of every data cell, so the bound field values are
        /// never shown directly.
        /// </summary>
        private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView View = sender as GridView;
            if (View == null) return;

            SimotionConnectionInfo row = View.GetRow(e.RowHandle) as SimotionConnectionInfo;
            if (row == null) return;

            // Colour priority: unconfigured is grey; connected is orange when overloaded and green
            // otherwise; configured but not connected is red.
            e.Appearance.BackColor = !row.Configured ? Color.Gainsboro :
                    row.Connected ? (row.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red;
            // Centred by default; only the name column is switched to left alignment below.
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            if (row.Configured)
            {
                if (e.Column == colName)
                {
                    e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    e.DisplayText = row.Name;
                }
                else if (e.Column == colReads)
                {
                    e.DisplayText = row.NrReads.ToString();
                }
                else if (e.Column == colError)
                {
                    e.DisplayText = row.NrErrors.ToString();
                }
                else if (e.Column == colDataSize)
                {
                    e.DisplayText = row.DataSize;
                }
                else if (e.Column == colUpdate)
                {
                    // "f1" gives one decimal digit in the current culture; for example, 12.345 is
                    // shown as "12.3 ms".
                    e.DisplayText = row.ActUpdateTime.ToString("f1") + " ms";
                }
                else if (e.Column == colAct)
                {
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
            }
            else
            {
                // Every column of an unconfigured row shows "?", including the data-size column,
                // whose getter would return an empty string.
                e.DisplayText = "?";
            }

            return;
        }

        /// <summary>
        /// Caches the tooltip for the last hovered row, so it is rebuilt only when the pointer
        /// reaches a different row.
        /// </summary>
        private int _CurrentRowHandle = -1;
        private ToolTipControlInfo _CurrentToolTipInfo = null;

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControl1)
                return;
            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;

            GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
            if (info.InRow)
            {
                if (_CurrentRowHandle != info.RowHandle)
                {
                    _CurrentRowHandle = info.RowHandle;
                    var connInfo = view.GetRow(_CurrentRowHandle) as SimotionConnectionInfo;
                    if (connInfo != null && connInfo.IsOverload)
                    {
                        // The object id joins the hit-test kind and the row handle so that each
                        // row gets its own tooltip. The message is a resource string formatted
                        // with the configured UpdateTime.
                        _CurrentToolTipInfo = new ToolTipControlInfo(info.HitTest.ToString() + info.RowHandle.ToString(), StrResources.GetString("CodesysAnalyzerOverloadDetected", connInfo.UpdateTime));
                    }
                    else
                    {
                        _CurrentToolTipInfo = null;
                    }
                }
                // Rows that are not overloaded leave e.Info unset, so no tooltip is shown for
                // them.
                if (_CurrentToolTipInfo != null)
                    e.Info = _CurrentToolTipInfo;
            }
        }

        #endregion

        private void btShowLog_Click(object sender, EventArgs e)
        {
            // Asks the main window to show the SIMOTION log from the server's log folder.
            MainForm.Instance.ShowServerTextFile("%serverpath%log", "SIMOTIONLog.txt");
        }

        private void btOpenFileDialog_Click(object sender, EventArgs e)
        {
            // Passes the flag stored in the config, not the checkbox's current state, which may
            // differ until UpdateConfigValues runs.
            MainForm.Instance.ManageAddressBooks(_Config.AllowAccessToInaccessibleOperands);
        }

        #region -------- Designer --------

        /// <summary>
        /// Designer-managed fields. The grid columns are bound by FieldName to
        /// SimotionConnectionInfo properties of the same names.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleOperands;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUpdate;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataSize;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colError;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private System.Windows.Forms.Button btOpenLogFile;
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.CheckBox ckClear;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        private System.Windows.Forms.Button btManageAdbs;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colReads;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand10;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a read-only banded grid: sorting, filtering, grouping, column moving and menus
        /// are all off. Column headers are hidden, so the band captions act as headers, and
        /// gridBand4 groups the Act, Avg, Min and Max bands. The draw, tooltip and button handlers
        /// above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimotionInterfaceControl));
            this.ckAllowInaccessibleOperands = new System.Windows.Forms.CheckBox();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colUpdate = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.colReads = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.btManageAdbs = new System.Windows.Forms.Button();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand10 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // ckAllowInaccessibleOperands
            // 
            resources.ApplyResources(this.ckAllowInaccessibleOperands, "ckAllowInaccessibleOperands");
            this.ckAllowInaccessibleOperands.Name = "ckAllowInaccessibleOperands";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxCycleTime";
            this.colMax.Name = "colMax";
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinCycleTime";
            this.colMin.Name = "colMin";
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgCycleTime";
            this.colAvg.Name = "colAvg";
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActCycleTime";
            this.colAct.Name = "colAct";
            // 
            // colUpdate
            // 
            this.colUpdate.AppearanceCell.Options.UseTextOptions = true;
            this.colUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colUpdate, "colUpdate");
            this.colUpdate.FieldName = "ActUpdateTime";
            this.colUpdate.Name = "colUpdate";
            // 
            // colDataSize
            // 
            this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
            this.colDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colDataSize, "colDataSize");
            this.colDataSize.FieldName = "DataSize";
            this.colDataSize.Name = "colDataSize";
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colError, "colError");
            this.colError.FieldName = "NrErrors";
            this.colError.Name = "colError";
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand10,
            this.gridBand2,
            this.gridBand5,
            this.gridBand3,
            this.gridBand4});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colReads,
            this.colError,
            this.colUpdate,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax,
            this.colDataSize});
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
            // colReads
            // 
            this.colReads.AppearanceCell.Options.UseTextOptions = true;
            this.colReads.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colReads, "colReads");
            this.colReads.FieldName = "NrReads";
            this.colReads.Name = "colReads";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new System.EventHandler(this.btShowLog_Click);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.btDoCommand_Click);
            // 
            // ckClear
            // 
            resources.ApplyResources(this.ckClear, "ckClear");
            this.ckClear.Name = "ckClear";
            this.ckClear.UseVisualStyleBackColor = true;
            // 
            // toolTipController1
            // 
            this.toolTipController1.InitialDelay = 1;
            this.toolTipController1.ReshowDelay = 1;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            // 
            // btManageAdbs
            // 
            resources.ApplyResources(this.btManageAdbs, "btManageAdbs");
            this.btManageAdbs.Name = "btManageAdbs";
            this.btManageAdbs.UseVisualStyleBackColor = true;
            this.btManageAdbs.Click += new System.EventHandler(this.btOpenFileDialog_Click);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colName);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            // 
            // gridBand10
            // 
            resources.ApplyResources(this.gridBand10, "gridBand10");
            this.gridBand10.Columns.Add(this.colReads);
            this.gridBand10.OptionsBand.AllowMove = false;
            this.gridBand10.VisibleIndex = 1;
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
            this.gridBand3.Columns.Add(this.colUpdate);
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 4;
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
            this.gridBand4.VisibleIndex = 5;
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
            // SimotionInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.btOpenLogFile);
            this.Controls.Add(this.btManageAdbs);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.ckClear);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckAllowInaccessibleOperands);
            this.Name = "SimotionInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}

namespace qualelia.Client.IoManager.Simotion
{
    #region -------- Diag Data --------
    /// <summary>
    /// Grid row wrapper around a diagnostic that may be null. Null marks the row as unconfigured,
    /// and every getter then returns a neutral default instead of reading diag.
    /// </summary>
    class SimotionConnectionInfo
    {
        private qualelia.IoConfiguration.CSinamicsXplorerDiag diag;
        public SimotionConnectionInfo() { }

        public void UpdateInfo(qualelia.IoConfiguration.CSinamicsXplorerDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get
            {
                // A row counts as configured exactly when a diagnostic has been assigned to it.
                return (diag != null) ? true : false;
            }
        }

        public bool Connected
        {
            get
            {
                return (Configured && diag.Connected) ? true : false;
            }
        }

        public string Name
        {
            get
            {
                // Unconfigured rows report "?" as their name, matching the "?" drawn in the grid.
                return Configured ? diag.Name : "?";
            }
        }

        public int NrReads
        {
            get
            {
                return Configured ? diag.NrReads : 0;
            }
        }

        public int NrErrors
        {
            get
            {
                return Configured ? diag.NrErrors : 0;
            }
        }

        public int UpdateTime
        {
            get
            {
                return Configured ? diag.UpdateTime : 0;
            }
        }

        public float ActUpdateTime
        {
            get
            {
                return Configured ? diag.ActUpdateTime : 0;
            }
        }

        public float ActCycleTime
        {
            get
            {
                return Configured ? diag.ActCycle : 0;
            }
        }

        public float AvgCycleTime
        {
            get
            {
                return Configured ? diag.AvgCycle : 0;
            }
        }

        public float MinCycleTime
        {
            get
            {
                // A MinCycle that is not below float.MaxValue is reported as 0.0 instead of that
                // value.
                return ((Configured && (diag.MinCycle < float.MaxValue))
                    ? diag.MinCycle
                    : 0.0f);
            }
        }

        public float MaxCycleTime
        {
            get
            {
                return Configured ? diag.MaxCycle : 0;
            }
        }

        public bool IsOverload
        {
            get
            {
                // Compares the int UpdateTime with the float average cycle. Example: UpdateTime 10
                // and AvgCycle 12.5 give true, and the row draws orange if it is connected.
                return ((Configured && diag.UpdateTime < diag.AvgCycle ) ? true : false);
            }
        }

        public string DataSize
        {
            get
            {
                // Example: DataSize 128 and NrCommands 4 give "128 (4)".
                return (Configured
                    ? diag.DataSize.ToString() + " (" + diag.NrCommands.ToString() + ")"
                    : "");
            }
        }

    }
    #endregion
}
