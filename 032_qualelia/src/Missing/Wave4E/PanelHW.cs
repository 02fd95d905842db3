using System.Windows.Forms;

namespace qualelia.Manager
{
    // The hardware view's panel is the content host (iomig) of the main window.
    internal partial class PanelHW : iomig
    {
        Control iomig.ioof() => ActivePanelControl();
    }
}
