/*
 * Holds the settings and display state of HMI camera sources, and tracks in process-wide static
 * tables which session owns each camera. HMICameraInfo wraps one source for display, derives its
 * text columns from an optional HMICameraConfig, and marks itself dirty when its name or port
 * changes. HMICameraConfig persists its fields to XML through SaveToXml and LoadFromXml, and a
 * subset through DataContract; loading a SessionId claims it through SetSessionId. Claiming and
 * releasing a camera then goes through CanConnect, SetCurrentSession, IsConnected and
 * RemoveCurrentSession, all keyed by CameraIdentifier. The id list and the session table are each
 * guarded by their own lock, and a session id of -1 means no session.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Runtime.Serialization;
using System.Collections.Generic;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI
{

    /// <summary>
    /// Only the five DataMember fields travel in the data contract; actLoad, fpsMin, IsApplied and
    /// Dirty are not serialized by it.
    /// </summary>
    [DataContract]
    public class HMICameraInfo
    {
        [DataMember]
        private string srcName;
        [DataMember]
        private int dataPort;
        [DataMember]
        private string status;
        [DataMember]
        private HMICameraConfig camConfig;
        [DataMember]
        private int index;

        int actLoad;
        int fpsMin;

        public HMICameraInfo()
        {
        }

        public HMICameraInfo(string name, int port)
        {
            srcName = name;
            dataPort = port;
        }

        public bool IsApplied { get; set; }

        public bool Active
        {
            // A source counts as active only once a config is attached; while it is null, each
            // Str* property below returns an empty string.
            get { return camConfig != null; }
        }

        public string CameraName
        {
            get { return srcName; }
            set { 
                // Dirty is set only when the value actually changes, and nothing in this class
                // clears it, so assigning the same name leaves it as it was.
                if (srcName != value)
                {
                    srcName = value;
                    Dirty = true;
                }}
        }

        public int DataPort
        {
            get { return dataPort; }
            set { 
                if (dataPort != value)
                {
                    dataPort = value;
                    Dirty = true;
                }}
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public int CameraIndex
        {
            get { return index; }
            set { index = value; }
        }

        public HMICameraConfig CameraConfig
        {
            get { return camConfig; }
            set { camConfig = value; }
        }

        public bool Dirty { get; set; }

        public string DestinationHost
        {
            get { if (camConfig != null) return camConfig.DestinationHost; else return ""; }
        }

        public string StrCaptureSize
        {
            get { if (camConfig != null) return camConfig.Width + " x " + camConfig.Height; else return ""; }
        }

        public string StrCaptureOffset
        {
            get { if (camConfig != null) return string.Format("({0},{1})", camConfig.CaptureOffset.X, camConfig.CaptureOffset.Y); else return ""; }
        }
        
        public string StrFramerate
        {
            // Integer division truncates the result: the default FrameDuration of 1000000 gives
            // "10", and 333333 gives "30".
            get { if (camConfig != null) return ((10000000L / camConfig.FrameDuration)).ToString(); else return ""; }
        }

        public int ActLoad
        {
            get { return actLoad; }
            set { actLoad = value; }
        }

        public int FpsMin
        {
            get { return fpsMin; }
            set { fpsMin = value; }
        }
        
    }

    [DataContract]
    public class HMICameraConfig : CameraSourceConfig
    {
        /// <summary>
        /// This is the key of the shared currentSessions table. Two identifiers match when Id and
        /// CameraName are equal and Address is equal ignoring case. The hash uses the same
        /// case-insensitive Address comparison, so equal keys hash alike.
        /// </summary>
        public class CameraIdentifier : IEquatable<CameraIdentifier>
        {
            public int Id;
            public string CameraName;
            public string Address;

            public CameraIdentifier(int id, string cameraName, string address)
            {
                Id = id;
                CameraName = cameraName;
                Address = address;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode() ^ CameraName.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Address);
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as CameraIdentifier);
            }

            public bool Equals(CameraIdentifier other)
            {
                if (other != null && other.CameraName == CameraName && ((other.Address == null && Address == null) || other.Address.Equals(Address, StringComparison.OrdinalIgnoreCase)))
                    return other.Id == Id;
                return false;
            }
        }


        public const int CaptureAllMonitors = 0;
        public const int CaptureCustomRegion = -1;

        [DataMember]
        protected string camName;
        [DataMember]
        protected string destHost;
        [DataMember]
        protected Point capOffset;
        [DataMember]
        protected int serializedCapMode;
        [DataMember]
        protected int lossFactor;
        [DataMember]
        protected int captureMonitor;
        [DataMember]
        protected bool bTCPIP;
        [DataMember]
        protected int bitDepth;

        protected string hmiAddress;
        protected int hmiControlPort;
        protected int sessionId;
        
        [DataMember]
        private string encPassword;

        /// <summary>
        /// Maps each camera to the session id and capture id that currently own it; it is shared by
        /// every instance and read or written only under sessionLock.
        /// </summary>
        protected static Dictionary<CameraIdentifier, Tuple<int, string> > currentSessions = new Dictionary<CameraIdentifier, Tuple<int, string> >();
        /// <summary>
        /// Holds every session id handed out so far, in descending order so that index 0 holds the
        /// largest; it is guarded by sessionIdLock.
        /// </summary>
        protected static List<int> assignedSessionIds = new List<int>();
        protected static object sessionIdLock = new object();

        protected static object sessionLock = new object();

        protected int Version = 1;

        /// <summary>
        /// With id -1, a new id one above the largest assigned id is chosen: an empty list gives 0,
        /// and ids {3,1} give 4. An explicit id is taken only if it is not already in the list;
        /// otherwise nothing changes, and config keeps its previous sessionId, possibly -1. No
        /// method in this class removes ids from the list.
        /// </summary>
        public static void SetSessionId(HMICameraConfig config, int id = -1)
        {
            lock (sessionIdLock) {
                int sessId = -1;
                if (id == -1) {
                    sessId = assignedSessionIds.Count == 0 ? 0 : assignedSessionIds[0] + 1;
                }
                else if (!assignedSessionIds.Contains(id)) {
                    sessId = id;
                }

                if (sessId != -1) {
                    config.sessionId = sessId;
                    assignedSessionIds.Add(sessId);
                    // The descending sort restores the order that the next automatic pick relies
                    // on when it reads index 0.
                    assignedSessionIds.Sort((a, b) => b.CompareTo(a));
                }
            }
        }

        /// <summary>
        /// Returns true when the camera's entry is held either by this config's session id or by
        /// the same capture id; a config without a session id (-1) is never connected.
        /// </summary>
        public static bool IsConnected(string captureId, HMICameraConfig config) {
            if (config == null || config.sessionId == -1)
                return false;

            CameraIdentifier id = new CameraIdentifier(config.HmiCamId, config.CameraName, config.HMIAddress);
            Tuple<int, string> current;
            // This reads currentSessions under sessionLock.
            lock (sessionLock) {
                return currentSessions.TryGetValue(id, out current) && (current.Item1 == config.sessionId || current.Item2 == captureId);
            }
        }

        /// <summary>
        /// Connecting is allowed when the camera is free, when its owner's session id is greater
        /// than or equal to this one, or when the same capture already owns it. For example, with
        /// an owner of id 4, a config with id 2 may connect, but one with id 5 may not unless its
        /// captureId matches.
        /// </summary>
        public static bool CanConnect(string captureId, HMICameraConfig config) {
            if (config == null || config.sessionId == -1)
                return false;

            CameraIdentifier id = new CameraIdentifier(config.HmiCamId, config.CameraName, config.HMIAddress);
            Tuple<int, string> current;
            lock (sessionLock) {
                return !currentSessions.TryGetValue(id, out current) || current.Item1 >= config.sessionId || current.Item2 == captureId;
            }
        }

        /// <summary>
        /// Overwrites any existing owner without checking; the lower-id rule is applied only by
        /// CanConnect.
        /// </summary>
        public static void SetCurrentSession(string captureId, HMICameraConfig config) {
            if (config == null || config.sessionId == -1)
                return;

            CameraIdentifier id = new CameraIdentifier(config.HmiCamId, config.CameraName, config.HMIAddress);
            
            lock (sessionLock) {
                currentSessions[id] = new Tuple<int, string>(config.sessionId, captureId);
            }
        }

        /// <summary>
        /// Removes the entry only when this config's session id or capture id owns it, so a config
        /// that lost the camera cannot release another session's claim.
        /// </summary>
        public static void RemoveCurrentSession(string captureId, HMICameraConfig config) {
            if (config == null || config.sessionId == -1)
                return;

            CameraIdentifier id = new CameraIdentifier(config.HmiCamId, config.CameraName, config.HMIAddress);

            lock (sessionLock) {
                if (currentSessions.ContainsKey(id)) {
                    if (currentSessions[id].Item1 == config.sessionId || currentSessions[id].Item2 == captureId) {
                        currentSessions.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// A sessionId of -1 marks no session and makes each of the four static session methods
        /// return early or return false. Other defaults are GDIPlus capture on monitor 1, TCP
        /// enabled and control port 9191.
        /// </summary>
        public HMICameraConfig()
        {
            GopSize = 30;
            FrameDuration = 1000000;
            
            camName = string.Empty;
            capOffset = new Point(0, 0);
            CaptureMode = HMICaptureMode.GDIPlus;
            captureMonitor = 1;
            lossFactor = 0;
            destHost = string.Empty;

            hmiAddress = string.Empty;
            hmiControlPort = 9191;
            bTCPIP = true;

            sessionId = -1;
        }

        [DataMember]
        public bool UseId
        {
            get;
            set;
        }

        [DataMember]
        public int HmiCamId
        {
            get;
            set;
        }

        public string CameraName
        {
            get { return camName; }
            set { camName = value; }
        }


        /// <summary>
        /// The mode is stored as an int, so the data contract carries its numeric value.
        /// </summary>
        public HMICaptureMode CaptureMode
        {
            get { return (HMICaptureMode)serializedCapMode; }
            set { serializedCapMode = (int)value; }
        }

        public Point CaptureOffset
        {
            get { return capOffset; }
            set { capOffset = value; }
        }

        public int LossFactor
        {
            get { return lossFactor; }
            set { lossFactor = value; }
        }

        public string DestinationHost
        {
            get { return destHost; }
            set { destHost = value; }
        }

        public bool UseTCPIP
        {
            get { return bTCPIP; }
            set { bTCPIP = value; }
        }
        public int CaptureMonitor
        {
            get { return captureMonitor; }
            set { captureMonitor = value; }
        }

        public int BitDepth
        {
            get
            {
                return bitDepth;
            }
            set
            {
                bitDepth = value;
            }
        }

        public string HMIAddress
        {
            get { return hmiAddress; }
            set { hmiAddress = value; }
        }

        public int HMIControlPort
        {
            get { return hmiControlPort; }
            set { hmiControlPort = value; }
        }

        public int SessionId
        {
            get { return sessionId;  }
        }

        /// <summary>
        /// Returns a fixed format code for 16-bit and 32-bit depth, and 0 for any other depth,
        /// including the unset default of 0.
        /// </summary>
        public override uint GetColorFormat()
        {
            if (bitDepth == 16)
            {
                return 826887496u;
            }
            else if (bitDepth == 32)
            {
                return 843664712u;
            }
            return 0;
        }

        public string EncryptedPassword { get { return encPassword; } }
        /// <summary>
        /// Only the encrypted form is stored and serialized; blank or whitespace input clears it to
        /// an empty string instead of being encrypted.
        /// </summary>
        public string Password
        {
            get { return Crypt.Decrypt(encPassword); }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                    encPassword = Crypt.Encrypt(value);
                else
                    encPassword = string.Empty;
            }
        }


        /// <summary>
        /// A read-only config, which LoadFromXml sets for a version mismatch, is written back as
        /// the raw XML it was loaded from, so its content round-trips unchanged. HmiCamId is
        /// written only when UseId is set, and the password stays encrypted.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            if (ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            XmlHelper.AddElement(writer, "Version", Version);

            base.SaveToXml(writer);

            XmlHelper.AddElement(writer, "HMIAddress", HMIAddress);
            XmlHelper.AddElement(writer, "HMIControlPort", HMIControlPort);
            XmlHelper.AddElement(writer, "CaptureOffset", CaptureOffset);
            XmlHelper.AddElement(writer, "CaptureMode", (int)CaptureMode);
            XmlHelper.AddElement(writer, "CameraName", CameraName);
            XmlHelper.AddElement(writer, "CaptureMonitor", CaptureMonitor);
            XmlHelper.AddElement(writer, "BitDepth", BitDepth);
            XmlHelper.AddElement(writer, "LossFactor", LossFactor);
            XmlHelper.AddElement(writer, "UseTCP", UseTCPIP);
            if (UseId)
                XmlHelper.AddElement(writer, "HmiCamId", HmiCamId);
            XmlHelper.AddElement(writer, "SessionId", sessionId);
            XmlHelper.AddElement(writer, "Password", encPassword);
        }

        /// <summary>
        /// A Version other than this class's value forces ReadOnly and keeps the raw node for
        /// SaveToXml, but the fields are still loaded. Each element falls back to the current
        /// value, so missing elements keep the constructor defaults.
        /// </summary>
        public override void LoadFromXml(System.Xml.XmlNode root, bool bIsReadOnly)
        {
            if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != Version)
            {
                ReadOnly = true;
                savedConfig = XmlHelper.Serialize(root);
            }

            base.LoadFromXml(root, ReadOnly);    

            HMIAddress = XmlHelper.LoadElementString(root, "HMIAddress", HMIAddress);
            HMIControlPort = XmlHelper.LoadElementInt(root, "HMIControlPort", HMIControlPort);
            CaptureOffset = XmlHelper.LoadElementPoint(root, "CaptureOffset", CaptureOffset);
            CaptureMode = (HMICaptureMode)XmlHelper.LoadElementInt(root, "CaptureMode", (int)CaptureMode);
            CameraName = XmlHelper.LoadElementString(root, "CameraName", CameraName);
            CaptureMonitor = XmlHelper.LoadElementInt(root, "CaptureMonitor", CaptureMonitor);
            BitDepth = XmlHelper.LoadElementInt(root, "BitDepth", BitDepth);
            LossFactor = XmlHelper.LoadElementInt(root, "LossFactor", LossFactor);
            UseTCPIP = XmlHelper.LoadElementBool(root, "UseTCP", UseTCPIP);

            // A missing or negative HmiCamId turns UseId off and leaves HmiCamId as it was.
            int id = XmlHelper.LoadElementInt(root, "HmiCamId", -1);
            if (id >= 0)
            {
                UseId = true;
                HmiCamId = id;
            }
            else
            {
                UseId = false;
            }

            // A stored session id is claimed in the shared list; if that id is already in the
            // list, SetSessionId leaves sessionId unchanged.
            int sessId = XmlHelper.LoadElementInt(root, "SessionId", -1);
            if (sessId != -1) {
                SetSessionId(this, sessId);
            }
            else {
                sessionId = -1;
            }

            encPassword = XmlHelper.LoadElementString(root, "Password", string.Empty);
        }

        /// <summary>
        /// Passwords are compared in decrypted form, and HmiCamId is compared only when UseId is
        /// set. This method does not compare DestinationHost or SessionId, so configs that differ
        /// only in those count as the same.
        /// </summary>
        public override bool IsSame(CameraSourceConfig newConfig)
        {
            HMICameraConfig comp = newConfig as HMICameraConfig;
            if (comp == null) return false;
            if (base.IsSame(newConfig) == false) return false;
            if (HMIAddress != comp.HMIAddress) return false;
            if (HMIControlPort != comp.HMIControlPort) return false;
            if (CaptureOffset != comp.CaptureOffset) return false;
            if (CaptureMode != comp.CaptureMode) return false;
            if (camName != comp.CameraName) return false;
            if (CaptureMonitor != comp.CaptureMonitor) return false;
            if (BitDepth != comp.BitDepth) return false;
            if (LossFactor != comp.LossFactor) return false;
            if (UseTCPIP != comp.UseTCPIP) return false;
            if (UseId != comp.UseId) return false;
            if (UseId && HmiCamId != comp.HmiCamId) return false;
            if (FrameDuration != comp.FrameDuration) return false;
            if (GopSize != comp.GopSize) return false;
            if (Password != comp.Password) return false;

            return true;
        }

    }
}
