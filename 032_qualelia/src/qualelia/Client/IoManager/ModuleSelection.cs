namespace qualelia.Client.IoManager
{
    /// <summary>The module choice a module type selector is asked to select (IModuleTypeSelector.TrySelect). No file calls a member of it.</summary>
    public class ModuleSelection
    {
    }
}
