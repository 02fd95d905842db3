global using OPCPanel = iomjp;

// The OPC server page names the main window OPCPanel: switching the server on or off marks the
// selected node (the OPC server's) at once, as the OPC UA server page does with iombw.
public partial class iomjp
{
    public void SetOPCServerEnabled(bool enabled) => iombw(enabled);
}
