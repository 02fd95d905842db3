namespace qualelia.Profinet
{
    // The CP1616 (PROFINET controller) interface's page as a page of the main window's panel: it is handed the
    // interface's configuration (iomid: SetOwner) and the diagnose provider, then the answers (iomih).
    public partial class CP1616InterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => SetOwner(data, context);

        void iomid.iomay() { }

        void iomih.ionl(IDiagnoseProvider provider) => UpdateConfigPage(provider);

        void iomih.iomac(string name, int id, object[] results) => DisplayDiagInfo(name, id, results);
    }
}
