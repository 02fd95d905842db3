/*
 * Wraps at most one CLandScanConnDiag as one grid row. UpdateInfo stores the diagnostic and turns
 * its read mode into display text once. Every getter falls back to "?", 0 or an empty mode when no
 * diagnostic is present, so an unconfigured row reads as placeholders.
 */
using System;

namespace qualelia.Client.IoManager.LandScan
{
    class LandScanConnectionInfo
    {
        /// <summary>
        /// Null means the row is unconfigured; only UpdateInfo changes it.
        /// </summary>
        private qualelia.IoConfiguration.CLandScanConnDiag diag;
        /// <summary>
        /// Computed in UpdateInfo rather than on each read; it is empty for unconfigured rows and
        /// unknown modes.
        /// </summary>
        private String mode;

        public LandScanConnectionInfo()
        {
        }
        
        public void UpdateInfo(qualelia.IoConfiguration.CLandScanConnDiag diag)
        {
            // Passing null clears the row, and every getter then returns its fallback value.
            this.diag = diag;
            if (this.Configured)
            {
                // Each known read mode maps to a text looked up through iomf.ioma with its own
                // key.
                switch (diag.ReadMode)
                {
                    case IoConfiguration.LandScanReadMode.StateByDemand:
                        mode = iomf.ioma("LandScanSBD");
                        break;
                    case IoConfiguration.LandScanReadMode.StateLoop:
                        mode = iomf.ioma("LandScanSLD");
                        break;
                    case IoConfiguration.LandScanReadMode.StateNotification:
                        mode = iomf.ioma("LandScanSND");
                        break;
                    // Any read mode other than the three listed shows as an empty string.
                    default:
                        mode = "";
                        break;
                }
            }
            else 
                mode = "";
        }

        public Boolean Configured
        {
            get
            {
                return diag != null;
            }
        }

        public Boolean Connected
        {
            get
            {
                // The Configured check comes first, so diag is never read while it is null.
                return this.Configured && diag.Connected;
            }
        }

        public String Name
        {
            get
            {
                if (this.Configured)
                    return diag.Name;
                else
                    return "?";
            }
        }

        public String Address
        {
            get
            {
                if (this.Configured)
                    return diag.Address;
                else
                    return "?";
            }
        }

        public int Errors
        {
            get
            {
                if (this.Configured)
                    return diag.ReadErrors;
                else
                    return 0;
            }
        }

        public String Mode
        {
            get
            {
                return mode;
            }
        }

        public float ActUpdateTime
        {
            get
            {
                if (this.Configured)
                    return diag.ActUpdate;
                else
                    return 0;
            }
        }

        public float AvgUpdateTime
        {
            get
            {
                if (this.Configured)
                    return diag.AvgUpdate;
                else
                    return 0;
            }
        }

        public float MinUpdateTime
        {
            get
            {
                // A MinUpdate equal to float.MaxValue is shown as 0, the same as an unconfigured
                // row.
                if (this.Configured && diag.MinUpdate < float.MaxValue)
                    return diag.MinUpdate;
                else
                    return 0;
            }
        }

        public float MaxUpdateTime
        {
            get
            {
                if (this.Configured)
                    return diag.MaxUpdate;
                else
                    return 0; 
            }
        }
    }
}
