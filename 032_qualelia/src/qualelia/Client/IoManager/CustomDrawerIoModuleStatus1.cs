using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The status grid of an I/O module: one row per status value (DiagnoseInfo), its value in the column
    /// CurrentValue; the drawers deriving from it draw the values their way (gridView1.CustomDrawCell).
    /// </summary>
    class CustomDrawerIoModuleStatus1 : UserControl
    {
        protected GridControl gridControl1;
        protected GridView gridView1;

        public CustomDrawerIoModuleStatus1()
        {
            gridControl1 = new GridControl { Dock = DockStyle.Fill };
            gridView1 = new GridView();
            gridControl1.MainView = gridView1;
            gridView1.GridControl = gridControl1;
            gridView1.Columns.Add(new GridColumn { FieldName = "CurrentValue", Caption = "Value", Visible = true });
            Controls.Add(gridControl1);
        }
    }
}
