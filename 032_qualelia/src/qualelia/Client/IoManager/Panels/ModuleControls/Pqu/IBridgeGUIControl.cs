using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>The page a PQU signal table (BridgeGUIEditList) belongs to: the type of the module it shows.</summary>
    internal interface IBridgeGUIControl
    {
        ModuleType IOModuleType { get; }
    }
}
