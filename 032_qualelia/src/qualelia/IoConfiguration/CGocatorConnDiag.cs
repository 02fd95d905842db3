using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of one Gocator sensor connection: state, telegrams read and failed, update times in ms.</summary>
    [Serializable]
    public class CGocatorConnDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public int ReadOk { get; set; }
        public int UnkErrors { get; set; }
        public int ReadErrors { get; set; }
        public float ActUpdate { get; set; }
        public float AvgUpdate { get; set; }
        public float MinUpdate { get; set; } = float.MaxValue;
        public float MaxUpdate { get; set; }
    }
}
