using System;

namespace qualelia
{
    /// <summary>
    /// The server's answer to DRT_OpenConnectionStatistics (the OPC server page): its OPC clients, their
    /// groups and items, the reads and value changes served, and the update time in ms (0: none yet).
    /// </summary>
    [Serializable]
    public class OPCStatistics
    {
        public int NrClients { get; set; }
        public int NrGroups { get; set; }
        public int NrItems { get; set; }
        public int NrReads { get; set; }
        public int NrChanges { get; set; }
        public int UpdateTime { get; set; }
    }
}
