using System;

namespace qualelia.Driver
{
    /// <summary>EGD diagnostics of the server: the interface's error counters and one entry per exchange.</summary>
    [Serializable]
    public class CEgdDiag
    {
        public uint InvalidMessageCounter { get; set; }
        public uint InvalidLengthCounter { get; set; }
        public uint NoMoreFreeExchangesCounter { get; set; }
        public CEgdExchange[] Exchanges { get; set; } = new CEgdExchange[0];

        /// <summary>One consumed exchange; the flags are 0 (off) or not 0 (on), addresses lowest byte first.</summary>
        [Serializable]
        public class CEgdExchange
        {
            public uint Connected { get; set; }
            public uint Locked { get; set; }
            public uint IsMulticast { get; set; }
            public uint RecMessageCounter { get; set; }
            public uint RecSeqErrorCounter { get; set; }
            public uint RecLen { get; set; }
            public uint RecSourceAddr { get; set; }
            public uint ProducerID { get; set; }
            public uint ExchangeID { get; set; }
            public uint UniMulticastErrorCounter { get; set; }
            public uint JoinMultiCastErrorCounter { get; set; }
            public uint ConnectionIndex { get; set; }
        }
    }
}
