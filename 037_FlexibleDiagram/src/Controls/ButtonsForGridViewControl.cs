/*
 * Places a vertical strip of buttons along the right edge of a DevExpress grid and narrows the
 * grid by the strip's width, so the two share the grid's former area. The static
 * AddButtonsRightOfGrid builds the strip. Its constructor creates the add and delete buttons,
 * which call the view's AddNewRow and DeleteSelectedRows, and pages may append more buttons with
 * AddSpecialButton. Every button is made by CreateButton, which copies the current read-only
 * state, and ReadOnly later switches all child controls together. All tooltips belong to one
 * ToolTip that the strip owns and disposes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace FlexibleDiagram
{
    /// <summary>
    /// A column of buttons placed right of a grid: add a row, delete the selected rows, plus special
    /// buttons a page adds. The grid is narrowed to make room.
    /// </summary>
    internal class ButtonsForGridViewControl : FlowLayoutPanel
    {
        private const int ButtonSize = 24;
        private readonly GridView view;
        private readonly Button btnAdd;
        private readonly Button btnDelete;
        private readonly ToolTip toolTip = new ToolTip();
        private bool readOnly;

        private ButtonsForGridViewControl(GridView view)
        {
            this.view = view;
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            // 30 pixels: the 24-pixel buttons plus a small margin.
            Width = ButtonSize + 6;
            btnAdd = CreateButton("+", (s, e) => AddRow());
            btnDelete = CreateButton("-", (s, e) => DeleteRows());
        }

        public static ButtonsForGridViewControl AddButtonsRightOfGrid(GridView view)
        {
            var buttons = new ButtonsForGridViewControl(view);
            Control grid = view.GridControl;
            // A grid with no parent gets no placement: the strip is returned unplaced and
            // unattached, and the grid keeps its width.
            if (grid != null && grid.Parent != null)
            {
                // The strip covers the right end of the grid's old bounds; for example a grid
                // whose Right is 400 gets the strip at x 370, and the grid then shrinks to end at
                // 370.
                buttons.Location = new Point(grid.Right - buttons.Width, grid.Top);
                buttons.Height = grid.Height;
                // Keeps the strip at the parent's right edge and stretches its height with the
                // parent.
                buttons.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
                grid.Width -= buttons.Width;
                grid.Parent.Controls.Add(buttons);
            }
            return buttons;
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                // Covers special buttons too, since they are children like the add and delete
                // buttons.
                foreach (Control c in Controls)
                    c.Enabled = !value;
            }
        }

        /// <summary>Tooltips name the rows: "add &lt;row&gt;", "delete &lt;rows&gt;".</summary>
        public void ConfigureRowNames(string rowName, string rowsName)
        {
            toolTip.SetToolTip(btnAdd, "+ " + rowName);
            toolTip.SetToolTip(btnDelete, "- " + rowsName);
        }

        /// <summary>Sorts the grid by its first column in this order.</summary>
        public void ConfigureSortOrder(SortOrder order)
        {
            if (view.Columns.Count == 0)
                return;
            // Any other SortOrder, such as None, clears the sorting of the first column.
            view.Columns[0].SortOrder = order == SortOrder.Descending ? ColumnSortOrder.Descending
                : order == SortOrder.Ascending ? ColumnSortOrder.Ascending : ColumnSortOrder.None;
        }

        public Button AddSpecialButton(string text, string toolTipText, Image image, EventHandler click)
        {
            Button b = CreateButton(text, click);
            b.Image = image;
            toolTip.SetToolTip(b, toolTipText);
            return b;
        }

        private Button CreateButton(string text, EventHandler click)
        {
            // Starting from !readOnly makes buttons added after ReadOnly was set to true start
            // disabled as well.
            var b = new Button { Text = text, Size = new Size(ButtonSize, ButtonSize), Enabled = !readOnly };
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        private void AddRow()
        {
            view.AddNewRow();
        }

        private void DeleteRows()
        {
            view.DeleteSelectedRows();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
