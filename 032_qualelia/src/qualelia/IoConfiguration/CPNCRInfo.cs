using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A communication relation (input or output) of a PROFINET AR: frame id, cycle counter, data and
    /// transfer status bytes, data length, send cycle and watchdog time (µs) and the measured cycle
    /// jitter (ns; all zero while there are no statistics).
    /// </summary>
    [Serializable]
    public class CPNCRInfo
    {
        public ushort FrameId { get; set; }
        public ushort CyclicCnt { get; set; }
        public byte DataStatus { get; set; }
        public byte TransferStatus { get; set; }
        public ushort DataLength { get; set; }
        public uint SendCycleUs { get; set; }
        public uint TimeoutUs { get; set; }
        public uint JitterMinNs { get; set; }
        public uint JitterAvgNs { get; set; }
        public uint JitterMaxNs { get; set; }
    }
}
