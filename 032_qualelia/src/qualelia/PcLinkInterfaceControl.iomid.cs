namespace qualelia
{
    // The PcLink card's page (qualelia/PcLinkInterfaceControl.cs) as a page of the main window's panel: it is handed
    // the card (iomid.iomax: ReadParms) and stores its settings back when it is left or applied (iomay: WriteParms);
    // it asks for its diagnose data (iomih.ionl: IOInterfaceInitialize) and shows the answers (iomac: IODataReceived);
    // IDiagnoseControl drops its requests.
    public partial class PcLinkInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => ReadParms(data, context);

        void iomid.iomay() => WriteParms();

        void iomih.ionl(IDiagnoseProvider provider) => IOInterfaceInitialize(provider);

        void iomih.iomac(string name, int id, object[] results) => IODataReceived(name, id, results);

        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => IODataReceived(text, type, args);
    }
}
