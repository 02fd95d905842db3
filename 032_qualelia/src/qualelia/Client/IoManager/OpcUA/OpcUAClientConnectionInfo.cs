/*
 * Holds the latest COpcUAClientConnDiag passed to UpdateInfo and exposes its values as read-only
 * properties. Until a snapshot is set, the properties return placeholders: "?" for text, 0 for
 * counts and times, and an empty string for the data size. Every property re-reads the stored
 * snapshot, so a new one passed to UpdateInfo shows up at once.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.OpcUA
{
    class OpcUAClientConnectionInfo
    {
      
        private COpcUAClientConnDiag diag;
        
        public OpcUAClientConnectionInfo()
        {

        }

        public void UpdateInfo(COpcUAClientConnDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public bool Connected
        {
            get { return Configured && diag.Connected; }
        }

        public string Name
        {
            get { return Configured ? diag.Name : "?"; }
        }

        public string EndPoint
        {
            get { return Configured? diag.Endpoint: "?"; }
        }

        public int NrErrors
        {
            get { return Configured ? diag.NrErrors : 0; }
        }

        public int NrMessages
        {
            get { return Configured ? diag.NrMessages : 0; }
        }

        public int NrKeepAlive
        {
            get { return Configured ? diag.NrKeepAlive : 0; }
        }

        public float ActCycleTime
        {
            get { return Configured? diag.ActCycle : 0; }
        }

        public float AvgCycleTime
        {
            get { return Configured ? diag.AvgCycle : 0; }
        }

        public float MinCycleTime
        {
            // A minimum that is not below float.MaxValue is reported as 0. For example, MinCycle =
            // float.MaxValue gives 0, while MinCycle = 12.5 gives 12.5.
            get { return Configured && diag.MinCycle < float.MaxValue ? diag.MinCycle : 0; }
        }

        public float MaxCycleTime
        {
            get { return Configured ? diag.MaxCycle : 0; }
        }

        public float ActDuration
        {
            get { return Configured ? diag.ActDuration : 0; }
        }

        public float AvgDuration
        {
            get { return Configured ? diag.AvgDuration : 0; }
        }

        public float MinDuration
        {
            // Same float.MaxValue check as MinCycleTime, applied to the duration minimum.
            get { return Configured && diag.MinDuration < float.MaxValue ? diag.MinDuration : 0; }
        }

        public float MaxDuration
        {
            get { return Configured ? diag.MaxDuration : 0; }
        }

        public string DataSize
        {
            // Shows the size followed by the command count in parentheses. For example, DataSize
            // 128 and NrCommands 4 give "128 (4)".
            get { return Configured ? diag.DataSize + " (" + diag.NrCommands + ")" : ""; }
        }
    }
}
