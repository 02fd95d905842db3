namespace qualelia.Client.IoManager.BachmannM1
{
    // The M1 Xplorer interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (ReadConfig) and stores its options back (WriteConfig); it asks for and shows the
    // connections' diagnose answers (iomih).
    public partial class M1XplorerInterfaceControl
    {
        void iomid.iomax(object data, object context) => ReadConfig(data, context);

        void iomid.iomay() => WriteConfig();

        void iomih.ionl(IDiagnoseProvider provider) => RequestData(provider);

        void iomih.iomac(string name, int id, object[] results) => PaintData(name, id, results);
    }
}
