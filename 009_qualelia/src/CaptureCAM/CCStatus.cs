/*
 * Holds the server status exchanged through data contracts: a legacy single-value state, a V4
 * bit-field state, mode flags, a camera list and the configuration check result. Each run-state
 * method takes bServerIsV4 to pick which state field it reads or writes. In the V4 field, the run
 * bits sit in the low byte and the license bits in the high byte, kept apart by CCServerStateV4
 * helpers. The DataCompare extension methods compare statuses, license info and cameras field by
 * field. Each returns early on the same reference or on a null side, which lets a caller tell
 * whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using qualelia.CaptureCAM.Utility;


namespace qualelia.CaptureCAM
{
    [DataContract]
    public class CCStatus
    {
        [DataMember]
        public Int32 ServerState;   // legacy server
        [DataMember]
        public CameraStatus[] Cameras;
        [DataMember]
        public Int32 ServerMode;    // server mode flags
        [DataMember]
        public CCConfigState ConfigState;
        [DataMember]
        public Int32 ServerStateV4;  //server v4

        /// <summary>
        /// Cameras starts as an empty array, so a fresh status compares as equal to another fresh
        /// one rather than reaching a null array. The V4 state starts as the Stopped bit (0x0001),
        /// with no license bits set.
        /// </summary>
        public CCStatus()
        {
            Cameras = new CameraStatus[0];
            ServerState = CCServerState.Stopped;
            ServerStateV4 = CCServerStateV4.Stopped;
            ServerMode = CCServerModeFlags.Normal;
        }

        /// <summary>
        /// Replaces only the run part and keeps the license bits. For example, 0x0104
        /// (Licensed|Running) set to Stopping becomes (0x0104 &amp; 0xFF00) | 0x0008 = 0x0108.
        /// </summary>
        private void SetRunStatusV4(int newState)
        {
            ServerStateV4 = CCServerStateV4.SetRunStatus(ServerStateV4, newState);
        }

        /// <summary>
        /// Keeps the low run byte and ORs newState in unmasked, so callers pass only license bits.
        /// For example, 0x0204 set to Licensed becomes 0x0004 | 0x0100 = 0x0104.
        /// </summary>
        public void SetLicenseStatusV4(int newState)
        {
            ServerStateV4 = CCServerStateV4.SetLicenseStatus(ServerStateV4, newState);
        }

        /// <summary>
        /// Both representations are checked without a V4 flag, so a status from either server
        /// generation counts. Connected is Starting|Running (0x0006), so either bit is enough.
        /// </summary>
        public bool IsAlive()
        {
            if ((ServerStateV4 & CCServerStateV4.Connected) != 0)
                return true;

            //Legacy
            if (ServerState == CCServerState.Running || ServerState == CCServerState.Starting)
                return true;

            return false;
        }

        /// <summary>
        /// Any ServerRunState other than Running, Starting or Stopping falls through to the Stopped
        /// value in both branches.
        /// </summary>
        public bool CheckRunStatus(ServerRunState state, bool bServerIsV4)
        {
            if (bServerIsV4)
            {
                var stateFlag = CCServerStateV4.Stopped;
                switch (state)
                {
                    case ServerRunState.Running:
                        stateFlag = CCServerStateV4.Running;
                        break;
                    case ServerRunState.Starting:
                        stateFlag = CCServerStateV4.Starting;
                        break;
                    case ServerRunState.Stopping:
                        stateFlag = CCServerStateV4.Stopping;
                        break;
                }
                // Every V4 run flag is a single bit, so this checks that the bit is set, whatever
                // the license bits hold. For example, 0x0104 checked for Running gives true.
                return (ServerStateV4 & stateFlag) == stateFlag;
            }

            //Legacy
            var legacyFlag = CCServerState.Stopped;
            switch (state)
            {
                case ServerRunState.Running:
                    legacyFlag = CCServerState.Running;
                    break;
                case ServerRunState.Starting:
                    legacyFlag = CCServerState.Starting;
                    break;
                case ServerRunState.Stopping:
                    legacyFlag = CCServerState.Stopping;
                    break;
            }
            // The legacy state is a sequential value rather than flags, so exact equality is
            // required.
            return ServerState == legacyFlag;
        }

        /// <summary>
        /// The V4 branch only replaces the run bits, leaving the license state untouched. Every
        /// case in its switch returns, so the legacy switch below runs only when bServerIsV4 is
        /// false.
        /// </summary>
        public void SetRunStatus(ServerRunState state, bool bServerIsV4)
        {
            if (bServerIsV4)
                //Server v4
                switch (state)
                {
                    case ServerRunState.Running:
                        SetRunStatusV4(CCServerStateV4.Running);
                        return;
                    case ServerRunState.Starting:
                        SetRunStatusV4(CCServerStateV4.Starting);
                        return;
                    case ServerRunState.Stopping:
                        SetRunStatusV4(CCServerStateV4.Stopping);
                        return;
                    default:
                        SetRunStatusV4(CCServerStateV4.Stopped);
                        return;
                }

            switch (state)
            {
                case ServerRunState.Running:
                    ServerState = CCServerState.Running;
                    return;
                case ServerRunState.Starting:
                    ServerState = CCServerState.Starting;
                    return;
                case ServerRunState.Stopping:
                    ServerState = CCServerState.Stopping;
                    return;
                default:
                    ServerState = CCServerState.Stopped;
                    return;
            }
        }

        /// <summary>
        /// Returns the raw integer. For V4 this mixes run and license bits, e.g. 0x0104, so callers
        /// must mask it before comparing.
        /// </summary>
        public int GetServerStatus(bool bServerIsV4)
        {
            if (bServerIsV4)
                return ServerStateV4;

            return ServerState;
        }
    }


    /// <summary>
    /// Reports the outcome of a configuration check, where Message doubles as the error indicator.
    /// </summary>
    [DataContract]
    public class CCConfigState
    {
        [DataMember]
        public bool IsOk;
        [DataMember]
        public string Message;
        [DataMember]
        public string Details;

        /// <summary>
        /// Clear and SetSuccess differ only in IsOk. After Clear, the state reads as neither OK nor
        /// in error.
        /// </summary>
        public void Clear()
        {
            IsOk = false;
            Message = string.Empty;
            Details = string.Empty;
        }

        public void SetError(string error, string details)
        {
            IsOk = false;
            Message = error;
            Details = details;
        }

        public void SetSuccess()
        {
            IsOk = true;
            Message = string.Empty;
            Details = string.Empty;
        }

        /// <summary>
        /// Only Message is tested. A SetError call with an empty error leaves IsOk false but
        /// IsErrorSet false as well.
        /// </summary>
        public bool IsErrorSet { get { return !string.IsNullOrEmpty(Message); } }
    }


    public static class DataCompare
    {
        /// <summary>
        /// Only the state field for the given server generation is compared, together with
        /// ServerMode and the cameras; ConfigState is ignored. Cameras binds to the CameraStatus[]
        /// overload, not the generic one, so camera order matters.
        /// </summary>
        public static bool IsEqualWith(this CCStatus status1, CCStatus status2, bool serverIsV4)
        {
            if (ReferenceEquals(status1, status2))
                return true;
            if (status1 == null || status2 == null)
                return false;
            if (serverIsV4)
            {
                if (status1.ServerStateV4 != status2.ServerStateV4)
                    return false;
            }
            else
            {
                if (status1.ServerState != status2.ServerState)
                    return false;
            }
            return status1.ServerMode == status2.ServerMode && status1.Cameras.IsEqualWith(status2.Cameras);
        }

        /// <summary>
        /// Compares the collections as sets using the default equality of T. Order and duplicates
        /// are ignored, so {1,1,2} equals {2,1}.
        /// </summary>
        public static bool IsEqualWith<T>(this IEnumerable<T> coll1, IEnumerable<T> coll2)
        {
            if (ReferenceEquals(coll1, coll2))
                return true;
            if (coll1 == null || coll2 == null)
                return false;
            var diff1 = coll1.Except(coll2).ToList();
            var diff2 = coll2.Except(coll1).ToList();
            return !diff1.Any() && !diff2.Any();
        }

        /// <summary>
        /// Both sides must be the same kind of license before any field is read, because Wibu and
        /// legacy licenses are compared on different fields.
        /// </summary>
        public static bool IsEqualWith(this LicenseInfo inf1, LicenseInfo inf2, bool serverIsV4)
        {
            if (ReferenceEquals(inf1, inf2))
                return true;
            if (inf1 == null || inf2 == null)
                return false;
            if (inf1.IsWibu != inf2.IsWibu)
                return false;
            // compare common settings
            if (inf1.IsWibu)
            {
                if (inf1.HwID != inf2.HwID || inf1.SerialNr != inf2.SerialNr
                    || inf1.Customer != inf2.Customer
                    || inf1.EupCC != inf2.EupCC || inf1.EupState != inf2.EupState
                    || inf1.BuildDays != inf2.BuildDays || inf1.DongleType != inf2.DongleType)
                    return false;
                // Checking the counts first keeps inf2.WibuOptions[i] in range. Options are
                // matched by position, so the same options in a different order compare as
                // unequal.
                if (inf1.WibuOptions.Count != inf2.WibuOptions.Count)
                    return false;
                for (int i = 0; i < inf1.WibuOptions.Count; i++)
                {
                    if (!inf1.WibuOptions[i].IsSame(inf2.WibuOptions[i]))
                        return false;
                }
            }
            else
            {
                // Legacy strings are compared ignoring case, and the Options and DemoOptions byte
                // arrays are compared element by element in order.
                if (inf1.DongleAvailable != inf2.DongleAvailable ||
                    string.Compare(inf1.HwID, inf2.HwID, StringComparison.OrdinalIgnoreCase) != 0 ||
                    string.Compare(inf1.SerialNr, inf2.SerialNr, StringComparison.OrdinalIgnoreCase) != 0 ||
                    string.Compare(inf1.Customer, inf2.Customer, StringComparison.OrdinalIgnoreCase) != 0 ||
                    !inf1.Options.SequenceEqual(inf2.Options) ||
                    !inf1.DemoOptions.SequenceEqual(inf2.DemoOptions) ||
                    inf1.Cameras != inf2.Cameras ||
                    inf1.TimeLimit != inf2.TimeLimit ||
                    inf1.DemoTimeLimit != inf2.DemoTimeLimit)
                    return false;
            }
            //check usage
            if (inf1.IsWibu)
            {
                // Wibu usage is compared whatever serverIsV4 says.
                return IsSameUsage(inf1.LicenseUsage, inf2.LicenseUsage);
            }
            //for legacy server no license usage
            if (!serverIsV4)
                return true;

            // Capacity and maintenance fields are compared only for a V4 server without a Wibu
            // license, and only then the usage.
            if (inf1.FrameRate != inf2.FrameRate
                || inf1.LiveStreams != inf2.LiveStreams
                || inf1.HasServerLicense != inf2.HasServerLicense
                || inf1.EupCC != inf2.EupCC || inf1.EupState != inf2.EupState
                || inf1.EupGraceActive != inf2.EupGraceActive || inf1.EupGraceDays != inf2.EupGraceDays)
                return false;
            return IsSameUsage(inf1.LicenseUsage, inf2.LicenseUsage);
        }

        /// <summary>
        /// Two null usages count as equal; one null usage counts as a difference.
        /// </summary>
        private static bool IsSameUsage(LicenseUsage usage1, LicenseUsage usage2)
        {
            if (ReferenceEquals(usage1, usage2))
                return true;
            if (usage1 == null || usage2 == null)
                return false;
            return usage1.IsSame(usage2);
        }

        /// <summary>
        /// == on arrays compares references, so the same array or two nulls match. Otherwise the
        /// lengths must agree, and cameras are compared in order, so a reordered list counts as a
        /// change.
        /// </summary>
        public static bool IsEqualWith(this CameraStatus[] cams1, CameraStatus[] cams2)
        {
            if (cams1 == cams2)
                return true;
            if (cams1 == null || cams2 == null || cams1.Length != cams2.Length)
                return false;
            for (int i = 0; i < cams1.Length; i++)
            {
                if (!cams1[i].IsEqualWith(cams2[i]))
                    return false;
            }
            return true;
        }

        public static bool IsEqualWith(this CameraStatus cam1, CameraStatus cam2)
        {
            if (ReferenceEquals(cam1, cam2))
                return true;
            if (cam1 == null || cam2 == null)
                return false;
            // The Id comparison ignores case, so "Cam1" and "CAM1" match when their States are
            // equal under ==.
            return string.Compare(cam1.Id, cam2.Id, StringComparison.OrdinalIgnoreCase) == 0 && cam1.State == cam2.State;
        }
    }
}
