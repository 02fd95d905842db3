/*
 * Serializable data carriers: status messages holding a message type, a numeric code and format
 * arguments; exceptions that wrap those messages; and argument or result bundles for device
 * analysis, configuration transfer, camera server queries, XML sending, firmware updates, firewall
 * entries, IP checks and device restarts. StatusMessageException keeps one StatusMessage and
 * routes its own serialization through SerializationHelper, which writes and reads the fields
 * declared on that exception type by reflection. The other classes hold public fields that their
 * constructors set or leave at default values.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace qualelia
{
    [Serializable]
    [System.Reflection.Obfuscation]
    public class StatusMessage
    {
        public qualeliaMessageType Type;
        public bool Overwrite;
        public int Code;
        public object[] Arguments;

        /// <summary>
        /// Shorthand that leaves Overwrite false; with no extra arguments, Arguments receives an
        /// empty array rather than null.
        /// </summary>
        public StatusMessage(qualeliaMessageType type, int code, params object[] args)
            : this(type, false, code, args)
        { }

        public StatusMessage(qualeliaMessageType type, bool bOverwrite, int code, params object[] args)
        {
            Type = type;
            Overwrite = bOverwrite;
            Code = code;
            Arguments = args;
        }
    }

    [Serializable]
    [System.Reflection.Obfuscation]
    public class StatusMessageException : Exception
    {
        /// <summary>
        /// Only the int and StatusMessage constructors set this, so it is null after the
        /// parameterless or string constructor and readers of StatusMessage must allow for that.
        /// </summary>
        protected StatusMessage statusMsg;

        public StatusMessageException()
        {
        }

        /// <summary>
        /// Builds an Error-type message with the given code and an empty Arguments array.
        /// </summary>
        public StatusMessageException(int code)
        {
            statusMsg = new StatusMessage(qualeliaMessageType.Error, code);
        }

        public StatusMessageException(StatusMessage statusMsg)
        {
            this.statusMsg = statusMsg;
        }

        public StatusMessageException(string msg)
            : base(msg)
        {
        }

        public StatusMessage StatusMessage
        {
            get { return statusMsg; }
        }

        /// <summary>
        /// Writes a version entry of 1 plus the fields declared on StatusMessageException itself,
        /// which here is statusMsg; the wrapped StatusMessage is serializable through its own
        /// attribute.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Serialize(this, typeof(StatusMessageException), info);
        }

        /// <summary>
        /// Counterpart of GetObjectData that restores statusMsg by field name; if the entry is
        /// missing or cannot be read, the helper skips it and statusMsg stays null.
        /// </summary>
        protected StatusMessageException(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.Deserialize(this, typeof(StatusMessageException), info);
        }
    }

    [Serializable]
    public class UserAbortException : Exception
    {
        public UserAbortException()
        {
        }

        public UserAbortException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Standard deserialization constructor; the type has no fields of its own, so the base
        /// Exception restores all state.
        /// </summary>
        protected UserAbortException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class S7AnaArgs
    {
        public int DeviceNr;
        public object Config;
        public IQualeliaCallback Callback;
        public bool IsRedundant;

        /// <summary>
        /// IsRedundant is the only field not taken from a parameter; it always starts false, so a
        /// redundant setup has to set it after construction.
        /// </summary>
        public S7AnaArgs(int deviceNr, object config, IQualeliaCallback cb)
        {
            DeviceNr = deviceNr;
            Config = config;
            Callback = cb;
            IsRedundant = false;
        }
    }

    [Serializable]
    public class GinaConfigArgs
    {
        public int DeviceType;
        public string IpAddress;
        public string[] FileNames;
        public string[] ConfigFiles;
        /// <summary>
        /// Only the device type and address are set here; FileNames and ConfigFiles stay null until
        /// they are assigned.
        /// </summary>
        public GinaConfigArgs(int devType, string ipAddress)
        {
            DeviceType = devType;
            IpAddress = ipAddress;
        }
    }

    [Serializable]
    public class CibaCaptureCAMCameraInfo
    {
        public uint Status;
        public float Framerate;
        public string Name;
        public string Id;

        public CibaCaptureCAMCameraInfo(uint status, float fps, string name, string id)
        {
            Status = status;
            Framerate = fps;
            Name = name;
            Id = id;
        }
    }

    [Serializable]
    public class CibaCaptureCAMServerInfo
    {
        public int LicensedCameras;
        public int CamVersion;
        public CibaCaptureCAMCameraInfo[] Cameras;

        /// <summary>
        /// Versions 3 and above count as qualelia; lower or zero values do not.
        /// </summary>
        public bool IsQualelia
        {
            get { return CamVersion >= 3; }
        }
    }

    [Serializable]
    public class SendXmlFileArgs
    {
        public string IpAddress;//ip of the ad module
        public int PortNr;
        public string Data;
        public TimeSpan Timeout;
        public bool CatchException;
        public bool IsQualeliaNetE;

        /// <summary>
        /// The last argument defaults to false when omitted; CatchException is not set here and so
        /// starts false.
        /// </summary>
        public SendXmlFileArgs(string ipAddress, int portNr, string data, TimeSpan timeout, bool bIsQualeliaNetE = false)
        {
            IpAddress = ipAddress;
            PortNr = portNr;
            Data = data;
            Timeout = timeout;
            IsQualeliaNetE = bIsQualeliaNetE;
        }
    }

    [Serializable]
    public class PaduSFWUpdateArgs
    {
        public string IpAddress;
        public ushort PortNr;
        public string FileName;
        public string DestDirectory;
        public TransferProtocol Protocol;
        public IPaduSFWUpdateProgressReporter Reporter;
        public bool IsQualeliaNetE;

        /// <summary>
        /// Protocol defaults to FTP and the flag to false when omitted; Reporter is not a parameter
        /// and stays null unless set later.
        /// </summary>
        public PaduSFWUpdateArgs(string ip, ushort port, string file, string dir, TransferProtocol proto = TransferProtocol.FTP, bool bIsQualeliaNetE = false)
        {
            IpAddress = ip;
            PortNr = port;
            FileName = file;
            DestDirectory = dir;
            Protocol = proto;
            IsQualeliaNetE = bIsQualeliaNetE;
        }
    }

    [Serializable]
    public class FirewallPortException
    {
        public string Name;
        public string PortList;
        public bool IsUdp;

        /// <summary>
        /// The port text is stored as given in PortList, without parsing or validation.
        /// </summary>
        public FirewallPortException(string name, string port, bool bUdp)
        {
            Name = name;
            PortList = port;
            IsUdp = bUdp;
        }
    }

    [Serializable]
    public class IPInformation
    {
        public IPAddress IPAddress;
        public IPAddress SubnetMask;
        public bool DHCPEnabled;

        public IPInformation()
        {
            IPAddress = null;
            SubnetMask = null;
            DHCPEnabled = false;
        }
    }

    /// <summary>
    /// Current and proposed settings are not created here, so both are null until filled, and
    /// Conflicted starts false.
    /// </summary>
    [Serializable]
    public class IPConflictCheckResult
    {
        public IPInformation CurrentSettings;
        public IPInformation ProposedSettings;
        public bool Conflicted;
    }

    /// <summary>
    /// Adds two validity flags to the conflict result; like Conflicted, both start false.
    /// </summary>
    [Serializable]
    public class FOBDIPCheckResult : IPConflictCheckResult
    {
        public bool InvalidHostPart;
        public bool InvalidSubnetMask;
    }

    [Serializable]
    public class RestartDeviceArgs
    {
        public string Address;   //ip of the adbox
        public uint PhysId;

        public RestartDeviceArgs(string address, uint physId)
        {
            Address = address;
            PhysId = physId;
        }
    }
}
