using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of a scanCONTROL sensor connection: profiles read and their update times in ms.</summary>
    [Serializable]
    public class CScanControlConnDiag
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string DeviceName { get; set; }
        public bool Connected { get; set; }
        public uint ProfileCount { get; set; }
        public uint MissedProfileCount { get; set; }
        public uint ReadErrors { get; set; }
        public float ActUpdate { get; set; }
        public float AvgUpdate { get; set; }
        public float MinUpdate { get; set; } = float.MaxValue;
        public float MaxUpdate { get; set; }
    }
}
