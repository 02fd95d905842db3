using System;
using System.Net;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>The request for one data stream of a connection the EtherNet/IP sniffer sees: the connection's key and its direction (T2O: target to originator).</summary>
    [Serializable]
    public class ENIPStreamDetailsRequest
    {
        public ulong ConnKey { get; set; }
        public bool T2O { get; set; }
    }

    /// <summary>One data stream of an EtherNet/IP connection as the sniffer reports it: its endpoints, connection id, length, sequence count and its last frame.</summary>
    [Serializable]
    public class ENIPStreamDetails
    {
        public uint SrcIP { get; set; }
        public int SrcPort { get; set; }
        public uint DestIP { get; set; }
        public int DestPort { get; set; }
        public uint ConnID { get; set; }
        public int Datalen { get; set; }
        public uint SequenceCount { get; set; }
        public ENIPStreamData Data { get; set; }
    }

    /// <summary>The last frame of a stream: the frame, where its I/O data starts and when it was taken (DateTime ticks).</summary>
    [Serializable]
    public class ENIPStreamData
    {
        public byte[] Frame { get; set; } = new byte[0];
        public long IoDataOffset { get; set; }
        public long TimestampFrame { get; set; }
    }

    /// <summary>The details of one connection: its connection manager data (the forward open), its path, when it was made (DateTime ticks) and its short info.</summary>
    [Serializable]
    public class ENIPConnectionDetails
    {
        public ENIPConnectionManagerInfo ConnectionManager { get; set; }
        public byte[] ConnectionPath { get; set; }
        public long CreationTime { get; set; }
        public ENIPConnectionInfo ShortInfo { get; set; } = new ENIPConnectionInfo();
    }

    /// <summary>
    /// The forward open of a connection: its serial number, the originator's vendor and serial, the transport
    /// trigger (bit 7 direction, bits 4-6 trigger, bits 0-3 class), the network connection parameters and
    /// requested packet intervals (µs) of both directions, and Flags (bit 0: large forward open, 32-bit parameters).
    /// </summary>
    [Serializable]
    public class ENIPConnectionManagerInfo
    {
        public uint ConnSerialNum { get; set; }
        public uint OriginatorVendor { get; set; }
        public uint OriginatorSerial { get; set; }
        public int TransportTrigger { get; set; }
        public uint NetConnPara_O2T { get; set; }
        public uint NetConnPara_T2O { get; set; }
        public uint PacketInterval_O2T { get; set; }
        public uint PacketInterval_T2O { get; set; }
        public int Flags { get; set; }
    }
}

/// <summary>
/// A sniffer module of an EtherNet/IP device (ModuleType.ENIPSniffer): the connection whose data it takes, by its
/// originator and target address and its connection path, and the header bytes to skip in each direction.
/// </summary>
public class ENIPSnifferInfo : iocalv
{
    public string OriginatorIPAddress { get; set; } = "";
    public string TargetIPAddress { get; set; } = "";
    public byte[] ConnectionPath { get; set; } = new byte[0];
    public int HeaderSizeO2T { get; set; }
    public int HeaderSizeT2O { get; set; }

    /// <summary>The originator's address as the sniffer reports addresses (lowest byte first), 0 if none.</summary>
    public uint OriginatorIP => Address(OriginatorIPAddress);

    public uint TargetIP => Address(TargetIPAddress);

    static uint Address(string text)
    {
        IPAddress ip;
        return IPAddress.TryParse(text ?? "", out ip) ? BitConverter.ToUInt32(ip.GetAddressBytes(), 0) : 0;
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("Originator", OriginatorIPAddress ?? "");
        w.WriteAttributeString("Target", TargetIPAddress ?? "");
        w.WriteAttributeString("ConnectionPath", Convert.ToBase64String(ConnectionPath ?? new byte[0]));
        w.WriteAttributeString("HeaderO2T", HeaderSizeO2T.ToString());
        w.WriteAttributeString("HeaderT2O", HeaderSizeT2O.ToString());
    }

    internal override void LoadSettings(XmlElement e)
    {
        OriginatorIPAddress = e.GetAttribute("Originator");
        TargetIPAddress = e.GetAttribute("Target");
        ConnectionPath = Convert.FromBase64String(e.GetAttribute("ConnectionPath"));
        HeaderSizeO2T = iocagx.Int(e, "HeaderO2T");
        HeaderSizeT2O = iocagx.Int(e, "HeaderT2O");
    }
}
