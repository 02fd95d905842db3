/*
 * A WinForms property page that edits one entry of the settings manager's axis list, chosen by
 * index. The constructor checks the index, wires the controls and sets the spinner bounds.
 * Selected copies the axis values into the controls, and UnSelected or leaving the control writes
 * them back. The tick grid is bound to a BindingList wrapped around the axis tick list, and
 * delete, sort and generate rebuild that binding. constructingOrLoading keeps the PQU checkbox
 * handler quiet while values are loaded. A marker axis in a PQU view hides the range spinners and
 * makes the tick grid read-only; in preference mode the save is also written to the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI.GridEdit;
using FlexibleDiagram.Properties;

namespace FlexibleDiagram.Settings
{
	/// <summary>
	/// Every member reads and writes settings.abSettings.AxisSettingsList[index] directly, so the
	/// index must remain valid for the life of the control.
	/// </summary>
	class ControlAxisBase : UserControl, IViewPropertyControl2
	{
		#region Delegates/Events/Variables/Properties

		private UserStringCombobox labelEditor;
		private ManagerSettings settings;
		/// <summary>
		/// Stays -1 until the constructor assigns it, which happens only after CheckIndex has
		/// accepted the value.
		/// </summary>
		private int index = -1;
		public int BaseAxisIndex { get { return index; } }
		public string AxisName { get { return settings.abSettings.AxisSettingsList[index].name; } }
		private bool configurePreferences;

		/// <summary>
		/// Set while the constructor or LoadProperties fills the controls, so
		/// cbPQUEquidistantTicks_CheckedChanged does not save and reload part way through.
		/// </summary>
		private bool constructingOrLoading;
		public static readonly string MaskString = "0.";
		private GridView tickView;
		private bool pquView;
		private IViewHost3 viewHost3;
		#endregion

		#region Initialisation and Destruction
		public ControlAxisBase(IViewHost3 viewHost3, ManagerSettings settings, int index, bool configurePreferences, bool pquView)
		{
			InitializeComponent();
			CheckIndex(settings, index);
			constructingOrLoading = true;

			this.pquView = pquView;

			tickView = gridControlTicks.MainView as GridView;

			this.viewHost3 = viewHost3;

			repositoryItemSpinEdit1.Increment = 1M;
			repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			UserStringRepositoryItem.AttachRepositoryItem(tickView, colSignal, viewHost3, true);
			// Both spinners get the same DEFmin..DEFmax bounds, so each can hold any value in the
			// axis default range; their relative order is kept by the Validated handlers.
			numUDrangeMax.Maximum = (decimal)settings.abSettings.AxisSettingsList[index].DEFmax;					//set max, min values ranges
			numUDrangeMin.Maximum = (decimal)settings.abSettings.AxisSettingsList[index].DEFmax;
			numUDrangeMax.Minimum = (decimal)settings.abSettings.AxisSettingsList[index].DEFmin;
			numUDrangeMin.Minimum = (decimal)settings.abSettings.AxisSettingsList[index].DEFmin;

			numUDrangeMax.Validated += numUDrangeMax_Validated;
			numUDrangeMin.Validated += numUDrangeMin_Validated;

			tickView.ShowingEditor += gridView_ShowingEditor;

			tickView.Appearance.Row.BackColor = SystemColors.Control;
			tickView.Appearance.Row.Options.UseBackColor = true;

			// The fields are set only here, after the earlier steps have used the constructor
			// parameters, and before UpdateVisibilityPQU, which reads them through IsMarkerAxis.
			this.settings = settings;
			this.index = index;
			this.configurePreferences = configurePreferences;

			gbTicks.Visible = !configurePreferences;

			// Clearing Items resets the selection, so the index is saved and restored; item 0 is
			// Left or Top and item 1 is Right or Bottom, matching the Position cast in Load/Save.
			int posIdx = cbPosition.SelectedIndex;
			cbPosition.Items.Clear();
			if (settings.layoutSettings.baseAlign == Alignment.Vertical)
			{
				cbPosition.Items.Add(Resources.Left);
				cbPosition.Items.Add(Resources.Right);
			}
			else
			{
				cbPosition.Items.Add(Resources.Top);
				cbPosition.Items.Add(Resources.Bottom);
			}
			cbPosition.SelectedIndex = posIdx;

			UpdateVisibilityPQU();
			// AddButtons must run before the first LoadProperties, which sets
			// buttonsControl.ReadOnly.
			AddButtons();

			labelEditor = this.tbLabel.ReplaceControl(new UserStringCombobox(viewHost3));

			constructingOrLoading = false;
		}

		private void AddButtons()
		{
			// Sets the buttonsControl field that LoadProperties later makes read-only for PQU
			// marker axes.
			buttonsControl = ButtonsForGridViewControl.AddButtonsRightOfGrid(tickView);

			buttonsControl.ConfigureRowNames(Resources.TickSmall, Resources.TicksSmall);
			buttonsControl.AddSpecialButton(string.Empty, Resources.TooltipButtonNewTicks, Resources.generteTicks, this.btnFormGenerate_Click);
		}

		/// <summary>
		///  Check whether the given index is valid. If not -> throw error.
		/// </summary>
		private static void CheckIndex(ManagerSettings settings, int index)
		{
			// Valid indexes are 0..Count-1; with three axes, index 3 or -1 throws.
			if (index < 0 || index >= settings.abSettings.AxisSettingsList.Count)
			{
				throw new Exception("Index is not correct");
			}
		}

		/// <summary>
		/// The host calls this when the page becomes active, filling the controls from the current
		/// settings.
		/// </summary>
		public void Selected()
		{
			LoadProperties();
		}

		/// <summary>
		/// Writes the control values back when the page stops being active.
		/// </summary>
		public void UnSelected()
		{
			SaveProperties();
		}
		#endregion

		#region UI elements
		/// <summary>
		/// On a PQU marker axis, tick positions cannot be edited: the grid editor is cancelled for
		/// the position column, and tick labels stay editable.
		/// </summary>
		private void gridView_ShowingEditor(object sender, CancelEventArgs e)
		{
			GridView view = gridControlTicks.MainView as GridView;
			if (view != null && view.FocusedColumn == colPosition)
			{
				if (IsPQUMarkerAxis())
				{
					e.Cancel = true;
				}
			}
		}
		#endregion

		#region Functions

		private bool IsMarkerAxis()
		{
			// In preference mode no axis counts as a marker axis, so the PQU layout never appears
			// there.
			return configurePreferences
				? false 
				: AcManager.IsInteractiveMarkerAxis(settings.acSettings, BaseAxisIndex); 
		}

		private bool IsPQUMarkerAxis()
		{
			return IsMarkerAxis() && pquView;
		}

		/// <summary>
		/// Called once from the constructor; it only hides controls, and nothing shown makes them
		/// visible again.
		/// </summary>
		private void UpdateVisibilityPQU()
		{
			if (IsPQUMarkerAxis())
			{
				numUDrangeMax.Enabled = false;
				numUDrangeMin.Enabled = false;
				numUDrangeMax.Visible = false;
				numUDrangeMin.Visible = false;
				lbMax.Visible = false;
				lbMin.Visible = false;

				colPosition.OptionsColumn.ReadOnly = true;
				GridView view = gridControlTicks.MainView as GridView;
				if (view != null)
				{
					// Removes the bottom new-item row set up in InitializeComponent, so no ticks
					// can be added to a PQU marker axis.
					view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
				}
			}
			else
			{
				cbPQUEquidistantTicks.Visible = false;
				cbPQUTHDTick.Visible = false;
			}
		}

		private void UpdateGroupboxOverviewText()
		{
			if (index < 0 || index >= settings.abSettings.AxisSettingsList.Count)
				return;
			// The title is the resource text plus the axis name in single quotes when the name is
			// not empty.
			gbOverview.Text = IsPQUMarkerAxis() ? Resources.PQUFrequencyAxis : Resources.Axis;
			string name = settings.abSettings.AxisSettingsList[index].name;
			if (!string.IsNullOrEmpty(name))
				gbOverview.Text += " '" + name + "'";
		}

		public void LoadProperties()
		{
			// The flag is set before the range check, so both PQU checkboxes stay quiet while
			// their Checked values are assigned.
			constructingOrLoading = true;

			if (index < 0 || index >= settings.abSettings.AxisSettingsList.Count)
				return;

			var as0 = settings.abSettings.AxisSettingsList[index];

			UpdateGroupboxOverviewText();
			tbAxisName.Text = settings.abSettings.AxisSettingsList[index].name;
			labelEditor.UserString = new qualelia.View.Utility.UserStrings.UI.UserString(settings.abSettings.AxisSettingsList[index].Label);
			// The stored Position enum value is used directly as the combobox item index.
			cbPosition.SelectedIndex = (int)settings.abSettings.AxisSettingsList[index].Position;
			// The BindingList wraps the axis tick list, so grid edits change that list until a
			// later save replaces it.
			gridControlTicks.DataSource = new BindingList<DoubleTick>(settings.abSettings.AxisSettingsList[index].TickList.ticks);
			ckFlip.Checked = settings.abSettings.AxisSettingsList[index].Flipped;
			// Only one group is loaded: manual min/max for ordinary axes, the two PQU options for
			// a PQU marker axis.
			if (!IsPQUMarkerAxis())
			{
				numUDrangeMin.SetValue(settings.abSettings.AxisSettingsList[index].ManualMin);
				numUDrangeMax.SetValue(settings.abSettings.AxisSettingsList[index].ManualMax);
			}
			else
			{
				cbPQUEquidistantTicks.Checked = as0.PQUEquidistantTicks;
				cbPQUTHDTick.Checked = as0.PQUShowTHDTick;
			}
			cbShowAxis.Checked = settings.abSettings.AxisSettingsList[index].bShowAxis;
			cbShowLabel.Checked = settings.abSettings.AxisSettingsList[index].bShowLabel;
			tickView.LayoutChanged();
			gridControlTicks.RefreshDataSource();

			buttonsControl.ReadOnly = IsPQUMarkerAxis();

			if (configurePreferences)
			{
				lbName.Visible = false;
				tbAxisName.Visible = false;
				lbLabel.Visible = false;
				this.labelEditor.Visible = false;
				cbShowLabel.Visible = false;
			}

			constructingOrLoading = false;
		}

		public void SaveProperties()
		{
			SavePropertiesInternal();
		}

		/// <summary>
		///  save properties from form to the settingsmanager for this axis
		/// </summary>
		public void SavePropertiesInternal()
		{
			// Copies every control value back into the axis entry; btnFormGenerate_Click also
			// calls it directly so the dialog receives the current edits.
			settings.abSettings.AxisSettingsList[index].Label = labelEditor.UserString;
			settings.abSettings.AxisSettingsList[index].Position = (Position)cbPosition.SelectedIndex;
			settings.abSettings.AxisSettingsList[index].bShowLabel = cbShowLabel.Checked;
			settings.abSettings.AxisSettingsList[index].bShowAxis = cbShowAxis.Checked;
			settings.abSettings.AxisSettingsList[index].Flipped = ckFlip.Checked;

			if (!IsPQUMarkerAxis())
			{
				settings.abSettings.AxisSettingsList[index].ManualMin = decimal.ToDouble(numUDrangeMin.Value);
				// If min is above max, both end up at min; for example, min 5 and max 3 store
				// ManualMin 5 and ManualMax 5, so the stored range never inverts.
				settings.abSettings.AxisSettingsList[index].ManualMax = numUDrangeMin.Value > numUDrangeMax.Value ? decimal.ToDouble(numUDrangeMin.Value) : decimal.ToDouble(numUDrangeMax.Value);
			}
			else
			{
				settings.abSettings.AxisSettingsList[index].PQUEquidistantTicks = cbPQUEquidistantTicks.Checked;
				settings.abSettings.AxisSettingsList[index].PQUShowTHDTick = cbPQUTHDTick.Checked;
			}

			// In preference mode the tick box is hidden, so the tick list is not copied; otherwise
			// the grid rows are copied into a new list.
			if (!configurePreferences)
				if (gridControlTicks.DataSource != null)
				{
					settings.abSettings.AxisSettingsList[index].TickList.ticks = new List<DoubleTick>(gridControlTicks.DataSource as IEnumerable<DoubleTick>);
				}

			// Runs after every save, including in preference mode, so it sees the values written
			// above.
			AbManager.UpdateNonPQUCurveEntries(settings.abSettings, settings.acSettings, viewHost3);

			if (configurePreferences)
			{
				// In preference mode the settings of the axis this page shows are written to the
				// registry.
				settings.abSettings.AxisSettingsList[index].SaveToRegistry();
			}

		}

		public void CancelProperties()
		{
			//not needed
		}

		public void CloseProperties()
		{
			//not needed
		}

		private void ControlAxesBase_Leave(object sender, EventArgs e)
		{
			SaveProperties();
		}

		private void tbAxisName_TextChanged(object sender, EventArgs e)
		{
			// The name is stored on each keystroke rather than waiting for SaveProperties, so the
			// title and the parent form's selected node update at once.
			settings.abSettings.AxisSettingsList[index].name = tbAxisName.Text;
			UpdateGroupboxOverviewText();

			FDPropertiesForm parent = this.ParentForm as FDPropertiesForm;
			if (parent != null)
			{
				parent.UpdateAxisNameOfSelectedNode();
			}
		}

		private void numUDrangeMax_ValueChanged(object sender, EventArgs e)
		{
			gridControlTicks.RefreshDataSource();
		}

		private void numUDrangeMax_Validated(object sender, EventArgs e)
		{
			// After max is edited, min is lowered to match when needed; for example, min 10 and
			// new max 4 set min to 4.
			if (numUDrangeMin.Value > numUDrangeMax.Value)
			{
				numUDrangeMin.SetValue(numUDrangeMax.Value);
			}
		}

		private void numUDrangeMin_ValueChanged(object sender, EventArgs e)
		{
			gridControlTicks.RefreshDataSource();
		}

		private void numUDrangeMin_Validated(object sender, EventArgs e)
		{
			// The mirror of the max handler: raising min above max pulls max up to the same value.
			if (numUDrangeMax.Value < numUDrangeMin.Value)
			{
				numUDrangeMax.SetValue(numUDrangeMin.Value);
			}
		}

		/// <summary>
		/// Clamps each tick's RelativePosition into the spinner range in place and returns the same
		/// list.
		/// </summary>
		private List<DoubleTick> setMinMaxValues(List<DoubleTick> tickList)
		{

			foreach (DoubleTick tick in tickList)
			{
				if (tick.RelativePosition > (double)numUDrangeMax.Value)
					tick.RelativePosition = (double)numUDrangeMax.Value;
				if (tick.RelativePosition < (double)numUDrangeMin.Value)
					tick.RelativePosition = (double)numUDrangeMin.Value;
			}

			return tickList;
		}

		private List<DoubleTick> sortTicks(List<DoubleTick> doubleTickListGrid)
		{
			// Sorts a copy, so the list passed in keeps its order; List.Sort is not stable for
			// equal positions.
			var sortedTicks = new List<DoubleTick>(doubleTickListGrid);
			sortedTicks.Sort((DoubleTick x, DoubleTick y) =>
			{
				return x.RelativePosition.CompareTo(y.RelativePosition);
			});
			return sortedTicks;
		}

		private void gridViewTicks_InitNewRow(object sender, InitNewRowEventArgs e)
		{
			// Focuses the row being added, so the next edit applies to it.
			tickView.FocusedRowHandle = e.RowHandle;
		}

		private void btDelete_Click(object sender, EventArgs e)
		{
			GridView view = gridControlTicks.MainView as GridView;

			// Nothing is removed when the focus is not on a data row.
			if (view.GetRow(view.FocusedRowHandle) == null)
				return;

			int focusedRow = view.FocusedRowHandle;

			settings.abSettings.AxisSettingsList[index].TickList.ticks = new List<DoubleTick>(gridControlTicks.DataSource as IEnumerable<DoubleTick>);
			view.CloseEditor();
			settings.abSettings.AxisSettingsList[index].TickList.ticks.RemoveAt(view.FocusedRowHandle);

			view.LayoutChanged();

			// Rebinding is needed because the BindingList from before wraps the replaced list; if
			// the last row was deleted, focus moves up one, so deleting row 2 of three leaves row
			// 1 focused.
			gridControlTicks.DataSource = new BindingList<DoubleTick>(settings.abSettings.AxisSettingsList[index].TickList.ticks);

			if (focusedRow >= settings.abSettings.AxisSettingsList[index].TickList.ticks.Count)
				view.FocusedRowHandle = focusedRow - 1;
			else
				view.FocusedRowHandle = focusedRow;
		}

		public static double ToDouble(string In)
		{
			double val;
			// Parses with the current culture and returns 0 when the text cannot be parsed.
			if (!double.TryParse(In, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out val)) val = 0; return val;
		}

		private void btnSort_Click(object sender, EventArgs e)
		{
			if (gridControlTicks.DataSource == null)
				return;

			settings.abSettings.AxisSettingsList[index].TickList.ticks = new List<DoubleTick>(gridControlTicks.DataSource as IEnumerable<DoubleTick>);
			// Bubble sort in ascending RelativePosition; because it swaps only on a strict
			// greater-than, ticks at equal positions keep their order.
			for (int i = settings.abSettings.AxisSettingsList[index].TickList.ticks.Count; i > 1; i--)
			{
				for (int ii = 0; ii < i - 1; ii++)
				{
					if (settings.abSettings.AxisSettingsList[index].TickList.ticks[ii].RelativePosition > settings.abSettings.AxisSettingsList[index].TickList.ticks[ii + 1].RelativePosition)
					{
						var swap = settings.abSettings.AxisSettingsList[index].TickList.ticks[ii];
						settings.abSettings.AxisSettingsList[index].TickList.ticks[ii] = settings.abSettings.AxisSettingsList[index].TickList.ticks[ii + 1];
						settings.abSettings.AxisSettingsList[index].TickList.ticks[ii + 1] = swap;
					}
				}
			}

			gridControlTicks.DataSource = new BindingList<DoubleTick>(settings.abSettings.AxisSettingsList[index].TickList.ticks);
			tickView.LayoutChanged();
			gridControlTicks.RefreshDataSource();
		}

		private void btnFormGenerate_Click(object sender, EventArgs e)
		{
			// Saving first means the clone handed to the dialog includes unsaved edits on this
			// page.
			SavePropertiesInternal();

			FormGenerateTicks formGenTicks1 = new FormGenerateTicks(settings.abSettings.AxisSettingsList[index].Clone());
			Form parentForm = this.FindForm();
			if (parentForm != null)
				formGenTicks1.ShowDialog(parentForm);
			else
				formGenTicks1.ShowDialog();

			if (formGenTicks1.DialogResult == DialogResult.OK)
			{
				// On OK the whole axis entry is replaced by a clone of the dialog result; in every
				// case the page is reloaded from settings afterwards.
				settings.abSettings.AxisSettingsList[index] = formGenTicks1.newSettings.Clone();

			}

			formGenTicks1.Dispose();

			LoadProperties();
		}

		private void gridViewTicks_MouseDown(object sender, MouseEventArgs e)
		{
			GridView view = gridControlTicks.GetViewAt(e.Location) as GridView;

			if (view == null)
			{
				return;
			}
			GridHitInfo hitInfo = view.CalcHitInfo(e.X, e.Y);
			// A click on a cell closes the active editor and commits its value, so the grid data
			// source holds the edit before any later save.
			if (hitInfo.HitTest == GridHitTest.RowCell)
			{
				//close edit and commit edited value
				view.CloseEditor();
				view.UpdateCurrentRow();
			}
		}

		/// <summary>
		/// Both PQU checkboxes share this handler: it saves, recalculates entries and ticks for the
		/// PQU view, and then reloads the page with the result.
		/// </summary>
		private void cbPQUEquidistantTicks_CheckedChanged(object sender, EventArgs e)
		{
			if (constructingOrLoading)
				return;

			SaveProperties();
			AbManager.UpdateEntriesAndTicks(settings.abSettings, settings.acSettings, viewHost3, pquView);
			LoadProperties();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the label column binds to the tick Label field and the position column
		/// to RelativePosition, with a spin editor, and new rows are added at the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridViewTicks;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisBase));
			this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
			this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colPosition = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.gridControlTicks = new DevExpress.XtraGrid.GridControl();
			this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			gridViewTicks = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gbOverview = new System.Windows.Forms.GroupBox();
			this.gbTicks = new System.Windows.Forms.GroupBox();
			this.gbPosRange = new System.Windows.Forms.GroupBox();
			this.cbPQUTHDTick = new System.Windows.Forms.CheckBox();
			this.cbPQUEquidistantTicks = new System.Windows.Forms.CheckBox();
			this.numUDrangeMax = new qualelia.View.Utility.FormattedNumericUpDown();
			this.lbMin = new System.Windows.Forms.Label();
			this.numUDrangeMin = new qualelia.View.Utility.FormattedNumericUpDown();
			this.lbMax = new System.Windows.Forms.Label();
			this.gbMisc = new System.Windows.Forms.GroupBox();
			this.ckFlip = new System.Windows.Forms.CheckBox();
			this.tbLabel = new System.Windows.Forms.TextBox();
			this.lbLabel = new System.Windows.Forms.Label();
			this.cbPosition = new System.Windows.Forms.ComboBox();
			this.lbPosition = new System.Windows.Forms.Label();
			this.cbShowAxis = new System.Windows.Forms.CheckBox();
			this.tbAxisName = new System.Windows.Forms.TextBox();
			this.lbName = new System.Windows.Forms.Label();
			this.cbShowLabel = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(gridViewTicks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlTicks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			this.gbOverview.SuspendLayout();
			this.gbTicks.SuspendLayout();
			this.gbPosRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDrangeMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDrangeMin)).BeginInit();
			this.gbMisc.SuspendLayout();
			this.SuspendLayout();
			// 
			// colSignal
			// 
			resources.ApplyResources(this.colSignal, "colSignal");
			this.colSignal.ColumnEdit = this.textEdit;
			this.colSignal.FieldName = "Label";
			this.colSignal.Name = "colSignal";
			this.colSignal.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colSignal.OptionsFilter.AllowAutoFilter = false;
			this.colSignal.OptionsFilter.AllowFilter = false;
			// 
			// textEdit
			// 
			resources.ApplyResources(this.textEdit, "textEdit");
			this.textEdit.Name = "textEdit";
			// 
			// colPosition
			// 
			this.colPosition.AppearanceCell.Options.UseTextOptions = true;
			this.colPosition.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.colPosition, "colPosition");
			this.colPosition.ColumnEdit = this.repositoryItemSpinEdit1;
			this.colPosition.FieldName = "RelativePosition";
			this.colPosition.Name = "colPosition";
			this.colPosition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colPosition.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// gridControlTicks
			// 
			resources.ApplyResources(this.gridControlTicks, "gridControlTicks");
			this.gridControlTicks.MainView = gridViewTicks;
			this.gridControlTicks.Name = "gridControlTicks";
			this.gridControlTicks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.textEdit,
            this.checkEdit,
            this.repositoryItemComboBox1,
            this.repositoryItemSpinEdit1});
			this.gridControlTicks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridViewTicks});
			// 
			// checkEdit
			// 
			resources.ApplyResources(this.checkEdit, "checkEdit");
			this.checkEdit.Name = "checkEdit";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// gridViewTicks
			// 
			gridViewTicks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSignal,
            this.colPosition});
			gridViewTicks.GridControl = this.gridControlTicks;
			gridViewTicks.IndicatorWidth = 20;
			gridViewTicks.Name = "gridViewTicks";
			gridViewTicks.OptionsBehavior.AutoPopulateColumns = false;
			gridViewTicks.OptionsCustomization.AllowColumnMoving = false;
			gridViewTicks.OptionsCustomization.AllowColumnResizing = false;
			gridViewTicks.OptionsCustomization.AllowFilter = false;
			gridViewTicks.OptionsCustomization.AllowGroup = false;
			gridViewTicks.OptionsCustomization.AllowSort = false;
			gridViewTicks.OptionsDetail.AllowZoomDetail = false;
			gridViewTicks.OptionsDetail.EnableMasterViewMode = false;
			gridViewTicks.OptionsDetail.ShowDetailTabs = false;
			gridViewTicks.OptionsDetail.SmartDetailExpand = false;
			gridViewTicks.OptionsFilter.AllowColumnMRUFilterList = false;
			gridViewTicks.OptionsFilter.AllowFilterEditor = false;
			gridViewTicks.OptionsFilter.AllowMRUFilterList = false;
			gridViewTicks.OptionsHint.ShowCellHints = false;
			gridViewTicks.OptionsHint.ShowColumnHeaderHints = false;
			gridViewTicks.OptionsMenu.EnableColumnMenu = false;
			gridViewTicks.OptionsMenu.EnableFooterMenu = false;
			gridViewTicks.OptionsMenu.EnableGroupPanelMenu = false;
			gridViewTicks.OptionsSelection.MultiSelect = true;
			gridViewTicks.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			gridViewTicks.OptionsView.ShowGroupPanel = false;
			gridViewTicks.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.gridViewTicks_InitNewRow);
			gridViewTicks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewTicks_MouseDown);
			// 
			// gbOverview
			// 
			this.gbOverview.Controls.Add(this.gbTicks);
			this.gbOverview.Controls.Add(this.gbPosRange);
			this.gbOverview.Controls.Add(this.gbMisc);
			resources.ApplyResources(this.gbOverview, "gbOverview");
			this.gbOverview.Name = "gbOverview";
			this.gbOverview.TabStop = false;
			// 
			// gbTicks
			// 
			this.gbTicks.Controls.Add(this.gridControlTicks);
			resources.ApplyResources(this.gbTicks, "gbTicks");
			this.gbTicks.Name = "gbTicks";
			this.gbTicks.TabStop = false;
			// 
			// gbPosRange
			// 
			this.gbPosRange.Controls.Add(this.cbPQUTHDTick);
			this.gbPosRange.Controls.Add(this.cbPQUEquidistantTicks);
			this.gbPosRange.Controls.Add(this.numUDrangeMax);
			this.gbPosRange.Controls.Add(this.lbMin);
			this.gbPosRange.Controls.Add(this.numUDrangeMin);
			this.gbPosRange.Controls.Add(this.lbMax);
			resources.ApplyResources(this.gbPosRange, "gbPosRange");
			this.gbPosRange.Name = "gbPosRange";
			this.gbPosRange.TabStop = false;
			// 
			// cbPQUTHDTick
			// 
			resources.ApplyResources(this.cbPQUTHDTick, "cbPQUTHDTick");
			this.cbPQUTHDTick.Name = "cbPQUTHDTick";
			this.cbPQUTHDTick.UseVisualStyleBackColor = true;
			this.cbPQUTHDTick.CheckedChanged += new System.EventHandler(this.cbPQUEquidistantTicks_CheckedChanged);
			// 
			// cbPQUEquidistantTicks
			// 
			resources.ApplyResources(this.cbPQUEquidistantTicks, "cbPQUEquidistantTicks");
			this.cbPQUEquidistantTicks.Name = "cbPQUEquidistantTicks";
			this.cbPQUEquidistantTicks.UseVisualStyleBackColor = true;
			this.cbPQUEquidistantTicks.CheckedChanged += new System.EventHandler(this.cbPQUEquidistantTicks_CheckedChanged);
			// 
			// numUDrangeMax
			// 
			resources.ApplyResources(this.numUDrangeMax, "numUDrangeMax");
			this.numUDrangeMax.Name = "numUDrangeMax";
			this.numUDrangeMax.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
			this.numUDrangeMax.ValueChanged += new System.EventHandler(this.numUDrangeMax_ValueChanged);
			// 
			// lbMin
			// 
			resources.ApplyResources(this.lbMin, "lbMin");
			this.lbMin.Name = "lbMin";
			// 
			// numUDrangeMin
			// 
			resources.ApplyResources(this.numUDrangeMin, "numUDrangeMin");
			this.numUDrangeMin.Name = "numUDrangeMin";
			this.numUDrangeMin.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
			this.numUDrangeMin.ValueChanged += new System.EventHandler(this.numUDrangeMin_ValueChanged);
			// 
			// lbMax
			// 
			resources.ApplyResources(this.lbMax, "lbMax");
			this.lbMax.Name = "lbMax";
			// 
			// gbMisc
			// 
			this.gbMisc.Controls.Add(this.ckFlip);
			this.gbMisc.Controls.Add(this.tbLabel);
			this.gbMisc.Controls.Add(this.lbLabel);
			this.gbMisc.Controls.Add(this.cbPosition);
			this.gbMisc.Controls.Add(this.lbPosition);
			this.gbMisc.Controls.Add(this.cbShowAxis);
			this.gbMisc.Controls.Add(this.tbAxisName);
			this.gbMisc.Controls.Add(this.lbName);
			this.gbMisc.Controls.Add(this.cbShowLabel);
			resources.ApplyResources(this.gbMisc, "gbMisc");
			this.gbMisc.Name = "gbMisc";
			this.gbMisc.TabStop = false;
			// 
			// ckFlip
			// 
			resources.ApplyResources(this.ckFlip, "ckFlip");
			this.ckFlip.Name = "ckFlip";
			this.ckFlip.UseVisualStyleBackColor = true;
			// 
			// tbLabel
			// 
			resources.ApplyResources(this.tbLabel, "tbLabel");
			this.tbLabel.Name = "tbLabel";
			// 
			// lbLabel
			// 
			resources.ApplyResources(this.lbLabel, "lbLabel");
			this.lbLabel.Name = "lbLabel";
			// 
			// cbPosition
			// 
			this.cbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPosition.FormattingEnabled = true;
			resources.ApplyResources(this.cbPosition, "cbPosition");
			this.cbPosition.Name = "cbPosition";
			// 
			// lbPosition
			// 
			resources.ApplyResources(this.lbPosition, "lbPosition");
			this.lbPosition.Name = "lbPosition";
			// 
			// cbShowAxis
			// 
			resources.ApplyResources(this.cbShowAxis, "cbShowAxis");
			this.cbShowAxis.Name = "cbShowAxis";
			this.cbShowAxis.UseVisualStyleBackColor = true;
			// 
			// tbAxisName
			// 
			resources.ApplyResources(this.tbAxisName, "tbAxisName");
			this.tbAxisName.Name = "tbAxisName";
			this.tbAxisName.TextChanged += new System.EventHandler(this.tbAxisName_TextChanged);
			// 
			// lbName
			// 
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.Name = "lbName";
			// 
			// cbShowLabel
			// 
			resources.ApplyResources(this.cbShowLabel, "cbShowLabel");
			this.cbShowLabel.Name = "cbShowLabel";
			this.cbShowLabel.UseVisualStyleBackColor = true;
			// 
			// ControlAxisBase
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbOverview);
			this.Name = "ControlAxisBase";
			this.Leave += new System.EventHandler(this.ControlAxesBase_Leave);
			((System.ComponentModel.ISupportInitialize)(gridViewTicks)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlTicks)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.gbOverview.ResumeLayout(false);
			this.gbTicks.ResumeLayout(false);
			this.gbPosRange.ResumeLayout(false);
			this.gbPosRange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDrangeMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDrangeMin)).EndInit();
			this.gbMisc.ResumeLayout(false);
			this.gbMisc.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Created by AddButtons, not by the designer code.
		/// </summary>
		private ButtonsForGridViewControl buttonsControl;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbOverview;
		private System.Windows.Forms.CheckBox cbShowLabel;
		private System.Windows.Forms.Label lbName;
		private System.Windows.Forms.TextBox tbAxisName;
		private System.Windows.Forms.GroupBox gbTicks;
		private DevExpress.XtraGrid.GridControl gridControlTicks;
		private DevExpress.XtraGrid.Columns.GridColumn colSignal;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraGrid.Columns.GridColumn colPosition;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit;
		private qualelia.View.Utility.FormattedNumericUpDown numUDrangeMax;
		private qualelia.View.Utility.FormattedNumericUpDown numUDrangeMin;
		private System.Windows.Forms.Label lbMax;
		private System.Windows.Forms.Label lbMin;
		private System.Windows.Forms.GroupBox gbPosRange;
		private System.Windows.Forms.GroupBox gbMisc;
		private System.Windows.Forms.CheckBox cbShowAxis;
		private System.Windows.Forms.ComboBox cbPosition;
		private System.Windows.Forms.Label lbPosition;
		private System.Windows.Forms.TextBox tbLabel;
		private System.Windows.Forms.Label lbLabel;
		private System.Windows.Forms.CheckBox ckFlip;
		private System.Windows.Forms.CheckBox cbPQUEquidistantTicks;
		private System.Windows.Forms.CheckBox cbPQUTHDTick;
	}

}
