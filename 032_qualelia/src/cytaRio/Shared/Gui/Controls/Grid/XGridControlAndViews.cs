using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>
    /// Signal grid with a master view and detail views (the Dig512 connector grid: connectors, each
    /// with its signals). Derived grids set their views on the grid control; this base keeps the
    /// width the columns were laid out for (m_w), the update guard (m_updating) and the editing
    /// hooks the derived grids refine.
    /// </summary>
    public partial class XGridControlAndViews : z
    {
        protected GridView gridView1;
        protected ImageList checkImageList;
        protected bool m_updating;
        protected int m_w;

        /// <summary>Column layout of the main view (iomf builds it).</summary>
        protected new iomcm iomm;

        /// <summary>The main view (the connector rows).</summary>
        protected new GridView iomh { get { return this.iomb; } }

        /// <summary>True while the grid itself writes cells (changes then are not the user's).</summary>
        protected bool vn;

        public XGridControlAndViews()
        {
            this.iomf();
            this.iomb.CellValueChanged += (s, e) => this.iombt(s, e);
            this.gridView1 = this.iomb;
            this.checkImageList = new ImageList();
            this.Resize += this.OnResize;
        }

        /// <summary>Sets the column layout of the main view (iomm); derived grids give their own columns.</summary>
        protected virtual void iomf()
        {
            this.iomm = new iomcm();
            this.iomm.ioma(new[]
            {
                new iocbbi("Name", "Connector", GridEditType.ReadOnly, 0.94f),
                new iocbbi("Active", "Active", GridEditType.CheckBox, 0.06f)
            });
        }

        /// <summary>A cell of a view changed: reported as a change of the signal of the row.</summary>
        protected virtual void iombt(object sender, CellValueChangedEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null || this.m_updating)
                return;
            object row = view.GetRow(e.RowHandle);
            this.iomaw(this, new iomcd(row as iocbao, e.Column.FieldName, e.Value, this.vn, e.RowHandle, row));
        }

        /// <summary>Raises the change of a signal cell to the grid's listeners.</summary>
        protected void iomaw(object sender, iomcd change)
        {
            this.RaiseChanged(change);
        }

        /// <summary>The width changed: derived grids lay their columns out again.</summary>
        protected virtual void OnResize(object sender, EventArgs e)
        {
            this.m_w = this.Width;
        }

        /// <summary>A cell of a view changed: the change is reported like one of the main view (iomh).</summary>
        protected virtual void Generic_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null || this.m_updating)
                return;
            view.LayoutChanged();
            this.iombt(sender, e);
        }

        /// <summary>Restores the original order of the signals.</summary>
        protected virtual void SortSignals(object sender, EventArgs e)
        {
            foreach (GridView view in new[] { this.gridView1 })
                view.SortInfo.Clear();
        }

        /// <summary>The context menu of a view is about to open: adds the sort entry.</summary>
        protected virtual void OnContextMenuPopup(GridView detailView, ContextMenuStrip popup)
        {
            popup.Items.Add(global::iomf.ioma("SortSignals"), null, this.SortSignals);
        }

        /// <summary>A right click opens the view's context menu, a left click on a cell its editor.</summary>
        protected void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hit = view.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip popup = new ContextMenuStrip();
                this.OnContextMenuPopup(view, popup);
                if (popup.Items.Count > 0)
                    popup.Show(this.grid, e.Location);
            }
            else if (e.Button == MouseButtons.Left && hit.Column != null && hit.RowHandle >= 0)
            {
                this.StartCellEditing(view, hit.Column, hit.RowHandle);
            }
        }

        /// <summary>A column was resized by the user: the widths are laid out again on the next resize.</summary>
        protected void view_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            this.m_w = 0;
        }

        /// <summary>A column was dragged elsewhere: the widths are laid out again on the next resize.</summary>
        protected void gridView_DragObjectDrop(object sender, DragObjectDropEventArgs e)
        {
            this.m_w = 0;
        }

        /// <summary>Cells of inactive signals are drawn grey.</summary>
        protected void OnRowCellCustomDraw(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            iocbao signal = view == null ? null : view.GetRow(e.RowHandle) as iocbao;
            if (signal != null && !signal.Active)
                e.Appearance.ForeColor = System.Drawing.Color.Gray;
        }

        /// <summary>The row indicator shows the row number.</summary>
        protected void OnViewCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.RowHandle >= 0)
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>Opens the editor of a cell.</summary>
        protected virtual void StartCellEditing(GridView detailView, GridColumn detailCol, int rowHandle)
        {
            if (!detailView.Editable || !detailCol.OptionsColumn.AllowEdit)
                return;
            detailView.FocusedRowHandle = rowHandle;
            detailView.FocusedColumn = detailCol;
            detailView.ShowEditor();
        }
    }
}
