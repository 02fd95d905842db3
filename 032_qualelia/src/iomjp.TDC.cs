using System.Collections;

// The main window as the TDC request interface page (CSetupApp._Instance) reaches it: the pages it keeps
// by name (iomt) and a server log shown (iomhy).
public partial class iomjp
{
    public Hashtable ModuleControls => iomt;

    public void OpenServerLog(string pathName, string fileName) => iomhy(pathName, fileName);
}

// The main window as the S7-200 PC/CP page reaches it (GlobalData.MainForm): whether the server runs on this PC.
public partial class iomjp
{
    public bool IsServerLocal() => iomht();
}
