namespace qualelia.Client.IoManager.Gui
{
    // The Sigmatek interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (InitInterface) and stores its options back (ApplyInterface); it asks for and shows the
    // connections' diagnose answers (iomih).
    partial class SigmatekInterfaceControl
    {
        void iomid.iomax(object data, object context) => InitInterface(data, context);

        void iomid.iomay() => ApplyInterface();

        void iomih.ionl(IDiagnoseProvider provider) => GetRequests(provider);

        void iomih.iomac(string name, int id, object[] results) => ReceiveResult(name, id, results);
    }
}
