/*
 * A DevExpress grid control that edits the list of placeholder definitions held by an
 * InspectraProfileBase. Each grid row wraps one PlaceholderDefinition in a view object, and these
 * sit in a BindingList that is the grid's data source. LoadData fills the rows from the profile
 * and records each definition's current name. CommitChanges writes the rows back into the profile,
 * drops repeated names, hands old-to-new name pairs to the profile and records the names again.
 * Moving, deleting, copying and pasting act on the selected rows and respect a cap of ten rows.
 * After each of these the control raises Changed and passes button states to the owning
 * InspectraEditablePlaceholderTableControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using PlaceholderDefinition = cytaRio.Shared.Inspectra.PlaceholderDefinition;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// This class is used as a helper class by <see cref="InspectraEditablePlaceholderTableControl"/>.
    /// </summary>
    public partial class InspectraPlaceholderControl : UserControl, IChanged, ICopyPasteHandler
    {
        #region nested types
        
        /// <summary>
        /// Signature handed to BeginInvoke so that UpdateExternalButtons runs later on the UI
        /// thread, after the grid has finished its current operation.
        /// </summary>
        private delegate void InvokeDelegate();

        #endregion
        #region members

        /// <summary>
        /// Upper limit on the number of placeholder rows. Paste stops adding rows at this count,
        /// DecideOnNewRowVisibility hides the new-item row when it is reached, and the move checks
        /// and move logic test it before appending a row.
        /// </summary>
        private const int GlobalMaxNumberOfPlaceholders = 10;

        /// <summary>
        /// Profile being edited. LoadData reads its Placeholders list and CommitChanges rewrites
        /// it. While it is null, commit, move and paste return without doing anything.
        /// </summary>
        private InspectraProfileBase loadedProfile;

        /// <summary>
        /// Maps each definition to its name as of the last load or commit. GetCurrentNameChanges
        /// compares against it to find renames, and it is rebuilt after every commit so the same
        /// rename is not reported twice.
        /// </summary>
        private  Dictionary<PlaceholderDefinition, string> currentPlaceholderDefinitionsToNames =
            new Dictionary<PlaceholderDefinition, string>();

        /// <summary>
        /// Shared by every instance. The static constructor sets it to right alignment, so row
        /// numbers sit flush against the right edge of the indicator column.
        /// </summary>
        private  static StringFormat IndicatorFormat;

        /// <summary>
        /// Rows shown in the grid, in display order. The code uses a row handle directly as an
        /// index into this list, which relies on the sorting, grouping and filtering that the
        /// designer turns off. It is created only by the constructor that takes a table control.
        /// </summary>
        private BindingList<PlaceholderDefinitionViewObject> viewObjects;

        /// <summary>
        /// Owner that receives the enabled state of the move and delete buttons through
        /// UpdateExternalButtons. When it is null, no button state is pushed.
        /// </summary>
        private InspectraEditablePlaceholderTableControl editableTableControl;

        #endregion

        /// <summary>
        /// Builds only the designer components. It binds no data source and hooks no grid events;
        /// the overload below does both.
        /// </summary>
        public InspectraPlaceholderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds an empty BindingList to the grid and hooks the grid events this control relies on.
        /// It then fills the type combo with six value-type strings and the boolean combo with true
        /// and false.
        /// </summary>
        public InspectraPlaceholderControl(InspectraEditablePlaceholderTableControl editableTableControl): this()
        {
            this.editableTableControl = editableTableControl;

            
            
            viewObjects = new BindingList<PlaceholderDefinitionViewObject>();
            gridControl.DataSource = viewObjects;
            gridView.CustomDrawRowIndicator += gridView_CustomDrawRowIndicator;
            gridView.InitNewRow += gridView_InitNewRow;
            gridView.MouseDown += gridView_MouseDown;
            gridView.CellValueChanging += gridView_CellValueChanging;
            gridView.CellValueChanged += GridView_CellValueChanged;
            gridView.FocusedRowChanged += viewPlaceholders_FocusedRowChanged;
            gridView.SelectionChanged += viewPlaceholders_SelectionChanged;
            gridView.ShownEditor += viewPlaceholders_ShownEditor; //allows paste via keyboard
            gridView.KeyDown += viewPlaceholders_KeyDown;//allows paste via keyboard
            gridView.PopupMenuShowing += viewPlaceholders_PopupMenuShowing;
            gridView.ShowingEditor += GridView_ShowingEditor;
            gridView.CustomDrawCell += GridView_CustomDrawCell;
            gridView.InvalidValueException += GridView_InvalidValueException;

            // These six strings are the full set that ValidateInternal accepts for the type column
            // when text is pasted or replaced.
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.Double));
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.Double_Range));
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.Float_Range));
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.Long));
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.Float));
            repositoryItemComboBox1.Items.Add(EnumUtilityShared.GetStringByEnum(PlaceholderValueType.String));

            // Closing the type drop-down commits the value at once and repaints the grid. The unit
            // cell and the default-value editor both depend on the type, so they update without
            // the user first leaving the cell.
            repositoryItemComboBox1.Closed += RepositoryItemComboBox1_Closed;
            // These items back the default-value editor for rows whose static type is
            // Double_Range; see gridView_CustomRowCellEdit.
            repositoryItemComboBox2.Items.Add(true);
            repositoryItemComboBox2.Items.Add(false);
        }

        private void GridView_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            
        }

        /// <summary>
        /// For unit cells that DisplayUnitColumnForRow hides, paints only the row background over
        /// the cell and marks the draw as handled. The stored value is therefore never drawn.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colUnit)
            {
                if (!DisplayUnitColumnForRow(e.RowHandle))
                {
                    e.Graphics.FillRectangle(new SolidBrush(e.Appearance.BackColor), e.Bounds);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Reads and sets the visibility of the type column. DisplayUnitColumnForRow checks this
        /// flag as well, so hiding the type column also shows the unit cell on every row.
        /// </summary>
        public bool SupportPlaceholderTypes
        {
            get
            {
                return colType.Visible;
            }
            set
            {
                colType.Visible = value;
            }
        }

        /// <summary>
        /// Runs once per type, before any instance exists, to build the shared indicator format.
        /// </summary>
        static InspectraPlaceholderControl()
        {
            IndicatorFormat = new StringFormat();
            IndicatorFormat.Alignment = StringAlignment.Far;
        }

        /// <summary>
        /// The name snapshot is taken from the new profile before any rows are built. The next
        /// CommitChanges reports renames against these loaded names. A null profile leaves the grid
        /// empty.
        /// </summary>
        public void LoadData(InspectraProfileBase p)
        {
            loadedProfile = p;

            
               
            InitializeCurrentPlaceholderDefinitionsToNames();

            viewObjects.Clear();
            if (loadedProfile != null)
            {
                foreach (PlaceholderDefinition placeholder in loadedProfile.Placeholders)
                {
                    PlaceholderDefinitionViewObject vo = new PlaceholderDefinitionViewObject();
                    vo.PlaceholderDefinition = placeholder;
                    viewObjects.Add(vo);
                }
            }
            
            gridView.RefreshData();
        }

        /// <summary>
        /// Collects the wrapped definitions in grid order. The order matters because
        /// CommitPlaceHoldersInProfile keeps the first definition of each repeated name.
        /// </summary>
        private List<PlaceholderDefinition> GetCurrentPlaceholders()
        {
            List<PlaceholderDefinition> placeholders = new List<PlaceholderDefinition>();
            foreach (PlaceholderDefinitionViewObject vo in viewObjects)
            {
                placeholders.Add(vo.PlaceholderDefinition);
            }
            return placeholders;
        }

        /// <summary>
        /// Ends the edit as soon as a type is picked and repaints the grid, so the blanked unit
        /// cells and editors follow the new type right away.
        /// </summary>
        void RepositoryItemComboBox1_Closed(object sender, ClosedEventArgs e)
        {
            gridView.CloseEditor();
            gridView.Invalidate();
        }

       
        /// <summary>
        /// When the user starts typing in the new-item row, the row's view object is given a fresh
        /// definition. Rows whose object is not a PlaceholderDefinitionViewObject are left
        /// untouched.
        /// </summary>
        private void gridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            PlaceholderDefinitionViewObject vo = gridView.GetRow(e.RowHandle) as PlaceholderDefinitionViewObject;

            if (vo == null)
                return;

            InitNewPlaceholderDefinitionViewObject(vo);
        }

        /// <summary>
        /// Default for a new row: a Long placeholder with an empty name. MoveCurrentPlaceholders
        /// also uses it for the blank row it appends when moving the last row down.
        /// </summary>
        void InitNewPlaceholderDefinitionViewObject(PlaceholderDefinitionViewObject vo)
        {
            vo.PlaceholderDefinition = new PlaceholderDefinition(PlaceholderValueType.Long);
            vo.PlaceholderDefinition.PlaceholderString = String.Empty;
        }
        
        /// <summary>
        /// For drawing an indicator with inspectra's formatting. Ignore this if it proves to be troublesome.
        /// </summary>
        private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Skips the work when the indicator cell lies outside the area being repainted.
            if (!e.Graphics.ClipBounds.IntersectsWith(e.Bounds))
                    return;

            GridView grid = sender as GridView;
            //grid is null when graph is first being drawn
            //added e.RowHandle >= 0 as screenshots indicate it's sometimes -2147483647
            if (e.RowHandle < 0 || grid == null)
                return;

            // Clears the default text and image, then lets the painter draw the plain indicator
            // background, so that only the number drawn below appears on it.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            //this fixes an refresh issue on V9.1.9, dunno what the original problem was.
            e.Painter.DrawObject(e.Info);


            // The new-item row keeps just the background, with no number.
            if (grid.IsNewItemRow(e.RowHandle))
                return;

            
            PlaceholderDefinitionViewObject vo = grid.GetRow(e.RowHandle) as PlaceholderDefinitionViewObject;

            if (vo == null)
            {
                return;
            }

            // Text box inset 2 px from the top and 4 px from the right. The number drawn is the
            // row handle itself, so the first data row shows "0" and handle 3 shows "3".
            RectangleF rect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            int num = e.RowHandle;
            e.Graphics.DrawString(num.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, IndicatorFormat);

            e.Handled = true;
        }

        /// <summary>
        /// A click on a data cell ends any open edit, closing the editor only if its value
        /// validates, and then posts the current row. The pending value is stored before focus
        /// moves to the clicked cell.
        /// </summary>
        void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view.CalcHitInfo(e.X, e.Y).HitTest == GridHitTest.RowCell)
            {
                if (view.ValidateEditor())
                    view.CloseEditor();
                view.UpdateCurrentRow();
            }
        }

        /// <summary>
        /// Chooses the editor for the default-value cell of each row from the static type of its
        /// placeholder. Double_Range gets the true/false combo, Long gets the spin editor, and
        /// every other type gets the text editor. Other columns keep their designer editors.
        /// </summary>
        void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            PlaceholderDefinitionViewObject vo = gridView.GetRow(e.RowHandle) as PlaceholderDefinitionViewObject;

            if (vo == null)
                return;

            if (e.Column == colDefaultValue)
            {
                StaticValueType staticValueType = ValueTypeConverter.GetStaticValueType(vo.PlaceholderType);

                if (staticValueType == StaticValueType.Double_Range)
                {
                    e.RepositoryItem = repositoryItemComboBox2;
                }
                else if (staticValueType == StaticValueType.Long)
                {
                    e.RepositoryItem = repositoryItemSpinEdit1;
                }
                else
                {
                    e.RepositoryItem = repositoryItemTextEdit1;
                }
            }
        }

        /// <summary>
        /// Ensures editor is no longer active.
        /// </summary>
        public void CloseEditor()
        {
            gridView.CloseEditor();
        }

        /// <summary>
        /// Commits first so that subscribers to Changed read a profile that already holds the
        /// grid's current rows and names.
        /// </summary>
        internal void FireChanged()
        {
            CommitChanges();

            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes any open cell editor when the control loses focus, so a half-typed value does not
        /// stay in the editor.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            CloseEditor();
        }

          
        #region events

        /// <summary>
        /// Ignored while pasting or deleting, because those operations refresh the buttons
        /// themselves once they finish.
        /// </summary>
        private void viewPlaceholders_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (pastingOrDeleting)
                return;

            // -> FocusChanged() now comes before e.g. DeleteSelectedRows()
            // -> solution: new Invoke for GUI activities
            BeginInvoke(new InvokeDelegate(UpdateExternalButtons));
        }

        /// <summary>
        /// Selection changes update the buttons at once, except during paste or delete, which
        /// refresh them when they finish.
        /// </summary>
        private void viewPlaceholders_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (pastingOrDeleting)
                return;

            UpdateExternalButtons();
        }

        /// <summary>
        /// Repaints the row on every keystroke, so cells that depend on other cells of the row,
        /// such as the blanked unit cell, follow the value being typed.
        /// </summary>
        private void gridView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            gridView.InvalidateRow(e.RowHandle); 
        }

        /// <summary>
        /// FireChanged commits again. Because the first commit re-records the names, the second one
        /// finds no renames and only rewrites the same list.
        /// </summary>
        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            CommitChanges();
            FireChanged();
        }

        /// <summary>
        /// Only string values typed into the name column are checked; every other value or column
        /// is accepted. When a value is rejected, the return keeps e.Valid false, so the grid keeps
        /// the editor open and shows the error text.
        /// </summary>
        private void gridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            string newValue = e.Value as string;
            if (newValue != null)
            {
                if (gridView.FocusedColumn == colName)
                {
                    string errorText = ValidateInternal(colName, gridView.FocusedRowHandle, newValue);

                    if (!String.IsNullOrEmpty(errorText))
                    {
                        e.Valid = false;
                        e.ErrorText = errorText;
                        return;//prevent resetting of valid
                    }
                }

            }

            e.Valid = true;
        }

        /// <summary>
        /// See <see cref="ReplaceForm.CellValueValidator"/>
        /// </summary>
        private string ValidateInternal(GridColumn col, int rowhandle, string newValueProposal)
        {
            if (col == colName)
            {
                if (!PlaceholderDefinition.IsValidPlaceholderName(newValueProposal, null, false, false, false))
                {
                    return Resources.NameCannotContainSeveralThings;
                }
            }
            else if (col == colType)
            {
                if (!repositoryItemComboBox1.Items.Contains(newValueProposal))
                {
                    StringBuilder stb = new StringBuilder();
                    for (int i = 0; i < repositoryItemComboBox1.Items.Count; i++)
                    {
                        object it = repositoryItemComboBox1.Items[i];
                        stb.Append(it);
                        if (i < repositoryItemComboBox1.Items.Count - 2)
                            stb.Append(", ");
                        else if (i < repositoryItemComboBox1.Items.Count - 1)
                            stb.Append(" " + Resources.OrSmallCapitals + " ");
                    }
                    return string.Format(Resources.ValueTypeCannotContainSeveralThings,stb.ToString());
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Order matters here. Closing the editor lands the pending value. Writing the list first
        /// lets GetCurrentNameChanges skip definitions that were deleted. Re-recording the names
        /// last ensures the next commit reports only newer renames.
        /// </summary>
        public void CommitChanges()
        {
            

            CloseEditor();

            if (loadedProfile == null)
                return;

            CommitPlaceHoldersInProfile();

            loadedProfile.PerformPlaceholderNameChangesInProfile(GetCurrentNameChanges());

            InitializeCurrentPlaceholderDefinitionsToNames();
        }

        /// <summary>
        /// Rebuilds the profile list from the rows, keeping only the first row of each name,
        /// compared in upper case. Rows named "Temp", "TEMP" and "temp" put only the first into the
        /// profile; the others stay in the grid but are not saved.
        /// </summary>
        private void CommitPlaceHoldersInProfile()
        {
            if (loadedProfile == null)
                return;

            loadedProfile.Placeholders.Clear();
            List<PlaceholderDefinition> currentPlaceholders = GetCurrentPlaceholders();
            
            List<PlaceholderDefinition> validNewPlaceholders = new List<PlaceholderDefinition>();
            List<string> validPlaceholderNames = new List<string>();

            //prevent adding placeholders with same name!
            //this happens when adding rows through keyboard in alternating column fashion.
            foreach (PlaceholderDefinition pd in currentPlaceholders)
            {
                if (!validPlaceholderNames.Contains(pd.PlaceholderString.ToUpper()))
                {
                    validNewPlaceholders.Add(pd);
                    validPlaceholderNames.Add(pd.PlaceholderString.ToUpper());
                }
            }
            
            loadedProfile.Placeholders.AddRange(validNewPlaceholders);
        }

        /// <summary>
        /// Used to modify the placeholders in the profile
        /// </summary>
        private Dictionary<string, string> GetCurrentNameChanges()
        {
            Dictionary<string, string> nameChanges = new Dictionary<string, string>();
            if (loadedProfile == null)
                return nameChanges;

            List<PlaceholderDefinition> curPlaceholders = loadedProfile.Placeholders;

            foreach (PlaceholderDefinition pd in currentPlaceholderDefinitionsToNames.Keys)
            {
                if (curPlaceholders.Contains(pd))
                {
                    if (pd.PlaceholderString != currentPlaceholderDefinitionsToNames[pd])
                    {
                        nameChanges.Add(currentPlaceholderDefinitionsToNames[pd], pd.PlaceholderString);
                    }
                }
            }
            return nameChanges;
        }

        /// <summary>
        /// This dictionary contains the name, so we can check if the user changed the name of the placeholder,
        /// and we can check if the placeholder was deleted or still exists
        /// </summary>
        private void InitializeCurrentPlaceholderDefinitionsToNames()
        {
            currentPlaceholderDefinitionsToNames.Clear();
            if (loadedProfile == null)
                return;

            foreach (PlaceholderDefinition pd in loadedProfile.Placeholders)
            {
                currentPlaceholderDefinitionsToNames.Add(pd, pd.PlaceholderString);
            }
        }

        /// <summary>
        /// Helper function for MoveRow() and Remove().
        /// </summary>
        private void GetSelectedAndFocusedRows(out int focusedRowHandle, out int[] selectedRows)
        {
            focusedRowHandle = gridView.FocusedRowHandle;
            selectedRows = gridView.GetSelectedRows();

            //the focused row must be part of the selected rows or invisible rows are selected
            bool foundFocusedRowInSelectedRows = false;
            foreach (int handle in selectedRows)
            {
                if (handle == gridView.FocusedRowHandle)
                {
                    //selected rows contain the focused row
                    foundFocusedRowInSelectedRows = true;
                    break;
                }
            }

            if (!foundFocusedRowInSelectedRows)
            {
                selectedRows = new int[] { focusedRowHandle };
            }

        }
        
        /// <summary>
        /// Checks if the currently selected placeholders can be moved up or down
        /// </summary>
        public bool CanMoveCurrentPlaceholders(bool moveDown)
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

            //first check if anything is selected
            if (selectedRows.Length == 0)
                return false;

            foreach (int handle in selectedRows)
            {
                if (handle < 0)
                    return false;

                PlaceholderDefinitionViewObject vo = gridView.GetRow(handle) as PlaceholderDefinitionViewObject;
                if (vo == null)
                    return false; //new row

                int row = handle;

                //first or last row?
                if (!moveDown && row <= 0)
                    return false; //move up only when we are beyond the first row

                if (moveDown && (row + 1 >= viewObjects.Count) && viewObjects.Count >= GlobalMaxNumberOfPlaceholders)
                    return false; //move down only when we are not at the last row
            }

            return true;
        }

        /// <summary>
        /// Deletion is allowed only when the focused row and every selected row are real data rows;
        /// the new-item row, where GetRow returns null, blocks it.
        /// </summary>
        public bool CanDeleteCurrentPlaceholders()
        {
            int focusedRowHandle;
            int[] selectedRows;
            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);
            
            //first check if anything is selected
            if (selectedRows.Length == 0)
                return false;

            if (focusedRowHandle < 0)
                return false;

            if (gridView.GetRow(focusedRowHandle) == null)
                return false; //new row

            foreach (int handle in selectedRows)
            {
                if (handle < 0)
                    return false;

                if (gridView.GetRow(handle) == null)
                    return false; //new row
            }
            return true;
        }
        
        /// <summary>
        /// Remove selected placeholders
        /// </summary>
        public void DeleteCurrentPlaceholders()
        {
            pastingOrDeleting = true;

            try
            {
                int focusedRowHandle;
                int[] selectedRows;
                GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

                //first check if anything is selected
                if (selectedRows.Length == 0)
                    return;

                if (focusedRowHandle < 0)
                    return;

                //delete rows from back to front so the remaining indices stay valid

                Array.Sort(selectedRows);
                // Descending order, for example {1, 4, 2} becomes {4, 2, 1}. Removing index 4
                // first leaves indices 2 and 1 pointing at the same rows as before.
                Array.Reverse(selectedRows);
                
                foreach (int handle in selectedRows)
                {
                    if (gridView.GetRow(handle) == null)
                        continue; //new row
                    // Converts the handle to the list index and checks its range before removing
                    // the row.
                    int index = gridView.GetDataSourceRowIndex(handle);
                    if (index >= 0 && index < viewObjects.Count)
                    {
                        viewObjects.RemoveAt(index);
                    }
                }

                // After removal, the selection and focus are cleared. The new-item row may
                // reappear now that the count is below the cap. FireChanged then writes the
                // shortened list into the profile.
                gridView.LayoutChanged();
                gridView.ClearSelection();
                gridView.FocusedRowHandle = -1;
                gridView.Focus();

                DecideOnNewRowVisibility();

                FireChanged();
            }
            finally
            {
                pastingOrDeleting = false;
                UpdateExternalButtons();
            }
        }

        /// <summary>
        /// Move selected placeholders in grid.
        /// </summary>
        public void MoveCurrentPlaceholders(bool moveDown)
        {
            if (loadedProfile == null)
                return;

            gridView.CloseEditor();

            int focusedRowHandle;
            int[] selectedRows;

            GetSelectedAndFocusedRows(out focusedRowHandle, out selectedRows);

            //const array in for loop results in counting it down, that's why we reverse it first
            Array.Sort(selectedRows);
            // Reversing the ascending list makes the down move start with the highest row, so a
            // block of rows moves together without overtaking itself.
            if (moveDown)
                Array.Reverse(selectedRows);

            if (focusedRowHandle < 0)
                return;

            PlaceholderDefinitionViewObject vo = gridView.GetRow(focusedRowHandle) as PlaceholderDefinitionViewObject;
            if (vo == null)
                return; //new row!

            int newFocusedRow = focusedRowHandle;

            List<int> newSelectedRows = new List<int>();

            foreach (int handle in selectedRows)
            {
                if (handle < 0)
                    return;
                PlaceholderDefinitionViewObject selvo = gridView.GetRow(handle) as PlaceholderDefinitionViewObject;
                if (selvo == null)
                    return; //new row!

                int selectedRow = handle;

                if (!moveDown && selectedRow > 0) //move up
                {
                    int toIndex = selectedRow - 1;
                    newSelectedRows.Add(toIndex);

                    //swap objects
                    PlaceholderDefinitionViewObject temp = viewObjects[selectedRow];
                    viewObjects[selectedRow] = viewObjects[toIndex];
                    viewObjects[toIndex] = temp;

                    //change focus
                    if (handle == focusedRowHandle)
                        newFocusedRow = toIndex;

                }
                else if (moveDown && selectedRow <= (viewObjects.Count - 1)) //move down
                {
                    int toIndex = selectedRow + 1;

                    newSelectedRows.Add(toIndex);

                    //append gridrow when necessary
                    if (selectedRow == (viewObjects.Count - 1))
                    {
                        // Moving the last row down first appends a blank Long placeholder, then
                        // swaps with it. This leaves a blank row where the moved row used to be.
                        // Past the cap, the row stays where it is and is not reselected.
                        if (viewObjects.Count <= GlobalMaxNumberOfPlaceholders)
                        {
                            PlaceholderDefinitionViewObject newvo = new PlaceholderDefinitionViewObject();
                            InitNewPlaceholderDefinitionViewObject(newvo);
                            viewObjects.Add(newvo);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    //swap objects
                    PlaceholderDefinitionViewObject temp = viewObjects[selectedRow];
                    viewObjects[selectedRow] = viewObjects[toIndex];
                    viewObjects[toIndex] = temp;

                    //change focus
                    if (handle == focusedRowHandle)
                        newFocusedRow = toIndex;
                }
                else //no move > select current row
                {
                    newSelectedRows.Add(selectedRow);
                }
            }

            //change selection
            gridView.ClearSelection();
            foreach (int handle in newSelectedRows)
            {
                // Converts the list indices back to row handles before reselecting the moved rows.
                gridView.SelectRow(gridView.GetRowHandle(handle));
            }
            //change focus
            gridView.FocusedRowHandle = gridView.GetRowHandle(newFocusedRow);

            gridView.Focus();
            // Scrolls so the first moved row is visible. FireChanged below then commits the new
            // order into the profile.
            if (newSelectedRows.Count > 0)
                gridView.MakeRowVisible(newSelectedRows[0], false);

            UpdateExternalButtons();

            FireChanged();

        }

        /// <summary>
        /// Button states are refreshed again after the move, alongside the refresh done inside
        /// MoveCurrentPlaceholders.
        /// </summary>
        public void MoveCurrentPlaceholdersUp()
        {
            MoveCurrentPlaceholders(false);
            UpdateExternalButtons();
        }

        public void MoveCurrentPlaceholdersDown()
        {
            MoveCurrentPlaceholders(true);
            UpdateExternalButtons();
        }

        private void OnMovePlaceholdersUp(object sender, EventArgs args)
        {
            MoveCurrentPlaceholdersUp();
        }

        private void OnMovePlaceholdersDown(object sender, EventArgs args)
        {
            MoveCurrentPlaceholdersDown();
        }

        private void OnDeletePlaceholders(object sender, EventArgs args)
        {
            DeleteCurrentPlaceholders();
        }

        public bool CanCopy()
        {
            return CanCopy(true);
        }

        /// <summary>
        /// With true, copying is possible whenever any row exists. With false, at least one
        /// selected row must hold a placeholder.
        /// </summary>
        public bool CanCopy(bool copyAllTrueSelectedRowsFalse)
        {
            int[] selectedRows = gridView.GetSelectedRows();

            //count number of non-empty rows
            int nbSelectedRows = Array.FindAll<int>(selectedRows,
                x => { return gridView.GetRow(x) is PlaceholderDefinitionViewObject; }).Length;

            if (copyAllTrueSelectedRowsFalse)
                return viewObjects.Count > 0;
            else
                return nbSelectedRows > 0;
        }

        /// <summary>
        /// Writes tab-separated text with one line per data row, with cells in visible-column order
        /// and CRLF line endings; a row with cells a, b and c becomes "a\tb\tc\r\n". Hidden
        /// columns, such as the type column when types are unsupported, are left out. With
        /// bSelectedRows, only selected rows are written. Clipboard errors are ignored, and the
        /// final argument keeps the text after the application exits.
        /// </summary>
        public void Copy(bool bSelectedRows)
        {
            GridView view = this.gridView;
            if (view == null)
                return;

            view.CloseEditor();

            ArrayList columns = new ArrayList();
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn c = view.GetVisibleColumn(i);
                if (c != null)
                    columns.Add(c);
            }
            GridColumn[] visibleColumns = (GridColumn[])columns.ToArray(typeof(GridColumn));
            StringBuilder stb = new StringBuilder();
            for (int i = 0; i < view.DataRowCount; i++) //prevents newrow from being copied.
            {
                if (view.IsNewItemRow(i))
                    continue;

                if (bSelectedRows && !view.IsRowSelected(i))
                    continue;

                for (int j = 0; j < visibleColumns.Length; j++)
                {
                    GridColumn column = visibleColumns[j];
                    object cellValue = view.GetRowCellValue(i, column);
                    if (j != 0)
                        stb.Append("\t" + cellValue.ToString());
                    else
                        stb.Append(cellValue.ToString());
                }
                stb.Append("\r\n");
            }
            
            try
            {
                Clipboard.SetDataObject(new DataObject(stb.ToString()), true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Copies every data row, not just the selection.
        /// </summary>
        public void Copy()
        {
            Copy(false);
        }

        /// <summary>
        /// Pasting is refused when focus is on the new-item row and the list is full, when the
        /// clipboard holds no text, or when no profile is loaded.
        /// </summary>
        public bool CanPaste()
        {
            if (gridView.IsNewItemRow(gridView.FocusedRowHandle) && viewObjects.Count >= GlobalMaxNumberOfPlaceholders)
                return false;

            IDataObject o = Clipboard.GetDataObject();
            if (o == null) return false;
            if (!o.GetDataPresent(DataFormats.Text))
            {
                return false;
            }
            return loadedProfile != null;
        }

        public virtual void Paste()
        {
            Paste(true);
        }

        /// <summary>
        /// Paste state shared with the error handlers. Only the first invalid value asks the user,
        /// and answering Yes sets the abort flag that stops the loops. pasteColumn and pasteRow
        /// name the cell in that message. bPastedViaKeyboard lets ShownEditor cancel the editor
        /// that the Ctrl+V key would otherwise open.
        /// </summary>
        private bool bPasteFirstError;
        private bool bPasteAbort;
        private GridColumn pasteColumn;
        private int pasteRow;
        private bool pastingOrDeleting;
        private bool bPastedViaKeyboard;

        /// <summary>
        /// Each clipboard line fills one row, starting at the focused row and moving down. The k-th
        /// tab-separated value goes to the k-th visible column counted from firstColumn. With the
        /// focus on visible column 1, the line "5\tLong" writes "5" to column 1 and "Long" to
        /// column 2. Painting is suspended throughout and resumed around each message box.
        /// </summary>
        public virtual void Paste(bool startOnSelectedCol)
        {
            GridView view = gridView;
            if (view == null)
                return;

            if (loadedProfile == null)
                return;

            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
                return;
            if (!data.GetDataPresent(DataFormats.Text))
            {
                return;
            }

            StringReader reader = new StringReader(data.GetData(DataFormats.Text) as string);

            // With no focused row, pasting starts at the first row.
            if (view.FocusedRowHandle == GridControl.InvalidRowHandle)
            {
                view.MoveFirst();
            }
            int rowHandle = view.FocusedRowHandle;

            int firstColumn = 0;
            if (view.FocusedColumn != null && startOnSelectedCol)
                firstColumn = view.FocusedColumn.VisibleIndex;

            //Find out the first and last column
            List<GridColumn> cols = new List<GridColumn>();
            // GetVisibleColumn returns null past the last visible column, so cols ends up holding
            // the visible columns from firstColumn onward.
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridColumn c = view.GetVisibleColumn(firstColumn + i);
                if (c != null)
                {
                    cols.Add(c);
                }
            }

            if (cols.Count == 0)
                return;

            pastingOrDeleting = true;

            GridColumn[] visibleCols = cols.ToArray();

            bPasteAbort = false;
            bPasteFirstError = true;

            // While pasting, the grid's own conversion errors go to the same first-error prompt as
            // validation failures.
            view.InvalidValueException += view_InvalidValueException;

            gridView.BeginUpdate();

            bool bAddedNewRow = false;

            String currentLine;
            while ((currentLine = reader.ReadLine()) != null)
            {
                // A line with no text ends the paste, even if more lines follow it.
                if (currentLine.Length <= 0)
                    break;

                //check if we are on the new row: add new row
                if (view.IsNewItemRow(rowHandle))
                {
                    // When the new-item row is reached and the list is below the cap, it becomes a
                    // real row. At the cap, the user is told and the remaining lines are dropped.
                    if (viewObjects.Count < GlobalMaxNumberOfPlaceholders)
                    {
                        view.AddNewRow();
                        bAddedNewRow = true; //to re-enable new row
                    }
                    else
                    {
                        gridView.EndUpdate();

                        MessageBox.Show(this,
                                        String.Format(Resources.MaxNbPlaceholdersReachedMessage,
                                                      GlobalMaxNumberOfPlaceholders),
                                        Resources.MaxNbPlaceholdersReachedCaption);
                        gridView.BeginUpdate();
                        break;
                    }
                }

                string[] values = currentLine.Split(new char[] {'\t'});

                for (int colIndex = 0; colIndex < visibleCols.Length; colIndex++)
                {
                    if (visibleCols[colIndex].ReadOnly)
                        continue;

                    // Offset of this column from the first pasted column. A line with fewer values
                    // than columns leaves the remaining cells unchanged.
                    int visibleIndex = visibleCols[colIndex].VisibleIndex - firstColumn;
                    if (visibleIndex >= values.Length)
                        continue;

                    try
                    {
                        pasteRow = rowHandle;
                        pasteColumn = visibleCols[colIndex];
                        // Values are checked with the same rules as typing and the replace dialog.
                        // Only accepted values are written; rejected ones go to the prompt and are
                        // skipped.
                        string errorText = ValidateInternal(visibleCols[colIndex], rowHandle, values[visibleIndex]);
                        if (String.IsNullOrEmpty(errorText))
                        {
                            view.SetRowCellValue(rowHandle, visibleCols[colIndex], values[visibleIndex]);
                        }
                        else
                        {
                            HandleInvalidValueDuringPasting(values[visibleIndex], errorText);
                        }

                    }
                    catch (Exception)
                    {
                        // On an unexpected exception the paste ends here without a refresh;
                        // painting is resumed and pastingOrDeleting is reset.
                        view.InvalidValueException -= view_InvalidValueException;
                        pastingOrDeleting = false;
                        gridView.EndUpdate();

                        return;
                    }

                    if (bPasteAbort)
                        break;
                }

                if (bPasteAbort)
                    break;

                // Moving past the last data row may land on the new-item row, which the next line
                // then turns into a real row. An invalid handle ends the paste.
                view.MoveNext();
                rowHandle = view.FocusedRowHandle;
                if (rowHandle == GridControl.InvalidRowHandle)
                    break;
            }

            view.InvalidValueException -= view_InvalidValueException;

            pasteColumn = null;

            if (bAddedNewRow)
            {
                view.MovePrev();
                view.MoveNext(); //enable new row again (may have been deactivated due to paste event)
            }

            // The data is refreshed and the new-row visibility and buttons are updated.
            // FireChanged then commits the pasted rows, so repeated names are dropped from the
            // profile.
            gridControl.RefreshDataSource();

            DecideOnNewRowVisibility();

            UpdateExternalButtons();

            FireChanged();

            pastingOrDeleting = false;

            gridView.EndUpdate();
        }

        /// <summary>
        /// NoAction suppresses the grid's own error message, so the user sees the paste prompt
        /// instead.
        /// </summary>
        void view_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
           HandleInvalidValueDuringPasting(e.Value.ToString(), e.ErrorText);

            e.ExceptionMode = ExceptionMode.NoAction;
        }

        /// <summary>
        /// Only the first invalid value of a paste shows a Yes/No dialog naming the column, row,
        /// value and error; a negative row is shown as the localized new-row text. Answering Yes
        /// sets bPasteAbort and the paste stops. Later invalid values are skipped without asking.
        /// </summary>
        private void HandleInvalidValueDuringPasting(object invalidValue, string errorText)
        {
            if (bPasteFirstError)
            {
                bPasteFirstError = false;
                if (pasteColumn != null)
                {
                    string rowstr = pasteRow < 0 ? Resources.NewRow : pasteRow.ToString();
                    gridView.EndUpdate();
                    bPasteAbort = MessageBox.Show(this, String.Format(Resources.SignalGridPasteError, pasteColumn.Caption,
                            rowstr,
                                invalidValue != null ? invalidValue.ToString() : "NULL", errorText),
                                    "", MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Hand) == DialogResult.Yes;
                    gridView.BeginUpdate();
                }
            }
        }

        #region eof grid keyboard events & placeholder type selection events

        /// <summary>
        /// Keys are handled only while no editor is open. Ctrl+C copies the selected rows. Ctrl+V,
        /// when the view is editable, pastes starting at the first visible column, whatever column
        /// has focus.
        /// </summary>
        private void viewPlaceholders_KeyDown(object sender, KeyEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null && view.IsDefaultState)
            {
                if (e.KeyData == (Keys.Control | Keys.C))
                {
                    Copy(true);
                    e.Handled = true;
                }
                else if (e.KeyData == (Keys.V | Keys.Control))
                {
                    if (!view.OptionsBehavior.Editable)
                        return;
                    view.FocusedColumn = view.GetVisibleColumn(0);
                    bPastedViaKeyboard = true;
                    Paste(false);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// After a keyboard paste, cancels the row edit and closes the editor that the keystroke
        /// opened. The flag is reset first, so this happens only once.
        /// </summary>
        private void viewPlaceholders_ShownEditor(object sender, EventArgs e)
        {
            if (bPastedViaKeyboard)
            {
                bPastedViaKeyboard = false;
                gridView.CancelUpdateCurrentRow();
                gridView.CloseEditor();
                return;
            }

        }
        
        /// <summary>
        /// Returns whether the unit cell is shown for the given row; range types have no unit.
        /// </summary>
        private bool DisplayUnitColumnForRow(int rowHandle)
        {
            if (SupportPlaceholderTypes)
            {
                PlaceholderDefinitionViewObject vo = gridView.GetRow(rowHandle) as PlaceholderDefinitionViewObject;
                if (vo != null)
                {
                    if ((vo.PlaceholderType == PlaceholderValueType.Double_Range)
                        || (vo.PlaceholderType == PlaceholderValueType.Float_Range))
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Keeps the user from editing a unit cell that GridView_CustomDrawCell paints as blank.
        /// </summary>
        private void GridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (gridView.FocusedColumn == colUnit)
            {
                if (!DisplayUnitColumnForRow(gridView.FocusedRowHandle))
                    e.Cancel = true;
            }
        }
        #endregion

        #region popup menus

        /// <summary>
        /// The actions are enabled only when the menu opens over a row. Right-clicking empty space
        /// yields a User menu, which is replaced by a fresh GridViewMenu so items can be added.
        /// Move, delete, copy and paste follow their Can checks; Replace is always enabled.
        /// </summary>
        private void viewPlaceholders_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            bool actionsEnabled = e.MenuType == GridMenuType.Row;

            if (e.MenuType == GridMenuType.User)
                e.Menu = new GridViewMenu(gridView);

            var itemUp = new DXMenuItem(cytaRio.QuadaRo.Properties.Resources.MoveUp, OnMovePlaceholdersUp, Resources.up16);
            e.Menu.Items.Add(itemUp);
            itemUp.Enabled = CanMoveCurrentPlaceholders(false) && actionsEnabled;

            var itemDown = new DXMenuItem(cytaRio.QuadaRo.Properties.Resources.MoveDown, OnMovePlaceholdersDown, Resources.down16);
            e.Menu.Items.Add(itemDown);
            itemDown.Enabled = CanMoveCurrentPlaceholders(true) && actionsEnabled;

            var itemRemove = new DXMenuItem(cytaRio.QuadaRo.Properties.Resources.Delete, OnDeletePlaceholders, Resources.remove);
            e.Menu.Items.Add(itemRemove);
            itemRemove.Enabled = CanDeleteCurrentPlaceholders() && actionsEnabled;

            bool beginGroup = itemRemove != null ? true : false;

            Image imgReplace = Resources.replace16;
            Image imgCopy = Resources.copy16;
            Image imgPaste = Resources.paste16;


            var itemReplace = new DXMenuItem(Resources.GridReplace, ReplacePopupHandler, imgReplace);
            itemReplace.BeginGroup = beginGroup;
            e.Menu.Items.Add(itemReplace);

            DXMenuItem itemCopy = new DXMenuItem("&" + Resources.CopyPlaceholders, OnCopyRows, imgCopy);
            e.Menu.Items.Add(itemCopy);
            itemCopy.Enabled = actionsEnabled && CanCopy(false);

            DXMenuItem itemPaste = new DXMenuItem("&" + Resources.Paste, OnPasteRows, imgPaste);
            e.Menu.Items.Add(itemPaste);
            itemPaste.Enabled = actionsEnabled && CanPaste();
        }
        
        private void OnCopyRows(object sender, EventArgs e)
        {
            Copy(true);
        }

        private void OnPasteRows(object sender, EventArgs e)
        {
            Paste(false);
        }

        #endregion

        /// <summary>
        /// Replace dialog that is currently open, if any. It is owned by the parent form and
        /// cleared when it closes.
        /// </summary>
        private ReplaceForm replaceForm;

        /// <summary>
        /// Gives the dialog ValidateInternal, so replacements obey the same name and type rules as
        /// typing. The dialog is centred on the parent form: a form at (100, 50) sized 800x600
        /// places a 400x200 dialog at (300, 250). The control must sit on a form, because
        /// ParentForm is used without a null check.
        /// </summary>
        private
            void ReplacePopupHandler(object sender, EventArgs e)
        {
            replaceForm = new ReplaceForm(gridView, ValidateInternal);
            replaceForm.FormClosing += OnReplaceFormClose;
            Form f = this.ParentForm;
            f.AddOwnedForm(replaceForm);
            Point loc = f.Location;
            Size size = f.Size;
            replaceForm.Location = new System.Drawing.Point(loc.X + (size.Width / 2 - replaceForm.Width / 2),
                                                            loc.Y + size.Height / 2 - replaceForm.Height / 2);
            replaceForm.Show();
        }

        /// <summary>
        /// Uses the sender when it is a ReplaceForm and otherwise the field. It removes the
        /// ownership and the handler, clears the field only when the field is the dialog that is
        /// closing, and gives focus back to the parent form.
        /// </summary>
        private
            void OnReplaceFormClose(object sender, CancelEventArgs e)
        {
            Form f = this.ParentForm;
            ReplaceForm closingForm = sender as ReplaceForm ?? replaceForm;
            f.RemoveOwnedForm(closingForm);
            closingForm.FormClosing -= OnReplaceFormClose;
            if (replaceForm == closingForm)
                replaceForm = null;
            f.Activate();
        }

        private void gridView_Replace(object sender, EventArgs e)
        {
            ReplacePopupHandler(sender, e);
        }

        private void
            OnReplaceFormClosing(object sender, CancelEventArgs e)
        {
            OnReplaceFormClose(sender, e);
        }

        #region external buttons

        /// <summary>
        /// Passes the move-up, move-down and delete states to the owning control, with false as the
        /// fourth argument.
        /// </summary>
        private void UpdateExternalButtons()
        {
            if (editableTableControl != null)
            {
                editableTableControl.UpdateButtons(CanMoveCurrentPlaceholders(false)
                    ,CanMoveCurrentPlaceholders(true)
                    ,CanDeleteCurrentPlaceholders()
                    ,false);
            }

        }

        /// <summary>
        /// The new-item row is hidden once the list reaches the cap and shown again below it. For
        /// example, 10 rows hide it, and deleting one shows it again.
        /// </summary>
        public void DecideOnNewRowVisibility()
        {
            if (viewObjects.Count >= GlobalMaxNumberOfPlaceholders)
                gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
            else
                gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom; 
        }

        /// <summary>
        /// Only when the type column is hidden is the unit column forced visible; otherwise its
        /// visibility is left as it is.
        /// </summary>
        public void UpdateUnitColumnVisibility()
        {
            if (!SupportPlaceholderTypes)
            {
                //so the grid knows we have to cover this scenario
                colUnit.Visible = true;
            }
        }

        #endregion
        #region member variables

        /// <summary>
        /// Raised by FireChanged after the rows have been committed into the profile.
        /// </summary>
        public event EventHandler Changed;

        
        #endregion
    }
}
