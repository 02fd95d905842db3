// The column layout and its columns under the names the grids of qualelia.Controls use (IOManagerGrid).
global using GridExtDefinition = iomcm;
global using CGridColExt = iocbbi;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Utility.Controls.Grid
{
    internal delegate void GridChangeEventHandler(object sender, GridChange change);

    // The names the grids of qualelia.Controls (IOManagerGrid) give the Dig512 grid's members: the
    // connector view's columns are set up by PopulateDigitalGrid into gridExt (by default the grid's
    // own, InitMainViewColumns), gv is the connector view, a cell edit goes to OnCellValueChanged (by
    // default the grid's handler of every view) and OnGridChange reports the change of a signal of the
    // grid (named GridName) to the grid's listeners.
    internal partial class Dig512SignalGrid
    {
        protected GridExtDefinition gridExt
        {
            get { return m_mainViewParams; }
            set { m_mainViewParams = value; }
        }

        protected GridView gv => mainView;

        protected string GridName => Name;

        protected virtual void PopulateDigitalGrid() => InitMainViewColumns();

        protected virtual void OnCellValueChanged(object sender, CellValueChangedEventArgs e) => Generic_CellValueChanged(sender, e);

        /// <summary>A change of a signal of the grid as OnGridChange reports it (the Address column's).</summary>
        public event GridChangeEventHandler GridChange;

        protected void OnGridChange(object sender, GridChange change)
        {
            GridChange?.Invoke(sender, change);
            RaiseChanged(change);
        }
    }
}
