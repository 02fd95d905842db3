using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace jallaNex
{
    /// <summary>
    /// The Dig512 connector grid (qualelia.Utility.Controls.Grid.Dig512SignalGrid) under the names the
    /// grids of this namespace give its members (DpmsDig512SignalGrid; S7Dig512SignalGrid, which overrides the
    /// readable names, derives from it too): its main view's columns are set
    /// up by iomf (InitMainViewColumns) into iomm (m_mainViewParams), applied by iomb
    /// (InitDataCustomizations) and iomc (DetermineColumns); iomh is the main view and iombt the handler
    /// of its cell edits (Generic_CellValueChanged). The names hide members of the grid base z of other
    /// kinds (its events iomh and iomm, its properties iomb and iomc) for the grids below this one.
    /// </summary>
    internal class Dig512SignalGrid : qualelia.Utility.Controls.Grid.Dig512SignalGrid
    {
        protected new GridDrawParams iomm
        {
            get { return m_mainViewParams; }
            set { m_mainViewParams = value; }
        }

        protected new GridView iomh => mainView;

        protected virtual void iomf() => base.InitMainViewColumns();

        protected override void InitMainViewColumns() => iomf();

        protected new void iomb() => InitDataCustomizations();

        protected new void iomc() => DetermineColumns();

        protected virtual void iombt(object sender, CellValueChangedEventArgs e) => base.Generic_CellValueChanged(sender, e);

        protected override void Generic_CellValueChanged(object sender, CellValueChangedEventArgs e) => iombt(sender, e);
    }
}
