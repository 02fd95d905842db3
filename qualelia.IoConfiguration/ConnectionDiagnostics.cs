using System;
using System.Collections.Generic;
using System.Net;
using QualeliaSnmpLib;

// Diagnostic data of the server's connections, returned by IDiagnoseProvider.DoCommandEx and shown by
// the I/O manager's diagnose pages. Times are in ms; a minimum that was never measured stays at
// float.MaxValue (the pages show 0 then).
namespace qualelia.IoConfiguration
{
    /// <summary>A request/response connection: cycle (request) and update times.</summary>
    [Serializable]
    public abstract class CCycleConnDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public int UpdateTime { get; set; }
        public float ActUpdateTime { get; set; }
        public float ActCycle { get; set; }
        public float AvgCycle { get; set; }
        public float MinCycle { get; set; } = float.MaxValue;
        public float MaxCycle { get; set; }
    }

    [Serializable]
    public class CCodesysAnalyzerDiag : CCycleConnDiag
    {
        public int NrReconnects { get; set; }
    }

    [Serializable]
    public class CSigmatekConnDiag : CCycleConnDiag
    {
        public int ReadErrors { get; set; }
        public int DataSize { get; set; }
    }

    [Serializable]
    public class CSinamicsXplorerDiag : CCycleConnDiag
    {
        public int NrReads { get; set; }
        public int NrErrors { get; set; }
        public int DataSize { get; set; }
        public int NrCommands { get; set; }
    }

    [Serializable]
    public class CTwinCATXplorerDiag : CCycleConnDiag
    {
        public int NrErrors { get; set; }
        public int NrWrites { get; set; }
        public int NrLostWrites { get; set; }
        public int ReadDataSize { get; set; }
        public int NrCommands { get; set; }
    }

    [Serializable]
    public class COpcUAClientConnDiag : CCycleConnDiag
    {
        public string Endpoint { get; set; }
        public int NrErrors { get; set; }
        public int NrMessages { get; set; }
        public int NrKeepAlive { get; set; }
        public float ActDuration { get; set; }
        public float AvgDuration { get; set; }
        public float MinDuration { get; set; } = float.MaxValue;
        public float MaxDuration { get; set; }
        public int DataSize { get; set; }
        public int NrCommands { get; set; }
    }

    /// <summary>A connection answering requests: response times (ActResp...) besides the update times.</summary>
    [Serializable]
    public abstract class CResponseConnDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public int UpdateTime { get; set; }
        public float ActUpdateTime { get; set; }
        public float ActResp { get; set; }
        public float AvgResp { get; set; }
        public float MinResp { get; set; } = float.MaxValue;
        public float MaxResp { get; set; }
        public uint MsgCounter { get; set; }
        public int DataSize { get; set; }
    }

    [Serializable]
    public class CAbbMmsConnDiag : CResponseConnDiag
    {
        public float MaxUpdateTime { get; set; }
    }

    [Serializable]
    public class CIec61850ConnDiag : CResponseConnDiag
    {
        public uint ReadErrors { get; set; }
        public ModuleType ModType { get; set; }
        /// <summary>Address of the server the data comes from; a change of it counts as an important change.</summary>
        public string Source { get; set; }
        public string DataSet { get; set; }
        /// <summary>Report control block (empty when the connection polls).</summary>
        public string Report { get; set; }
    }

    [Serializable]
    public class CPVIXplorerDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public uint NrErrors { get; set; }
        public uint UpdateTime { get; set; }
        public double ActUpdateTime { get; set; }
        public double ActRespTime { get; set; }
        public double AvgRespTime { get; set; }
        public double MinRespTime { get; set; } = float.MaxValue;
        public double MaxRespTime { get; set; }
        public int DataSize { get; set; }
        public int NrCommands { get; set; }
    }

    /// <summary>A polled device: update times (ActUpdate...) and read errors.</summary>
    [Serializable]
    public abstract class CUpdateConnDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public float ActUpdate { get; set; }
        public float AvgUpdate { get; set; }
        public float MinUpdate { get; set; } = float.MaxValue;
        public float MaxUpdate { get; set; }
    }

    [Serializable]
    public class CLandScanConnDiag : CUpdateConnDiag
    {
        public string Address { get; set; }
        public int ReadErrors { get; set; }
        public LandScanReadMode ReadMode { get; set; }
    }

    [Serializable]
    public class CRaytekConnDiag : CUpdateConnDiag
    {
        public string Address { get; set; }
        public int ReadErrors { get; set; }
    }

    /// <summary>A UDP data connection of a device that sends on its own (local port, sender, frames read).</summary>
    [Serializable]
    public abstract class CUdpConnDiag : CUpdateConnDiag
    {
        public ushort LocalPort { get; set; }
        public IPEndPoint Endpoint { get; set; }
        public int ReadOk { get; set; }
    }

    [Serializable]
    public class DTBoxUdpConnDiag : CUdpConnDiag { }

    [Serializable]
    public class MicroSigmaUdpConnDiag : CUdpConnDiag { }

    /// <summary>A subscribed IEC 61850 sampled values stream.</summary>
    [Serializable]
    public class CIec61850SVConnDiag
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public byte[] SrcMac { get; set; }
        /// <summary>Mean time between frames in µs; a frame holds NrAsdu samples.</summary>
        public float AvgTimeBetweenFrames { get; set; }
        public int NrAsdu { get; set; }
        public uint Received { get; set; }
        public uint Missing { get; set; }
        public uint BufDuplicated { get; set; }
        public uint BufSkipped { get; set; }
    }

    [Serializable]
    public class CTcpOutputConnectionDiag
    {
        public bool Connected { get; set; }
        public string Source { get; set; }
        public string Destination { get; set; }
        public uint MsgCount { get; set; }
        public int MsgSize { get; set; }
        public float MinTime { get; set; }
        public float AvgTime { get; set; }
        public float MaxTime { get; set; }
    }

    [Serializable]
    public class CTcpOutputDiag
    {
        public List<CTcpOutputConnectionDiag> Connections { get; set; } = new List<CTcpOutputConnectionDiag>();
    }

    [Serializable]
    public class CMultiStationConnectionDiag
    {
        public string Name { get; set; }
        public string EndPoint { get; set; }
        public bool Connected { get; set; }
        /// <summary>Data connection (else control connection).</summary>
        public bool IsData { get; set; }
        public bool IsUnSynchronized { get; set; }
        public bool IsMeasuring { get; set; }
        public uint MsgRecv { get; set; }
        public uint MsgSent { get; set; }
    }

    [Serializable]
    public class CMultiStationDiag
    {
        public MultiStationMode ConfiguredMode { get; set; }
        public MultiStationMode ActualMode { get; set; }
        /// <summary>0: unsynchronized stations disabled, 1: ok, others: error (UnSynchronizedStateMsg says which).</summary>
        public int UnSynchronizedState { get; set; }
        public string UnSynchronizedStateMsg { get; set; }
        public List<CMultiStationConnectionDiag> Connections { get; set; } = new List<CMultiStationConnectionDiag>();
    }

    /// <summary>State of the server's SNMP agent and its clients.</summary>
    [Serializable]
    public class CSnmpDiag
    {
        public bool IsRunning { get; set; }
        public int PortNr { get; set; }
        public string ErrorMsg { get; set; }
        public int UpdateTime { get; set; }
        public byte[] EngineID { get; set; }
        public List<QualeliaSnmpDiagClient> Clients { get; set; }
    }

    /// <summary>MIB files the server created (server-side paths), or the error that stopped it.</summary>
    [Serializable]
    public class CSnmpMibFiles
    {
        public string Error { get; set; }
        public List<string> Files { get; set; } = new List<string>();
    }

    [Serializable]
    public class CPTPDiag
    {
        public string Status { get; set; }
        /// <summary>PTP port state (IEEE 1588: 6 master, 8 slave, ...).</summary>
        public int PortState { get; set; }
        public byte[][] ForeignMasterAddress { get; set; } = new byte[0][];
        public int BestForeignMasterIndex { get; set; }
        public uint SyncMsgCounter { get; set; }
        public uint FollowupMsgCounter { get; set; }
        public uint DelayReqMsgCounter { get; set; }
        public uint DelayRespMsgCounter { get; set; }
        public uint ManagementMsgCounter { get; set; }
        public uint AnnounceMsgCounter { get; set; }
        public uint PeerDelayReqMsgCounter { get; set; }
        public uint PeerDelayRespMsgCounter { get; set; }
        public uint PeerDelayRespFollowupMsgCounter { get; set; }
    }

    /// <summary>
    /// The S7 request system of a PLC as the server reads it for a module: the versions of its data and
    /// function block, how many operands and bytes it can request and uses, and the operands requested.
    /// </summary>
    [Serializable]
    public class CS7UdpRequestSystemDiag
    {
        public string DBVersion { get; set; } = "";
        public string FBVersion { get; set; } = "";
        public int MaxOperands { get; set; }
        public int UsedOperands { get; set; }
        public int MaxBytes { get; set; }
        public int UsedBytes { get; set; }
        public List<CS7UdpRequestOperand> Operands { get; set; } = new List<CS7UdpRequestOperand>();
    }

    /// <summary>An operand of the S7 request system and its size in bits.</summary>
    [Serializable]
    public class CS7UdpRequestOperand
    {
        public string Operand { get; set; } = "";
        public int Size { get; set; }
    }

    /// <summary>The server's Windows time service as the source of its clock (CTimeSyncInfo.SourceDiag in NTP mode).</summary>
    [Serializable]
    public class CNTPWindowsDiag
    {
        public bool ServiceRunning { get; set; }
        /// <summary>Time (UTC) of the last synchronisation; MinValue: none yet.</summary>
        public DateTime LastSyncTime { get; set; } = DateTime.MinValue;
        /// <summary>The time source the service follows.</summary>
        public string Source { get; set; } = "";
    }

    /// <summary>Raw Ethernet link of the server (adapter and multicast address).</summary>
    [Serializable]
    public class CRawEtherLinkInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string NdisName { get; set; }
        public string Multicast { get; set; }
    }

    [Serializable]
    public class CGcomLinkInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string NdisName { get; set; }
        /// <summary>1 active, else passive.</summary>
        public int Mode { get; set; }
        public int NetID { get; set; }
        public int MasterNodeID { get; set; }
        public int LoggerNodeID { get; set; }
        public string LoggerNodeMAC { get; set; }
    }
}
