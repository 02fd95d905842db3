using System.Windows.Forms;

namespace qualelia.Manager
{
    // The hardware view's panel is the content host (iomig) of the main window, and the window's
    // active view (iomid): storing the view's edits (iomay) stores those of the page it shows.
    internal partial class PanelHW : iomig, iomid
    {
        Control iomig.ioof() => ActivePanelControl();

        void iomid.iomax(object data, object context) => SetObject(data, context);

        void iomid.iomay() => ApplyChangesToObject();
    }
}
