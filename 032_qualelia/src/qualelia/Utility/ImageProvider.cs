using qualelia.IoConfiguration;

namespace qualelia.Utility
{
    /// <summary>Images of the I/O manager's pages: the signal tree image (SignalTreeImageList.List) of an interface type or a module type.</summary>
    public static class ImageProvider
    {
        public static int GetImageIndex(PcInterfaceType type)
        {
            return iocarc.ioca(type).ImageIndex;
        }

        /// <summary>The index the module type table keeps (iocalf).</summary>
        public static int GetImageIndex(ModuleType type)
        {
            return iocalf.ioca(type);
        }
    }
}
