namespace qualelia.IoConfiguration
{
    /// <summary>A FLEX network device (ModuleType.FlexNetworkDevice): a module group whose modules are FLEX sub-modules.</summary>
    public class FlexModuleConfig : ModuleGroupConfig
    {
        public FlexModuleConfig()
        {
            ModuleType = ModuleType.FlexNetworkDevice;
        }
    }
}
