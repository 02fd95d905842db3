namespace qualelia.IoConfiguration
{
    /// <summary>A generic module of a configuration data set (the module a DPMS device's configuration files are read into); its tree image is its type's.</summary>
    public class GenericModuleConfig : ModuleConfig
    {
        public int ImageIndex
        {
            get { return iocalf.ioca(ModuleType); }
        }
    }
}
