namespace qualelia.IoConfiguration
{
    /// <summary>A sub-module of a FLEX device: the name and description the module itself reports.</summary>
    public class FlexSubModuleConfig : ModuleConfig
    {
        public string ModName { get; set; }
        public string ModDescription { get; set; }
    }
}
