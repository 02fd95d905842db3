using System.Windows.Forms;
using qualelia.Controls;
using qualelia.ib50;

// A node handler is the page the main window's panel shows for its node: the handler's settings
// panel (iopc) editing the object it hands on (iopa), with the item the node shows (iomx, e.g. the
// module of a link's node) as its selection.
public partial class iomls : IPanel
{
    Control IPanel.GetControl() { return this.iopc(); }
    object IPanel.HeaderPanelData { get { return this.iopa(); } }
    object IPanel.SelectionEvent { get { return this.iomx; } }
    HeaderExtraTextDisplayInfo IPanel.HeaderExtraTextInfo() { return HeaderExtraTextDisplayInfo.None; }
}
