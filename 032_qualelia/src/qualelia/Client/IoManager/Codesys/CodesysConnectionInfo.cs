/*
 * Wraps one analyzer diagnostic snapshot so a grid row can read it whether or not a connection
 * exists. UpdateInfo swaps in the latest snapshot or null, and every property reads from it. While
 * no snapshot is held, Configured is false, Name yields "?", numeric values yield 0, and Connected
 * and IsOverload yield false, so callers never read through a null reference.
 */
namespace qualelia.Client.IoManager.Codesys
{
    class CodesysConnectionInfo
    {
        /// <summary>
        /// Latest snapshot, where null means this slot has no configured connection; it is replaced
        /// wholesale by UpdateInfo and never modified here.
        /// </summary>
        private qualelia.IoConfiguration.CCodesysAnalyzerDiag diag;

        public CodesysConnectionInfo()
        {
        }

        /// <summary>
        /// Accepts null to mark the slot unused. Only the reference is stored, so the properties
        /// show whatever the passed object holds at the moment they are read.
        /// </summary>
        public void UpdateInfo(qualelia.IoConfiguration.CCodesysAnalyzerDiag diag)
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
                // The short-circuit on Configured keeps diag.Connected from being read when diag
                // is null.
                return Configured  && diag.Connected;
            }
        }

        public string Name
        {
            get
            {
                if (Configured)
                    return diag.Name;
                else
                    return "?";
            }
        }

        public int NrReconnects
        {
            get
            {
                if (Configured)
                    return diag.NrReconnects;
                return 0;
            }
        }

        public int UpdateTime
        {
            get
            {
                if (Configured)
                    return diag.UpdateTime;
                return 0;
            }
        }

        public float ActUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.ActUpdateTime;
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
                // A MinCycle still at float.MaxValue is reported as 0 rather than as that huge
                // value, e.g. 3.5 passes through but float.MaxValue gives 0.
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

        public bool IsOverload
        {
            get
            {
                // Overloaded when the configured update time is below the average cycle:
                // UpdateTime 10 with AvgCycle 12.5 gives true, AvgCycle 8 gives false, and equal
                // values are not an overload.
                return Configured && diag.UpdateTime < diag.AvgCycle;
            }
        }
    }
}
