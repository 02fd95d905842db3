using qualelia;

namespace qualelia.IoConfiguration
{
    /// <summary>Clock synchronisation modes of the acquisition (the time sync page's choices and the server's report).</summary>
    public enum TimeSyncMode
    {
        None = 0,
        DCF77 = 1,
        IRIG = 2,
        PTPv2 = 3,
        HPCi = 4,
        qualelia = 5,
        NTP_Windows = 6,
        NTPWindows = NTP_Windows,
        Iec1131Ut3 = 7,
        PTPMaster = 8,
        DiagMaster = 9,
        Ptp = PTPv2,
        CytaRioTimestamp = 10,
    }

    public class PTPOptions
    {
        /// <summary>The acquisition is the PTP master clock of the network.</summary>
        public bool IsMaster { get; set; }
    }

    public partial class IoConfigurationData
    {
        public TimeSyncSettings TimeSync { get; } = new TimeSyncSettings();
    }

    /// <summary>DCF77 settings of the two clock inputs: the signal, its active level, time base and summer time.</summary>
    public class TimeSyncSettings
    {
        public SignalId[] DCF77Signal { get; } = { SignalId.Unassigned, SignalId.Unassigned };
        public ushort[] DCF77ActiveLvl { get; } = new ushort[2];
        public bool[] DCF77WithTimeBase { get; } = new bool[2];
        public bool[] DCF77UseSummerTime { get; } = new bool[2];

        public bool HasDCF77Signal(int input)
        {
            return DCF77Signal[input] != SignalId.Unassigned;
        }
    }

    /// <summary>Key of a PC interface: its type and number.</summary>
    public struct PcInterfaceKey
    {
        public PcInterfaceType Type;
        public int Nr;

        public static PcInterfaceKey Create(PcInterfaceType type, int nr)
        {
            return new PcInterfaceKey { Type = type, Nr = nr };
        }
    }
}
