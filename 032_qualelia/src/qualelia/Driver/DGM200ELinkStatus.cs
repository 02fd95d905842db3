using System;

namespace qualelia.Driver
{
    /// <summary>
    /// The state of one link of a DGM200E interface as the server answers IRT.DGM200ELinkStatusRequest: whether it
    /// is active, its network adapter (null when the server found none) and the frames received and sent.
    /// </summary>
    [Serializable]
    public class DGM200ELinkStatus
    {
        public bool Active { get; set; }
        public NdisStatus NdisStatus { get; set; }
        public uint RecOK { get; set; }
        public uint SndOK { get; set; }
    }
}
