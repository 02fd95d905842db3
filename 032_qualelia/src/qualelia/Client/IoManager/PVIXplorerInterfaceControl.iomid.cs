// Readable names of the PVI Xplorer interface page: a page of the configuration (IGuiSettingsDataSource)
// and a page asking for and showing diagnose answers (IDiagnoseDataReceiver).
global using IGuiSettingsDataSource = iomid;
global using IDiagnoseDataReceiver = iomih;

namespace qualelia.Client.IoManager
{
    // The PVI Xplorer interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (InitControl) and stores its options back (TakeOver); it asks for and shows the
    // connections' diagnose answers (iomih).
    partial class PVIXplorerInterfaceControl
    {
        void iomid.iomax(object data, object context) => InitControl(data, context);

        void iomid.iomay() => TakeOver();

        void iomih.ionl(IDiagnoseProvider provider) => ReInitializeDiag(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdateData(name, id, results);
    }
}

// The page's reset button asks the main window for the connected server's diagnose provider under this name.
public partial class iomjp
{
    public qualelia.IDiagnoseProvider GetActiveIocDoc(bool stopIfRunning) => iomhb(stopIfRunning);
}
