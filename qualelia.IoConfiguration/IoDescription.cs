namespace qualelia.IoConfiguration
{
    /// <summary>Ids of the items of an I/O configuration: an interface is found by its kind and its number among the interfaces of that kind.</summary>
    public static class IoDescription
    {
        /// <summary>The id of the index-th interface (from 0) of that kind.</summary>
        public static int GetIoItemId(PcInterfaceType type, int index)
        {
            return (int)type * 256 + index;
        }

        /// <summary>The interface with that id, null if the configuration has none.</summary>
        public static iocarg FindInterface(iocagx config, int id)
        {
            int index = id % 256;
            foreach (iocarg item in config.iocd)
                if ((int)item.iokf == id / 256 && index-- == 0)
                    return item;
            return null;
        }
    }
}
