/*
 * Read-only view over the latest TwinCAT diagnostics snapshot passed to UpdateInfo. While no
 * snapshot is held, every property returns a neutral default: "?" for the name, zero for numbers,
 * an empty data size and false for flags.
 */
using System;
using System.Windows.Forms;

using System.Resources;

namespace qualelia.Client.IoManager.TwinCAT
{
    class TwinCATConnectionInfo
    {
        private qualelia.IoConfiguration.CTwinCATXplorerDiag diag;
        public TwinCATConnectionInfo() {}

        /// <summary>
        /// Passing null returns the object to the unconfigured state.
        /// </summary>
        public void UpdateInfo(qualelia.IoConfiguration.CTwinCATXplorerDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return this.diag != null; }
        }

        public bool Connected
        {
            get { return this.Configured && this.diag.Connected; }
        }

        public String Name
        {
            get { return this.Configured? this.diag.Name : "?"; }
        }

        public int NrErrors
        {
            get { return this.Configured ? this.diag.NrErrors : 0; }
        }

        public int UpdateTime
        {
            get { return this.Configured ? this.diag.UpdateTime : 0; }
        }

        public float ActUpdateTime
        {
            get { return this.Configured ? this.diag.ActUpdateTime : 0.0f; }
        }
               
        public float ActCycleTime
        {
            get { return this.Configured ? this.diag.ActCycle : 0.0f; }
        }

        public float AvgCycleTime
        {
            get { return this.Configured ? this.diag.AvgCycle : 0.0f; }
        }

        public float MinCycleTime
        {
            // A minimum still at float.MaxValue is reported as 0.
            get { return this.Configured && this.diag.MinCycle < float.MaxValue ? this.diag.MinCycle : 0.0f; }
        }

        public float MaxCycleTime
        {
            get { return this.Configured ? this.diag.MaxCycle : 0.0f; }
        }

        public bool IsOverload
        {
            get
            {
                // True when the configured update time is below the average measured cycle, e.g.
                // UpdateTime 10 against AvgCycle 12.5.
                return this.Configured && this.diag.UpdateTime < this.diag.AvgCycle;
            }
        }

        public string DataSize
        {
            // Gives the read size followed by the command count in parentheses, e.g. 512 and 3
            // give "512 (3)".
            get { return this.Configured ? (this.diag.ReadDataSize.ToString() + " (" + this.diag.NrCommands.ToString() + ")") : "" ; }
        }

        public int NrWrites
        {
            get { return this.Configured ? this.diag.NrWrites : 0; }
        }

        public int NrLostWrites
        {
            get { return this.Configured ? this.diag.NrLostWrites : 0; }
        }
    }
}
