using qualelia.IoConfiguration;

namespace qualelia.Utility
{
    /// <summary>Conversions of configuration values for the I/O manager's forms: a module type's image in the signal tree images (SignalTreeImageList.List).</summary>
    public static class Conversions
    {
        /// <summary>The index the module type table keeps (iocalf), as ImageProvider gives it.</summary>
        public static int GetIndexForModuleType(ModuleType type)
        {
            return iocalf.ioca(type);
        }
    }
}
