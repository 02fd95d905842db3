using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

// Data the I/O manager exchanges with the server through IDiagnoseProvider.DoCommand/DoCommandEx:
// status reports, device searches, arguments and results of server side commands.
namespace qualelia.IoConfiguration
{
    /// <summary>A network adapter of the server.</summary>
    [Serializable]
    public class NetworkAdapter
    {
        /// <summary>Adapter id (the NDIS name without "\Device\").</summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public NetworkInterfaceType ItfType { get; set; }
        /// <summary>The adapter's TcpAckFrequency registry value (1: every TCP segment acknowledged at once).</summary>
        public uint TcpAckFrequency { get; set; }

        public override string ToString() { return string.IsNullOrEmpty(Name) ? Id : Name; }
    }

    /// <summary>Host name and network adapters of the server.</summary>
    [Serializable]
    public class NetworkConfiguration
    {
        public string Hostname { get; set; }
        public NetworkAdapter[] Adapters { get; set; } = new NetworkAdapter[0];
    }

    /// <summary>Network and remote desktop settings of a DAQ box (ports X21 and X22).</summary>
    [Serializable]
    public class CDAQNetworkSettings
    {
        /// <summary>Which parts of the settings a write applies.</summary>
        [Flags]
        public enum SettingsType { None = 0, Network = 1, RemoteDesktop = 2 }

        /// <summary>Remote desktop access; the values are the indexes of the I/O manager's list.</summary>
        public enum RDPSetting { Disabled = 0, AllowAll = 1, AllowSecure = 2 }

        public SettingsType Type { get; set; }
        public bool DHCP_X21 { get; set; }
        public IPAddress IPAddress_X21 { get; set; } = IPAddress.Any;
        public IPAddress SubnetMask_X21 { get; set; } = IPAddress.Any;
        public bool DHCP_X22 { get; set; }
        public IPAddress IPAddress_X22 { get; set; } = IPAddress.Any;
        public IPAddress SubnetMask_X22 { get; set; } = IPAddress.Any;
        public RDPSetting RemoteDesktop { get; set; }
    }

    [Serializable]
    public class CDAQStatus
    {
        public string FwVersion { get; set; }
        public string HwVersion { get; set; }
        public bool FPGASignatureError { get; set; }
        public CDAQNetworkSettings Network { get; set; }
    }

    /// <summary>An interface board of a docking station (its physical id).</summary>
    [Serializable]
    public class CInterfaceParam
    {
        public PhysId PhysId { get; set; }
    }

    /// <summary>Arguments of the server's address book creation from a DTBox solution.</summary>
    [Serializable]
    public class DTBoxCreateAdbArgs
    {
        public string Name { get; set; }
        /// <summary>The solution file (a NetworkFile: path and credentials).</summary>
        public object Solution { get; set; }
        /// <summary>The library files (NetworkFile[]).</summary>
        public object Libraries { get; set; }
    }

    /// <summary>Result of a server side address book creation.</summary>
    [Serializable]
    public class CCreateAdbResult
    {
        public bool Success { get; set; }
        public string ErrorMsg { get; set; }
        /// <summary>Name of the address book written on the server.</summary>
        public string AdbName { get; set; }
    }

    [Serializable]
    public class DTBoxCreateAdbResult : CCreateAdbResult { }

    [Serializable]
    public class MicroSigmaCreateAdbResult : CCreateAdbResult { }

    /// <summary>Arguments of the server's address book creation from a MicroSigma solution.</summary>
    [Serializable]
    public class MicroSigmaCreateAdbArgs
    {
        public string Name { get; set; }
        /// <summary>The solution and library files (NetworkFile: path and credentials).</summary>
        public object Solution { get; set; }
        public object Library { get; set; }
        public System.Text.Encoding fileEncoding { get; set; }
        /// <summary>Load again even when an address book of that name exists.</summary>
        public bool forceLoad { get; set; }
        /// <summary>Receives the progress messages.</summary>
        public qualelia.IQualeliaCallback3 Cb { get; set; }
    }

    /// <summary>Arguments of the M1 connection test: the connection settings and who gets the messages.</summary>
    [Serializable]
    public class M1ConnArgs
    {
        public M1ConnArgs(object connection, object callback)
        {
            Connection = connection;
            Callback = callback;
        }

        public object Connection { get; private set; }
        public object Callback { get; private set; }
        /// <summary>Also test the agent on the controller.</summary>
        public bool TestQualeliaAgent { get; set; } = true;
    }

    /// <summary>An OPC UA server endpoint found by discovery.</summary>
    [Serializable]
    public class COpcUAEndpoint
    {
        public string ApplicationName { get; set; }
        public Uri EndpointURI { get; set; }
        public OpcUAMsgSecurity SecurityMode { get; set; }
        public OpcUASecurityPolicy SecurityPolicy { get; set; }
        public OpcUAAuthenticationMode[] UserTokenTypes { get; set; } = new OpcUAAuthenticationMode[0];
    }

    /// <summary>Settings of a Coros/Mmc connection: port, timeout, address book and the VE list.</summary>
    [Serializable]
    public class MmcSettings
    {
        public bool Active { get; set; }
        // a new connection starts at the lowest port and time-out its page (iomwr) accepts
        public int PortNr { get; set; } = 1;
        public int Timeout { get; set; } = 1;
        public string AddressbookPath { get; set; }
        public string AddressbookUserName { get; set; }
        public string AddressbookPassword { get; set; }
        public bool IgnoreSignalsOnDeadCpus { get; set; }
        public bool EnableCpuReconnectDetection { get; set; }
        public List<CMmcVe> VEs { get; set; } = new List<CMmcVe>();
    }

    /// <summary>A VE (board) of an Mmc connection and the program it runs; sorted by name.</summary>
    [Serializable]
    public class CMmcVe : IComparable<CMmcVe>
    {
        public CMmcVe() { }
        public CMmcVe(string name, string programName) { Name = name; ProgramName = programName; }

        public string Name { get; set; }
        public string ProgramName { get; set; }

        public int CompareTo(CMmcVe other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Settings of a Simadyn D connection.</summary>
    [Serializable]
    public class SimadynSettings
    {
        public string AddressbookPath { get; set; }
        public string AddressbookUserName { get; set; }
        public string AddressbookPassword { get; set; }
        /// <summary>Timeout (1 for a new connection, as the request interface page starts); during a channel detection it holds the bit mask of the links to search.</summary>
        public int Timeout { get; set; } = 1;
        public bool AutoDisableSignals { get; set; }
        public bool EnableLinkReconnectDetection { get; set; }
        public bool EnableBgtRestartDetection { get; set; }
        public bool UseAlternativeChannel { get; set; }
        /// <summary>The connection goes to a SIMATIC TDC (else Simadyn D).</summary>
        public bool IsTDC { get; set; }
    }

    /// <summary>
    /// Document root of the I/O tree with the Sinamics interface options, as the Sinamics interface
    /// page edits them: named settings of the configuration (iocbl), so they are kept with it.
    /// </summary>
    public class IoRoot
    {
        readonly iocagx config;

        public IoRoot(iocagx config)
        {
            this.config = config;
        }

        public bool ClearDevicesEnabled
        {
            get { return config.iocbl("SinamicsClearDevices").ioce == 1; }
            set { config.iocbl("SinamicsClearDevices").ioce = value ? 1 : 0; }
        }

        public bool AllowInaccessibleOperands
        {
            get { return config.iocbl("SinamicsAllowInaccessibleOperands").ioce == 1; }
            set { config.iocbl("SinamicsAllowInaccessibleOperands").ioce = value ? 1 : 0; }
        }

        public bool SinamicLogInaccessibleOperand
        {
            get { return config.iocbl("SinamicsLogInaccessibleOperand").ioce == 1; }
            set { config.iocbl("SinamicsLogInaccessibleOperand").ioce = value ? 1 : 0; }
        }
    }

    /// <summary>
    /// The Sinamics Xplorer driver's options as the Simotion interface page names them: the same
    /// settings of the configuration as the Sinamics page's (IoRoot), under its own names.
    /// </summary>
    public class CSinamicsXplorerDriverConfig
    {
        readonly IoRoot root;

        public CSinamicsXplorerDriverConfig(iocagx config)
        {
            root = new IoRoot(config);
        }

        /// <summary>Clear the devices' counters (the Sinamics page's ClearDevicesEnabled).</summary>
        public bool Clear
        {
            get { return root.ClearDevicesEnabled; }
            set { root.ClearDevicesEnabled = value; }
        }

        /// <summary>Access inaccessible operands (the Sinamics page's AllowInaccessibleOperands).</summary>
        public bool AllowAccessToInaccessibleOperands
        {
            get { return root.AllowInaccessibleOperands; }
            set { root.AllowInaccessibleOperands = value; }
        }

        /// <summary>Log inaccessible operands (the Sinamics page's SinamicLogInaccessibleOperand).</summary>
        public bool AllowInaccessibleOperands
        {
            get { return root.SinamicLogInaccessibleOperand; }
            set { root.SinamicLogInaccessibleOperand = value; }
        }
    }

    /// <summary>
    /// The configuration's Codesys analyzer options as the Codesys analyzer interface page edits them:
    /// named settings of the configuration (iocbl), so they are kept with it.
    /// </summary>
    public class IOConfigurationPageData
    {
        readonly iocagx config;

        public IOConfigurationPageData(iocagx config)
        {
            this.config = config;
        }

        /// <summary>Clear the connections' error counters when the acquisition starts.</summary>
        public bool ClearCodesysConnectionErrors
        {
            get { return config.iocbl("CodesysClearConnectionErrors").ioce == 1; }
            set { config.iocbl("CodesysClearConnectionErrors").ioce = value ? 1 : 0; }
        }

        public bool AllowCodesysInaccessiblePLCVariables
        {
            get { return config.iocbl("CodesysAllowInaccessiblePLCVariables").ioce == 1; }
            set { config.iocbl("CodesysAllowInaccessiblePLCVariables").ioce = value ? 1 : 0; }
        }

        public bool AllowCodesysInaccessiblePLCVariablesSymbols
        {
            get { return config.iocbl("CodesysAllowInaccessiblePLCVariablesSymbols").ioce == 1; }
            set { config.iocbl("CodesysAllowInaccessiblePLCVariablesSymbols").ioce = value ? 1 : 0; }
        }
    }
}
