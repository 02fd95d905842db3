/*
 * Wraps one optional CSigmatekConnDiag as a grid row. A null diagnosis marks the row unconfigured.
 * Every property then returns "?", 0 or false instead of reading it, and UpdateInfo swaps the
 * diagnosis in place.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Sigmatek
{
    class SigmatekConnectionInfo
    {
        CSigmatekConnDiag diag;

        public SigmatekConnectionInfo()
        {
           
        }

        public void UpdateInfo(CSigmatekConnDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public bool Connected
        {
            get {return Configured && diag.Connected; }
        }


        public string Name
        {
            get { return (Configured) ? diag.Name : "?"; }
        }

        public int Errors
        {
            get { return (Configured) ? diag.ReadErrors : 0; }
        }

        public int UpdateTime
        {
            get { return (Configured) ? diag.UpdateTime : 0; }
        }

        public float ActUpdateTime
        {
            get { return (Configured) ? diag.ActUpdateTime : 0; }
        }

        public float ActCycleTime
        {
            get { return (Configured) ? diag.ActCycle : 0; }
        }

        public float AvgCycleTime
        {
            get { return (Configured) ? diag.AvgCycle : 0; }
        }

        public float MinCycleTime
        {
            // A MinCycle still at float.MaxValue is reported as 0.
            get { return (Configured && diag.MinCycle < float.MaxValue) ? diag.MinCycle : 0;  }
        }

        public float MaxCycleTime
        {
            get { return (Configured) ? diag.MaxCycle : 0; }
        }

        public int DataSize
        {
            get { return (Configured) ? diag.DataSize : 0; }
        }

        public bool IsOverload
        {
            // Overloaded when the update time is below the average cycle: UpdateTime 10 with
            // AvgCycle 12.5 gives true, and the row is drawn orange.
            get { return Configured && diag.UpdateTime < diag.AvgCycle; }
        }

    }

}
