using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.Expressions;

using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Inspectra.Controls.Grid;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
	public class InspectraCombinationTableControl : UserControl, ICopyPasteHandler, IChanged
	{
		IConfig ioConfig;
		EventsRepositoryItemButtonEdit eventsRepositoryItemButtonEdit;
		RepositoryItemExpressionEdit expressionRepItem;
		DevExpress.Utils.ToolTipController toolTipController1;
		private static CExpressionCompilerBase compiler;
		InspectraSpectrumProfile profile;
		InspectraEditableCombinationTableControl editableTableControl;
		private int rowHandleInGreenColorTemp = -1;

		private bool newItemAtBottomAllowed;
		private bool editable;
		string xmlBeforeEventPopupShown;
		bool recompileAfterValidate;
		private MouseEventArgs tempMouseEventArgs;

		public InspectraCombinationTableControl()
		{
			InitializeComponent();

			AdditionalInitialize();
		}

		/// <summary>
		/// Constructor with parameter
		/// </summary>
		/// <param name="editableTableControl">InspectraEditableCombinationTableControl</param>
		public InspectraCombinationTableControl(InspectraEditableCombinationTableControl editableTableControl)
		{
			this.editableTableControl = editableTableControl;
			InitializeComponent();

			AdditionalInitialize();
		}

		public BindingList<CInspectraCombination> Combinations
		{
			get
			{
				return gridCombinations.DataSource as BindingList<CInspectraCombination>;
			}
		}

		public InspectraSpectrumProfile Profile
		{
			get { return profile; }
			set
			{
				profile = value;
				if (eventsRepositoryItemButtonEdit != null)
					// the event button needs to know about the profile,
					// otherwise its events class will fail while trying to connect to qualelia client
					eventsRepositoryItemButtonEdit.Profile = value;
			}
		}

		public void setHideEventsButton(bool hideEventsButton)
		{
			if (hideEventsButton)
				HideEventsButtonNow();
		}

		private void HideEventsButtonNow()
		{
			eventsRepositoryItemButtonEdit.HideButton();
		}
		public void SetNewItemAtBottom(bool newItemAtBottom)
		{
			newItemAtBottomAllowed = newItemAtBottom;
			DecideOnNewRowVisibility();
		}

		/// <summary>
		/// Init of the tooltip controller and the grid's event handlers
		/// </summary>
		private void AdditionalInitialize()
		{
			viewCombinations.RowStyle += viewCombinations_RowStyle;


			components = new System.ComponentModel.Container();

			toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			gridCombinations.ToolTipController = toolTipController1;

			toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
			viewCombinations.CustomDrawRowIndicator += viewCombinations_CustomDrawRowIndicator;

			viewCombinations.OptionsBehavior.AutoSelectAllInEditor = true;
			viewCombinations.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
			// mouse down on grid
			viewCombinations.MouseDown += viewCombinations_MouseDown;

			viewCombinations.HiddenEditor += viewCombinations_HiddenEditor;

			// Combination name changed
			viewCombinations.SelectionChanged += viewCombinations_SelectionChanged;
			viewCombinations.FocusedRowChanged += viewCombinations_FocusedRowChanged;
			viewCombinations.CellValueChanging += viewCombinations_CellValueChanging;
			viewCombinations.CellValueChanged += viewCombinations_CellValueChanged;
			viewCombinations.ValidatingEditor += viewCombinations_ValidatingEditor;
			repositoryItemCheckEdit.CheckedChanged += repositoryItemCheckEdit_CheckedChanged;

			viewCombinations.PopupMenuShowing += viewCombinations_PopupMenuShowing;
			viewCombinations.InitNewRow += viewCombinations_InitNewRow;
			viewCombinations.LostFocus += viewCombinations_LostFocus;
			viewCombinations.KeyDown += viewCombinations_KeyDown;
			viewCombinations.ShownEditor += viewCombinations_ShownEditor;

			DecideOnNewRowVisibility();
		}

		public static CExpressionCompilerBase ConfigureExpressionCompiler(IConfig ioConfig, InspectraSpectrumProfile profile)
		{
			// The compiler is static and shared by every instance; it is created once and later
			// calls only reconfigure it, until RemoveExpressionCompiler clears it.
			if (compiler == null)
			{
				compiler = (ioConfig as IConfig).CreateCompiler(false);
			}

			compiler.FilterFunctions = CCombinationFunctions.Instance;
			compiler.InputFilter = InspectraSpectrumProfile.InputFilterCombinations;

			(compiler as CExpressionCompilerBase).UpdateIoConfiguration(ioConfig as IConfig, true);

			compiler.Profile = profile;
			return compiler;
		}

		/// <summary>
		/// In the static function ConfigureExpressionCompiler compiler will be created
		/// For special cases this function will be called to reset this compiler
		/// Afterwards the ConfigureExpressionCompiler function will create a new compiler
		/// </summary>
		public static void RemoveExpressionCompiler()
		{
			compiler = null;
		}

		public void UpdatePlaceholders()
		{
			expressionRepItem.Profile = profile;
		}

		public void OnBandSpecialPlaceholdersChanged()
		{
			if (Combinations != null)
            {
				// the intellisense editor needs to know the profile stuff so it can get the updated placeholders
				UpdatePlaceholders();

				CompileExpressions(Combinations, profile);
				viewCombinations.Invalidate();
			}
		}


		public void InitAfterConfigIsAvailable(IConfig ioConfig, bool editable)
		{
			 // The compiler is set up with no profile here; LoadCombinations or a paste assigns
			 // the real profile later.
			 compiler = ConfigureExpressionCompiler(ioConfig, null);
			this.ioConfig = ioConfig as IConfig;
			this.editable = editable;
			InitRepositoryItems();
			if (!editable)
			{
				// like this we make the grid's columns read only...this is prettier than not implementing
				// this read-only-grid as editable grid and let its more complex editing behavior (like [Enter]-Shortcut etc.) show up
				foreach (GridColumn col in viewCombinations.Columns)
				{
					col.OptionsColumn.AllowEdit = false;
				}
				eventsRepositoryItemButtonEdit.HideButton();
			}
			else
			{
				viewCombinations.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
				eventsRepositoryItemButtonEdit.ShowButton();
			}

			// configs needed to open the event definition popup
			eventsRepositoryItemButtonEdit.ExpressionCompiler = compiler;
			eventsRepositoryItemButtonEdit.GridView = viewCombinations;
			// Config needed to open e.g. PortSelector Form
			eventsRepositoryItemButtonEdit.Config = ioConfig as IConfig;
			eventsRepositoryItemButtonEdit.Profile = null;

			// same for the expression edit (FRIM button, intellisense editor)
			eventsRepositoryItemButtonEdit.EventPopupShownHandler = new EventPopupShown(EventPopupShown);

			// configs needed to open excel functions form
			expressionRepItem.ExpressionCompiler = compiler;
			// config also needed here to open PortSelector Form
			expressionRepItem.Config = ioConfig as IConfig;
			expressionRepItem.Profile = null;
		}

		private void EventPopupShown(bool shownTrueHiddenFalse)
		{
			// if just shown, save current state of events as xml
			CInspectraCombination item = viewCombinations.GetFocusedRow() as CInspectraCombination;
			if (item != null)
            {
				XmlDocument doc = new XmlDocument();
				string xml = item.SaveToXml(doc).InnerXml;

				// On show the current events are saved as XML; on hide the new XML is compared
				// with it, and only a difference raises Changed.
				if (shownTrueHiddenFalse)
				{
					xmlBeforeEventPopupShown = xml;
				}
				else // compare old state with new one. If something changed, set Data as changed
				{
					if (xmlBeforeEventPopupShown != xml)
					{
						FireChanged();
					}
				}
			}
		}

		private void InitRepositoryItems()
		{
			if (eventsRepositoryItemButtonEdit == null)
			{
				eventsRepositoryItemButtonEdit = new EventsRepositoryItemButtonEdit();
				eventsRepositoryItemButtonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
				eventsRepositoryItemButtonEdit.Appearance.BackColor = System.Drawing.Color.Gainsboro;
				gridCombinations.RepositoryItems.Add(eventsRepositoryItemButtonEdit);
				colEventsCombination.ColumnEdit = eventsRepositoryItemButtonEdit;
			}

			if (expressionRepItem == null)
			{
				expressionRepItem = new RepositoryItemExpressionEdit();
				// FilterFunctions must be set before calling Init(), otherwise new FRIM dialog form shows switch for Filters & Report as disabled per default
				expressionRepItem.FilterFunctions = CCombinationFunctions.Instance;
				expressionRepItem.ForbidDisablingFilterFunctions = true;
				expressionRepItem.Init(InspectraSpectrumProfile.InputFilterCombinations, false);
				expressionRepItem.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
				colExpression.ColumnEdit = expressionRepItem;

				//Hide intellisense button
				expressionRepItem.Buttons[0].Visible = editable;
				expressionRepItem.Buttons[1].Visible = editable;

				expressionRepItem.CompileAlways = true;
				// add repository item that is stored on the test considering the expressions
				gridCombinations.RepositoryItems.Add(expressionRepItem);
			}
		}

		public void OnlyShowUsedCombinations(bool showUsedCombinationsOnly)
		{
			if (showUsedCombinationsOnly)
			{
				// Filtering to used rows also hides the in-use column, since every visible row
				// would be checked.
				viewCombinations.ActiveFilterString = "[IsUsed] = true";
				colUseCombination.Visible = false;
			}
			else
			{
				viewCombinations.ActiveFilterString = string.Empty;
				colUseCombination.Visible = true;
			}
		}

		/// <summary>
		/// Called from cyclic combinations
		/// </summary>
		public void CompileAndInvalidate()
		{
			BindingList<CInspectraCombination> list = gridCombinations.DataSource as BindingList<CInspectraCombination>;

			if (list != null)
			{
				CompileExpressions(list, profile);
			}

			viewCombinations.Invalidate();
		}

		/// <summary>
		/// Called externally to compile expressions
		/// </summary>
		/// <param name="expressionInfosToCompile"></param>
		/// <param name="profile"></param>
		public void CompileExpressions(List<ExpressionInfo> expressionInfosToCompile, InspectraSpectrumProfile profile)
		{
			// if profile not initialized (e.g. at first) do not execute it!!
			if (compiler == null)
			{
				return;
			}

			// The profile is only reassigned when it differs, so repeated compiles of the same
			// profile skip the update.
			if (compiler.Profile != profile)
			{
				compiler.Profile = profile;
			}

			foreach (ExpressionInfo inf in expressionInfosToCompile)
			{
				compiler.CompileExpression(inf, false, true);
			}
		}

		public void CompileExpressions(BindingList<CInspectraCombination> listWithCombinations, InspectraSpectrumProfile profile)
		{
			// if profile not initialized (e.g. at first) do not execute it!!
			if (compiler == null)
			{
				return;
			}

			if (compiler.Profile != profile)
			{
				compiler.Profile = profile;
			}
			foreach (CInspectraCombination com in listWithCombinations)
			{
				compiler.CompileExpression(com.ExpressionInfo, false, true);
			}
		}

		public void LoadNoCombinations()
		{
			gridCombinations.DataSource = new BindingList<CInspectraCombination>();
			if (eventsRepositoryItemButtonEdit != null)
				eventsRepositoryItemButtonEdit.Combinations = gridCombinations.DataSource as BindingList<CInspectraCombination>;


			Profile = null;
			gridCombinations.RefreshDataSource();

			UpdateExternalButtons();

			DecideOnNewRowVisibility();
		}

		public void ReloadCombinations()
        {
			LoadCombinations(profile, true);
		}

		/// <summary>
		/// Load all needed information for the combinations into the grid.
		/// Also recompile the complete profile (ifdesired)
		/// </summary>
		/// <param name="profile">InspectraSpectrumProfile</param>
		/// <param name="compileExpressions">bool</param>
		public void LoadCombinations(InspectraSpectrumProfile profile, bool compileExpressions = false)
		{
			// Recreate all the compilers, so they know the profile
			if (compileExpressions)
				ConfigureExpressionCompiler(ioConfig, profile);

				Profile = profile;
				UpdateIntellisensePlaceholders();

			// Re-initialize the data source, so the new profile's events are ready. This is necessary
			// because we must not forget to init them each time the selected event should be shown in bands/reports.
			if (profile != null)
			{
				gridCombinations.DataSource = profile.ProfileCombinations;
				if (eventsRepositoryItemButtonEdit != null)
					eventsRepositoryItemButtonEdit.Combinations = gridCombinations.DataSource as BindingList<CInspectraCombination>;

				if (compileExpressions)
					CompileExpressions(profile.ProfileCombinations, profile);

				gridCombinations.RefreshDataSource();

				// The grid is enabled only while a profile is loaded; with no profile it shows an
				// empty list and is disabled.
				SetLocked(false);

				UpdateExternalButtons();
				DecideOnNewRowVisibility();
			}
			else
			{
				LoadNoCombinations();
				SetLocked(true);
			}
		}

		public void SetLocked(bool locked)
		{
			if (locked)
				gridCombinations.Enabled = false;
			else
				gridCombinations.Enabled = true;
		}

		#region IChanged Members

		public event EventHandler Changed;

		internal void FireChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl != gridCombinations)
				return;

			ToolTipControlInfo tipInfo = null;
			GridView view = gridCombinations.GetViewAt(e.ControlMousePosition) as GridView;

			if (view == null)
				return;

			GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
			int rowHandle = info.RowHandle;
			int rowIndex = view.GetDataSourceRowIndex(rowHandle);

			// Check which column is hot
			if (info.Column != null && info.Column == colEventsCombination)
			{
				if (rowIndex >= 0)
				{
					// get combination from index
					CInspectraCombination combination = (view.DataSource as BindingList<CInspectraCombination>)[rowIndex];

					Point realMousePos = info.HitPoint;
					Rectangle cellRect = view.GetViewInfo().GetGridCellInfo(rowHandle, info.Column).Bounds;

					// if mouse is within this rectangle
					if (cellRect.Contains(realMousePos))
					{
						// The ID combines hit type and row handle so the tooltip refreshes when
						// the mouse moves to another row.
						string id = info.HitTest.ToString() + info.RowHandle.ToString();
						string objectInfo = combination.DefinedAlertsString + "\n" + combination.DefinedAlarmsString;
						tipInfo = new ToolTipControlInfo(id, objectInfo);
						e.Info = tipInfo;
					}
				}
			}
		}

		/// <summary>
		/// When focus of row changed, Buttons will be Refreshed
		/// </summary>
		private void viewCombinations_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Do not update the buttons of the combination tab, if pasting is running
			if (pastingOrDeleting)
				return;

			// BeginInvoke because otherwise execution will be too fast for most of the configurations
			// For this purpose we need BeginInvoke or InvokeLater()
			this.BeginInvoke(new InvokeDelegate(UpdateExternalButtons));
		}

		private void viewCombinations_LostFocus(object sender, EventArgs e)
		{
			// If last column of selected was name, the editor would be already open, with keydown a buged character will
			// reopen the editor if closed like this the editor will be closed pemanently
			if (viewCombinations.FocusedColumn == colName)
			{
				viewCombinations.CloseEditor();
			}
		}

		private void viewCombinations_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			// Do not update the buttons of the combination tab, if pasting is running
			if (pastingOrDeleting)
				return;

			// FocusedRowChanged worked fine when after one entry was selected and the user clicked on an entry
			// when he already had a multi-selection it didn't work
			UpdateExternalButtons();
		}
		#endregion

		#region checkbox handling
		private void viewCombinations_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
			//Name to checkbox connection
			if (e.Column == colUseCombination)
			{
				viewCombinations.RefreshRow(e.RowHandle);
			}
			else if (e.Column == colName
						&& !pastingOrDeleting
						&& viewCombinations.FocusedValue != null
						&& viewCombinations.FocusedRowHandle == e.RowHandle)
			{
				int index = viewCombinations.GetDataSourceRowIndex(e.RowHandle);

				BindingList<CInspectraCombination> combinations
					= viewCombinations.DataSource as BindingList<CInspectraCombination>;

				if (index >= 0 &&
					combinations.Count > index)
				{
					CInspectraCombination changedCombination = combinations[index];
					bool oldState = changedCombination.IsUsed;
					// Typing a name marks the combination as used and clearing it unmarks it, so
					// the in-use flag follows whether a name is present.
					if (!string.IsNullOrEmpty(e.Value as string))
					{
						changedCombination.IsUsed = true;
					}
					else
					{
						changedCombination.IsUsed = false;
					}

					// if state changes -> make sure text cursor doesn't jump to the end of the string
					if (oldState != changedCombination.IsUsed)
					{

						// The caret position is read before HideEditor, because hiding and
						// reshowing the editor would otherwise put the cursor at the end of the
						// text.
						int selectionStart = (viewCombinations.ActiveEditor as TextEdit).SelectionStart;
						int selectionLength = (viewCombinations.ActiveEditor as TextEdit).SelectionLength;

						viewCombinations.HideEditor();
						// rowHandle in green color (even if we do not have a green, because the combination is not used, we need temporary a green
						// row color because otherwise after closing the window the rows first becomes green and then grey
						// this would be weird for the user and will scare him because he will have the feeling that something is wrong
						rowHandleInGreenColorTemp = e.RowHandle;
						// updates the datarow so that the place of inspectra validator knows how to
						// calculate the number of valid inspectra
						viewCombinations.UpdateCurrentRow();
						// reset temporary row handler
						rowHandleInGreenColorTemp = -1;
						viewCombinations.ShowEditor();

						TextEdit edit = viewCombinations.ActiveEditor as TextEdit;
						edit.EditValue = e.Value;

						edit.SelectionStart = selectionStart;
						edit.SelectionLength = selectionLength;
					}
				}
			}
		}

		private void repositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (sender is BaseEdit)
			{
				viewCombinations.CloseEditor();
			}
		}

		private void viewCombinations_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (pastingOrDeleting)
				return;

			if (profile == null)
				return;


			if (e.Column == colName)
			{
				// update placeholders after renaming
				UpdatePlaceholders();

				// Expressions need to be recompiled after validating, because the data value won't be known yet when firing cell value changed
				if (recompileAfterValidate)
				{
					CompileExpressions(Combinations, profile);
					recompileAfterValidate = false;
				}
			}

			viewCombinations.RefreshRow(e.RowHandle);

			FireChanged();
		}

		private void viewCombinations_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			if (viewCombinations.FocusedColumn == colName
				&& viewCombinations.FocusedRowHandle >= 0
				&& !viewCombinations.IsNewItemRow(viewCombinations.FocusedRowHandle))
			{
				string curName = ((CInspectraCombination)viewCombinations.GetRow(viewCombinations.FocusedRowHandle)).CombinationName;
				string newName = e.Value as string;
				// Only renaming an existing, non-empty name sets the flag; naming a new
				// combination for the first time needs no recompile of other expressions.
				if (!string.IsNullOrEmpty(curName) && curName != newName)
				{
					// we are renaming an existing combination. Remember to recompile all expressions
					recompileAfterValidate = true;
				}
			}
		}
		#endregion
		#region color highlight
		/// <summary>
		/// Handles the DrawItem event of the view.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs instance containing the event data.</param>
		void viewCombinations_RowStyle(object sender, RowStyleEventArgs e)
		{
			int rowHandle = e.RowHandle;

			// switch for row coloring is here
			if (rowHandle >= 0)
			{
				int index = viewCombinations.GetDataSourceRowIndex(rowHandle);

				if (index >= 0)
				{
					CInspectraCombination combination
						= (viewCombinations.DataSource as BindingList<CInspectraCombination>)[index];
					// Used rows are green; the temporary handle keeps a row green during the
					// commit in CellValueChanging.
					if (combination.IsUsed || rowHandleInGreenColorTemp == rowHandle)
					{
						e.Appearance.BackColor = System.Drawing.Color.LightGreen;
					}
				}
			}
		}

		/// <summary>
		/// Draw Arrow for multi rows
		/// </summary>
		private void DrawArrow(Rectangle bounds, Graphics graphics, Color color)
		{
			// Alpha 150 makes the arrow semi-transparent.
			color = System.Drawing.Color.FromArgb(150, color.R, color.G, color.B);
			GraphicsPath p = new GraphicsPath();
			Point rightTip = new Point(bounds.Right, (bounds.Top + bounds.Bottom) / 2);
			Point bottomLeft = new Point(bounds.Left, bounds.Bottom);
			p.AddLine(bounds.Location, rightTip);
			p.AddLine(rightTip, bottomLeft);
			p.AddLine(bottomLeft, bounds.Location);
			graphics.FillPath(new SolidBrush(color), p);
		}

		protected void viewCombinations_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			RectangleF clipRect = e.Graphics.ClipBounds;

			if (!clipRect.IntersectsWith(e.Bounds))
				return;

			// on empty data source sender is null...workaround because view can't be handled
			GridView view = sender as GridView;
			if (view == null)
				return;


			// The default indicator is painted without text or image first, then the combination
			// number is drawn over it, so the number comes from CombinationNumber rather than the
			// row handle.
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;

			// draw with text null so the default indicator still show but with no text
			e.Painter.DrawObject(e.Info);

			// if new row, row indicator is also blank (*)
			if (view.IsNewItemRow(e.RowHandle))
				return;

			if (e.RowHandle < 0)
				return;

			CInspectraCombination combination = (CInspectraCombination)view.GetRow(e.RowHandle);

			// no combination? return
			if (combination == null)
				return;

			// write number right aligned left of indicatorbox
			RectangleF rect
					= new RectangleF(e.Bounds.Left,
							 e.Bounds.Top + 2,
							 e.Bounds.Width - 4, // - sign for arrow
							 e.Bounds.Height);


			uint number = (uint)combination.CombinationNumber;
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Far;

			e.Graphics.DrawString(number.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, strFormat);
			e.Handled = true;
		}
		#endregion

		private void viewCombinations_MouseDown(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			GridHitInfo hi = view.CalcHitInfo(e.X, e.Y);
			if (hi.HitTest == GridHitTest.RowCell)
			{
				// Clicking a cell commits the pending edit before the new cell takes focus.
				view.CloseEditor();
				view.UpdateCurrentRow();
			}
			tempMouseEventArgs = e;
		}

		private void viewCombinations_ShownEditor(object sender, EventArgs e)
		{
			// A keyboard paste can open the new-row editor; the flag makes this event cancel that
			// new row and close the editor once, then clear itself.
			if (bPastedViaKeyboard)
			{
				bPastedViaKeyboard = false;
				// we need to cancel the update because DevExpress automatically
				// starts removing of new row
				viewCombinations.CancelUpdateCurrentRow();
				// and we close the editor because we do not need it anymore
				viewCombinations.CloseEditor();
				return;
			}

			BaseEdit edit = sender as BaseEdit;
			if (edit != null)
			{
				// The handler is attached once per shown editor and removed on the first mouse up
				// or when the editor hides, so SelectAll runs only for the click that opened it.
				edit.MouseUp += edit_MouseUp;
				bEditorEventHandlerPresent = true;
			}
		}

		private void viewCombinations_HiddenEditor(object sender, EventArgs e)
		{
			BaseEdit edit = sender as BaseEdit;
			if (bEditorEventHandlerPresent && edit != null)
			{
				bEditorEventHandlerPresent = false;
				edit.MouseUp -= edit_MouseUp;
			}
		}

		void edit_MouseUp(object sender, MouseEventArgs e)
		{
			BaseEdit edit = sender as BaseEdit;
			if (edit != null && bEditorEventHandlerPresent)
			{
				bEditorEventHandlerPresent = false;
				edit.MouseUp -= edit_MouseUp;
			}
			edit.SelectAll();
		}

		private void viewCombinations_MouseUp(object sender, MouseEventArgs e)
		{
			Point p = PointToClient(Control.MousePosition);
			GridHitInfo info = viewCombinations.CalcHitInfo(p);
			int rowHandle = viewCombinations.FocusedRowHandle;

			if (viewCombinations == null || rowHandle < 0 || viewCombinations.IsNewItemRow(rowHandle) || Cursor.Current != Cursors.Default
				|| e.Button != MouseButtons.Left) // no left mouse click
			{
				return;
			}

			CInspectraCombination combination = viewCombinations.GetRow(rowHandle) as CInspectraCombination;

			bool isShiftPressed = (ModifierKeys & Keys.Shift) == Keys.Shift;

			if (info.InColumn)
			{
				if (info.Column == colName)
				{
					HeaderClicking.HandleNameHeaderClicking(viewCombinations, rowHandle, colName, !isShiftPressed, false);
				}

				else if (info.Column == colUseCombination)
				{
					bool state = combination.IsUsed;
					// Clicking the in-use header copies the focused row's state to every row below
					// it until GetRow returns no combination.
					while (combination != null)
					{
						rowHandle++;
						combination = viewCombinations.GetRow(rowHandle) as CInspectraCombination;
						if (combination == null)
							break;

						combination.IsUsed = state;
					}
				}
				gridCombinations.RefreshDataSource();
			}
		}

		public static bool ReplaceExprAllowedByHeaderClicking(bool bIgnoreExistingValues, string expression)
		{
			// Header clicking may overwrite an expression only when forced, or when it is empty or
			// exactly "0".
			return bIgnoreExistingValues || string.IsNullOrEmpty(expression) || expression == "0";
		}

		#region CopyPasteHandler
		/// <summary>
		/// Only copy all rows if no rows are selected
		/// </summary>
		/// <returns></returns>
		public bool CanCopy()
		{
			return CanCopy(true);
		}
		/// <summary>
		/// Only copy selected rows if there are any
		/// </summary>
		/// <returns></returns>
		public bool CanCopy(bool copyAllTrueSelectedRowsFalse)
		{
			int[] selectedRows = viewCombinations.GetSelectedRows();

			int nbCombinationRows = Array.FindAll(selectedRows, x => viewCombinations.GetRow(x) is CInspectraCombination).Length;

			// if no band selected, copy all bands
			if (copyAllTrueSelectedRowsFalse)
			{
				// With the all-rows option copying needs at least one combination; otherwise at
				// least one selected row must be a combination.
				return Combinations.Count > 0;
			}
			else
			{
				return (nbCombinationRows > 0);
			}
		}

		/// <summary>
		/// Copy all combinations, but only those rows which are selected
		/// </summary>
		/// <param name="bSelectedRows"></param>
		public void Copy(bool bSelectedRows)
		{
			GridCopyPasteHelper.Copy(viewCombinations, bSelectedRows, null, null);
		}

		public void Copy()
		{
			Copy(false);
		}

		public bool CanPaste()
		{
			// if max # of combinations is reached, we cannot paste any combinations
			if (viewCombinations.IsNewItemRow(viewCombinations.FocusedRowHandle)
				&& Combinations.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfCombinations)
			{
				return false;
			}

			if (!Clipboard.ContainsText())
				return false;
			return profile != null;
		}

		/// <summary>
		/// Public.Paste starts on the selected column
		/// </summary>
		public virtual void Paste()
		{
			Paste(true);
		}

		/// <summary>
		/// EndUpdate and BeginUpdate bracket the message box so the grid can repaint behind it
		/// while paste is suspending updates; returning false stops new rows once the cap is
		/// reached.
		/// </summary>
		bool IsNewRowAllowedDuringPaste()
		{
			if (Combinations.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfCombinations)
			{
				viewCombinations.EndUpdate();
				MessageBox.Show(this, string.Format(Resources.MaxNbCombinationsReachedMessage, InspectraSpectrumProfile.GlobalMaxNumberOfCombinations),
														Properties.Resources.MaxNbCombinationsReachedCaption);
				viewCombinations.BeginUpdate();
				return false;
			}
			return true;
		}

		private bool pastingOrDeleting;
		/// <summary>
		/// Only Paste all columns which are selected. If no one is selected, paste all colmns
		/// </summary>
		/// <param name="startOnSelectedCol"></param>
		public virtual void Paste(bool startOnSelectedCol)
		{
			// Set first so selection, focus and cell-change handlers stay quiet while many cells
			// are written; it is reset before EndUpdate at the end.
			pastingOrDeleting = true;

			BindingList<CInspectraCombination> combinationsToCompile = new BindingList<CInspectraCombination>();
			Dictionary<string, CInspectraCombination> nameChanges = new Dictionary<string, CInspectraCombination>();

			// start on first visible column instead of on selected one
			if (!startOnSelectedCol)
				viewCombinations.FocusedColumn = viewCombinations.GetVisibleColumn(0);

			// deactivate grid while updating paste (prevents grid to update itself)
			viewCombinations.BeginUpdate();

			GridCopyPasteHelper.Paste(viewCombinations, null, IsNewRowAllowedDuringPaste, (value, col, rowHandle) =>
			{
				if (col == colExpression)
				{
					CInspectraCombination combination =
							viewCombinations.GetRow(rowHandle) as CInspectraCombination;

					combinationsToCompile.Add(combination);
				}
				else if (col == colName)
				{
					string oldName = viewCombinations.GetRowCellValue(rowHandle, colName) as string;
					string newName = value;
					// Only the first old name for a row is kept; a repeat of the same old name in
					// one paste is ignored.
					if (oldName != newName && !string.IsNullOrEmpty(oldName))
					{
						// if changing name from an existing one, remember to recompile the expressions refering
						// to the old name
						if (!nameChanges.ContainsKey(oldName))
							nameChanges.Add(oldName, viewCombinations.GetRow(rowHandle) as CInspectraCombination);
					}
				}
				// Returning false leaves the normal cell assignment to the paste helper; this
				// callback only records what must be recompiled.
				return false;
			});

			// we need to decode placeholders back first
			ConfigureExpressionCompiler(ioConfig, profile);
			CompileExpressions(combinationsToCompile, profile);

			// renamed combinations may be referenced by other expressions, so recompile all of them
			if (nameChanges.Count > 0)
				CompileExpressions(Combinations, profile);

			// This update is necessary despite the viewCombinations.EndUpdate() call, because the data source
			// of the gridview is not updated for all rows yet. This is achieved by forcing the grid control to reload.
			gridCombinations.RefreshDataSource();

			DecideOnNewRowVisibility();
			UpdateExternalButtons();

			UpdateIntellisensePlaceholders();

			FireChanged();

			pastingOrDeleting = false;

			viewCombinations.EndUpdate();
		}


		bool bPastedViaKeyboard;

		private bool bEditorEventHandlerPresent;

		void viewCombinations_KeyDown(object sender, KeyEventArgs e)
		{
			// do not use this for editor values, because we need speacial functions there
			GridView view = sender as GridView;
			if (view != null &&
				view.IsDefaultState)
			{
				// Ctrl+C
				if (e.KeyData == (Keys.C | Keys.Control))
				{
					Copy(true);
					e.Handled = true;
				}
				// Ctrl+V
				else if (e.KeyData == (Keys.V | Keys.Control))
				{
					if (!view.OptionsBehavior.Editable)
						return;

					// we need to start on the first column, because editor options
					// are row specific and we need AutoSelectionInEdit for all values
					view.FocusedColumn = view.GetVisibleColumn(0);
					// set this flag, so the keyboard paste function knows it must cancel/remove the new row, which
					// is being initialized when viewCombinations_ShownEditor event is fired
					bPastedViaKeyboard = true;

					Paste(false);
					e.Handled = true;
				}
			}
		}
		#endregion

		#region popup functions
		private void viewCombinations_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			bool bReadOnly = !editable;
			// Add row menu entries
			if (e.MenuType == GridMenuType.Row)
			{
				DXMenuItem menuItem = null;

				if (!bReadOnly &&
					CanMoveCurrentCombinations(false))
				{
					menuItem = new DXMenuItem(Properties.Resources.MoveUp,
												  this.MoveCombinationsUp,
												  Properties.Resources.up16);
					e.Menu.Items.Add(menuItem);
				}

				if (!bReadOnly &&
					CanMoveCurrentCombinations(true))
				{
					menuItem = new DXMenuItem(Properties.Resources.MoveDown,
												  this.MoveCombinationsDown,
												  Properties.Resources.down16);
					e.Menu.Items.Add(menuItem);
				}

				if (!bReadOnly &&
					CanDeleteCurrentCombinations())
				{
					menuItem = new DXMenuItem(Properties.Resources.Delete,
												  this.DeleteCombinations,
												  Properties.Resources.remove);

					e.Menu.Items.Add(menuItem);
				}

				// Non-null only if a move or delete entry was added, so the replace entry starts a
				// new group only when entries sit above it.
				bool hadReadWriteEntries = menuItem != null;

				Image replaceImage = Properties.Resources.replace16;
				Image copyImage = Properties.Resources.copy16;
				Image pasteImage = Properties.Resources.paste16;

				if (!bReadOnly)
				{

					menuItem = new DXMenuItem(Properties.Resources.GridReplace, this.ReplacePopupHandler, replaceImage);
					menuItem.BeginGroup = hadReadWriteEntries;
					e.Menu.Items.Add(menuItem);
				}

				if (CanCopy(false))
				{
					string copyString = "&" + Properties.Resources.CopyCombinations;

					e.Menu.Items.Add(new DXMenuItem(copyString, this.OnCopyRows, copyImage));
				}

				if (!bReadOnly
				&& CanPaste())
				{
					string pasteString = "&" + Properties.Resources.Paste;

					// create & register the command
					e.Menu.Items.Add(new DXMenuItem(pasteString, this.OnPasteRows, pasteImage));
				}
			}
		}

		private void OnCopyRows(object sender, EventArgs e)
		{
			Copy(true);
		}

		private void OnPasteRows(object sender, EventArgs e)
		{
			Paste(false);
		}

		private ReplaceForm replaceForm;
		private void ReplacePopupHandler(object sender, EventArgs e)
		{
			replaceForm = new ReplaceForm(viewCombinations, null);
			replaceForm.FormClosing += OnReplaceFormClose;
			this.ParentForm.AddOwnedForm(replaceForm);

			Point parentLoc = this.ParentForm.Location;
			Size parentSize = ParentForm.Size;
			// The replace form is centred on the parent form and owned by it; closing detaches it
			// and gives focus back to the parent.
			replaceForm.Location = new Point(parentLoc.X + (parentSize.Width / 2) - (replaceForm.Width / 2),
												 parentLoc.Y + (parentSize.Height / 2) - (replaceForm.Height / 2));

			replaceForm.Show();
		}

		private void OnReplaceFormClose(object sender, CancelEventArgs e)
		{
			ReplaceForm closingForm = sender as ReplaceForm ?? replaceForm;
			this.ParentForm.RemoveOwnedForm(closingForm);
			closingForm.FormClosing -= OnReplaceFormClose;
			if (replaceForm == closingForm)
				replaceForm = null;

			// give app focus back
			this.ParentForm.Activate();
		}
		#endregion

		public void CloseEditor()
		{
			viewCombinations.CloseEditor();
		}

		private void UpdateIntellisensePlaceholders()
		{
			// update placeholders is enough, we do not need to recompile the expression
			expressionRepItem.Profile = profile;

			//Also update IntelliSense in eventsRepositoryItemButtonEdit (used for event definition popup)
			eventsRepositoryItemButtonEdit.Profile = profile;
		}

		private void viewCombinations_InitNewRow(object sender, InitNewRowEventArgs e)
		{
			CInspectraCombination combination = (CInspectraCombination) viewCombinations.GetRow(e.RowHandle);

			if (combination == null)
			{
				return;
			}

			// Needs to be set at last, otherwise the updating of combination numbers in CInspectraCombination Setter ins GridView.DataSource
			// will be interfered!
			combination.CombinationNumber = Combinations.Count - 1;
			// New combinations start as used, matching the green highlight rule in RowStyle.
			combination.IsUsed = true;


			UpdateIntellisensePlaceholders();
		}
		#region Moving and Deleting of Paths

		private void MoveCombinationsUp(object sender, EventArgs args)
		{
			MoveCurrentCombinationsUp();
		}
		private void MoveCombinationsDown(object sender, EventArgs args)
		{
			MoveCurrentCombinationsDown();
		}
		private void DeleteCombinations(object sender, EventArgs args)
		{
			DeleteCurrentCombinations();
		}
		#endregion

		public void DecideOnNewRowVisibility()
		{
			// The new-item row is shown only when enabled by the owner and the profile is below
			// the combination cap; with no profile it is shown when enabled.
			if (newItemAtBottomAllowed &&
				(profile == null || profile.ProfileCombinations.Count < InspectraSpectrumProfile.GlobalMaxNumberOfCombinations))
			{
				viewCombinations.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
			}
			else
			{
				viewCombinations.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
			}
		}
		private void UpdateExternalButtons()
		{
			if (editableTableControl != null)
				editableTableControl.UpdateButtons(CanMoveCurrentCombinations(false),
												  CanMoveCurrentCombinations(true),
												   CanDeleteCurrentCombinations(),
												   false);
		}

		private void GetSelectedAndFocusedRows(out int focusedRowHandle, out int[] selectedRows)
		{
			// it seems that GetSelectedRows() does not contain the focused row if only one row is selected
			// so we need to check if focused row contained in selected rows and if not, we add it
			focusedRowHandle = viewCombinations.FocusedRowHandle;
			selectedRows = viewCombinations.GetSelectedRows();

			bool isFocusedContained = false;
			foreach (int rowHandle in selectedRows)
			{
				if (rowHandle == viewCombinations.FocusedRowHandle)
				{
					isFocusedContained = true;
					break;
				}
			}

			// not contained? pack the focused row to the selection
			if (!isFocusedContained)
				selectedRows = new int[] { focusedRowHandle };
		}

		#region Check Move/Delete methods for buttons enabling in Path Graphics tab

		public bool CanDeleteCurrentCombinations()
		{
			int focusedRowHandle;
			int[] selectedRows;

			GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

			if (selectedRows.Length == 0)
				return false;

			if (focusedRowHandle < 0)
				return false;

			if (viewCombinations.GetRow(focusedRowHandle) == null)
				return false;

			// check all sleeted rows
			foreach (int nSelectedRow in selectedRows)
			{
				// Verify handle to be okay
				if (nSelectedRow < 0)
					return false;

				// Get Paths
				if (viewCombinations.GetRow(nSelectedRow) == null)
				{
					return false;
				}
			}
			return true;
		}

		public bool CanMoveCurrentCombinations(bool moveDown)
		{
			int focusedRowHandle;
			int[] selectedRows;

			GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

			// nothing selected?
			if (selectedRows.Length == 0)
				return false;

			foreach (int rowHandle in selectedRows)
			{
				// Verify handle to be okay
				if (rowHandle < 0)
					return false;

				// Get Path
				CInspectraCombination combination
					= viewCombinations.GetRow(rowHandle) as CInspectraCombination;
				if (combination == null)
				{
					return false;
				}

				// get combination number
				int number = combination.CombinationNumber;

				// Combination number 0 is the top row and cannot move further up.
				if (!moveDown && number <= 0)
				{
					return false;
				}

				// Moving down is refused once the combination count has reached the cap, because
				// moving the last row appends a new empty combination.
				if (moveDown
					&& (number >= Combinations.Count || Combinations.Count >= InspectraSpectrumProfile.GlobalMaxNumberOfCombinations))
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Move Combinations
		/// </summary>
		public void MoveCurrentCombinations(bool moveDown)
		{
			if (profile == null)
				return;

			viewCombinations.CloseEditor();

			int focusedRowHandle;
			int[] selectedRows;

			GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

			// Moving down walks the selection bottom-up so a lower row is swapped out of the way
			// before the row above it moves into its place; moving up keeps top-down order for the
			// same reason.
			Array.Sort(selectedRows);
			if (moveDown)
				Array.Reverse(selectedRows);

			// Verify handle to be okay
			if (focusedRowHandle < 0)
				return;

			CInspectraCombination focusedCombination
				= viewCombinations.GetRow(focusedRowHandle) as CInspectraCombination;

			// Verify index to be okay
			if (focusedCombination == null)
				return;

			// Starts as the focused row's own number; only changes if the focused row is actually
			// moved, so refocusing lands on the same combination.
			int newFocusedIndex = focusedCombination.CombinationNumber;

			List<int> newSelection = new List<int>();

			foreach (int rowHandle in selectedRows)
			{
				// check if still ok
				if (rowHandle < 0)
					return;

				// Get Path
				CInspectraCombination combination
					= viewCombinations.GetRow(rowHandle) as CInspectraCombination;

				if (combination == null)
				{
					return;
				}

				int combinationNumber = combination.CombinationNumber;

				if (!moveDown && combinationNumber > 0)
				{
					int newIndex = combinationNumber - 1;
					newSelection.Add(newIndex);
					profile.SwitchCombinations(ioConfig, combinationNumber, newIndex);
					// if new index of focused index has changed, remember it for refocusing
					if (rowHandle == focusedRowHandle)
						newFocusedIndex = newIndex;
				}

				else if (moveDown && combinationNumber <= Combinations.Count - 1) //if something to move
				{
					int newIndex = combinationNumber + 1;
					newSelection.Add(newIndex);

					// if the last and the newindex would be nbcombination, then add one additional side at the end
					// to simplify datahandling add this additional combination in the profile, not just in grid and data
					if (combinationNumber == Combinations.Count - 1
						&& Combinations.Count <= InspectraSpectrumProfile.GlobalMaxNumberOfCombinations)
					{
						if (Combinations.Count > InspectraSpectrumProfile.GlobalMaxNumberOfCombinations)
							continue;
						CInspectraCombination newCombination = new CInspectraCombination();
						newCombination.CombinationNumber = profile.ProfileCombinations.Count;
						profile.ProfileCombinations.Add(newCombination);
					}

					profile.SwitchCombinations(ioConfig, combinationNumber, newIndex);

					// if new index of focused index has changed, remember it for refocusing
					if (rowHandle == focusedRowHandle)
						newFocusedIndex = newIndex;
				}

				// nothing happened? -> remember unchanged selection
				else
				{
					newSelection.Add(combinationNumber);
				}

			}

			// refocus the focused object and select the old ones
			viewCombinations.ClearSelection();
			foreach (int newRow in newSelection)
				viewCombinations.SelectRow(viewCombinations.GetRowHandle(newRow));

			// Row handles are looked up again from combination numbers because the swaps changed
			// which object sits at each handle.
			viewCombinations.FocusedRowHandle = viewCombinations.GetRowHandle(newFocusedIndex);
			// Set focus on grid, so focus border is drawing around it
			viewCombinations.Focus();

			// refocus row with visible method
			if (newSelection.Count > 0)
				viewCombinations.MakeRowVisible(newSelection[0], false);

			UpdateExternalButtons();

			//update placeholders in case the combination index set on moving was decoded when opening the Edit Vector Dialog
			UpdateIntellisensePlaceholders();

			FireChanged();
			return;
		}
		public void MoveCurrentCombinationsUp()
		{
			MoveCurrentCombinations(false);
			UpdateExternalButtons();
		}
		public void MoveCurrentCombinationsDown()
		{
			MoveCurrentCombinations(true);
			UpdateExternalButtons();
		}


		public void DeleteCurrentCombinations()
		{
			// While this flag is set, the selection and focus handlers skip their button updates;
			// the finally block clears it and refreshes the buttons itself so an exception cannot
			// leave them stale.
			pastingOrDeleting = true;
			try
			{
				int focusedRowHandle;
				int[] selectedRows;

				GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

				if (selectedRows.Length == 0)
					return;

				if (focusedRowHandle < 0)
					return;


				//remove in reverse direction, the path index isn't decreased while removing
				Array.Sort(selectedRows);
				Array.Reverse(selectedRows);

				foreach (int rowHandle in selectedRows)
				{
					// Paths really existing?
					if (viewCombinations.GetRow(rowHandle) != null)
					{
						int combNumber = viewCombinations.GetDataSourceRowIndex(rowHandle);

						if (combNumber >= 0 && combNumber < Combinations.Count)
						{
							profile.RemoveCombination(combNumber, ioConfig);
						}
					}
				}

				// refresh the view
				viewCombinations.LayoutChanged();
				viewCombinations.ClearSelection();
				// Focus is cleared because the previously focused handle may now point at a
				// different combination or past the end of the list.
				viewCombinations.FocusedRowHandle = -1;
				// Set focus on grid, so focus border is drawing around it
				viewCombinations.Focus();

				DecideOnNewRowVisibility();

				UpdateIntellisensePlaceholders();

				FireChanged();
			}
			finally
			{
				pastingOrDeleting = false;
				// update buttons manually! Because because of pastingOrDeleting bool, no external buttons are changed!
				UpdateExternalButtons();
			}
		}

		/// <summary>
		/// Return trus, if FocusedRow is a CombinationInspectra, used to enabled Wizard Button
		/// </summary>
		public bool CanOpenWizard()
		{
			return viewCombinations.GetFocusedRow() is CInspectraCombination;
		}

		/// <summary>
		/// Used by wizard to select a certain combination
		/// </summary>
		public void SelectCombinations(int combinationNumberStart, int selectionCount)
		{
			// Out-of-range starts are ignored; a count of zero or less only clears the selection.
			if (combinationNumberStart < 0 || combinationNumberStart >= Combinations.Count)
				return;

			int handleStart = viewCombinations.GetRowHandle(combinationNumberStart);
			viewCombinations.ClearSelection();
			if (selectionCount > 0)
			{
				// The selection covers handleStart to handleStart + selectionCount - 1. Example:
				// start handle 2 and count 3 select handles 2, 3 and 4.
				viewCombinations.SelectRows(handleStart, handleStart + selectionCount - 1);
			}
		}

		private delegate void InvokeDelegate();

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		protected DevExpress.XtraGrid.GridControl gridCombinations;
		protected DevExpress.XtraGrid.Views.Grid.GridView viewCombinations;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colExpression;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colUseCombination;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colEventsCombination;
		private DevExpress.XtraGrid.Columns.GridColumn colUnit;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraCombinationTableControl));
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			this.gridCombinations = new DevExpress.XtraGrid.GridControl();
			this.viewCombinations = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colExpression = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colEventsCombination = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUseCombination = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.gridCombinations)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewCombinations)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// gridCombinations
			// 
			resources.ApplyResources(this.gridCombinations, "gridCombinations");
			gridLevelNode1.RelationName = "Level1";
			this.gridCombinations.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
			gridLevelNode1});
			this.gridCombinations.MainView = this.viewCombinations;
			this.gridCombinations.Name = "gridCombinations";
			this.gridCombinations.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit1,
			this.repositoryItemCheckEdit});
			this.gridCombinations.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.viewCombinations});
			// 
			// viewCombinations
			// 
			this.viewCombinations.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("viewCombinations.Appearance.Row.BackColor")));
			this.viewCombinations.Appearance.Row.Options.UseBackColor = true;
			this.viewCombinations.Appearance.Row.Options.UseTextOptions = true;
			this.viewCombinations.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.viewCombinations.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colName,
			this.colExpression,
			this.colEventsCombination,
			this.colUseCombination,
			this.colUnit});
			this.viewCombinations.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.viewCombinations.GridControl = this.gridCombinations;
			this.viewCombinations.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.viewCombinations.IndicatorWidth = 35;
			this.viewCombinations.Name = "viewCombinations";
			this.viewCombinations.OptionsBehavior.AutoPopulateColumns = false;
			this.viewCombinations.OptionsBehavior.AutoSelectAllInEditor = false;
			this.viewCombinations.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.viewCombinations.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.viewCombinations.OptionsCustomization.AllowColumnMoving = false;
			this.viewCombinations.OptionsCustomization.AllowFilter = false;
			this.viewCombinations.OptionsCustomization.AllowGroup = false;
			this.viewCombinations.OptionsCustomization.AllowSort = false;
			this.viewCombinations.OptionsDetail.AllowZoomDetail = false;
			this.viewCombinations.OptionsDetail.EnableMasterViewMode = false;
			this.viewCombinations.OptionsMenu.EnableColumnMenu = false;
			this.viewCombinations.OptionsMenu.EnableFooterMenu = false;
			this.viewCombinations.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewCombinations.OptionsNavigation.EnterMoveNextColumn = true;
			this.viewCombinations.OptionsPrint.AutoWidth = false;
			this.viewCombinations.OptionsPrint.ExpandAllGroups = false;
			this.viewCombinations.OptionsPrint.PrintFooter = false;
			this.viewCombinations.OptionsPrint.PrintGroupFooter = false;
			this.viewCombinations.OptionsPrint.PrintHeader = false;
			this.viewCombinations.OptionsPrint.PrintHorzLines = false;
			this.viewCombinations.OptionsPrint.PrintVertLines = false;
			this.viewCombinations.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.viewCombinations.OptionsSelection.EnableAppearanceHideSelection = false;
			this.viewCombinations.OptionsSelection.MultiSelect = true;
			this.viewCombinations.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			this.viewCombinations.OptionsView.ShowDetailButtons = false;
			this.viewCombinations.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.viewCombinations.OptionsView.ShowGroupPanel = false;
			this.viewCombinations.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
			this.viewCombinations.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.viewCombinations_RowStyle);
			this.viewCombinations.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.viewCombinations_CellValueChanged);
			this.viewCombinations.MouseDown += new System.Windows.Forms.MouseEventHandler(this.viewCombinations_MouseDown);
			this.viewCombinations.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewCombinations_MouseUp);
			// 
			// colName
			// 
			this.colName.AppearanceCell.Options.UseTextOptions = true;
			this.colName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.repositoryItemTextEdit1;
			this.colName.FieldName = "CombinationName";
			this.colName.Name = "colName";
			this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
			this.repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// colExpression
			// 
			this.colExpression.AppearanceCell.Options.UseTextOptions = true;
			this.colExpression.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.colExpression, "colExpression");
			this.colExpression.FieldName = "ExpressionInfo";
			this.colExpression.Name = "colExpression";
			// 
			// colEventsCombination
			// 
			resources.ApplyResources(this.colEventsCombination, "colEventsCombination");
			this.colEventsCombination.Name = "colEventsCombination";
			this.colEventsCombination.OptionsColumn.ReadOnly = true;
			// 
			// colUseCombination
			// 
			resources.ApplyResources(this.colUseCombination, "colUseCombination");
			this.colUseCombination.ColumnEdit = this.repositoryItemCheckEdit;
			this.colUseCombination.FieldName = "IsUsed";
			this.colUseCombination.Name = "colUseCombination";
			// 
			// repositoryItemCheckEdit
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
			this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
			// 
			// colUnit
			// 
			this.colUnit.AppearanceCell.Options.UseTextOptions = true;
			this.colUnit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.colUnit, "colUnit");
			this.colUnit.FieldName = "Unit";
			this.colUnit.Name = "colUnit";
			this.colUnit.UnboundType = DevExpress.Data.UnboundColumnType.String;
			// 
			// InspectraCombinationTableControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridCombinations);
			this.Name = "InspectraCombinationTableControl";
			((System.ComponentModel.ISupportInitialize)(this.gridCombinations)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewCombinations)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
