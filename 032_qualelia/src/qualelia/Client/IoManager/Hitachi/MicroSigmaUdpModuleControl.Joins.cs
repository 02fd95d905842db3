using DevExpress.XtraGrid;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Hitachi
{
    // The module page's widgets and module under the names the MicroSigma UDP module page reads them by.
    internal partial class MicroSigmaUdpModuleControl
    {
        /// <summary>The module shown.</summary>
        protected iocalv Module => iomcz;

        /// <summary>The grid control of the analog signals.</summary>
        protected GridControl signalsGridControl => analogGrid.View.GridControl;

        /// <summary>The description pane of the property grid gets its fixed height.</summary>
        protected void SetSplitterPosition(int height) => iomi(height);

        /// <summary>Pending cell edits of both signal grids are written to their signals.</summary>
        protected void CommitEdits()
        {
            analogGrid.View.CloseEditor();
            digitalGrid.View.CloseEditor();
        }
    }
}
