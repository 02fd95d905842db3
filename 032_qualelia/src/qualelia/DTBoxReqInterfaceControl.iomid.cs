// The main window under the name the DTBox request page reaches it by (Instance).
global using ClientAndConfigurationHandler = iomjp;

// Namespaces the DTBox request page imports without using a type of them.
namespace qualelia.Drawing { internal static class NamespaceMarker { } }
namespace qualelia.EditorsDX { internal static class NamespaceMarker { } }

namespace qualelia.Client.IoManager
{
    // The DTBox request interface's page as a page of the main window's panel (iomid): it is handed the
    // interface's driver settings (CopyConfig) and writes the edits back (UpdateConfig); it asks for and
    // shows the connections' counters (iomih, and as an IDiagnoseClient: OnStart, OnDiagData).
    internal partial class DTBoxReqInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => CopyConfig(data, context);

        void iomid.iomay() => UpdateConfig();

        void iomih.ionl(IDiagnoseProvider provider) => OnStart(provider);

        void iomih.iomac(string name, int id, object[] results) => OnDiagData(name, id, results);

        void IDiagnoseClient.SetDiagnoseProvider(IDiagnoseProvider provider) => OnStart(provider);

        void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => OnDiagData(key, index, values);
    }
}
