using System;

namespace qualelia.Driver
{
    /// <summary>
    /// Counters of a DGM200E link (DiagnoseRequestType.GetLinkDiag): whether the link is active and its
    /// network adapter open, frames sent and received (by kind) and the ones dropped or faulty.
    /// </summary>
    [Serializable]
    public class DGM200ELinkDiag
    {
        public bool IsActive { get; set; }
        public bool IsOpen { get; set; }
        public ulong SndOK { get; set; }
        public ulong SndDropped { get; set; }
        public ulong RecOK { get; set; }
        public ulong RecDropped { get; set; }
        public ulong RecData { get; set; }
        public ulong RecConfig { get; set; }
        public ulong RecSync { get; set; }
        public ulong RecEcho { get; set; }
        public ulong ChecksumError { get; set; }
        public ulong TypeMismatch { get; set; }
        public ulong InvalidFrameType { get; set; }
    }
}
