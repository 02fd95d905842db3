using System;

// Readable qualelia.IoConfiguration types the I/O manager's pages use and no other folder declares.

namespace qualelia.IoConfiguration
{
    /// <summary>The network adapters of the server: display names and the NDIS names they are stored by, same order.</summary>
    [Serializable]
    public class NdisAdaptersList
    {
        public string[] Names = new string[0];
        public string[] NdisNames = new string[0];
    }

    /// <summary>
    /// The server's report on its clock synchronisation: the mode, whether it is active and the
    /// clock is synchronised (Valid), the offset to the source (ms), the clock adjustment (ppm)
    /// and the source's own diagnosis.
    /// </summary>
    [Serializable]
    public class CTimeSyncInfo
    {
        public TimeSyncMode Mode;
        public bool Active;
        public bool Valid;
        public double OffsetFromSource;
        public double SysClockAdjustment;
        public object SourceDiag;

        public string GetStatus()
        {
            if (!Active)
                return "Not active";
            return Valid ? "Synchronized" : "Not synchronized";
        }

        /// <summary>A time of the report as the pages show it; none (MinValue) shows as "-".</summary>
        public string FormatTime(DateTime time)
        {
            return time == DateTime.MinValue ? "-" : time.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>
    /// A signal of an HPCi address book: its name, data type, logical address, comments, KKS name parts
    /// (KName, KKName, SName) and, for CC100 signals, the time class and bit number. Properties, so the
    /// symbol browser's grid shows them.
    /// </summary>
    [Serializable]
    public class CHPCiSignal
    {
        public string Name { get; set; } = "";
        public DataType Type { get; set; }
        public string LogicalAddress { get; set; } = "";
        public string Comment1 { get; set; } = "";
        public string Comment2 { get; set; } = "";
        public string KName { get; set; } = "";
        public string KKName { get; set; } = "";
        public string SName { get; set; } = "";
        public bool IsCC100Signal { get; set; }
        public int cc100TimeClass { get; set; }
        public int cc100BitNr { get; set; }

        /// <summary>The data type as the symbol browser's grid shows it (e.g. REAL, BOOL).</summary>
        public string DataTypeAsString
        {
            get { return Type.ConvertToString(); }
        }

        public bool HasKKSName
        {
            get { return !string.IsNullOrEmpty(KName) || !string.IsNullOrEmpty(KKName) || !string.IsNullOrEmpty(SName); }
        }

        public string GetFullSymbolName()
        {
            return Name;
        }
    }

    /// <summary>A module whose number of analog and digital signals the user sets.</summary>
    public interface IVariableNrSignalsModule
    {
        int NrAnalogSignals { get; set; }
        int NrDigitalSignals { get; set; }
    }
}
