using System;

namespace qualelia
{
    /// <summary>The request state of one HPCi CPU: its status, its error text and the signals it refused.</summary>
    [Serializable]
    public class CHPCiCPURequestInfo
    {
        public string FullName = string.Empty;
        public HPCiRequestStatusEnum RequestStatus;
        public string GlobalError = string.Empty;
        public string[] SignalErrors = new string[0];
    }

    /// <summary>
    /// What the validation dialog shows while the server sets up the HPCi signal requests: one
    /// entry per CPU and the seconds left before the server decides (AutoDisable: it disables the
    /// invalid requests and continues).
    /// </summary>
    [Serializable]
    public class CHPCiRequestInfo
    {
        public CHPCiCPURequestInfo[] CpuInfos = new CHPCiCPURequestInfo[0];
        public int HPCiTimeout = 10;
        public int SecondsRemaining;
        public bool AutoDisable;
        public bool GlobalError;

        /// <summary>True when every CPU reports RequestOK.</summary>
        public bool AllOk
        {
            get
            {
                foreach (CHPCiCPURequestInfo cpu in CpuInfos)
                    if (cpu.RequestStatus != HPCiRequestStatusEnum.RequestOK)
                        return false;
                return !GlobalError;
            }
        }
    }
}
