namespace qualelia.IoConfiguration
{
    /// <summary>What the link configurations know of module types: the name of a type as the user reads it.</summary>
    public static partial class LinkConfigs
    {
        public static string GetTypeName(ModuleType type)
        {
            return Global.TextForModuleType(type);
        }
    }
}
