// The Gocator interface's page (qualelia/Client/IoManager/Gocator/iomaib.cs) as a page of the main window's panel: it
// is handed the interface, whose settings it edits (iomid.iomax: LoadData), stores them back when it is left or
// applied (iomay: ApplyData), asks for its diagnose data (iomih.ionl: RequestDiagnose) and shows the answers
// (iomac: OnDiagnoseMessage).
public partial class GocatorInterfaceControl : iomid, iomih
{
    void iomid.iomax(object data, object context) => LoadData(data, context);

    void iomid.iomay() => ApplyData();

    void iomih.ionl(qualelia.IDiagnoseProvider provider) => RequestDiagnose(provider);

    void iomih.iomac(string name, int id, object[] results) => OnDiagnoseMessage(name, id, results);
}
