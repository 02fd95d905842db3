/*
 * Shows signals in a read-only grid with name, value and unit columns, and draws each signal's
 * number in the row indicator. SetSignals keeps a BindingList of InspectraSignalRow, rebuilding it
 * when the count changes and otherwise swapping info objects in place. The draw handlers take cell
 * text from those rows. Analog grids print numbers, while digital grids print 0 or 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Utility;

internal class InspectraSimpleDiagnoseGrid : UserControl
{
	private DevExpress.XtraGrid.GridControl grid;
	private DevExpress.XtraGrid.Views.Grid.GridView gridView;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
	private DevExpress.XtraGrid.Columns.GridColumn colValue;
	private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxEdit;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
	private System.ComponentModel.Container components;
	private StringFormat centeredFormat;
	private bool isAnalog;
	private DevExpress.XtraGrid.Columns.GridColumn colName;
	private DevExpress.XtraGrid.Columns.GridColumn colUnit;

	public InspectraSimpleDiagnoseGrid(bool analog, bool showUnit)
	{
		InitializeComponent();
		centeredFormat = new StringFormat();
		centeredFormat.Alignment = StringAlignment.Center;
		comboBoxEdit.EditValueChanged += OnComboEditValueChanged;
		// Only analog grids honour showUnit. Digital grids keep the unit column until SetModule
		// hides it.
		if (analog)
		{
			isAnalog = true;
			if (!showUnit)
			{
				colUnit.Visible = false;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraSimpleDiagnoseGrid));
		grid = new DevExpress.XtraGrid.GridControl();
		gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
		colName = new DevExpress.XtraGrid.Columns.GridColumn();
		colValue = new DevExpress.XtraGrid.Columns.GridColumn();
		centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
		readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		comboBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
		textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		((System.ComponentModel.ISupportInitialize)(grid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(centeredTextEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(readonlyTextEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(comboBoxEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(textEdit)).BeginInit();
		SuspendLayout();
		// grid
		resources.ApplyResources(grid, "grid");
		grid.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iomkg;
		grid.MainView = gridView;
		grid.Name = "grid";
		grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
		readonlyTextEdit,
		comboBoxEdit,
		textEdit,
		centeredTextEdit});
		grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
		gridView});
		// gridView
		gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
		gridView.Appearance.EvenRow.Options.UseBackColor = true;
		gridView.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Control;
		gridView.Appearance.FocusedCell.Options.UseBackColor = true;
		gridView.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Control;
		gridView.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
		gridView.Appearance.FocusedRow.Options.UseBackColor = true;
		gridView.Appearance.FocusedRow.Options.UseForeColor = true;
		gridView.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Control;
		gridView.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
		gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
		gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
		gridView.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
		gridView.Appearance.OddRow.Options.UseBackColor = true;
		gridView.Appearance.Row.BackColor = System.Drawing.SystemColors.Control;
		gridView.Appearance.Row.Options.UseBackColor = true;
		gridView.Appearance.SelectedRow.BackColor = System.Drawing.Color.White;
		gridView.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
		gridView.Appearance.SelectedRow.Options.UseBackColor = true;
		gridView.Appearance.SelectedRow.Options.UseForeColor = true;
		gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
		colName,
		colValue,
		colUnit});
		gridView.DetailHeight = 1000;
		gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		gridView.GridControl = grid;
		gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
		resources.ApplyResources(gridView, "gridView");
		gridView.IndicatorWidth = 25;
		gridView.Name = "gridView";
		gridView.OptionsBehavior.AutoPopulateColumns = false;
		gridView.OptionsBehavior.AutoSelectAllInEditor = false;
		gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
		gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		gridView.OptionsCustomization.AllowFilter = false;
		gridView.OptionsCustomization.AllowGroup = false;
		gridView.OptionsDetail.EnableMasterViewMode = false;
		gridView.OptionsDetail.SmartDetailHeight = true;
		gridView.OptionsMenu.EnableColumnMenu = false;
		gridView.OptionsMenu.EnableFooterMenu = false;
		gridView.OptionsMenu.EnableGroupPanelMenu = false;
		gridView.OptionsPrint.ExpandAllDetails = true;
		gridView.OptionsPrint.PrintDetails = true;
		gridView.OptionsPrint.PrintFooter = false;
		gridView.OptionsPrint.PrintGroupFooter = false;
		gridView.OptionsView.RowAutoHeight = true;
		gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		gridView.OptionsView.ShowGroupPanel = false;
		gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
		gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(OnCustomDrawRowIndicator);
		gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(OnCustomDrawCell);
		// colName
		resources.ApplyResources(colName, "colName");
		colName.FieldName = "Name";
		colName.Name = "colName";
		colName.OptionsColumn.AllowEdit = false;
		colName.OptionsColumn.AllowMove = false;
		colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		// colValue
		colValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
		colValue.AppearanceCell.Options.UseBackColor = true;
		colValue.AppearanceCell.Options.UseTextOptions = true;
		colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		resources.ApplyResources(colValue, "colValue");
		colValue.ColumnEdit = centeredTextEdit;
		colValue.FieldName = "Value";
		colValue.Name = "colValue";
		colValue.OptionsColumn.AllowEdit = false;
		colValue.OptionsColumn.AllowFocus = false;
		colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		colValue.OptionsColumn.AllowMove = false;
		colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		colValue.OptionsColumn.ReadOnly = true;
		colValue.OptionsColumn.ShowInCustomizationForm = false;
		colValue.OptionsFilter.AllowFilter = false;
		// centeredTextEdit
		centeredTextEdit.Appearance.Options.UseTextOptions = true;
		centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(centeredTextEdit, "centeredTextEdit");
		centeredTextEdit.Name = "centeredTextEdit";
		centeredTextEdit.ReadOnly = true;
		// colUnit
		resources.ApplyResources(colUnit, "colUnit");
		colUnit.FieldName = "Unit";
		colUnit.Name = "colUnit";
		colUnit.OptionsColumn.AllowEdit = false;
		colUnit.OptionsColumn.AllowMove = false;
		colUnit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		// readonlyTextEdit
		resources.ApplyResources(readonlyTextEdit, "readonlyTextEdit");
		readonlyTextEdit.Name = "readonlyTextEdit";
		readonlyTextEdit.ReadOnly = true;
		// repositoryItemComboBox1
		resources.ApplyResources(comboBoxEdit, "repositoryItemComboBox1");
		comboBoxEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
		new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
		comboBoxEdit.ImmediatePopup = true;
		comboBoxEdit.Items.AddRange(new object[] {
		resources.GetString("repositoryItemComboBox1.Items"),
		resources.GetString("repositoryItemComboBox1.Items1"),
		resources.GetString("repositoryItemComboBox1.Items2")});
		comboBoxEdit.Name = "repositoryItemComboBox1";
		comboBoxEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		// repositoryItemTextEdit1
		resources.ApplyResources(textEdit, "repositoryItemTextEdit1");
		textEdit.Name = "repositoryItemTextEdit1";
		// InspectraSimpleDiagnoseGrid
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(grid);
		Name = "InspectraSimpleDiagnoseGrid";
		((System.ComponentModel.ISupportInitialize)(grid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
		((System.ComponentModel.ISupportInitialize)(centeredTextEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(readonlyTextEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(comboBoxEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(textEdit)).EndInit();
		ResumeLayout(false);
	}

	private void UpdateAnalogLayout()
	{
		gridView.BeginUpdate();
		UpdateIndicatorWidth();
		gridView.EndUpdate();
	}

	private void UpdateDigitalLayout()
	{
		gridView.BeginUpdate();
		UpdateIndicatorWidth();
		colUnit.Visible = false;
		gridView.EndUpdate();
	}

	private void UpdateIndicatorWidth()
	{
		// The indicator gets wider when there are many rows: 150 rows gives 28 pixels, and 100 or
		// fewer gives 25.
		gridView.IndicatorWidth = gridView.DataRowCount > 100 ? 28 : 25;
	}

	/// <summary>
	/// Refreshes the layout for the grid's kind. For a digital grid, this is where the unit column
	/// gets hidden.
	/// </summary>
	public void SetModule(iocagb module)
	{
		if (isAnalog)
		{
			UpdateAnalogLayout();
		}
		else
		{
			UpdateDigitalLayout();
		}
	}

	public void SetSignals(SimpleInspectraRequestSignalInfo[] signals)
	{
		BindingList<InspectraSignalRow> b = grid.DataSource as BindingList<InspectraSignalRow>;
		bool flag = false;
		// A missing list or a changed count forces a full rebuild. An equal count reuses the
		// existing row objects and only replaces their info.
		if (b == null || b.Count != signals.Length)
		{
			flag = true;
		}
		if (b == null)
		{
			b = new BindingList<InspectraSignalRow>();
			grid.DataSource = b;
		}
		if (flag)
		{
			b.Clear();
			foreach (SimpleInspectraRequestSignalInfo signal in signals)
			{
				InspectraSignalRow item = new InspectraSignalRow(signal);
				b.Add(item);
			}
			gridView.LayoutChanged();
		}
		else
		{
			for (int j = 0; j < signals.Length; j++)
			{
				// Replacing Info in place raises no list change, so the InvalidateRows call below
				// is what repaints the new values.
				b[j].Info = signals[j];
			}
		}
		gridView.InvalidateRows();
	}

	private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		InspectraSignalRow row = gridView.GetRow(e.RowHandle) as InspectraSignalRow;
		if (row == null)
		{
			return;
		}
		if (e.Column == colValue)
		{
			double num = Convert.ToDouble(row.Value);
			if (!isAnalog)
			{
				// Digital values show 1 only when greater than zero. Zero, negative values and NaN
				// all show 0.
				if (num > 0.0)
				{
					e.DisplayText = @"1";
				}
				else
				{
					e.DisplayText = @"0";
				}
			}
			else if (DoubleEx.IsNaNOrInfinity(num))
			{
				// NaN and infinities show a resource text instead of a number. This includes
				// non-double values, which the row maps to NaN.
				e.DisplayText = qualelia.Client.IOManagerResources.iomady;
			}
			else
			{
				e.DisplayText = num.ToString();
			}
		}
		else if (e.Column == colName)
		{
			e.DisplayText = row.Name;
		}
		else if (e.Column == colUnit)
		{
			e.DisplayText = row.Unit;
		}
	}

	private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		GridView view = sender as GridView;
		if (e.RowHandle < 0 || view == null)
		{
			return;
		}
		// Replaces the default indicator content with the row's Nr, right-aligned 4 pixels from
		// the edge and shifted 2 pixels down.
		if (!view.IsNewItemRow(e.RowHandle))
		{
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;
			e.Painter.DrawObject(e.Info);
			e.Handled = true;
			InspectraSignalRow row = gridView.GetRow(e.RowHandle) as InspectraSignalRow;
			if (row != null)
			{
				RectangleF bounds = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(row.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds, format);
			}
		}
	}

	private void OnComboEditValueChanged(object sender, EventArgs e)
	{
		// Closing the editor on each combo value change commits the choice at once.
		gridView.CloseEditor();
	}
}
