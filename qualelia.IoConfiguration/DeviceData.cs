using System;
using System.Collections.Generic;
using System.Text;

// Device specific configuration pieces of the I/O configuration that the I/O manager's pages edit.
namespace qualelia.IoConfiguration
{
    /// <summary>PVI lines; the values are the indexes of the line list (Standard and Generic share one page).</summary>
    public enum PVILine
    {
        Standard = 0,
        Generic = 1,
        Custom = 2,
    }

    /// <summary>Connection of a B&amp;R PVI module: PVI manager, line and the line's addresses.</summary>
    [Serializable]
    public class CPVIConfig
    {
        public bool IsPVIManagerRemote { get; set; }
        public string PVIManagerAddress { get; set; } = "";
        public int PVIManagerPort { get; set; }
        public PVILine Line { get; set; }
        public string CpuAddress { get; set; } = "";
        public int CpuPort { get; set; }
        public int SourceAddress { get; set; }
        public int ConnectTimeout { get; set; }
        /// <summary>Parameter strings of the custom line's line, device and CPU objects.</summary>
        public string CustomLineParamString { get; set; } = "";
        public string CustomDeviceParamString { get; set; } = "";
        public string CustomCpuParamString { get; set; } = "";
        /// <summary>The CPU's address book, named after its address and port like the other connections' books.</summary>
        public string AddressbookName { get { return ConnectionNames.FileName(CpuAddress + "_" + CpuPort); } }
    }

    /// <summary>Where the EtherCAT symbol file comes from (path and credentials of a network share).</summary>
    [Serializable]
    public class CEthercatSymbolSettings
    {
        /// <summary>Name of the EtherCAT configuration the symbols belong to (names the local symbol file).</summary>
        public string ConfigName { get; set; } = "";
        public string SourcePath { get; set; } = "";
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
    }

    /// <summary>Driver settings of an EtherCAT module: the IP address of the device it belongs to, and whether its signals take their default value on a timeout.</summary>
    [Serializable]
    public class CEthercatDriverSettings
    {
        public string ParentIpAddress { get; set; } = "";
        public bool DefaultValueOnTimeout { get; set; }
    }

    /// <summary>An element of an M1 controller's symbol tree; its full name is the path from the module, '/' separated.</summary>
    [Serializable]
    public class CM1Object
    {
        public string Name { get; set; }
        public CM1Object Parent { get; set; }

        public string GetFullSymbolName()
        {
            return Parent == null ? Name : Parent.GetFullSymbolName() + "/" + Name;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>Mains signalling (ripple control) evaluation of a power quality unit, edited as a copy.</summary>
    [Serializable]
    public class CPQUMainsSignalling
    {
        public bool Enabled { get; set; }

        public CPQUMainsSignalling Clone() { return (CPQUMainsSignalling)MemberwiseClone(); }

        public override string ToString() { return Enabled ? "Enabled" : "Disabled"; }
    }

    /// <summary>A block connection of an ANX device configuration.</summary>
    [Serializable]
    public class CAnxBlockConnection
    {
        public int BlockNr { get; set; }
        public int Offset { get; set; }
        public int Length { get; set; }
    }

    /// <summary>Configuration written to an ANX device: its address, its drop number (iocoj.ioca) and the block connections (none: disabled).</summary>
    [Serializable]
    public class CAnxConfig
    {
        public CAnxConfig(string deviceAddress, int drop, int version, CAnxBlockConnection[] blocks)
        {
            DeviceAddress = deviceAddress;
            Drop = drop;
            Version = version;
            Blocks = blocks ?? new CAnxBlockConnection[0];
        }

        public string DeviceAddress { get; private set; }
        public int Drop { get; private set; }
        public int Version { get; private set; }
        public CAnxBlockConnection[] Blocks { get; private set; }
    }

    /// <summary>A connector of 16 digital signals of a Dig512 (EtherCAT/camera) channel.</summary>
    [Serializable]
    public class CDig512Connector
    {
        private readonly List<iocbao> signals = new List<iocbao>();

        public CDig512Connector() { }
        public CDig512Connector(int connectorIndex, IEnumerable<iocbao> connectorSignals)
        {
            ConnectorIndex = connectorIndex;
            if (connectorSignals != null)
                signals.AddRange(connectorSignals);
        }

        public int ConnectorIndex { get; set; }
        public string Name { get; set; }
        /// <summary>0: not used; the grid sets 2 to refresh a row the user just assigned.</summary>
        public int Active { get; set; }

        public iocbao[] GetSignals() { return signals.ToArray(); }
    }

    /// <summary>A Simadyn D channel (a communication channel of a CPU/BGT).</summary>
    [Serializable]
    public class CSDChannel
    {
        public string ShortName { get; set; }
        public string FullName { get; set; }
        public string BgtName { get; set; }
        public string ProcName { get; set; }
        public CSDCChannelType ChannelType { get; set; }
        /// <summary>Signals the channel carries: up to 32, a TDC channel up to 128.</summary>
        public int MaxSignals { get; set; } = 32;
    }

    /// <summary>Result of the server's channel detection: per link the partner, its software version and the channels found.</summary>
    [Serializable]
    public class CSDChannelDetection
    {
        public string[] PartnerName { get; set; } = new string[0];
        public string[] SoftwareVersion { get; set; } = new string[0];
        public List<CSDChannel>[] Channels { get; set; } = new List<CSDChannel>[0];
    }

    /// <summary>A node of the Simadyn symbol tree (PLC, folder, display entry).</summary>
    [Serializable]
    public abstract class CSDNode
    {
        public string Name { get; set; }
        public CSDNode Parent { get; set; }
    }

    [Serializable]
    public class CSDPlc : CSDNode { }

    /// <summary>A readable value of the Simadyn symbol tree.</summary>
    [Serializable]
    public class CSDisplayEntry : CSDNode
    {
        public qualelia.DataType DataType { get; set; }
        public bool IsBinary { get; set; }
        public bool IsReadable { get; set; } = true;
        /// <summary>Address of the function block holding the entry.</summary>
        public string ParentAddress { get; set; }

        /// <summary>Names from below the PLC down to the entry, '.' separated.</summary>
        public string GetFullSymbolName()
        {
            var names = new List<string>();
            for (CSDNode n = this; n != null && !(n is CSDPlc); n = n.Parent)
                names.Insert(0, n.Name);
            return string.Join(".", names);
        }
    }

    /// <summary>A requested Simadyn symbol: a signal of a Simadyn request module (its symbol kept as the signal's source).</summary>
    [Serializable]
    public class CSDReqSymbol : iocbah
    {
    }

    [Serializable]
    public class CSDReqSignal : CSDReqSymbol
    {
        public qualelia.DataType DataType { get { return iogt; } set { iogt = value; } }
    }

    /// <summary>Type of a device's event book; only the standard book has entries the I/O manager parses.</summary>
    public enum EventbookType
    {
        Standard,
    }

    /// <summary>A board found in a physical PC slot: its current (Ist) and wanted (Soll) board number, bus and slot.</summary>
    [Serializable]
    public class CPhysicalDevice
    {
        public string BoardName { get; set; } = "";
        public int IstBoardNr { get; set; }
        public int SollBoardNr { get; set; }
        public PcInterfaceType ItfType { get; set; }
        /// <summary>Index of the physical location (X1 = 0).</summary>
        public int PhysSlot { get; set; }
        public int BusNr { get; set; }
        public int SlotNr { get; set; }
    }

    /// <summary>Mode of a PROFINET device interface of a PN master board.</summary>
    public enum PNDeviceMode
    {
        Device,
        Sinamics,
        SinamicsEmulation,
        PhysicalOrVirtual,
    }

    /// <summary>A Gocator profile sensor of a Gocator module: address, mounting offsets and alignment.</summary>
    [Serializable]
    public class CGocatorSensor
    {
        public CGocatorSensor(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public string IPAddress { get; set; } = "";
        /// <summary>Mounting offsets in mm and angle in degrees.</summary>
        public double XOffset { get; set; }
        public double ZOffset { get; set; }
        public double Angle { get; set; }
        public int Bank { get; set; }
        /// <summary>Exposure time in µs.</summary>
        public double ExposureTime { get; set; }
        /// <summary>Whether the sensor reported itself aligned; null while unknown.</summary>
        public bool? AlignmentState { get; set; }

        /// <summary>AlignmentState as the grid's check box holds it: 1 aligned, 0 not aligned, -1 unknown.</summary>
        public short AlignedRaw
        {
            get { return AlignmentState == null ? (short)-1 : AlignmentState.Value ? (short)1 : (short)0; }
        }

        /// <summary>Takes the settings another instance of the same sensor (same IPAddress) reports.</summary>
        public void Update(CGocatorSensor other)
        {
            if (other == null || other == this)
                return;
            XOffset = other.XOffset;
            ZOffset = other.ZOffset;
            Angle = other.Angle;
            Bank = other.Bank;
            ExposureTime = other.ExposureTime;
            if (other.AlignmentState != null)
                AlignmentState = other.AlignmentState;
        }
    }

    /// <summary>Connection of an IEC 61850 client module to its server (MMS port 102 by default), timeout in seconds.</summary>
    [Serializable]
    public class CIec61850ConnectionConfig
    {
        public string IpAddress { get; set; } = "";
        public int Timeout { get; set; } = 5;
        public bool UseAdvancedSettings { get; set; }
        public int PortNr { get; set; } = 102;
        public string Password { get; set; } = "";
        public int MaxObjectsPerRead { get; set; } = 1;
        /// <summary>NDIS name of the network adapter; empty: any.</summary>
        public string NetworkAdapter { get; set; } = "";
        /// <summary>Name of the address book (SCL file) of the server.</summary>
        public string AdbName { get; set; } = "";
    }

    /// <summary>Arguments of a diagnose command on an IEC 61850 connection (browse, configuration check): its settings, the module's or address book's name and the callback the server reports to.</summary>
    [Serializable]
    public class CIec61850ConnectionArgs
    {
        public CIec61850ConnectionArgs(CIec61850ConnectionConfig config, string name, IQualeliaCallback callback)
        {
            Config = config;
            Name = name;
            Callback = callback;
        }

        public CIec61850ConnectionConfig Config { get; private set; }
        public string Name { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }

    /// <summary>
    /// Arguments of the diagnose command that reads a flex device's configuration back: the device asked
    /// (its address and module number); the answer holds the whole configuration read from it and the
    /// number of the device's module in that configuration.
    /// </summary>
    [Serializable]
    public class CFlexDeviceReadConfigArgs
    {
        public CFlexDeviceReadConfigArgs(iocalv device)
        {
            iocvq flex = device as iocvq;
            IpAddress = flex != null ? flex.IpAddress : "";
            IsQualeliaNetE = flex != null && flex.iodf;
            ModuleNr = device != null ? device.ModuleNr : -1;
        }

        public string IpAddress { get; set; }
        public bool IsQualeliaNetE { get; set; }
        public int ModuleNr { get; set; }
        public CompressedXml GlobalConfig { get; set; }
    }

    /// <summary>A symbol of a PcLink address book: name, data type and its drop, register and bit on a network.</summary>
    public class CPcLinkSymbol
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public qualelia.DataType DType { get; set; }
        public int DropNr { get; set; }
        public int RegisterNr { get; set; }
        public int BitNr { get; set; }
        public string Network { get; set; } = "";

        public string DataTypeAsString
        {
            get { return DType == qualelia.DataType.Digital ? "Digital" : "Analog"; }
        }
    }
}
