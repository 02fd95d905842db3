using DevExpress.XtraEditors.Repository;
using qualelia.Client.IoManager.MultiStation;

namespace qualelia.Controls
{
    /// <summary>
    /// Editor of the multi-station page's sync link column: the mirror link picker StationGridEdit (its value
    /// is the board's number * 4 + the link), filled with the links of the page's configuration.
    /// </summary>
    internal class SyncLinkEditorHelper : StationGridEdit
    {
        public RepositoryItem repCBSyncLink => MirrorIdEditor;

        public void FillSyncLinks(IoMngrConfBlock block)
        {
            SetCurrentIoConfig(block?.Config);
        }

        public void Dispose()
        {
            DisposeEditors();
        }
    }
}
