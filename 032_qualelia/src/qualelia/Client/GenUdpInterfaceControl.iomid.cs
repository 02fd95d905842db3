namespace qualelia.Client
{
    // The generic UDP interface's page (qualelia/Client/IoManager/GenUdp/GenUdpInterfaceControl.cs) as a page of the
    // main window's panel: it is handed the interface (iomid.iomax: SetInterface) and stores its ports back when it
    // is left or applied (iomay: SaveSettings); it asks for its diagnose data (iomih.ionl: RefreshDiagnosticData) and
    // shows the answers (iomac: UpdateDiagnose); IDiagnoseControl drops its requests.
    partial class GenUdpInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => SetInterface(data, context);

        void iomid.iomay() => SaveSettings();

        void iomih.ionl(IDiagnoseProvider provider) => RefreshDiagnosticData(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdateDiagnose(name, id, results);

        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => UpdateDiagnose(text, type, args);
    }
}
