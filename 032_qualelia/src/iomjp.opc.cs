// The main window under the name the OPC module page calls it by (IoManager): the window an OPC
// module's page belongs to (iocamj.iocsu, set while the window is open), its toolbar images, the
// server's I/O manager (PdaServer, which makes the OPC diagnose provider) and its diagnose provider.
global using IoManager = iomjp;

using System.Windows.Forms;
using qualelia;

public partial class iomjp
{
    public static iomjp AssociatedIoManager => iocamj.iocsu as iomjp;

    public ImageList imageListToolbar => ToolbarImages;

    public IIoManager PdaServer => ioManager;

    public IDiagnoseProvider AcquireActiveDiagnoseProvider(bool stopIfRunning) => iomhb(stopIfRunning);
}
