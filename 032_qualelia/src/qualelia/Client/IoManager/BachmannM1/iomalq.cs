/*
 * Shows live diagnostics for up to 240 M1Xplorer connections in a read-only banded grid and edits
 * three flags of a Cm1xplnu configuration object. The grid is bound once to a fixed array of
 * M1XplorerConnectionInfo wrappers. RequestData registers one diagnose request and keeps the
 * returned id. PaintData accepts only replies carrying that id, points each wrapper at a new
 * diagnostic object and repaints. Custom-draw handlers colour and format the cells, and a tooltip
 * handler explains overload. ReadConfig must run before WriteConfig and the address-book button,
 * because both dereference controlData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.BachmannM1
{
    /// <summary>
    /// Null-safe view over one CM1XplorerDiag, serving as one grid row. While no diag is set, it
    /// returns "?", 0 or "" so that unused rows still bind. The row object stays the same and only
    /// the referenced diag changes.
    /// </summary>
    internal class M1XplorerConnectionInfo
    {
        CM1XplorerDiag diag;
        public M1XplorerConnectionInfo()
        {

        }

        public void UpdateInfo(CM1XplorerDiag diag)
        {
            // Passing null turns the row back to the unconfigured state.
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public bool Connected
        {
            get
            {
                return Configured && diag.Connected;
            }
        }

        public string Name
        {
            get
            {
                if (Configured)
                    return diag.Name;
                else
                    return "?";
            }
        }

        public int NrReads
        {
            get
            {
                if (Configured)
                    return diag.NrReads;
                else
                    return 0;
            }
        }

        public int NrErrors
        {
            get
            {
                if (Configured)
                    return diag.NrErrors;
                else
                    return 0;
            }
        }

        public int UpdateTime
        {  
            get
            {
                if (Configured)
                    return diag.UpdateTime;
                else
                    return 0;
            }        
        }
        
        public float ActUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.ActUpdateTime;
                else
                    return 0;
            }
           
        }

        public float ActCycleTime
        {
            get
            {
                if (Configured)
                    return diag.ActCycle;
                else
                    return 0;
            }
        }

        public float AvgCycleTime
        {
            get
            {
                if (Configured)
                    return diag.AvgCycle;
                else
                    return 0;
            }
        }

        public float MinCycleTime
        {
            get
            {
                // A MinCycle that is not below float.MaxValue, including float.MaxValue itself, is
                // shown as 0 instead of the huge value.
                if (Configured && diag.MinCycle < float.MaxValue)
                    return diag.MinCycle;
                else
                    return 0;
            }
        }

        public float MaxCycleTime
        {
            get
            {
                if (Configured)
                    return diag.MaxCycle;
                else
                    return 0;
            }
        }

        public bool IsOverload
        {
            // Compares the int UpdateTime with the float average cycle. For example, UpdateTime
            // 100 with AvgCycle 120.5 counts as overload, while AvgCycle 80 does not.
            get { return Configured && diag.UpdateTime < diag.AvgCycle; }
        }

        public string DataSize
        {
            get
            {
                if (Configured)
                    return diag.DataSize.ToString();
                else
                    return "";
            }
        }



    }

    //---------------------------------------------------------------------
    public partial class M1XplorerInterfaceControl : UserControl, IIoConfigurationControl, IDiagnoseReceiver
    {
        Cm1xplnu controlData;
        /// <summary>
        /// Id returned by SetRequests, used by PaintData to reject replies to other requests.
        /// </summary>
        int lastHandledDiagLong;
        M1XplorerConnectionInfo[] m1Diags;
        StringFormat stringFormat;
        /// <summary>
        /// -1 means no row has been hovered yet, so the first hover always builds a tooltip.
        /// </summary>
        int lastHitRow = -1;
        /// <summary>
        /// Cached tooltip for lastHitRow, or null when that row has none.
        /// </summary>
        ToolTipControlInfo lastTooltip;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleOperands;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private BandedGridColumn colMax;
        private BandedGridColumn colMin;
        private BandedGridColumn colAvg;
        private BandedGridColumn colAct;
        private BandedGridColumn colUpdate;
        private BandedGridColumn colDataSize;
        private BandedGridColumn colError;
        private BandedGridColumn colName;
        private BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private System.Windows.Forms.Button btOpenLogFile;
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.CheckBox ckClear;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        private System.Windows.Forms.Button btManageAdbs;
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

        public M1XplorerInterfaceControl()
        {
            InitializeComponent();

            // The row count is fixed at 240, so the grid always shows 240 rows and any diagnostics
            // past index 239 are not displayed.
            m1Diags = new M1XplorerConnectionInfo[240];
            for (int i = 0; i < m1Diags.Length; i++)
                m1Diags[i] = new M1XplorerConnectionInfo();
            // The grid is bound to the array itself, so PaintData updates the wrappers in place
            // and only has to invalidate the view.
            gridControl1.DataSource = m1Diags;

            // Captions from resources hold the literal text backslash-r-backslash-n, which is
            // turned into real line breaks here so that headers wrap.
            foreach (GridBand band in bandedGridView1.Bands)
                band.Caption = band.Caption.Replace(@"\r\n", "\r\n");
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in bandedGridView1.Columns)
                col.Caption = col.Caption.Replace(@"\r\n", "\r\n");
        }

        public void WriteConfig()
        {
            // Copies the checkbox states back into the object received by ReadConfig. If
            // ReadConfig has not run, controlData is null at this point.
            controlData.allowClear = ckClear.Checked;
            controlData.allowSpyAll = ckAllowInaccessible.Checked;
            controlData.allowInaccessibleOperands = ckAllowInaccessibleOperands.Checked;
        }

        public void ReadConfig(object data, object parent)
        {
            // The as-cast yields null when data is not a Cm1xplnu, and the reads below assume it
            // is one.
            controlData = data as Cm1xplnu;

            ckClear.Checked = controlData.allowClear;
            ckAllowInaccessible.Checked = controlData.allowSpyAll;
            ckAllowInaccessibleOperands.Checked = controlData.allowInaccessibleOperands;
        }

        public void RequestData(IDiagnoseProvider providerIn)
        {
            if (controlData == null || providerIn == null)
                return;

            try
            {
                DiagnoseRequest[] dr = new DiagnoseRequest[1];
                dr[0] = new DiagnoseRequest();
                dr[0].RequestType = DiagnoseRequestType.M1XplorerDiagnose;

                // Only the id of the last successful call is kept. If the call throws, the
                // exception is swallowed and the previous id stays in effect.
                lastHandledDiagLong = providerIn.SetRequests(dr, 250);
            }
            catch (Exception)
            {
            }
        }

        public void PaintData(string name, int id, object[] objects)
        {
            // Replies to older or foreign requests are ignored.
            if (lastHandledDiagLong != id)
                return;

            // Only a List<CM1XplorerDiag> in objects[0] is accepted; any other type leaves the
            // grid unchanged.
            List<CM1XplorerDiag> diags = objects[0] as List<CM1XplorerDiag>;
            if (diags == null)
                return;

            // Slots beyond the reply are cleared so that rows from an earlier, larger reply do not
            // linger. With 3 diags, rows 0–2 are updated and rows 3–239 become unconfigured.
            for (int i = 0; i < m1Diags.Length; i++)
            {
                if (i < diags.Count)
                {
                    m1Diags[i].UpdateInfo(diags[i]);
                }
                else
                {
                    m1Diags[i].UpdateInfo(null);
                }
            }

            // The array raises no change notifications, so the view must be repainted explicitly.
            this.bandedGridView1.Invalidate();
        }

        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // If the provider is missing or is not an IDiagnoseProvider2, the click does nothing;
            // command exceptions are swallowed.
            qualelia.IDiagnoseProvider2 provider = MainForm.Instance.GetDiagnoseProvider(false) as qualelia.IDiagnoseProvider2;
            if (provider == null)
                return;

            try
            {
                provider.DoCommand(DiagCommandType.M1XplorerConfigReset, null);
            }
            catch (Exception) { }
        }

        private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView grid = sender as GridView;
            if (e.RowHandle < 0 || grid == null)
                return;

            // Clears the default text and image and paints only the indicator background, then
            // draws the zero-based row handle right-aligned, so the first row shows "0".
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Created lazily on first paint and reused for every later indicator.
            if (stringFormat == null)
            {
                stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Far;
            }

            // Insets the text 4 px from the right edge and 2 px from the top.
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, stringFormat);
            e.Handled = true;

        }

        private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView grid = sender as GridView;
            if (grid == null)
                return;
            M1XplorerConnectionInfo row = grid.GetRow(e.RowHandle) as M1XplorerConnectionInfo;
            if (row == null)
                return;
            // Unconfigured rows are gray, configured but disconnected rows red, connected rows in
            // overload orange, and all other rows pale green.
            e.Appearance.BackColor = row.Configured ? (row.Connected ? (row.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            // Unconfigured rows show "?" in every column. Time columns use one decimal and " ms",
            // so 12.345 becomes "12.3 ms" with the current culture's decimal separator.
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
                e.DisplayText = "?";
            }
        }

        private void bandedGridView1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only hovers over the grid control produce tooltips.
            if (e.SelectedControl != gridControl1)
                return;

            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;

            GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            if (hi.InRow)
            {
                // Retain the currently shown hint (if any) while the same cell is hovered over
                if (lastHitRow != hi.RowHandle)
                {
                    // A new row rebuilds the tooltip, while staying on the same row reuses the
                    // cached one. lastHitRow is not reset on leaving the rows.
                    lastHitRow = hi.RowHandle;
                    M1XplorerConnectionInfo row = view.GetRow(lastHitRow) as M1XplorerConnectionInfo;
                    // The tooltip id joins the hit-test kind and the row handle. The resource text
                    // is formatted with the row's UpdateTime.
                    if (row != null && row.IsOverload)
                        lastTooltip = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle, TextResources.Format("CodesysAnalyzerOverloadDetected", row.UpdateTime));
                    else
                        lastTooltip = null;
                }
                if (lastTooltip != null)
                    e.Info = lastTooltip;
            }
        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            MainForm.Instance.OpenFile("%serverpath%log", "BachmannXplorerLog.txt");
        }        

        private void btManageAdbs_Click(object sender, EventArgs e)
        {
            // Passes the flag stored in controlData, which reflects the checkbox only after
            // WriteConfig has run.
            MainForm.Instance.ManageAddressbook(controlData.allowInaccessibleOperands);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components such as the tooltip controller before the base
            // control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Columns bind by FieldName to the wrapper's properties, and each sits
        /// alone in a band. Column headers are hidden, so band captions act as headers. gridBand4
        /// groups the four cycle-time child bands. The view disables editing, sorting, filtering
        /// and grouping. The tooltip controller uses 1 ms delays and supplies hints through
        /// GetActiveObjectInfo.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(M1XplorerInterfaceControl));
            this.ckAllowInaccessibleOperands = new System.Windows.Forms.CheckBox();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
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
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.btManageAdbs = new System.Windows.Forms.Button();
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
            this.bandedGridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.bandedGridView1_CustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(this.bandedGridView1_CustomDrawCell);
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
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new BaseView[] {
                this.bandedGridView1});
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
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
            this.toolTipController1.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.bandedGridView1_GetActiveObjectInfo);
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
            this.btManageAdbs.Click += new System.EventHandler(this.btManageAdbs_Click);
            // 
            // M1XplorerInterfaceControl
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
            this.Name = "M1XplorerInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
