/*
 * Module view that removes the iomcw tab page from the base control. It also styles the rows of
 * both grids itself: inactive iocbao rows get the system control colour, and all other rows get
 * the grid's alternating appearance.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

internal class iomtx : iomjl {

    public iomtx() {

        this.iomcv.TabPages.Remove((Crownwood.DotNetMagic.Controls.TabPage)this.iomcw);
        // The built-in even/odd colouring is turned off so that OnRowStyle alone decides row
        // colours; otherwise inactive rows would be painted over.
        this.iomdd.iomb.OptionsView.EnableAppearanceEvenRow = false;
        this.iomdd.iomb.OptionsView.EnableAppearanceOddRow = false;
        this.iomdd.iomb.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
        this.iomde.iomb.OptionsView.EnableAppearanceEvenRow = false;
        this.iomde.iomb.OptionsView.EnableAppearanceOddRow = false;
        this.iomde.iomb.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
    }

    private void OnRowStyle(object sender, RowStyleEventArgs e) {
        GridView view = sender as GridView;
        iocbao row = view.GetRow(e.RowHandle) as iocbao;
        if (row != null && !row.Active) {
            e.Appearance.BackColor = SystemColors.Control;
            return;
        }
        // Handle 0 is the first data row, so even handles take the OddRow look. For example, rows
        // 0, 1, 2 get odd, even, odd.
        e.CombineAppearance(e.RowHandle % 2 == 0 ? view.Appearance.OddRow : view.Appearance.EvenRow);
    }
}
