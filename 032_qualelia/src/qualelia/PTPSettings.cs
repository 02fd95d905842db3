// The time sync pages reach the main window (its diagnose provider) under this name.
global using IOManagerApp = iomjp;

namespace qualelia
{
    /// <summary>
    /// The PTP master settings of the time synchronisation (TimeSyncConfig.PTP): the network interface
    /// (its NDIS name), the PTP domain, the alternate mode and the expert factors Ai and Ap.
    /// </summary>
    public class PTPSettings
    {
        public string Interface { get; set; } = "";
        public int Domain { get; set; }
        public bool UseAlternateMode { get; set; }
        public float Ai { get; set; }
        public float Ap { get; set; }
    }
}
