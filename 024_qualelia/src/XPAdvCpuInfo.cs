/*
 * Serializable pairing of full CPU information with per-slot rack details.
 */
using System;

namespace qualelia
{
    [Serializable]
    public class XPAdvCpuInfo
    {
        public CHPCiFullCPUInfo CpuInfo;
        public CHPCiSlotInfo[] RackInfo;
    }
}
