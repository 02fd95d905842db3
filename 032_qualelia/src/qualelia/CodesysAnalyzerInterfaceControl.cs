/*
 * Shows diagnostics for up to 240 analyzer connections in a read-only grid and edits three options
 * of an IO configuration page. SetData loads the page object and fills the check boxes from it,
 * and UpdateDataObject writes the boxes back. StartWatching does nothing until SetData has run;
 * once it has, it registers one diagnose request and keeps its id. OnNewDiagnoseData accepts only
 * replies with that id, pushes the snapshot list into the fixed connections array bound to the
 * grid and repaints it. Cell painting colors rows by connection state, and the tooltip handler
 * explains overloaded rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using qualelia.Controls;
using qualelia.Data;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.Client;
using qualelia.Client.IoManager.Codesys;

using Func = System.Func<System.Windows.Forms.Control, object, object>;

namespace qualelia
{
    partial class CodesysAnalyzerInterfaceControl : UserControl, IIOComponentControl, IDiagnoseWatcher
    {
        #region variables

        /// <summary>
        /// Fixed pool of 240 row objects bound as the grid's data source. Rows are refreshed in
        /// place rather than replaced, so the binding never changes and unused slots show as
        /// unconfigured.
        /// </summary>
        private qualelia.Client.IoManager.Codesys.CodesysConnectionInfo[] connections = new qualelia.Client.IoManager.Codesys.CodesysConnectionInfo[240];

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colError;
        private DevExpress.XtraGrid.Columns.GridColumn colAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colMin;
        private DevExpress.XtraGrid.Columns.GridColumn colMax;
        private DevExpress.XtraGrid.Columns.GridColumn colUpdate;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.Columns.GridColumn colAct;
        private CheckBox ckClear;
        private CheckBox ckAllowInaccessible;
        private CheckBox ckAllowInaccessibleSymbols;

        protected DevExpress.Utils.ToolTipController m_ToolTipController;
        private System.ComponentModel.IContainer components;

        private IOConfigurationPageData m_IOPageOrig;
        /// <summary>
        /// Id returned by the last successful SetRequests call; OnNewDiagnoseData drops data
        /// carrying any other id.
        /// </summary>
        private int requestId;

        /// <summary>
        /// Created on the first row-indicator paint and reused for every later row.
        /// </summary>
        private StringFormat stringFormat = null;

        /// <summary>
        /// Row handle the cached tooltip was built for; -1 matches no row, so the first hover
        /// always builds one.
        /// </summary>
        private int hotIndex = -1;
        private DevExpress.Utils.ToolTipControlInfo toolTipInfo = null;
        #endregion
        /// <summary>
        /// Every slot is filled before binding, so no grid row is backed by null.
        /// </summary>
        public CodesysAnalyzerInterfaceControl()
        {
            InitializeComponent();
            for (int i = 0; i < connections.Length; i++)
            {
                connections[i] = new CodesysConnectionInfo();
            }
            gridControl1.DataSource = connections;

            // Captions from resources hold the literal characters backslash-r backslash-n;
            // replacing them with real line breaks lets captions span two lines in the 40-high
            // column header.
            foreach(DevExpress.XtraGrid.Columns.GridColumn col in gridView1.Columns)
            {
                // manually add new lines;
                col.Caption = col.Caption.Replace(@"\r\n", "\r\n");
            }
        }

        #region IIOComponentControl Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodesysAnalyzerInterfaceControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUpdate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAct = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAvg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.m_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btResetCounters = new System.Windows.Forms.Button();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessibleSymbols = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ToolTipController = this.m_ToolTipController;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colError,
            this.colUpdate,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 28;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colError, "colError");
            this.colError.FieldName = "NrReconnects";
            this.colError.Name = "colError";
            // 
            // colUpdate
            // 
            this.colUpdate.AppearanceCell.Options.UseTextOptions = true;
            this.colUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colUpdate, "colUpdate");
            this.colUpdate.FieldName = "ActUpdateTime";
            this.colUpdate.Name = "colUpdate";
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
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // m_ToolTipController
            // 
            this.m_ToolTipController.InitialDelay = 1;
            this.m_ToolTipController.ReshowDelay = 1;
            this.m_ToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.m_ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.m_ToolTipController_GetActiveObjectInfo);
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.m_ToolTipController.SetSuperTip(this.btResetCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetCounters.SuperTip"))));
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // ckClear
            // 
            resources.ApplyResources(this.ckClear, "ckClear");
            this.ckClear.Name = "ckClear";
            this.m_ToolTipController.SetSuperTip(this.ckClear, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckClear.SuperTip"))));
            this.ckClear.UseVisualStyleBackColor = true;
            // 
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            this.m_ToolTipController.SetSuperTip(this.ckAllowInaccessible, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessible.SuperTip"))));
            // 
            // ckAllowInaccessibleSymbols
            // 
            resources.ApplyResources(this.ckAllowInaccessibleSymbols, "ckAllowInaccessibleSymbols");
            this.ckAllowInaccessibleSymbols.Name = "ckAllowInaccessibleSymbols";
            this.m_ToolTipController.SetSuperTip(this.ckAllowInaccessibleSymbols, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessibleSymbols.SuperTip"))));
            // 
            // CodesysAnalyzerInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckAllowInaccessibleSymbols);
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckClear);
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.gridControl1);
            this.Name = "CodesysAnalyzerInterfaceControl";
            this.m_ToolTipController.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Requires SetData to have supplied an IOConfigurationPageData first, since m_IOPageOrig
        /// is dereferenced without a check.
        /// </summary>
        public void UpdateDataObject()
        {
            m_IOPageOrig.ClearCodesysConnectionErrors = ckClear.Checked;
            m_IOPageOrig.AllowCodesysInaccessiblePLCVariables = ckAllowInaccessible.Checked;
            m_IOPageOrig.AllowCodesysInaccessiblePLCVariablesSymbols = ckAllowInaccessibleSymbols.Checked;
        }

        public void SetData(object data, object ioc)
        {
            // data must be an IOConfigurationPageData, because the as-cast yields null for any
            // other type and the lines below dereference the result.
            m_IOPageOrig = data as IOConfigurationPageData;
            ckClear.Checked = m_IOPageOrig.ClearCodesysConnectionErrors;
            ckAllowInaccessible.Checked = m_IOPageOrig.AllowCodesysInaccessiblePLCVariables;
            ckAllowInaccessibleSymbols.Checked = m_IOPageOrig.AllowCodesysInaccessiblePLCVariablesSymbols;
        }

        #endregion

        #region IDiagnoseWatcher Members
        public void StartWatching(qualelia.IDiagnoseProvider device)
        {
            // Without a page from SetData or a device there is nothing to watch, so no request is
            // registered and requestId keeps its previous value.
            if (m_IOPageOrig == null || device == null)
                return;
            try
            {
                // Builds a single request of the analyzer-connection type; OnNewDiagnoseData reads
                // its reply from data[0].
                qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
                requests[0] = new qualelia.DiagnoseRequest();
                requests[0].RequestType = qualelia.DiagnoseRequestType.CodesysAnalyzerConn;

                // The returned id is kept to filter replies. If SetRequests throws, the exception
                // is swallowed and requestId stays unchanged.
                requestId = device.SetRequests(requests, 250);
            }
            catch (Exception){}
        }
        public void OnNewDiagnoseData(string device, int reqid, object[] data)
        {
            // Replies for any other request id are ignored.
            if (requestId != reqid)
                return;

            // If the first element is not a List of CCodesysAnalyzerDiag, the rows are left as
            // they were.
            List<CCodesysAnalyzerDiag> diagLst = data[0] as List<CCodesysAnalyzerDiag>;
            if (diagLst == null)
                return;

            // Slot i takes the i-th snapshot and every slot past the end of the list is cleared.
            // For example, 3 snapshots fill rows 0 to 2 and set rows 3 to 239 to unconfigured, and
            // snapshots beyond the 240th are not shown.
            for (int i = 0; i < connections.Length; i++)
            {
                if (i < diagLst.Count)
                    connections[i].UpdateInfo(diagLst[i]);
                else
                    connections[i].UpdateInfo(null);
            }

            // The bound objects changed in place, so repainting the view is what makes the new
            // values appear.
            gridView1.Invalidate();
        }
        #endregion

        #region Private
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // Acts on the main form's active device. Nothing happens unless that device implements
            // IDiagnoseProvider2, and an exception from the command is swallowed.
            IDiagnoseProvider2 device = MainForm.Instance.GetActiveDevice(false) as IDiagnoseProvider2;
            if (device == null)
                return;

            try
            {
                device.DoCommand(DiagCommandType.CodesysResetCounters, null);
            }
            catch (Exception) { }
        }

        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // Negative handles are not data rows, so they keep the default indicator painting.
            if (e.RowHandle < 0 || view == null)
                return;

            // Clearing the text and image before the default painter runs leaves only the
            // indicator background, with room for the number drawn below.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (stringFormat == null)
            {
                stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Far;
            }

            // The number is right-aligned, inset 4 from the right edge and 2 from the top. It is
            // the zero-based row handle, so the first row reads 0.
            Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), rect, stringFormat);
            // Setting Handled stops the grid from painting its own indicator over this drawing.
            e.Handled = true;
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            CodesysConnectionInfo info = view.GetRow(e.RowHandle) as CodesysConnectionInfo;
            if (info == null)
                return;

            // Gainsboro marks unconfigured rows, Red configured but disconnected, Orange connected
            // and overloaded, and PaleGreen all other connected rows; the color applies to every
            // cell of the row.
            e.Appearance.BackColor = (info.Configured) ? ((info.Connected) ? ((info.IsOverload)? Color.Orange : Color.PaleGreen) : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            if (info.Configured)
            { 
                // Text is chosen by the column's visible position, not its field. Positions 0 to 6
                // match the order the columns are added in InitializeComponent, and any other
                // position keeps its bound text.
                int colIndex = e.Column.VisibleIndex;
                switch (colIndex)
                {
                    default: return;
                    case 0://name
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.DisplayText = info.Name;
                        return;
                    case 1://nr of reconnects
                        e.DisplayText = info.NrReconnects.ToString();
                        return;
                    case 2://update int
                        // Times show one decimal and a ms suffix, e.g. 12.345 is shown as 12.3 ms.
                        e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                        return;
                    case 3: //act cycle
                        e.DisplayText = info.ActCycleTime.ToString("f1") + " ms";
                        return;
                    case 4: //avg cycle
                        e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms";
                        return;
                    case 5: //min cycle
                        // MinCycleTime reports 0 while the snapshot's minimum is still
                        // float.MaxValue, so this cell can read 0.0 ms.
                        e.DisplayText = info.MinCycleTime.ToString("f1") + " ms";
                        return;
                    case 6: //max cycle
                        e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms";
                        return;
                }
            }
            else
            {
                // Unconfigured rows show ? in every column.
                e.DisplayText = "?";
            }
        }

        private void m_ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only the grid gets row tooltips here; the other controls keep the super tips set in
            // InitializeComponent.
            if (e.SelectedControl != gridControl1)
                return;

            DevExpress.XtraGrid.Views.Grid.GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
            if (!info.InRow)
                return;

            // The tooltip is rebuilt only when the pointer enters a different row. On the same row
            // the cached toolTipInfo is reused, so a row that turns overloaded while hovered gets
            // its tooltip only after the pointer leaves and returns.
            if (hotIndex != info.RowHandle)
            {
                hotIndex = info.RowHandle;
                CodesysConnectionInfo data = view.GetRow(info.RowHandle) as CodesysConnectionInfo;
                // The key joins hit area and row handle so each row is a distinct tooltip target.
                // The text is the localized overload message formatted with the configured
                // UpdateTime.
                if (data != null && data.IsOverload)
                    toolTipInfo = new DevExpress.Utils.ToolTipControlInfo(info.HitTest.ToString() + info.RowHandle.ToString(), Utility.Utility.GetLangString("CodesysAnalyzerOverloadDetected", data.UpdateTime));
                else
                    toolTipInfo = null;
            }
            // Leaving e.Info unset means rows that are not overloaded show no tooltip.
            if (toolTipInfo != null)
            {
                e.Info = toolTipInfo;
            }
        }
        #endregion

    }
}
