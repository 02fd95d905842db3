// The Logix pages' names for the main window: the Logix module page (iomafi) listens for the interface
// disconnecting (its ioma += in the first commit clashes with the window's read-only ioma, the server
// manager).
global using iomfq = qualelia.Client.IoManager.LogixAddressBookManager;
global using LogixXplorerConn = iomaq;
global using CControlParameters = iocalv;
global using CLogixXplorerConnectionControlParameters = iocaji;
global using IoConfigResources = qualelia.Client.IOManagerResources;
global using IOManagerResources = qualelia.Client.IOManagerResources;
using System;

public partial class iomjp
{
    /// <summary>The interface is about to be disconnected (the Logix page checks its address books again on its next module).</summary>
    public event EventHandler InterfaceDisconnecting;
}
