using System;
using System.Net;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of a DT box control connection: watchdog telegrams and their update times (ms;
    /// a minimum never measured stays at float.MaxValue).</summary>
    [Serializable]
    public class DTBoxControlConnDiag
    {
        public int Id { get; set; }
        public IPEndPoint Endpoint { get; set; }
        public bool Connected { get; set; }
        public bool FailoverEnabled { get; set; }
        public bool ActiveController { get; set; }
        public int FailoverCount { get; set; }
        public int WDReceived { get; set; }
        public int InvalidMsg { get; set; }
        public float WDActUpdate { get; set; }
        public float WDAvgUpdate { get; set; }
        public float WDMinUpdate { get; set; } = float.MaxValue;
        public float WDMaxUpdate { get; set; }
    }
}
