/*
 * Shows S7 request signals in a DevExpress grid, one S7ReqInfo row per signal. SetRequests builds
 * the rows from the configured connectors, binds them, and picks a column layout for the data type
 * mode. In Dig512 mode each connector becomes 16 bit rows, grouped by connector. SetRequestSignals
 * then attaches the static signal info, and SetDynamicSignals attaches live values to that info,
 * so both must come after SetRequests and in that order. CustomDrawCell turns each row's
 * properties into cell text and colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;

/* <summary>
 * User control showing the S7 request signals and their values
 * </summary>  */
partial class iomlg: System.Windows.Forms.UserControl 
{
  internal partial class S7ReqInfo
  {
    public S7ReqInfo(int nr, iocna s7Signal)
    {
      this.nr = nr;
      this.s7Signal = s7Signal;
      info = null;
    }

    public int Nr
    {get {return nr;}}

    public bool Active
    {
      get 
      {if (info == null) return false;
        return info.Active;
      }
    }

    /// <summary>
    /// With a SignalNames array the name is picked by the row number modulo its length, e.g. nr 35
    /// with 16 names gives index 3; otherwise the shared info name is used.
    /// </summary>
    public string Name
    {
      get
      {
        if (info == null) return "?";
        if (info.SignalNames != null)
          return info.SignalNames[nr % info.SignalNames.Length];
        return info.Name;
      }
    }

    public string Comment
    {
      get
      {
        if (info == null) return "?";
        return info.Comment;
      }
    }

    /// <summary>
    /// For a Dig512 connector the bit number nr % 16 is appended, e.g. operand "X" on row 35 gives
    /// "X.3"; an empty operand gives "" rather than a lone ".3".
    /// </summary>
    public string S7Operand
    {
      get 
      {
        if (info == null) return "?";
        if (s7Signal is CS7Dig512Connector) 
        {
          if(!string.IsNullOrEmpty(info.S7Operand))
            return info.S7Operand + "." + (nr % 16);
          else
            return "";
        }
        else
          return info.S7Operand;
      }
    }

    public string S7Symbol
    {
      get 
      {
        if (info == null) return "?";
        if (s7Signal is CS7Dig512Connector) 
        {
          if(!string.IsNullOrEmpty(info.S7Symbol))
            return info.S7Symbol + "." + (nr % 16);
          else
            return "";
        }
        else
          return info.S7Symbol;
      }
    }

    /// <summary>
    /// When info is null, -1 is passed to GetCInstance; a null result from that lookup gives "?".
    /// </summary>
    public string S7DataType
    {
      get 
      {
        CS7Datatype type = CS7Datatype.GetCInstance(
          info != null ? (int)info.S7DataType : -1);
        if (type != null) return type.Name;
        return "?";
      }
    }

    /// <summary>
    /// The display type is stored on the connector, not on the row, so in Dig512 mode all 16 rows
    /// of one connector share it. The setter maps "HEX" and "BIN"; every other string falls back to
    /// dec.
    /// </summary>
    public string S7DisplayType
    {
      get
      {
        return s7Signal.S7DisplayType.ToString();
      }
      set
      {
        switch(value)
        {
          case "HEX": s7Signal.S7DisplayType = S7DisplayTypeEnum.hex; break;
          case "BIN": s7Signal.S7DisplayType = S7DisplayTypeEnum.bin; break;
          default: s7Signal.S7DisplayType = S7DisplayTypeEnum.dec; break;
        }
      }
    }

    /// <summary>
    /// Checks run in order: no info gives "?"; an inactive signal or one with no dynamic data gives
    /// ""; Error -1 gives its message or the localized error text; any other non-zero code is
    /// turned into text by iocahw.iocb; only Error 0 formats the value.
    /// </summary>
    public string S7Value
    {
      get
      {
        if (info == null)
          return "?";

        if (!info.Active)
          return "";

        if (info.Dynamic == null)
          return "";

        if (info.Dynamic.Error == -1)
        {
          if (!string.IsNullOrEmpty(info.Dynamic.ErrorMsg))
            return info.Dynamic.ErrorMsg;
          else
            return iomf.ioma("StrError");
        }

        if (info.Dynamic.Error != 0)
          return iocahw.iocb((uint)info.Dynamic.Error);

        return CreateValueString();
      }
    }

    /// <summary>
    /// Drives the red text in CustomDrawCell; a missing info or missing dynamic data counts as no
    /// error.
    /// </summary>
    public bool Error
    {get {return info != null && info.Dynamic != null && info.Dynamic.Error != 0;}}

    /// <summary>
    /// Grouping key for the Dig512 view: the connector index nr / 16 as two digits, e.g. row 35
    /// gives "02. " plus the info name. The zero padding keeps the ascending text sort in numeric
    /// order.
    /// </summary>
    public string Connector
    {
      get 
      {
        if (info == null)
          return (nr / 16).ToString("d2") + ". ";

        return (nr / 16).ToString("d2") + ". " + info.Name;
      }
    }

    /// <summary>
    /// Writes the lowest byteLen bytes most significant bit first, in groups of four bits each
    /// followed by a space. For example, 0xA5 with byteLen 1 gives "1010 0101 ". That is byteLen*8
    /// bits plus byteLen*2 spaces, which matches the byteLen*10 capacity.
    /// </summary>
    private string FormatBinary(uint val, int byteLen)
    {
      StringBuilder str = new StringBuilder(byteLen * 10);
      uint mask = (uint) 1 << (byteLen * 8 - 1);
      for(int pos = 0; pos < byteLen * 2; pos++)
      {
        for(int bit = 0; bit < 4; bit++)
        {
          str.Append((mask & val) != 0u ? '1' : '0');
          mask >>= 1;
        }
        str.Append(' ');
      }
      return str.ToString();
    }

    /// <summary>
    /// Same nibble grouping as the uint overload, with a 64-bit mask so byteLen can reach 8.
    /// </summary>
    private string FormatBinary(ulong val, int byteLen)
    {
      StringBuilder str = new StringBuilder(byteLen * 10);
      ulong mask = 1UL << (byteLen * 8 - 1);
      for(int pos = 0; pos < byteLen * 2; pos++)
      {
        for(int bit = 0; bit < 4; bit++)
        {
          str.Append((mask & val) != 0u ? '1' : '0');
          mask >>= 1;
        }
        str.Append(' ');
      }
      return str.ToString();
    }

    /// <summary>
    /// Public because SetRequestSignals assigns it directly; null until then, and shared by the 16
    /// rows of one Dig512 connector.
    /// </summary>
    public qualelia.IoConfiguration.S7RequestSignalInfo info;
    private iocna s7Signal;
    private int nr;
  }

  private DevExpress.XtraGrid.GridControl grid;
  private DevExpress.XtraGrid.Views.Grid.GridView gridView;
  private DevExpress.XtraGrid.Columns.GridColumn colOperand;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
  private DevExpress.XtraGrid.Columns.GridColumn colDataType;
  private DevExpress.XtraGrid.Columns.GridColumn colDisplayType;
  private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
  private System.ComponentModel.Container components = null;
  private DevExpress.XtraGrid.Columns.GridColumn colConnector;
  private DevExpress.XtraGrid.Columns.GridColumn colName;
  private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
  private DevExpress.XtraGrid.Columns.GridColumn colComment;
  private System.Drawing.StringFormat strFormat;
  private DevExpress.XtraGrid.Columns.GridColumn colValue;
  private iombj rowHightOpt;   // increase row hight due to possible multi-line values

  // saved designer widths of the columns
  private int indW1, indW21, indW22, symbW, typeW, valueW, dispW;   

  // saved designer captions of the data type and display type columns
  private string isindWsUp2Date;
  private string dispCaption;
  /// <summary>
  /// Null until SetRequests runs; SetRequestSignals and SetDynamicSignals index into it without a
  /// null check.
  /// </summary>
  private S7ReqInfo[] requests;
  /// <summary>
  /// Set by SetRequests and read by the two signal setters, which pick one-to-one or 16-to-one
  /// indexing from it; it has to match the mode the rows were built with.
  /// </summary>
  private qualelia.Client.IoManager.DataTypeMode dataTypeMode;

  // <summary>
  // Constructor
  // </summary>            
  public iomlg()
  {
    // Designer widths and captions are captured right after InitializeComponent, before any
    // ShowView call changes them.
    InitializeComponent();

    dataTypeMode = qualelia.Client.IoManager.DataTypeMode.Analog;
    requests = null;
    
    strFormat = new StringFormat();
    strFormat.Alignment = StringAlignment.Center;

    // save column width -> for modification in biew 2
    indW1 = colName.Width;
    indW21 = colComment.Width;
    indW22 = colSymbol.Width;
    symbW = colOperand.Width;
    typeW = colDataType.Width;
    valueW = colValue.Width;
    dispW = colDisplayType.Width;
    isindWsUp2Date = colDataType.Caption;
    dispCaption = colDisplayType.Caption;

    // Lets a display type choice in the combo box reach the row at once.
    repositoryItemComboBox1.EditValueChanged += new EventHandler(DisplayTypeEditor_Changed);
  }

  //<summary>
  // Clean up any resources being used.
  // </summary>
  protected override void Dispose( bool disposing )
  {
    if( disposing )
    {
      if (components != null)
        components.Dispose();
    }
    base.Dispose( disposing );
  }

  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomlg));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colComment = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colOperand = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
			this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDisplayType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colConnector = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.readonlyTextEdit,
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit1,
            this.centeredTextEdit});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
			this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
			this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
			this.gridView.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
			this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.gridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
			this.gridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
			this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
			this.gridView.Appearance.OddRow.Options.UseBackColor = true;
			this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
			this.gridView.Appearance.Row.Options.UseBackColor = true;
			this.gridView.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
			this.gridView.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.ForeColor")));
			this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colComment,
            this.colSymbol,
            this.colOperand,
            this.colDataType,
            this.colValue,
            this.colDisplayType,
            this.colConnector});
			this.gridView.DetailHeight = 1000;
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.grid;
			this.gridView.GroupCount = 1;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.IndicatorWidth = 25;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AllowGroupExpandAnimation = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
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
			this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colConnector, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
			this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.readonlyTextEdit;
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowFocus = false;
			this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colName.OptionsColumn.ReadOnly = true;
			this.colName.OptionsColumn.ShowInCustomizationForm = false;
			this.colName.OptionsFilter.AllowFilter = false;
			// 
			// readonlyTextEdit
			// 
			resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
			this.readonlyTextEdit.Name = "readonlyTextEdit";
			this.readonlyTextEdit.ReadOnly = true;
			// 
			// colComment
			// 
			resources.ApplyResources(this.colComment, "colComment");
			this.colComment.ColumnEdit = this.readonlyTextEdit;
			this.colComment.FieldName = "Comment";
			this.colComment.Name = "colComment";
			this.colComment.OptionsColumn.AllowFocus = false;
			this.colComment.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colComment.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colComment.OptionsColumn.ReadOnly = true;
			this.colComment.OptionsColumn.ShowInCustomizationForm = false;
			this.colComment.OptionsFilter.AllowFilter = false;
			// 
			// colSymbol
			// 
			resources.ApplyResources(this.colSymbol, "colSymbol");
			this.colSymbol.ColumnEdit = this.readonlyTextEdit;
			this.colSymbol.FieldName = "Symbol";
			this.colSymbol.Name = "colSymbol";
			this.colSymbol.OptionsColumn.AllowFocus = false;
			this.colSymbol.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSymbol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colSymbol.OptionsColumn.ReadOnly = true;
			this.colSymbol.OptionsColumn.ShowInCustomizationForm = false;
			this.colSymbol.OptionsFilter.AllowFilter = false;
			// 
			// colOperand
			// 
			resources.ApplyResources(this.colOperand, "colOperand");
			this.colOperand.ColumnEdit = this.readonlyTextEdit;
			this.colOperand.FieldName = "S7Operand";
			this.colOperand.Name = "colOperand";
			this.colOperand.OptionsColumn.AllowFocus = false;
			this.colOperand.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colOperand.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colOperand.OptionsColumn.ReadOnly = true;
			this.colOperand.OptionsColumn.ShowInCustomizationForm = false;
			this.colOperand.OptionsFilter.AllowFilter = false;
			// 
			// colDataType
			// 
			resources.ApplyResources(this.colDataType, "colDataType");
			this.colDataType.ColumnEdit = this.readonlyTextEdit;
			this.colDataType.FieldName = "S7DataType";
			this.colDataType.Name = "colDataType";
			this.colDataType.OptionsColumn.AllowFocus = false;
			this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colDataType.OptionsColumn.ReadOnly = true;
			this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
			this.colDataType.OptionsFilter.AllowFilter = false;
			// 
			// colValue
			// 
			this.colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
			this.colValue.AppearanceCell.Options.UseBackColor = true;
			this.colValue.AppearanceCell.Options.UseTextOptions = true;
			this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colValue, "colValue");
			this.colValue.ColumnEdit = this.centeredTextEdit;
			this.colValue.FieldName = "S7Value";
			this.colValue.Name = "colValue";
			this.colValue.OptionsColumn.AllowFocus = false;
			this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colValue.OptionsColumn.ReadOnly = true;
			this.colValue.OptionsColumn.ShowInCustomizationForm = false;
			this.colValue.OptionsFilter.AllowFilter = false;
			// 
			// centeredTextEdit
			// 
			this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
			this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
			this.centeredTextEdit.Name = "centeredTextEdit";
			this.centeredTextEdit.ReadOnly = true;
			// 
			// colDisplayType
			// 
			resources.ApplyResources(this.colDisplayType, "colDisplayType");
			this.colDisplayType.ColumnEdit = this.repositoryItemComboBox1;
			this.colDisplayType.FieldName = "S7DisplayType";
			this.colDisplayType.Name = "colDisplayType";
			this.colDisplayType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDisplayType.OptionsColumn.AllowSize = false;
			this.colDisplayType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colDisplayType.OptionsColumn.ShowInCustomizationForm = false;
			this.colDisplayType.OptionsFilter.AllowFilter = false;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.ImmediatePopup = true;
			this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1"),
            resources.GetString("repositoryItemComboBox1.Items2")});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// colConnector
			// 
			this.colConnector.FieldName = "Connector";
			this.colConnector.Name = "colConnector";
			this.colConnector.OptionsColumn.AllowEdit = false;
			this.colConnector.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
			this.colConnector.OptionsColumn.AllowMove = false;
			this.colConnector.OptionsColumn.AllowSize = false;
			this.colConnector.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colConnector.OptionsColumn.ReadOnly = true;
			this.colConnector.OptionsColumn.ShowCaption = false;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// iomlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "S7RequestGrid";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);

  }
  #endregion

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
  }
  
  /// <summary>
  /// Analog layout: name, optional symbol, operand, data type, value and display type, with no
  /// grouping. Without the symbol column its width is shared out by integer division, two thirds to
  /// name and one third to value, e.g. indW22 = 90 gives +60 and +30.
  /// </summary>
  private void ShowView2(bool bit)
  {
    gridView.BeginUpdate();

    int pos = 0;
    colName.VisibleIndex = pos++;
    colComment.VisibleIndex = -1;
    if (bit)
      colSymbol.VisibleIndex = pos++;
    else
      colSymbol.VisibleIndex = -1;
    colOperand.VisibleIndex = pos++;
    colDataType.VisibleIndex = pos++; 
    colDataType.Caption = isindWsUp2Date;
    colValue.VisibleIndex = pos++; 
    colDisplayType.VisibleIndex = pos++; 
    colDisplayType.Caption = dispCaption;
    colConnector.VisibleIndex = -1;
    colConnector.GroupIndex = -1;

    colName.Width = bit ? indW1 : indW1 + 2 * indW22 / 3;
    if (bit)
      colSymbol.Width = indW22;
    colOperand.Width = symbW;
    colDataType.Width = typeW;                       
    colValue.Width = bit ? valueW : valueW + indW22 / 3;
    colDisplayType.Width = dispW;
    gridView.EndUpdate();
    // for refresh Indicator this will check below
    gridView_CustomDrawRowIndicator_ReDraw(gridView);
  }

  /// <summary>
  /// Digital layout: data type and display type are hidden and their widths folded into name
  /// (+typeW) and value (+dispW). Their captions are cleared.
  /// </summary>
  private void ShowView(bool bit)
  {
    gridView.BeginUpdate();

    int pos = 0;
    colName.VisibleIndex = pos++;
    colComment.VisibleIndex = -1;
    if (bit)
      colSymbol.VisibleIndex = pos++;
    else
      colSymbol.VisibleIndex = -1;
    colOperand.VisibleIndex = pos++;
    colDataType.VisibleIndex = -1;
    colDataType.Caption = "";
    colValue.VisibleIndex = pos++; 
    colDisplayType.VisibleIndex = -1; 
    colDisplayType.Caption = "";
    colConnector.VisibleIndex = -1;
    colConnector.GroupIndex = -1;

    colName.Width = bit ? indW1 + typeW : indW1 + typeW + 2 * indW22 / 3;
    if (bit)
      colSymbol.Width = indW22;
    colOperand.Width = symbW;   
    colValue.Width = bit ? valueW + dispW : valueW + dispW + indW22 / 3;
    gridView.EndUpdate();
    // for refresh Indicator this will check below
    gridView_CustomDrawRowIndicator_ReDraw(gridView);
  }

  /// <summary>
  /// Same columns and widths as ShowView, plus grouping by the Connector column so Dig512 bit rows
  /// appear under their connector.
  /// </summary>
  private void ShowView3(bool bit)
  {
    gridView.BeginUpdate();

    int pos = 0;
    colName.VisibleIndex = pos++;
    colComment.VisibleIndex = -1;
    if (bit)
      colSymbol.VisibleIndex = pos++;
    else
      colSymbol.VisibleIndex = -1;
    colOperand.VisibleIndex = pos++;
    colDataType.VisibleIndex = -1;
    colDataType.Caption = "";
    colValue.VisibleIndex = pos++; 
    colDisplayType.VisibleIndex = -1; 
    colDisplayType.Caption = "";
    colConnector.VisibleIndex = 0;
    colConnector.GroupIndex = 0;

    colName.Width = bit ? indW1 + typeW : indW1 + typeW + 2 * indW22 / 3;
    if (bit)
      colSymbol.Width = indW22;
    colOperand.Width = symbW;   
    colValue.Width = bit ? valueW + dispW : valueW + dispW + indW22 / 3;
    gridView.EndUpdate();
    // for refresh Indicator this will check below
    gridView_CustomDrawRowIndicator_ReDraw(gridView);
    // Runs after EndUpdate so the groups built by the new GroupIndex exist and open expanded.
    gridView.ExpandAllGroups();
  }
  // for refresh Indicator updatewise
  protected void gridView_CustomDrawRowIndicator_ReDraw(GridView view)
  {
      using (Graphics g = view.GridControl.CreateGraphics()) // create graphic object for the GridControl
      {
          string s = (view.DataRowCount - 1).ToString();
          DevExpress.Utils.AppearanceObject app = view.Appearance.OddRow; // can be any row appereance
          SizeF size = g.MeasureString(s, app.Font); // measure the highest row number
          // make the indicator wide enough for it
          view.IndicatorWidth = (int)Math.Ceiling(size.Width) + 5;
      }

  }

  /// <summary>
  /// The old iombj is disposed only when the connector/mode key changes; with the same key it is
  /// kept and only AdjustRowHight is called after rebinding.
  /// </summary>
  public void SetRequests(iocalv iopv, qualelia.Client.IoManager.DataTypeMode dataTypeMode)
  {
    this.dataTypeMode = dataTypeMode;
    bool bit = true;

    // reuse the row height helper only if the key is unchanged
    string key = iopv.Connectors.ToString() + "_" + dataTypeMode;
    if (rowHightOpt != null && rowHightOpt.Key != key)
    {
      rowHightOpt.Dispose();
      rowHightOpt = null;
    }

    // Each Dig512 connector gives 16 rows and row i points to connector i / 16, e.g. 3 connectors
    // give 48 rows and row 35 belongs to connector 2.
    if (dataTypeMode == qualelia.Client.IoManager.DataTypeMode.Dig512)
    {
      CS7Dig512Connector[] con = (iopv as iocalg).EditedConnectors() as CS7Dig512Connector[];
      requests = new S7ReqInfo[con.Length * 16];
      for (int i = 0; i < requests.Length; i++)
        requests[i] = new S7ReqInfo(i, con[i / 16]);

      grid.DataSource = requests;
      ShowView3(bit);
    }
    // End Dig512

    else
    {
      iocna[] con;
      // Digital mode reads connectors through iocl and the other non-Dig512 modes through iocj,
      // both with iocahb.mod_inp and true; each connector gives one row.
      if (dataTypeMode == qualelia.Client.IoManager.DataTypeMode.Digital)
        con = iopv.iocl(iocahb.mod_inp, true) as iocna[];
      else
        con = iopv.iocj(iocahb.mod_inp, true) as iocna[];
      requests = new S7ReqInfo[con.Length];
      for (int i = 0; i < requests.Length; i++)
        requests[i] = new S7ReqInfo(i, con[i]);

      grid.DataSource = requests;

      if (dataTypeMode == qualelia.Client.IoManager.DataTypeMode.Digital)
        ShowView(bit);
      else
        ShowView2(bit);
    }
    
    // Created only after the rows are bound and the layout is chosen, so it starts from the final
    // grid contents.
    if (rowHightOpt == null)
      rowHightOpt = new iombj(gridView, key, 1);
    else
      rowHightOpt.AdjustRowHight();
  }

  /// <summary>
  /// Missing or short arrays leave the extra rows with null info, shown as "?".
  /// </summary>
  public void SetRequestSignals(S7RequestSignalInfo[] signals)
  {
    if (dataTypeMode == qualelia.Client.IoManager.DataTypeMode.Dig512)
    {
      bool structChanged = false;
      for (int i = 0; i < requests.Length; i++)
      {
        // In Dig512 mode signal i / 16 is shared by the 16 rows of its connector.
        S7RequestSignalInfo si = signals == null || i / 16 >= signals.Length ? null : signals[i / 16];
        // A row gaining or losing info, or an operand change, counts as a structural change. The
        // full LayoutChanged then rebuilds groups and row heights; otherwise a repaint is enough.
        if ((si != null) != (requests[i].info != null))
          structChanged = true;
        else if (si != null && requests[i].info != null)
          structChanged |= si.S7Operand != requests[i].info.S7Operand;
        requests[i].info = si;
      }

      if (structChanged)
        gridView.LayoutChanged();
      else
        gridView.InvalidateRows();
    }
    else
    {
      for (int i = 0; i < requests.Length; i++)
        requests[i].info = signals == null || i >= signals.Length ? null : signals[i];
      gridView.InvalidateRows();
    }
  }

  /// <summary>
  /// Dynamic data is written into the info objects set by SetRequestSignals. The loop stops at the
  /// first row without info, so later rows keep their old dynamic data.
  /// </summary>
  public void SetDynamicSignals(S7RequestDynamicSignalInfo[] signals)
  {
    if (dataTypeMode == qualelia.Client.IoManager.DataTypeMode.Dig512)
    {
      for (int i = 0; i < requests.Length; i++)
      {
        if (requests[i].info == null)
          break;
        S7RequestDynamicSignalInfo dyn = signals == null || i / 16 >= signals.Length ? null : signals[i / 16];
        // The 16 rows of a connector share one info object, so the same value is assigned to it 16
        // times.
        requests[i].info.Dynamic = dyn;
      }
      gridView.InvalidateRows();
    }
    else
    {
      for (int i = 0; i < requests.Length; i++)
      {
        if (requests[i].info == null)
          break;
        requests[i].info.Dynamic = signals == null || i >= signals.Length ? null : signals[i];
      }
      gridView.InvalidateRows();
    }
  }

  /// <summary>
  /// Colour priority: an inactive signal is grey even if it has an error, an error is red, anything
  /// else black. Display type and connector cells keep the text the grid supplies.
  /// </summary>
  private void gridView_CustomDrawCell(Object sender, RowCellCustomDrawEventArgs e)
  {
    S7ReqInfo req = gridView.GetRow(e.RowHandle) as S7ReqInfo;
    if (req == null)
      return;

    if (e.Column == this.colValue || e.Column == this.colDataType)
      e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
    else
      e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
    if (!req.Active)
      e.Appearance.ForeColor = SystemColors.GrayText;
    else if (req.Error)
      e.Appearance.ForeColor = Color.Red;
    else
      e.Appearance.ForeColor = Color.Black;

    if (e.Column == this.colName)
      e.DisplayText = req.Name;
    else if (e.Column == this.colSymbol)
      e.DisplayText = req.S7Symbol;
    else if (e.Column == this.colOperand)
      e.DisplayText = req.S7Operand;
    else if (e.Column == this.colDataType)
      e.DisplayText = req.S7DataType;
    else if (e.Column == this.colValue)
      e.DisplayText = req.S7Value;
    else if (e.Column == this.colComment)
      e.DisplayText = req.Comment;
    else
      e.DisplayText = e.DisplayText;
  }

  private void gridView_CustomDrawRowIndicator(Object sender, RowIndicatorCustomDrawEventArgs e)
  {
    GridView view = sender as GridView;
    // Negative handles (group rows) and the new-item row keep the default indicator drawing.
    if (e.RowHandle < 0 || view == null) return;
    if (view.IsNewItemRow(e.RowHandle)) return;
    // The default indicator background is drawn without text or image and marked handled, so only
    // the row number drawn below shows.
    e.Info.DisplayText = null;
    e.Info.ImageIndex = -1;
    e.Painter.DrawObject(e.Info);
    e.Handled = true;

    S7ReqInfo req = gridView.GetRow(e.RowHandle) as S7ReqInfo;
    if (req == null) return;

    // The row number is right-aligned with a 4 pixel right margin and a 2 pixel top offset; in
    // Dig512 mode it runs over all bit rows, 0 to 16 per connector times the connector count minus
    // one.
    RectangleF txtRect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2,
                                        e.Bounds.Width - 4, e.Bounds.Height);
    StringFormat txtFormat = new StringFormat();
    txtFormat.Alignment = StringAlignment.Far;
    e.Graphics.DrawString(req.Nr.ToString(), e.Appearance.Font,
                          e.Appearance.GetForeBrush(e.Cache), txtRect, txtFormat);
  }

  /// <summary>
  /// Closing the editor posts the combo value to the S7DisplayType setter right away instead of
  /// when the cell loses focus.
  /// </summary>
  private void DisplayTypeEditor_Changed(object sender, EventArgs e)
  {
    gridView.CloseEditor();
  }
}
