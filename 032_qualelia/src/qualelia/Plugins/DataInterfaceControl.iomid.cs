// The text interface's connections page (qualelia/Plugins/DataInterfaceControl.cs) as a page of the main window's
// panel: it is handed the interface node's interface (iomid: SetInterface, as a DataInterface; it keeps no edits)
// and the diagnose provider and answers (iomih: RequestDiagnostics, ProcessDiagnostics).
using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    public partial class DataInterfaceControl : iomih
    {
        void iomid.iomax(object data, object context) => SetInterface(data is iocarg itf ? new DataInterface(itf) : data, context);

        void iomid.iomay()
        {
        }

        void iomih.ionl(IDiagnoseProvider provider) => RequestDiagnostics(provider);

        void iomih.iomac(string name, int id, object[] results) => ProcessDiagnostics(name, id, results);
    }
}
