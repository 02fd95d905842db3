using System;

namespace qualelia
{
    /// <summary>Message counters of the link to one HPCi (or XPAdv) CPU.</summary>
    [Serializable]
    public class CHPCiMessageDiag
    {
        public int RecvCount;
        public int SendCount;
        public int SeqErrors;
        public int WatchdogCount;
        public int WatchdogRespCount;
        public int DiscCount;
        public int DiscRespCount;
        public int ReqCount;
        public int ReqRespCount;
    }

    /// <summary>One CPU of the HPCi CPU list (or of an XPAdv group).</summary>
    [Serializable]
    public class CHPCiCPUInfo
    {
        /// <summary>Controller and CPU as one name, e.g. "controller\cpu".</summary>
        public string FullName = string.Empty;
        public string ControllerName = string.Empty;
        public string CpuName = string.Empty;
        public HPCiCPUStatusEnum Status;
    }

    /// <summary>The HPCi CPU list: the multicast address the server listens on and one entry per CPU.</summary>
    [Serializable]
    public class CHPCiInfo
    {
        public string MulticastAddress = string.Empty;
        public int MulticastPortNr;
        public bool MulticastOK;
        public CHPCiCPUInfo[] CpuInfos = new CHPCiCPUInfo[0];
    }

    /// <summary>Everything the server knows of one HPCi (or XPAdv) CPU.</summary>
    [Serializable]
    public class CHPCiFullCPUInfo
    {
        /// <summary>One data interface of the CPU and the PC interface (PhysId value) it is mapped to.</summary>
        [Serializable]
        public class CHPCiCPUDataInterface
        {
            public string Name = string.Empty;
            public int TimeClass;
            public int HPCiItfType;
            public UInt32 HPCiOffset;
            public int HPCiSize;
            public UInt32 PCItf;
            public UInt32 PCOffset;
            public int PCSize;
            public bool PCSwap;
        }

        public string FullName = string.Empty;
        public HPCiCPUStatusEnum Status;
        public int NrOfResources;
        /// <summary>Cycle of each time class in µs (the I/O manager shows the first four).</summary>
        public int[] TimeClassCycle = new int[4];
        public float CpuLoad;
        public float AgentLoad;
        /// <summary>Agent version packed in the top three bytes, e.g. 0x02050300 is 2.5.3.</summary>
        public UInt32 VersionNr;
        public int NrOfRequestedSignals;
        public DateTime HPCiTime;
        public string IPAddress = string.Empty;
        public int IPPortNr;
        public CHPCiMessageDiag MessageDiag = new CHPCiMessageDiag();
        public CHPCiCPUDataInterface[] DataInterfaces = new CHPCiCPUDataInterface[0];
    }

    /// <summary>
    /// One slot of a rack: BoardType 0 is free, 1 is a CPU whose Name is "label;state", any other
    /// type is a board showing its Name.
    /// </summary>
    [Serializable]
    public class CHPCiSlotInfo
    {
        public int BoardType;
        public string Name;

        public CHPCiSlotInfo(int boardType, string name)
        {
            BoardType = boardType;
            Name = name;
        }
    }
}
