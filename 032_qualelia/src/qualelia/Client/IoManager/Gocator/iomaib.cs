/*
 * Settings and diagnostics panel for a Gocator interface. LoadData copies the settings' Clear and
 * AllowInaccessible flags into two checkboxes, and ApplyData writes them back into the same
 * settings object. RequestDiagnose registers one Gocator diagnose request and keeps the returned
 * message id. OnDiagnoseMessage then copies matching replies into a fixed array of 16 row objects
 * bound to the grid, and the grid's custom-draw handlers render them with status colours and
 * units. Two buttons send a counter-reset command and open the Gocator log file on the server.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Gocator;
using qualelia.IoConfiguration;
using System.Collections.Generic;

public partial class GocatorInterfaceControl : UserControl, IIoSettingsControl, IDiagnoseClient
{
    /// <summary>
    /// Set by LoadData; ApplyData writes into it, so LoadData must run first.
    /// </summary>
    private GocatorInterfaceSettings m_settings;
    /// <summary>
    /// Id returned by SetRequests; replies with any other id are ignored. It stays 0 until a
    /// request succeeds.
    /// </summary>
    private int m_diagMsg;
    /// <summary>
    /// Bound to the grid once and updated in place, so the binding never needs to be reset.
    /// </summary>
    private GocatorConnectionInfo[] m_diagInfo;
    /// <summary>
    /// Created on first use in the indicator painter and right-aligned.
    /// </summary>
    private StringFormat m_format;
    private IContainer components;
    private CheckBox ckAllowInaccessible;
    private CheckBox ckClear;
    private GridControl gridControl1;
    private GridView gridView1;
    private GridColumn colName;
    private GridColumn colRcvOk;
    private GridColumn colError;
    private GridColumn colUnkError;
    private GridColumn colAct;
    private GridColumn colAvg;
    private GridColumn colMin;
    private GridColumn colMax;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private Button btResetCounters;
    private Button btOpenLogFile;

    public GocatorInterfaceControl()
    {
        InitializeComponent();

        // Always 16 rows; diagnose entries past the sixteenth are not shown.
        m_diagInfo = new GocatorConnectionInfo[16];
        for (int i = 0; i < m_diagInfo.Length; i++)
        {
            m_diagInfo[i] = new GocatorConnectionInfo();
        }
        gridControl1.DataSource = m_diagInfo;
        //Set all captions multi-line
        foreach (GridColumn col in gridView1.Columns)
            col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
    }

    #region IIoSettingsControl Members

    public void ApplyData()
    {
        m_settings.Clear = ckClear.Checked;
        m_settings.AllowInaccessible = ckAllowInaccessible.Checked;
    }

    public void LoadData(object mSettings, object mInterface)
    {
        m_settings = mSettings as GocatorInterfaceSettings;
        ckClear.Checked = m_settings.Clear;
        ckAllowInaccessible.Checked = m_settings.AllowInaccessible;
    }

    #endregion

    #region IDiagnoseClient Members

    /// <summary>
    /// Both interface members forward to the public methods below.
    /// </summary>
    void IDiagnoseClient.SetDiagnoseProvider(qualelia.IDiagnoseProvider provider) => RequestDiagnose(provider);
    void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => OnDiagnoseMessage(key, index, values);

    public void RequestDiagnose(qualelia.IDiagnoseProvider diagControl)
    {
        // Does nothing until settings are loaded and a provider exists.
        if (m_settings == null || diagControl == null)
            return;
        try
        {
            qualelia.DiagnoseRequest[] reqs = new qualelia.DiagnoseRequest[1];
            reqs[0] = new qualelia.DiagnoseRequest();
            reqs[0].RequestType = qualelia.DiagnoseRequestType.Gocator;
            // 250 is passed through to SetRequests as is. If the call throws, the exception is
            // swallowed and the previous id is kept.
            m_diagMsg = diagControl.SetRequests(reqs, 250);
        }
        catch (Exception)
        {
        }
    }

    public void OnDiagnoseMessage(string pClientID, int pMsgID, object[] pContents)
    {
        if (m_diagMsg != pMsgID)
            return;
        // Only a List of CGocatorConnDiag in the first slot is accepted; any other shape is
        // ignored.
        List<CGocatorConnDiag> diag = pContents[0] as List<CGocatorConnDiag>;
        if (diag == null)
            return;
        // Example: with 3 entries, rows 0 to 2 take them and rows 3 to 15 get null, so they draw
        // grey with "?".
        for (int i = 0; i < m_diagInfo.Length; i++)
        {
            if (i < diag.Count)
                m_diagInfo[i].UpdateInfo(diag[i]);
            else
                m_diagInfo[i].UpdateInfo(null);
        }
        // The row objects change in place without a change notification, so the view is repainted
        // explicitly.
        gridView1.Invalidate();
    }
    #endregion

    private void m_btResetCounters_Click(object sender, EventArgs e)
    {
        // Needs the extended provider interface; otherwise the click does nothing, and errors from
        // the command are ignored.
        var diagControl = Program.ConsoleForm.GetDiagnoseProvider(false) as qualelia.IDiagnoseProvider2;
        if (diagControl == null)
            return;
        try
        {
            diagControl.DoCommand(qualelia.DiagCommandType.ResetGocatorCounters, null);
        }
        catch (Exception)
        {
        }
    }

    private void m_btOpenLogFile_Click(object sender, EventArgs e)
    {
        // Passes the server log folder placeholder and file name to the console form.
        Program.ConsoleForm.OpenServerFile("%serverpath%log", "GocatorLog.txt");
    }

    #region GridView1 members

    #region "paint rows"

    private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        GridView view = sender as GridView;
        // Negative handles, such as the header row, keep the default painting.
        if (e.RowHandle < 0 || view == null)
        {
            return;
        }

        // Clears the default text and image and draws the background, then draws the row handle
        // right-aligned with a 2 px top offset and a 4 px right margin; row handle 0 shows "0".
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;
        e.Painter.DrawObject(e.Info);

        if (m_format == null)
        {
            m_format = new StringFormat();
            m_format.Alignment = StringAlignment.Far;
        }
        Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
        e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, m_format);
        // Marks the indicator as drawn so the grid does not paint over it.
        e.Handled = true;
    }

    private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        GridView view = sender as GridView;
        if (view == null)
            return;
        GocatorConnectionInfo info = view.GetRow(e.RowHandle) as GocatorConnectionInfo;
        if (info == null)
            return;
        // Unconfigured rows are grey; configured rows are pale green when connected and red
        // otherwise.
        e.Appearance.BackColor = info.Configured
            ? info.Connected ? Color.PaleGreen : Color.Red
            : Color.Gainsboro;
        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        // Cases follow VisibleIndex, so they match the columns only because column moving is
        // disabled. Times show one decimal: 12.34 becomes "12.3 ms".
        if (info.Configured)
            switch (e.Column.VisibleIndex)
            {
                case 0: //colName
                    e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    e.DisplayText = info.Name;
                    break;
                case 1: //colRcvOk
                    e.DisplayText = info.RcvOk.ToString();
                    break;
                case 2: //colErr
                    e.DisplayText = info.Errors.ToString();
                    break;
                case 3: //colUnkErr
                    e.DisplayText = info.UnkError.ToString();
                    break;
                case 4: //colAct
                    e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                    break;
                case 5: //colAvg
                    e.DisplayText = info.AvgUpdateTime.ToString("f1") + " ms";
                    break;
                case 6: //colMin
                    e.DisplayText = info.MinUpdateTime.ToString("f1") + " ms";
                    break;
                case 7: //colMax
                    e.DisplayText = info.MaxUpdateTime.ToString("f1") + " ms";
                    break;
            }
        else
            e.DisplayText = "?";
    }


    #endregion
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The grid is read-only, with no sorting, filtering, grouping or column moving, and its cells
    /// and row indicators are drawn by the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(GocatorInterfaceControl));
        this.ckAllowInaccessible = new CheckBox();
        this.ckClear = new CheckBox();
        this.gridControl1 = new GridControl();
        this.gridView1 = new GridView();
        this.colName = new GridColumn();
        this.colRcvOk = new GridColumn();
        this.colError = new GridColumn();
        this.colUnkError = new GridColumn();
        this.colAct = new GridColumn();
        this.colAvg = new GridColumn();
        this.colMin = new GridColumn();
        this.colMax = new GridColumn();
        this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
        this.btResetCounters = new Button();
        this.btOpenLogFile = new Button();
        ((ISupportInitialize)(this.gridControl1)).BeginInit();
        ((ISupportInitialize)(this.gridView1)).BeginInit();
        ((ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.SuspendLayout();
        // 
        // ckAllowInaccessible
        // 
        resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
        this.ckAllowInaccessible.Name = "ckAllowInaccessible";
        // 
        // ckClear
        // 
        resources.ApplyResources(this.ckClear, "ckClear");
        this.ckClear.Name = "ckClear";
        this.ckClear.UseVisualStyleBackColor = true;
        // 
        // gridControl1
        // 
        resources.ApplyResources(this.gridControl1, "gridControl1");
        this.gridControl1.MainView = this.gridView1;
        this.gridControl1.Name = "gridControl1";
        this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1});
        this.gridControl1.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
        // 
        // gridView1
        // 
        this.gridView1.ColumnPanelRowHeight = 40;
        this.gridView1.Columns.AddRange(new GridColumn[] {
            this.colName,
            this.colRcvOk,
            this.colError,
            this.colUnkError,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
        this.gridView1.FocusRectStyle = DrawFocusRectStyle.None;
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
        this.gridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
        this.gridView1.OptionsView.ShowGroupPanel = false;
        this.gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
        this.gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colRcvOk
        // 
        resources.ApplyResources(this.colRcvOk, "colRcvOk");
        this.colRcvOk.FieldName = "RcvOk";
        this.colRcvOk.Name = "colRcvOk";
        // 
        // colError
        // 
        this.colError.AppearanceCell.Options.UseTextOptions = true;
        this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colError, "colError");
        this.colError.FieldName = "Errors";
        this.colError.Name = "colError";
        // 
        // colUnkError
        // 
        resources.ApplyResources(this.colUnkError, "colUnkError");
        this.colUnkError.FieldName = "UnkError";
        this.colUnkError.Name = "colUnkError";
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
        // btResetCounters
        // 
        resources.ApplyResources(this.btResetCounters, "btResetCounters");
        this.btResetCounters.Name = "btResetCounters";
        this.btResetCounters.Click += new EventHandler(this.m_btResetCounters_Click);
        // 
        // btOpenLogFile
        // 
        resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
        this.btOpenLogFile.Name = "btOpenLogFile";
        this.btOpenLogFile.UseVisualStyleBackColor = true;
        this.btOpenLogFile.Click += new EventHandler(this.m_btOpenLogFile_Click);
        // 
        // GocatorInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.btOpenLogFile);
        this.Controls.Add(this.btResetCounters);
        this.Controls.Add(this.gridControl1);
        this.Controls.Add(this.ckAllowInaccessible);
        this.Controls.Add(this.ckClear);
        this.Name = "GocatorInterfaceControl";
        ((ISupportInitialize)(this.gridControl1)).EndInit();
        ((ISupportInitialize)(this.gridView1)).EndInit();
        ((ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}


namespace qualelia.Client.IoManager.Gocator
{
    /// <summary>
    /// Grid row wrapper around one diagnose entry; a null entry means "not configured", and every
    /// getter then returns a default.
    /// </summary>
    class GocatorConnectionInfo
    {
        /// <summary>
        /// Replaced by each UpdateInfo call, and null when that call passed null.
        /// </summary>
        CGocatorConnDiag diag;

        public GocatorConnectionInfo()
        {
        }

        public void UpdateInfo(CGocatorConnDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public bool Connected
        {
            // Short-circuits, so diag is never dereferenced while it is null.
            get { return Configured && diag.Connected; }
        }

        public string Name
        {
            get { return Configured ? diag.Name : "?"; }
        }

        public int RcvOk
        {
            get { return Configured ? diag.ReadOk : 0; }
        }

        public int UnkError
        {
            get { return Configured ? diag.UnkErrors : 0; }
        }

        public int Errors
        {
            get { return Configured ? diag.ReadErrors : 0; }
        }

        public float ActUpdateTime
        {
            get { return Configured ? diag.ActUpdate : 0; }
        }

        public float AvgUpdateTime
        {
            get { return Configured ? diag.AvgUpdate : 0; }
        }

        public float MinUpdateTime
        {
            // A MinUpdate equal to float.MaxValue reads as 0, like an unconfigured row.
            get { return (Configured && (diag.MinUpdate < float.MaxValue)) ? diag.MinUpdate : 0; }
        }

        public float MaxUpdateTime
        {
            get { return Configured ? diag.MaxUpdate : 0; }
        }
    }
}
