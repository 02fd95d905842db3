/*
 * Exposes diagnostics for one OPC client connection, read from a diagnostics object handed in
 * through UpdateInfo. Until an object is supplied, or after null is supplied, every property
 * returns a fixed fallback instead of throwing: false, -1, "?", 0 or an empty string. Each
 * property reads the stored object again on every access.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class OpcClientConnectionInfo
    {
        /// <summary>
        /// Null means the connection is not configured, and Configured derives from exactly that
        /// check.
        /// </summary>
        private COpcClientConnDiag diag;
        public OpcClientConnectionInfo()
        {
        }
        /// <summary>
        /// Replaces the stored object; passing null sends every property back to its fallback
        /// value.
        /// </summary>
        public void UpdateInfo(COpcClientConnDiag diag)
        {
            this.diag = diag;
        }
        public bool Configured
        {
            get { return this.diag != null; }
        }
        /// <summary>
        /// The Configured check comes first, so diag is never dereferenced while it is null.
        /// </summary>
        public bool Connected
        {
            get { return Configured && diag.Connected; }
        }
        public bool IsRedundant
        {
            get { return Configured && diag.IsRedundant; }
        }
        public bool IsActive
        {
            get { return Configured && diag.IsActive; }
        }
        public int Id
        {
            get {
                // -1 marks an unconfigured connection, so callers can tell it apart from a real
                // id.
                if (!Configured)
                    return -1;
                return diag.Id; }
        }
        public string Name
        {
            get {
                // "?" serves as a visible placeholder in the name fields.
                if (Configured)
                    return diag.Name;
                return "?"; }
        }
        public string ServerName
        {
            get
            {
                if (Configured)
                    return diag.ServerName;
                return "?";
            }
        }
        /// <summary>
        /// Counts and all cycle and duration times report 0 when unconfigured.
        /// </summary>
        public int NrErrors
        {
            get {
                if (Configured)
                    return diag.NrErrors;
                return 0; }
        }
        public int NrMessages
        {
            get
            {
                if (Configured)
                    return diag.NrMessages;
                return 0;
            }
        }
        public float ActCycleTime
        {
            get
            {
                if (Configured)
                    return diag.ActCycle;
                return 0;
            }
        }
        public float AvgCycleTime
        {
            get
            {
                if (Configured)
                    return diag.AvgCycle;
                return 0;
            }
        }
        public float MinCycleTime
        {
            get
            {
                // A minimum still equal to float.MaxValue is reported as 0, so that value never
                // reaches callers.
                if (Configured && diag.MinCycle < float.MaxValue)
                    return diag.MinCycle;
                return 0;
            }
        }
        public float MaxCycleTime
        {
            get
            {
                if (Configured)
                    return diag.MaxCycle;
                return 0;
            }
        }
        public float ActDuration
        {
            get {
                if (Configured)
                    return diag.ActDuration;
                return 0; }
        }
        public float AvgDuration
        {
            get
            {
                if (Configured)
                    return diag.AvgDuration;
                return 0;
            }
        }
        public float MinDuration
        {
            get
            {
                // Same float.MaxValue rule as MinCycleTime.
                if (Configured && diag.MinDuration < float.MaxValue)
                    return diag.MinDuration;
                return 0;
            }
        }
        public float MaxDuration
        {
            get
            {
                if (Configured)
                    return diag.MaxDuration;
                return 0;
            }
        }
        public string DataSize
        {
            get
            {
                // A DataSize of 512 with 8 items yields "512 (8)"; unconfigured yields an empty
                // string.
                if (Configured)
                    return diag.DataSize.ToString() + " (" + diag.NrItems + ")";
                return "";
            }
        }

    }
}
