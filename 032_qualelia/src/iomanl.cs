/*
 * Shows OPC UA client connection diagnostics in a banded grid and edits the client flags and the
 * certificate of a config object. iomax must run first: it loads the config into the checkboxes,
 * attaches a layout saver keyed by the config, and binds the certificate selector. iomay writes
 * the checkbox states back and unbinds the selector. ionl sends one diagnose request and stores
 * its id. iomac accepts only the reply carrying that id, copies it into a fixed set of 256 rows,
 * and repaints. CustomDrawCell then colours and formats each cell from its row object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using System.Collections.Generic;
using qualelia.Client.IoManager;


/// <summary>Defines the GUI</summary>
class iomanl : UserControl, iomid, iomih
{
    /// <summary>
    /// Created in the constructor in place of cbDummy; bound in iomax and unbound in iomay.
    /// </summary>
    private qualelia.Client.CertificateComboBox certificateSelector;
    /// <summary>
    /// Assigned only by iomax; null until then, so ionl does nothing before iomax runs.
    /// </summary>
    private iocanf config;


    /// <summary>
    /// Picks the first band caption, the request Id (1 when true, 0 when false) and the flag passed
    /// with the reset command.
    /// </summary>
    private bool isOutput;
    /// <summary>
    /// Tied to one profile name; iomax replaces it when the config's key changes.
    /// </summary>
    protected jallaNex.BandedGridLayoutManager layoutSaver;
    /// <summary>
    /// Id returned by the last SetRequests call; iomac drops replies with any other id.
    /// </summary>
    private int requestId = 0;

    /// <summary>
    /// Fixed rows used as the grid data source, so the row count never changes; unused rows are
    /// cleared with UpdateInfo(null).
    /// </summary>
    OpcUA.OpcUAClientConnectionInfo[] connections;

    /// <summary>
    /// Created on the first indicator draw and reused afterwards; right-aligns row numbers.
    /// </summary>
    StringFormat indicatorFormat;

    private System.ComponentModel.IContainer components;
    private GridBand gridBand1;
    private BandedGridColumn colName;
    private BandedGridColumn colError;
    private BandedGridColumn colMsgCount;
    private BandedGridColumn colKeepAliveCount;
    private BandedGridColumn colAct;
    private BandedGridColumn colAvg;
    private BandedGridColumn colMin;
    private BandedGridColumn colMax;
    private GridBand bandEndpoint;
    private BandedGridColumn colEndpoint;
    private GridBand gridBand2;
    private GridBand gridBand5;
    private BandedGridColumn colDataSize;
    private GridBand gridBand3;
    private GridBand gridBand13;
    private GridBand gbRespTimeHeader;
    private GridBand gridBand6;
    private GridBand gridBand7;
    private GridBand gridBand8;
    private GridBand gridBand9;
    private GridBand gbSendDurationHeader;
    private GridBand gridBand4;
    private BandedGridColumn colActDur;
    private GridBand gridBand10;
    private BandedGridColumn colAvgDur;
    private GridBand gridBand11;
    private BandedGridColumn colMinDur;
    private GridBand gridBand12;
    private BandedGridColumn colMaxDur;
    private BandedGridView bandedGridView1;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private CheckBox ckAllowInaccessibleSymbols;
    private Panel tabConn;
    private Panel pnlGridControl;
    private CheckBox ckStackDebug;
    private Panel pnlDebug;
    private Panel pnlConfig;
    private CheckBox ckAllowInaccessible;
    private Button btOpenLogFile;
    private ComboBox cbDummy;
    private Label lbCertificate;
    private CheckBox ckClear;
    private Button btResetCounters;

    public iomanl(bool isOutput)
    {
        InitializeComponent();
        //for some reason the layout doesnt always work well when using zh language
        if (System.Globalization.CultureInfo.CurrentUICulture.Name == "zh-Hans")
        {
            // Fixed heights for the zh-Hans UI culture replace the heights set from resources.
            pnlConfig.Height = 70;
            pnlDebug.Height = 23;
        }

        this.isOutput = isOutput;

        gbRespTimeHeader.Caption = global::iomf.ioma(isOutput ? "SendInterval" : "ResponseTime");
        // The duration columns have no FieldName, so their text comes only from CustomDrawCell;
        // this band and the endpoint band start hidden.
        gbSendDurationHeader.Visible = false;
        bandEndpoint.Visible = false;

        // With more than 256 reported clients, iomac's loop stops at this length and the extra
        // clients are not shown.
        connections = new OpcUA.OpcUAClientConnectionInfo[256];
        for (int i = 0; i < connections.Length; ++i)
        {
            connections[i] = new OpcUA.OpcUAClientConnectionInfo();
        }

        gridControl1.DataSource = connections;

        foreach (GridBand band in bandedGridView1.Bands)
        {
            // Resource captions hold a literal backslash-r-backslash-n, which is turned into a
            // real line break here.
            band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
        }

        foreach (GridColumn col in bandedGridView1.Columns)
        {
            col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
        }

        certificateSelector = qualelia.Client.CertificateComboBox.ReplaceComboBox(cbDummy, "");
    }

    /// <summary>
    /// Reads config without a null check, so it needs an earlier iomax call.
    /// </summary>
    public void iomay()
    {

        config.ioca = ckClear.Checked;
        config.iocb = ckAllowInaccessible.Checked;
        config.iock = ckAllowInaccessibleSymbols.Checked;
        config.ioccx = ckStackDebug.Checked;
        certificateSelector.Unbind();
    }

    /// <summary>
    /// data must be an iocanf, because the next lines dereference config.
    /// </summary>
    public void iomax(object data, object context)
    {

        config = data as iocanf;

        ckClear.Checked = config.ioca;
        ckAllowInaccessible.Checked = config.iocb;
        ckAllowInaccessibleSymbols.Checked = config.iock;
        ckStackDebug.Checked = config.ioccx;
        // The debug panel shows when stack debug is on or when Shift is held at the moment of
        // loading.
        pnlDebug.Visible = config.ioccx || System.Windows.Forms.Control.ModifierKeys.HasFlag(Keys.Shift);

        // If iokf prints as "A", the profile key is "A_Connections".
        string layoutKey = config.iokf.ToString() + "_Connections";

        // A saver for a different key is detached and dropped so that a new one is created for
        // this key; a saver for the same key is kept and reloads its layout.
        if (layoutSaver != null && layoutSaver.ProfileName != layoutKey)
        {
            layoutSaver.Detach();
            layoutSaver = null;
        }

        if (layoutSaver == null)
        {
            layoutSaver = new jallaNex.BandedGridLayoutManager(bandedGridView1, layoutKey, 1);
        }
        else
        {
            layoutSaver.LoadLayout();
        }

        certificateSelector.Bind(new DefaultContextHandler(), config);
    }

    /// <summary>
    /// Sends a single GetOpcUAClientConnections request with 250 as the second argument; any
    /// exception is swallowed and requestId keeps its old value.
    /// </summary>
    public void ionl(qualelia.IDiagnoseProvider provider)
    {
        if (config == null || provider == null) return;
        try
        {
            qualelia.DiagnoseRequest[] request = new qualelia.DiagnoseRequest[1];

            request[0] = new qualelia.DiagnoseRequest();
            request[0].RequestType = qualelia.DiagnoseRequestType.GetOpcUAClientConnections;
            request[0].Id = isOutput ? 1 : 0;

            requestId = provider.SetRequests(request, 250);
        }
        catch (Exception)
        {
        }
    }

    public void iomac(string source, int id, object[] results)
    {
        // Replies to older or other requests are ignored.
        if (requestId != id) return;

        List<qualelia.IoConfiguration.COpcUAClientConnDiag> clients =
            results[0] as List<qualelia.IoConfiguration.COpcUAClientConnDiag>;

        // If the first result is not a list of client diagnostics, the rows keep their previous
        // values.
        if (clients == null) return;


        // For 3 reported clients, rows 0 to 2 take their data and rows 3 to 255 are reset.
        for (int i = 0; i < connections.Length; ++i)
        {
            if (i < clients.Count)
            {
                connections[i].UpdateInfo(clients[i]);
            }
            else
            {
                connections[i].UpdateInfo(null);
            }
        }

        // The row objects are updated in place, so the view is invalidated to force a repaint.
        bandedGridView1.Invalidate();
    }

    private void btResetCounters_Click(object sender, System.EventArgs e)
    {
        // Does nothing if the returned provider does not implement IDiagnoseProvider3; a failed
        // command is swallowed.
        qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
        if (provider == null) return;
        try
        {
            provider.DoCommand(qualelia.DiagCommandType.ResetOpcUAClientDiagnostics, isOutput);
        }
        catch (Exception)
        {
        }
    }

    private void btOpenLogFile_Click(object sender, System.EventArgs e)
    {
        // Opens OpcUAClientLog.txt in the log folder under the %serverpath% placeholder.
        iomjp.ape.iomhy("%serverpath%log", "OpcUAClientLog.txt");
    }

    /// <summary>
    /// Draws the row handle as the indicator text, so the first data row shows 0. Negative handles
    /// keep the default drawing.
    /// </summary>
    private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        GridView view = sender as GridView;
        if (e.RowHandle < 0 || view == null) return;

        // Clears the default text and image, then paints only the indicator background before the
        // number is drawn.
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;
        e.Painter.DrawObject(e.Info);

        if (indicatorFormat == null)
        {
            indicatorFormat = new StringFormat();
            indicatorFormat.Alignment = StringAlignment.Far;
        }

        // Text starts 2 px lower and ends 4 px short of the right edge.
        Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
        e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, indicatorFormat);
        e.Handled = true;
    }

    /// <summary>
    /// Sets the text of each cell by comparing its column, because the duration columns are
    /// unbound. Each cell is centred unless changed below.
    /// </summary>
    private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        GridView view = sender as GridView;
        if (view == null) return;

        OpcUA.OpcUAClientConnectionInfo info = view.GetRow(e.RowHandle) as OpcUA.OpcUAClientConnectionInfo;
        if (info == null) return;

        // Pale green means configured and connected, red means configured but not connected, and
        // grey means unconfigured.
        e.Appearance.BackColor = info.Configured ? (info.Connected ? Color.PaleGreen : Color.Red) : Color.Gainsboro;
        e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

        if (info.Configured)
        {
            // Only the name column is left-aligned.
            if (e.Column == colName)
            {
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                e.DisplayText = info.Name;
                return;
            }
            if (e.Column == colEndpoint)
            {
                e.DisplayText = info.EndPoint;
                return;
            }

            if (e.Column == colError)
            {
                e.DisplayText = info.NrErrors.ToString();
                return;
            }

            if (e.Column == colDataSize)
            {
                e.DisplayText = info.DataSize;
                return;
            }
            if (e.Column == colMsgCount)
            {
                e.DisplayText = info.NrMessages.ToString();
                return;
            }

            if (e.Column == colKeepAliveCount)
            {
                e.DisplayText = info.NrKeepAlive.ToString();
                return;
            }

            if (e.Column == colAct)
            {
                // Times show one decimal place plus " ms", so 12.345 is shown as "12.3 ms", using
                // the current culture's decimal separator.
                e.DisplayText = info.ActCycleTime.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colAvg)
            {
                e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colMin)
            {
                e.DisplayText = info.MinCycleTime.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colMax)
            {
                e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colActDur)
            {
                e.DisplayText = info.ActDuration.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colAvgDur)
            {
                e.DisplayText = info.AvgDuration.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colMinDur)
            {
                e.DisplayText = info.MinDuration.ToString("f1") + " ms";
                return;
            }

            if (e.Column == colMaxDur)
            {
                e.DisplayText = info.MaxDuration.ToString("f1") + " ms";
                return;
            }
        }
        else
        {
            // Every column of an unconfigured row shows "?".
            e.DisplayText = "?";
        }
    }

    /// <summary> Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container when disposing is true, then lets the base class clean
        // up.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer generated code

    ///<summary>
    ///Required method for Designer support - do not modify
    ///the contents of this method with the code editor.
    ///</summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomanl));
        btOpenLogFile = new System.Windows.Forms.Button();
        ckAllowInaccessible = new System.Windows.Forms.CheckBox();
        ckClear = new System.Windows.Forms.CheckBox();
        btResetCounters = new System.Windows.Forms.Button();
        colMax = new BandedGridColumn();
        colMin = new BandedGridColumn();
        colAvg = new BandedGridColumn();
        colAct = new BandedGridColumn();
        colMsgCount = new BandedGridColumn();
        colDataSize = new BandedGridColumn();
        colError = new BandedGridColumn();
        colName = new BandedGridColumn();
        bandedGridView1 = new BandedGridView();
        gridBand1 = new GridBand();
        bandEndpoint = new GridBand();
        colEndpoint = new BandedGridColumn();
        gridBand2 = new GridBand();
        gridBand5 = new GridBand();
        gridBand3 = new GridBand();
        gridBand13 = new GridBand();
        colKeepAliveCount = new BandedGridColumn();
        gbRespTimeHeader = new GridBand();
        gridBand6 = new GridBand();
        gridBand7 = new GridBand();
        gridBand8 = new GridBand();
        gridBand9 = new GridBand();
        gbSendDurationHeader = new GridBand();
        gridBand4 = new GridBand();
        colActDur = new BandedGridColumn();
        gridBand10 = new GridBand();
        colAvgDur = new BandedGridColumn();
        gridBand11 = new GridBand();
        colMinDur = new BandedGridColumn();
        gridBand12 = new GridBand();
        colMaxDur = new BandedGridColumn();
        gridControl1 = new DevExpress.XtraGrid.GridControl();
        ckAllowInaccessibleSymbols = new System.Windows.Forms.CheckBox();
        tabConn = new System.Windows.Forms.Panel();
        pnlGridControl = new System.Windows.Forms.Panel();
        pnlDebug = new System.Windows.Forms.Panel();
        ckStackDebug = new System.Windows.Forms.CheckBox();
        pnlConfig = new System.Windows.Forms.Panel();
        lbCertificate = new System.Windows.Forms.Label();
        cbDummy = new System.Windows.Forms.ComboBox();

        ((System.ComponentModel.ISupportInitialize)(bandedGridView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(gridControl1)).BeginInit();
        tabConn.SuspendLayout();
        pnlGridControl.SuspendLayout();
        pnlDebug.SuspendLayout();
        pnlConfig.SuspendLayout();
        SuspendLayout();

        resources.ApplyResources(btOpenLogFile, "btOpenLogFile");
        btOpenLogFile.Name = "btOpenLogFile";
        btOpenLogFile.UseVisualStyleBackColor = true;
        btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);

        resources.ApplyResources(ckAllowInaccessible, "ckAllowInaccessible");
        ckAllowInaccessible.Name = "ckAllowInaccessible";

        resources.ApplyResources(ckClear, "ckClear");
        ckClear.Name = "ckClear";
        ckClear.UseVisualStyleBackColor = true;

        resources.ApplyResources(btResetCounters, "btResetCounters");
        btResetCounters.Name = "btResetCounters";
        btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);

        // 
        // colMax
        // 
        colMax.AppearanceCell.Options.UseTextOptions = true;
        colMax.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colMax, "colMax");
        colMax.FieldName = "MaxCycleTime";
        colMax.Name = "colMax";
        // 
        // colMin
        // 
        colMin.AppearanceCell.Options.UseTextOptions = true;
        colMin.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colMin, "colMin");
        colMin.FieldName = "MinCycleTime";
        colMin.Name = "colMin";
        // 
        // colAvg
        // 
        colAvg.AppearanceCell.Options.UseTextOptions = true;
        colAvg.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colAvg, "colAvg");
        colAvg.FieldName = "AvgCycleTime";
        colAvg.Name = "colAvg";
        // 
        // colAct
        // 
        colAct.AppearanceCell.Options.UseTextOptions = true;
        colAct.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colAct, "colAct");
        colAct.FieldName = "ActCycleTime";
        colAct.Name = "colAct";
        // 
        // colMsgCount
        // 
        colMsgCount.AppearanceCell.Options.UseTextOptions = true;
        colMsgCount.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colMsgCount, "colMsgCount");
        colMsgCount.FieldName = "NrMessages";
        colMsgCount.Name = "colMsgCount";
        // 
        // colDataSize
        // 
        colDataSize.AppearanceCell.Options.UseTextOptions = true;
        colDataSize.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colDataSize, "colDataSize");
        colDataSize.FieldName = "DataSize";
        colDataSize.Name = "colDataSize";
        // 
        // colError
        // 
        colError.AppearanceCell.Options.UseTextOptions = true;
        colError.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colError, "colError");
        colError.FieldName = "NrErrors";
        colError.Name = "colError";
        resources.ApplyResources(colName, "colName");
        colName.FieldName = "Name";
        colName.Name = "colName";
        bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[]{
            gridBand1,
            bandEndpoint,
            gridBand2,
            gridBand5,
            gridBand3,
            gridBand13,
            gbRespTimeHeader,
            gbSendDurationHeader});
        bandedGridView1.ColumnPanelRowHeight = 40;
        bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[]{
            colName,
            colError,
            colMsgCount,
            colKeepAliveCount,
            colAct,
            colAvg,
            colMin,
            colMax,
            colActDur,
            colAvgDur,
            colMinDur,
            colMaxDur,
            colDataSize,
            colEndpoint});
        bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        bandedGridView1.GridControl = gridControl1;
        bandedGridView1.IndicatorWidth = 28;


        bandedGridView1.Name = "bandedGridView1";
        bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
        bandedGridView1.OptionsBehavior.Editable = false;
        bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
        bandedGridView1.OptionsCustomization.AllowFilter = false;
        bandedGridView1.OptionsCustomization.AllowGroup = false;
        bandedGridView1.OptionsCustomization.AllowSort = false;
        bandedGridView1.OptionsMenu.EnableColumnMenu = false;
        bandedGridView1.OptionsMenu.EnableFooterMenu = false;
        bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
        bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
        bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
        bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
        bandedGridView1.OptionsView.ShowColumnHeaders = false;
        bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        bandedGridView1.OptionsView.ShowGroupPanel = false;
        bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.bandedGridView1_CustomDrawRowIndicator);
        bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.bandedGridView1_CustomDrawCell);
        resources.ApplyResources(gridBand1, "gridBand1");
        gridBand1.Columns.Add(colName);
        gridBand1.OptionsBand.AllowMove = false;
        gridBand1.VisibleIndex = 0;
        resources.ApplyResources(bandEndpoint, "bandEndpoint");
        bandEndpoint.Columns.Add(colEndpoint);
        bandEndpoint.OptionsBand.AllowMove = false;
        bandEndpoint.VisibleIndex = 1;
        colEndpoint.AppearanceCell.Options.UseTextOptions = true;
        colEndpoint.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colEndpoint, "colEndpoint");
        colEndpoint.FieldName = "EndPoint";
        colEndpoint.Name = "colEndpoint";
        resources.ApplyResources(gridBand2, "gridBand2");
        gridBand2.Columns.Add(colError);
        gridBand2.OptionsBand.AllowMove = false;
        gridBand2.VisibleIndex = 2;
        resources.ApplyResources(gridBand5, "gridBand5");
        gridBand5.Columns.Add(colDataSize);
        gridBand5.OptionsBand.AllowMove = false;
        gridBand5.VisibleIndex = 3;
        resources.ApplyResources(gridBand3, "gridBand3");
        gridBand3.Columns.Add(colMsgCount);
        gridBand3.OptionsBand.AllowMove = false;
        gridBand3.VisibleIndex = 4;
        resources.ApplyResources(gridBand13, "gridBand13");
        gridBand13.Columns.Add(colKeepAliveCount);
        gridBand13.OptionsBand.AllowMove = false;
        gridBand13.VisibleIndex = 5;
        colKeepAliveCount.AppearanceCell.Options.UseTextOptions = true;
        colKeepAliveCount.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
        resources.ApplyResources(colKeepAliveCount, "colKeepAliveCount");
        colKeepAliveCount.FieldName = "NrKeepAlive";
        colKeepAliveCount.Name = "colKeepAliveCount";
        resources.ApplyResources(gbRespTimeHeader, "gbRespTimeHeader");
        gbRespTimeHeader.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[]{
            gridBand6,
            gridBand7,
            gridBand8,
            gridBand9});
        gbRespTimeHeader.OptionsBand.AllowMove = false;
        gbRespTimeHeader.VisibleIndex = 6;
        resources.ApplyResources(gridBand6, "gridBand6");
        gridBand6.Columns.Add(colAct);
        gridBand6.OptionsBand.AllowMove = false;
        gridBand6.VisibleIndex = 0;
        resources.ApplyResources(gridBand7, "gridBand7");
        gridBand7.Columns.Add(colAvg);
        gridBand7.OptionsBand.AllowMove = false;
        gridBand7.VisibleIndex = 1;
        resources.ApplyResources(gridBand8, "gridBand8");
        gridBand8.Columns.Add(colMin);
        gridBand8.OptionsBand.AllowMove = false;
        gridBand8.VisibleIndex = 2;
        resources.ApplyResources(gridBand9, "gridBand9");
        gridBand9.Columns.Add(colMax);
        gridBand9.OptionsBand.AllowMove = false;
        gridBand9.VisibleIndex = 3;
        resources.ApplyResources(gbSendDurationHeader, "gbSendDurationHeader");
        gbSendDurationHeader.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[]{
            gridBand4,
            gridBand10,
            gridBand11,
            gridBand12});
        gbSendDurationHeader.OptionsBand.AllowMove = false;
        gbSendDurationHeader.VisibleIndex = 7;
        resources.ApplyResources(gridBand4, "gridBand4");
        gridBand4.Columns.Add(colActDur);
        gridBand4.OptionsBand.AllowMove = false;
        gridBand4.VisibleIndex = 0;
        resources.ApplyResources(colActDur, "colActDur");
        colActDur.Name = "colActDur";
        resources.ApplyResources(gridBand10, "gridBand10");
        gridBand10.Columns.Add(colAvgDur);
        gridBand10.OptionsBand.AllowMove = false;
        gridBand10.VisibleIndex = 1;
        resources.ApplyResources(colAvgDur, "colAvgDur");
        colAvgDur.Name = "colAvgDur";
        resources.ApplyResources(gridBand11, "gridBand11");
        gridBand11.Columns.Add(colMinDur);
        gridBand11.OptionsBand.AllowMove = false;
        gridBand11.VisibleIndex = 2;
        resources.ApplyResources(colMinDur, "colMinDur");
        colMinDur.Name = "colMinDur";
        resources.ApplyResources(gridBand12, "gridBand12");
        gridBand12.Columns.Add(colMaxDur);
        gridBand12.OptionsBand.AllowMove = false;
        gridBand12.VisibleIndex = 3;
        resources.ApplyResources(colMaxDur, "colMaxDur");
        colMaxDur.Name = "colMaxDur";


        resources.ApplyResources(gridControl1, "gridControl1");
        gridControl1.MainView = bandedGridView1;
        gridControl1.Name = "gridControl1";
        gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]{ bandedGridView1 });


        resources.ApplyResources(ckAllowInaccessibleSymbols, "ckAllowInaccessibleSymbols");
        ckAllowInaccessibleSymbols.Name = "ckAllowInaccessibleSymbols";


        tabConn.Controls.Add(pnlGridControl);
        tabConn.Controls.Add(pnlDebug);
        tabConn.Controls.Add(pnlConfig);
        resources.ApplyResources(tabConn, "tabConn");
        tabConn.Name = "tabConn";

        pnlGridControl.Controls.Add(gridControl1);
        resources.ApplyResources(pnlGridControl, "pnlGridControl");
        pnlGridControl.Name = "pnlGridControl";
        pnlDebug.Controls.Add(ckStackDebug);
        resources.ApplyResources(pnlDebug, "pnlDebug");
        pnlDebug.Name = "pnlDebug";
        resources.ApplyResources(ckStackDebug, "ckStackDebug");
        ckStackDebug.Name = "ckStackDebug";
        ckStackDebug.UseVisualStyleBackColor = true;
        pnlConfig.Controls.Add(lbCertificate);
        pnlConfig.Controls.Add(cbDummy);
        pnlConfig.Controls.Add(ckClear);
        pnlConfig.Controls.Add(btResetCounters);
        pnlConfig.Controls.Add(ckAllowInaccessibleSymbols);
        pnlConfig.Controls.Add(ckAllowInaccessible);
        pnlConfig.Controls.Add(btOpenLogFile);
        resources.ApplyResources(pnlConfig, "pnlConfig");
        pnlConfig.Name = "pnlConfig";
        resources.ApplyResources(lbCertificate, "lbCertificate");
        lbCertificate.Name = "lbCertificate";
        resources.ApplyResources(cbDummy, "cbDummy");
        cbDummy.FormattingEnabled = true;
        cbDummy.Name = "cbDummy";
        //
        // OpcUAClientInterfaceControl
        //
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(tabConn);
        Name = "OpcUAClientInterfaceControl";
        ((System.ComponentModel.ISupportInitialize)(bandedGridView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(gridControl1)).EndInit();
        tabConn.ResumeLayout(false);
        pnlGridControl.ResumeLayout(false);
        pnlDebug.ResumeLayout(false);
        pnlDebug.PerformLayout();
        pnlConfig.ResumeLayout(false);
        pnlConfig.PerformLayout();
        ResumeLayout(false);
    }
    #endregion
}
