// The names the EtherCAT form of the grid (jallaNex/Controls/Dig512/Dig512SignalGrid.cs) gives the
// Dig512 grid's members: its master (connector) view is set up by SetupMasterView into masterView and
// applied by SetupChildView and SetupGridHandlers; masterGridView is the connector view, whose edits
// go to MasterGridView_CellValueChanged; inInit is true while the grid itself fills cells.
global using GridColumnLayout = iomcm;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Utility.Controls.Grid
{
    internal partial class Dig512SignalGrid
    {
        protected GridColumnLayout masterView
        {
            get { return m_mainViewParams; }
            set { m_mainViewParams = value; }
        }

        protected GridView masterGridView => mainView;

        protected bool inInit => vn;

        /// <summary>Sets the connector view's columns (by default the grid's own, InitMainViewColumns).</summary>
        protected virtual void SetupMasterView() => InitMainViewColumns();

        protected void SetupChildView() => InitDataCustomizations();

        protected void SetupGridHandlers() => DetermineColumns();

        /// <summary>An edit in the connector view; by default the grid's handler of every view.</summary>
        protected virtual void MasterGridView_CellValueChanged(object sender, CellValueChangedEventArgs e) => Generic_CellValueChanged(sender, e);
    }
}
