using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using qualelia.Client.IoManager.MultiStation;

namespace qualelia.Controls
{
    /// <summary>
    /// Editor of the multi-station page's address columns: the button editor StationGridButtonEditor, whose
    /// button opens the server browser for the focused station; the page is its dialog (iomxw).
    /// </summary>
    internal class MultiStationGridHelper : StationGridButtonEditor
    {
        public MultiStationGridHelper(GridControl grid, MultiStationControl page)
            : base(grid, page)
        {
        }

        public RepositoryItemButtonEdit repAddress => MultiStationEditor;

        public void Dispose()
        {
            DisposeEditors();
        }
    }
}
