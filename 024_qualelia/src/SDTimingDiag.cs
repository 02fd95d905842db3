using System;

namespace qualelia
{
    /// <summary>
    /// The timing of a Simadyn D (FOB-SD) link as the server measures it: the acquisition time base, the
    /// sampling efficiency in percent and, per channel of the link (64), whether its data came in time.
    /// </summary>
    [Serializable]
    public class SDTimingDiag
    {
        public const int ChannelCount = 64;

        [Serializable]
        public class SDChannelTiming
        {
            /// <summary>False while the channel is not in use (its row shows "??").</summary>
            public bool Valid;
            public string PNName = "";
            public int ValidData;
            public uint ValidDataCounter;
        }

        public int Timebase;
        public int SamplingEff;
        public SDChannelTiming[] Channels = new SDChannelTiming[ChannelCount];
    }

    /// <summary>The request and acknowledge counts of one command channel of a FOB-SD link.</summary>
    [Serializable]
    public class SDReqChannelDiagInfo
    {
        public uint ReqBits;
        public uint ReqFloats;
        public uint AckBits;
        public uint AckFloats;
    }

    /// <summary>
    /// The channels of a Simadyn D board group found by a name search (pattern of 8 characters, '?'
    /// any character): the board group's type name, name, software version, cycle time and error code.
    /// </summary>
    [Serializable]
    public class SDDiagChannelList
    {
        [Serializable]
        public class SDDiagChannel
        {
            public string ChannelName { get; set; } = "";
            public string BgtName { get; set; } = "";
            public string PNName { get; set; } = "";
            public int Length { get; set; }
            public string Mode { get; set; } = "";
            public string Status { get; set; } = "";
        }

        public string BgtName = "";
        public string BgName = "";
        public string SoftwareVersion = "";
        public int CycleTime;
        public int ErrorCode;
        public System.Collections.Generic.List<SDDiagChannel> Channels = new System.Collections.Generic.List<SDDiagChannel>();
    }
}
