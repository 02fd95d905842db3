/*
 * Wraps an optional connection diagnostics object and exposes its fields as read-only properties,
 * with placeholder values when no object has been supplied. UpdateInfo swaps in the object, and
 * every getter reads the one held at that moment. Configured is false until UpdateInfo is called
 * with a non-null object.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.ScanControl
{
    class ScanControlConnectionInfo
    {
        /// <summary>
        /// Stays null until UpdateInfo supplies an object, so every property checks Configured
        /// before dereferencing it.
        /// </summary>
        private CScanControlConnDiag diag;

        public ScanControlConnectionInfo()
        {
        }

        public void UpdateInfo(CScanControlConnDiag diag)
        {
            // Keeps the reference rather than copying fields, and passing null returns the wrapper
            // to the unconfigured state.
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
                // The short-circuit keeps diag from being dereferenced while it is null.
                return Configured && diag.Connected;
            }
        }

        public string Name
        {
            get
            {
                if (Configured)
                    return diag.Name;
                // Name and Address fall back to "?", while DeviceName falls back to an empty
                // string.
                return "?";
            }
        }

        public string Address
        {
            get
            {
                if (Configured)
                    return diag.Address;
                return "?";
            }
        }

        public string DeviceName
        {
            get
            {
                if (Configured)
                    return diag.DeviceName;
                return "";
            }
        }

        public uint ProfileCount
        {
            get
            {
                if (Configured)
                    return diag.ProfileCount;
                return 0;
            }
        }

        public uint LostProfiles
        {
            get
            {
                if (Configured)
                    return diag.MissedProfileCount;
                return 0;
            }
        }


        public uint ReadErrors
        {
            get
            {
                if (Configured)
                    return diag.ReadErrors;
                return 0;
            }
        }

        public float ActUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.ActUpdate;
                return 0f;
            }
        }

        public float AvgUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.AvgUpdate;
                return 0f;
            }
        }

        public float MinUpdateTime
        {
            get
            {
                // Both conditions must pass to return MinUpdate, so a value of float.MaxValue is
                // reported as 0, the same as when unconfigured.
                if (Configured)
                    if (diag.MinUpdate < float.MaxValue)
                        return diag.MinUpdate;
                return 0f;
            }
        }

        public float MaxUpdateTime
        {
            get
            {
                // MaxUpdate passes through unfiltered, unlike MinUpdate.
                if (Configured)
                    return diag.MaxUpdate;
                return 0f;
            }
        }
    }
}
