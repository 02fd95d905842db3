using System;

namespace qualelia.IoConfiguration
{
    /// <summary>What a power measurement terminal reports of itself: its full type number and its firmware and hardware versions.</summary>
    [Serializable]
    public class PMMTerminalInfo
    {
        public string FullTypeNr { get; set; }

        public int FWVersion { get; set; }

        public int HWVersion { get; set; }
    }
}
