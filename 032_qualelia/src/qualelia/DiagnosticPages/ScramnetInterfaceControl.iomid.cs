namespace qualelia.DiagnosticPages
{
    // The Scramnet card's page (qualelia/DiagnosticPages/ScramnetInterfaceControl.cs) as a page of the main window's
    // panel: it is handed the card (iomid.iomax: DoSetModule; its swap mode is stored as it is chosen, so leaving the
    // page stores nothing more), asks for its diagnose data (iomih.ionl: DiagProviderChanged) and shows the answers
    // (iomac: DoSetDiagnoseValue).
    public partial class ScramnetInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => DoSetModule(data, context);

        void iomid.iomay() { }

        void iomih.ionl(IDiagnoseProvider provider) => DiagProviderChanged(provider);

        void iomih.iomac(string name, int id, object[] results) => DoSetDiagnoseValue(name, id, results);
    }
}
