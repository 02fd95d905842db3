/*
 * Shows per-connector audio interface diagnostics in a read-only grid. ionl registers one
 * statistics request for the module index held in setup and starts a 250 ms timer. iomac accepts
 * the reply whose id matches that request, and UpdateDiagData passes its connector list to
 * AudioDeviceDiagList, which reports whether any shown value changed. Each change increments
 * changeCount, and a timer tick repaints the rows only when that counter is ahead of the last
 * painted value, so data arrival and repainting stay decoupled. Cell drawing reads state, lock
 * flag and text from the same list, and iomay stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;


internal class iomalz : UserControl, iomih, iomid
{
	/////////////////////////////////////////////////////////////////////////
	#region Data members
	
	// current setup
	protected iocarg setup = null;

	// id of the current diagnostics request
	protected int diagRequestId = -1;

	// this is a counter: it is incremented on each diag change
	protected int changeCount = -1;

	// value of the change counter at the last repaint
	private int paintedChangeCount = -1;

	protected int requestID = -1;

	// data source of the grid
	protected AudioDeviceDiagList diagList;

	// layout font for locked rows
	private Font boldFont;

	// layout font for grid cells
	private Font rowFont;

	// view update
	protected iombj viewUpdate = null;

	// rendering items
	private StringFormat indicatorFormat;

	// tooltip
	protected DevExpress.Utils.ToolTipControlInfo toolTipInfo = null;

	#endregion

	/////////////////////////////////////////////////////////////////////////
	#region Construction
	
	public iomalz()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
		
		// mark columns with their type (used by the cell renderer)
		colInterfaceName.Tag = iomama.ioma;
		// Each column's Tag carries its iomama value; OnCustomDrawCell unboxes e.Column.Tag back
		// to iomama to pick the cell text from diagList, so every column in gridView needs one.
		colModNumber.Tag = iomama.iomb;
		colFrequency.Tag = iomama.iomc;
		colActiveSignals.Tag = iomama.iomd;
		colSamplesRead.Tag = iomama.iome;

	    rowFont = gridView.Appearance.Row.Font;
        // Locked rows are drawn with this bold copy of the grid's row font; OnCustomDrawCell
        // switches between the two fonts cell by cell.
        boldFont = new Font(rowFont, FontStyle.Bold);

		// apply localization to headers
		foreach (GridColumn column in gridView.Columns)
		{
			column.Caption = iomf.ioma(column.Caption);
		}

		diagList = new AudioDeviceDiagList();
		// The grid is bound once to this wrapper; new data arrives by swapping the list held
		// inside diagList, not by rebinding.
		gridControl.DataSource = diagList;
	}

	#endregion

	///////////////////////////////////////////////////////////////////////////
	#region Diagnose handling
	
	public virtual void ionl(qualelia.IDiagnoseProvider diag)
	{
		// Without a setup there is no module index to ask about, so nothing is requested and the
		// timer keeps its current state.
		if (setup == null || diag==null)
			return;

		try
		{
			// setup.iocb is the request Id; OnResetStatsClick sends its reset with the same value,
			// so both address the same module.
			int iExtModIndex = (int)setup.iocb;
			qualelia.DiagnoseRequest[] arrReq = new qualelia.DiagnoseRequest[1];
			arrReq[0] = new qualelia.DiagnoseRequest();
			arrReq[0].RequestType = qualelia.DiagnoseRequestType.DID_AINTERFACE_Stats;
			arrReq[0].Id = iExtModIndex;

			// The returned id is kept so iomac can drop replies meant for other requests; the
			// timer is enabled only after registration, because any exception jumps to the empty
			// catch and leaves diagRequestId and the timer as they were.
			diagRequestId = diag.SetRequests(arrReq, 250);
			refreshTimer.Enabled = true;

		}
		catch (Exception) { };
	}

	public virtual void iomac(string ioaj, int id, object[] data)
	{
		// Replies for other request ids, or with anything other than exactly one payload object,
		// are ignored.
		if( id != diagRequestId )
			return;
		if( data.Length!=1 )
			return;
		// A payload that is not CAudioDiag becomes a null list; Update then drops any stored rows
		// and the grid falls back to Count's placeholder rows.
		qualelia.IoConfiguration.CAudioDiag diag = data[0] as qualelia.IoConfiguration.CAudioDiag;
		UpdateDiagData(diag!=null ? diag.connectors : null);

	}

	protected void UpdateDiagData(List<qualelia.IoConfiguration.CAudioDeviceDiag> connectors)
	{
		bool layoutChanged;
		// Update only reports whether shown values differ; the repaint itself waits for the next
		// timer tick.
		if (diagList.Update(connectors, out layoutChanged))
		{
			if(layoutChanged)
				gridView.LayoutChanged();	// forget header autosize
			changeCount++;
		}
	}


	#endregion

	#region Event handlers: rendering
	
	private void OnRefreshTimerTick(Object sender, EventArgs e)
	{
		// repaint on new diag data
		if(paintedChangeCount<changeCount )
		{
			// Changes arriving faster than the timer interval collapse into one repaint: if
			// changeCount went from 4 to 7 between ticks, InvalidateRows runs once and
			// paintedChangeCount becomes 7.
			gridView.InvalidateRows();
			paintedChangeCount = changeCount;
		}
	}

	public virtual void iomay()
	{
		// Only the timer stops; iomac still accepts replies with the current id, and those update
		// diagList and changeCount but are not painted until the timer runs again.
		refreshTimer.Enabled = false;
	}

	public virtual void iomax(object newSetup, object module)
	{
	    setup = newSetup as iocarg;
		// refresh view update object
		string type = setup.iokf.ToString();
		// An existing iombj is kept when its ioma matches the new setup's iokf text, and is only
		// refreshed via iomb; for a different type it is released through ioma() and a new one is
		// built for gridView.
		if (viewUpdate != null && viewUpdate.ioma != type)
		{
			viewUpdate.ioma();
			viewUpdate = null;
		}

		if (viewUpdate == null)
		{
			viewUpdate = new iombj(gridView, type, 1);
		}
		else
		viewUpdate.iomb();

	}

	private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		GridView view = sender as GridView;
		// draw the indicator
		if(e.RowHandle <0 || view == null)
			return;
		// Negative row handles are left to the default drawing above. For data rows, the default
		// indicator is painted without text or image and the row handle is drawn on top, so the
		// first data row shows 0.
		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);
		if (indicatorFormat == null)
		{
			// The format is created on first use and reused for every later indicator.
			indicatorFormat = new StringFormat();
			indicatorFormat.Alignment = StringAlignment.Far;
		}
		// The text box is inset 2 px from the top and 4 px from the right edge, and Far alignment
		// right-aligns the number inside it.
		Rectangle r = new Rectangle(e.Bounds.Left,e.Bounds.Top+2,e.Bounds.Width-4,e.Bounds.Height);
		e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(),r,indicatorFormat);
		// Handled stops the grid from painting its own indicator over this drawing.
		e.Handled = true;
	}

	protected virtual void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	{
		// Rows past the end of the list report Disabled and get the grey background; any state not
		// listed keeps the appearance the grid already set.
		switch (diagList.GetState(e.RowHandle))
		{
			case qualelia.Driver.ConnectionState.Enabled:
			e.Appearance.BackColor = Color.PaleGreen;
			break;
			case qualelia.Driver.ConnectionState.Armed:
			e.Appearance.BackColor = Color.Orange;
			break;
			case qualelia.Driver.ConnectionState.Disabled:
				e.Appearance.BackColor = Color.Gainsboro;
				break;
		}

		e.Appearance.Font = diagList.IsLocked(e.RowHandle) ? boldFont : rowFont;

        e.DisplayText = diagList.GetText(e.RowHandle, (iomama)e.Column.Tag);
    }

	#endregion

	#region Event handlers: tooltips
	
	private void OnGridDoubleClick(object sender, EventArgs e)
	{
		Point mousePos = gridControl.PointToClient(Cursor.Position);
		GridHitInfo hitInfo = gridView.CalcHitInfo(mousePos);

		// Only double clicks on a data row act; clicks on headers, indicators or empty space end
		// here.
		if (!hitInfo.IsValid || !hitInfo.InRow)
			return;
        
		// get selected object
	    qualelia.IoConfiguration.CAudioDeviceDiag modInfo = gridView.GetRow(hitInfo.RowHandle) as qualelia.IoConfiguration.CAudioDeviceDiag;
	    if (modInfo == null) return;
	    int modNr = modInfo.ModuleNumber;

	    // 1st pass: enabled modules only, 2nd pass: any module
	    for (int step = 0; step < 2; ++step)
	    {
	        // Entries of setup.ioca(0).iocac match when their iocbj has iocar equal to the row's
	        // ModuleNumber. With two entries for module 3, a disabled one first and an enabled one
	        // second, the first pass picks the enabled one; only if no match is enabled does the
	        // second pass take the first match of any state.
	        foreach (iocals control in setup.ioca(0).iocac)
	        {
	            iocbj ioBase = control.ioca as iocbj;
	            if (ioBase == null) continue;
	            if (ioBase.iocar != modNr) continue;
	            if (step == 0 && !ioBase.Enabled) continue;

	            // Only the first match is handed to iomjp.ape.iomcn; a row with no matching module
	            // does nothing.
	            iomjp.ape.iomcn(ioBase);
	            return;
	        }
	    }
	}
    
	private void OnGetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
	{
		// Only tooltip requests for the grid are handled; other controls using the same controller
		// are ignored.
		if (e.SelectedControl != gridControl)
		{
			return;
		}

		gridControl.GetViewAt(e.ControlMousePosition);
	}

	#endregion

    #region Event handlers: buttons

    protected void OnResetStatsClick(object sender, EventArgs e)
    {
        // The provider is fetched at click time rather than kept from ionl, and it must support
        // IDiagnoseProvider3 for DoCommandEx; otherwise the click does nothing.
        var diag = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;

        if (diag == null || setup == null) return;

        int extMod = (int)setup.iocb;

        diag.DoCommandEx(qualelia.DiagCommandType.DIAG_AINTERFACE_Reset, extMod);
    }

    #endregion
    #region Clean-up

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // gridControl is not created with the components container, unlike the repository,
            // tooltip controller and timer, so it is disposed separately here.
            gridControl.Dispose();
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Designer generated code
    
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.GridControl gridControl;
    private PersistentRepository persistentRepository;
    private RepositoryItemTextEdit repositoryItemTextEdit;
    private GridView gridView;
    private DevExpress.XtraGrid.Columns.GridColumn colInterfaceName;
    private DevExpress.XtraGrid.Columns.GridColumn colModNumber;
    private DevExpress.XtraGrid.Columns.GridColumn colFrequency;
    private DevExpress.XtraGrid.Columns.GridColumn colActiveSignals;
    private DevExpress.XtraGrid.Columns.GridColumn colSamplesRead;
    private GroupBox gbProps;
    private Button btResetStats;
    /// <summary>
    /// Ticks every 250 ms, as set in InitializeComponent, and only ionl enables it.
    /// </summary>
    private System.Windows.Forms.Timer refreshTimer;
    private DevExpress.Utils.ToolTipController toolTipController;

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalz));
        this.gridControl = new DevExpress.XtraGrid.GridControl();
        this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
        this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colInterfaceName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colModNumber = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colFrequency = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colActiveSignals = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSamplesRead = new DevExpress.XtraGrid.Columns.GridColumn();
        this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
        this.gbProps = new System.Windows.Forms.GroupBox();
        this.btResetStats = new System.Windows.Forms.Button();
        this.refreshTimer = new System.Windows.Forms.Timer(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
        this.gbProps.SuspendLayout();
        this.SuspendLayout();
        // 
        // gridControl
        // 
        resources.ApplyResources(this.gridControl, "gridControl1");
        this.gridControl.ExternalRepository = this.persistentRepository;
        this.gridControl.MainView = this.gridView;
        this.gridControl.Name = "gridControl1";
        this.gridControl.ToolTipController = this.toolTipController;
        this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gridView});
        // 
        // persistentRepository
        // 
        this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.repositoryItemTextEdit});
        // 
        // repositoryItemTextEdit
        // 
        resources.ApplyResources(this.repositoryItemTextEdit, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit.Name = "repositoryItemTextEdit1";
        this.repositoryItemTextEdit.ReadOnly = true;
        // 
        // gridView
        // 
        this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.Row.BackColor")));
        this.gridView.Appearance.Row.Options.UseBackColor = true;
        this.gridView.Appearance.Row.Options.UseTextOptions = true;
        this.gridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.gridView.ColumnPanelRowHeight = 40;
        this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        this.colInterfaceName,
        this.colModNumber,
        this.colFrequency,
        this.colActiveSignals,
        this.colSamplesRead});
        this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView.GridControl = this.gridControl;
        this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.gridView.IndicatorWidth = 24;
        this.gridView.Name = "gridView1";
        this.gridView.OptionsBehavior.AutoPopulateColumns = false;
        this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridView.OptionsBehavior.Editable = false;
        this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView.OptionsCustomization.AllowFilter = false;
        this.gridView.OptionsCustomization.AllowGroup = false;
        this.gridView.OptionsCustomization.AllowSort = false;
        this.gridView.OptionsDetail.AllowZoomDetail = false;
        this.gridView.OptionsDetail.EnableMasterViewMode = false;
        this.gridView.OptionsMenu.EnableColumnMenu = false;
        this.gridView.OptionsMenu.EnableFooterMenu = false;
        this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridView.OptionsNavigation.UseTabKey = false;
        this.gridView.OptionsPrint.AutoWidth = false;
        this.gridView.OptionsPrint.ExpandAllGroups = false;
        this.gridView.OptionsPrint.PrintFooter = false;
        this.gridView.OptionsPrint.PrintGroupFooter = false;
        this.gridView.OptionsPrint.PrintHeader = false;
        this.gridView.OptionsPrint.PrintHorzLines = false;
        this.gridView.OptionsPrint.PrintVertLines = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridView.OptionsView.ShowDetailButtons = false;
        this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView.OptionsView.ShowGroupPanel = false;
        this.gridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
        this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
        this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
        this.gridView.DoubleClick += new System.EventHandler(this.OnGridDoubleClick);
        // 
        // colInterfaceName
        // 
        resources.ApplyResources(this.colInterfaceName, "colInterfaceName");
        this.colInterfaceName.FieldName = "gridColInterfaceName";
        this.colInterfaceName.Name = "colInterfaceName";
        this.colInterfaceName.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colModNumber
        // 
        resources.ApplyResources(this.colModNumber, "colModNumber");
        this.colModNumber.FieldName = "gridColModNumber";
        this.colModNumber.Name = "colModNumber";
        this.colModNumber.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
        // 
        // colFrequency
        // 
        resources.ApplyResources(this.colFrequency, "colFrequency");
        this.colFrequency.FieldName = "gridColFrequency";
        this.colFrequency.Name = "colFrequency";
        this.colFrequency.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
        // 
        // colActiveSignals
        // 
        resources.ApplyResources(this.colActiveSignals, "colActiveSignals");
        this.colActiveSignals.FieldName = "gridColActiveSignals";
        this.colActiveSignals.Name = "colActiveSignals";
        this.colActiveSignals.OptionsColumn.FixedWidth = true;
        this.colActiveSignals.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colSamplesRead
        // 
        resources.ApplyResources(this.colSamplesRead, "colSamplesRead");
        this.colSamplesRead.FieldName = "gridColSamplesRead";
        this.colSamplesRead.Name = "colSamplesRead";
        this.colSamplesRead.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
        // 
        // toolTipController
        // 
        this.toolTipController.InitialDelay = 1;
        this.toolTipController.ReshowDelay = 1;
        this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
        this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnGetActiveObjectInfo);
        // 
        // gbProps
        // 
        resources.ApplyResources(this.gbProps, "gbProps");
        this.gbProps.Controls.Add(this.btResetStats);
        this.gbProps.Name = "gbProps";
        this.gbProps.TabStop = false;
        // 
        // btResetStats
        // 
        resources.ApplyResources(this.btResetStats, "btResetStats");
        this.btResetStats.Name = "btResetStats";
        this.btResetStats.UseVisualStyleBackColor = true;
        this.btResetStats.Click += new System.EventHandler(this.OnResetStatsClick);
        // 
        // refreshTimer
        // 
        this.refreshTimer.Interval = 250;
        this.refreshTimer.Tick += new System.EventHandler(this.OnRefreshTimerTick);
        // 
        // AudioInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gbProps);
        this.Controls.Add(this.gridControl);
        this.Name = "AudioInterfaceControl";
        ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        this.gbProps.ResumeLayout(false);
        this.ResumeLayout(false);

    }


    #endregion
}

/// <summary>
/// Serves as the grid's data source by wrapping the latest connector list behind IList. Its
/// contents change only when Update swaps in a new list, and the per-row getters return fixed
/// fallbacks when no list is held or the index is past the end.
/// </summary>
internal class AudioDeviceDiagList : System.Collections.IList
{
    private List<qualelia.IoConfiguration.CAudioDeviceDiag> items = null;

    private static string activeText = iomf.ioma( "Active" );
	private static string passiveText = iomf.ioma( "Passive" );

	public AudioDeviceDiagList()
	{
	}

    public bool Update(List<qualelia.IoConfiguration.CAudioDeviceDiag> list, out bool layoutChanged)
	{
		layoutChanged = false;
		// The same list instance means no new data and no change.
		if(items == list)
            return false;

		if(items==null || list==null || items.Count!=list.Count)
		{
			// number of active modules has changed: invalidate all names
			layoutChanged = true;
		    // A null on either side counts as a size change, so switching from a list to null, or
		    // back, returns true with layoutChanged set.
		    items = list;
		    return true;
		}

		bool changed = false;
		
		// Same-sized lists are compared entry by entry only on ActiveSignals, UpdateReadTime and
		// SamplesRead, so a change limited to State, Locked, ModuleNumber or InterfaceName keeps
		// the old list. With three entries where only the second one's SamplesRead goes from 100
		// to 120, Update returns true, swaps the list and leaves layoutChanged false.
		for(int i=0 ; i<items.Count ; i++)
		{
            // linkNew holds the stored entry and linkOld the incoming one; the comparisons are
            // symmetric, so the order does not matter.
            qualelia.IoConfiguration.CAudioDeviceDiag linkNew = items[i];
            qualelia.IoConfiguration.CAudioDeviceDiag linkOld = list[i];


			if( linkNew.ActiveSignals != linkOld.ActiveSignals ||
				linkNew.UpdateReadTime != linkOld.UpdateReadTime )
			{
				changed = true;
				break;
			}

			if( linkNew.SamplesRead != linkOld.SamplesRead )
			{
				changed = true;
				break;
			}
		}
		

		// The whole new list replaces the old one, so every row reads its values from the latest
		// reply.
		if(changed)
			items = list;

		return changed;
	}

	public qualelia.Driver.ConnectionState GetState(int index)
	{
		// No list, or an index at or past the end, gives Disabled; the getters below fall back to
		// false or 0 in the same way.
		if(items==null ||index>=items.Count)
			return qualelia.Driver.ConnectionState.Disabled;
		return items[index].State;
	}

	public bool IsLocked(int index)
	{
		if (items == null || index >= items.Count)
			return false;
		return items[index].Locked;
	}

	public int GetUpdateReadTime(int index)
	{
		if (items == null || index >= items.Count)
			return 0;
		return items[index].UpdateReadTime;
	}

	public int GetActiveSignals(int index)
	{
		if (items == null || index >= items.Count)
			return 0;
		return items[index].ActiveSignals;
	}

	public ulong GetSamplesRead(int index)
	{
		if (items == null || index >= items.Count)
			return 0;
		return items[index].SamplesRead;
	}

    public string GetText(int index, iomama type)
	{
		if(items==null || index>=items.Count)
			return "?";

		// Every state other than Disabled counts as active for the module number, signal and
		// sample columns.
		bool bActive    = items[index].State != qualelia.Driver.ConnectionState.Disabled;

		switch(type)
		{
			// Interface name and read time are shown in any state; the other columns show "?" for
			// disabled rows.
			case iomama.ioma:
				return items[index].InterfaceName;
            case iomama.iomc:
                return items[index].UpdateReadTime.ToString();
			case iomama.iomb:
				if(bActive && items[index].ModuleNumber!=99)	// avoid untested devices
					return  items[index].ModuleNumber.ToString();
				break;
			case iomama.iomd:
				if(bActive)
					return items[index].ActiveSignals.ToString();
				break;
			case iomama.iome:
                if (bActive)
                    return items[index].SamplesRead.ToString();
				break;
		}

		// Reached for inactive rows, module number 99 and any column type not listed above.
		return "?";
	}
	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public object this[int index]
	{
		get
		{
			// Without a list every row object is null, which OnGridDoubleClick treats as no row.
			if(items==null)
				return null;

			return items[index];
		}
		// Writes here and in the list-editing members below are ignored; contents change only
		// through Update.
		set
		{}
	}
	public void RemoveAt(int index)
	{}
	public void Insert(int index, object value)
	{}
	public void Remove(object value)
	{}
	public bool Contains(object value)
	{
		return false;   
	}
	public void Clear()
	{}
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
			if(items!=null)	return items.Count;
			// With no list loaded the grid still gets 64 rows, and each one draws grey with "?"
			// text because every getter falls back when the list is null.
			return 64;
		}
	}
	public void CopyTo(Array array, int index)
	{}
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
