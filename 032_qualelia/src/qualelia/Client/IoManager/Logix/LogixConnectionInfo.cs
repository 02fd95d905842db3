/*
 * Wraps one optional CLogixConnDiag snapshot and exposes its values as grid-friendly properties
 * for a single row. Each property checks Configured first, so a missing snapshot gives
 * placeholders ("?" for the name, zero for numbers, an empty data size) instead of a null
 * dereference. UpdateInfo replaces the snapshot as a whole, and passing null returns the row to
 * the unconfigured state.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Logix
{
    internal class LogixConnectionInfo
    {
        /// <summary>
        /// The current snapshot, or null when no connection is assigned to this row; every property
        /// below derives its value from it.
        /// </summary>
        CLogixConnDiag diag;
        public LogixConnectionInfo()
        {

        }

        public void UpdateInfo(CLogixConnDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get
            {
                return diag != null;
            }
        }

        public bool Connected
        {
            get
            {
                return Configured && diag.Connected;
            }
        }

        public string Name
        {
            get 
            { 
                if(Configured)
                    return diag.Name;
                return "?";
            }
        }

        public int NrErrors
        {
            get
            {
                if (Configured)
                    return (int)diag.NrErrors;
                return 0;
            }
        }

        public int UpdateTime
        {
            get
            {
                if (Configured)
                    return (int)diag.UpdateTime;
                return 0;
            }
        }

        public float ActUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.ActUpdateTime;
                return 0f;
            }
        }

        public float ActCycleTime
        {
            get
            {
                if (Configured)
                    return diag.ActCycle;
                return 0f;
            }
        }

        public float AvgCycleTime
        {
            get
            {
                if (Configured)
                    return diag.AvgCycle;
                return 0f;
            }
        }

        public float MinCycleTime
        {
            get
            {
                // A minimum still at float.MaxValue is reported as 0 rather than shown as a huge
                // number.
                if (Configured && diag.MinCycle < float.MaxValue)
                    return diag.MinCycle;
                return 0f;
            }
        }

        public float MaxCycleTime
        {
            get
            {
                if (Configured)
                    return diag.MaxCycle;
                return 0f;
            }
        }

        public bool IsOverload
        {
            get
            {
                // True when the configured update time is below the average cycle, for example
                // UpdateTime 10 with AvgCycle 12.5. Connected is not checked here.
                return Configured && diag.UpdateTime < diag.AvgCycle;
            }
        }

        public string DataSize
        {
            get
            {
                // Converted to text so the unconfigured case can show an empty cell instead of 0.
                if (Configured)
                    return diag.DataSize.ToString();
                return "";
            }
        }
    }
}
