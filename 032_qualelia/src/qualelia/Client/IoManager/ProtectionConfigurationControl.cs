/*
 * Lets the user manage protection schemes and assign them to protectable elements. It combines a
 * list box of schemes, a hosted ProtectionListControl that shows and edits the selected scheme,
 * and a grouped grid of elements with a selection checkbox. SetData must be called first: it loads
 * the element-to-scheme map and the scheme list from the parent control, fills the grid, and
 * snapshots each element's scheme so AcceptData can later relock elements whose scheme was removed
 * or changed. The panel's Editing flag switches between browse mode (true: grid, protect and
 * import/export usable) and scheme-edit mode (false: apply and cancel usable). UpdateButtons
 * recomputes every button after each state change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.Protection;
using qualelia.Utility;
using qualelia.View.Utility.TaskDialog;
using qualelia.Client.IoManager.Protection.Dialogs;
using qualelia.Data;
using cytaRio.Shared;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Shared;

namespace qualelia.Client.IoManager
{
    internal class ProtectionConfigurationControl : UserControl, IFilteredConfigurationControl
    {
        /// <summary>
        /// Set by SetData from its sender; it supplies elements, schemes, dongle info and the
        /// profile manager, so most actions need SetData to have run first.
        /// </summary>
        private IoConfigurationConfigurationControl parent;
        private ProtectionListControl protListControl;
        /// <summary>
        /// Current element-to-scheme assignment, taken from the parent and then changed in place by
        /// ProtectClicked and UnprotectClicked; an element without an entry is unprotected.
        /// </summary>
        private Dictionary<IProtectableElement, CProtectionScheme> orgData;
        /// <summary>
        /// Backing list for listBoxSchemes; SelectedScheme indexes into it with the list box's
        /// SelectedIndex, so list and list box must stay in the same order.
        /// </summary>
        private List<CProtectionScheme> schemes;
        /// <summary>
        /// Wraps listElements, so both fields share one storage; code adds to listElements directly
        /// and then calls ResetBindings to tell the grid.
        /// </summary>
        private BindingList<ProtectableElement> elements;
        private List<ProtectableElement> listElements;
        /// <summary>
        /// Snapshot of cloned schemes per element taken at SetData time, compared against orgData
        /// in ResetSchemeCopy.
        /// </summary>
        private Dictionary<IProtectableElement, CProtectionScheme> lockedSchemeElements;
        /// <summary>
        /// Clone of the selected scheme taken when editing starts; CanApplyChanges compares against
        /// it, and it is null in browse mode.
        /// </summary>
        private CProtectionScheme origSchemeCopy;

        private System.ComponentModel.IContainer components;
        private GroupBox gbSchemes;
        private GroupBox gbElements;
        private Button btnProtect;
        private ListBox listBoxSchemes;
        private Button btnDelete;
        private Button btnClone;
        private Button btnNew;
        private ToolTip toolTip;
        protected GridControl gridControlElements;
        protected GridView gridViewElements;
        private GridColumn colSelection;
        private GridColumn colName;
        private GridColumn colSchemeId;
        private GridColumn colSchemeName;
        private GridColumn colGrouping;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit;
        private Button btnChangeScheme;
        private Panel panelScheme;
        private Button btnUnprotect;
        private Button btnCancelChanges;
        private Button btnApplyChanges;
        private Button btnChangePassword;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn colSchemeVersion;
        private Button btnExport;
        private Button btnImport;
        private Button btnAddConnectedDongle;

        public ProtectionConfigurationControl()
        {
            // Designer controls must exist before Localize sets their tooltips and before the grid
            // gets its data source.
            InitializeComponent();
            Localize();
            orgData = new Dictionary<IProtectableElement, CProtectionScheme>();
            schemes = new List<CProtectionScheme>();
            listElements = new List<ProtectableElement>();
            // BindingList built on listElements uses that list as its storage, so clearing one
            // clears the other.
            elements = new BindingList<ProtectableElement>(listElements);
            gridControlElements.DataSource = elements;
            protListControl = new ProtectionListControl(false,false);
            protListControl.Dock = DockStyle.Fill;
            protListControl.EditingChanged += new EventHandler(protListControl_EditingChanged);
            // Starts in browse mode, where the grid and protect buttons are usable and the scheme
            // cannot be edited.
            protListControl.Editing = true;
            origSchemeCopy = null;
            panelScheme.Controls.Add(protListControl);
            // Hooked last, so selection changes made while building the control do not reach the
            // handler before protListControl exists.
            listBoxSchemes.SelectedIndexChanged += new EventHandler(listBoxSchemes_SelectedIndexChanged);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, when disposing from code.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigns localized tooltip texts from the resources to the scheme and protection buttons.
        /// </summary>
        private void Localize()
        {            
            toolTip.SetToolTip(btnNew, IOManagerResources.addScheme);
            toolTip.SetToolTip(btnClone, IOManagerResources.cloneScheme);
            toolTip.SetToolTip(btnDelete, IOManagerResources.deleteScheme);
            toolTip.SetToolTip(btnChangeScheme, IOManagerResources.changeScheme);
            toolTip.SetToolTip(btnApplyChanges, IOManagerResources.applyScheme);
            toolTip.SetToolTip(btnCancelChanges, IOManagerResources.cancelScheme);
            toolTip.SetToolTip(btnChangePassword, IOManagerResources.changePassword);
            toolTip.SetToolTip(btnProtect, IOManagerResources.protectElement);
            toolTip.SetToolTip(btnUnprotect, IOManagerResources.unprotect);
        }

        /// <summary>
        /// Sender must be the parent IoConfigurationConfigurationControl; data is not read. Order
        /// matters: schemes and orgData must be loaded before FillGrid and UpdateButtons, and the
        /// snapshot is taken from the freshly loaded orgData.
        /// </summary>
        public void SetData(Object sender, Object data)
        {
            IoConfigurationConfigurationControl parent = sender as IoConfigurationConfigurationControl;
            this.parent = parent;
            protListControl.Parent = this.parent;
            
            orgData = this.parent.GetProtectedElements();
            // Clearing DataSource before rebinding forces the list box to rebind, since a plain
            // List does not announce changes.
            listBoxSchemes.DataSource = null;
            schemes = parent.GetProtectionSchemes();
            listBoxSchemes.DataSource = schemes;

            // With no schemes the selection stays empty and SelectedScheme returns null, which
            // disables the scheme buttons.
            if (schemes.Count > 0)
                listBoxSchemes.SelectedIndex = 0;
            
            FillGrid();
            // The grid is grouped by element type, so groups are expanded to show every row after
            // filling.
            gridViewElements.ExpandAllGroups();

            UpdateButtons();
            UpdateSchemeCopy();
        }

        /// <summary>
        /// Rebinds the list box to schemes and restores the previous selection by reference; if
        /// that scheme is gone, the first scheme is selected, and with an empty list nothing is.
        /// </summary>
        private void ReloadBindingList()
        {
            CProtectionScheme selScheme = listBoxSchemes.SelectedValue as CProtectionScheme;
            listBoxSchemes.DataSource = null;
            listBoxSchemes.DataSource = schemes;

            int index = schemes.IndexOf(selScheme);
            if (index >= 0 && index < schemes.Count)
                listBoxSchemes.SelectedIndex = index;
            else if (schemes.Count > 0)
                listBoxSchemes.SelectedIndex = 0;
        }

        /// <summary>
        /// Stores a clone of every currently assigned scheme so later edits to the live scheme
        /// objects do not alter the snapshot.
        /// </summary>
        private void UpdateSchemeCopy()
        {
            lockedSchemeElements = new Dictionary<IProtectableElement, CProtectionScheme>();

            foreach (var element in orgData)
            {
                lockedSchemeElements.Add(element.Key, element.Value.Clone());
            }
        }

        /// <summary>
        /// For each element in the snapshot, clears Unlocked when the element no longer has a
        /// scheme in orgData or its scheme's settings differ from the snapshot; elements protected
        /// after SetData are not in the snapshot and stay untouched.
        /// </summary>
        private void ResetSchemeCopy()
        {
            foreach (var element in lockedSchemeElements)
            {
                IProtectableElement key = element.Key;
                CProtectionScheme value = element.Value;

                CProtectionScheme selScheme = null;
                if (orgData.TryGetValue(key, out selScheme))
                {
                    if (!selScheme.EqualsSettings(value, true))
                        key.Unlocked = false;
                }
                else
                    key.Unlocked = false;
            }
        }

        public void AcceptData()
        {
            ResetSchemeCopy();
        }

        /// <summary>
        /// Returns null whenever the list box index is -1 or outside schemes, for example after the
        /// list was emptied.
        /// </summary>
        private CProtectionScheme SelectedScheme
        {
            get
            {
                int index = listBoxSchemes.SelectedIndex;
                if (index >= 0 && index < schemes.Count)
                    return schemes[index];
                return null;
            }
        }

        /// <summary>
        /// Any selection change leaves edit mode and drops the edit snapshot, so unapplied edits
        /// are not carried to another scheme.
        /// </summary>
        private void listBoxSchemes_SelectedIndexChanged(object sender, EventArgs e)
        {
            //update editing
            protListControl.Editing = true;
            //reset origSchemeCopy
            origSchemeCopy = null;
            UpdateButtons();

            //update scheme
            CProtectionScheme scheme = SelectedScheme;
            protListControl.SetData(scheme);
        }

        private void DrawItem(object sender, DrawItemEventArgs e)
        {
            //draw scheme with frame around
            DrawListItem(e);
        }

        /// <summary>
        /// Owner-draw handler: the list box itself does not paint selection; instead a 16-pixel
        /// column on the left gets an arrow and the item gets a highlight frame when selected.
        /// </summary>
        private void DrawListItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= schemes.Count)
                return;
            CProtectionScheme scheme = schemes[e.Index];
            if (scheme == null)
                return;

            string text = scheme.Name;
            bool isCombo = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Rectangle rect = e.Bounds;
            // Outside a combo edit area the text is shifted right by 16 pixels; e.g. bounds X=0,
            // Width=200 give a text rectangle at X=16, Width=184.
            if (!isCombo)
            {
                rect.Width -= 16;
                rect.X += 16;
            }
            using (SolidBrush brush = new SolidBrush(listBoxSchemes.BackColor))
                e.Graphics.FillRectangle(brush, rect);
            // Text always uses the list's normal colors, so the selected item is marked only by
            // the arrow and frame drawn below.
            TextRenderer.DrawText(e.Graphics, text, e.Font, rect, listBoxSchemes.ForeColor, listBoxSchemes.BackColor, TextFormatFlags.VerticalCenter);
            
            if (!isCombo)
            {
                // The arrow column starts at x 0 and is cleared with the window brush for every
                // item, which removes the arrow from items that are no longer selected.
                Rectangle r = new Rectangle(0, e.Bounds.Y, 16, e.Bounds.Height);
                e.Graphics.FillRectangle(SystemBrushes.Window, r);

                if (selected)
                {
                    e.Graphics.DrawImageUnscaled(IOManagerResources.GreenArrow, r.X, r.Y);

                    int x = e.Bounds.X;
                    int y = e.Bounds.Y;
                    int w = e.Bounds.Width;
                    int h = e.Bounds.Height;
                    // Width and height are reduced by one so the frame's right and bottom edges
                    // fall inside the item bounds.
                    e.Graphics.DrawRectangle(SystemPens.Highlight, x, y, w - 1, h - 1);
                }
            }

        }
        
        /// <summary>
        /// Asks for the passwords of all schemes currently on the checked elements before removing
        /// their protection; nothing changes if that dialog is cancelled.
        /// </summary>
        private void UnprotectElementsClicked(object sender, EventArgs e)
        {
            if (CheckPasswordNew())
            {
                UnprotectClicked();
                UpdateViewRows();
            }
        }

        /// <summary>
        /// Two checks are needed: CheckPasswordNew covers the schemes the checked elements already
        /// have, and EnterPasswordForm verifies the password of the scheme being applied via
        /// CheckPassword.
        /// </summary>
        private void ProtectElementsClicked(object sender, EventArgs e)
        {
            if (Program.MainForm == null)
                return;

            CProtectionScheme scheme = SelectedScheme;
            if (scheme == null)
                return;
            if (!CheckPasswordNew())
                return;

            EnterPasswordForm passwordForm = new EnterPasswordForm(new CheckHashedPassword(CheckPassword)) { StartPosition = FormStartPosition.CenterParent };
            passwordForm.ShowDialog(Program.MainForm);
            if (passwordForm.DialogResult == DialogResult.OK)
            {
                // Unprotecting first removes the old orgData entries, then ProtectClicked writes
                // the new scheme for every checked element.
                UnprotectClicked();
                ProtectClicked(scheme);
            }
            UpdateViewRows();
            passwordForm.Dispose();
        }

        /// <summary>
        /// Only checked rows can have changed after protect or unprotect, so only they are redrawn;
        /// GetRowHandle maps a data source index to the grid's row handle, which can differ because
        /// of grouping.
        /// </summary>
        private void UpdateViewRows()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].Selected)
                {
                    int rowHandle = gridViewElements.GetRowHandle(i);
                    if (gridViewElements.IsValidRowHandle(rowHandle))
                        gridViewElements.RefreshRow(rowHandle);
                }
            }
        }

        /// <summary>
        /// Redraws every row, used after a scheme change that may alter the scheme columns of any
        /// element.
        /// </summary>
        private void UpdateAllRows()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                int rowHandle = gridViewElements.GetRowHandle(i);
                if (gridViewElements.IsValidRowHandle(rowHandle))
                    gridViewElements.RefreshRow(rowHandle);
            }
        }

        private void checkEditSelected_EditValueChanged(object sender, EventArgs e)
        {
            // Commits the checkbox value to the row right away so UpdateButtons sees the new
            // Selected state instead of the value still held in the editor.
            gridViewElements.PostEditor();
            UpdateButtons();
        }

        /// <summary>
        /// Assigns the same scheme object to the grid row and to orgData for each checked element;
        /// with no checked element only the buttons are refreshed.
        /// </summary>
        private void ProtectClicked(CProtectionScheme scheme)
        {
            List<ProtectableElement> selectedElements = listElements.FindAll(element => element.Selected);
            foreach (ProtectableElement element in selectedElements)
            {
                element.Scheme = scheme;
                orgData[element.Element] = scheme;
            }
            UpdateButtons();
        }        

        private void UnprotectClicked()
        {            
            //remove from orgData
            List<ProtectableElement> selectedElements = listElements.FindAll(element => element.Selected);
            foreach (ProtectableElement element in selectedElements)
            {
                element.Scheme = null;
                if (orgData.ContainsKey(element.Element))
                    orgData.Remove(element.Element);
            }
            UpdateButtons();
        }

        /// <summary>
        /// Returns true without a dialog when no checked element has a scheme; otherwise the user
        /// must pass AskForPasswordAtSchemeChange for those schemes. Returns false when there is no
        /// main form to parent the dialog.
        /// </summary>
        private bool CheckPasswordNew()
        {
            if (Program.MainForm == null)
                return false;

            //filter different schemes
            List<CProtectionScheme> differentSchemes = GetLockingSchemes();

            if (differentSchemes.Count == 0) return true; //No need to ask user anything

            var askForPasswordForm = new AskForPasswordAtSchemeChange(differentSchemes) { StartPosition = FormStartPosition.CenterParent };
            askForPasswordForm.ShowDialog(Program.MainForm);
            return askForPasswordForm.DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Collects the distinct schemes of the checked elements in order of first appearance; e.g.
        /// checked rows with schemes A, null, A, B give [A, B].
        /// </summary>
        private List<CProtectionScheme> GetLockingSchemes()
        {
            List<ProtectableElement> lockedElements = listElements.FindAll(element => element.Selected);

            List<CProtectionScheme> differentSchemes = new List<CProtectionScheme>();
            foreach (ProtectableElement element in lockedElements)
            {
                CProtectionScheme elementScheme = element.Scheme;
                if (elementScheme != null && !differentSchemes.Contains(elementScheme))
                    differentSchemes.Add(element.Scheme);
            }
            return differentSchemes;
        }

        /// <summary>
        /// Rebuilds the row list: one row per orgData entry with its scheme, then one unprotected
        /// row for each parent element not in orgData. Rows are added to the wrapped list without
        /// notifications, sorted, and then announced at once with ResetBindings.
        /// </summary>
        public void FillGrid()
        {
            elements.Clear();

            foreach (var pair in orgData)
            {
                listElements.Add(new ProtectableElement(pair.Key, pair.Value));
            }
            foreach (IProtectableElement protectableElement in this.parent.GetProtectableElements())
            {
                if (!orgData.ContainsKey(protectableElement))
                {
                    listElements.Add(new ProtectableElement(protectableElement, null));
                }
            }
            listElements.Sort();
            elements.ResetBindings();
        }


        /// <summary>
        /// Reacts only to a plain left click with the default cursor on a column area while a data
        /// row is focused; new-item and group rows are ignored.
        /// </summary>
        protected void MouseUpOnGridView(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if ((object)view == null)
                return;

            if (e.Button != MouseButtons.Left)
                return;
            if (Cursor.Current != Cursors.Default)
                return;

            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            if (info.InColumn)
            {
                GridColumn col = info.Column;
                int rowHandle = view.FocusedRowHandle;
                if (rowHandle == GridControl.InvalidRowHandle)
                    return;
                if (view.IsNewItemRow(rowHandle))
                    return;
                if (view.IsGroupRow(rowHandle))
                    return;

                RowMenu(view, col, rowHandle);
            }
        }

        /// <summary>
        /// Copies the focused row's checkbox value down to every later data row, e.g. focused row 2
        /// checked in a 6-row grid checks rows 3 to 5; other columns are ignored and errors while
        /// setting values are swallowed.
        /// </summary>
        protected void RowMenu(GridView view, GridColumn col, int i)
        {
            ProtectableElement row = view.GetRow(i) as ProtectableElement;
            if (row == null)
                return;

            object val = null;

            if (col == colSelection)
                val = row.Selected;
            else
                return;

            try
            {
                for (int rw = i + 1; rw < view.DataRowCount; ++rw)
                {
                    view.SetRowCellValue(rw, col, val);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The panel raises this when switching between browse and edit mode, which changes which
        /// buttons apply.
        /// </summary>
        private void protListControl_EditingChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void changeSchemeClicked(object sender, EventArgs e)
        {
            ChangeScheme();
        }

        /// <summary>
        /// Enters edit mode and clones the scheme so CanApplyChanges can tell whether the edit
        /// changed anything; does nothing without a selection.
        /// </summary>
        private void ChangeScheme()
        {
            CProtectionScheme selScheme = this.SelectedScheme;
            if (selScheme != null)
            {
                protListControl.Editing = false;
                UpdateButtons();
                origSchemeCopy = selScheme.Clone();
            }
        }

        /// <summary>
        /// Single place deciding button state from the selection, the Editing flag and the checked
        /// rows; call it after any of these change. The grid is disabled while a scheme is being
        /// edited.
        /// </summary>
        private void UpdateButtons()
        {
            btnDelete.Enabled = CanDeleteScheme();
            btnChangeScheme.Enabled = CanChangeScheme();
            btnApplyChanges.Enabled = CanApplyChanges();
            btnCancelChanges.Enabled = CanCancelChanges();
            btnProtect.Enabled = CanProtect();
            btnUnprotect.Enabled = CanUnprotect();
            btnChangePassword.Enabled = CanChangeScheme();
            btnAddConnectedDongle.Enabled = !protListControl.Editing && protListControl.CanAddDongle();
            btnImport.Enabled = CanImport();
            btnExport.Enabled = CanExport();
            gridControlElements.Enabled = protListControl.Editing;
        }

        /// <summary>
        /// A scheme still assigned to any element in orgData cannot be deleted.
        /// </summary>
        private bool CanDeleteScheme()
        {
            CProtectionScheme scheme = SelectedScheme;
            if (scheme == null)
                return false;
            return !orgData.ContainsValue(scheme);
        }

        private bool CanChangeScheme()
        {
            if (SelectedScheme == null)
                return false;
            if (!protListControl.Editing)
                return false;
            return true;
        }

        /// <summary>
        /// Apply is offered only in edit mode, with a snapshot and a selection, and only if the
        /// panel's scheme differs from the snapshot.
        /// </summary>
        private bool CanApplyChanges()
        {
            if (protListControl.Editing)
                return false;
            if (origSchemeCopy == null)
                return false;
            if (SelectedScheme == null)
                return false;

            CProtectionScheme editedScheme = protListControl.GetScheme();
            if (origSchemeCopy.EqualsSettings(editedScheme, false))
                return false;
            return true;
        }

        private bool CanCancelChanges()
        {
            if (SelectedScheme == null)
                return false;
            if (protListControl.Editing)
                return false;
            return true;
        }

        /// <summary>
        /// Unprotect needs browse mode and at least one checked element that currently has a
        /// scheme.
        /// </summary>
        private bool CanUnprotect()
        {
            if (!protListControl.Editing)
                return false;
            return GetLockingSchemes().Count > 0;
        }

        /// <summary>
        /// True when at least one checked element has a scheme object other than the selected one;
        /// with no checked rows, or all already on that scheme, it is false.
        /// </summary>
        private bool CanProtect()
        {
            if (!protListControl.Editing)
                return false;

            CProtectionScheme scheme = SelectedScheme;
            if (scheme == null)
                return false;

            List<ProtectableElement> selectedElements = listElements.FindAll(element => element.Selected);
            bool otherScheme = false;
            foreach (ProtectableElement element in selectedElements)
            {
                if (!ReferenceEquals(element.Scheme, scheme))
                    otherScheme = true;
            }
            return otherScheme;
        }

        private bool CanImport()
        {
            return protListControl.Editing;
        }

        /// <summary>
        /// Export needs browse mode and at least one element whose scheme id string matches the
        /// selected scheme's id string.
        /// </summary>
        private bool CanExport()
        {
            if (!protListControl.Editing)
                return false;

            CProtectionScheme scheme = SelectedScheme;
            if (scheme == null)
                return false;

            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].SchemeId == scheme.Identifier.GetIdString())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Offers the next version number and checks the scheme password in NewVersionForm; only if
        /// that succeeds and the panel validates the scheme does the control leave edit mode and
        /// redraw the list and every grid row.
        /// </summary>
        private void applyChanges_click(object sender, EventArgs e)
        {
            if (Program.MainForm == null)
                return;

            var selectedScheme = SelectedScheme;
            if (selectedScheme != null)
            {
                var newVersion = selectedScheme.Identifier.GetNextVersionNumber();
                
                using (var versionDialog = new NewVersionForm(new CheckHashedPassword(CheckPassword), newVersion) { StartPosition = FormStartPosition.CenterParent })
                {
                    versionDialog.ShowDialog(Program.MainForm);
                    if (versionDialog.DialogResult == DialogResult.OK && protListControl.ValidateScheme())
                    {
                        protListControl.SetData(selectedScheme);
                        //deactivate editing
                        protListControl.Editing = true;
                        origSchemeCopy = null;

                        listBoxSchemes.Invalidate();

                        gridViewElements.Invalidate();

                        UpdateButtons();
                        UpdateAllRows();
                    }
                }
            }
        }

        private void btnCancelChanges_Click(object sender, EventArgs e)
        {
            CancelChanges();
        }

        /// <summary>
        /// Reloads the selected scheme into the panel, discarding what was shown, and returns to
        /// browse mode.
        /// </summary>
        private void CancelChanges()
        {
            protListControl.SetData(SelectedScheme);
            protListControl.Editing = true;
            UpdateButtons();
        }

        /// <summary>
        /// Adds the code of the connected dongle to the scheme shown in the panel; it returns
        /// without change when no scheme is selected or no dongle is connected.
        /// </summary>
        private void AddConnectedDongle_Click(object sender, EventArgs e)
        {
            if (SelectedScheme == null)
                return;
            if (!parent.DongleInfo.IsConnected)
                return;

            string dongleCode = parent.DongleInfo.DongleCode;
            protListControl.AddDongle(dongleCode);            
        }

        /// <summary>
        /// ChangePasswordForm verifies the old password through CheckPassword; on success the new
        /// password is stored, the scheme's version number is raised and the panel is reloaded.
        /// </summary>
        private void ChangePassword(object sender, EventArgs e)
        {
            if ((object)Program.MainForm == null)
                return;

            CProtectionScheme scheme = SelectedScheme;
            if ((object)scheme == null)
                return;

            using (ChangePasswordForm frm = new ChangePasswordForm(CheckPassword))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog(Program.MainForm);
                if (frm.DialogResult == DialogResult.OK)
                {
                    scheme.ProtectionInfo.ChangePassword(frm.NewPassword);
                    scheme.Identifier.IncreaseVersionNumber();
                    protListControl.SetData(scheme);
                }
            }
        }
        
        /// <summary>
        /// Checks against the scheme selected at call time and reports None when no scheme is
        /// selected.
        /// </summary>
        private ProtectionProblem CheckPassword(byte[] pw)
        {
            var scheme = SelectedScheme;
            if ((object)scheme != null)
            {
                if (scheme.ProtectionInfo.CheckPassword(pw))
                    return ProtectionProblem.None;
                
                return ProtectionProblem.BadPassword;
            }
            return ProtectionProblem.None;
        }

        /// <summary>
        /// Leaving the control while a scheme is in edit mode cancels the edit before validation
        /// continues.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            if (!protListControl.Editing)
                CancelChanges();
            base.OnValidating(e);
        }

        private void NewClicked(object sender, EventArgs e)
        {
            if ((object)Program.MainForm == null)
                return;

            CProtectionScheme newScheme = new CProtectionScheme();
            newScheme.Name = GetNewSchemeName();
            NewScheme(newScheme);
        }

        /// <summary>
        /// The scheme is added to the list only if the manager dialog returns OK; it is then
        /// appended and selected, which loads it into the panel through SelectedIndexChanged.
        /// </summary>
        private void NewScheme(CProtectionScheme schemeToEdit)
        {
            if (parent == null)
                return;

            using (ProtectionManagerForm specialProtectionForm = new ProtectionManagerForm(schemeToEdit, parent))
            {
                specialProtectionForm.StartPosition = FormStartPosition.CenterParent;
                specialProtectionForm.ShowDialog(Program.MainForm);
                if (specialProtectionForm.DialogResult == DialogResult.OK)
                {
                    listBoxSchemes.DataSource = null;
                    schemes.Add(schemeToEdit);
                    listBoxSchemes.DataSource = schemes;
                    listBoxSchemes.Invalidate();
                    listBoxSchemes.SelectedIndex = schemes.Count - 1;
                }
            }
        }

        /// <summary>
        /// Clones the selected scheme with Clone(true) and gives it a fresh unique name before
        /// opening it in the manager dialog.
        /// </summary>
        private void CloneClicked(object sender, EventArgs e)
        {
            CProtectionScheme scheme = SelectedScheme;
            if ((object)scheme == null)
                return;

            CProtectionScheme clonedScheme = scheme.Clone(true);
            clonedScheme.Name = GetNewSchemeName();
            NewScheme(clonedScheme);
        }

        /// <summary>
        /// Removes the scheme after confirmation and selects index min(old+1, Count-1); e.g.
        /// deleting index 0 of 3 selects index 1 of the remaining 2, and deleting the only scheme
        /// leaves nothing selected.
        /// </summary>
        private void DeleteClicked(object sender, EventArgs e)
        {
            if (Program.MainForm == null)
                return;

            CProtectionScheme scheme = SelectedScheme;
            if (scheme == null)
                return;

            string question = string.Format(IOManagerResources.schemeShouldBeDeleted, scheme.Name);
            if (MessageBox.Show(Program.MainForm, question,
                IOManagerResources.deleteScheme, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {                
                int selIndex = listBoxSchemes.SelectedIndex;
                listBoxSchemes.DataSource = null;
                schemes.Remove(scheme);
                listBoxSchemes.DataSource = schemes;

                int newSelIndex = Math.Min(selIndex + 1, schemes.Count - 1);
                if (newSelIndex >= 0)
                    listBoxSchemes.SelectedIndex = newSelIndex;
            }
        }

        /// <summary>
        /// Builds a name from the localized base name that does not clash with any existing scheme
        /// name.
        /// </summary>
        private string GetNewSchemeName()
        {
            return StringTools.CreateUniqueName(IOManagerResources.newScheme, GetAllSchemeNames());
        }

        private List<string> GetAllSchemeNames()
        {
            List<string> result = new List<string>();
            foreach (CProtectionScheme scheme in schemes)
            {
                result.Add(scheme.Name);
            }
            return result;
        }
        
        /// <summary>
        /// Shows the import dialog for the chosen file and warns if it ends with a result other
        /// than OK or Cancel; afterwards the grid and scheme list are rebuilt whether or not a file
        /// was chosen.
        /// </summary>
        private void ImportSchemeFromFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.DefaultExt = "*.protectionScheme";
            fileDialog.Filter = Localizer.GetText(@"IOProtectionFileFilter_ProtectionScheme");
            fileDialog.AddExtension = true;
            fileDialog.Title = Localizer.GetText(@"ImportFromProtectionScheme");

            if (fileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    ImportFromFile_Form conflictForm = new ImportFromFile_Form();
                    conflictForm.fill(parent.ProfileManager, parent, fileDialog.FileName, true, false);
                    conflictForm.StartPosition = FormStartPosition.CenterParent;
                    System.Windows.Forms.DialogResult result = conflictForm.ShowDialog(this);

                    if (result != System.Windows.Forms.DialogResult.OK && result != System.Windows.Forms.DialogResult.Cancel)
                        System.Windows.Forms.MessageBox.Show(this, IOManagerResources.importFromFileWarning, IOManagerResources.importFromFileCaption);

                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    return;
                }
            }
            fileDialog.Dispose();

            FillGrid();
            gridViewElements.ExpandAllGroups();
            gridViewElements.Invalidate();

            // Keeps the previously selected scheme selected if it is still in the list.
            ReloadBindingList();
        }

        /// <summary>
        /// Exports the elements on the selected scheme. With more than one such element a command
        /// dialog asks whether to export all (result 0) or to pick some (result 1); any other
        /// result aborts. With zero or one element the file is written without asking.
        /// </summary>
        private void ExportSchemeToFile_Click(object sender, EventArgs e)
        {
            var currentScheme = SelectedScheme;
            if (currentScheme == null) return;

            System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
            saveFile.DefaultExt = "protectionScheme";
            saveFile.Filter = Localizer.GetText(@"IOProtectionFileFilter_ProtectionScheme");
            saveFile.AddExtension = true;
            saveFile.Title = Localizer.GetText(@"ExportToProtectionScheme");
            saveFile.OverwritePrompt = true;
            saveFile.ValidateNames = true;

            if (saveFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                List<IProtectableElement> elementsToExport = new List<IProtectableElement>();

                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i].SchemeId == currentScheme.Identifier.GetIdString())
                        elementsToExport.Add(elements[i].Element);
                }

                if (elementsToExport.Count > 1)
                {
                    // Resource texts are normalized to single newlines before they go into the
                    // task dialog.
                    string heading = IOManagerResources.chooseElementsToExport.Replace("\r\n", "\n");
                    string caption = IOManagerResources.exportSchemeToFile.Replace("\r\n", "\n");
                    string option1 = IOManagerResources.allElementsOfScheme.Replace("\r\n", "\n");
                    string option2 = IOManagerResources.chooseElements.Replace("\r\n", "\n");
                    string schemeName = currentScheme.Name;
                    // The two command options are passed as one string separated by "|".
                    string content = option1.FormatWith(schemeName) + "|" + option2.FormatWith(schemeName);

                    var dlgResult = cTaskDialog.ShowCommandBox(this, heading, caption.FormatWith(schemeName), "", "", "", "", content, true, eSysIcons.Question, eSysIcons.Question);
                    if (dlgResult == 1)
                    {
                        ChooseElementsForExport form = new ChooseElementsForExport(true);
                        form.FillGrid(elementsToExport, orgData);
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog(this);
                        if (form.DialogResult != DialogResult.OK)
                            return;

                        // The chosen subset replaces the full list, so only those elements are
                        // written.
                        elementsToExport.Clear();
                        elementsToExport.AddRange(form.ElementsToSave);

                        form.Dispose();
                    }
                    else if (dlgResult != 0) //was not OK
                        return;
                }

                try
                {
                    CExportToXmlWithProtection.SaveToXml(parent, elementsToExport, saveFile.FileName, true, true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            saveFile.Dispose();
        }

        /// <summary>
        /// Designer setup: the grid groups and sorts rows by ElementType, wires MouseUp for the
        /// fill-down feature, and hooks the selection checkbox editor to
        /// checkEditSelected_EditValueChanged; the scheme list box is owner-drawn through DrawItem.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionConfigurationControl));
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            gbSchemes = new GroupBox();
            btnProtect = new Button();
            btnExport = new Button();
            btnImport = new Button();
            btnUnprotect = new Button();
            panelScheme = new Panel();
            btnDelete = new Button();
            btnClone = new Button();
            btnNew = new Button();
            btnCancelChanges = new Button();
            btnAddConnectedDongle = new Button();
            btnChangePassword = new Button();
            btnApplyChanges = new Button();
            btnChangeScheme = new Button();
            listBoxSchemes = new ListBox();
            gbElements = new GroupBox();
            gridControlElements = new GridControl();
            gridViewElements = new GridView();
            colSelection = new GridColumn();
            repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            colName = new GridColumn();
            colSchemeId = new GridColumn();
            colSchemeName = new GridColumn();
            colGrouping = new GridColumn();
            colSchemeVersion = new GridColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            repositoryItemCheckEdit = new RepositoryItemCheckEdit();
            toolTip = new ToolTip(components);
            gbSchemes.SuspendLayout();
            gbElements.SuspendLayout();
            ((ISupportInitialize)gridControlElements).BeginInit();
            ((ISupportInitialize)gridViewElements).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit).BeginInit();
            SuspendLayout();
            // 
            // gbSchemes
            // 
            gbSchemes.Controls.Add(btnProtect);
            gbSchemes.Controls.Add(btnExport);
            gbSchemes.Controls.Add(btnImport);
            gbSchemes.Controls.Add(btnUnprotect);
            gbSchemes.Controls.Add(panelScheme);
            gbSchemes.Controls.Add(btnDelete);
            gbSchemes.Controls.Add(btnClone);
            gbSchemes.Controls.Add(btnNew);
            gbSchemes.Controls.Add(btnCancelChanges);
            gbSchemes.Controls.Add(btnAddConnectedDongle);
            gbSchemes.Controls.Add(btnChangePassword);
            gbSchemes.Controls.Add(btnApplyChanges);
            gbSchemes.Controls.Add(btnChangeScheme);
            gbSchemes.Controls.Add(listBoxSchemes);
            resources.ApplyResources(gbSchemes, "gbSchemes");
            gbSchemes.Name = "gbSchemes";
            gbSchemes.TabStop = false;
            // 
            // btnProtect
            // 
            resources.ApplyResources(btnProtect, "btnProtect");
            btnProtect.Name = "btnProtect";
            btnProtect.UseVisualStyleBackColor = true;
            btnProtect.Click += new EventHandler(ProtectElementsClicked);
            // 
            // btnExport
            // 
            resources.ApplyResources(btnExport, "btnExport");
            btnExport.Name = "btnExport";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += new EventHandler(ExportSchemeToFile_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(btnImport, "btnImport");
            btnImport.Name = "btnImport";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += new EventHandler(ImportSchemeFromFile_Click);
            // 
            // btnUnprotect
            // 
            resources.ApplyResources(btnUnprotect, "btnUnprotect");
            btnUnprotect.Name = "btnUnprotect";
            btnUnprotect.UseVisualStyleBackColor = true;
            btnUnprotect.Click += new EventHandler(UnprotectElementsClicked);
            // 
            // panelScheme
            // 
            resources.ApplyResources(panelScheme, "panelScheme");
            panelScheme.Name = "panelScheme";
            panelScheme.TabStop = true;
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Name = "btnDelete";
            btnDelete.Click += new EventHandler(DeleteClicked);
            // 
            // btnClone
            // 
            btnClone.Image = IOManagerResources.CloneIcon;
            resources.ApplyResources(btnClone, "btnClone");
            btnClone.Name = "btnClone";
            btnClone.Click += new EventHandler(CloneClicked);
            // 
            // btnNew
            // 
            btnNew.Image = IOManagerResources.NewIcon;
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Name = "btnNew";
            btnNew.Click += new EventHandler(NewClicked);
            // 
            // btnCancelChanges
            // 
            resources.ApplyResources(btnCancelChanges, "btnCancelChanges");
            btnCancelChanges.Name = "btnCancelChanges";
            btnCancelChanges.UseVisualStyleBackColor = true;
            btnCancelChanges.Click += new EventHandler(btnCancelChanges_Click);
            // 
            // btnAddConnectedDongle
            // 
            resources.ApplyResources(btnAddConnectedDongle, "btnAddConnectedDongle");
            btnAddConnectedDongle.Name = "btnAddConnectedDongle";
            btnAddConnectedDongle.UseVisualStyleBackColor = true;
            btnAddConnectedDongle.Click += new EventHandler(AddConnectedDongle_Click);
            // 
            // btnChangePassword
            // 
            resources.ApplyResources(btnChangePassword, "btnChangePassword");
            btnChangePassword.Name = "btnChangePassword";
            btnChangePassword.UseVisualStyleBackColor = true;
            btnChangePassword.Click += new EventHandler(ChangePassword);
            // 
            // btnApplyChanges
            // 
            resources.ApplyResources(btnApplyChanges, "btnApplyChanges");
            btnApplyChanges.Name = "btnApplyChanges";
            btnApplyChanges.UseVisualStyleBackColor = true;
            btnApplyChanges.Click += new EventHandler(applyChanges_click);
            // 
            // btnChangeScheme
            // 
            resources.ApplyResources(btnChangeScheme, "btnChangeScheme");
            btnChangeScheme.Name = "btnChangeScheme";
            btnChangeScheme.UseVisualStyleBackColor = true;
            btnChangeScheme.Click += new EventHandler(changeSchemeClicked);
            // 
            // listBoxSchemes
            // 
            resources.ApplyResources(listBoxSchemes, "listBoxSchemes");
            listBoxSchemes.DrawMode = DrawMode.OwnerDrawFixed;
            listBoxSchemes.FormattingEnabled = true;
            listBoxSchemes.Name = "listBoxSchemes";
            listBoxSchemes.DrawItem += new DrawItemEventHandler(DrawItem);
            // 
            // gbElements
            // 
            gbElements.Controls.Add(gridControlElements);
            resources.ApplyResources(gbElements, "gbElements");
            gbElements.Name = "gbElements";
            gbElements.TabStop = false;
            // 
            // gridControlElements
            // 
            resources.ApplyResources(gridControlElements, "gridControlElements");
            gridLevelNode1.RelationName = "Level1";
            gridControlElements.LevelTree.Nodes.AddRange(new GridLevelNode[] { gridLevelNode1 });
            gridControlElements.MainView = gridViewElements;
            gridControlElements.Name = "gridControlElements";
            gridControlElements.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1, repositoryItemCheckEdit, repositoryItemCheckEdit1 });
            gridControlElements.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewElements });
            // 
            // gridViewElements
            // 
            gridViewElements.Appearance.Row.BackColor = (Color)resources.GetObject("gridViewElements.Appearance.Row.BackColor");
            gridViewElements.Appearance.Row.Options.UseBackColor = true;
            gridViewElements.Appearance.Row.Options.UseTextOptions = true;
            gridViewElements.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gridViewElements.Columns.AddRange(new GridColumn[] { colSelection, colName, colSchemeId, colSchemeName, colGrouping, colSchemeVersion });
            gridViewElements.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            gridViewElements.GridControl = gridControlElements;
            gridViewElements.GroupCount = 1;
            gridViewElements.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            gridViewElements.IndicatorWidth = 35;
            gridViewElements.Name = "gridViewElements";
            gridViewElements.OptionsBehavior.AutoPopulateColumns = false;
            gridViewElements.OptionsBehavior.AutoSelectAllInEditor = false;
            gridViewElements.OptionsBehavior.AutoUpdateTotalSummary = false;
            gridViewElements.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            gridViewElements.OptionsCustomization.AllowColumnMoving = false;
            gridViewElements.OptionsCustomization.AllowFilter = false;
            gridViewElements.OptionsCustomization.AllowGroup = false;
            gridViewElements.OptionsCustomization.AllowSort = false;
            gridViewElements.OptionsDetail.AllowZoomDetail = false;
            gridViewElements.OptionsDetail.EnableMasterViewMode = false;
            gridViewElements.OptionsMenu.EnableColumnMenu = false;
            gridViewElements.OptionsMenu.EnableFooterMenu = false;
            gridViewElements.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewElements.OptionsNavigation.EnterMoveNextColumn = true;
            gridViewElements.OptionsPrint.AutoWidth = false;
            gridViewElements.OptionsPrint.ExpandAllGroups = false;
            gridViewElements.OptionsPrint.PrintFooter = false;
            gridViewElements.OptionsPrint.PrintGroupFooter = false;
            gridViewElements.OptionsPrint.PrintHeader = false;
            gridViewElements.OptionsPrint.PrintHorzLines = false;
            gridViewElements.OptionsPrint.PrintVertLines = false;
            gridViewElements.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewElements.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridViewElements.OptionsSelection.EnableAppearanceHideSelection = false;
            gridViewElements.OptionsSelection.MultiSelect = true;
            gridViewElements.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            gridViewElements.OptionsView.ShowDetailButtons = false;
            gridViewElements.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridViewElements.OptionsView.ShowGroupPanel = false;
            gridViewElements.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
            gridViewElements.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(colGrouping, DevExpress.Data.ColumnSortOrder.Ascending) });
            gridViewElements.MouseUp += new MouseEventHandler(MouseUpOnGridView);
            // 
            // colSelection
            // 
            colSelection.ColumnEdit = repositoryItemCheckEdit1;
            colSelection.FieldName = "Selected";
            colSelection.Name = "colSelection";
            resources.ApplyResources(colSelection, "colSelection");
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            repositoryItemCheckEdit1.EditValueChanged += new EventHandler(checkEditSelected_EditValueChanged);
            // 
            // colName
            // 
            colName.AppearanceCell.Options.UseTextOptions = true;
            colName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(colName, "colName");
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.OptionsColumn.AllowEdit = false;
            // 
            // colSchemeId
            // 
            colSchemeId.AppearanceCell.Options.UseTextOptions = true;
            colSchemeId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            colSchemeId.AppearanceHeader.Options.UseTextOptions = true;
            colSchemeId.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(colSchemeId, "colSchemeId");
            colSchemeId.FieldName = "SchemeId";
            colSchemeId.Name = "colSchemeId";
            colSchemeId.OptionsColumn.AllowEdit = false;
            // 
            // colSchemeName
            // 
            colSchemeName.AppearanceCell.Options.UseTextOptions = true;
            colSchemeName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            colSchemeName.AppearanceHeader.Options.UseTextOptions = true;
            colSchemeName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(colSchemeName, "colSchemeName");
            colSchemeName.FieldName = "SchemeName";
            colSchemeName.Name = "colSchemeName";
            colSchemeName.OptionsColumn.AllowEdit = false;
            // 
            // colGrouping
            // 
            resources.ApplyResources(colGrouping, "colGrouping");
            colGrouping.FieldName = "ElementType";
            colGrouping.Name = "colGrouping";
            colGrouping.OptionsColumn.AllowEdit = false;
            // 
            // colSchemeVersion
            // 
            resources.ApplyResources(colSchemeVersion, "colSchemeVersion");
            colSchemeVersion.FieldName = "SchemeVersion";
            colSchemeVersion.Name = "colSchemeVersion";
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
            repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemCheckEdit
            // 
            resources.ApplyResources(repositoryItemCheckEdit, "repositoryItemCheckEdit");
            repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // ProtectionConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gbElements);
            Controls.Add(gbSchemes);
            Name = "ProtectionConfigurationControl";
            gbSchemes.ResumeLayout(false);
            gbElements.ResumeLayout(false);
            ((ISupportInitialize)gridControlElements).EndInit();
            ((ISupportInitialize)gridViewElements).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit).EndInit();
            ResumeLayout(false);
        }
    }
}
