using System.Windows.Forms;
using qualelia.HD.PlugIn;

/// <summary>
/// The images of the HPCi symbol browser's trees and grid: the HPCi tree strip (iomvl), the controller's
/// image for a device and the CPU's for a control system as the HPCi interface page shows them, the
/// strip's other tiles in their order for the rest.
/// </summary>
internal static class HPCiImages
{
    public static ImageList ImageList { get { return iomvl.ioma; } }

    public static int Device { get { return iomvl.iomb; } }
    public static int ControlSystem { get { return iomvl.iomc; } }
    public static int Epch { get { return iomvl.iomd; } }
    public static int Section { get { return iomvl.iome; } }
    public static int SignalGroup { get { return iomvl.iomf; } }
    public static int KksName { get { return iomvl.iomg; } }
    public static int Search { get { return iomvl.iomh; } }
}
