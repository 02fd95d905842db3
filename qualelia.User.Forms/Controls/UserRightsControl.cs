/*
 * Shows the rights of one user in a two-column grid of name and value, and changes them on clicks.
 * SetUser loads the user's values through LoadPermissions, keeps the permissions visible for the
 * user's type, and rebinds the grid. A click changes a Permission's value and saves it, then
 * SetUser reloads so the grid shows what was stored. Copy and paste move the rights through the
 * clipboard using the serialize hooks; in the base class these do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.User;

namespace qualelia.User.Forms.Controls
{
    /// <summary>
    /// Shows the rights of one user of a provider and lets them be edited: a click on a value
    /// toggles it or offers its choices. Each change is written back through SavePermissions, so
    /// the server decides whether it is kept. Derived classes fill the permissions and map them
    /// to their server's user records.
    /// </summary>
    public class UserRightsControl : UserControl
    {
        protected IUserProvider provider;
        protected IUser user;
        /// <summary>
        /// The full set built by CreatePermissions; LoadPermissions sets each one's value for the
        /// current user.
        /// </summary>
        protected List<Permission> permissions = new List<Permission>();
        protected GridControl gridControl;
        protected GridView gridView;
        protected GridColumn colName;
        /// <summary>
        /// In the base class the only column with a value, and the only column that reacts to
        /// clicks.
        /// </summary>
        protected GridColumn colFinalValue;
        protected RepositoryItemTextEdit repositoryItemTextEdit1;
        readonly Label lblDetail;
        /// <summary>
        /// The grid's data source: the subset of permissions visible for the user's type. It holds
        /// the same Permission objects, so a value change is seen by SavePermissions.
        /// </summary>
        readonly List<Permission> shown = new List<Permission>();
        bool readOnly;

        public UserRightsControl()
        {
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            // Both columns are unbound; their text comes from gridView_CustomUnboundColumnData,
            // not from Permission properties.
            colName = new GridColumn { Caption = "Right", FieldName = "Name", UnboundType = DevExpress.Data.UnboundColumnType.String, Visible = true, Width = 260 };
            colFinalValue = new GridColumn { Caption = "Value", FieldName = "FinalValue", UnboundType = DevExpress.Data.UnboundColumnType.String, Visible = true, Width = 120 };
            foreach (var col in new[] { colName, colFinalValue })
            {
                // Grid editing is off, so values change only through gridControl_MouseClick.
                col.OptionsColumn.AllowEdit = false;
                col.ColumnEdit = repositoryItemTextEdit1;
            }
            gridView.Columns.AddRange(new[] { colName, colFinalValue });
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;
            gridView.OptionsBehavior.Editable = false;
            gridView.CustomUnboundColumnData += gridView_CustomUnboundColumnData;
            gridView.CustomDrawCell += gridView_CustomDrawCell;
            gridView.FocusedRowChanged += (s, e) => UpdateDetail();
            gridControl.MainView = gridView;
            gridControl.MouseClick += gridControl_MouseClick;

            lblDetail = new Label { Dock = DockStyle.Bottom, Height = 40, AutoEllipsis = true };
            var menu = new ContextMenuStrip();
            menu.Items.Add("Copy rights", null, (s, e) => Clipboard.SetText(SerializeRights()));
            menu.Items.Add("Paste rights", null, (s, e) => PasteRights());
            gridControl.ContextMenuStrip = menu;

            Controls.Add(gridControl);
            Controls.Add(lblDetail);
            // Runs in the base constructor, so a derived override executes before the derived
            // constructor body; fields set there are not yet assigned.
            CreatePermissions();
        }

        public UserRightsControl(IUserProvider provider) : this()
        {
            // Without a provider CanEdit is false, so every value is drawn grey.
            this.provider = provider;
        }

        /// <summary>The edited user; null shows nothing.</summary>
        public IUser User
        {
            get { return user; }
        }

        /// <summary>Without the right to edit, the values are shown only.</summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            // Repaints so the cells switch between grey text and check boxes.
            set { readOnly = value; gridControl.Invalidate(); }
        }

        /// <summary>Shows the rights of a user of the provider.</summary>
        public void SetUser(IUser value)
        {
            user = value;
            shown.Clear();
            if (user != null)
            {
                LoadPermissions(user);
                UserType type = user.GetUserType();
                shown.AddRange(permissions.FindAll(p => p.IsVisibleFor(type)));
            }
            // Clearing the source first makes the grid rebind even though the same list instance
            // is assigned again.
            gridControl.DataSource = null;
            gridControl.DataSource = shown;
            UpdateDetail();
        }

        protected virtual void CreatePermissions()
        {
        }

        protected virtual void LoadPermissions(IUser user)
        {
        }

        protected virtual void SavePermissions(IUser user)
        {
        }

        protected virtual string SerializeRights()
        {
            return "";
        }

        protected virtual bool DeserializeRights(string data)
        {
            return false;
        }

        void PasteRights()
        {
            // Pasting does nothing without a user, in read-only mode, or without text on the
            // clipboard.
            if (user == null || readOnly || !Clipboard.ContainsText())
                return;
            try
            {
                // A false result returns without saving and without reloading.
                if (!DeserializeRights(Clipboard.GetText()))
                    return;
                // The grid takes the pasted record first, so the save writes what was pasted.
                LoadPermissions(user);
                SavePermissions(user);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Reloads after a save or a failure, so the grid shows the stored values.
            SetUser(user);
        }

        /// <summary>The value a column shows for a permission; false for columns without a value.</summary>
        protected virtual bool GetColumnValue(GridColumn column, Permission perm, out int value)
        {
            value = perm.Value;
            // The base class reports a value only for the value column; a derived class can add
            // columns that carry values.
            return column == colFinalValue;
        }

        protected virtual string GetColumnTooltip(GridColumn column, Permission perm)
        {
            return perm.Tooltip;
        }

        bool CanEdit()
        {
            return !readOnly && user != null && provider != null;
        }

        void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only reads are served; the grid is not editable, so there are no writes to handle.
            if (!e.IsGetData || !(e.Row is Permission perm))
                return;
            if (e.Column == colName)
                e.Value = perm.Name;
            else if (GetColumnValue(e.Column, perm, out int value))
                e.Value = perm.GetValueText(value);
        }

        /// <summary>Plain rights are drawn as a check box; values that cannot be changed are grayed.</summary>
        protected virtual void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            Permission perm = gridView.GetRow(e.RowHandle) as Permission;
            if (perm == null || !GetColumnValue(e.Column, perm, out int value))
                return;
            // A set value that the user's type may not clear is drawn grey, just like a value
            // without the right to edit.
            bool fixedOn = e.Column == colFinalValue && value != 0 && !perm.CanUncheck(user?.GetUserType() ?? UserType.None);
            if (e.Column == colFinalValue && (!CanEdit() || fixedOn))
            {
                DrawGrayCell(e);
                return;
            }
            // Permissions with a list of choices keep the grid's default text drawing.
            if (perm is PermissionWithList)
                return;
            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            var box = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + (e.Bounds.Height - 13) / 2, 13, 13);
            // Checked only when every mask bit is set and the value is non-zero; e.g. with mask 6,
            // value 2 is unchecked and value 6 is checked.
            ControlPaint.DrawCheckBox(e.Graphics, box, (value & perm.RightMask) == perm.RightMask && value != 0 ? ButtonState.Checked : ButtonState.Normal);
            e.Handled = true;
        }

        protected void DrawGrayCell(RowCellCustomDrawEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.DisplayText, Font, Rectangle.Inflate(e.Bounds, -2, 0), SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            e.Handled = true;
        }

        void gridControl_MouseClick(object sender, MouseEventArgs e)
        {
            var hit = gridView.CalcHitInfo(e.Location);
            // Only left clicks on a value cell are handled.
            if (e.Button != MouseButtons.Left || !hit.InRowCell || hit.Column != colFinalValue)
                return;
            Permission perm = gridView.GetRow(hit.RowHandle) as Permission;
            if (perm == null || !CanEdit())
                return;
            if (perm is PermissionWithList)
            {
                var menu = new ContextMenuStrip();
                foreach (var choice in perm.GetValues())
                {
                    var v = choice;
                    // The choice matching the current value is shown checked.
                    var item = new ToolStripMenuItem(v.Name) { Checked = v.Value == perm.Value };
                    item.Click += (s, a) => ChangeValue(perm, v.Value);
                    menu.Items.Add(item);
                }
                // Disposal is deferred through BeginInvoke, so an item's Click is handled before
                // the menu goes away.
                menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
                menu.Show(gridControl, e.Location);
            }
            else
                ChangeValue(perm, perm.Value == perm.RightMask ? 0 : perm.RightMask);
        }

        void ChangeValue(Permission perm, int value)
        {
            // An unchanged value causes no save.
            if (value == perm.Value)
                return;
            // Clearing is refused without a message when the user's type may not uncheck this
            // right.
            if (value == 0 && !perm.CanUncheck(user.GetUserType()))
                return;
            // The value is set in memory before saving. If the save throws, the error is shown and
            // SetUser reloads whatever LoadPermissions yields.
            perm.Value = value;
            try
            {
                SavePermissions(user);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            SetUser(user);
        }

        void UpdateDetail()
        {
            Permission perm = gridView.GetRow(gridView.FocusedRowHandle) as Permission;
            // Uses the tooltip for the focused column, or for the name column when none is
            // focused, then the permission's own tooltip, then empty.
            lblDetail.Text = perm == null ? "" : GetColumnTooltip(gridView.FocusedColumn ?? colName, perm) ?? perm.Tooltip ?? "";
        }
    }
}
