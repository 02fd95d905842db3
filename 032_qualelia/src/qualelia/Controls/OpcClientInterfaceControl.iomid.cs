// The OPC client interface page (qualelia/Controls/OpcClientInterfaceControl.cs) as a page of the main window's
// panel: it is handed the interface (iomid: CreateInterface, its edits written back by UpdateRdData) and the
// diagnose provider and answers (iomih: OnEnable, UpdateRequest).
namespace qualelia.Controls
{
    public partial class OpcClientInterfaceControl : iomid
    {
        void iomid.iomax(object data, object context) => CreateInterface(data, context);

        void iomid.iomay() => UpdateRdData();

        void iomih.ionl(IDiagnoseProvider provider) => OnEnable(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdateRequest(name, id, results);
    }
}
