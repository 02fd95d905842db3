using System.Collections;

// The CPU page of an X-Pact advanced request group as the group page (iomto) drives it: after the group
// request it adds its own (iopn: AddCommands) and takes the answers (iopo: UpdateFromResponses); the rack
// it shows is chosen with SetRack. As a page of its own (IDiagnosticsControl) it asks for and shows the
// same answers.
public partial class XPAdvCPUControl : iomtn
{
    int diagRequestId = -1;

    void iomtn.iopn(ArrayList requests) => AddCommands(requests);

    void iomtn.iopo(object[] returnedData) => UpdateFromResponses(returnedData);

    void iomih.ionl(qualelia.IDiagnoseProvider provider)
    {
        if (provider == null)
            return;
        ArrayList requests = new ArrayList();
        AddCommands(requests);
        diagRequestId = provider.SetRequests((qualelia.DiagnoseRequest[])requests.ToArray(typeof(qualelia.DiagnoseRequest)), 500);
    }

    void iomih.iomac(string name, int id, object[] results)
    {
        if (id == diagRequestId)
            UpdateFromResponses(results);
    }
}
