/*
 * Wraps one optional diagnostic snapshot so that a grid row can show it. UpdateInfo swaps the
 * snapshot, and every property reads from it, falling back to 0, "?" or an empty string while it
 * is null, so a row without data still binds and draws.
 */
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager.Sinumerik
{
    class SinumerikConnectionInfo
    {
        SinumerikXplorerDiag diag = null;

        public void UpdateInfo(SinumerikXplorerDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public bool Connected
        {
            get { return diag != null && diag.Connected; }
        }

        public string Name
        {
            get { return diag?.Name ?? "?"; }
        }
        public int NrErrors
        {
            get { return diag != null ? diag.NrErrors : 0; }
        }
        public int UpdateTime
        {
            get { return diag != null ? diag.UpdateTime : 0; }
        }
        public float ActUpdateTime
        {
            get { return diag != null ? diag.ActUpdateTime : 0; }
        }
        public float ActCycleTime
        {
            get { return diag != null ? diag.ActCycle : 0; }
        }
        public float AvgCycleTime
        {
            get { return diag != null ? diag.AvgCycle : 0f; }
        }
        public float MaxCycleTime
        {
            get { return diag != null ? diag.MaxCycle : 0f; }
        }
        /// <summary>
        /// True when the configured update time is below the average cycle. For example, UpdateTime
        /// 100 and AvgCycle 120.5 give true, while an unconfigured row compares 0 with 0 and gives
        /// false.
        /// </summary>
        public bool IsOverload
        {
            get 
            {
                return (UpdateTime < AvgCycleTime);
            }
        }

        /// <summary>
        /// A MinCycle still at float.MaxValue is shown as 0.
        /// </summary>
        public float MinCycleTime
        {
            get
            {
                if (this.Configured && diag.MinCycle < float.MaxValue)
                    return diag.MinCycle;
                else
                    return 0f;
            }
        }
        /// <summary>
        /// DataSize 512 with NrCommands 3 reads "512 (3)".
        /// </summary>
        public string DataSize
        {
            get { return this.Configured ? (diag.DataSize.ToString() + " (" + diag.NrCommands.ToString() + ")") : ""; }
        }
    }
}
