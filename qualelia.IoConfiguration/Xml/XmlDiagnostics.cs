/*
 * Turns the diagnostic requests and replies into XML text and back with XmlSerializer. XmlText
 * does the work for both roots: Write gives indented text with no declaration and no namespace
 * attributes, and Read parses text into the asked type. The DDCS root holds one element per scan
 * kind, each with repeated Entry elements. The SiLink root holds the device version, the packet
 * counters, the link flags and one Slave element per slave. Both roots are named Diagnostic, so
 * the text alone does not say which class to read it into; the caller picks the class by calling
 * its reader.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

// The XML requests and replies of the device diagnostics (DDCS scans, SiLink state): the I/O manager
// fills a request, sends its text through the diagnose provider and reads the reply with ioca/FromXml.
// A property left null is not written, so a request carries only the scan it asks for.
namespace qualelia.IoConfiguration.Xml
{
    internal static class XmlText
    {
        public static string Write(object data)
        {
            XmlSerializer ser = new XmlSerializer(data.GetType());
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The empty prefix mapped to the empty namespace keeps the serializer from adding xsi
            // and xsd namespace declarations to the root element.
            ns.Add("", "");
            StringWriter sw = new StringWriter();
            using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                ser.Serialize(w, data, ns);
            // Read only after the using block, because disposing the XmlWriter flushes it into the
            // StringWriter; text taken earlier could be cut short.
            return sw.ToString();
        }

        public static T Read<T>(string xml)
        {
            using (StringReader sr = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(sr);
        }
    }

    public class EntryData
    {
        [XmlAttribute] public string Number;
        [XmlAttribute] public string Name;
    }

    public class DataSetEntryData : EntryData
    {
        [XmlAttribute] public string Value;
        [XmlAttribute] public string StatusOk;
    }

    public class ScanForSlavesData
    {
        [XmlAttribute] public string Speed;
        /// <summary>
        /// With XmlElement the entries are written as repeated Entry elements directly inside the
        /// scan element, with no wrapping list element.
        /// </summary>
        [XmlElement("Entry")] public List<EntryData> Entry = new List<EntryData>();
    }

    public class ScanForParameterSetsData : ScanForSlavesData
    {
        [XmlAttribute] public string Slave;
    }

    /// <summary>
    /// Through inheritance, a parameters scan carries the Speed, Slave and ParameterSet attributes
    /// and the same Entry list.
    /// </summary>
    public class ScanForParametersData : ScanForParameterSetsData
    {
        [XmlAttribute] public string ParameterSet;
    }

    public class ScanForDataSetsData
    {
        [XmlAttribute] public string Speed;
        [XmlAttribute] public string MeasurementTime;
        [XmlAttribute] public string IncludeText;
        [XmlElement("Entry")] public List<DataSetEntryData> Entry = new List<DataSetEntryData>();
    }

    [XmlRoot("Diagnostic")]
    public class DiagnosticDdcsData
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Version;
        public ScanForSlavesData ScanForSlaves = new ScanForSlavesData();
        public ScanForParameterSetsData ScanForParameterSets = new ScanForParameterSetsData();
        public ScanForParametersData ScanForParameters = new ScanForParametersData();
        public ScanForDataSetsData ScanForDataSets = new ScanForDataSetsData();

        public string ToXml() { return XmlText.Write(this); }
        public string ioqa() { return ToXml(); }
        public static DiagnosticDdcsData FromXml(string xml) { return XmlText.Read<DiagnosticDdcsData>(xml); }
        /// <summary>
        /// ioca and ioqa are other names for FromXml and ToXml, and each pair gives the same
        /// results.
        /// </summary>
        public static DiagnosticDdcsData ioca(string xml) { return FromXml(xml); }
    }

    public class DeviceVersionData
    {
        [XmlAttribute] public string VersionHW;
        [XmlAttribute] public string VersionSW;
        [XmlAttribute] public string VersionFPGA;
        [XmlAttribute] public string SerialNumber;
    }

    public class DeviceIoData
    {
        [XmlAttribute] public string BadPacketCounter;
        [XmlAttribute] public string Link0DroppedPacketCounter;
        [XmlAttribute] public string Link1DroppedPacketCounter;
        [XmlAttribute] public string ResetCounters;
    }

    public class SlaveData
    {
        [XmlAttribute] public string Number;
        [XmlAttribute] public string SourceMac;
        [XmlAttribute] public string DestinationMac;
        [XmlAttribute] public string PnCycleCounter;
        [XmlAttribute] public string PnCycleCounterDiff;
        [XmlAttribute] public string PnDataStatus;
        [XmlAttribute] public string PnTransferStatus;
    }

    [XmlRoot("Diagnostic")]
    public class DiagnosticSiLinkData
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Version;
        public DeviceVersionData DeviceVersion = new DeviceVersionData();
        public DeviceIoData DeviceIo = new DeviceIoData();
        /// <summary>Link states as two "0x…" hex words separated by ';' (links 1-32, 33-64).</summary>
        public string ValidFlags;
        [XmlElement("Slave")] public List<SlaveData> Slave = new List<SlaveData>();

        public string ioqc() { return XmlText.Write(this); }
        public static DiagnosticSiLinkData ioca(string xml) { return XmlText.Read<DiagnosticSiLinkData>(xml); }
    }
}
