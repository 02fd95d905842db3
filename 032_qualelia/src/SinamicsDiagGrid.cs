/*
 * Shows a table of drive signal diagnostics, one row per signal, for either the analog or the
 * digital signals of a module. SetModule sizes the row array from the module's signal list, swaps
 * the DataType and BitNr columns, and binds or refreshes a layout handler keyed by module and
 * kind. UpdateValues must come after SetModule, since it reads the row array; it attaches the
 * latest CSinamicsSignalInfo objects to the rows by index. Cell text and colour are worked out in
 * CustomDrawCell from those rows on every repaint, so a refresh only needs InvalidateRows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;

public class SinamicsDiagGrid : UserControl
{
	/// <summary>
	/// Row object for one signal slot; it holds the slot index and the latest info, which stays
	/// null until UpdateValues supplies one, so every text property then shows "?".
	/// </summary>
	internal class SinamicsReqInfo
	{
		public CSinamicsSignalInfo info;

		private int nr;

		public int Nr => nr;

		public bool Active => info?.Active ?? false;

		public string Name => info == null ? "?" : info.Name;

		public string Symbol => info == null ? "?" : info.Parameter;

		public string BitNr
		{
			get
			{
				if (info == null)
				{
					return "?";
				}
				// A BitNr of -1 leaves the cell empty; bit 3, for example, shows "3".
				if (info.BitNr != -1)
				{
					return info.BitNr.ToString();
				}
				return "";
			}
		}

		public string DataType
		{
			get
			{
				if (info == null)
				{
					return "?";
				}
				// Inactive signals show no type, matching their empty Value cell.
				if (!info.Active)
				{
					return "";
				}
				return info.Type switch
				{
					qualelia.DataType.BYTE => "BYTE", 
					qualelia.DataType.SINT => "SINT", 
					qualelia.DataType.BOOL => "BOOL", 
					qualelia.DataType.INT => "INT", 
					qualelia.DataType.WORD => "WORD", 
					qualelia.DataType.DINT => "DINT", 
					qualelia.DataType.DWORD => "DWORD", 
					qualelia.DataType.REAL => "REAL", 
					qualelia.DataType.LREAL => "LREAL", 
					_ => info.Type.ConvertToString(), 
				};
			}
		}

		public bool Error
		{
			get
			{
				if (info != null)
				{
					return info.Error != 0;
				}
				return false;
			}
		}

		public string Value
		{
			get
			{
				if (info == null)
				{
					return "?";
				}
				string text;
				if (!info.Active)
				{
					return "";
				}
				// An error takes precedence over the value: the signal's own message is shown,
				// else the text iomf.ioma returns for "StrError", and no unit is appended.
				if (info.Error != 0)
				{
					if (!string.IsNullOrEmpty(info.ErrorMsg))
					{
						return info.ErrorMsg;
					}
					return iomf.ioma("StrError");
				}
				// The raw number is cast to the signal's type before formatting, so integers show
				// without decimals; REAL is narrowed to float and printed with six significant
				// digits, e.g. 3.14159265 shows "3.14159".
				switch (info.Type)
				{
				case qualelia.DataType.BYTE:
					text = ((byte)info.Value).ToString();
					break;
				case qualelia.DataType.SINT:
					text = ((sbyte)info.Value).ToString();
					break;
				case qualelia.DataType.BOOL:
					// BOOL splits at 0.5: 0.7 shows "1" and 0.3 shows "0".
					text = ((!(info.Value < 0.5)) ? "1" : "0");
					break;
				case qualelia.DataType.INT:
					text = ((short)info.Value).ToString();
					break;
				case qualelia.DataType.WORD:
					text = ((ushort)info.Value).ToString();
					break;
				case qualelia.DataType.DINT:
					text = ((int)info.Value).ToString();
					break;
				case qualelia.DataType.DWORD:
					text = ((uint)info.Value).ToString();
					break;
				case qualelia.DataType.REAL:
					text = ((float)info.Value).ToString("g6");
					break;
				default:
					text = info.Value.ToString("g6");
					break;
				}
				// A unit is appended after a space, e.g. "12" with unit "A" gives "12 A".
				if (!string.IsNullOrEmpty(info.Unit))
				{
					return text + " " + info.Unit;
				}
				return text;
			}
		}

		public SinamicsReqInfo(int nr)
		{
			this.nr = nr;
			info = null;
		}
	}

	private StringFormat centerFormat;

	private SinamicsReqInfo[] requestInfos;

	private string dataTypeCaption;

	private string bitNrCaption;

	private iombj layoutHandler;

	private IContainer components;

	private GridControl grid;

	private GridView gridView;

	private GridColumn colName;

	private RepositoryItemTextEdit readonlyTextEdit;

	private GridColumn colSymbol;

	private GridColumn colDataType;

	private GridColumn colValue;

	private RepositoryItemTextEdit centeredTextEdit;

	private GridColumn colBitNo;

	public SinamicsDiagGrid(bool isfid)
	{
		this.InitializeComponent();
		requestInfos = null;
		centerFormat = new StringFormat();
		centerFormat.Alignment = StringAlignment.Center;
		// The designer captions are kept because SetModule blanks the caption of the hidden column
		// and must restore it when the kind changes.
		dataTypeCaption = colDataType.Caption;
		bitNrCaption = colBitNo.Caption;
		colSymbol.Caption = iomf.ioma(isfid ? "Symbol" : "Parameter");
	}

	public void SetModule(iocalv vsds, bool digital)
	{
		// The layout key combines the module's iojn with the signal kind, e.g. "<iojn>_Analog". A
		// handler bound to another key gets ioma() and is dropped so that a new one is made for
		// this key, while a matching one gets iomb().
		string text = vsds.iojn.ToString() + (digital ? "_Digital" : "_Analog");
		if (layoutHandler != null && layoutHandler.ioma != text)
		{
			layoutHandler.ioma();
			layoutHandler = null;
		}
		int num;
		if (digital)
		{
			num = vsds.iocl(iocahb.QUALELIA, true).Length;
		}
		else
		{
			num = vsds.iocj(iocahb.QUALELIA, true).Length;
		}
		// Rows start with null info and show "?" until UpdateValues runs.
		requestInfos = new SinamicsReqInfo[num];
		for (int i = 0; i < requestInfos.Length; i++)
		{
			requestInfos[i] = new SinamicsReqInfo(i);
		}
		grid.DataSource = requestInfos;
		if (digital)
		{
			colDataType.Caption = "";
			colDataType.Visible = false;
			colBitNo.Caption = bitNrCaption;
			colBitNo.Visible = true;
		}
		else
		{
			colDataType.Caption = dataTypeCaption;
			colDataType.Visible = true;
			colBitNo.Caption = "";
			colBitNo.Visible = false;
		}
		if (layoutHandler == null)
		{
			layoutHandler = new iombj(gridView, text, 1);
		}
		else
		{
			layoutHandler.iomb();
		}
	}

	public void UpdateValues(CSinamicsSignalInfo[] infoarray)
	{
		// A result array of a different length rebuilds the rows and rebinds the grid; a null
		// array keeps the current rows but clears their info.
		if (infoarray != null && infoarray.Length != requestInfos.Length)
		{
			requestInfos = new SinamicsReqInfo[infoarray.Length];
			for (int i = 0; i < requestInfos.Length; i++)
			{
				requestInfos[i] = new SinamicsReqInfo(i);
			}
			grid.DataSource = requestInfos;
		}
		for (int j = 0; j < requestInfos.Length; j++)
		{
			requestInfos[j].info = ((infoarray == null || j >= infoarray.Length) ? null : infoarray[j]);
		}
		// Cell text is produced in CustomDrawCell, not stored, so invalidating the rows is what
		// makes new values appear.
		gridView.InvalidateRows();
	}

	private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		SinamicsReqInfo sinamicsReqInfo = gridView.GetRow(e.RowHandle) as SinamicsReqInfo;
		if (sinamicsReqInfo == null)
		{
			return;
		}
		if (e.Column == colValue)
		{
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
		}
		else if (e.Column == colBitNo)
		{
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
		}
		else
		{
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
		}
		// Colour priority: inactive grey first, then error red, otherwise black.
		if (!sinamicsReqInfo.Active)
		{
			e.Appearance.ForeColor = SystemColors.GrayText;
		}
		else if (sinamicsReqInfo.Error)
		{
			e.Appearance.ForeColor = Color.Red;
		}
		else
		{
			e.Appearance.ForeColor = Color.Black;
		}
		if (e.Column == colName)
		{
			e.DisplayText = sinamicsReqInfo.Name;
		}
		else if (e.Column == colSymbol)
		{
			e.DisplayText = sinamicsReqInfo.Symbol;
		}
		else if (e.Column == colValue)
		{
			e.DisplayText = sinamicsReqInfo.Value;
		}
		else if (e.Column == colDataType)
		{
			e.DisplayText = sinamicsReqInfo.DataType;
		}
		else if (e.Column == colBitNo)
		{
			e.DisplayText = sinamicsReqInfo.BitNr;
		}
		else
		{
			e.DisplayText = e.DisplayText;
		}
	}

	private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		GridView view = sender as GridView;
		// Negative handles and the new-item row keep the default painting.
		if (e.RowHandle < 0 || view == null || view.IsNewItemRow(e.RowHandle))
		{
			return;
		}
		// Clear the default text and image, paint the indicator background and mark it handled,
		// then draw the zero-based row index right-aligned, 2 pixels down and 4 pixels in from the
		// right edge.
		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);
		e.Handled = true;
		SinamicsReqInfo sinamicsReqInfo = gridView.GetRow(e.RowHandle) as SinamicsReqInfo;
		if (sinamicsReqInfo == null)
		{
			return;
		}
		RectangleF layoutRectangle = new RectangleF(e.Bounds.Left, (float)e.Bounds.Top + 2f, (float)e.Bounds.Width - 4f, e.Bounds.Height);
		StringFormat stringFormat = new StringFormat();
		stringFormat.Alignment = StringAlignment.Far;
		e.Graphics.DrawString(sinamicsReqInfo.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), layoutRectangle, stringFormat);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Each column's FieldName names a SinamicsReqInfo property; sorting, grouping and filtering
	/// are turned off, so row order stays the index order.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinamicsDiagGrid));
		grid = new DevExpress.XtraGrid.GridControl();
		gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
		colName = new DevExpress.XtraGrid.Columns.GridColumn();
		readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
		colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
		colBitNo = new DevExpress.XtraGrid.Columns.GridColumn();
		colValue = new DevExpress.XtraGrid.Columns.GridColumn();
		centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		((System.ComponentModel.ISupportInitialize)this.grid).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.gridView).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.readonlyTextEdit).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.centeredTextEdit).BeginInit();
		this.SuspendLayout();
		resources.ApplyResources(this.grid, "grid");
		this.grid.MainView = this.gridView;
		this.grid.Name = "grid";
		this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.readonlyTextEdit, this.centeredTextEdit });
		this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView });
		this.gridView.Appearance.EvenRow.BackColor = (Color)resources.GetObject("gridView.Appearance.EvenRow.BackColor");
		this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
		this.gridView.Appearance.FocusedCell.BackColor = (Color)resources.GetObject("gridView.Appearance.FocusedCell.BackColor");
		this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
		this.gridView.Appearance.FocusedRow.BackColor = (Color)resources.GetObject("gridView.Appearance.FocusedRow.BackColor");
		this.gridView.Appearance.FocusedRow.ForeColor = (Color)resources.GetObject("gridView.Appearance.FocusedRow.ForeColor");
		this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
		this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
		this.gridView.Appearance.HideSelectionRow.BackColor = (Color)resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor");
		this.gridView.Appearance.HideSelectionRow.ForeColor = (Color)resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor");
		this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
		this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
		this.gridView.Appearance.OddRow.BackColor = (Color)resources.GetObject("gridView.Appearance.OddRow.BackColor");
		this.gridView.Appearance.OddRow.Options.UseBackColor = true;
		this.gridView.Appearance.Row.BackColor = (Color)resources.GetObject("gridView.Appearance.Row.BackColor");
		this.gridView.Appearance.Row.Options.UseBackColor = true;
		this.gridView.Appearance.SelectedRow.BackColor = (Color)resources.GetObject("gridView.Appearance.SelectedRow.BackColor");
		this.gridView.Appearance.SelectedRow.ForeColor = (Color)resources.GetObject("gridView.Appearance.SelectedRow.ForeColor");
		this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
		this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
		this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.colName, this.colSymbol, this.colDataType, this.colBitNo, this.colValue });
		this.gridView.DetailHeight = 1000;
		this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridView.GridControl = this.grid;
		resources.ApplyResources(this.gridView, "gridView");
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
		this.gridView.CustomDrawRowIndicator += gridView_CustomDrawRowIndicator;
		this.gridView.CustomDrawCell += gridView_CustomDrawCell;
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
		resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
		this.readonlyTextEdit.Name = "readonlyTextEdit";
		this.readonlyTextEdit.ReadOnly = true;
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
		resources.ApplyResources(this.colDataType, "colDataType");
		this.colDataType.ColumnEdit = this.readonlyTextEdit;
		this.colDataType.FieldName = "DataType";
		this.colDataType.Name = "colDataType";
		this.colDataType.OptionsColumn.AllowFocus = false;
		this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		this.colDataType.OptionsColumn.ReadOnly = true;
		this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
		this.colDataType.OptionsFilter.AllowFilter = false;
		resources.ApplyResources(this.colBitNo, "colBitNo");
		this.colBitNo.ColumnEdit = this.readonlyTextEdit;
		this.colBitNo.FieldName = "BitNr";
		this.colBitNo.Name = "colBitNo";
		this.colBitNo.OptionsColumn.AllowFocus = false;
		this.colBitNo.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.colBitNo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		this.colBitNo.OptionsColumn.ReadOnly = true;
		this.colBitNo.OptionsColumn.ShowInCustomizationForm = false;
		this.colBitNo.OptionsFilter.AllowFilter = false;
		this.colValue.AppearanceCell.BackColor = (Color)resources.GetObject("colValue.AppearanceCell.BackColor");
		this.colValue.AppearanceCell.Options.UseBackColor = true;
		this.colValue.AppearanceCell.Options.UseTextOptions = true;
		this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colValue, "colValue");
		this.colValue.ColumnEdit = this.centeredTextEdit;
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
		resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
		this.centeredTextEdit.Name = "centeredTextEdit";
		this.centeredTextEdit.ReadOnly = true;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.grid);
		this.Name = "SinamicsDiagGrid";
		((System.ComponentModel.ISupportInitialize)this.grid).EndInit();
		((System.ComponentModel.ISupportInitialize)this.gridView).EndInit();
		((System.ComponentModel.ISupportInitialize)this.readonlyTextEdit).EndInit();
		((System.ComponentModel.ISupportInitialize)this.centeredTextEdit).EndInit();
		this.ResumeLayout(false);
	}
}
