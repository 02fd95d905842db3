/*
 * Grid rows that are not real signals are blanked and locked. The editor-opening and cell-drawing
 * events of the iomdd and iomde views are hooked. A row whose object is not an iocasb, or whose
 * iokh is "dummy", cannot be edited and is painted with the plain control background. Both
 * handlers resolve rows through the virtual ioqd, so a subclass can widen what counts as a signal.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Base;

internal class iomwj : iomjl
{
    public iomwj()
    {
        this.InitializeComponent();
        ((DevExpress.XtraGrid.Views.Base.ColumnView)this.iomdd.iomb).ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ioma);
        this.iomdd.iomb.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ioma);
        ((DevExpress.XtraGrid.Views.Base.ColumnView)this.iomde.iomb).ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ioma);
        this.iomde.iomb.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ioma);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }

    /// <summary>
    /// Cancels the editor for the focused row when it has no signal or only a "dummy" one.
    /// </summary>
    protected void ioma(object sender, System.ComponentModel.CancelEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        iocasb signal = ioqd(view, view.FocusedRowHandle);
        if (signal == null || signal.iokh == "dummy")
        {
            e.Cancel = true;
        }
    }

    protected void ioma(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        iocasb signal = ioqd(view, e.RowHandle);
        if (signal == null || signal.iokh == "dummy")
        {
            // The fill grows one pixel on every side, so bounds 10,20,50,16 become 9,19,52,18 and
            // the border is covered. Handled stops the grid from drawing its own content on top.
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
            e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control, bounds);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Base lookup is the row object cast to iocasb, or null for any other row type.
    /// </summary>
    protected virtual iocasb ioqd(DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle)
    {
        return view.GetRow(rowHandle) as iocasb;
    }

    private System.ComponentModel.IContainer components;
}
