using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The server's answer to the version request of a PROFINET decoupling device (DiagnoseRequestType.PNDiagVersionInfo):
    /// its licence mask (bit 0: redundancy) and, per signal kind, how many signals it takes and how many are configured.
    /// </summary>
    [Serializable]
    public class CPNDeviceVersionInfo
    {
        public int Licenses;
        public int AnalogInMax, AnalogInUsed, DigitalInMax, DigitalInUsed;
        public int AnalogOutMax, AnalogOutUsed, DigitalOutMax, DigitalOutUsed;
    }
}
