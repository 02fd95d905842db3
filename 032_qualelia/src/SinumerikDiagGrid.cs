/*
 * Shows live diagnostic readings for one I/O module's analog or digital signals in a read-only
 * grid with one row per signal. SetModule sizes the row array from the module's signal count,
 * binds it as the grid's data source and attaches a layout manager keyed by module type and signal
 * kind. UpdateValues then gives each row its polled info, rebuilding the rows when the count
 * differs. Cell text and colours are computed in the custom-draw handler from the row object, and
 * the row indicator paints each row's number.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.IoConfiguration.Sinumerik;

public class SinumerikDiagGrid : UserControl
{
  private StringFormat centerFormat;
  /// <summary>
  /// Bound as the grid's data source; null until SetModule runs, and UpdateValues reads its Length,
  /// so SetModule must be called first.
  /// </summary>
  private SinumerikReqInfo[] rows;
  /// <summary>
  /// Designer caption kept from construction so an analog module can restore it after a digital
  /// module has blanked it.
  /// </summary>
  private string dataTypeCaption;
  /// <summary>
  /// At most one manager is kept, and it is replaced only when the layout key changes.
  /// </summary>
  private GridLayoutManager layoutManager;
  private System.ComponentModel.IContainer components;
  private DevExpress.XtraGrid.GridControl grid;
  private GridView gridView;
  private GridColumn colName;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
  private GridColumn colSymbol;
  private GridColumn colDataType;
  private GridColumn colValue;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;

  public SinumerikDiagGrid()
  {
    this.InitializeComponent();
    this.rows = (SinumerikReqInfo[]) null;
    this.centerFormat = new StringFormat();
    this.centerFormat.Alignment = StringAlignment.Center;
    this.dataTypeCaption = this.colDataType.Caption;
    this.colSymbol.Caption = Strings.GetString("Parameter");
  }

  public void SetModule(IoModule module, bool digital)
  {
    // The key joins the module type name with "_Digital" or "_Analog", so each type and signal
    // kind keeps its own layout.
    string layoutKey = module.ModuleType.ToString() + (digital ? "_Digital" : "_Analog");
    if (this.layoutManager != null && this.layoutManager.Key != layoutKey)
    {
      this.layoutManager.Detach();
      this.layoutManager = (GridLayoutManager) null;
    }
    // One row per signal of the chosen kind; each new row has no info, so it shows "?" or blanks
    // until UpdateValues fills it.
    int count = !digital ? module.GetAnalogSignals(SignalFilter.All, true).Length : module.GetDigitalSignals(SignalFilter.All, true).Length;
    this.rows = new SinumerikReqInfo[count];
    for (int index = 0; index < this.rows.Length; ++index)
      this.rows[index] = new SinumerikReqInfo(index);
    this.grid.DataSource = (object) this.rows;
    if (digital)
    {
      this.colDataType.Caption = "";
      this.colDataType.Visible = false;
    }
    else
    {
      this.colDataType.Caption = this.dataTypeCaption;
      this.colDataType.Visible = true;
    }
    // Reload re-applies the existing manager's layout when the same key is set again.
    if (this.layoutManager == null)
      this.layoutManager = new GridLayoutManager(this.gridView, layoutKey, 1);
    else
      this.layoutManager.Reload();
  }

  public void UpdateValues(SinumerikSignalInfo[] infos)
  {
    // A length mismatch rebuilds and rebinds the rows, so row i always pairs with infos[i]; a null
    // array keeps the rows and clears every info.
    if (infos != null && infos.Length != this.rows.Length)
    {
      this.rows = new SinumerikReqInfo[infos.Length];
      for (int index = 0; index < this.rows.Length; ++index)
        this.rows[index] = new SinumerikReqInfo(index);
      this.grid.DataSource = (object) this.rows;
    }
    for (int index = 0; index < this.rows.Length; ++index)
      this.rows[index].info = index >= (infos != null ? infos.Length : int.MaxValue) || infos == null ? (SinumerikSignalInfo) null : infos[index];
    // The grid is not told of the changed info otherwise, so rows are redrawn to run
    // gridView_CustomDrawCell again.
    this.gridView.InvalidateRows();
  }

  private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
  {
    if (!(this.gridView.GetRow(e.RowHandle) is SinumerikReqInfo row))
      return;
    if (e.Column == this.colValue)
      e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
    else
      e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
    // Inactive takes precedence over error: an inactive row is grey even when it has an error
    // code.
    if (!row.Active)
      e.Appearance.ForeColor = SystemColors.GrayText;
    else if (row.Error)
      e.Appearance.ForeColor = System.Drawing.Color.Red;
    else
      e.Appearance.ForeColor = System.Drawing.Color.Black;
    // Display text is replaced from the row object on each draw instead of relying on the columns'
    // bound field names.
    if (e.Column == this.colName)
      e.DisplayText = row.Name;
    else if (e.Column == this.colSymbol)
      e.DisplayText = row.TemplatePath;
    else if (e.Column == this.colValue)
      e.DisplayText = row.Value;
    else if (e.Column == this.colDataType)
      e.DisplayText = row.DataType;
    else
      e.DisplayText = e.DisplayText;
  }

  private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
  {
    // Header, negative (group) handles and the new-item row keep the default indicator painting.
    if (!(sender is GridView view) || e.RowHandle < 0 || view.IsNewItemRow(e.RowHandle))
      return;
    // Default text and image are cleared and the painter run first, so only the background is
    // drawn before the number.
    e.Info.DisplayText = (string) null;
    e.Info.ImageIndex = -1;
    e.Painter.DrawObject(e.Info);
    e.Handled = true;
    if (!(this.gridView.GetRow(e.RowHandle) is SinumerikReqInfo row))
      return;
    // With the 28-pixel IndicatorWidth, the text box is 24 wide, giving a 4-pixel right margin for
    // the right-aligned number.
    RectangleF rect = new RectangleF((float) e.Bounds.Left, (float) e.Bounds.Top + 2f, (float) e.Bounds.Width - 4f, (float) e.Bounds.Height);
    StringFormat format = new StringFormat();
    format.Alignment = StringAlignment.Far;
    e.Graphics.DrawString(row.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, format);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (SinumerikDiagGrid));
    this.grid = new DevExpress.XtraGrid.GridControl();
    this.gridView = new GridView();
    this.colName = new GridColumn();
    this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
    this.colSymbol = new GridColumn();
    this.colDataType = new GridColumn();
    this.colValue = new GridColumn();
    this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
    this.grid.BeginInit();
    this.gridView.BeginInit();
    this.readonlyTextEdit.BeginInit();
    this.centeredTextEdit.BeginInit();
    this.SuspendLayout();
    componentResourceManager.ApplyResources((object) this.grid, "grid");
    this.grid.MainView = (DevExpress.XtraGrid.Views.Base.BaseView) this.gridView;
    this.grid.Name = "grid";
    this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[2]
    {
      (DevExpress.XtraEditors.Repository.RepositoryItem) this.readonlyTextEdit,
      (DevExpress.XtraEditors.Repository.RepositoryItem) this.centeredTextEdit
    });
    this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1]
    {
      (DevExpress.XtraGrid.Views.Base.BaseView) this.gridView
    });
    this.gridView.Appearance.EvenRow.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.EvenRow.BackColor");
    this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
    this.gridView.Appearance.FocusedCell.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.FocusedCell.BackColor");
    this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
    this.gridView.Appearance.FocusedRow.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.FocusedRow.BackColor");
    this.gridView.Appearance.FocusedRow.ForeColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.FocusedRow.ForeColor");
    this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
    this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
    this.gridView.Appearance.HideSelectionRow.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.HideSelectionRow.BackColor");
    this.gridView.Appearance.HideSelectionRow.ForeColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.HideSelectionRow.ForeColor");
    this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
    this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
    this.gridView.Appearance.OddRow.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.OddRow.BackColor");
    this.gridView.Appearance.OddRow.Options.UseBackColor = true;
    this.gridView.Appearance.Row.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.Row.BackColor");
    this.gridView.Appearance.Row.Options.UseBackColor = true;
    this.gridView.Appearance.SelectedRow.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.SelectedRow.BackColor");
    this.gridView.Appearance.SelectedRow.ForeColor = (System.Drawing.Color) componentResourceManager.GetObject("gridView.Appearance.SelectedRow.ForeColor");
    this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
    this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
    this.gridView.Columns.AddRange(new GridColumn[4]
    {
      this.colName,
      this.colSymbol,
      this.colDataType,
      this.colValue
    });
    this.gridView.DetailHeight = 1000;
    this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
    this.gridView.GridControl = this.grid;
    componentResourceManager.ApplyResources((object) this.gridView, "gridView");
    this.gridView.IndicatorWidth = 28;
    this.gridView.Name = "gridView";
    this.gridView.OptionsBehavior.AutoPopulateColumns = false;
    this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
    this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
    this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
    this.gridView.OptionsCustomization.AllowFilter = false;
    this.gridView.OptionsCustomization.AllowGroup = false;
    this.gridView.OptionsCustomization.AllowSort = false;
    this.gridView.OptionsDetail.EnableMasterViewMode = false;
    this.gridView.OptionsDetail.SmartDetailHeight = true;
    this.gridView.OptionsMenu.EnableColumnMenu = false;
    this.gridView.OptionsMenu.EnableFooterMenu = false;
    this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
    this.gridView.OptionsPrint.ExpandAllDetails = true;
    this.gridView.OptionsPrint.PrintDetails = true;
    this.gridView.OptionsPrint.PrintFooter = false;
    this.gridView.OptionsPrint.PrintGroupFooter = false;
    this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
    this.gridView.OptionsView.RowAutoHeight = true;
    this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
    this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
    this.gridView.OptionsView.ShowGroupPanel = false;
    this.gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
    this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
    componentResourceManager.ApplyResources((object) this.colName, "colName");
    this.colName.ColumnEdit = (DevExpress.XtraEditors.Repository.RepositoryItem) this.readonlyTextEdit;
    this.colName.FieldName = "Name";
    this.colName.Name = "colName";
    this.colName.OptionsColumn.AllowFocus = false;
    this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
    this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
    this.colName.OptionsColumn.ReadOnly = true;
    this.colName.OptionsColumn.ShowInCustomizationForm = false;
    this.colName.OptionsFilter.AllowFilter = false;
    componentResourceManager.ApplyResources((object) this.readonlyTextEdit, "readonlyTextEdit");
    this.readonlyTextEdit.Name = "readonlyTextEdit";
    this.readonlyTextEdit.ReadOnly = true;
    componentResourceManager.ApplyResources((object) this.colSymbol, "colSymbol");
    this.colSymbol.ColumnEdit = (DevExpress.XtraEditors.Repository.RepositoryItem) this.readonlyTextEdit;
    this.colSymbol.FieldName = "Symbol";
    this.colSymbol.Name = "colSymbol";
    this.colSymbol.OptionsColumn.AllowFocus = false;
    this.colSymbol.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
    this.colSymbol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
    this.colSymbol.OptionsColumn.ReadOnly = true;
    this.colSymbol.OptionsColumn.ShowInCustomizationForm = false;
    this.colSymbol.OptionsFilter.AllowFilter = false;
    componentResourceManager.ApplyResources((object) this.colDataType, "colDataType");
    this.colDataType.ColumnEdit = (DevExpress.XtraEditors.Repository.RepositoryItem) this.readonlyTextEdit;
    this.colDataType.FieldName = "DataType";
    this.colDataType.Name = "colDataType";
    this.colDataType.OptionsColumn.AllowFocus = false;
    this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
    this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
    this.colDataType.OptionsColumn.ReadOnly = true;
    this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
    this.colDataType.OptionsFilter.AllowFilter = false;
    this.colValue.AppearanceCell.BackColor = (System.Drawing.Color) componentResourceManager.GetObject("colValue.AppearanceCell.BackColor");
    this.colValue.AppearanceCell.Options.UseBackColor = true;
    this.colValue.AppearanceCell.Options.UseTextOptions = true;
    this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
    componentResourceManager.ApplyResources((object) this.colValue, "colValue");
    this.colValue.ColumnEdit = (DevExpress.XtraEditors.Repository.RepositoryItem) this.centeredTextEdit;
    this.colValue.FieldName = "Value";
    this.colValue.Name = "colValue";
    this.colValue.OptionsColumn.AllowFocus = false;
    this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
    this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
    this.colValue.OptionsColumn.ReadOnly = true;
    this.colValue.OptionsColumn.ShowInCustomizationForm = false;
    this.colValue.OptionsFilter.AllowFilter = false;
    this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
    this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
    componentResourceManager.ApplyResources((object) this.centeredTextEdit, "centeredTextEdit");
    this.centeredTextEdit.Name = "centeredTextEdit";
    this.centeredTextEdit.ReadOnly = true;
    componentResourceManager.ApplyResources((object) this, "$this");
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add((Control) this.grid);
    this.Name = "SinumerikDiagGrid";
    this.grid.EndInit();
    this.gridView.EndInit();
    this.readonlyTextEdit.EndInit();
    this.centeredTextEdit.EndInit();
    this.ResumeLayout(false);
  }

  /// <summary>
  /// Row wrapper around one polled signal; every property tolerates a null info and returns a
  /// placeholder.
  /// </summary>
  internal class SinumerikReqInfo
  {
    internal SinumerikSignalInfo info;

    public SinumerikReqInfo(int nr)
    {
      this.Nr = nr;
      this.info = (SinumerikSignalInfo) null;
    }

    /// <summary>
    /// Zero-based position of the row, shown in the row indicator.
    /// </summary>
    public int Nr { get; }

    public bool Active => this.info?.Active ?? false;

    public string Name => this.info?.Name ?? string.Empty;

    public string TemplatePath
    {
      get
      {
        if (this.info == null || this.info.Area == NckArea.Unknown)
          return string.Empty;
        string str = string.IsNullOrWhiteSpace(this.info.TemplateName) ? string.Empty : this.info.TemplateName;
        // For example area A, module 2, column 3, template T, area index 4 and row 5 give
        // "A/2/3/T[4,5]".
        return string.Format("{0}/{1}/{2}/{3}[{4},{5}]", (object) this.info.Area, (object) this.info.Module, (object) this.info.Column, (object) str, (object) this.info.AreaIndex, (object) this.info.Row);
      }
    }

    public string DataType
    {
      // "?" when there is no info or the variable type is Error.
      get => this.info != null && this.info.VariableType != NckDataType.Error ? this.info.VariableType.ToString() : "?";
    }

    public bool Error => this.info != null && this.info.Error != 0U;

    public string Value
    {
      get
      {
        // Checks run in order: no info gives "?", inactive gives an empty string, a nonzero error
        // gives its message or the localized error text, otherwise the value text or "?" when the
        // value is null.
        if (this.info == null)
          return "?";
        if (!this.info.Active)
          return "";
        if (this.info.Error != 0U)
          return string.IsNullOrEmpty(this.info.ErrorMsg) ? Strings.GetString("StrError") : this.info.ErrorMsg;
        return this.info?.Value?.ToString() ?? "?";
      }
    }
  }
}
