using System;
using System.Collections.Generic;

namespace qualelia
{
    /// <summary>
    /// Diagnose data of a FOB-SDe/TDCe link (DiagnoseRequestType.FobSTeLinkDiag) as the driver reports it: per time
    /// class the cycle time (0.1 µs) and the share of valid transfers in % (255: none), the transfer durations (µs),
    /// dropped transfers and automatic inits, and the DMA and image generator statistics (arrays: actual, minimum,
    /// maximum; imageGenReg bit 30: running, bits 16-19 dropped images).
    /// </summary>
    [Serializable]
    public class CFobSTeLinkDiag
    {
        public uint[] cycleTimes = new uint[5];
        public uint[] validTransfers = new uint[5];
        public uint transferDurationAct;
        public uint transferDurationMax;
        public uint droppedTransfers;
        public uint autoInits;
        public uint imageGenReg;
        public uint[] blocksProcessedFromLink = new uint[3];
        public uint blocksInDMABuffer;
        public uint counterCopy;
        public uint counterZeroNoDataInDMABuffer;
        public uint imageSampleRate;
        public uint imageSize;
        public uint dmaRxBufferSize;
        public uint dmaRxBufferElementSize;
    }

    /// <summary>
    /// A channel the partner station of a FOB-SDe/TDCe link transfers: its two-letter name (low byte first), type
    /// (0 SER05, 1/2 data, 4 ASCII), time class, data size, CPU time (0.1 µs) and error code.
    /// </summary>
    [Serializable]
    public class CFobSTeChannelDiag
    {
        public int ChannelIndex { get; set; }
        public ushort Name { get; set; }
        public byte Type { get; set; }
        public byte TC { get; set; }
        public ushort DataSize { get; set; }
        public uint CpuTime { get; set; }
        public ushort ErrorCode { get; set; }
    }

    /// <summary>
    /// The active channels of a FOB-SDe/TDCe link (DiagnoseRequestType.FobSTeActiveChannelsDiag) in ascending index
    /// order, and the time bases of the time classes (0.1 µs).
    /// </summary>
    [Serializable]
    public class CFobSTeActiveChannelsDiag
    {
        public List<CFobSTeChannelDiag> Channels { get; set; } = new List<CFobSTeChannelDiag>();
        public int[] TimeClasses { get; set; } = new int[0];
    }

    /// <summary>The partner station of a FOB-SDe/TDCe link (DiagCommandType.FobSTeSystemInfo): names, version, cycle, memory, channels.</summary>
    [Serializable]
    public class CFobSTeSystemInfo
    {
        public string RackName { get; set; } = "";
        public string Name { get; set; } = "";
        public string SwVersion { get; set; } = "";
        public int CycleTime { get; set; }
        public int MemorySize { get; set; }
        public int FreeMemorySize { get; set; }
        public int NrChannels { get; set; }
    }
}
