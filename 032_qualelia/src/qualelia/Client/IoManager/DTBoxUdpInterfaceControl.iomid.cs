// The main window under the name the DTBox UDP page asks for its diagnose provider.
global using ProjectManager = iomjp;

namespace qualelia.Client.IoManager
{
    // The DTBox UDP interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (SetDataObject) and stores its port list back (Deactivating); it asks for and shows
    // the connections' diagnose answers (iomih).
    public partial class DTBoxUdpInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => SetDataObject(data, context);

        void iomid.iomay() => Deactivating();

        void iomih.ionl(IDiagnoseProvider provider) => UpdateHWDiagData(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdateHWDiagReply(name, id, results);
    }
}
