// Names the MQTT diagnose grid (qualelia.Gui.MqttDiagGrid) uses for classes the I/O manager holds under
// others: the module whose signals it lists (iocalv; its Id keys the saved layout), the link direction
// of the signals (iocahb) and the saved column layout of a diagnose grid (GridViewAppearance, which
// saves the layout when a column is dragged).
global using IBDevice = iocalv;
global using ParentFilter = iocahb;
global using GridDragDropManager = qualelia.IoConfiguration.GridViewAppearance;

public static class MqttDiagJoins
{
    extension(iocalv module)
    {
        /// <summary>The module's number, the key of its grids' saved layouts.</summary>
        public int Id => module.ModuleNr;
    }
}

// Namespaces the MQTT diagnose grid's designer half imports without using a type of them.
namespace qualelia.Data.Interfaces.Client { internal static class NamespaceMarker { } }
namespace qualelia.CloudUploader { internal static class NamespaceMarker { } }
