using System;

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>
    /// How a qualeliaNet-E image is sent: its total size in bytes, and either in fragments (size and
    /// number of fragments) or whole, several images to a frame. The image description editor changes it in place.
    /// </summary>
    [Serializable]
    public class IBANETECFG_IMG_DESCR
    {
        public uint TotalSizeOfImage { get; set; }
        public bool Fragmented { get; set; }
        public ushort FragmentSize { get; set; }
        public ushort NumOfFragments { get; set; }
        public ushort NumOfImagesAFrame { get; set; }
    }
}
