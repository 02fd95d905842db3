/*
 * Wraps one connection's diagnostic snapshot. UpdateInfo replaces it, and every property reads
 * from it. When no snapshot is held, each property returns a neutral default: false, "", 0 or
 * IBANETE_CONNPHASE_INVALID. Callers can therefore show unconfigured connections without null
 * checks.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

using qualelia.IoConfiguration.qualeliaNetE;

using qualelia;
using qualelia.Utility;
using qualelia.Processing;

namespace qualelia.Client.IoManager.qualeliaNetE {
    internal class QualeliaNetEConnectionInfo {
        /// <summary>
        /// non-null if and only if the connection is in use at the moment.
        /// </summary>
        private QualeliaNetE_ConnDiag diag;


        public QualeliaNetEConnectionInfo() {

        }

        /// <summary>
        /// Passing null marks the connection as not in use, and every property then falls back to
        /// its default.
        /// </summary>
        public void UpdateInfo(QualeliaNetE_ConnDiag diag) {
            this.diag = diag;
        }

        public bool Configured {
            get { return diag != null; }
        }

        /// <summary>
        /// A connection counts as connected only in the cyclic phase. Every other phase returns
        /// false.
        /// </summary>
        public bool Connected {
            get {
                if (!Configured) return false;
                return diag.Phase == IBANETE_CONNPHASE.IBANETE_CONNPHASE_CYCLIC;
            }
        }

        /// <summary>
        /// Healthy means the actual reaction time is at or below the threshold. Example: actual 10
        /// with threshold 10 gives true, and actual 12 with threshold 10 gives false.
        /// </summary>
        public bool Healthy {
            get {
                if (!Configured) return false;
                return diag.ReactionTimeAct <= diag.ReactionTimeThreshold;
            }
        }

        public IBANETE_CONNPHASE Phase {
            get {
                if (!Configured) return IBANETE_CONNPHASE.IBANETE_CONNPHASE_INVALID;
                return diag.Phase;
            }
        }

        public String Module {
            get {
                if (!Configured) return "";
                return diag.Module;
            }
        }

        public String Source {
            get {
                if (!Configured) return "";
                return diag.Source;
            }
        }

        public String Destination {
            get {
                if (!Configured) return "";
                return diag.Destination;
            }
        }

        /// <summary>
        /// ConnType and Direction both come from the same diag.Type value, each through its own
        /// text lookup.
        /// </summary>
        public String ConnType {
            get {
                if (!Configured) return "";
                return QualeliaNetEConnTypeText.GetTypeName(diag.Type);
            }
        }

        public String Direction {
            get {
                if (!Configured) return "";
                return QualeliaNetEConnTypeText.GetDirectionName(diag.Type);
            }
        }

        public ulong MsgCounter {
            get {
                if (!Configured) return 0;
                return diag.MsgCounter;
            }
        }

        public ulong MsgCounterSinceConn {
            get {
                if (!Configured) return 0;
                return diag.MsgCounterSinceConn;
            }
        }

        public uint ConnectionOk {
            get {
                if (!Configured) return 0;
                return diag.ConnectionOk;
            }
        }

        public uint ConnectionTries {
            get {
                if (!Configured) return 0;
                return diag.ConnectionTries;
            }
        }

        public uint Disconnects {
            get {
                if (!Configured) return 0;
                return diag.Disconnects;
            }
        }

        public double ReactionTimeAct {
            get {
                if (!Configured) return 0;
                return diag.ReactionTimeAct;
            }
        }

        public double ReactionTimeMin {
            get {
                if (!Configured) return 0;
                return diag.ReactionTimeMin;
            }
        }

        public double ReactionTimeMax {
            get {
                if (!Configured) return 0;
                return diag.ReactionTimeMax;
            }
        }

    }

}
