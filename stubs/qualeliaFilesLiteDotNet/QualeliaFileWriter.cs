// Stand-in for the maker's file library qualeliaFilesLiteDotNet: writes this stand-in's own XML layout,
// which QualeliaFileReader reads back. The real .dat format is neither written nor read.
//
// Layout:
// <qualeliaFile start="2024-01-01T00:00:00.0000000Z" passwordhash="(SHA-256 hex, only with a password)">
//   <info name="clk" value="0.001" />                          file info fields
//   <module nr="1" name="Rolling" icon="13"><info .../></module>
//   <channel id="[1:0]" name="Speed" unit="m/s" comment1="" comment2="" xbasetype="XbaseTime"
//            timebase="0.001" lengthbase="0" xoffset="0" data="float|double|text">
//     <info name="$PDA_Typ" value="real" />                   channel info fields
//     <samples>1 2.5 NaN 4</samples>                          invariant numbers; NaN marks a gap
//     <t x="0.5">text</t>                                      text channels: one entry a value
//   </channel>
// </qualeliaFile>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace qualelia.qualeliaFilesLiteDotNet
{
    public class QualeliaFileWriter
    {
        internal const string RootName = "qualeliaFile";

        public DateTime StartTime { get; set; }
        public Dictionary<string, string> InfoFields { get; } = new Dictionary<string, string>();
        public List<QualeliaModuleWriter> Modules { get; } = new List<QualeliaModuleWriter>();
        public List<QualeliaChannelWriter> Channels { get; } = new List<QualeliaChannelWriter>();

        public QualeliaModuleWriter AddModule(int number, string name, int iconIndex)
        {
            QualeliaModuleWriter module = new QualeliaModuleWriter { Number = number, Name = name, IconIndex = iconIndex };
            Modules.Add(module);
            return module;
        }

        public QualeliaChannelWriter AddChannel(string id, string name, string unit)
        {
            QualeliaChannelWriter channel = new QualeliaChannelWriter { Id = id, Name = name, Unit = unit };
            Channels.Add(channel);
            return channel;
        }

        /// <summary>A null or empty password leaves the file open to everyone.</summary>
        public void Save(string fileName, string password)
        {
            XElement root = new XElement(RootName, new XAttribute("start", StartTime.ToString("o", CultureInfo.InvariantCulture)));
            if (!string.IsNullOrEmpty(password))
                root.Add(new XAttribute("passwordhash", HashPassword(password)));
            root.Add(Infos(InfoFields));
            foreach (QualeliaModuleWriter m in Modules)
                root.Add(new XElement("module", new XAttribute("nr", m.Number), new XAttribute("name", m.Name ?? ""),
                    new XAttribute("icon", m.IconIndex), Infos(m.InfoFields)));
            foreach (QualeliaChannelWriter c in Channels)
            {
                bool text = c.Texts.Count > 0;
                XElement ch = new XElement("channel",
                    new XAttribute("id", c.Id), new XAttribute("name", c.Name ?? ""), new XAttribute("unit", c.Unit ?? ""),
                    new XAttribute("comment1", c.Comment1 ?? ""), new XAttribute("comment2", c.Comment2 ?? ""),
                    new XAttribute("xbasetype", c.DefaultXBaseType.ToString()),
                    new XAttribute("timebase", c.TimeBase.ToString("R", CultureInfo.InvariantCulture)),
                    new XAttribute("lengthbase", c.LengthBase.ToString("R", CultureInfo.InvariantCulture)),
                    new XAttribute("xoffset", c.XOffset.ToString("R", CultureInfo.InvariantCulture)),
                    new XAttribute("data", text ? "text" : c.DoubleData ? "double" : "float"),
                    Infos(c.InfoFields));
                if (text)
                    ch.Add(c.Texts.Select(t => new XElement("t", new XAttribute("x", t.Key.ToString("R", CultureInfo.InvariantCulture)), t.Value)));
                else
                    ch.Add(new XElement("samples", string.Join(" ", c.Samples.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))));
                root.Add(ch);
            }
            new XDocument(root).Save(fileName);
        }

        private static IEnumerable<XElement> Infos(Dictionary<string, string> fields)
        {
            return fields.Select(f => new XElement("info", new XAttribute("name", f.Key), new XAttribute("value", f.Value ?? "")));
        }

        internal static string HashPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")).Select(b => b.ToString("x2")));
        }
    }

    public class QualeliaModuleWriter
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public int IconIndex { get; set; }
        public Dictionary<string, string> InfoFields { get; } = new Dictionary<string, string>();
    }

    public class QualeliaChannelWriter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Comment1 { get; set; }
        public string Comment2 { get; set; }
        public XBaseType DefaultXBaseType { get; set; } = XBaseType.XbaseTime;
        /// <summary>Sample spacing in seconds (time) and metres (length); 0 where the channel has none.</summary>
        public float TimeBase { get; set; }
        public float LengthBase { get; set; }
        public float XOffset { get; set; }
        /// <summary>Read back as double[] instead of float[].</summary>
        public bool DoubleData { get; set; }
        public Dictionary<string, string> InfoFields { get; } = new Dictionary<string, string>();
        public List<double> Samples { get; } = new List<double>();
        /// <summary>A channel with texts is a text channel: position (seconds or metres) and value.</summary>
        public List<KeyValuePair<double, string>> Texts { get; } = new List<KeyValuePair<double, string>>();
    }
}
