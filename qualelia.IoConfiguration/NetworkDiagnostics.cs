using System;
using System.Collections.Generic;

// Status reports of the server's network sniffers (PROFINET, EtherNet/IP), PROFINET controller
// boards and device interfaces, as the diagnose pages of the I/O manager show them.
namespace qualelia.IoConfiguration
{
    /// <summary>Status of a sniffer's decoder. Times are DateTime ticks (local time), negative when unknown.</summary>
    [Serializable]
    public abstract class CSnifferStateBase
    {
        /// <summary>0 stopped, 1 starting, 2 running, 3 overload, 4 error; others are shown as unknown.</summary>
        public int Status { get; set; }
        /// <summary>Decoder load in 0.1 %.</summary>
        public int DecoderLoad { get; set; }
        /// <summary>Bit 0: monitor port A has link, bit 1: port B.</summary>
        public int MonitorStatus { get; set; }
    }

    /// <summary>A used/configured/maximum count of the PROFINET sniffer.</summary>
    [Serializable]
    public class CPNSnifferCount
    {
        public int Used { get; set; }
        public int Configured { get; set; }
        public int Max { get; set; }
    }

    /// <summary>Load of one direction of the monitored line (loads in %).</summary>
    [Serializable]
    public class CPNSnifferLoadStats
    {
        public int TotalLoad { get; set; }
        public int IRTLoad { get; set; }
        public int RTLoad { get; set; }
        public uint GoodFrames { get; set; }
        public uint BadFrames { get; set; }
        public uint IRTFrames { get; set; }
        public uint RTFrames { get; set; }
    }

    [Serializable]
    public class CPNSnifferStatus : CSnifferStateBase
    {
        /// <summary>Version * 256 + release candidate (0 for a release).</summary>
        public uint SnifferVersion { get; set; }
        public int DecoderLoadCnt { get; set; }
        public int RemDevCount { get; set; }
        /// <summary>1: list full, 2: removal running, else the time of the last removal (RemDevTime).</summary>
        public int RemDevFlags { get; set; }
        public long RemDevTime { get; set; } = -1;
        public int RemArCount { get; set; }
        public int RemArFlags { get; set; }
        public long RemArTime { get; set; } = -1;
        /// <summary>Controller and device counts; null while the sniffer has no configuration.</summary>
        public CPNSnifferCount Controllers { get; set; }
        public CPNSnifferCount Devices { get; set; } = new CPNSnifferCount();
        public CPNSnifferCount Subslots { get; set; } = new CPNSnifferCount();
        public CPNSnifferCount SubslotsRaw { get; set; } = new CPNSnifferCount();
        public CPNSnifferCount CRs { get; set; } = new CPNSnifferCount();
        public CPNSnifferCount CRsRaw { get; set; } = new CPNSnifferCount();
        public CPNSnifferLoadStats LoadA { get; set; }
        public CPNSnifferLoadStats LoadB { get; set; }
    }

    [Serializable]
    public class ENIPSnifferState : CSnifferStateBase
    {
        public string SnifferVersion { get; set; }
        public int RemStreamsCount { get; set; }
        public int RemStreamsFlags { get; set; }
        public long RemStreamsTime { get; set; } = -1;
        public int StreamsUsed { get; set; }
        public int StreamsConf { get; set; }
        public int StreamsMax { get; set; }
    }

    /// <summary>A cyclic EtherNet/IP connection seen by the sniffer; the diagnose page lists them in the order of their keys.</summary>
    [Serializable]
    public class ENIPConnectionInfo : IComparable<ENIPConnectionInfo>
    {
        public int CompareTo(ENIPConnectionInfo other)
        {
            return other == null ? 1 : Key.CompareTo(other.Key);
        }

        public ulong Key { get; set; }
        public uint OriginIP { get; set; }
        public uint TargetIP { get; set; }
        /// <summary>Connection state; bit 4 set while data flows.</summary>
        public int State { get; set; }
        public byte[] ConnectionPath { get; set; }

        public bool IsConnectionPathValid { get { return ConnectionPath != null && ConnectionPath.Length != 0; } }

        public override string ToString()
        {
            return new System.Net.IPAddress(OriginIP) + " -> " + new System.Net.IPAddress(TargetIP);
        }
    }

    /// <summary>Counters of a PROFINET controller board; IRTCopyTime holds actual, minimum and maximum in s.</summary>
    [Serializable]
    public class CPNControllerDiag
    {
        public bool DmaUsed { get; set; }
        public uint CounterIRTInterrupt { get; set; }
        public uint CounterRTInterrupt { get; set; }
        public uint CounterNewCycle { get; set; }
        public uint CounterStartOP { get; set; }
        public uint CounterOPFault { get; set; }
        public double[] IRTCopyTime { get; set; } = new double[3];
    }

    /// <summary>A submodule slot of a PROFINET controller's process image and its current data.</summary>
    [Serializable]
    public class CPNCtrlSlot
    {
        public bool Input { get; set; }
        public string Direction { get { return Input ? "Input" : "Output"; } }
        public uint LogicalAddress { get; set; }
        public int Length { get; set; }
        public int Station { get; set; }
        public int Slot { get; set; }
        public int Subslot { get; set; }
        public string Mode { get; set; }
        public int CycleTime { get; set; }
        /// <summary>Data of the slot is valid (IOPS good).</summary>
        public bool Good { get; set; }
        public byte[] Value { get; set; } = new byte[0];
    }

    [Serializable]
    public class CPNControllerConfig
    {
        public string ControllerName { get; set; } = "";
        public string Status { get; set; }
        /// <summary>Firmware version, one byte per part (major in the high byte).</summary>
        public uint FwVersion { get; set; }
        /// <summary>Bit i set: port i has link.</summary>
        public int PortsStatus { get; set; }
        public CPNControllerDiag Diag { get; set; } = new CPNControllerDiag();
        public List<CPNCtrlSlot> Slots { get; set; } = new List<CPNCtrlSlot>();

        /// <summary>The slot whose address range holds the address, of the inputs or of the outputs.</summary>
        public CPNCtrlSlot GetSlot(uint address, bool input)
        {
            foreach (CPNCtrlSlot slot in Slots)
                if (slot.Input == input && address >= slot.LogicalAddress && address < slot.LogicalAddress + (uint)slot.Length)
                    return slot;
            return null;
        }
    }

    /// <summary>An audio device of the server and its acquisition state.</summary>
    [Serializable]
    public class CAudioDeviceDiag
    {
        public string InterfaceName { get; set; }
        /// <summary>Module number of the device, 99 for a device that is not tested.</summary>
        public int ModuleNumber { get; set; }
        public bool Locked { get; set; }
        public int UpdateReadTime { get; set; }
        public int ActiveSignals { get; set; }
        public ulong SamplesRead { get; set; }
        public qualelia.Driver.ConnectionState State { get; set; }
    }

    [Serializable]
    public class CAudioDiag
    {
        public List<CAudioDeviceDiag> connectors { get; set; } = new List<CAudioDeviceDiag>();
    }

    /// <summary>A Codesys request instance of a controller: configuration and its reported state.</summary>
    [Serializable]
    public class CCodReqInstanceInfo
    {
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public int PortNr { get; set; }
        public bool IsConfigured { get; set; }
        public bool IsConnected { get; set; }
        public bool IsBroadcastOk { get; set; }
        public uint dwVersion { get; set; }
        public uint dwProjId { get; set; }
        public uint dwLifeCounter { get; set; }
        /// <summary>System time of the controller in ms.</summary>
        public uint tSystem { get; set; }
        /// <summary>0: no data path; 1..4 the kinds of data path.</summary>
        public byte byDataPathType { get; set; }
        public uint dwDataPathOffset { get; set; }
        public uint dwDataPathSize { get; set; }
        /// <summary>State of the instance (4 running, 2/3 starting).</summary>
        public byte byStateB { get; set; }
        public byte bySysLoad { get; set; }
        public int iNrVars { get; set; }
        public int iMaxVars { get; set; }
        public int iNrBytes { get; set; }
        public int iMaxBytes { get; set; }
    }

    /// <summary>A laser scanner found by the device search.</summary>
    [Serializable]
    public class CScanControlTargetInformation
    {
        public uint DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string TargetIp { get; set; }
        public ScanControlTypes scanCONTROLType { get; set; }
        public uint SerialNumber { get; set; }
        public uint DspVersion { get; set; }
        public uint FpgaVersion1 { get; set; }
        public uint FpgaVersion2 { get; set; }
        /// <summary>Sensor temperature in K.</summary>
        public float CurrentTemperature { get; set; }
        public List<uint> Resolutions { get; set; } = new List<uint>();
        public uint ActiveResolution { get; set; }
        public bool FlipDistance { get; set; }
        public bool FlipPosition { get; set; }
        public float ShutterTime { get; set; }
        public float UpdateTime { get; set; }
        public bool AutomaticShutterTime { get; set; }
        public uint LaserPower { get; set; }
        public bool LaserPulsed { get; set; }
        public float MeasuringFieldXStartPercent { get; set; }
        public float MeasuringFieldXSizePercent { get; set; }
        public float MeasuringFieldZStartPercent { get; set; }
        public float MeasuringFieldZSizePercent { get; set; }
        public bool MeasuringFieldActive { get; set; }
        public ResampleModes Resample { get; set; }
        public uint MedianFilter { get; set; }
        public uint AverageFilter { get; set; }
        public bool AutomaticThreshold { get; set; }
        public uint Threshold { get; set; }

        public override string ToString() { return DeviceName + " (" + TargetIp + ")"; }

        /// <summary>The height (z points) of a profile of `resolution` points of a scanner of the type (ScanControlLinkInfo's table).</summary>
        public static uint GetZResolution(uint resolution, ScanControlTypes type)
        {
            return ScanControlLinkInfo.GetZResolution(resolution, type);
        }
    }
}
