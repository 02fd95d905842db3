/*
 * Shows the driver's TCP/IP connection diagnostics in a read-only grid and keeps the grid current.
 * When the panel is shown, ionl registers one TcpIpDiag request with the provider. The
 * asynchronous callback iomac passes each connection array to the iomlq list, which is the grid's
 * data source and keeps a new array only when something visible changed. Each accepted change
 * bumps an update counter, and a 250 ms timer repaints the rows only when that counter has moved.
 * Cell text, row colours, bold locking and tool tips are all computed per row from the list during
 * custom drawing, so a list index must equal the grid's row handle.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Driver;
using qualelia.Utility;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// iomax must hand over an iocarg configuration before ionl or the reset button do anything. The
/// virtual flags iomw and iomn decide, during construction, which optional columns survive.
/// </summary>
internal class iomlo : UserControl, iomih, iomid
{
    protected GridControl iomv;
    protected PersistentRepository auy;
    protected GridView iomx;
    protected RepositoryItemTextEdit iomy;
    protected Timer iomz;
    protected GridColumn iomaa;
    protected GridColumn iomab;
    protected GridColumn auz;
    protected GridColumn iomad;
    protected GridColumn iomae;
    protected GridColumn iomaf;
    protected GridColumn iomag;
    protected GridColumn iomah;
    protected GridColumn iomai;
    protected GridColumn iomaj;
    protected GridColumn iomak;
    protected ToolTipController iomal;
    protected GroupBox iomam;
    protected Button ioman;
    private GridColumn colRemotePort;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Configuration set by iomax. ionl and iomc return early while it is null, and it also
    /// supplies the request id and the module list used on double-click.
    /// </summary>
    protected iocarg iomap;
    /// <summary>
    /// Data source of the grid, created once in the constructor and fed by ioma(connections).
    /// </summary>
    protected iomlq iomar;
    private Font boldFont;
    private Font regularFont;
    /// <summary>
    /// Replaced whenever iomax computes a different layout key.
    /// </summary>
    protected iombj iomaw;
    private StringFormat rightAlignFormat;
    /// <summary>
    /// When true, recent sequence errors neither colour the row nor produce a tool tip.
    /// </summary>
    protected bool avc;
    /// <summary>
    /// Tool tip cached for row iomaz; null means that row shows no tool tip.
    /// </summary>
    protected DevExpress.Utils.ToolTipControlInfo iomba;
    
    
    // Index of driver messages requested with IDiagnoseProvider.SetRequests().
    protected int iomaq = -1;
    
    // Counter of driver message updates (they come asynchronously).
    protected int iomas = -1;

    // Value of the update counter when the rows were last refreshed.
    private int lastRefreshedUpdate = -1;    
    
    // Row Handle of currently shown ToolTip
    protected int iomaz = -1;
    
    public iomlo()
    {
        this.InitializeComponent();
        // Each column's Tag carries the iomlp value that iomlq.ioma(row, column) switches on. iooz
        // unboxes it for every drawn cell, so a column added without a tag would fail when
        // painted.
        this.iomaa.Tag = (iomlp.ioma);
        this.iomab.Tag = (iomlp.iomc);
        this.auz.Tag = (iomlp.iomd);
        this.iomad.Tag = (iomlp.iome);
        this.iomae.Tag = (iomlp.iomf);
        this.iomaf.Tag = (iomlp.iomg);
        // The same column shows active/passive mode when iomn is set, and the TCP/UDP protocol
        // otherwise.
        this.iomag.Tag = (iomn ? iomlp.ioml : iomlp.iomb);
        this.iomah.Tag = (iomlp.iomh);
        this.iomai.Tag = (iomlp.iomi);
        this.iomak.Tag = (iomlp.iomj);
        this.iomaj.Tag = (iomlp.iomk);
        this.colRemotePort.Tag = (iomlp.iomm);
        // Both flags return false in this class, so both optional columns are removed unless a
        // derived class overrides the flags.
        if (!this.iomw && !this.iomn)
        {
            this.iomx.Columns.Remove(this.iomag);
        }
        
        if (!this.iomn)
        {
            this.iomx.Columns.Remove(this.colRemotePort);
        }
        
        // Max size, max time and min time stay in the view but start hidden; their text is still
        // produced if a user shows them.
        this.iomaf.Visible = false;
        this.iomaj.Visible = false;
        this.iomak.Visible = false;
        this.regularFont = this.iomx.Appearance.Row.Font;
        // Bold variant of the row font, used for locked connections in iooz.
        this.boldFont = new Font(this.regularFont, FontStyle.Bold);
        foreach (GridColumn item in (IEnumerable)this.iomx.Columns)
        {
            // Captions are translated through iomf.ioma after the removals, so only the remaining
            // columns are affected.
            item.Caption = iomf.ioma(item.Caption);
        }

        this.iomar = new iomlq();
        // The grid binds before any data arrives; until then the list reports 64 placeholder rows.
        this.iomv.DataSource = this.iomar;
    }
    
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The refresh timer is stopped before the grid is disposed, so no tick calls
            // InvalidateRows on a disposed view.
            this.iomz.Enabled = false;
            this.iomv.Dispose();
            if ((this.components != null))
            {
                this.components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    
    /// <summary>
    /// When true, the layout key gets a "_UDP" suffix and the protocol column is kept.
    /// </summary>
    protected virtual bool iomw
    {
        get
        {
            return false;
        }
    }
    
    /// <summary>
    /// When true, the remote port column is kept and the shared column shows the connection mode.
    /// </summary>
    protected virtual bool iomn
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Sorting, grouping and filtering are disabled below, which keeps each row handle equal to the
    /// array index the list accessors use.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomlo));
        this.iomv = new GridControl();
        this.auy = new PersistentRepository(this.components);
        this.iomy = new RepositoryItemTextEdit();
        this.iomx = new GridView();
        this.iomaa = new GridColumn();
        this.iomag = new GridColumn();
        this.iomab = new GridColumn();
        this.auz = new GridColumn();
        this.iomad = new GridColumn();
        this.iomae = new GridColumn();
        this.iomah = new GridColumn();
        this.iomaf = new GridColumn();
        this.iomai = new GridColumn();
        this.iomaj = new GridColumn();
        this.iomak = new GridColumn();
        this.iomal = new ToolTipController(this.components);
        this.iomam = new GroupBox();
        this.ioman = new Button();
        this.iomz = new Timer(this.components);
        this.colRemotePort = new GridColumn();
        ((ISupportInitialize)(this.iomv)).BeginInit();
        ((ISupportInitialize)(this.iomy)).BeginInit();
        ((ISupportInitialize)(this.iomx)).BeginInit();
        this.iomam.SuspendLayout();
        this.SuspendLayout();
        // 
        // gridControl1
        // 
        resources.ApplyResources(this.iomv, "gridControl1");
        this.iomv.ExternalRepository = this.auy;
        this.iomv.MainView = this.iomx;
        this.iomv.Name = "gridControl1";
        this.iomv.ToolTipController = this.iomal;
        this.iomv.ViewCollection.AddRange(new BaseView[] {
                    this.iomx});
        // 
        // persistentRepository1
        // 
        this.auy.Items.AddRange(new RepositoryItem[] {
                    this.iomy});
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.iomy, "repositoryItemTextEdit1");
        this.iomy.Name = "repositoryItemTextEdit1";
        this.iomy.ReadOnly = true;
        // 
        // gridView1
        // 
        this.iomx.Appearance.Row.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.Row.BackColor")));
        this.iomx.Appearance.Row.Options.UseBackColor = true;
        this.iomx.Appearance.Row.Options.UseTextOptions = true;
        this.iomx.Appearance.Row.TextOptions.HAlignment = HorzAlignment.Center;
        this.iomx.ColumnPanelRowHeight = 40;
        this.iomx.Columns.AddRange(new GridColumn[] {
                    this.iomaa,
                    this.colRemotePort,
                    this.iomag,
                    this.iomab,
                    this.auz,
                    this.iomad,
                    this.iomae,
                    this.iomah,
                    this.iomaf,
                    this.iomai,
                    this.iomaj,
                    this.iomak});
        this.iomx.FocusRectStyle = DrawFocusRectStyle.None;
        this.iomx.GridControl = this.iomv;
        this.iomx.HorzScrollVisibility = ScrollVisibility.Never;
        this.iomx.IndicatorWidth = 24;
        this.iomx.Name = "gridView1";
        this.iomx.OptionsBehavior.AutoPopulateColumns = false;
        this.iomx.OptionsBehavior.AutoSelectAllInEditor = false;
        this.iomx.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.iomx.OptionsBehavior.Editable = false;
        this.iomx.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.iomx.OptionsCustomization.AllowFilter = false;
        this.iomx.OptionsCustomization.AllowGroup = false;
        this.iomx.OptionsCustomization.AllowSort = false;
        this.iomx.OptionsDetail.AllowZoomDetail = false;
        this.iomx.OptionsDetail.EnableMasterViewMode = false;
        this.iomx.OptionsMenu.EnableColumnMenu = false;
        this.iomx.OptionsMenu.EnableFooterMenu = false;
        this.iomx.OptionsMenu.EnableGroupPanelMenu = false;
        this.iomx.OptionsNavigation.AutoMoveRowFocus = false;
        this.iomx.OptionsNavigation.UseTabKey = false;
        this.iomx.OptionsPrint.AutoWidth = false;
        this.iomx.OptionsPrint.ExpandAllGroups = false;
        this.iomx.OptionsPrint.PrintFooter = false;
        this.iomx.OptionsPrint.PrintGroupFooter = false;
        this.iomx.OptionsPrint.PrintHeader = false;
        this.iomx.OptionsPrint.PrintHorzLines = false;
        this.iomx.OptionsPrint.PrintVertLines = false;
        this.iomx.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.iomx.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.iomx.OptionsSelection.EnableAppearanceHideSelection = false;
        this.iomx.OptionsView.ShowDetailButtons = false;
        this.iomx.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
        this.iomx.OptionsView.ShowGroupPanel = false;
        this.iomx.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
        this.iomx.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
        this.iomx.CustomDrawCell += new RowCellCustomDrawEventHandler(this.iooz);
        this.iomx.DoubleClick += new EventHandler(this.OnGridDoubleClick);
        // 
        // colAddress
        // 
        resources.ApplyResources(this.iomaa, "colAddress");
        this.iomaa.FieldName = "gridColumn1";
        this.iomaa.Name = "colAddress";
        this.iomaa.UnboundType = UnboundColumnType.String;
        // 
        // colUdp
        // 
        resources.ApplyResources(this.iomag, "colUdp");
        this.iomag.FieldName = "gridColUDP";
        this.iomag.Name = "colUdp";
        this.iomag.OptionsColumn.FixedWidth = true;
        this.iomag.UnboundType = UnboundColumnType.String;
        // 
        // colModIndex
        // 
        resources.ApplyResources(this.iomab, "colModIndex");
        this.iomab.FieldName = "gridColumn2";
        this.iomab.Name = "colModIndex";
        this.iomab.UnboundType = UnboundColumnType.Integer;
        // 
        // colMsgCount
        // 
        resources.ApplyResources(this.auz, "colMsgCount");
        this.auz.FieldName = "gridColumn3";
        this.auz.Name = "colMsgCount";
        this.auz.UnboundType = UnboundColumnType.Integer;
        // 
        // colIncomplete
        // 
        resources.ApplyResources(this.iomad, "colIncomplete");
        this.iomad.FieldName = "gridColumn4";
        this.iomad.Name = "colIncomplete";
        this.iomad.UnboundType = UnboundColumnType.Integer;
        // 
        // colSeqError
        // 
        resources.ApplyResources(this.iomae, "colSeqError");
        this.iomae.FieldName = "gridColumn5";
        this.iomae.Name = "colSeqError";
        this.iomae.UnboundType = UnboundColumnType.Integer;
        // 
        // colActSize
        // 
        resources.ApplyResources(this.iomah, "colActSize");
        this.iomah.FieldName = "gridColumn7";
        this.iomah.Name = "colActSize";
        this.iomah.UnboundType = UnboundColumnType.Integer;
        // 
        // colMaxSize
        // 
        resources.ApplyResources(this.iomaf, "colMaxSize");
        this.iomaf.FieldName = "gridColumn6";
        this.iomaf.Name = "colMaxSize";
        this.iomaf.UnboundType = UnboundColumnType.Integer;
        // 
        // colActTime
        // 
        resources.ApplyResources(this.iomai, "colActTime");
        this.iomai.FieldName = "gridColumn8";
        this.iomai.Name = "colActTime";
        // 
        // colMaxTime
        // 
        resources.ApplyResources(this.iomaj, "colMaxTime");
        this.iomaj.FieldName = "gridColumn9";
        this.iomaj.Name = "colMaxTime";
        // 
        // colMinTime
        // 
        resources.ApplyResources(this.iomak, "colMinTime");
        this.iomak.FieldName = "gridColumn10";
        this.iomak.Name = "colMinTime";
        // 
        // toolTipController
        // 
        this.iomal.InitialDelay = 1;
        this.iomal.ReshowDelay = 1;
        this.iomal.ToolTipType = ToolTipType.Standard;
        this.iomal.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.OnGetActiveObjectInfo);
        // 
        // gbProps
        // 
        resources.ApplyResources(this.iomam, "gbProps");
        this.iomam.Controls.Add(this.ioman);
        this.iomam.Name = "gbProps";
        this.iomam.TabStop = false;
        // 
        // btResetStats
        // 
        resources.ApplyResources(this.ioman, "btResetStats");
        this.ioman.Name = "btResetStats";
        this.ioman.UseVisualStyleBackColor = true;
        this.ioman.Click += new EventHandler(this.iomc);
        // 
        // refreshTimer
        // 
        this.iomz.Interval = 250;
        this.iomz.Tick += new EventHandler(this.OnRefreshTimerTick);
        // 
        // colRemotePort
        // 
        resources.ApplyResources(this.colRemotePort, "colRemotePort");
        this.colRemotePort.FieldName = "colRemotePort";
        this.colRemotePort.Name = "colRemotePort";
        this.colRemotePort.UnboundType = UnboundColumnType.Integer;
        // 
        // TcpIpInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.iomam);
        this.Controls.Add(this.iomv);
        this.Name = "TcpIpInterfaceControl";
        ((ISupportInitialize)(this.iomv)).EndInit();
        ((ISupportInitialize)(this.iomy)).EndInit();
        ((ISupportInitialize)(this.iomx)).EndInit();
        this.iomam.ResumeLayout(false);
        this.ResumeLayout(false);
        
    }
    
    // Called when the panel is shown. Establishes communication with the driver (if needed).
    public virtual void ionl(qualelia.IDiagnoseProvider provider)
    {
        // A request id needs the configuration, and the request is registered with the provider.
        if ((this.iomap == null) || (provider == null))
        {
            return;
        }
        // Any exception from the provider is swallowed. The timer then stays off and iomaq keeps
        // its previous value.
        try
        {
            // Request new TCP/IP data from driver:
            int requestId = unchecked((int)(this.iomap.iocb));
            qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
            requests[0] = new qualelia.DiagnoseRequest();
            requests[0].RequestType = (qualelia.DiagnoseRequestType.TcpIpDiag);
            requests[0].Id = requestId;
            // The returned index is kept so iomac can ignore callbacks that belong to other
            // requests.
            this.iomaq = provider.SetRequests(requests, 250);
            // Timer for tracking driver message updates:
            this.iomz.Enabled = true;
        }
        catch (Exception)
        {
        }
    }
    
    // Update the TCP/IP panel with new data from the driver.
    public virtual void iomac(string source, int requestIndex, object[] data)
    {
        // Callbacks for other registered requests share this entry point and are dropped here.
        if (requestIndex != this.iomaq)
        {
            return;
        }
        // Exactly one payload object is expected per callback.
        if (data.Length != 1)
        {
            return;
        }
        qualelia.Driver.CTcpIpDiag diag = (data[0] as qualelia.Driver.CTcpIpDiag);
        // A missing or wrongly typed payload passes null, which the list treats as a count change;
        // the grid then falls back to 64 placeholder rows.
        this.ioma((diag != null ? diag.Connections : null));
    }
    
    // Update the TCP/IP panel with new data from the driver.
    protected void ioma(qualelia.Driver.DiagTcpIpConnection[] connections)
    {
        bool countChanged;
        // Nothing is repainted here. Value changes only raise the counter, and the timer picks
        // them up.
        if (this.iomar.ioma(connections, out countChanged))
        {
            if (countChanged)
            {
                // A different row count needs a layout pass; a value-only change does not.
                this.iomx.LayoutChanged();
            }
            this.iomas = (this.iomas + 1);
        }
    }

    // Refresh all visible rows when new message from driver has arrived:
    private void OnRefreshTimerTick(object sender, EventArgs e)
    {
        // For example, if three updates raise the counter from 4 to 7 between ticks, one
        // InvalidateRows runs and lastRefreshedUpdate becomes 7.
        if (this.lastRefreshedUpdate < this.iomas)
        {
            this.iomx.InvalidateRows();
            this.lastRefreshedUpdate = this.iomas;
        }
    }

    // Called when this  panel is hidden.
    public virtual void iomay()
    {
        // Only repainting stops. The driver request stays registered, and callbacks still update
        // the list.
        this.iomz.Enabled = false;
    }
    
    public virtual void iomax(object config, object context)
    {
        this.iomap = (config as iocarg);
        // The UDP variant uses its own key, so its layout is kept apart from the TCP one.
        string layoutKey = this.iomap.iokf.ToString();
        if (this.iomw)
        {
            layoutKey = (layoutKey + "_UDP");
        }
        
        // If the key has changed, the old iombj gets ioma() and is dropped, and a new one is built
        // for the new key. If the key is the same, the existing one gets iomb().
        if ((this.iomaw != null) && (this.iomaw.ioma != layoutKey))
        {
            this.iomaw.ioma();
            this.iomaw = null;
        }
        
        if (this.iomaw == null)
        {
            this.iomaw = new iombj(this.iomx, layoutKey, 1);
            return;
        }
        
        this.iomaw.iomb();
    }
    
    // Custom drawing of row header (row numbers):
    private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as GridView;
        // Negative handles and calls from other views are left to default painting.
        if ((e.RowHandle < 0) || (view == null))
        {
            return;
        }
        
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;
        // The painter draws the indicator background with its text and image cleared. The number
        // is then drawn on top, and Handled stops the default drawing from overwriting it.
        e.Painter.DrawObject(e.Info);
        // Created on first use and reused for every later indicator.
        if (this.rightAlignFormat == null)
        {
            rightAlignFormat = new StringFormat();
            rightAlignFormat.Alignment = StringAlignment.Far;
        }
        // Drawing the Row numbers with an alignment to the Right:
        Rectangle textBounds = new Rectangle(e.Bounds.Left, (e.Bounds.Top + 2), (e.Bounds.Width - 4), e.Bounds.Height);
        e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), textBounds, this.rightAlignFormat);
        e.Handled = true;
    }
    
    protected virtual void iooz(object sender, RowCellCustomDrawEventArgs e)
    {
        // Paint the row (green = connected, orange = connecting or faulty data, light gray = undefined).
        if ((this.iomar.iomb(e.RowHandle) || ((this.iomar.iomc(e.RowHandle) && !this.avc) || this.iomar.iomd(e.RowHandle))))
        {
            e.Appearance.BackColor = Color.Orange;
        }
        else
        {
            qualelia.Driver.ConnectionState state = this.iomar.ioma(e.RowHandle);
            
            // States not listed keep the appearance's default back colour.
            switch (state) {
                
                case qualelia.Driver.ConnectionState.Connected:
                    e.Appearance.BackColor = System.Drawing.Color.PaleGreen;
                    break;
                
                case qualelia.Driver.ConnectionState.Connecting:
                    e.Appearance.BackColor = System.Drawing.Color.Orange;
                    break;
                
                case qualelia.Driver.ConnectionState.Undefined:
                    e.Appearance.BackColor = System.Drawing.Color.Gainsboro;
                    break;
            }
        }
        
        // Locked connections are drawn in bold whatever their state.
        e.Appearance.Font = this.iomar.eax(e.RowHandle) ? this.boldFont : this.regularFont;
        // Text always comes from the list through the column's iomlp tag, since the columns are
        // unbound.
        e.DisplayText = this.iomar.ioma(e.RowHandle, ((iomlp)(e.Column.Tag)));
    }
    
    // Double-click opens the module belonging to the clicked connection:
    private void OnGridDoubleClick(object sender, EventArgs e)
    {
        // DoubleClick carries no position, so the cursor is converted to grid coordinates.
        Point clientPoint = this.iomv.PointToClient(System.Windows.Forms.Cursor.Position);
        GridHitInfo hitInfo = this.iomx.CalcHitInfo(clientPoint);
        if (!hitInfo.IsValid || !hitInfo.InRow) {
            return;
        }
        
        // Placeholder rows yield null and are ignored.
        qualelia.Driver.DiagTcpIpConnection connection = (this.iomx.GetRow(hitInfo.RowHandle) as qualelia.Driver.DiagTcpIpConnection);
        if ((connection == null)) {
            return;
        }
        
        int moduleIndex = connection.m_ModuleIndex;
        // The first pass matches only enabled modules and the second pass any module. For example,
        // with a disabled and an enabled module both at index 3, the enabled one opens; if only a
        // disabled one exists, it opens on the second pass.
        for (int pass = 0; (pass < 2); pass++)
        {
            foreach (iocals item in this.iomap.ioca(0).iocac)
            {
                iocbft module = (item.ioca as iocbft);
                if (((module != null) && (module.ModuleIndex == moduleIndex)) && ((pass == 1) || module.Enabled))
                {
                    // The first matching module is opened, and the search ends.
                    iomjp.ape.iomcn(module);
                    return;
                }
            }
        }
    }
    
    private void OnGetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
        // Tool tips for controls other than this grid are left untouched.
        if ((e.SelectedControl != this.iomv))
        {
            return;
        }
        
        GridView view = (this.iomv.GetViewAt(e.ControlMousePosition) as GridView);
        if ((view == null))
        {
            return;
        }
        
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
        if (hitInfo.InRow)
        {
            // New row hovered: rebuild the tool tip.
            if ((this.iomaz != hitInfo.RowHandle))
            {
                this.iomaz = hitInfo.RowHandle;
                if (this.iomar.iomb(this.iomaz))
                {
                    // The key joins the hit test and the row handle, so each row is a distinct
                    // tool tip object.
                    this.iomba = new ToolTipControlInfo((hitInfo.HitTest.ToString() + hitInfo.RowHandle), iomf.ioma("TcpIpInvalidPacket"));
                }
                else if (this.iomar.iomc(this.iomaz) && !this.avc)
                {
                    // 10 is passed as a format argument to the localized text.
                    this.iomba = new ToolTipControlInfo((hitInfo.HitTest.ToString() + hitInfo.RowHandle), iomf.ioma("TcpIpSeqError", 10));
                }
                else if (this.iomar.iomd(this.iomaz))
                {
                    this.iomba = new ToolTipControlInfo((hitInfo.HitTest.ToString() + hitInfo.RowHandle), this.iomar.eay(this.iomaz));
                }
                else
                {
                    this.iomba = null;
                }
            }

            // With no cached tool tip, e.Info stays unset and nothing is shown.
            if (this.iomba != null)
            {
                e.Info = this.iomba;
            }
        }
    }

    // Clear activity statistics for this request
    protected void iomc(object sender, EventArgs e)
    {
        // The provider is fetched on every click and must implement IDiagnoseProvider3.
        qualelia.IDiagnoseProvider3 provider = (iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3);
        
        if ((provider == null) || (this.iomap == null))
        {
            return;
        }
        
        // The id is derived exactly as in ionl, so the reset targets the request registered there.
        int requestId = unchecked((int)(this.iomap.iocb));
        qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
        request.RequestType = (qualelia.DiagnoseRequestType.RequestDiag);
        request.Id = requestId;
        request.Offset = 65535;
        provider.DoCommandEx(qualelia.DiagCommandType.RequestReset, request);
    }
}

/// <summary>
/// Adapts the connection array to the IList the grid binds to. Only Count and the indexer return
/// data; the mutating members do nothing, and the list reports a fixed size.
/// </summary>
internal class iomlq : IList
{
    /// <summary>
    /// Localized once, when the type is first used.
    /// </summary>
    private static string activeText = iomf.ioma("Active");
    
    private static string passiveText = iomf.ioma("Passive");
    
    // Connections currently visible in the GUI:
    private qualelia.Driver.DiagTcpIpConnection[] connections;

    public iomlq()
    {
        this.connections = null;
    }
    
    public bool ioma(qualelia.Driver.DiagTcpIpConnection[] newConnections, out bool countChanged)
    {
        countChanged = false;
        // The same array instance, including null replacing null, counts as no change.
        if ((this.connections == newConnections))
        {
            return false;
        }
        
        // Null on either side or a different length replaces the array outright and reports a
        // count change.
        if (((this.connections == null)
                    || ((newConnections == null)
                    || (this.connections.Length != newConnections.Length))))
        {
            countChanged = true;
            this.connections = newConnections;
            return true;
        }
        
        bool changed = false;
        for (int i = 0; (i < this.connections.Length); i++)
        {
            qualelia.Driver.DiagTcpIpConnection oldConn = this.connections[i];
            qualelia.Driver.DiagTcpIpConnection newConn = newConnections[i];
            // State and lock flag are compared for every entry.
            if (((oldConn.State != newConn.State) || (oldConn.Locked != newConn.Locked)))
            {
                changed = true;
                break;
            }
            
            // Entries whose old state is Undefined skip the remaining comparisons. For example, an
            // Undefined entry whose counters move is not a change.
            if ((oldConn.State != qualelia.Driver.ConnectionState.Undefined))
            {
                if (((((((((oldConn.m_ModuleIndex != newConn.m_ModuleIndex) || (oldConn.m_RecActPacketSize != newConn.m_RecActPacketSize)) || (oldConn.m_RecIncomplete != newConn.m_RecIncomplete)) || (oldConn.m_RecMaxPacketSize != newConn.m_RecMaxPacketSize)) || (oldConn.m_RecOk != newConn.m_RecOk)) || (oldConn.m_RecSeqError != newConn.m_RecSeqError)) || (oldConn.m_RemoteAddress != newConn.m_RemoteAddress)) || ((oldConn.m_bInvalidPacket != newConn.m_bInvalidPacket) || ((oldConn.m_bUDPUsed != newConn.m_bUDPUsed)
                            || ((oldConn.TimeActInMs != newConn.TimeActInMs) || ((oldConn.TimeMinInMs != newConn.TimeMinInMs) || ((oldConn.TimeMaxInMs != newConn.TimeMaxInMs) || ((oldConn.TimeConfiguredInMs != newConn.TimeConfiguredInMs) || ((oldConn.RecentSeqError != newConn.RecentSeqError) || ((oldConn.ActiveMode != newConn.ActiveMode) || (oldConn.RemotePort != newConn.RemotePort)))))))))))
                {
                    changed = true;
                    break;
                }
            }
        }
        
        // The whole new array is kept. For example, if three Connected entries arrive and only
        // entry 1's m_RecOk goes from 10 to 11, this returns true with countChanged false.
        if (changed)
        {
            this.connections = newConnections;
        }
        return changed;
    }
    
    public qualelia.Driver.ConnectionState ioma(int row)
    {
        // Only the upper bound is checked. Absent data reads as Undefined, which iooz paints gray.
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return qualelia.Driver.ConnectionState.Undefined;
        }
        return this.connections[row].State;
    }
    
    public bool eax(int row)
    {
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return false;
        }
        return this.connections[row].Locked;
    }
    
    // Check if there were invalid packet since the application was restarted or the stats cleared.
    public bool iomb(int row)
    {
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return false;
        }
        // Module index 99 never reports an invalid packet; the module index column also hides 99.
        return (this.connections[row].m_bInvalidPacket && !(this.connections[row].m_ModuleIndex == 99));
    }
    
    // Check if there was a recent sequence error.
    public bool iomc(int row)
    {
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return false;
        }
        return this.connections[row].RecentSeqError;
    }
    
    // Check if the last callback took too much time:
    public bool iomd(int row)
    {
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return false;
        }
        
        // A configured time of zero or less disables the check.
        if ((this.connections[row].TimeConfiguredInMs <= 0))
        {
            return false;
        }
        
        // For example, with 10 ms configured, 31 ms is too slow and 30 ms is not.
        return (this.connections[row].TimeActInMs > (3 * this.connections[row].TimeConfiguredInMs));
    }
    
    // Build string for tool tip box:
    public string eay(int row)
    {
        // There is no bounds check here; it is only called after iomd returned true for the same
        // row.
        return iomf.ioma("TcpIpTooSlow", this.connections[row].TimeConfiguredInMs.ToString("f0"), this.connections[row].TimeActInMs.ToString("f0"));
    }
    
    public string ioma(int row, iomlp column)
    {
        if (((this.connections == null) 
                    || (row >= this.connections.Length)))
        {
            return "?";
        }
        
        // Address, protocol, mode and remote port show for locked connections too; the counters
        // and times need a defined state.
        bool defined = (this.connections[row].State != qualelia.Driver.ConnectionState.Undefined);
        bool locked = this.connections[row].Locked;
        switch (column) {
            case iomlp.ioma:
                if ((defined | locked))
                {
                    return qualelia.Utility.TextHelper.PrintIPAddress(connections[row].m_RemoteAddress);
                }
                
                break;
            case iomlp.iomc:
                if ((defined && (this.connections[row].m_ModuleIndex != 99)))
                {
                    return this.connections[row].m_ModuleIndex.ToString();
                }
                
                break;
            case iomlp.iomd:
                if (defined)
                {
                    return connections[row].m_RecOk.ToString();
                }
                
                break;
            case iomlp.iome:
                if (defined)
                {
                    return connections[row].m_RecIncomplete.ToString();
                }
                
                break;
            case iomlp.iomf:
                if (defined)
                {
                    return connections[row].m_RecSeqError.ToString();
                }
                
                break;
            case iomlp.iomg:
                if (defined)
                {
                    return connections[row].m_RecMaxPacketSize.ToString();
                }
                
                break;
            case iomlp.iomh:
                if (defined)
                {
                    return connections[row].m_RecActPacketSize.ToString();
                }
                
                break;
            case iomlp.iomb:
                if ((defined | locked))
                {
                    if (!this.connections[row].m_bUDPUsed)
                    {
                        return "TCP";
                    }
                    else
                    {
                        return "UDP";
                    }
                }
                
                break;
            case iomlp.iomi:
                if (defined)
                {
                    // Formatted with one decimal in the current culture, so 12.34 becomes "12.3
                    // ms".
                    return this.connections[row].TimeActInMs.ToString("f1") + " ms";
                }
                
                break;
            case iomlp.iomj:
                if (defined)
                {
                    return this.connections[row].TimeMinInMs.ToString("f1") + " ms";
                }
                
                break;
            case iomlp.iomk:
                if (defined)
                {
                    return this.connections[row].TimeMaxInMs.ToString("f1") + " ms";
                }
                
                break;
            case iomlp.ioml:
                if ((defined | locked))
                {
                    if (!this.connections[row].ActiveMode)
                    {
                        return iomlq.passiveText;
                    }
                    else
                    {
                        return iomlq.activeText;
                    }
                }

                break;
            case iomlp.iomm:
                if ((defined | locked))
                {
                    return this.connections[row].RemotePort.ToString();
                }
                
                break;
        }
        
        // Undefined cells and any column not handled above read "?".
        return "?";
    }
    
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }
    
    /// <summary>
    /// Writes through the setter are ignored.
    /// </summary>
    public object this[int index]
    {
        get
        {
            if ((this.connections == null))
            {
                return null;
            }
            return this.connections[index];
        }
        set
        {
        }
    }
    
    public void RemoveAt(int index)
    {
    }
    
    public void Insert(int index, object value)
    {
    }
    
    public void Remove(object value)
    {
    }
    
    public bool Contains(object value)
    {
        return false;
    }
    
    public void Clear()
    {
    }
    
    public int IndexOf(object value)
    {
        return 0;
    }
    
    public int Add(object value)
    {
        return 0;
    }
    
    public bool IsFixedSize
    {
        get
        {
            return true;
        }
    }
    
    public bool IsSynchronized
    {
        get
        {
            return false;
        }
    }
    
    public int Count
    {
        get
        {
            if ((this.connections != null))
            {
                return this.connections.Length;
            }
            
            // Without data the grid gets 64 placeholder rows. The indexer returns null for them,
            // and the accessors fall back to Undefined, false or "?".
            return 64;
        }
    }
    
    public void CopyTo(System.Array array, int index)
    {
    }
    
    public object SyncRoot
    {
        get
        {
            return null;
        }
    }
    
    public System.Collections.IEnumerator GetEnumerator()
    {
        return null;
    }
}
