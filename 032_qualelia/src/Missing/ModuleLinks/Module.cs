namespace qualelia.IoConfiguration
{
    /// <summary>The configured module a module link belongs to (ModuleLink.Mod).</summary>
    public class Module
    {
    }
}
