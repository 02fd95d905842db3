/*
 * Lists the address books held by SimotionAddressBookManager.Instance in a grid with name,
 * project, file time and referencing modules, with buttons to create and delete them. iomax stores
 * the iocagx configuration and reloads; RefreshGrid wraps each entry of the manager's ioch in a
 * SimotionAdbInfo and binds that list. Double-clicking a row reads a module number from its
 * references text and passes that module of the configuration to iomjp.ape.iomcn. Rows show a
 * fixed image in the indicator, and the name column sorts through StringNumericComparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;



public partial class iomacz : UserControl, iomid
{
  private iocagx config;
  private List<SimotionAdbInfo> adbInfos;
  private ImageList imageList;
  private IContainer components;
  private DevExpress.XtraGrid.GridControl gridAdb;
  private DevExpress.XtraGrid.Views.Grid.GridView gridView;
  private GridColumn colName;
  private RepositoryItemMemoEdit repositoryItemMemoEdit;
  private GridColumn colFileTime;
  private GridColumn colRef;
  private RepositoryItemTextEdit repositoryItemTextEdit;
  private Button btDelete;
  private Button btCreate;
  private GridColumn colStiFile;

  public iomacz()
  {
    InitializeComponent();
    imageList = iomadt.ioma();
    if (components == null)
      components = new Container();
    // Adding the list to components lets Dispose release it.
    components.Add( imageList );
    // Pads day, month and hour to two digits, e.g. "M/d/yyyy h:mm tt" becomes "MM/dd/yyyy hh:mm
    // tt"; it replaces the "g" format set in InitializeComponent.
    var dfi = CultureInfo.CurrentCulture.DateTimeFormat;
    string dp = dfi.ShortDatePattern;
    if (!dp.Contains( "dd" ))
      dp = dp.Replace( "d", "dd" );
    if (!dp.Contains( "MM" ))
      dp = dp.Replace( "M", "MM" );
    string tp = dfi.ShortTimePattern;
    if (tp.Contains( "h" ) && !tp.Contains( "hh" ))
      tp = tp.Replace( "h", "hh" );
    if (tp.Contains( "H" ) && !tp.Contains( "HH" ))
      tp = tp.Replace( "H", "HH" );
    colFileTime.DisplayFormat.FormatString = dp + " " + tp;
  }

  public void iomax( object data, object context )
  {
    config = data as iocagx;
    // Any other data type leaves config null and skips the reload.
    if (config == null)
      return;
    SimotionAddressBookManager.Instance.ioon( true );
    RefreshGrid();
  }

  public void iomay()
  {
    _ = config;
  }

  private void OnCreateClick( object sender, EventArgs e )
  {
    // The returned name is ignored; the grid is reloaded either way.
    SimotionAddressBookManager.Instance.CreateAddressBook();
    RefreshGrid();
  }

  private void OnDeleteClick( object sender, EventArgs e )
  {
    qualelia.IoConfiguration.PhysId physId = iocbbk.ioca( qualelia.IoConfiguration.PcInterfaceType.Internal, 0 );
    int[] rows = gridView.GetSelectedRows();
    if (rows.Length == 0)
      return;
    // With every row selected, null is passed instead of a name list; otherwise rows that are not
    // SimotionAdbInfo are skipped.
    if (rows.Length == gridView.DataRowCount)
    {
      iomjp.ape.iomhl( (int)physId, null, null );
    }
    else
    {
      List<string> names = new List<string>( rows.Length );
      foreach (int row in rows)
      {
        if (gridView.GetRow( row ) is SimotionAdbInfo info)
          names.Add( info.Name );
      }

      iomjp.ape.iomhl( (int)physId, names, null );
    }

    SimotionAddressBookManager.Instance.ioon( true );
    RefreshGrid();
  }

  private void RefreshGrid()
  {
    SimotionAddressBookManager manager = SimotionAddressBookManager.Instance;
    manager.ioon( false );
    List<iocbcz> addressbooks = manager.ioch;
    // SimotionAdbInfo reads config.ioccm, so iomax must have stored a configuration before this
    // runs.
    adbInfos = new List<SimotionAdbInfo>( addressbooks.Count );
    foreach (iocbcz adb in addressbooks)
      adbInfos.Add( new SimotionAdbInfo( adb, config ) );
    gridAdb.DataSource = adbInfos;
  }

  private void OnGridDoubleClick( object sender, EventArgs e )
  {
    Point point = gridAdb.PointToClient( Cursor.Position );
    DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView.CalcHitInfo( point );
    if (!hitInfo.IsValid || !hitInfo.InRow)
      return;
    SimotionAdbInfo info = gridView.GetRow( hitInfo.RowHandle ) as SimotionAdbInfo;
    if (info == null)
      return;
    if (string.IsNullOrEmpty( info.References ))
      return;
    string[] lines = info.References.Split( new string[] { "\r\n" }, StringSplitOptions.None );
    string line = lines[0];
    // In the references cell, the line under the cursor is found by splitting the cell height
    // evenly: height 60 with 3 lines gives 20 px each, and a click 45 px down picks index 2.
    if (hitInfo.Column == colRef && hitInfo.InRowCell && lines.Length > 1)
    {
      DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cellInfo = (gridView.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo).GetGridCellInfo( hitInfo );
      if (cellInfo != null)
      {
        int lineHeight = cellInfo.Bounds.Height / lines.Length;
        int lineIndex = (point.Y - cellInfo.Bounds.Y) / lineHeight;
        if (lineIndex > 0 && lineIndex < lines.Length)
          line = lines[lineIndex];
      }
    }

    if (string.IsNullOrEmpty( line ))
      return;
    int openIndex = line.LastIndexOf( '(' );
    // Needs at least a digit and a closing character after the last '(': "Axis (12)" gives
    // openIndex 5, and the substring from 6 of length 9-5-2=2 is "12".
    if (openIndex < 0 || openIndex > line.Length - 3)
      return;
    int moduleNr = -1;
    if (!int.TryParse( line.Substring( openIndex + 1, line.Length - openIndex - 2 ), out moduleNr ))
      return;
    iocalv module = config.ioca( moduleNr );
    if (module != null)
      iomjp.ape.iomcn( module );
  }

  private void OnCustomDrawRowIndicator( object sender, RowIndicatorCustomDrawEventArgs e )
  {
    // Clears the default text and image, paints the indicator background, then centers the ccs
    // image on data rows only.
    e.Info.DisplayText = null;
    e.Info.ImageIndex = -1;
    e.Painter.DrawObject( e.Info );
    e.Handled = true;
    if (!(gridView.GetRow( e.RowHandle ) is SimotionAdbInfo))
      return;
    Image image = imageList.Images[iomadt.ccs];
    int x = e.Bounds.X + (e.Bounds.Width - image.Width) / 2;
    int y = e.Bounds.Y + (e.Bounds.Height - image.Height) / 2;
    e.Graphics.DrawImageUnscaled( image, x, y );
  }

  private void OnCustomColumnSort( object sender, CustomColumnSortEventArgs e )
  {
    if (e.Column != colName)
      return;
    // Indexes adbInfos directly because it is the grid's data source, so list source indexes match
    // its positions.
    SimotionAdbInfo first = adbInfos[e.ListSourceRowIndex1];
    SimotionAdbInfo second = adbInfos[e.ListSourceRowIndex2];
    int result = qualelia.Utility.StringNumericComparer.Compare( first.Name, second.Name );
    // The comparer's result is reduced to -1, 0 or 1 for the grid.
    if (result < 0)
      e.Result = -1;
    else if (result > 0)
      e.Result = 1;
    else
      e.Result = 0;
    e.Handled = true;
  }

  protected override void Dispose( bool disposing )
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose( disposing );
  }

  private void InitializeComponent()
  {
    ComponentResourceManager resources = new ComponentResourceManager( typeof( iomacz ) );
    gridAdb = new DevExpress.XtraGrid.GridControl();
    gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
    colName = new GridColumn();
    repositoryItemMemoEdit = new RepositoryItemMemoEdit();
    colStiFile = new GridColumn();
    colFileTime = new GridColumn();
    colRef = new GridColumn();
    repositoryItemTextEdit = new RepositoryItemTextEdit();
    btDelete = new Button();
    btCreate = new Button();
    ((ISupportInitialize)gridAdb).BeginInit();
    ((ISupportInitialize)gridView).BeginInit();
    ((ISupportInitialize)repositoryItemMemoEdit).BeginInit();
    ((ISupportInitialize)repositoryItemTextEdit).BeginInit();
    SuspendLayout();

    resources.ApplyResources( gridAdb, "gridAdb" );
    gridAdb.MainView = gridView;
    gridAdb.Name = "gridAdb";
    gridAdb.RepositoryItems.AddRange( new RepositoryItem[] { repositoryItemTextEdit, repositoryItemMemoEdit } );
    gridAdb.ViewCollection.AddRange( new BaseView[] { gridView } );

    gridView.Appearance.EvenRow.BackColor = (Color)resources.GetObject( "gridView1.Appearance.EvenRow.BackColor" );
    gridView.Appearance.EvenRow.Options.UseBackColor = true;
    gridView.Appearance.OddRow.BackColor = (Color)resources.GetObject( "gridView1.Appearance.OddRow.BackColor" );
    gridView.Appearance.OddRow.Options.UseBackColor = true;
    gridView.Columns.AddRange( new GridColumn[] { colName, colStiFile, colFileTime, colRef } );
    gridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
    gridView.GridControl = gridAdb;
    gridView.IndicatorWidth = 20;
    gridView.Name = "gridView1";
    gridView.OptionsBehavior.AutoExpandAllGroups = true;
    gridView.OptionsBehavior.Editable = false;
    gridView.OptionsCustomization.AllowColumnMoving = false;
    gridView.OptionsCustomization.AllowFilter = false;
    gridView.OptionsCustomization.AllowGroup = false;
    gridView.OptionsCustomization.AllowRowSizing = true;
    gridView.OptionsMenu.EnableColumnMenu = false;
    gridView.OptionsMenu.EnableFooterMenu = false;
    gridView.OptionsMenu.EnableGroupPanelMenu = false;
    gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
    gridView.OptionsSelection.MultiSelect = true;
    gridView.OptionsView.EnableAppearanceEvenRow = true;
    gridView.OptionsView.EnableAppearanceOddRow = true;
    gridView.OptionsView.RowAutoHeight = true;
    gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
    gridView.OptionsView.ShowGroupPanel = false;
    gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler( OnCustomDrawRowIndicator );
    gridView.CustomColumnSort += new CustomColumnSortEventHandler( OnCustomColumnSort );
    gridView.DoubleClick += new EventHandler( OnGridDoubleClick );

    resources.ApplyResources( colName, "colName" );
    colName.ColumnEdit = repositoryItemMemoEdit;
    colName.FieldName = "Name";
    colName.Name = "colName";
    colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

    repositoryItemMemoEdit.Name = "repositoryItemMemoEdit1";

    resources.ApplyResources( colStiFile, "colStiFile" );
    colStiFile.FieldName = "Project";
    colStiFile.Name = "colStiFile";

    colFileTime.AppearanceCell.Options.UseTextOptions = true;
    colFileTime.AppearanceCell.TextOptions.VAlignment = VertAlignment.Top;
    resources.ApplyResources( colFileTime, "colFileTime" );
    colFileTime.DisplayFormat.FormatString = "g";
    colFileTime.DisplayFormat.FormatType = FormatType.DateTime;
    colFileTime.FieldName = "FileTime";
    colFileTime.Name = "colFileTime";

    resources.ApplyResources( colRef, "colRef" );
    colRef.ColumnEdit = repositoryItemMemoEdit;
    colRef.FieldName = "References";
    colRef.Name = "colRef";

    resources.ApplyResources( repositoryItemTextEdit, "repositoryItemTextEdit1" );
    repositoryItemTextEdit.Name = "repositoryItemTextEdit1";

    resources.ApplyResources( btDelete, "btDelete" );
    btDelete.Name = "btDelete";
    btDelete.Click += new EventHandler( OnDeleteClick );

    resources.ApplyResources( btCreate, "btCreate" );
    btCreate.Name = "btCreate";
    btCreate.Click += new EventHandler( OnCreateClick );

    resources.ApplyResources( this, "$this" );
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add( gridAdb );
    Controls.Add( btDelete );
    Controls.Add( btCreate );
    Name = "SimotionAddressbookControl";
    ((ISupportInitialize)gridAdb).EndInit();
    ((ISupportInitialize)gridView).EndInit();
    ((ISupportInitialize)repositoryItemMemoEdit).EndInit();
    ((ISupportInitialize)repositoryItemTextEdit).EndInit();
    ResumeLayout( false );
  }
}
