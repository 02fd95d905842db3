using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// A DP sniffer as its signal browser (DPSnifferBrowser) edits it: the DPMS device it sniffs with (Connection, whose
    /// address the server gives the diagnose id by), the bus of the device (BusNr, 0 or 1), the sniffer module's kind
    /// (ModuleType; the EtherCAT/PC variants have one bus), the S7 address book of the CPU (CpuType) and the CPU's
    /// DP master system (SelectedStation) whose slaves are browsed, and the settings kept with it (m_oDPSnifferCfg).
    /// </summary>
    internal class IoDpSnifferConfig
    {
        public DPSnifferCfg m_oDPSnifferCfg = new DPSnifferCfg();

        public DpmsModule Connection { get; set; }

        public int BusNr { get; set; }

        public ModuleType ModuleType { get; set; }

        public string CpuType { get; set; } = "";

        public string SelectedStation { get; set; } = "";
    }
}
