using qualelia.IoConfiguration;

// The signal tree image (SignalTreeImageList.List) of a module type or an interface type, as the
// profile import shows a profile type's icon: the image indexes the I/O configuration's type tables
// keep, as ImageProvider looks them up.
internal static class SignalTreeImageListIndex
{
    extension(SignalTreeImageList)
    {
        public static int MapModuleTypeToIndex(ModuleType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }

        public static int MapPcInterfaceTypeToIndex(PcInterfaceType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }
}
