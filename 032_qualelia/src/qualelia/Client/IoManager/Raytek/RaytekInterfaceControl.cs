/*
 * Edits two flags of a RaytekInterface and shows per-connection diagnostics in a read-only grid.
 * InitControl copies Clear and AllowInaccessible into the checkboxes and EndEdit writes them back,
 * so InitControl must run first. RequestDiagInfo registers one RaytekConnDiag request and
 * remembers its id. ReceiveDiagInfo accepts only replies with that id, loads the returned records
 * into a fixed set of 16 row wrappers bound to the grid, and invalidates the view. The custom-draw
 * handlers then colour each row by its configured and connected state and format its cells.
 */
using qualelia.Client;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Principal;
using qualelia;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraEditors;


namespace qualelia.Client.IoManager.Raytek
{
    /// <summary>
    /// Wraps one connection's diagnostic record as a grid row; while the record is null the slot
    /// counts as unconfigured, and every property returns "?" or zero instead of dereferencing it.
    /// </summary>
    class RaytekConnectionInfo
    {
        private IoConfiguration.CRaytekConnDiag diag;

        public RaytekConnectionInfo()
        { }

        public void UpdateInfo(IoConfiguration.CRaytekConnDiag diag)
        {
            // Keeps the reference as given, so passing null turns the row back into an
            // unconfigured slot.
            this.diag = diag;
        }
        public bool Configured
        {
            get { return (null != diag); }
        }

        public bool Connected
        {
            get { return (Configured && diag.Connected); }
        }

        public string Name
        {
            get { return Configured ? diag.Name : "?"; }
        }

        public string Address
        {
            get { return Configured ? diag.Address : "?"; }
        }

        public int Errors
        {
            get { return Configured ? diag.ReadErrors : 0; }
        }

        public float ActUpdateTime
        {
            get { return Configured ? diag.ActUpdate : 0.0f; }
        }

        public float AvgUpdateTime
        {
            get { return Configured ? diag.AvgUpdate : 0.0f; }
        }

        public float MinUpdateTime
        {
            // A minimum still equal to float.MaxValue is reported as 0 rather than as a huge
            // number.
            get { return Configured && diag.MinUpdate < float.MaxValue ? diag.MinUpdate : 0.0f; }
        }

        public float MaxUpdateTime
        {
            get { return Configured ? diag.MaxUpdate : 0.0f; }
        }

    }

    partial class RaytekInterfaceControl : UserControl, IIoConfigurationControl, IDiagnosticsControl
    {
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colError;
        private DevExpress.XtraGrid.Columns.GridColumn colAct;
        private DevExpress.XtraGrid.Columns.GridColumn colMin;
        private DevExpress.XtraGrid.Columns.GridColumn colMax;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.Columns.GridColumn colAvg;
        private System.Windows.Forms.CheckBox ckClear;
        private System.Windows.Forms.CheckBox ckAllowInaccessible;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraGrid.Columns.GridColumn collAddress;
        private System.ComponentModel.IContainer components;

        private StringFormat sf;

        /// <summary>
        /// Always 16 rows: replies with more records are cut off, and slots past the reply length
        /// are reset to unconfigured.
        /// </summary>
        private RaytekConnectionInfo[] conninfo;

        public RaytekInterfaceControl()
        {
            InitializeComponent();

            conninfo = new RaytekConnectionInfo[16];
            for (int i = 0; i < conninfo.Length; ++i)
                conninfo[i] = new RaytekConnectionInfo();

            // The array itself is the data source, so later updates change the row objects in
            // place and only need a redraw, not a rebinding.
            gridControl1.DataSource = conninfo;

            // Captions loaded from resources contain the literal characters
            // backslash-r-backslash-n; replacing them with a real line break lets the header text
            // wrap.
            foreach (GridColumn col in gridView1.Columns)
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RaytekInterfaceControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.collAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAct = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAvg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.btResetCounters = new System.Windows.Forms.Button();
            this.ckClear = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ToolTipController = this.toolTipController1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.collAddress,
            this.colError,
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
            // collAddress
            // 
            resources.ApplyResources(this.collAddress, "collAddress");
            this.collAddress.FieldName = "Address";
            this.collAddress.Name = "collAddress";
            // 
            // colError
            // 
            this.colError.AppearanceCell.Options.UseTextOptions = true;
            this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colError, "colError");
            this.colError.FieldName = "Errors";
            this.colError.Name = "colError";
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActUpdateTime";
            this.colAct.Name = "colAct";
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgUpdateTime";
            this.colAvg.Name = "colAvg";
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinUpdateTime";
            this.colMin.Name = "colMin";
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxUpdateTime";
            this.colMax.Name = "colMax";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // toolTipController1
            // 
            this.toolTipController1.InitialDelay = 1;
            this.toolTipController1.ReshowDelay = 1;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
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
            // ckAllowInaccessible
            // 
            resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
            this.ckAllowInaccessible.Name = "ckAllowInaccessible";
            // 
            // RaytekInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckAllowInaccessible);
            this.Controls.Add(this.ckClear);
            this.Controls.Add(this.btResetCounters);
            this.Controls.Add(this.gridControl1);
            this.Name = "RaytekInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region IIoConfigurationControl Members

        /// <summary>
        /// Set by InitControl; EndEdit dereferences it, and RequestDiagInfo does nothing while it
        /// is null.
        /// </summary>
        private RaytekInterface rtk;

        /// <summary>
        /// Copies the checkbox states back into the component; throws if InitControl has not set
        /// rtk.
        /// </summary>
        public void EndEdit()
        {
            rtk.Clear = ckClear.Checked;
            rtk.AllowInaccessible = ckAllowInaccessible.Checked;
        }

        public void InitControl(object component, object propertyStore)
        {
            // The as cast yields null for any other component type, and the next line then throws.
            rtk = component as RaytekInterface;
            ckClear.Checked = rtk.Clear;
            ckAllowInaccessible.Checked = rtk.AllowInaccessible;
        }
        #endregion

        #region IDiagnosticsControl Members

        /// <summary>
        /// Id returned by the most recent SetRequests; ReceiveDiagInfo ignores replies carrying any
        /// other id.
        /// </summary>
        private int reqid;

        public void RequestDiagInfo(IDiagnoseProvider diag)
        {
            if (null == rtk || null == diag)
                return;
            try
            {
                DiagnoseRequest[] reqs = new DiagnoseRequest[1];
                reqs[0] = new DiagnoseRequest();
                reqs[0].RequestType = DiagnoseRequestType.RaytekConnDiag;
                // Each call replaces the stored id, so replies to earlier requests are dropped
                // from then on.
                reqid = diag.SetRequests(reqs, 250);
            }
            catch (Exception)
            {
                //communication might no be possible, but still configuration should be possible
                //ignore all errors here
                return;
            }
        }

        public void ReceiveDiagInfo(string servername, int rid, object[] serverinfo)
        {
            if (reqid != rid)
                return;

            // Only the first element of serverinfo is read; if it is not an array of
            // CRaytekConnDiag the reply is ignored and the grid keeps its old values.
            IoConfiguration.CRaytekConnDiag[] dv = serverinfo[0] as IoConfiguration.CRaytekConnDiag[];
            if (null == dv)
                return;
            // Example: a reply with 3 records fills rows 0 to 2 and marks rows 3 to 15
            // unconfigured, which then draw grey with "?".
            for (int i = 0; i < conninfo.Length; ++i)
            {
                if (i < dv.Length)
                    conninfo[i].UpdateInfo(dv[i]);
                else
                    conninfo[i].UpdateInfo(null);
            }
            // RaytekConnectionInfo raises no change notifications, so the view has to be redrawn
            // explicitly to show the new values.
            gridView1.Invalidate();
        }

        #endregion

        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // If the provider does not implement IDiagnoseProvider2 the click does nothing, and
            // any exception from the command is swallowed.
            IDiagnoseProvider2 prov = IoConfigurationControl.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
            if (null == prov)
                return;
            try
            {
                prov.DoCommand(DiagCommandType.RaytekResetConnDiag, null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the indicator content with the row handle as a right-aligned number: the
        /// default background is painted first with its text and image cleared, then the number is
        /// drawn on top. Negative handles keep the default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || null == view)
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Created once on first use and reused for every indicator cell.
            if (null == sf)
            {
                sf = new StringFormat();
                sf.Alignment = StringAlignment.Far;
            }
            // Moves the text 2 pixels down and keeps it 4 pixels from the right edge.
            Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), bounds, sf);
            e.Handled = true;
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (null == view)
                return;

            RaytekConnectionInfo row = view.GetRow(e.RowHandle) as RaytekConnectionInfo;
            if (null == row)
                return;

            // Grey for a slot without a record, pale green for a connected one, red for one that
            // is configured but not connected.
            e.Appearance.BackColor = row.Configured ? (row.Connected ? Color.PaleGreen : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            if (row.Configured)
            {
                // Text is picked by visible position, not by field name, so this switch depends on
                // the designer's column order (Name, Address, Errors, Act, Avg, Min, Max);
                // InitializeComponent turns column moving off, which keeps that order fixed.
                int visid = e.Column.VisibleIndex;
                switch (visid)
                {
                    case 0:
                        // Name and Address are left-aligned; the numeric columns keep the centring
                        // set above.
                        e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        e.DisplayText = row.Name;
                        break;
                    case 1:
                        e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        e.DisplayText = row.Address;
                        break;
                    case 2:
                        e.DisplayText = row.Errors.ToString();
                        break;
                    case 3:
                        // f1 rounds to one decimal, so an update time of 12.34 is shown as 12.3
                        // ms.
                        e.DisplayText = row.ActUpdateTime.ToString("f1") + " ms";
                        break;
                    case 4:
                        e.DisplayText = row.AvgUpdateTime.ToString("f1") + " ms";
                        break;
                    case 5:
                        e.DisplayText = row.MinUpdateTime.ToString("f1") + " ms";
                        break;
                    case 6:
                        e.DisplayText = row.MaxUpdateTime.ToString("f1") + " ms";
                        break;
                }
            }
            else
                e.DisplayText = "?";
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
        }
    }
}
