// The DPMS bus page as a page of the main window, shown for a bus node (0 or 1) of a DPMS module: handed the module and
// the bus (iomid), it asks for the device status and the bus diagnostics and shows the answers to its request (iomih).
internal partial class DpmsBusControl
{
    void iomid.iomax(object data, object context) => AssignObject(data, context);

    void iomid.iomay() => ReleaseObject();

    void iomih.ionl(qualelia.IDiagnoseProvider provider) => SetupDiagnoseRequests(provider);

    void iomih.iomac(string name, int id, object[] results) => ProcessDiagnoseResult(name, id, results);
}
