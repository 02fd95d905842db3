/*
 * Defines the data carried by the WCF service contracts in this document: the named-pipe addresses
 * of the two services, error codes, LED identifiers and colors, device types, settings and status
 * records, diagnostics and log entries. A settings record carries a flags field that selects which
 * of its parts the receiver should apply, so one type can hold a full or a partial change. The
 * status classes build their nested settings object in the constructor, so the tree of objects is
 * non-null once constructed. Log entries can be read but not changed from outside, and they sort
 * by timestamp and then by counter.
 */
using System.Runtime.Serialization;
using System.Net;
using System;

namespace qualelia.DAQS
{
    public sealed class qualeliaDAQSWCFParams
    {
        /// <summary>
        /// Both addresses use the net.pipe scheme on localhost, so only processes on the same
        /// machine can connect; the two paths keep the control service apart from the log service.
        /// </summary>
        public readonly static string wcfURI = @"net.pipe://localhost/qualeliaDAQSWCFService";
        public readonly static string logWcfURI = @"net.pipe://localhost/qualeliaDAQSLogWCFService";
    }

    /// <summary>
    /// OK is 0 and every other member names a single failure, so a caller can test for success with
    /// a comparison to zero; the uint base fixes the size of the value on the wire.
    /// </summary>
    [DataContract]
    public enum DAQSErrorCode : uint
    {
        [EnumMember]
        OK = 0,
        [EnumMember]
        GeneralError = 1,
        [EnumMember]
        GetSettings_GetNetwItfs_Failed = 2,
        [EnumMember]
        GetSettings_GetIPProps_Failed = 3,
        [EnumMember]
        GetSettings_GetUnicasts_Failed = 4,
        [EnumMember]
        SetSettings_GetItfIndex_Failed = 5,
        [EnumMember]
        SetSettings_SetIP_Failed = 6,
        [EnumMember]
        Reboot_StopPDA_Failed = 7,
        [EnumMember]
        Netw_AdapterNotFound = 8,
    }

    /// <summary>
    /// For members 0 to 7 the value equals the dio bit index, so Pda1 (2) is bit 2; members 8 to 11
    /// are the system LEDs and lie outside that bit range.
    /// </summary>
    [DataContract]
    public enum DAQSLed
    {
        [EnumMember]
        License = 0, // corresponds to dio bit 0
        [EnumMember]
        DataStore = 1, // dio bit 1
        [EnumMember]
        Pda1 = 2, // dio bit 2
        [EnumMember]
        Pda2 = 3, // dio bit 3
        [EnumMember]
        DI0 = 4, // dio bit 4 - device specific
        [EnumMember]
        DI1 = 5, // dio bit 5 - device specific
        [EnumMember]
        DO0 = 6, // dio bit 6 - device specific
        [EnumMember]
        DO1 = 7, // dio bit 7 - device specific
        [EnumMember]
        Yellow = 8, // system led - error = orange, license error = red/orange
        [EnumMember]
        White = 9, // system led - reset to defauls = red/orange
        [EnumMember]
        Green = 10, // system led - power = green
        [EnumMember]
        Red = 11, // system led - undefined
    };

    /// <summary>
    /// On and Green share the value 1, so at runtime they are one value: code that reads a 1 cannot
    /// tell which name was meant, and a switch cannot use both as case labels. The byte base keeps
    /// each color to one byte.
    /// </summary>
    [DataContract]
    public enum DAQSLedColor : byte
    {
        [EnumMember]
        Off = 0,
        [EnumMember]
        On = 1,
        [EnumMember]
        Green = 1,
        [EnumMember]
        Red = 2,
        [EnumMember]
        Orange = 3,
    };

    [DataContract]
    public enum DAQSType : uint
    {
        [EnumMember]
        Invalid = 0,
        [EnumMember]
        DAQS = 1,
        [EnumMember]
        DAQ = 2,
        [EnumMember]
        DAQC = 3,
    }

    [DataContract]
    public class NetworkSettings
    {
        public NetworkSettings()
        {
            DHCP_X21 = false;
            IPAddress_X21 = IPAddress.Any;
            SubnetMask_X21 = IPAddress.Any;
            Status_X21 = DAQSErrorCode.Netw_AdapterNotFound;

            DHCP_X22 = false;
            IPAddress_X22 = IPAddress.Any;
            SubnetMask_X22 = IPAddress.Any;
            Status_X22 = DAQSErrorCode.Netw_AdapterNotFound;
        }

        [DataMember]
        public bool DHCP_X21;
        [DataMember]
        public IPAddress IPAddress_X21;
        [DataMember]
        public IPAddress SubnetMask_X21;
        [DataMember]
        public DAQSErrorCode Status_X21;
        [DataMember]
        public bool DHCP_X22;
        [DataMember]
        public IPAddress IPAddress_X22;
        [DataMember]
        public IPAddress SubnetMask_X22;
        [DataMember]
        public DAQSErrorCode Status_X22;
    };

    [DataContract]
    public enum RDPSetting
    {
        [EnumMember]
        Disabled = 0,
        [EnumMember]
        AllowAll = 1,
        [EnumMember]
        AllowSecure = 2
    };

    /// <summary>
    /// Members combine with a bitwise or, so IP_X22 | RDP gives 0x5; All sets every bit, including
    /// bits that no member names, and None selects nothing.
    /// </summary>
    [DataContract]
    [Flags]
    public enum DAQSSettingsType : uint
    {
        [EnumMember]
        None = 0x0,
        [EnumMember]
        IP_X22 = 0x1,
        [EnumMember]
        Interrupt = 0x2,
        [EnumMember]
        RDP = 0x4,
        [EnumMember]
        IP_X21 = 0x8,

        [EnumMember]
        All = 0xffffffff,
    }

    /// <summary>
    /// Holds one address, mask and DHCP flag, with no separate X21 and X22 fields. It has no
    /// constructor, so the IPAddress fields stay null and SettingsType stays None until a caller
    /// sets them.
    /// </summary>
    [DataContract]
    public class DAQSSettings
    {
        [DataMember]
        public DAQSSettingsType SettingsType;
        [DataMember]
        public bool DHCP;
        [DataMember]
        public IPAddress IPAddress;
        [DataMember]
        public IPAddress SubnetMask;
        [DataMember]
        public bool AutoShutdown;
        [DataMember]
        public RDPSetting RemoteDesktop;
    }

    [DataContract]
    public class DAQSettings
    {
        /// <summary>
        /// Creates Network eagerly so callers can write into Network fields at once; SettingsType
        /// None means no part is selected until the caller adds flags.
        /// </summary>
        public DAQSettings()
        {
            Network = new NetworkSettings();
            SettingsType = DAQSSettingsType.None; //default
        }
        [DataMember]
        public DAQSSettingsType SettingsType;
        [DataMember]
        public NetworkSettings Network;
        [DataMember]
        public bool AutoShutdown;
        [DataMember]
        public RDPSetting RemoteDesktop;
    };

    [DataContract]
    public class DAQSStatus
    {
        [DataMember]
        public bool DHCP;
        [DataMember]
        public IPAddress IPAddress;
        [DataMember]
        public IPAddress SubnetMask;
        [DataMember]
        public DAQSErrorCode NetwStatus;
        [DataMember]
        public string HardwareVersion;
        [DataMember]
        public string FirmwareVersion;
        [DataMember]
        public bool WDMDriverOK;
        [DataMember]
        public bool FPGAVerificationOK;
        [DataMember]
        public bool HWEventThreadOK;
        [DataMember]
        public bool ModuleLoaderOK;
        [DataMember]
        public bool AutoShutdownEnabled;
        [DataMember]
        public RDPSetting RemoteDesktop;
    };

    [DataContract]
    public class DAQStatus
    {
        /// <summary>
        /// Creating Settings here lets callers use Settings.Network without a null check. A
        /// deserialized object takes Settings from the incoming data instead, since
        /// DataContractSerializer does not run constructors.
        /// </summary>
        public DAQStatus()
        {
            Settings = new DAQSettings();
        }

        [DataMember]
        public DAQSettings Settings;
        [DataMember]
        public string HardwareVersion;
        [DataMember]
        public string FirmwareVersion;
        [DataMember]
        public bool FPGAVerificationOK;
    };

    [DataContract]
    public class DAQCStatus
    {
        public DAQCStatus()
        {
            Settings = new DAQSettings();
        }

        [DataMember]
        public DAQSettings Settings;
        [DataMember]
        public string HardwareVersion;
        [DataMember]
        public string FirmwareVersion;
        [DataMember]
        public string FirmwarePackageVersion;
        [DataMember]
        public string SerialNumber;
        [DataMember]
        public string OrderNumber;
    };

    [DataContract]
    public class DAQCDiag
    {
        [DataMember]
        public byte HexSwitch;
        [DataMember]
        public float Temperature;
        [DataMember]
        public DAQSLedColor SysLED_Run;
        [DataMember]
        public DAQSLedColor SysLED_PDA;
        [DataMember]
        public DAQSLedColor SysLED_Error;
        [DataMember]
        public DAQSLedColor UserLED_License;
        [DataMember]
        public DAQSLedColor UserLED_DataStore;
        [DataMember]
        public DAQSLedColor UserLED_PDA1;
        [DataMember]
        public DAQSLedColor UserLED_PDA2;
    };

    [DataContract]
    public class DAQSLogEntry : IComparable<DAQSLogEntry>, IEquatable<DAQSLogEntry>
    {
        public DAQSLogEntry(int type, DateTime stamp, String message, UInt32 counter)
        {
            this.type = type;
            this.stamp = stamp;
            this.message = message;
            this.counter = counter;
        }

        /// <summary>
        /// The private fields carry the DataMember attributes, so the serializer can fill them
        /// while callers only get the read-only properties.
        /// </summary>
        [DataMember]
        private int type;
        public int Type
        {
            get { return type; }
        }

        [DataMember]
        private DateTime stamp;
        public DateTime Stamp
        {
            get { return stamp; }
        }


        [DataMember]
        private string message;
        public String Message
        {
            get { return message; }
        }

        [DataMember]
        private UInt32 counter;
        public UInt32 Counter
        {
            get { return counter; }
        }
        /// <summary>
        /// Compares timestamps first and uses the counter only to break ties: two entries with the
        /// same stamp and counters 5 and 7 sort 5 first. A null other throws, because other.stamp
        /// is read without a check.
        /// </summary>
        public int CompareTo(DAQSLogEntry other)
        {
            int res = stamp.CompareTo(other.stamp);
            if (res == 0)
            {
                return counter.CompareTo(other.counter);
            }
            return res;
        }

        public bool Equals(DAQSLogEntry other)
        {
            // Equal only when all four fields match; the message is compared as string text, and a
            // null other gives false.
            return other != null && other.type == type && other.stamp == stamp && other.message == message && other.counter == counter;
        }

    }
}
