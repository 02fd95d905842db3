/*
 * Edits the command rules stored in a shared EventTableSettings through a DevExpress grid bound
 * directly to its CommandRules list, so every change applies to the settings object at once. The
 * add and edit actions open FormRule dialogs. Remove, up and down change the list in place,
 * refresh the grid and move the focus. Two view trees from the host's IViewCommander sit in popup
 * editors: one checks several target views, the other picks a single focus view, and their events
 * write into the focused rule. LoadProperties must run to bind the grid, and SaveProperties copies
 * the checkbox states back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.View.Utility;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// Property page for an event table's command rules; while cbCommandAll is checked, the grid
    /// and every list button are disabled.
    /// </summary>
    internal class ControlCommands : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// May be null; then hdReader and both trees stay null and the popup editors get no popup
        /// control.
        /// </summary>
        IViewHost3 host;
        IHdReader hdReader;
        /// <summary>
        /// treeViews edits a rule's ViewIds with checkboxes; treeFocus edits its single
        /// FocusViewId.
        /// </summary>
        IViewTree treeViews, treeFocus;
        /// <summary>
        /// When true, only cbCommandAll stays visible, its CheckedChanged handler does nothing, and
        /// SaveProperties also writes the settings to the registry.
        /// </summary>
        bool showDefaults;
        /// <summary>
        /// Passed as GUIDPathFilter to both trees, which also show only Command-type views.
        /// </summary>
        string parentGUIDPrefix;
        EventTableSettings settings;

        private IContainer components = null;
        private GroupBox gbCommands;
        private Button btnRemove;
        private Button btnAdd;
        private Button btnDown;
        private Button btnUp;
        private CheckBox cbCommandAll;
        private ToolTip toolTip;
        private GridControl gridControl;
        private GridView gridView;
        private GridColumn colRule;
        private RepositoryItemButtonEdit btnRule;
        private GridColumn colTrigger;
        private RepositoryItemCheckEdit checkTrigger;
        private GridColumn colViews;
        private GridColumn colFocus;
        private RepositoryItemPopupContainerEdit popupViews;
        private RepositoryItemPopupContainerEdit popupFocus;
        private RepositoryItemButtonEdit btnTrendOptions;
        private CheckBox cbCommandOnSelect;

        public ControlCommands(EventTableSettings settings, IViewHost3 host, bool showDefaults, string parentGUIDPrefix)
        {
            // Must run first, because the column widths and popup repository items used below are
            // created here.
            InitializeComponent();

            this.host = host;
            this.settings = settings;
            this.showDefaults = showDefaults;
            this.parentGUIDPrefix = parentGUIDPrefix;
                       
            if (host != null)
            {
                // May be null when the host lacks the service; it is only handed on to FormRule.
                this.hdReader = host.GetService(typeof(IHdReader)) as IHdReader;

                IViewCommander vc = host.GetService(typeof(IViewCommander)) as IViewCommander;
                if (vc != null)
                {
                    treeViews = vc.CreateViewTree();
                    treeViews.MultiSelect = true;
                    treeViews.ShowCheckboxes = true;
                    treeViews.UseCommandTypeFilter = true;
                    treeViews.Control.Dock = DockStyle.Fill;
                    treeViews.GUIDPathFilter = parentGUIDPrefix;
                    treeViews.CommandTypeFilter = ViewCommandType.Command;
                    treeViews.CheckedChanged += treeViews_CheckedChanged;
                    // The starting width is capped at 250 pixels; BeforePopup later resizes it to
                    // the column's visible width.
                    PopupContainerControl ppc = new PopupContainerControl() { Width = Math.Min(250, colViews.Width), Height = 300 };
                    ppc.Controls.Add(treeViews.Control);
                    popupViews.PopupControl = ppc;
                    popupViews.BeforePopup += new EventHandler(popupViews_BeforePopup);
                    popupViews.Popup += new EventHandler(popupViews_Popup);
                    // The PopupContainerControl is not in components, so it is disposed through
                    // the repository item's Disposed event.
                    popupViews.Disposed += new EventHandler(popupEdit_Disposed);

                    treeFocus = vc.CreateViewTree();
                    // ShowNone lets the user choose no focus view for a rule.
                    treeFocus.ShowNone = true;
                    treeFocus.MultiSelect = false;
                    treeFocus.ShowCheckboxes = false;
                    treeFocus.UseCommandTypeFilter = true;
                    treeFocus.Control.Dock = DockStyle.Fill;
                    treeFocus.GUIDPathFilter = parentGUIDPrefix;
                    treeFocus.CommandTypeFilter = ViewCommandType.Command;
                    treeFocus.SelectionChanged += new EventHandler(treeFocus_SelectionChanged);
                    ppc = new PopupContainerControl() { Width = Math.Min(250, colFocus.Width), Height = 300 };
                    ppc.Controls.Add(treeFocus.Control);
                    popupFocus.PopupControl = ppc;
                    popupFocus.BeforePopup += new EventHandler(popupFocus_BeforePopup);
                    popupFocus.Popup += new EventHandler(popupFocus_Popup);
                    popupFocus.Disposed += new EventHandler(popupEdit_Disposed);

                    // Called only when a commander exists; the up/down state below is set either
                    // way.
                    UpdateControls();
                }
            }

            btnUp.Enabled = !cbCommandAll.Checked && gridView.FocusedRowHandle > 0;
            btnDown.Enabled = !cbCommandAll.Checked && gridView.FocusedRowHandle >= 0 && gridView.FocusedRowHandle < gridView.RowCount - 1;

            // Defaults mode hides every group box control except cbCommandAll.
            if (showDefaults)
                foreach (Control c in gbCommands.Controls)
                    c.Visible = c == cbCommandAll;
        }       

        /// <summary>
        /// Every list action is disabled while cbCommandAll is checked. Example: with 3 rows and
        /// focus on row 2, up is enabled (2 &gt; 0) and down is disabled (2 &lt; 2 fails).
        /// </summary>
        private void UpdateControls()
        {
            int index = gridView.FocusedRowHandle;
            btnAdd.Enabled = !cbCommandAll.Checked;
            btnRule.Enabled = !cbCommandAll.Checked && index >= 0;
            btnRemove.Enabled = !cbCommandAll.Checked && index >= 0;
            btnUp.Enabled = !cbCommandAll.Checked && index > 0;
            btnDown.Enabled = !cbCommandAll.Checked && index >= 0 && index < gridView.RowCount - 1;
        }

        private void checkCommandAll_CheckedChanged(object sender, EventArgs e)
        {
            // In defaults mode the grid is hidden, so its look is left unchanged.
            if (showDefaults)
                return;

            if (cbCommandAll.Checked)
            {
                // Checked: the grid is greyed with Control colours and disabled; UpdateControls
                // then disables all buttons.
                gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
                gridView.Appearance.Empty.BackColor = SystemColors.Control;
                gridView.Appearance.Row.BackColor = SystemColors.Control;
                gridControl.Enabled = false;
                UpdateControls();
            }
            else
            {
                // Unchecking refreshes the buttons, then focuses the first row if there is one
                // before restoring Window colours and enabling the grid.
                UpdateControls();
                if (gridView.RowCount > 0)
                    gridView.FocusedRowHandle = 0;

                gridView.OptionsSelection.EnableAppearanceFocusedRow = true;
                gridView.Appearance.Empty.BackColor = SystemColors.Window;
                gridView.Appearance.Row.BackColor = SystemColors.Window;
                gridControl.Enabled = true;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the list untouched. On OK, the new rule starts with no
            // views and an empty focus id and is appended at the end, then focused.
            using (FormRule frmRule = new FormRule(String.Empty, new List<RuleExpression>(), false, hdReader))
            {
                if (frmRule.ShowDialog(this) != DialogResult.OK)
                    return;

                settings.CommandRules.Add(new CommandRule(frmRule.GetName(), frmRule.GetExpressions(), frmRule.OrOperator(), false, new string[] { }, String.Empty));
                gridView.RefreshData();
                gridView.FocusedRowHandle = gridView.RowCount - 1;
            }
        }

        /// <summary>
        /// Maps the focused row handle to the list index, and on OK replaces only the rule's name,
        /// expressions and Or flag, keeping its views, focus view and trigger.
        /// </summary>
        void btnEdit_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                CommandRule cr = settings.CommandRules[gridView.GetDataSourceRowIndex(index)];
                using (FormRule frmRule = new FormRule(cr.Name, cr.Expressions, cr.Or, hdReader))
                {
                    if (frmRule.ShowDialog(this) != DialogResult.OK)
                        return;

                    cr.Name = frmRule.GetName();
                    cr.Expressions = frmRule.GetExpressions();
                    cr.Or = frmRule.OrOperator();
                    gridView.RefreshRow(index);
                }
            }
        }

        void btnEdit_DoubleClick(object sender, System.EventArgs e)
        {
            // The cursor position is converted to grid coordinates, so only a double click on a
            // data row's rule cell opens the editor.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView.CalcHitInfo(gridControl.PointToClient(System.Windows.Forms.Cursor.Position));
            if (hitInfo.RowHandle >= 0 && hitInfo.Column == colRule)
                btnEdit_ButtonPressed(gridView, null);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Sorting, grouping and filtering are disabled in the designer, so the row handle is
            // used directly as the list index.
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                settings.CommandRules.RemoveAt(index);
                gridView.RefreshData();
                // Focus stays at the same position or moves to the new last row. Example: removing
                // index 2 of 3 rows leaves 2, so focus goes to Math.Min(2, 1) = 1.
                if (gridView.RowCount > 0)
                    gridView.FocusedRowHandle = Math.Min(index, gridView.RowCount - 1);
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // Swaps the focused rule with the one above and follows it. Example: focus 2 swaps
            // items 1 and 2 and then focuses 1; index 0 does nothing.
            List<CommandRule> commandRules = settings.CommandRules;
            int index = gridView.FocusedRowHandle;
            if (index > 0 && index < commandRules.Count)
            {
                CommandRule temp = commandRules[index - 1];
                commandRules[index - 1] = commandRules[index];
                commandRules[index] = temp;
                gridView.RefreshData();
                gridView.FocusedRowHandle = index - 1;
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // Swaps the focused rule with the one below; the last row is rejected by index < Count
            // - 1.
            List<CommandRule> commandRules = settings.CommandRules;
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < commandRules.Count - 1)
            {
                CommandRule temp = commandRules[index + 1];
                commandRules[index + 1] = commandRules[index];
                commandRules[index] = temp;
                gridView.RefreshData();
                gridView.FocusedRowHandle = index + 1;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of view names for a rule's ViewIds, or for its single
        /// FocusViewId when focus is true, skipping empty names. Example: names "A", "" and "B"
        /// give "A, " + "B, ", and the trailing two characters are cut to leave "A, B". An
        /// out-of-range index gives an empty string.
        /// </summary>
        private string GetViewNames(int srcIndex, bool focus)
        {
            StringBuilder sb = new StringBuilder();
            if (srcIndex >= 0 && srcIndex < settings.CommandRules.Count)
            {
                CommandRule cr = settings.CommandRules[srcIndex];
                IViewCommander vc = host.GetService(typeof(IViewCommander)) as IViewCommander;
                if (vc == null)
                    return sb.ToString();
                List<string> ids;
                if (focus)
                {
                    ids = new List<string>();
                    ids.Add(cr.FocusViewId);
                }
                else
                    ids = cr.ViewIds;

                foreach (string name in vc.GetNames(ids))
                    if (!String.IsNullOrEmpty(name))
                    {
                        sb.Append(name);
                        sb.Append(", ");
                    }
            }
            if (sb.Length > 0)
                sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

        private void popupViews_BeforePopup(object sender, EventArgs e)
        {
            // The popup is resized to the column's current visible width each time it opens.
            popupViews.PopupControl.Width = colViews.VisibleWidth;
        }

        private void popupViews_Popup(object sender, EventArgs e)
        {
            // The tree's checks are loaded from the focused rule's ViewIds, and the open editor's
            // text is refreshed to match.
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                int srcIndex = gridView.GetDataSourceRowIndex(index);
                CommandRule cr = settings.CommandRules[srcIndex];
                treeViews.CheckedViewIds = cr.ViewIds;
                (gridView.ActiveEditor as Control).Text = GetViewNames(srcIndex, false);
            }
        }

        private void treeViews_CheckedChanged(object sender, EventArgs e)
        {
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                int srcIndex = gridView.GetDataSourceRowIndex(index);
                CommandRule cr = settings.CommandRules[srcIndex];
                // The rule's ViewIds list is cleared and refilled in place from the tree's checked
                // ids, then the rule is stored back at its index.
                cr.ViewIds.Clear();
                cr.ViewIds.AddRange(treeViews.CheckedViewIds);
                (gridView.ActiveEditor as Control).Text = GetViewNames(srcIndex, false);
                settings.CommandRules[srcIndex] = cr;
            }
        }

        private void popupFocus_BeforePopup(object sender, EventArgs e)
        {
            popupFocus.PopupControl.Width = colFocus.VisibleWidth;
        }

        private void popupFocus_Popup(object sender, EventArgs e)
        {
            // Tag is a re-entry guard: setting SelectedViewId raises SelectionChanged, which sees
            // the Tag and skips writing back and closing the popup while it is being filled.
            popupFocus.Tag = 1;
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                int srcIndex = gridView.GetDataSourceRowIndex(index);
                CommandRule cr = settings.CommandRules[srcIndex];
                treeFocus.SelectedViewId = cr.FocusViewId;
                (gridView.ActiveEditor as Control).Text = GetViewNames(srcIndex, true);
            }
            popupFocus.Tag = null;
        }

        private void treeFocus_SelectionChanged(object sender, EventArgs e)
        {
            // Skips selection changes raised while popupFocus_Popup loads the current value.
            if (popupFocus.Tag != null)
                return;

            // A real user pick stores the new focus id, updates the editor text and closes the
            // popup, so one click finishes the edit.
            int index = gridView.FocusedRowHandle;
            if (index >= 0 && index < gridView.RowCount)
            {
                int srcIndex = gridView.GetDataSourceRowIndex(index);
                settings.CommandRules[srcIndex].FocusViewId = treeFocus.SelectedViewId;
                (gridView.ActiveEditor as Control).Text = GetViewNames(srcIndex, true);
            }

            (gridView.ActiveEditor as PopupContainerEdit).ClosePopup();
        }

        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// colViews and colFocus have no FieldName, so their text is built per row from the stored
        /// ids, using the list index rather than the row handle.
        /// </summary>
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == colViews)
            {
                e.DisplayText = GetViewNames(e.ListSourceRowIndex, false);

            }
            else if (e.Column == colFocus)
            {
                e.DisplayText = GetViewNames(e.ListSourceRowIndex, true);
            }
        }

        private void gridView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            // Handled is always set. When cbCommandAll is unchecked, the empty grid shows the
            // resource description in GrayText, inset 4 pixels on each side.
            e.Handled = true;
            if (cbCommandAll.Checked)
                return;
            using (Brush brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.GrayText))
            {
                e.Graphics.DrawString(Properties.Resources.EventCommandDescription, e.Appearance.Font, brush, Rectangle.Inflate(e.Bounds, -4, -4));
            }
        }

        private void popupEdit_Disposed(object sender, EventArgs e)
        {
            RepositoryItemPopupContainerEdit rpc = sender as RepositoryItemPopupContainerEdit;
            if (rpc?.PopupControl != null)
                rpc.PopupControl.Dispose();
        }

        #region IViewPropertyControl Members

        /// <summary>
        /// Binds the grid to the live CommandRules list, so every later grid or button change edits
        /// the settings directly. Setting cbCommandAll also runs its CheckedChanged handler.
        /// </summary>
        public void LoadProperties()
        {
            cbCommandAll.Checked = settings.CommandAll;
            cbCommandOnSelect.Checked = settings.CommandOnSelect;
            gridControl.DataSource = settings.CommandRules;
        }

        /// <summary>
        /// Rules whose FocusViewId starts with "_" have it reset to an empty string before saving.
        /// Only defaults mode writes the settings to the registry.
        /// </summary>
        public void SaveProperties()
        {           
            settings.CommandAll = cbCommandAll.Checked;
            settings.CommandOnSelect = cbCommandOnSelect.Checked;

            for (int i = 0; i < settings.CommandRules.Count; i++)
                if (settings.CommandRules[i].FocusViewId.StartsWith("_"))
                    settings.CommandRules[i].FocusViewId = String.Empty;

            if (showDefaults)
                settings.SaveToRegistry();
        }

        /// <summary>
        /// Does nothing, so rule edits already made on the shared list remain after a cancel.
        /// </summary>
        public void CancelProperties() { }
        public void CloseProperties() { }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// colRule binds to DisplayName and colTrigger to AutoTrigger, while colViews and colFocus
        /// are unbound and filled by CustomColumnDisplayText. Sorting, grouping and filtering are
        /// disabled, which keeps row handles equal to list indices as remove and move expect.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlCommands));
            this.gbCommands = new GroupBox();
            this.cbCommandOnSelect = new CheckBox();
            this.btnDown = new Button();
            this.btnAdd = new Button();
            this.btnUp = new Button();
            this.gridControl = new GridControl();
            this.gridView = new GridView();
            this.colRule = new GridColumn();
            this.btnRule = new RepositoryItemButtonEdit();
            this.colViews = new GridColumn();
            this.popupViews = new RepositoryItemPopupContainerEdit();
            this.colTrigger = new GridColumn();
            this.checkTrigger = new RepositoryItemCheckEdit();
            this.colFocus = new GridColumn();
            this.popupFocus = new RepositoryItemPopupContainerEdit();
            this.btnTrendOptions = new RepositoryItemButtonEdit();
            this.cbCommandAll = new CheckBox();
            this.btnRemove = new Button();
            this.toolTip = new ToolTip();
            this.gbCommands.SuspendLayout();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            ((ISupportInitialize)(this.btnRule)).BeginInit();
            ((ISupportInitialize)(this.popupViews)).BeginInit();
            ((ISupportInitialize)(this.checkTrigger)).BeginInit();
            ((ISupportInitialize)(this.popupFocus)).BeginInit();
            ((ISupportInitialize)(this.btnTrendOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCommands
            // 
            resources.ApplyResources(this.gbCommands, "gbCommands");
            this.gbCommands.Controls.Add(this.cbCommandOnSelect);
            this.gbCommands.Controls.Add(this.btnDown);
            this.gbCommands.Controls.Add(this.btnAdd);
            this.gbCommands.Controls.Add(this.btnUp);
            this.gbCommands.Controls.Add(this.gridControl);
            this.gbCommands.Controls.Add(this.cbCommandAll);
            this.gbCommands.Controls.Add(this.btnRemove);
            this.gbCommands.Name = "gbCommands";
            this.gbCommands.TabStop = false;
            // 
            // cbCommandOnSelect
            // 
            resources.ApplyResources(this.cbCommandOnSelect, "cbCommandOnSelect");
            this.cbCommandOnSelect.Name = "cbCommandOnSelect";
            this.cbCommandOnSelect.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Image = Properties.Resources.img_arrow_down;
            this.btnDown.Name = "btnDown";
            this.toolTip.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip"));
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = Properties.Resources.img_plus;
            this.btnAdd.Name = "btnAdd";
            this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Image = Properties.Resources.img_arrow_up;
            this.btnUp.Name = "btnUp";
            this.toolTip.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip"));
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new RepositoryItem[] {
            this.btnRule,
            this.checkTrigger,
            this.popupViews,
            this.popupFocus,
            this.btnTrendOptions});
            this.gridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.FocusedCell.BackColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
            this.gridView.Appearance.FocusedCell.ForeColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedCell.ForeColor")));
            this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridView.Appearance.FocusedRow.BackColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
            this.gridView.Appearance.FocusedRow.ForeColor = ((Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new GridColumn[] {
            this.colRule,
            this.colViews,
            this.colTrigger,
            this.colFocus});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView.OptionsFilter.AllowFilterEditor = false;
            this.gridView.OptionsFilter.AllowMRUFilterList = false;
            this.gridView.OptionsHint.ShowCellHints = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsSelection.UseIndicatorForSelection = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.CustomDrawEmptyForeground += new CustomDrawEventHandler(this.gridView_CustomDrawEmptyForeground);
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
            // 
            // colRule
            // 
            resources.ApplyResources(this.colRule, "colRule");
            this.colRule.ColumnEdit = this.btnRule;
            this.colRule.FieldName = "DisplayName";
            this.colRule.Name = "colRule";
            // 
            // btnRule
            // 
            resources.ApplyResources(this.btnRule, "btnRule");
            this.btnRule.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.btnRule.Name = "btnRule";
            this.btnRule.TextEditStyle = TextEditStyles.HideTextEditor;
            this.btnRule.ButtonPressed += new ButtonPressedEventHandler(this.btnEdit_ButtonPressed);
            this.btnRule.DoubleClick += new EventHandler(this.btnEdit_DoubleClick);
            // 
            // colViews
            // 
            resources.ApplyResources(this.colViews, "colViews");
            this.colViews.ColumnEdit = this.popupViews;
            this.colViews.Name = "colViews";
            // 
            // popupViews
            // 
            resources.ApplyResources(this.popupViews, "popupViews");
            this.popupViews.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("popupViews.Buttons"))))});
            this.popupViews.Name = "popupViews";
            this.popupViews.ShowPopupCloseButton = false;
            // 
            // colTrigger
            // 
            resources.ApplyResources(this.colTrigger, "colTrigger");
            this.colTrigger.ColumnEdit = this.checkTrigger;
            this.colTrigger.FieldName = "AutoTrigger";
            this.colTrigger.Name = "colTrigger";
            // 
            // checkTrigger
            // 
            resources.ApplyResources(this.checkTrigger, "checkTrigger");
            this.checkTrigger.Name = "checkTrigger";
            this.checkTrigger.NullStyle = StyleIndeterminate.Unchecked;
            // 
            // colFocus
            // 
            resources.ApplyResources(this.colFocus, "colFocus");
            this.colFocus.ColumnEdit = this.popupFocus;
            this.colFocus.Name = "colFocus";
            // 
            // popupFocus
            // 
            resources.ApplyResources(this.popupFocus, "popupFocus");
            this.popupFocus.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("popupFocus.Buttons"))))});
            this.popupFocus.Name = "popupFocus";
            this.popupFocus.ShowPopupCloseButton = false;
            // 
            // btnTrendOptions
            // 
            resources.ApplyResources(this.btnTrendOptions, "btnTrendOptions");
            this.btnTrendOptions.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.btnTrendOptions.Name = "btnTrendOptions";
            this.btnTrendOptions.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // cbCommandAll
            // 
            resources.ApplyResources(this.cbCommandAll, "cbCommandAll");
            this.cbCommandAll.Name = "cbCommandAll";
            this.cbCommandAll.UseVisualStyleBackColor = true;
            this.cbCommandAll.CheckedChanged += new EventHandler(this.checkCommandAll_CheckedChanged);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = Properties.Resources.img_remove;
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // ControlCommands
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbCommands);
            this.Name = "ControlCommands";
            this.gbCommands.ResumeLayout(false);
            this.gbCommands.PerformLayout();
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            ((ISupportInitialize)(this.btnRule)).EndInit();
            ((ISupportInitialize)(this.popupViews)).EndInit();
            ((ISupportInitialize)(this.checkTrigger)).EndInit();
            ((ISupportInitialize)(this.popupFocus)).EndInit();
            ((ISupportInitialize)(this.btnTrendOptions)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
