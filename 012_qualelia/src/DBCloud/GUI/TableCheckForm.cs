/*
 * Presents the column results of a table check and lets the user choose which columns to keep
 * before a fix. ShowTableCheckResults picks a message box or this dialog from the table status.
 * The dialog wraps each ColumnCheckResult in a ColumnResult row bound to the grid, and on OK it
 * hands back the rows still needed. Only obsolete columns have an editable Fix box. The grid
 * handlers keep that rule: they hide unused boxes, block the editor, copy a value down from the
 * header and sort the icon column by severity.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.DBCloud.Properties;

namespace qualelia.DBCloud.GUI
{
    public class TableCheckForm: Form
    {
        private List<ColumnResult> colResults;

        private IContainer components;
        private GridControl grid;
        private GridView gridView;
        private Button btFix;
        private Button btCancel;
        private GridColumn colType;
        private GridColumn colName;
        private GridColumn colStatus;
        private GridColumn colFix;
        private GridColumn colDataType;

        internal TableCheckForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when the user accepts the column dialog or answers Yes to creating the
        /// table or going on despite incompatibility. An all-OK result shows an information box and
        /// returns false.
        /// </summary>
        public static bool ShowTableCheckResults(IWin32Window parent, string caption, ref TableCheckResult results)
        {
            if (results.IsAllOk(false))
            {
                MessageBox.Show(parent, String.Format(Resources.TableOk, results.Definition.Name), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            switch (results.TableStatus)
            {
                case DBTableCheckStatus.OK:  // no table status problem, but columns problems.
                    using (TableCheckForm frm = new TableCheckForm())
                    {
                        frm.Text = caption;
                        frm.SetColumns(results.Columns);
                        if (frm.ShowDialog(parent) == DialogResult.OK)
                        {
                            // Because results is passed by ref, its Columns list is replaced by
                            // the filtered one, which drops the obsolete columns the user left
                            // unticked.
                            results.Columns = frm.GetRequiredColumns();
                            return true;
                        }
                    }
                    break;
                case DBTableCheckStatus.Disconnected:  // connection problem
                case DBTableCheckStatus.ConfigError:  // configuration problem
                    MessageBox.Show(parent, results.StatusMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case DBTableCheckStatus.Unavailable:  // table does not exist
                    return MessageBox.Show(parent, String.Format(Resources.TableMissingCreateNew, results.Definition.Name), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
                case DBTableCheckStatus.Incompatible:  // table exists but is too incompatible to be rectifiable
                    return MessageBox.Show(parent, String.Format(Resources.TableIncompatible, results.StatusMessage), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
                default:  // other, generally non-recoverable, problems.
                    MessageBox.Show(parent, results.StatusMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }

            return false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Records the widths of columns 1 to 3 (name, data type, status) so the Fix column can
            // grow toward its best width while those three shrink by the same total.
            int[] widths = new int[gridView.Columns.Count];
            for (int i = 1; i < 4; ++i)
                widths[i] = gridView.Columns[i].Width;

            colFix.OptionsColumn.FixedWidth = false;
            int w = colFix.GetBestWidth() + 2;

            int w0 = colFix.Width;
            // Example: a best width of 62 against a current 50 gives nDiff 4, so each of the three
            // columns loses 4 and Fix becomes 62. Integer division can leave Fix up to 2 pixels
            // away from its best width.
            int nDiff = (w - w0) / 3;
            for (int i = 1; i < 4; ++i)
            {
                GridColumn col = gridView.Columns[i];
                if (col != colFix)
                    col.Width = widths[i] - nDiff;
            }
            colFix.Width = w0 + nDiff * 3;
            // FixedWidth is set again so later layout keeps the width just computed.
            colFix.OptionsColumn.FixedWidth = true;
        }

        internal void SetColumns(List<ColumnCheckResult> cols)
        {
            colResults = new List<ColumnResult>(cols.Count);
            foreach (ColumnCheckResult col in cols)
            {
                ColumnResult cr = new ColumnResult(col);

                colResults.Add(cr);
            }
            // The grid binds to this list by property name, so list-source row indexes used in
            // custom sorting are indexes into colResults.
            grid.DataSource = colResults;
        }

        internal List<ColumnCheckResult> GetRequiredColumns()
        {
            List<ColumnCheckResult> cols = new List<ColumnCheckResult>(colResults.Count);
            foreach (ColumnResult cr in colResults)
            {
                if (cr.IsColumnNeeded())
                    cols.Add(cr.Result);
            }
            return cols;
        }

        enum ResultType
        {
            Info,
            Warning,
            Error
        }

        [Obfuscation]
        class ColumnResult
        {
            /// <summary>
            /// Error statuses start with Fix ticked and OK or Obsolete ones unticked, and only
            /// Warning (Obsolete) rows can change it later.
            /// </summary>
            public ColumnResult(ColumnCheckResult res)
            {
                switch (res.Status)
                {
                    case DBTableCheckStatus.OK:
                        Type = ResultType.Info;
                        Fix = false;
                        break;
                    case DBTableCheckStatus.Obsolete:
                        Type = ResultType.Warning;
                        Fix = false;
                        break;
                    default:
                        Type = ResultType.Error;
                        Fix = true;
                        break;
                }
                Result = res;
            }

            public ColumnCheckResult Result { get; }

            public ResultType Type { get; }

            /// <summary>
            /// Shown in the first grid column in place of the enum, and sorting on it goes through
            /// gridView_CustomColumnSort.
            /// </summary>
            public Image TypeImage
            {
                get
                {
                    switch (Type)
                    {
                        case ResultType.Info:
                            return Resources.img_info;
                        case ResultType.Warning:
                            return Resources.img_warning;
                        default:
                            return Resources.img_error;
                    }
                }
            }

            public string Name
            {
                get { return Result.Definition.Name; }
            }

            public string DataType
            {
                // Throws if the check result carries no native type string.
                get { return Result.NativeDbType.ToLower(); }
            }

            public string Status
            {
                get { return Result.StatusMessage; }
            }

            public bool Fix { get; set; }

            public bool IsFixEditable
            {
                get { return Type == ResultType.Warning; }
            }

            public bool IsColumnNeeded()
            {
                // OK and error rows are always kept, and an obsolete row is kept only when its Fix
                // box is ticked.
                return Type != ResultType.Warning || Fix;
            }
        }

        private void gridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (gridView.FocusedColumn != colFix)
                return;
            ColumnResult cr = gridView.GetFocusedRow() as ColumnResult;
            // Blocks editing Fix for every row that is not obsolete, even though error rows
            // display a ticked box.
            e.Cancel = !cr.IsFixEditable;
        }

        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != colFix)
                return;

            ColumnResult cr = gridView.GetRow(e.RowHandle) as ColumnResult;
            // Drawing only the background hides the checkbox on OK rows, whose Fix is false and
            // cannot change, while ticked error rows still show theirs.
            if (cr != null && !cr.IsFixEditable && !cr.Fix)
            {
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                e.Handled = true;
            }
        }

        private void btFix_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            // Only left clicks made under the default cursor are handled.
            if (view == null || e.Button != MouseButtons.Left ||
                Cursor.Current != Cursors.Default)
                return;
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            // A click on the Fix column header copies the focused row's Fix value to every
            // editable row below it, so many obsolete columns can be ticked or cleared at once.
            if (info.InColumn)
            {
                GridColumn col = info.Column;
                if (col == colFix)
                {
                    int nRow = view.FocusedRowHandle;
                    if (nRow == GridControl.InvalidRowHandle || view.IsNewItemRow(nRow) || view.IsGroupRow(nRow))
                        return;
                    ColumnResult row = gridView.GetRow(nRow) as ColumnResult;
                    if (!row.IsFixEditable)
                        return;
                    object value = view.GetRowCellValue(nRow, col);

                    view.BeginUpdate();
                    // Row handles from nRow + 1 up to DataRowCount serve as indexes, and
                    // BeginUpdate/EndUpdate batch the repaint.
                    for (int i = nRow + 1; i < view.DataRowCount; ++i)
                    {
                        row = gridView.GetRow(i) as ColumnResult;
                        if (row.IsFixEditable)
                            view.SetRowCellValue(i, col, value);
                    }
                    view.EndUpdate();
                }
            }
        }

        private void gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == colType)
            {
                // Compares the ResultType values, ordered Info < Warning < Error, rather than the
                // images.
                int v1 = (int)colResults[e.ListSourceRowIndex1].Type;
                int v2 = (int)colResults[e.ListSourceRowIndex2].Type;
                e.Result = v1.CompareTo(v2);
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the five grid columns to ColumnResult properties by FieldName with auto-population
        /// off, makes all but Fix read-only, wires the grid handlers, and sets btFix and btCancel
        /// as the accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TableCheckForm));
            this.grid = new GridControl();
            this.gridView = new GridView();
            this.colType = new GridColumn();
            this.colName = new GridColumn();
            this.colDataType = new GridColumn();
            this.colStatus = new GridColumn();
            this.colFix = new GridColumn();
            this.btFix = new Button();
            this.btCancel = new Button();
            ((ISupportInitialize)(this.grid)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            //
            // grid
            //
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            //
            // gridView
            //
            this.gridView.Columns.AddRange(new GridColumn[] {
            this.colType,
            this.colName,
            this.colDataType,
            this.colStatus,
            this.colFix});
            this.gridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.ShowingEditor += new CancelEventHandler(this.gridView_ShowingEditor);
            this.gridView.CustomColumnSort += new CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            this.gridView.MouseUp += new MouseEventHandler(this.gridView_MouseUp);
            //
            // colType
            //
            this.colType.FieldName = "TypeImage";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowEdit = false;
            this.colType.OptionsColumn.AllowSort = DefaultBoolean.True;
            this.colType.OptionsColumn.FixedWidth = true;
            this.colType.OptionsColumn.ShowCaption = false;
            this.colType.SortMode = ColumnSortMode.Custom;
            resources.ApplyResources(this.colType, "colType");
            //
            // colName
            //
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            //
            // colDataType
            //
            resources.ApplyResources(this.colDataType, "colDataType");
            this.colDataType.FieldName = "DataType";
            this.colDataType.Name = "colDataType";
            this.colDataType.OptionsColumn.AllowEdit = false;
            //
            // colStatus
            //
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            //
            // colFix
            //
            resources.ApplyResources(this.colFix, "colFix");
            this.colFix.FieldName = "Fix";
            this.colFix.Name = "colFix";
            this.colFix.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colFix.OptionsColumn.FixedWidth = true;
            //
            // btFix
            //
            resources.ApplyResources(this.btFix, "btFix");
            this.btFix.Name = "btFix";
            this.btFix.UseVisualStyleBackColor = true;
            this.btFix.Click += new EventHandler(this.btFix_Click);
            //
            // btCancel
            //
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            //
            // TableCheckForm
            //
            this.AcceptButton = this.btFix;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btFix);
            this.Controls.Add(this.grid);
            this.Name = "TableCheckForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            ((ISupportInitialize)(this.grid)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
