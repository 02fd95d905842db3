using System;

namespace qualelia
{
    /// <summary>The network adapter a DGM200E link uses (DiagCommandType.DGM200EGetLinkInfo): active, its name and NDIS name.</summary>
    [Serializable]
    public class DGM200ELinkInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string NdisName { get; set; }
    }
}
