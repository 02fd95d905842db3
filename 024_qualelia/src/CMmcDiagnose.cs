/*
 * Serializable diagnostics for the CMmc link: message counters, listen state, per-VE and per-BGT
 * entries, a detailed VE record and per-node records. CMmcInfo groups arrays of CMmcVeInfo and
 * CMmcBgtInfo. CMmcFullVeInfo embeds a CMmcMessageDiag and an array of data interface entries.
 * CMmcCNodeInfo lists the VEs attached to a node, each with its own receive and send counts.
 */
using System;

namespace qualelia
{
    [Serializable]
    public class CMmcMessageDiag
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
        public int StopCount;
        public int StopRespCount;

        /// <summary>
        /// Builds a new instance with every counter copied. All fields are ints, so later
        /// increments on the original do not change the copy.
        /// </summary>
        public CMmcMessageDiag Clone()
        {
            return new CMmcMessageDiag()
            {
                RecvCount = RecvCount,
                SendCount = SendCount,
                SeqErrors = SeqErrors,
                WatchdogCount = WatchdogCount,
                WatchdogRespCount = WatchdogRespCount,
                DiscCount = DiscCount,
                DiscRespCount = DiscRespCount,
                ReqCount = ReqCount,
                ReqRespCount = ReqRespCount,
                StopCount = StopCount,
                StopRespCount = StopRespCount
            };
        }
    }

    [Serializable]
    public class CMmcVeInfo
    {
        public string Name;
        public HPCiCPUStatusEnum Status;
        public CMmcVeInfo(string name, HPCiCPUStatusEnum status)
        {
            Name = name;
            Status = status;
        }
    }

    [Serializable]
    public class CMmcInfo
    {
        public bool Active;
        public bool ListenOk;
        public int ListenPortNr;
        public CMmcVeInfo[] VeInfos;
        public CMmcBgtInfo[] BgtInfos;
    }

    [Serializable]
    public class CMmcBgtInfo
    {
        public string Name;
        public string HostVe;
        public string[] BoardType;
        public string[] BoardName;

        /// <summary>
        /// Both arrays are sized to 21 slots, and their elements stay null until the caller fills
        /// them; HostVe keeps its default.
        /// </summary>
        public CMmcBgtInfo(string name)
        {
            Name = name;
            BoardType = new string[21];
            BoardName = new string[21];
        }
    }

    [Serializable]
    public class CMmcFullVeInfo
    {
        [Serializable]
        public class CMmcVeDataInterface
        {
            public int Index; // 0 = analog, 1 = measured, 2 = if free, etc
            public UInt32 MmcOffset;
            public bool IdOk;
            public UInt16 MmcFront;
            public UInt16 MmcSettings;
            public int PCItf;
            public UInt32 PCOffset;
            public int PCSize;
        }
        public string Name;
        public string BgtName;
        public HPCiCPUStatusEnum Status;
        public CMmcMessageDiag MessageDiag;
        public int CNodeNr;
        public bool MeasActive;
        public Int16 MaxNoSignals;
        public Int16 MinMeasCycle;
        public Int16 MaxSignalLoad;

        public DateTime MmcTime;
        public float BackgroundCycleTime;

        public int NrAnalogSignals;
        public int NrDigitalSignals;
        // these are received from the VE at starttime
        public int ActMeasCycle;
        /// <summary>
        /// Null until assigned, because the class has no constructor that allocates it.
        /// </summary>
        public CMmcVeDataInterface[] DataInterfaces;
    }

    [Serializable]
    public class CMmcCNodeInfo
    {
        [Serializable]
        public class CMmcConnectedVe
        {
            public string Name;
            public int RecvCount;
            public int SendCount;
        }
        public int CNodeNr;
        public string IpAddress;
        public int RecvCount;
        public int SendCount;
        public int CrcErrors;
        public int SendRetries;
        public int SendErrors;
        /// <summary>
        /// Null until assigned, because no constructor allocates it; the per-VE counts here sit
        /// alongside the node-wide RecvCount and SendCount.
        /// </summary>
        public CMmcConnectedVe[] ConnectedVes;
    }
}
