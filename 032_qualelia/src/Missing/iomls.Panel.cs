using System.Windows.Forms;
using qualelia.Controls;
using qualelia.ib50;

// A node handler is the page the main window's panel shows for its node: the handler's settings
// panel (iopc) editing the object it hands on (iopa); a node carries no selection event.
public partial class iomls : IPanel
{
    Control IPanel.GetControl() { return this.iopc(); }
    object IPanel.HeaderPanelData { get { return this.iopa(); } }
    object IPanel.SelectionEvent { get { return null; } }
    HeaderExtraTextDisplayInfo IPanel.HeaderExtraTextInfo() { return HeaderExtraTextDisplayInfo.None; }
}
