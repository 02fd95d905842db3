// A page the main window's panel (PanelHW) shows for the selected tree node: its control, the
// object the control edits and the header's extra text. The tree's node handlers (iomls) are the pages.
using System.Windows.Forms;
using qualelia.Controls;

namespace qualelia.ib50
{
    public interface IPanel
    {
        Control GetControl();
        object HeaderPanelData { get; }
        object SelectionEvent { get; }
        HeaderExtraTextDisplayInfo HeaderExtraTextInfo();
    }

    /// <summary>A panel that shows pages (IPanel) under a header.</summary>
    public interface IPanelSelector
    {
        void SetPanel(IPanel newPanel);
        void SetHeader(IPanel newPanel);
    }
}
