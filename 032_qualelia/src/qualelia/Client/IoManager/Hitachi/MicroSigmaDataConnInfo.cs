/*
 * Holds an optional UDP connection diagnostics object and exposes its values as read-only
 * properties. Each property falls back to an empty string or zero while no object is held.
 * UpdateInfo swaps the reference, and every getter reads the held object at call time, so the
 * values follow whatever that object currently reports.
 */
namespace qualelia.Client.IoManager.Hitachi
{
    internal class MicroSigmaDataConnInfo
    {
        private qualelia.IoConfiguration.MicroSigmaUdpConnDiag diag;

        public MicroSigmaDataConnInfo()
        {
        }

        /// <summary>
        /// Passing null returns the wrapper to the unconfigured state, in which every property
        /// reports its default.
        /// </summary>
        public void UpdateInfo(qualelia.IoConfiguration.MicroSigmaUdpConnDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured
        {
            get { return diag != null; }
        }

        public string Name
        {
            get
            {
                if (Configured)
                    return diag.Name;
                return "";
            }
        }

        public ushort LocalPort
        {
            get
            {
                if (Configured)
                    return diag.LocalPort;
                return 0;
            }
        }

        public string Endpoint
        {
            get
            {
                if (Configured)
                {
                    // A configured connection with no endpoint yields an empty string instead of
                    // calling ToString on null.
                    if (diag.Endpoint != null)
                        return diag.Endpoint.ToString();
                    return "";
                }
                return "";
            }
        }

        public int RcvOk
        {
            get
            {
                if (Configured)
                    return diag.ReadOk;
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
                // A MinUpdate still equal to float.MaxValue is reported as 0, so a minimum that
                // has never dropped below that value does not show as a huge number.
                if (Configured && diag.MinUpdate < float.MaxValue)
                    return diag.MinUpdate;
                return 0f;
            }
        }

        public float MaxUpdateTime
        {
            get
            {
                if (Configured)
                    return diag.MaxUpdate;
                return 0f;
            }
        }
    }
}
