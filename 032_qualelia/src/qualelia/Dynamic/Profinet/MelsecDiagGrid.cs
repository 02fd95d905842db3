/*
 * Shows one row per input signal of a module, analog or digital, in a DevExpress grid inside a
 * WinForms user control. Init sizes a row array from the module's input signal count, binds it as
 * the grid's data source and shows either the data-type or the bit-number column.
 * SetConfiguredSignals later attaches the received signal info objects to those rows and
 * invalidates them. The custom draw handlers then compute every cell text and row number from each
 * row's MelsecReqInfo. Init must run before SetConfiguredSignals, which reads the length of the
 * row array Init creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Dynamic.Profinet
{
	/// <summary>
	/// Grid showing the diagnostic values of the analog or digital signals of a module.
	/// </summary>
	public class MelsecDiagGrid : UserControl
	{
		/// <summary>
		/// Keeps the designer captions of the data-type and bit-number columns so that Init can
		/// restore whichever column it shows after blanking it in the other mode.
		/// </summary>
		public MelsecDiagGrid()
		{
			InitializeComponent();
			m_binRequests = null;

			m_format = new StringFormat();
			m_format.Alignment = StringAlignment.Center;

			m_DataTypeCaption = colDataType.Caption;
			m_BitNrCaption = colBitNo.Caption;
			colSymbol.Caption = Translator.Translate("Parameter");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Can be called again for another module; the grid is rebound to a fresh row array each
		/// time, and the provider kept here supplies the address mode used for the symbol column.
		/// </summary>
		internal void Init(CIoModule module, bool digital, SlaveIoDiagnostics provider)
		{
			m_provider = provider;

			// A module type "X" in digital mode gives "X_Digital"; the existing type table is
			// disposed only when this name differs, otherwise it is refreshed at the end.
			string typeName = module.ModuleType.ToString() + (digital ? "_Digital" : "_Analog");
			if ((m_typeTable != null) && (m_typeTable.TypeName != typeName))
			{
				m_typeTable.Dispose();
				m_typeTable = null;
			}

			int count;
			if (digital)
			{
				count = module.GetDigitalSignals(IoGroupType.Input, true).Length;
			}
			else
			{
				count = module.GetAnalogSignals(IoGroupType.Input, true).Length;
			}
			// Each row gets its index as Nr and no info yet, so every cell shows "?" until
			// SetConfiguredSignals supplies data.
			m_binRequests = new MelsecReqInfo[count];
			for (int i = 0; i < m_binRequests.Length; ++i)
			{
				m_binRequests[i] = new MelsecReqInfo(i);
			}
			grid.DataSource = m_binRequests;

			// The hidden column also gets an empty caption, and the other column's stored caption
			// is put back.
			if (digital)
			{
				colDataType.Caption = "";
				colDataType.Visible = false;
				colBitNo.Caption = m_BitNrCaption;
				colBitNo.Visible = true;
			}
			else
			{
				colDataType.Caption = m_DataTypeCaption;
				colDataType.Visible = true;
				colBitNo.Caption = "";
				colBitNo.Visible = false;
			}

			if (m_typeTable != null)
				m_typeTable.DoRefresh();
			else
				m_typeTable = new TypeUpdateObject(gridView, typeName, 1);
		}

		/// <summary>
		/// The row array is rebuilt only when the count differs: 8 rows and 4 signals give 4 new
		/// rows, while a null array keeps the rows and clears all their info so they show "?" in
		/// gray.
		/// </summary>
		public void SetConfiguredSignals(qualelia.IoConfiguration.CMelsecSignalInfo[] configuredObjects)
		{
			if (configuredObjects != null && configuredObjects.Length != m_binRequests.Length)
			{
				m_binRequests = new MelsecReqInfo[configuredObjects.Length];
				for (int i = 0; i < m_binRequests.Length; ++i)
				{
					m_binRequests[i] = new MelsecReqInfo(i);
				}
				grid.DataSource = m_binRequests;
			}

			// indicates non-configured parameters
			for (int i = 0; i < m_binRequests.Length; ++i)
				m_binRequests[i].info = configuredObjects == null || i >= configuredObjects.Length ? null : configuredObjects[i];

			// Cell texts are computed while drawing, so the rows must be repainted to show the new
			// data.
			gridView.InvalidateRows();
		}

		/// <summary>
		/// Overrides alignment, color and text for every cell of a MelsecReqInfo row; rows without
		/// info count as inactive and are drawn in gray.
		/// </summary>
		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			MelsecReqInfo info = gridView.GetRow(e.RowHandle) as MelsecReqInfo;
			if (info == null) return;

			if (e.Column == colValue)
				e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			else if (e.Column == colBitNo)
				e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
			else
				e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;

			if (!info.Active)
				e.Appearance.ForeColor = SystemColors.GrayText;
			else
				e.Appearance.ForeColor = Color.Black;	// black because it will be gray when insensibility

			if (e.Column == colName)
			{
				e.DisplayText = info.Name;
			}
			else if (e.Column == colSymbol)
			{
				e.DisplayText = info.GetOperandName(m_provider.AddressMode);
			}
			else if (e.Column == colValue)
			{
				e.DisplayText = info.Value;			
			}
			else if (e.Column == colDataType)
			{
				e.DisplayText = info.DataType;
			}
			else if (e.Column == colBitNo)
			{
				e.DisplayText = info.BitNr;
			}
			// N.B. default handler does not set DisplayText unless some property has been set
			// (like text alignment or font size); so if there is another place where a property
			// has been set than make sure that this line is set to handle the e.DisplayText
			// as settings do not propagate
			else
				e.DisplayText = e.DisplayText;
		}

		/// <summary>
		/// Draws the indicator background without text or image, then writes the row's Nr
		/// right-aligned 4 px from the right edge and 2 px down; Handled stops the default
		/// painting, and the new-item row is left to the default.
		/// </summary>
		private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			if (e.RowHandle >= 0 && view != null)
			{
				if (view.IsNewItemRow(e.RowHandle))
					return;

				e.Info.DisplayText = null;
				e.Info.ImageIndex  = -1;
				e.Painter.DrawObject(e.Info);
				e.Handled = true;

				MelsecReqInfo info = gridView.GetRow(e.RowHandle) as MelsecReqInfo;
				if (info == null) return;

				RectangleF r = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(info.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), r, format);
			}
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelsecDiagGrid));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBitNo = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
			this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.readonlyTextEdit,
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
			this.colSymbol,
			this.colDataType,
			this.colBitNo,
			this.colValue});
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
			// colDataType
			// 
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
			// 
			// colBitNo
			// 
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
			// 
			// colValue
			// 
			this.colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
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
			// 
			// centeredTextEdit
			// 
			this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
			this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
			this.centeredTextEdit.Name = "centeredTextEdit";
			this.centeredTextEdit.ReadOnly = true;
			// 
			// MelsecDiagGrid
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "MelsecDiagGrid";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Private data

		/// <summary>
		/// Row object wrapping one signal info; every text property returns "?" while info is null.
		/// </summary>
		internal class MelsecReqInfo
		{
			public MelsecReqInfo(int nr)
			{
				m_nr = nr;
				info = null;
			}

			public int Nr { get { return m_nr; } }

			public bool Active { get { return info != null && info.Active; } }
			public string Name { get { return info != null ? info.Name : "?"; } }
			public string GetOperandName(AddressDisplayMode mode)
			{
				if (info == null)
					return "?";
				return info.Operand.GetDisplayName(mode);
			}

			public string BitNr
			{
				get
				{
					if (info == null)
						return "?";
					// A bit number of -1 is shown as an empty cell.
					return info.BitNr != -1 ? info.BitNr.ToString() : "";
				}
			}

			/// <summary>
			/// Inactive signals show no type; the listed types get fixed names and any other type
			/// is converted by DataTypeExt.
			/// </summary>
			public string DataType
			{
				get
				{
					if (info == null)
						return "?";
					if (!info.Active)
						return "";

					switch (info.Type)
					{
						case qualelia.DataType.BYTE:
							return "BYTE";
						case qualelia.DataType.SINT:
							return "SINT";
						case qualelia.DataType.BOOL:
							return "BOOL";
						case qualelia.DataType.INT:
							return "INT";
						case qualelia.DataType.WORD:
							return "WORD";
						case qualelia.DataType.DINT:
							return "DINT";
						case qualelia.DataType.DWORD:
							return "DWORD";
						case qualelia.DataType.REAL:
							return "REAL";
						case qualelia.DataType.LREAL:
							return "LREAL";
						default:
							return qualelia.DataTypeExt.ConvertToString(info.Type);
					}
				}
			}

			/// <summary>
			/// The raw value is cast to the signal's type before formatting: BOOL 0.4 gives "0" and
			/// 0.5 gives "1", REAL 3.14159265 gives "3.14159" with g6, and a unit is appended after
			/// a space, as in "12.5 V".
			/// </summary>
			public string Value                
			{
				get
				{
					if (info == null)
						return "?";
					if (!info.Active)
						return "";
					
					string val;
					switch (info.Type)
					{
						case qualelia.DataType.BYTE:
							val = ((byte)info.Value).ToString();
							break;
						case qualelia.DataType.SINT:
							val = ((sbyte)info.Value).ToString();
							break;
						case qualelia.DataType.BOOL:
							val = (info.Value < 0.5 ? "0" : "1");
							break;
						case qualelia.DataType.INT:
							val = ((short)info.Value).ToString();
							break;
						case qualelia.DataType.WORD:
							val = ((ushort)info.Value).ToString();
							break;
						case qualelia.DataType.DINT:
							val = ((int)info.Value).ToString();
							break;
						case qualelia.DataType.DWORD:
							val = ((uint)info.Value).ToString();
							break;
						case qualelia.DataType.REAL:
							val = ((float)info.Value).ToString("g6");
							break;
						default:
							val = info.Value.ToString("g6");
							break;
					}
					
					if (!string.IsNullOrEmpty(info.Unit))
					{
						return val + " " + info.Unit;
					}
					else
					{
						return val;
					}
				}
			}

			/// <summary>
			/// Assigned by SetConfiguredSignals; null means the row has no configured signal.
			/// </summary>
			public qualelia.IoConfiguration.CMelsecSignalInfo info;
			private int m_nr;
		}
		private StringFormat m_format;
		private MelsecReqInfo[] m_binRequests;
		private string m_DataTypeCaption;
		private string m_BitNrCaption;
		/// <summary>
		/// Kept across Init calls and replaced only when the type name changes.
		/// </summary>
		private TypeUpdateObject m_typeTable;
		private SlaveIoDiagnostics m_provider;

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
		private DevExpress.XtraGrid.Columns.GridColumn colDataType;
		private DevExpress.XtraGrid.Columns.GridColumn colBitNo;
		private DevExpress.XtraGrid.Columns.GridColumn colValue;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;

		#endregion
	}
}
