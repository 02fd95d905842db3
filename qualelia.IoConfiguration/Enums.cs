using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Allen-Bradley Ethernet PLC families (PLC-5 file addressing, SLC 500 file addressing).</summary>
    public enum ABEthPlcType
    {
        Plc5 = 0,
        SLC_500 = 1,
        SlcFile = SLC_500,
    }

    /// <summary>Byte order of a device's data; the default is big endian (Motorola).</summary>
    public enum ByteOrderEnum
    {
        BigEndian = 0,
        LittleEndian = 1,
    }

    /// <summary>
    /// Which S7 projects a CPU list shows: STEP 7 projects, TIA Portal projects or both; a device id
    /// list shows the CPUs of automation systems or of universal (S7-1x00) connections.
    /// </summary>
    [Flags]
    public enum S7ProjectType
    {
        None = 0,
        StepProject = 1,
        TiaProject = 2,
        Both = StepProject | TiaProject,
        Step7 = StepProject,
        TiaPortal = TiaProject,
        CompleteProject = Both,
        Automation = 4,
        Universal = 8,
    }

    /// <summary>Data areas of a SiLink device.</summary>
    public enum SiLinkDataArea
    {
        Error = -1,
        AnalogData = 0,
        DigitalData = 1,
        SiRxData = 2,
        SiTxData = 3,
    }

    /// <summary>Kinds of link of a module or signal.</summary>
    public enum LinkType
    {
        LinkSignal = 0,
        LinkModLink = 1,
        FixedInput = 2,
        InX = 3,
        DPMStuNr = 4,
    }

    /// <summary>Role of the station in a multi-station setup; the values are the indexes of the mode list.</summary>
    public enum MultiStationMode
    {
        standalone = 0,
        master = 1,
        slave = 2,
        slaveWithoutMaster = 3,
    }

    /// <summary>How the stations that are not synchronised get the data: not at all, by UDP multicast or by TCP unicast; the values are the indexes of the page's list.</summary>
    public enum UnSyncedStationsMode
    {
        unSyncedDisabled = 0,
        unSyncedUdpEManager = 1,
        unSyncedTcpEManager = 2,
    }

    /// <summary>Data format of a fibre-optic link.</summary>
    public enum FobLinkModeEnum
    {
        fmNone = 0,
        fmInteger = 1,
        fmReal = 2,
        fmS5Real = 3,
        Free = fmNone,
        Integer = fmInteger,
        Float = fmReal,
    }

    /// <summary>How an OPC UA client authenticates at the server.</summary>
    public enum OpcUAAuthenticationMode
    {
        Anonymous = 1,
        User = 2,
        Username = User,
        Certificate = 3,
    }

    /// <summary>Modbus register kinds.</summary>
    public enum ModbusCoilType
    {
        Coil = 0,
        InputRegister = 1,
        HoldingRegister = 2,
        ReadWriteRegister = 3,
    }

    /// <summary>How a LandScan connection gets the state of the device.</summary>
    public enum LandScanReadMode
    {
        StateByDemand = 0,
        StateLoop = 1,
        StateNotification = 2,
    }

    public enum Iec61850_SV_Mode
    {
        Subscriber = 0,
        Publisher = 1,
    }

    /// <summary>Channel kinds of a SIMADYN D channel.</summary>
    public enum CSDCChannelType
    {
        ANALOG = 0,
        DIGITAL = 1,
        TDCChannel = 2,
    }

    /// <summary>Which signals of a module a query returns.</summary>
    public enum SignalFilter
    {
        All = 0,
        /// <summary>Signals in use (active).</summary>
        Used = 1,
        /// <summary>Signals with a name (configured), active or not.</summary>
        Configured = 2,
    }

    /// <summary>OPC UA security policies; Default lets the server choose.</summary>
    public enum OpcUASecurityPolicy
    {
        Default = 0,
        None = 1,
        Basic128 = 2,
        Basic256 = 3,
        Basic256Sha256 = 4,
        Aes128_Sha256_RsaOaep = 5,
        Aes256_Sha256_RsaPss = 6,
    }
}
