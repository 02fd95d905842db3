/*
 * Holds an optional reference to a control connection's diagnostics and exposes its values as
 * read-only properties. Until UpdateInfo supplies a diagnostics object, the properties return
 * neutral defaults: false, -1, an empty string or zero.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.DTBox
{
    class DTBoxControlConnInfo
    {
        private DTBoxControlConnDiag diag;
        
        public DTBoxControlConnInfo()
        {
        }

        public void UpdateInfo(DTBoxControlConnDiag diag)
        {
            // Only the reference is stored, so every property reads the object's current values on
            // each access. Passing null returns all properties to their defaults.
            this.diag = diag;
        }

        public bool Configured => diag != null;

        public bool Connected => Configured && diag.Connected;

        public bool IsRedundant => Configured && diag.FailoverEnabled;

        public bool IsActive => Configured && diag.ActiveController;

        public int Id => Configured ? diag.Id : -1;

        public string Endpoint => Configured ? diag.Endpoint.ToString() : "";

        public int RcvOk => Configured ? diag.WDReceived : 0;

        public int InvalidMsg => Configured? diag.InvalidMsg: 0;

        public int FailoverCount => Configured? diag.FailoverCount: 0;

        public float ActUpdateTime => Configured? diag.WDActUpdate: 0.0f;

        public float AvgUpdateTime => Configured? diag.WDAvgUpdate: 0.0f;

        /// <summary>
        /// A minimum still at float.MaxValue reads as 0.0 rather than about 3.4E38.
        /// </summary>
        public float MinUpdateTime => Configured && diag.WDMinUpdate < float.MaxValue ? diag.WDMinUpdate : 0.0f;

        public float MaxUpdateTime => Configured ? diag.WDMaxUpdate : 0.0f;
    }
}
