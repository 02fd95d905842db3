/*
 * A Windows Forms control that shows live diagnostics for up to 240 MMS connections in a
 * DevExpress banded grid. It also edits three flags of a driver settings object. iomax must run
 * first: it stores the settings object that iomay, ionl and the manage button later use. ionl
 * sends one diagnose request and keeps its id, and iomac accepts only the result carrying that id.
 * iomac copies the result into the fixed row array bound to the grid, and the custom-draw handlers
 * then read that array to colour and format each cell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Security.AccessControl;
using qualeliaShared;


#nullable enable



using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.AbbXplorer;
using qualeliaShared.Controls;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Implements iomid and iomih, whose members here are iomay, iomax, ionl and iomac.
    /// </summary>
    public class iomaoa : UserControl, iomid, iomih
    {
        public iomaoa()
        {
            InitializeComponent();
            // The row count is fixed at 240 and the array is bound once, so results never add or
            // remove grid rows; they only refill these slots.
            diagArr = new AbbMmsConnectionInfo[240];
            for (int i = 0; i < diagArr.Length; i++)
                diagArr[i] = new AbbMmsConnectionInfo();
            gridControl1.DataSource = diagArr;

            //newline workaround :/
            foreach (GridBand band in bandedGridView1.Bands)
            {
                // Captions loaded from resources hold the literal four characters backslash r
                // backslash n, which are swapped for a real line break so headers can wrap over
                // two lines.
                band.Caption = band.Caption.Replace(@"\r\n", "\r\n");
            }
            foreach (GridColumn column in bandedGridView1.Columns)
            {
                column.Caption = column.Caption.Replace(@"\r\n", "\r\n");
            }            
        }

        /// <summary>
        /// Writes the checkbox states back into the object stored by iomax, so the caller's
        /// settings object itself is changed.
        /// </summary>
        public void iomay()
        {
            iocqo d = _driverSettings; 

            d.ioca = ckClear.Checked;
            d.iocb = ckAllowInaccessible.Checked;
            d.iocat = ckAllowInaccessibleOperands.Checked;
        }

        /// <summary>
        /// Keeps the passed object as _driverSettings; the second argument is ignored.
        /// </summary>
        public void iomax(object LocIoInt, object dummy)
        {
            _driverSettings = LocIoInt as iocll;
            iocll d = _driverSettings;

            ckClear.Checked = d.ioca;
            ckAllowInaccessible.Checked = d.iocb;
            ckAllowInaccessibleOperands.Checked = d.iocat;
        }
        private iocll _driverSettings;

        public void ionl(IDiagnoseProvider diag)
        {
            // Sends nothing until iomax has stored settings and a provider is given.
            if (_driverSettings is null || diag is null) return;
            try
            {
                DiagnoseRequest[] r = new DiagnoseRequest[1];
                r[0] = new DiagnoseRequest();
                r[0].RequestType = DiagnoseRequestType.AbbXplorerMmsInfo;
                // The id returned here is what iomac later compares against; if SetRequests
                // throws, the exception is swallowed and the previous id stays in place.
                _requestId = diag.SetRequests(r, 250);
            }
            catch (Exception) { }
        }
        private int _requestId = 0;
        private AbbMmsConnectionInfo[] diagArr;
        public void iomac(string LocIoGuid, int Requestid, object[] resultOfDiagRequestTypes)
        {
            // Stale or foreign results are dropped, for example a result for request 6 after
            // request 7 was sent.
            if (_requestId != Requestid)
                return;

            // Only the first result slot is read; any other type there leaves the grid unchanged.
            List<IoConfiguration.CAbbMmsConnDiag> diagList = resultOfDiagRequestTypes[0] as List<CAbbMmsConnDiag>;
            if (diagList is null)
                return;
            // With 3 entries, rows 0 to 2 get data and rows 3 to 239 are reset to unconfigured,
            // which shows as grey with "?"; entries past 240 are ignored.
            for (int i = 0; i < diagArr.Length; i++)
            {
                if (i < diagList.Count)
                    diagArr[i].UpdateInfo(diagList[i]);
                else
                    diagArr[i].UpdateInfo(null);
            }
            // The bound array object is not replaced, so the view is invalidated to repaint with
            // the new values that CustomDrawCell reads.
            bandedGridView1.Invalidate();
        }

        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // Does nothing if the returned provider does not implement IDiagnoseProvider2; a
            // failing command is swallowed, so the user gets no feedback.
            IDiagnoseProvider2 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (diag is null)
                return;
            try
            {
                diag.DoCommand(DiagCommandType.AbbXplorerResetMmsDiag, null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Created lazily on first paint and reused for every indicator cell, with right alignment.
        /// </summary>
        StringFormat stringformat;
        /// <summary>
        /// Handles custom drawing of the row indicator to write the row handle.
        /// </summary>
        /// <param name="sender">gridview sender</param>
        /// <param name="e">handler args to get the details off row to paint</param>
        private void GridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;

            // Negative handles are left to default painting.
            if (e.RowHandle < 0 || view is null)
            {
                return;
            }


            // Clears the default text and image but still draws the indicator background, then
            // writes the zero-based row handle right-aligned, 2 px lower and 4 px short of the
            // right edge.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (stringformat is null)
            {
                stringformat = new StringFormat();
                stringformat.Alignment = StringAlignment.Far;
            }
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, stringformat);

            // prevent painting the default indicator content
            e.Handled = true;
        }

        private void GridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!(sender is GridView view)) return;
            AbbMmsConnectionInfo? info = view.GetRow(e.RowHandle) as AbbMmsConnectionInfo;

            if (info is null)
                return;
            // Gainsboro means the slot is unconfigured, red means configured but not connected,
            // orange means connected and IsOverload, and pale green means connected without
            // overload.
            e.Appearance.BackColor = (info.Configured ? (info.Connected ? (info.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red) : Color.Gainsboro);
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            // Configured rows show one-decimal times with " ms", so 12.345 shows as "12.3 ms", and
            // names are left-aligned; every cell of an unconfigured row shows "?".
            if (info.Configured)
            {
                if (e.Column == colName)
                {
                    e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    e.DisplayText = info.Name;
                }
                else if (e.Column == colReads)
                    e.DisplayText = info.NrReads.ToString();
                else if (e.Column == colError)
                    e.DisplayText = info.NrErrors.ToString();
                else if (e.Column == colDataSize)
                    e.DisplayText = info.DataSize;
                else if (e.Column == colUpdate)
                    e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                else if (e.Column == colAct)
                    e.DisplayText = info.ActCycleTime.ToString("f1") + " ms";
                else if (e.Column == colAvg)
                    e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms";
                else if (e.Column == colMin)
                    e.DisplayText = info.MinCycleTime.ToString("f1") + " ms";
                else if (e.Column == colMax)
                    e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms";
            }
            else
                e.DisplayText = "?";
        }

        /// <summary>
        /// These cache the tooltip per hovered row; -1 means no row has been examined yet.
        /// </summary>
        private ToolTipControlInfo? _lastToolTipInfo;
        private int _lastHighlightedRow = -1;
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControl1)
                return;
            GridView? view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view is null)
                return;


            GridHitInfo? hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.InRow)
            {
                //prevent spamming
                if (_lastHighlightedRow != hitInfo.RowHandle)
                {
                    //work out the value
                    _lastHighlightedRow = hitInfo.RowHandle;
                    AbbMmsConnectionInfo info = view.GetRow(_lastHighlightedRow) as AbbMmsConnectionInfo;
                    if (info?.IsOverload ?? false)
                        _lastToolTipInfo = new ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), global::iomf.ioma("CodesysAnalyzerOverloadDetected", info.UpdateTime));
                    else
                        _lastToolTipInfo = null;
                }
                // A null cache leaves e.Info unset, so no tooltip appears.
                if (_lastToolTipInfo is not null)
                {
                    e.Info = _lastToolTipInfo;
                    return;
                }
            }
        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            iomjp.ape.iomhy(@"%serverpath%log", @"AbbXplorerLog.txt");
        }

        private void btManageAdbs_Click(object sender, EventArgs e)
        {
            // Passes the stored iocb value, which only matches the checkbox after iomay has copied
            // it back.
            iomjp.ape.iomhn(_driverSettings.iocb);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private CheckBox ckAllowInaccessibleOperands;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private BandedGridColumn colMax;
        private BandedGridColumn colMin;
        private BandedGridColumn colAvg;
        private BandedGridColumn colAct;
        private BandedGridColumn colUpdate;
        private BandedGridColumn colDataSize;
        private BandedGridColumn colError;
        private BandedGridColumn colName;
        private BandedGridView bandedGridView1;
        private GridControl gridControl1;
        private Button btOpenLogFile;
        private Button btResetCounters;
        private CheckBox ckClear;
        protected ToolTipController toolTipController1;
        private CheckBox ckAllowInaccessible;
        private Button btManageAdbs;
        private BandedGridColumn colReads;
        private GridBand gridBand1;
        private GridBand gridBand10;
        private GridBand gridBand2;
        private GridBand gridBand5;
        private GridBand gridBand3;
        private GridBand gridBand4;
        private GridBand gridBand6;
        private GridBand gridBand7;
        private GridBand gridBand8;
        private GridBand gridBand9;

        /// <summary>
        /// Column FieldName values match AbbMmsConnectionInfo property names. Column headers are
        /// hidden, so the bands serve as headers, and gridBand4 groups the four cycle-time child
        /// bands. Editing, sorting, grouping, filtering and menus are turned off, so the grid is
        /// display-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaoa));
            this.ckAllowInaccessibleOperands = new CheckBox();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.colMax = new BandedGridColumn();
            this.colMin = new BandedGridColumn();
            this.colAvg = new BandedGridColumn();
            this.colAct = new BandedGridColumn();
            this.colUpdate = new BandedGridColumn();
            this.colDataSize = new BandedGridColumn();
            this.colError = new BandedGridColumn();
            this.colName = new BandedGridColumn();
            this.bandedGridView1 = new BandedGridView();
            this.gridBand1 = new GridBand();
            this.gridBand10 = new GridBand();
            this.colReads = new BandedGridColumn();
            this.gridBand2 = new GridBand();
            this.gridBand5 = new GridBand();
            this.gridBand3 = new GridBand();
            this.gridBand4 = new GridBand();
            this.gridBand6 = new GridBand();
            this.gridBand7 = new GridBand();
            this.gridBand8 = new GridBand();
            this.gridBand9 = new GridBand();
            this.gridControl1 = new GridControl();
            this.btOpenLogFile = new Button();
            this.btResetCounters = new Button();
            this.ckClear = new CheckBox();
            this.toolTipController1 = new ToolTipController(this.components);
            this.ckAllowInaccessible = new CheckBox();
            this.btManageAdbs = new Button();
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
            this.colMax.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxCycleTime";
            this.colMax.Name = "colMax";
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinCycleTime";
            this.colMin.Name = "colMin";
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgCycleTime";
            this.colAvg.Name = "colAvg";
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActCycleTime";
            this.colAct.Name = "colAct";
            // 
            // colUpdate
            // 
            this.colUpdate.AppearanceCell.Options.UseTextOptions = true;
            this.colUpdate.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colUpdate, "colUpdate");
            this.colUpdate.FieldName = "ActUpdateTime";
            this.colUpdate.Name = "colUpdate";
            // 
            // colDataSize
            // 
            this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
            this.colDataSize.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colDataSize, "colDataSize");
            this.colDataSize.FieldName = "DataSize";
            this.colDataSize.Name = "colDataSize";
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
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
            this.bandedGridView1.Bands.AddRange(new GridBand[] {
                this.gridBand1,
                this.gridBand10,
                this.gridBand2,
                this.gridBand5,
                this.gridBand3,
                this.gridBand4});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new BandedGridColumn[] {
                this.colName,
                this.colReads,
                this.colError,
                this.colUpdate,
                this.colAct,
                this.colAvg,
                this.colMin,
                this.colMax,
                this.colDataSize});
            this.bandedGridView1.FocusRectStyle = DrawFocusRectStyle.None;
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
            this.bandedGridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.GridView1_CustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView1_CustomDrawCell);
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
            // colReads
            // 
            this.colReads.AppearanceCell.Options.UseTextOptions = true;
            this.colReads.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            resources.ApplyResources(this.colReads, "colReads");
            this.colReads.FieldName = "NrReads";
            this.colReads.Name = "colReads";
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
            this.gridBand4.Children.AddRange(new GridBand[] {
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
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.bandedGridView1});
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new EventHandler(this.btOpenLogFile_Click);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new EventHandler(this.btResetCounters_Click);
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
            this.toolTipController1.ToolTipType = ToolTipType.Standard;
            this.toolTipController1.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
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
            this.btManageAdbs.Click += new EventHandler(this.btManageAdbs_Click);
            // 
            // MmsInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.btOpenLogFile);
            this.Controls.Add(this.btManageAdbs);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.ckClear);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckAllowInaccessibleOperands);
            this.Name = "MmsInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}

namespace qualelia.Client.IoManager.AbbXplorer
{
    /// <summary>
    /// Row wrapper around a nullable diagnostic entry; a null entry marks an unused slot, and every
    /// property then returns a neutral fallback.
    /// </summary>
    internal class AbbMmsConnectionInfo
    {
        public AbbMmsConnectionInfo()
        {

        }
        private CAbbMmsConnDiag? diag;
        public void UpdateInfo(CAbbMmsConnDiag? diag) => this.diag = diag;

        public bool Configured => !(diag is null);
        public bool Connected => Configured && diag!.Connected;
        public string Name => Configured ? diag!.Name : "?";
        public int NrReads => Configured ? (int)diag!.MsgCounter : 0;
        public int NrErrors => 0;

        public int UpdateTime => Configured ? diag!.UpdateTime : 0;
        public float ActUpdateTime => Configured ? diag!.ActUpdateTime : 0;
        public float MaxUpdateTime => Configured ? diag!.MaxUpdateTime : 0;
        public float ActCycleTime => Configured ? diag!.ActResp : 0;
        public float AvgCycleTime => Configured ? diag!.AvgResp : 0;
        /// <summary>
        /// A MinResp still at float.MaxValue is shown as 0.
        /// </summary>
        public float MinCycleTime => Configured && diag!.MinResp < float.MaxValue ? diag.MinResp : 0;
        public float MaxCycleTime => Configured ? diag!.MaxResp : 0;
        /// <summary>
        /// For example, with UpdateTime 100 and AvgResp 120.5 the row counts as overloaded, which
        /// makes it orange and enables its tooltip.
        /// </summary>
        public bool  IsOverload => Configured && diag!.UpdateTime < diag.AvgResp;
        /// <summary>
        /// Returns an empty string when unconfigured, unlike Name, which returns "?"; the grid only
        /// shows this value for configured rows.
        /// </summary>
        public string DataSize => Configured ? diag!.DataSize.ToString() : "";

    }
}
