// The firmware dialog (qualelia/Client/FirmwareForm.cs) under the names it gives the configuration and the main window.
// Its board is the PC interface the board pages hand in (iocarg: IOBase, and ConnectionNode for its address and its
// siblings); the boards whose firmware comes in .qualelia files are the FobD board (IOCWRoot: iocwr, whose page
// iomaij hands in the vendor id, PCI device id and FPGA type of FirmwareForm.FIRMWARE_TYPES) and the PlusControl
// (IOCZC: ioczc, "qualeliaFOB-PlusControl" there); its texts are the I/O manager's string resources.
global using IOBase = iocarg;
global using ConnectionNode = iocarg;
global using IOCWRoot = iocwr;
global using IOCZC = ioczc;
global using ActRes = ResourceHelper;

using qualelia.IoConfiguration;
using qualelia.Driver;

/// <summary>
/// The third board kind that the firmware dialog reads .qualelia files for. No class of the configuration is it and
/// nothing creates one, so the dialog's test for it is never true.
/// </summary>
public sealed class IOCZS : iocarg
{
    private IOCZS() : base(null, default(PhysId), 0, 0) { }
}

public partial class iomjp
{
    /// <summary>The diagnose provider of the connected server (iomhb); true stops a running acquisition first.</summary>
    public qualelia.IDiagnoseProvider GetIoManagerServer(bool stopIfRunning) => iomhb(stopIfRunning);
}

/// <summary>
/// Firmware information of a FOB board's firmware file (.prm, .hex) for the firmware dialog: its Firmware string
/// names the target in its first three characters and the version from the fifth on (CPrmFWInfo), as a board
/// reports its loaded firmware (BoardReadFirmwareInfo). How these files hold that string is not in the tree: no
/// file reads, writes or describes .prm or .hex firmware files, so none can be read here and each gives no
/// information (null), which the dialog leaves out of its list.
/// </summary>
internal static class PrmSvc
{
    public static CPrmFWInfo GetPrmFWInfo(string fileName) => null;
}
