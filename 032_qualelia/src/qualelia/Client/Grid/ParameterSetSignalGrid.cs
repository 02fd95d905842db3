/*
 * Edits the analog or the digital signals of a parameter set profile in a banded grid, with a
 * default value column followed by one value column per parameter set. SetProfile wraps each
 * signal in a ParameterSignalVM holding its default and per-set values, binds those rows, and
 * builds the per-set columns through UpdateSets. Value cells are unbound, so
 * OnCustomUnboundColumnData maps each column's integer Tag to a set index, and a column without
 * one maps to the default value. Commit must run before the owning dialog closes: it rebuilds the
 * profile's signal list in grid row order and writes every row's values back into the default set
 * and each set. A left click on a band header, once confirmed, hands filling of that column to
 * HeaderClicking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Grid;
using qualelia.Client.Properties;
using System.Xml.Linq;

namespace qualelia.Client.Grid
{
	/// <summary>
	/// Parameter set signal grid.
	/// It is exactly the same for analog and digital grid, except the VMs are different (values).
	/// </summary>
	internal class ParameterSetSignalGrid : UserControl, ICommittable
	{
		/// <summary>
		/// Fixed at construction; selects which signal list of the profile is shown and written
		/// back, and which signal type new rows get.
		/// </summary>
		private readonly bool digital;
		/// <summary>
		/// Null until SetProfile receives a profile; Commit does nothing while it is null.
		/// </summary>
		private ParameterSetProfile paramSetTable;

		/// <summary>
		/// Replaced on every SetProfile; its row order becomes the signal order that Commit writes
		/// back.
		/// </summary>
		private EditableBindingList<ParameterSignalVM> bindingList;

		// Handles button row (with down, up, delete button)
		private GridButtonsHandler<ParameterSignalVM> gridButtonsHandler;

		// Dynamically added value columns, one per parameter set
		private List<GridColumn> columns;

		// Short Definition for Bands containing a column and parameter sets
		private List<GridBand> bands;

		private IContainer components;
		private GridControl grid;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private Button btUp;
		private Button btDown;
		private Button btPaste;
		private ToolTip toolTip;
		private Button btCopy;
		private Button btDelete;
		private RepositoryItemComboBox repCbTypes;
		private RepositoryItemTextEdit repValueEdit;
		private AdvBandedGridView gridView;
		private BandedGridColumn colName;
		private BandedGridColumn colComment1;
		private BandedGridColumn colComment2;
		private BandedGridColumn colUnit;
		private BandedGridColumn colType;
		private BandedGridColumn colDefaultVal;
		private GridBand bandName;
		private GridBand bandComment1;
		private GridBand bandComment2;
		private GridBand bandUnit;
		private GridBand bandType;
		private GridBand bandValues;
		private GridBand bandDefault;

		/// <summary>
		/// Passed to the header-click confirmation and cleared after its first display.
		/// </summary>
		private bool m_showQuestion = true;


		public ParameterSetSignalGrid(bool dig)
		{
			InitializeComponent();
			digital = dig;

			columns = new List<GridColumn>();
			bands = new List<GridBand>();

			repCbTypes.Items.Add("SINT");
			repCbTypes.Items.Add("BYTE");
			repCbTypes.Items.Add("INT");
			repCbTypes.Items.Add("WORD");
			repCbTypes.Items.Add("DINT");
			repCbTypes.Items.Add("DWORD");
			repCbTypes.Items.Add("FLOAT");
			repCbTypes.Items.Add("DOUBLE");
			repCbTypes.Items.Add("STRING");
			// All nine type names fit in the drop-down without scrolling, and the disabled text
			// editor restricts the cell to these entries.
			repCbTypes.DropDownRows = repCbTypes.Items.Count;
			repCbTypes.TextEditStyle = TextEditStyles.DisableTextEditor;

			if (dig)
			{
				// Not applicable for digital values
				bandUnit.Visible = false;
				// Hiding the bands also hides their single columns, colUnit and colType.
				bandType.Visible = false;
			}

			gridButtonsHandler = new GridButtonsHandler<ParameterSignalVM>(gridView, btUp, btDown, btDelete, btCopy, btPaste);
			if (components == null)
				components = new Container();
			// Registering the handler in components lets Dispose release it together with the
			// tooltip.
			components.Add(gridButtonsHandler);
		}

		public void SetProfile(ParameterSetProfile profile)
		{
			paramSetTable = profile;

			// Detaches the handler from the list being replaced so that list no longer creates
			// rows.
			if (bindingList != null) bindingList.AddingNew -= BindingListAddingNew;
			bindingList = new EditableBindingList<ParameterSignalVM>();
			bindingList.AddingNew += BindingListAddingNew;

			// A null profile binds an empty list and disables the control; UpdateSets is skipped
			// because it reads paramSetTable.Sets.
			if (profile == null)
			{
				grid.DataSource = bindingList;
				Enabled = false;
				return;
			}

			Enabled = true;

			// The cast gives both branches of the conditional a common type.
			var signals = digital ? profile.DigitalSignals : (IEnumerable<ParameterSignal>)profile.AnalogSignals;
			foreach (var sig in signals)
			{
				bindingList.Add(new ParameterSignalVM(sig, profile));
			}
			grid.DataSource = bindingList;

			UpdateSets();
		}


		private void BindingListAddingNew(object sender, AddingNewEventArgs e)
		{
			// Rows added through the new-item row get a fresh signal; the VM constructor looks it
			// up in the profile, and if it is not found there, it starts with blank default and
			// per-set values.
			if (digital) e.NewObject = new ParameterSignalVM(new ParameterSignal(), paramSetTable);
			else e.NewObject = new ParameterSignalVM(new ParameterAnalogSignal(), paramSetTable);
		}

		/// <summary>
		/// Commits all changes in cell editors and updates the values of signals accordingly.
		/// must be called when any OK-like button is pressed before closing the parent dialog.
		/// </summary>
		public void Commit()
		{
			if (paramSetTable == null) return;

			// commit changes
			gridView.CloseEditor();
			// Pushes a pending cell edit into its VM before the rows are read back.
			gridView.UpdateCurrentRow();

			// update signals list
			if (digital)
			{
				// Rebuilding the list from the rows applies every reorder, deletion and addition
				// made in the grid.
				paramSetTable.DigitalSignals.Clear();
				foreach (ParameterSignalVM signal in bindingList)
				{
					paramSetTable.DigitalSignals.Add(signal.Source);
				}

				// update values list
				UpdateDigitals(paramSetTable.DefaultSet, -1);
				for (int setIndex = 0; setIndex < paramSetTable.Sets.Count; ++setIndex)
				{
					UpdateDigitals(paramSetTable.Sets[setIndex], setIndex);
				}
			}
			else
			{
				paramSetTable.AnalogSignals.Clear();
				foreach (ParameterSignalVM signal in bindingList)
				{
					// Rows created in analog mode wrap ParameterAnalogSignal instances, so this
					// cast matches them.
					paramSetTable.AnalogSignals.Add(signal.Source as ParameterAnalogSignal);
				}

				// update values list
				UpdateAnalogs(paramSetTable.DefaultSet, -1);
				for (int setIndex = 0; setIndex < paramSetTable.Sets.Count; ++setIndex)
				{
					UpdateAnalogs(paramSetTable.Sets[setIndex], setIndex);
				}
			}
		}

		private void UpdateAnalogs(ParameterSet set, int setIndex)
		{
            // Receives the counts of the rebuilt signal lists before values are written by
            // position in bindingList order.
            set.UpdateValues(paramSetTable.AnalogSignals.Count, paramSetTable.DigitalSignals.Count);

			int signalIndex = 0;
			foreach (ParameterSignalVM signal in bindingList)
			{
				set.AnalogValues[signalIndex++] = (setIndex < 0) ? signal.DefaultValue : signal.Values[setIndex];
			}
		}

		private void UpdateDigitals(ParameterSet set, int setIndex)
		{
            set.UpdateValues(paramSetTable.AnalogSignals.Count, paramSetTable.DigitalSignals.Count);

            int signalIndex = 0;
			foreach (ParameterSignalVM signal in bindingList)
			{
				// A digital value is stored as true only when its numeric value is exactly 1;
				// SetValue keeps digital entries at 0 or 1.
				set.DigitalValues[signalIndex++] = (setIndex < 0 ? signal.DefaultValue.NumericValue : signal.Values[setIndex].NumericValue) == 1;
			}
		}

		private void UpdateSets()
		{
			// columns and bands are parallel lists in which entry i belongs to set i.
			int newCount = paramSetTable.Sets.Count;

			grid.BeginUpdate();

			// remove excess columns
			for (int i = columns.Count - 1; i >= newCount; --i)
			{
				GridColumn col = columns[i];
				gridView.Columns.Remove(col);
				col.Dispose();
				columns.RemoveAt(i);

				GridBand band = bands[i];
				gridView.Bands.Remove(band);
				band.Dispose();
				bands.RemoveAt(i);
			}

			for (int i = 0; i < newCount; ++i)
			{
				// create a new column if necessary
				GridColumn col = i < columns.Count ? columns[i] : null;
				GridBand band = i < bands.Count ? bands[i] : null;
				if (col == null)
				{
					col = new BandedGridColumn();
					col.Name = "Value " + i;
					// The Tag carries the set index that OnCustomUnboundColumnData passes to the
					// VM.
					col.Tag = i;
					col.UnboundType = UnboundColumnType.String;
					col.FieldName = col.Name;
					col.ColumnEdit = repValueEdit;
					// Places the column after the default value column, in set order.
					col.VisibleIndex = colDefaultVal.VisibleIndex + i;
					col.MinWidth = 50;
					gridView.Columns.Add(col);
					columns.Add(col);

					//band for header
					band = new GridBand();
					band.Name = col.Name;
					band.MinWidth = 50;
					band.VisibleIndex = bandDefault.VisibleIndex + i;
					bandValues.Children.Add(band);
					band.Columns.Add((BandedGridColumn)col);
					bands.Add(band);
				}

				// update header name
				band.Caption = paramSetTable.Sets[i].Name;
				col.Caption = band.Caption;
			}

			// Leaves 50 pixels for each set plus the default column; three sets give 200.
			bandValues.MinWidth = 50 * (newCount + 1);

			grid.EndUpdate();

			// switch auto column width support (does not work for dynamically added columns)
			GridViewInfo info = gridView.GetViewInfo() as GridViewInfo;
			if (info.ViewRects.ColumnTotalWidth > info.ViewRects.ColumnPanelWidth)
			{
				gridView.OptionsView.ColumnAutoWidth = false;
			}
			else
			{
				gridView.OptionsView.ColumnAutoWidth = true;
			}
		}

		private void OnCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			ParameterSignalVM vm = e.Row as ParameterSignalVM;
			if (vm == null) return;

			// Columns without an integer Tag, such as colDefaultVal, get -1, which the VM treats
			// as the default value.
			int index = -1;
			if (e.Column.Tag is int) index = (int)e.Column.Tag;

			if (e.IsGetData)
			{
				e.Value = vm.GetValue(index);
			}
			else if (e.IsSetData)
			{
				// A null cell value is passed on as null; SetValue stores it as an empty text or
				// 0.
				vm.SetValue(index, e.Value?.ToString());
			}
		}

		private void OnEditorShown(object sender, EventArgs e)
		{
			// Only editors opened with the left button get a one-shot MouseUp handler that selects
			// their whole text.
			if ((Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
				gridView.ActiveEditor.MouseUp += SelectAll;
		}

		private void SelectAll(object sender, MouseEventArgs e)
		{
			var cb = sender as DevExpress.XtraEditors.BaseEdit;
			if (cb == null) return;

			// Detaching first means later clicks in the same editor place the caret normally.
			cb.MouseUp -= SelectAll;
			cb.SelectAll();
		}

		private void OnGridMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

			//if the left mouse button is up while grid is sizing the columns or the user is dragging dont do
			//the click!
			if (gridView.IsSizingState || gridView.IsDraggingState) return;

			// Only clicks on a band header fill a column; clicks in cells are ignored here.
			BandedGridHitInfo hitinfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
			if (hitinfo.InBandPanel)
			{
				GridBand band = hitinfo.Band;

				// No header
				if (band.Columns.Count == 0)
				{
					return;
				}

				// The band's first column is the column to fill.
				GridColumn column = band.Columns[0];

				//not on the new row item pls!
				int rowHandle = gridView.FocusedRowHandle;
				// The focused row supplies the value to spread, so an invalid handle or the
				// new-item row aborts.
				if (rowHandle == GridControl.InvalidRowHandle || gridView.IsNewItemRow(rowHandle)) return;

				if (!ShowHeaderClickWarning())
				{
					return;
				}

				// Name bands handled differently
				if (column == colName)
				{
					// The Shift key inverts the flag passed for the Name column.
					HeaderClicking.HandleNameHeaderClicking(gridView, rowHandle, column, !ModifierKeys.HasFlag(Keys.Shift), false);
				}
				else
				{
					HeaderClicking.HandleStandardHeaderClicking(gridView, rowHandle, column, false, false);
				}
			}
		}

		private bool ShowHeaderClickWarning()
		{
			// Only a Yes result lets the fill go ahead.
			var dr = IgnorableMessageBox.Show("Software\\qualelia\\cytaRio\\Client\\MessageBoxes", "DoNotShowParameterSetAutoFillConfirmation",
				DialogResult.Yes, Resources.DoNotAskMeAgain, this, Resources.WarningAutoFill,
				ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, m_showQuestion);

			m_showQuestion = false;

			return dr == DialogResult.Yes;
		}

		protected override void Dispose(bool disposing)
		{
			// components holds the tooltip and the buttons handler.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSetSignalGrid));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
			this.bandName = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.bandComment1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colComment1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandComment2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colComment2 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandUnit = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colUnit = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandType = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colType = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.repCbTypes = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.bandValues = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.bandDefault = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colDefaultVal = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.repValueEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btUp = new System.Windows.Forms.Button();
			this.btDown = new System.Windows.Forms.Button();
			this.btPaste = new System.Windows.Forms.Button();
			this.btCopy = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repCbTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repValueEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit1,
			this.repCbTypes,
			this.repValueEdit});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
			this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
			this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
			this.gridView.Appearance.OddRow.Options.UseBackColor = true;
			this.gridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.bandName,
			this.bandComment1,
			this.bandComment2,
			this.bandUnit,
			this.bandType,
			this.bandValues});
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
			this.colName,
			this.colComment1,
			this.colComment2,
			this.colUnit,
			this.colType,
			this.colDefaultVal});
			this.gridView.GridControl = this.grid;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsSelection.MultiSelect = true;
			this.gridView.OptionsView.ColumnAutoWidth = true;
			this.gridView.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView.OptionsView.EnableAppearanceOddRow = true;
			this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView.OptionsView.ShowColumnHeaders = false;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.ShownEditor += new System.EventHandler(this.OnEditorShown);
			this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.OnCustomUnboundColumnData);
			this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseUp);
			// 
			// bandName
			// 
			resources.ApplyResources(this.bandName, "bandName");
			this.bandName.Columns.Add(this.colName);
			this.bandName.VisibleIndex = 0;
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.repositoryItemTextEdit1;
			this.colName.FieldName = "Name";
			this.colName.MinWidth = 75;
			this.colName.Name = "colName";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// bandComment1
			// 
			resources.ApplyResources(this.bandComment1, "bandComment1");
			this.bandComment1.Columns.Add(this.colComment1);
			this.bandComment1.VisibleIndex = 1;
			// 
			// colComment1
			// 
			resources.ApplyResources(this.colComment1, "colComment1");
			this.colComment1.ColumnEdit = this.repositoryItemTextEdit1;
			this.colComment1.FieldName = "Comment1";
			this.colComment1.MinWidth = 50;
			this.colComment1.Name = "colComment1";
			// 
			// bandComment2
			// 
			resources.ApplyResources(this.bandComment2, "bandComment2");
			this.bandComment2.Columns.Add(this.colComment2);
			this.bandComment2.VisibleIndex = 2;
			// 
			// colComment2
			// 
			resources.ApplyResources(this.colComment2, "colComment2");
			this.colComment2.ColumnEdit = this.repositoryItemTextEdit1;
			this.colComment2.FieldName = "Comment2";
			this.colComment2.MinWidth = 50;
			this.colComment2.Name = "colComment2";
			// 
			// bandUnit
			// 
			resources.ApplyResources(this.bandUnit, "bandUnit");
			this.bandUnit.Columns.Add(this.colUnit);
			this.bandUnit.VisibleIndex = 3;
			// 
			// colUnit
			// 
			resources.ApplyResources(this.colUnit, "colUnit");
			this.colUnit.ColumnEdit = this.repositoryItemTextEdit1;
			this.colUnit.FieldName = "Unit";
			this.colUnit.MinWidth = 50;
			this.colUnit.Name = "colUnit";
			// 
			// bandType
			// 
			resources.ApplyResources(this.bandType, "bandType");
			this.bandType.Columns.Add(this.colType);
			this.bandType.VisibleIndex = 4;
			// 
			// colType
			// 
			resources.ApplyResources(this.colType, "colType");
			this.colType.ColumnEdit = this.repCbTypes;
			this.colType.FieldName = "DataTypeAsString";
			this.colType.MinWidth = 50;
			this.colType.Name = "colType";
			// 
			// repCbTypes
			// 
			resources.ApplyResources(this.repCbTypes, "repCbTypes");
			this.repCbTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repCbTypes.Buttons"))))});
			this.repCbTypes.Name = "repCbTypes";
			// 
			// bandValues
			// 
			resources.ApplyResources(this.bandValues, "bandValues");
			this.bandValues.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.bandDefault});
			this.bandValues.VisibleIndex = 5;
			// 
			// bandDefault
			// 
			resources.ApplyResources(this.bandDefault, "bandDefault");
			this.bandDefault.Columns.Add(this.colDefaultVal);
			this.bandDefault.VisibleIndex = 0;
			// 
			// colDefaultVal
			// 
			resources.ApplyResources(this.colDefaultVal, "colDefaultVal");
			this.colDefaultVal.ColumnEdit = this.repValueEdit;
			this.colDefaultVal.FieldName = "colDefaultVal";
			this.colDefaultVal.MinWidth = 50;
			this.colDefaultVal.Name = "colDefaultVal";
			this.colDefaultVal.UnboundType = DevExpress.Data.UnboundColumnType.String;
			// 
			// repValueEdit
			// 
			resources.ApplyResources(this.repValueEdit, "repValueEdit");
			this.repValueEdit.Name = "repValueEdit";
			// 
			// btUp
			// 
			resources.ApplyResources(this.btUp, "btUp");
			this.btUp.Name = "btUp";
			// 
			// btDown
			// 
			resources.ApplyResources(this.btDown, "btDown");
			this.btDown.Name = "btDown";
			// 
			// btPaste
			// 
			resources.ApplyResources(this.btPaste, "btPaste");
			this.btPaste.Image = IOManagerResources.Paste;
			this.btPaste.Name = "btPaste";
			this.toolTip.SetToolTip(this.btPaste, resources.GetString("btPaste.ToolTip"));
			// 
			// btCopy
			// 
			resources.ApplyResources(this.btCopy, "btCopy");
			this.btCopy.Image = IOManagerResources.Copy;
			this.btCopy.Name = "btCopy";
			this.toolTip.SetToolTip(this.btCopy, resources.GetString("btCopy.ToolTip"));
			// 
			// btDelete
			// 
			resources.ApplyResources(this.btDelete, "btDelete");
			this.btDelete.Name = "btDelete";
			// 
			// ParameterSetSignalGrid
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Controls.Add(this.btUp);
			this.Controls.Add(this.btDown);
			this.Controls.Add(this.btPaste);
			this.Controls.Add(this.btCopy);
			this.Controls.Add(this.btDelete);
			this.Name = "ParameterSetSignalGrid";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repCbTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repValueEdit)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Row model binding one signal's descriptive fields and, as ParameterAnalogValue entries,
		/// its default value and one value per set.
		/// </summary>
		class ParameterSignalVM
		{
			/// <summary>
			/// Which (analog or digital) ParameterSignal this VM is for.
			/// </summary>
			public ParameterSignal Source;

			/// <summary>
			/// The default value.
			/// </summary>
			public ParameterAnalogValue DefaultValue;

			/// <summary>
			/// Holds the analog values that mask the Analog Signal in each ParameterSet
			/// </summary>
			public List<ParameterAnalogValue> Values;

			/// <summary>
			/// Creates a new (analog) ParameterSignal VM based on the table's signals and sets.
			/// </summary>
			public ParameterSignalVM(ParameterSignal source, ParameterSetProfile table)
			{
				Source = source;
				// The capacity equals the set count and is the loop bound in the not-found branch.
				Values = new List<ParameterAnalogValue>(table.Sets.Count);

				int index = source.IsDigital ? table.DigitalSignals.IndexOf(source) : table.AnalogSignals.IndexOf(source as ParameterAnalogSignal);
				if (index >= 0)
				{
					if (source.IsDigital)
					{
						// Digital values are wrapped in ParameterAnalogValue, so both kinds are
						// edited through one type; Commit converts them back to booleans.
						DefaultValue = new ParameterAnalogValue(table.DefaultSet.DigitalValues[index]);
						foreach (var set in table.Sets)
						{
							Values.Add(new ParameterAnalogValue(set.DigitalValues[index]));
						}
					}
					else
					{
						DefaultValue = table.DefaultSet.AnalogValues[index];
						foreach (var set in table.Sets)
						{
							Values.Add(set.AnalogValues[index]);
						}
					}
				}
				else
				{
					// A signal not yet in the profile gets a blank default and one blank value per
					// set.
					DefaultValue = new ParameterAnalogValue();
					for (int i = 0; i < Values.Capacity; i++)
					{
						Values.Add(new ParameterAnalogValue());
					}
				}
			}

			public string Name
			{
				get { return Source.Name; }
				set { Source.Name = value; }
			}

			public string Comment1
			{
				get { return Source.Comment1; }
				set { Source.Comment1 = value; }
			}
			public string Comment2
			{
				get { return Source.Comment2; }
				set { Source.Comment2 = value; }
			}
			public string Unit
			{
				get { return Source.Unit; }
				set { Source.Unit = value; }
			}
			public string DataTypeAsString
			{
				get { return Source.DataTypeAsString; }
				set { Source.DataTypeAsString = value; }
			}

			public string GetValue(int index)
			{
				// Negative or out-of-range indexes read the default; with three sets, index 5
				// returns DefaultValue.
				ParameterAnalogValue value = (index < 0 || index >= Values.Count) ? DefaultValue : Values[index];
				// Text signals show TextValue; other signals show NumericValue formatted with the
				// current culture.
				if (Source.IsText) return value.TextValue;
				return value.NumericValue.ToString();
			}

			public void SetValue(int index, string value)
			{
				// Indexes past the last set are ignored, and negative indexes write the default.
				if (index >= Values.Count) return;

				ParameterAnalogValue set = index < 0 ? DefaultValue : Values[index];
				if (Source.IsText)
				{
					// Text keeps leading spaces but loses trailing ones; null becomes an empty
					// string.
					set.TextValue = value?.TrimEnd() ?? "";
				}
				else
				{
					value = value?.Trim();
					double val;
					if (double.TryParse(value, out val))
					{
						// Any positive number becomes 1 for digital signals, so "0.5" stores 1 and
						// "-2" stores 0.
						if (Source.IsDigital) set.NumericValue = val > 0 ? 1 : 0;
						else set.NumericValue = val;
					}
					else
					{
						// invalid value entered.. just set 0
						set.NumericValue = 0;
					}
				}
			}
		} //class ParameterSignalVM
	}
}
