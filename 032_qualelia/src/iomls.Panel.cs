using System.Windows.Forms;
using qualelia.Controls;
using qualelia.ib50;

// A node handler is the page the main window's panel shows for its node: the handler's settings
// panel (iopc) editing the object it hands on (iopa), with the item the node shows (iomx, e.g. the
// module of a link's node) as its selection; the header shows the node's state.
public partial class iomls : IPanel
{
    Control IPanel.GetControl() { return this.iopc(); }
    object IPanel.HeaderPanelData { get { return this.iopa(); } }
    object IPanel.SelectionEvent { get { return this.iomx; } }
    /// <summary>The node's state (iopf) the header shows: read only, not covered by the licence, licensed for a limited time.</summary>
    HeaderExtraTextDisplayInfo IPanel.HeaderExtraTextInfo()
    {
        switch (this.iopf())
        {
            case global::iomx.iomb: return HeaderExtraTextDisplayInfo.ReadOnly;
            case global::iomx.iomc: return HeaderExtraTextDisplayInfo.Unlicensed;
            case global::iomx.iomd: return HeaderExtraTextDisplayInfo.Limited;
            default: return HeaderExtraTextDisplayInfo.None;
        }
    }
}
