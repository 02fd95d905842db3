/*
 * Extends the cycle diagnostics of one OPC client connection with its server name, redundancy
 * state, counters and duration statistics.
 */
using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of an OPC client connection (cycle times and read durations in ms).</summary>
    [Serializable]
    public class COpcClientConnDiag : CCycleConnDiag
    {
        public int Id { get; set; }
        public string ServerName { get; set; }
        public bool IsRedundant { get; set; }
        public bool IsActive { get; set; }
        public int NrErrors { get; set; }
        public int NrMessages { get; set; }
        public float ActDuration { get; set; }
        public float AvgDuration { get; set; }
        /// <summary>
        /// Starts at float.MaxValue, not 0, and keeps that value until a minimum duration is set.
        /// </summary>
        public float MinDuration { get; set; } = float.MaxValue;
        public float MaxDuration { get; set; }
        public int DataSize { get; set; }
        public int NrItems { get; set; }
    }
}
