/*
 * Holds event definitions for an HD store and turns them to and from XML. FromConfig builds an
 * EventWriterSignal from a local EventSignalConfig, and SaveToXml and LoadFromXml write and read
 * one Event element. Clone and IsSame both go through that XML text, so a field the writer leaves
 * out is neither copied nor compared. EventConfig wraps a store connection, an origin and a list
 * of signals into one EventConfig element, and each signal writes its own Event child.
 * LocalEventData separately holds local trigger settings and channel mappings for one event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.HD.Common
{
    /// <summary>
    /// The definition of an event as the HD store writes it: texts, field names, style, time span
    /// and the trend signals shown with it. Folder is the folder path in the store's event tree.
    /// </summary>
    [Serializable]
    public class EventWriterSignal
    {
        /// <summary>
        /// One trend signal to show with the event: the signal id, the graph and Y axis it goes to
        /// (both by index), and the axis settings as text.
        /// </summary>
        [Serializable]
        public class GraphSignal
        {
            public string SignalId = "";
            public int GraphIndex;
            public int YAxisIndex;
            /// <summary>The saved Y axis settings.</summary>
            public string YAxisConfig = "";
        }

        public string Id = "";
        public List<string> Folder = new List<string>();
        public string Name = "";
        public string Comment1 = "";
        public string Comment2 = "";
        public string Priority = "";
        /// <summary>The message text; "{name}" parts are replaced by field values.</summary>
        public string Format = "";
        public List<string> FloatFields = new List<string>();
        /// <summary>One format per float field, e.g. "1.00".</summary>
        public List<string> FloatFormats = new List<string>();
        public List<string> TextFields = new List<string>();
        public List<string> BlobFields = new List<string>();
        public bool UseStyle;
        public bool StyleBold;
        public bool StyleItalic;
        /// <summary>
        /// Colors are kept as ARGB integers so they can be written as plain numbers; Color.Black
        /// gives -16777216 and Color.White gives -1.
        /// </summary>
        public int StyleForeColor = Color.Black.ToArgb();
        public int StyleBackColor = Color.White.ToArgb();
        public bool UseSpanX;
        /// <summary>
        /// Both spans default to ten seconds before and ten seconds after the event.
        /// </summary>
        public TimeSpan PreSpanX = TimeSpan.FromSeconds(10);
        public TimeSpan PostSpanX = TimeSpan.FromSeconds(10);
        /// <summary>Display unit of the spans: 0 s, 1 min, 2 h.</summary>
        public int PreSpanXUnit;
        public int PostSpanXUnit;
        public bool UseGraphSignals;
        public List<GraphSignal> GraphSignals = new List<GraphSignal>();

        /// <summary>
        /// Both counts follow the name lists, not FloatFormats.
        /// </summary>
        public int FloatFieldLength { get { return FloatFields.Count; } }
        public int TextFieldLength { get { return TextFields.Count; } }

        /// <summary>The writer definition of a locally configured event.</summary>
        public static EventWriterSignal FromConfig(EventSignalConfig c)
        {
            // Null texts and a null group list become empty values, so the writer never holds
            // nulls for them. The folder list is copied, not shared with the config.
            EventWriterSignal w = new EventWriterSignal
            {
                Name = c.Name ?? "", Comment1 = c.Comment1 ?? "", Comment2 = c.Comment2 ?? "", Priority = c.Priority ?? "",
                Format = c.Format ?? "", Folder = new List<string>(c.Groups ?? new List<string>()),
                UseStyle = c.Stylize, StyleBold = c.StyleBold, StyleItalic = c.StyleItalic,
                StyleForeColor = c.StyleForeColor.ToArgb(), StyleBackColor = c.StyleBackColor.ToArgb(),
                UseSpanX = c.UseSpanX, PreSpanX = c.PreSpanX, PostSpanX = c.PostSpanX, PreSpanXUnit = c.PreSpanXUnit, PostSpanXUnit = c.PostSpanXUnit,
                UseGraphSignals = c.UseTrendSignals
            };
            // Float names and formats are added in step, so FloatFormats[i] is always the format
            // of FloatFields[i] for a writer built here.
            foreach (EventSignalField f in c.FloatFields) { w.FloatFields.Add(f.Name); w.FloatFormats.Add(f.Format.ToString()); }
            foreach (EventSignalField f in c.TextFields) w.TextFields.Add(f.Name);
            foreach (EventSignalField f in c.BlobFields) w.BlobFields.Add(f.Name);
            // Trend signals are copied one to one, and a null axis config becomes an empty string.
            foreach (EventSignalConfig.TrendSignal t in c.TrendSignals)
                w.GraphSignals.Add(new GraphSignal { SignalId = t.SignalId, GraphIndex = t.GraphIndex, YAxisIndex = t.YAxisIndex, YAxisConfig = t.YAxisConfig ?? "" });
            return w;
        }

        /// <summary>
        /// Makes a deep copy by writing this object to XML and reading it back, so the copy keeps
        /// exactly what SaveToXml writes and LoadFromXml reads.
        /// </summary>
        public EventWriterSignal Clone()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ToXml(this));
            return LoadFromXml(doc.DocumentElement);
        }

        /// <summary>
        /// Two definitions are equal only when they serialize to the same XML text. The Id and the
        /// order of every list count, so the same fields in a different order compare as different.
        /// </summary>
        public bool IsSame(EventWriterSignal o)
        {
            return o != null && ToXml(this) == ToXml(o);
        }

        static string ToXml(EventWriterSignal s)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter x = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                s.SaveToXml(x);
            return sb.ToString();
        }

        /// <summary>
        /// The "R" format with the invariant culture writes a double that reads back to the same
        /// value and always uses a dot as the decimal separator, whatever the user's locale.
        /// </summary>
        static string Inv(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }

        public void SaveToXml(XmlWriter w)
        {
            w.WriteStartElement("Event");
            w.WriteAttributeString("Id", Id ?? "");
            w.WriteAttributeString("Folder", Escaper.Merge(Folder));
            w.WriteAttributeString("Name", Name ?? "");
            w.WriteAttributeString("Comment1", Comment1 ?? "");
            w.WriteAttributeString("Comment2", Comment2 ?? "");
            w.WriteAttributeString("Priority", Priority ?? "");
            w.WriteAttributeString("Format", Format ?? "");
            // Packs five values into one comma list: use flag, bold, italic, fore color and back
            // color. With style on and the default colors this gives
            // "True,False,False,-16777216,-1".
            w.WriteAttributeString("Style", string.Join(",", UseStyle, StyleBold, StyleItalic, StyleForeColor, StyleBackColor));
            // Spans are written as seconds, so the defaults give "False,10,10,0,0"; the two unit
            // fields only say which unit to display.
            w.WriteAttributeString("Span", string.Join(",", UseSpanX, Inv(PreSpanX.TotalSeconds), Inv(PostSpanX.TotalSeconds), PreSpanXUnit, PostSpanXUnit));
            w.WriteAttributeString("UseGraphSignals", UseGraphSignals.ToString());
            // A float field with no matching format entry is written with "1.00".
            for (int i = 0; i < FloatFields.Count; i++)
                Field(w, "Float", FloatFields[i], i < FloatFormats.Count ? FloatFormats[i] : "1.00");
            // Text and blob fields carry no Format attribute, because Field writes one only for a
            // non-null format.
            foreach (string f in TextFields) Field(w, "Text", f, null);
            foreach (string f in BlobFields) Field(w, "Blob", f, null);
            foreach (GraphSignal g in GraphSignals)
            {
                w.WriteStartElement("Graph");
                w.WriteAttributeString("Id", g.SignalId ?? "");
                w.WriteAttributeString("Graph", g.GraphIndex.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("YAxis", g.YAxisIndex.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("Config", g.YAxisConfig ?? "");
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        static void Field(XmlWriter w, string kind, string name, string format)
        {
            w.WriteStartElement(kind);
            w.WriteAttributeString("Name", name ?? "");
            if (format != null) w.WriteAttributeString("Format", format);
            w.WriteEndElement();
        }

        public static EventWriterSignal LoadFromXml(XmlNode node)
        {
            EventWriterSignal s = new EventWriterSignal
            {
                Id = XmlAttr.Str(node, "Id", ""), Folder = Escaper.Unmerge(XmlAttr.Str(node, "Folder", "")),
                Name = XmlAttr.Str(node, "Name", ""), Comment1 = XmlAttr.Str(node, "Comment1", ""), Comment2 = XmlAttr.Str(node, "Comment2", ""),
                Priority = XmlAttr.Str(node, "Priority", ""), Format = XmlAttr.Str(node, "Format", ""),
                UseGraphSignals = XmlAttr.Bool(node, "UseGraphSignals", false)
            };
            // Style values are applied only when the attribute splits into exactly five parts. A
            // missing attribute splits into one empty part, so the defaults stay.
            string[] st = XmlAttr.Str(node, "Style", "").Split(',');
            if (st.Length == 5)
            {
                bool.TryParse(st[0], out s.UseStyle); bool.TryParse(st[1], out s.StyleBold); bool.TryParse(st[2], out s.StyleItalic);
                int.TryParse(st[3], out s.StyleForeColor); int.TryParse(st[4], out s.StyleBackColor);
            }
            string[] sp = XmlAttr.Str(node, "Span", "").Split(',');
            double d;
            if (sp.Length == 5)
            {
                bool.TryParse(sp[0], out s.UseSpanX);
                // The span is assigned only when its part parses as an invariant-culture double;
                // otherwise the ten-second default stays.
                if (double.TryParse(sp[1], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) s.PreSpanX = TimeSpan.FromSeconds(d);
                if (double.TryParse(sp[2], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) s.PostSpanX = TimeSpan.FromSeconds(d);
                int.TryParse(sp[3], out s.PreSpanXUnit); int.TryParse(sp[4], out s.PostSpanXUnit);
            }
            // Children are matched by element name. Any other node, including text or comments,
            // falls through the switch and is ignored.
            foreach (XmlNode c in node.ChildNodes)
            {
                string name = XmlAttr.Str(c, "Name", "");
                switch (c.Name)
                {
                    // A Float child without a Format attribute gets "1.00", so the name and format
                    // lists keep the same length.
                    case "Float": s.FloatFields.Add(name); s.FloatFormats.Add(XmlAttr.Str(c, "Format", "1.00")); break;
                    case "Text": s.TextFields.Add(name); break;
                    case "Blob": s.BlobFields.Add(name); break;
                    case "Graph":
                        // Graph and YAxis are read as long values and cast to int; a missing
                        // attribute gives 0.
                        s.GraphSignals.Add(new GraphSignal
                        {
                            SignalId = XmlAttr.Str(c, "Id", ""), GraphIndex = (int)XmlAttr.Long(c, "Graph", 0),
                            YAxisIndex = (int)XmlAttr.Long(c, "YAxis", 0), YAxisConfig = XmlAttr.Str(c, "Config", "")
                        });
                        break;
                }
            }
            return s;
        }

        /// <summary>
        /// Shown by name in lists.
        /// </summary>
        public override string ToString() { return Name; }
    }

    /// <summary>
    /// What the local I/O configuration adds to an event: whether it is triggered here, the channels
    /// that fill its fields (field name, channel id) and the caller's own trigger data in Tag.
    /// </summary>
    public class LocalEventData
    {
        /// <summary>
        /// A null id or store name becomes empty. A new entry starts active, with empty channel
        /// lists.
        /// </summary>
        public LocalEventData(string id, string storeName)
        {
            Id = id ?? "";
            StoreName = storeName ?? "";
            Active = true;
            NumericChannels = new List<Tuple<string, string>>();
            TextChannels = new List<Tuple<string, string>>();
        }

        public string Id { get; set; }
        public string StoreName { get; set; }
        public bool Active { get; set; }
        /// <summary>Created by a wizard or a device rather than by the user.</summary>
        public bool IsAutomaticallyGenerated { get; set; }
        /// <summary>
        /// Each tuple pairs a field name with a channel id. The list itself is set only in the
        /// constructor; callers fill it.
        /// </summary>
        public List<Tuple<string, string>> NumericChannels { get; private set; }
        public List<Tuple<string, string>> TextChannels { get; private set; }
        public object Tag { get; set; }
    }

    /// <summary>
    /// The events of one store as a client writes them: the store connection, the writing client
    /// (origin) and the event definitions. Saved as one XML string (a level's FullEventConfig).
    /// </summary>
    [Serializable]
    public class EventConfig
    {
        public HdStoreConnection Connection;
        public Guid OriginId;
        public string OriginName = "";
        public List<EventWriterSignal> Signals = new List<EventWriterSignal>();

        public EventConfig(HdStoreConnection connection)
        {
            // A null connection is replaced by an empty one (empty host, store and credentials,
            // port 0), so StoreName and SaveToString never need a null check.
            Connection = connection ?? new HdStoreConnection("", 0, "", "", "");
        }

        public string StoreName { get { return Connection.HdStoreId.StoreName; } }

        /// <summary>
        /// Writes one EventConfig element with the store address, user, password and origin as
        /// attributes, and each signal's Event element inside it in list order.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                HdStoreId id = Connection.HdStoreId;
                w.WriteStartElement("EventConfig");
                w.WriteAttributeString("Server", id.ServerHost);
                w.WriteAttributeString("Port", id.ServerPort.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("Store", id.StoreName);
                w.WriteAttributeString("User", Connection.Username);
                w.WriteAttributeString("Password", Connection.Password);
                w.WriteAttributeString("Origin", OriginId.ToString());
                w.WriteAttributeString("OriginName", OriginName ?? "");
                foreach (EventWriterSignal s in Signals) s.SaveToXml(w);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>Null for an empty or unreadable text.</summary>
        public static EventConfig LoadFromString(string text)
        {
            // Null or empty text, text that is not well-formed XML, and a root not named
            // EventConfig all return null instead of throwing.
            if (string.IsNullOrEmpty(text)) return null;
            XmlDocument doc = new XmlDocument();
            try { doc.LoadXml(text); }
            catch (XmlException) { return null; }
            XmlNode n = doc.DocumentElement;
            if (n == null || n.Name != "EventConfig") return null;
            EventConfig c = new EventConfig(new HdStoreConnection(XmlAttr.Str(n, "Server", ""), (int)XmlAttr.Long(n, "Port", 0),
                XmlAttr.Str(n, "Store", ""), XmlAttr.Str(n, "User", ""), XmlAttr.Str(n, "Password", "")));
            Guid g;
            // An origin that does not parse as a Guid leaves OriginId at Guid.Empty.
            if (Guid.TryParse(XmlAttr.Str(n, "Origin", ""), out g)) c.OriginId = g;
            c.OriginName = XmlAttr.Str(n, "OriginName", "");
            // Only direct Event children are read, each through EventWriterSignal.LoadFromXml.
            foreach (XmlNode e in n.SelectNodes("Event")) c.Signals.Add(EventWriterSignal.LoadFromXml(e));
            return c;
        }

        public override string ToString() { return StoreName; }
    }
}
