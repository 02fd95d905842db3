/*
 * Holds event and image-trigger configuration as plain objects that can be saved to XML, cloned
 * and compared. An HdEventConfig owns a list of EventSignalConfig entries. Each of those owns
 * lists of EventSignalField items, and each field's number layout is an EventFloatFormat. Saving
 * walks down this nesting and writes one child element per level; loading reads the child elements
 * back and builds fresh objects. Equality is checked level by level through the IsSame methods
 * rather than through Equals, while GlobalImageTriggerConfig keeps a sorted list of per-module
 * server configs and saves only servers that have triggers.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Security;


namespace qualelia.Server.Archiver
{
    # region Event Configuration

    /// <summary>
    /// Describes a fixed-point number layout: integer places, decimal places and how positives are
    /// signed. It caches the matching .NET custom format string and rebuilds it whenever a setting
    /// changes. ToString renders a sample number in this layout, and Parse reads the settings back
    /// from such text, so the two round-trip.
    /// </summary>
    [Serializable()]
    public class EventFloatFormat
    {
        # region constructors
        public EventFloatFormat()
        {
            // The defaults are one integer place and two decimals, so FormatString becomes
            // "0.00;-0.00" and 3.14159 formats as "3.14".
            nrDigits = 1; nrDecimals = 2; plusSign = EventFloatFormatPlusSign.DoNotShow;
            CreateFormatString();
        }

        public EventFloatFormat(string format)
        {
            // Starts from the same defaults. A non-empty format then overrides all three settings
            // through Parse, which also rebuilds the format string; null or empty text keeps
            // "0.00;-0.00".
            nrDigits = 1; nrDecimals = 2; plusSign = EventFloatFormatPlusSign.DoNotShow;
            if ((format != null) && (format.Length > 0))
                Parse(format);
            else
                CreateFormatString();
        }
        public void CopyFormat(EventFloatFormat fmt)
        {
            // Copies the cached format string along with the settings, so no rebuild is needed.
            // The two instances stay separate, so a later change to either one does not affect the
            // other.
            nrDigits = fmt.nrDigits;
            nrDecimals = fmt.nrDecimals;
            plusSign = fmt.plusSign;
            fmtStr = fmt.fmtStr;
        }
        # endregion
        # region properties
        public int NrDigits
        {
            // Setting 0 or a negative number stores 1, so a value set here leaves at least one '0'
            // placeholder in front of the decimal point.
            set { nrDigits = Math.Max(1, value); CreateFormatString(); }
            get { return nrDigits; }
        }

        public int NrDecimals
        {
            // Negative values are stored as 0, which drops the decimal point from the format
            // string entirely.
            set { nrDecimals = Math.Max(0, value); CreateFormatString(); }
            get { return nrDecimals; }
        }

        public EventFloatFormatPlusSign PlusSign
        {
            set { plusSign = value; CreateFormatString(); }
            get { return plusSign; }
        }

        public string FormatString { get { return fmtStr; } }
        # endregion
        # region private members and methods

        private int nrDigits, nrDecimals;
        private EventFloatFormatPlusSign plusSign;
        private string fmtStr;

        private void CreateFormatString()
        {
            string leftPart = new string('0', nrDigits);
            string rightPart = nrDecimals > 0 ? '.' + new string('0', nrDecimals) : "";
            string lead = "";
            // DoNotShow writes no lead and ShowSpace writes a leading space, matching Parse, which
            // maps a leading space to ShowSpace. Check both directions before changing either branch.
            if (plusSign == EventFloatFormatPlusSign.ShowSpace)
                lead = " ";
            else if (plusSign == EventFloatFormatPlusSign.ShowPlus)
                lead = "+";

            // The string has two sections. The first covers positive values and zero and carries
            // the lead; the second covers negatives with an explicit '-'. Example: 2 digits, 3
            // decimals and ShowPlus give "+00.000;-00.000".
            fmtStr = $"{lead}{leftPart}{rightPart};-{leftPart}{rightPart}";
        }
        # endregion
        # region public static members
        /// <summary>
        /// Invariant number settings keep '.' as the decimal separator in Format output, the same
        /// character Parse searches for, whatever the thread culture is.
        /// </summary>
        public static System.Globalization.NumberFormatInfo NFI = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
        # endregion
        # region methods
        /// <summary>
        /// formats a valua according to the member format settings
        /// </summary>
        /// <param name="val">value to be formatted</param>
        /// <returns>formatted value</returns>
        public string Format(double val)
        {
            // Example with "+00.000;-00.000": 3.14159 gives "+03.142" and -3.14159 gives
            // "-03.142". Extra integer digits are not cut off, so 123.4 gives "+123.400".
            return val.ToString(fmtStr, NFI);
        }
        # endregion
        #region overrides
        public override string ToString()
        {
            // Builds the smallest number that fills nrDigits integer places, so the result shows
            // the format's layout. Example: 3 digits and 2 decimals give 100.0, formatted as "
            // 100.00" when the sign is shown as a space. EventSignalField saves this text as "Format" and
            // compares with it in IsSame.
            double val = 1.0 * Math.Pow(10.0, nrDigits - 1);
            return this.Format(val);
        }
        #endregion
        #region methods
        /// <summary>
        /// parses a format string, e.g. "+00.000"
        /// </summary>
        /// <param name="formatStr">string to analyse</param>
        public void Parse(string formatStr)
        {
            if (formatStr == null || formatStr.Length == 0)
                return;

            // Only trailing blanks are trimmed. A leading blank must survive this step, because
            // the switch below reads the first character as the sign setting.
            formatStr = formatStr.TrimEnd();
            switch (formatStr[0])
            {
                case ' ':
                    plusSign = EventFloatFormatPlusSign.ShowSpace;
                    formatStr = formatStr.Remove(0, 1);
                    break;
                case '+':
                    plusSign = EventFloatFormatPlusSign.ShowPlus;
                    formatStr = formatStr.Remove(0, 1);
                    break;
                default:
                    plusSign = EventFloatFormatPlusSign.DoNotShow;
                    break;
            }
            // Counts characters without checking what they are, so the sample text from ToString
            // parses as well: "+100.00" becomes ShowPlus with 3 digits and 2 decimals. Without a
            // dot, every remaining character counts as an integer place.
            int dotIndex = formatStr.IndexOf('.');
            if (dotIndex < 0)
            {
                nrDecimals = 0;
                nrDigits = formatStr.Length;
            }
            else
            {
                nrDigits = dotIndex;
                nrDecimals = formatStr.Length - dotIndex - 1;
            }
            // The fields above are assigned directly and bypass the property setters, so the
            // format string must be rebuilt here once all three are set.
            CreateFormatString();
        }
        #endregion
    }

    /// <summary>
    /// A named field that pairs a channel reference string with an EventFloatFormat. A field whose
    /// name is empty counts as empty and is skipped when saving.
    /// </summary>
    [Serializable]
    public class EventSignalField
    {
        /// <summary>
        /// Channel text for an unassigned signal, taken from SignalId.Unassigned. It is used when
        /// the constructor gets a null or empty channel and when the XML has no Channel element.
        /// </summary>
        public static string InvalidChannelId = SignalId.Unassigned.ToString();
        /// <summary>
        /// The text variant wraps the same value in "{t:" and "}", the same wrapping that
        /// ClientIdTextChannelId applies to the client marker.
        /// </summary>
        public static string InvalidTextChannelId = "{t:" + SignalId.Unassigned.ToString() + "}";
        const string CLIENT_ID = "CLIENT_ID";
        public const string ClientIdChannelId = "*" + CLIENT_ID + "*";
        public const string ClientIdTextChannelId = "{t:*" + CLIENT_ID + "*}";
        #region constructors

        public EventSignalField()
        {
            name = "";
            channel = InvalidChannelId;
            format = new EventFloatFormat();
        }

        public EventSignalField(string name, string channel, string format)
        {
            this.name = name ?? "";
            // Input is normalised: a null name becomes "", and a null or empty channel becomes
            // InvalidChannelId. The format text goes through EventFloatFormat's parsing
            // constructor.
            this.channel = String.IsNullOrEmpty(channel) ? InvalidChannelId : channel;
            this.format = new EventFloatFormat(format);
        }

        public EventSignalField Clone()
        {

            // The settings are copied into the fresh EventFloatFormat made by the default
            // constructor. The clone therefore owns its format, and editing one field's format
            // leaves the other unchanged.
            EventSignalField signalToClone = new EventSignalField();
            signalToClone.name = this.name;
            signalToClone.channel = this.channel;
            signalToClone.format.CopyFormat(this.format);

            return signalToClone;
        }

        #endregion
        #region properties

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public string Channel
        {
            set { channel = value; }
            get { return channel; }
        }

        public EventFloatFormat Format
        {
            // The setter stores the given instance as is, so two fields assigned the same object
            // share any later format changes.
            set { format = value; }
            get { return format; }
        }

        #endregion

        public bool IsEmty()
        {
            // Only the name decides this; a field with a channel but no name still counts as
            // empty.
            return string.IsNullOrEmpty(name);
        }


        public void SaveToXml(XmlWriter xmlOut, bool outerTag, int pos)
        {
            // Empty fields write nothing, yet the caller's index still advances, so the "i"
            // attributes can have gaps. With fields 0 and 2 named and field 1 empty, i="0" and
            // i="2" are written.
            if (IsEmty())
                return;

            if (outerTag)
                xmlOut.WriteStartElement("Field");
            // WriteStartAttribute needs an open start tag. With outerTag false, the caller must
            // have just started an element and not yet written any content into it.
            xmlOut.WriteStartAttribute("i");
            xmlOut.WriteString(pos.ToString());
            xmlOut.WriteEndAttribute();
            if (!string.IsNullOrEmpty(name))
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "Name", name);
            if (!string.IsNullOrEmpty(channel))
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "Channel", channel);
            // Saves the sample text from EventFloatFormat.ToString rather than FormatString.
            // Loading feeds this text back through Parse, which rebuilds the same settings.
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Format", format.ToString());
            if (outerTag)
                xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Appends one field to the given list for the node. The "i" attribute is not read, so
        /// position comes from document order, and fields skipped on save are simply absent,
        /// closing any gaps.
        /// </summary>
        public static void LoadFromXml(XmlNode node, bool outerTag, List<EventSignalField> fields)
        {
            if (outerTag)
                node = node["Field"];

            string name = qualelia.Utility.XmlHelper.LoadElementString(node, "Name", "");
            string channel = qualelia.Utility.XmlHelper.LoadElementString(node, "Channel", InvalidChannelId);
            string format = qualelia.Utility.XmlHelper.LoadElementString(node, "Format", "");

            fields.Add(new EventSignalField(name, channel, format));
        }
        /// <summary>
        /// Compares name and channel as ordinal strings and compares formats by their sample text.
        /// Two formats with the same digits, decimals and sign setting therefore compare equal.
        /// </summary>
        public bool IsSame(EventSignalField config)
        {
            if (config == null)
            {
                return false;
            }
            if (Name != config.Name) { return false; }
            if (Channel != config.Channel) { return false; }
            if (Format.ToString() != config.Format.ToString()) { return false; }
            return true;
        }

        # region private members
        private string name;
        private string channel;
        private EventFloatFormat format;
        # endregion
    }
    /// <summary>
    /// Holds the settings of one event signal as public fields, including three ordered lists of
    /// EventSignalField and a list of trend entries. Clone, the XML methods and IsSame each list
    /// the members by hand, so a new member has to be added to all of them.
    /// </summary>
    [Serializable]
    public class EventSignalConfig : ICloneable, IXmlSerializable
    {
        /// <summary>
        /// One trend entry: a signal id string together with its graph and y-axis placement.
        /// Entries with an empty id are neither saved nor loaded.
        /// </summary>
        [Serializable]
        public class TrendSignal
        {
            # region constructors
            public TrendSignal()
            {
                signalId = "";
                graphIndex = 0;
                yAxisIndex = 0;
                yAxisConfig = "";

            }
            # endregion

            #region properties

            public string SignalId
            {
                set { signalId = value; }
                get { return signalId; }
            }

            public int GraphIndex
            {
                set { graphIndex = value; }
                get { return graphIndex; }
            }

            public int YAxisIndex
            {
                set { yAxisIndex = value; }
                get { return yAxisIndex; }
            }

            public string YAxisConfig
            {
                set { yAxisConfig = value; }
                get { return yAxisConfig; }
            }
            #endregion
            #region methods
            public TrendSignal Clone()
            {
                // The object initializer can set the private fields directly because it runs
                // inside TrendSignal.
                return new TrendSignal()
                {
                    signalId = this.signalId,
                    graphIndex = this.graphIndex,
                    yAxisIndex = this.yAxisIndex,
                    yAxisConfig = this.yAxisConfig
                };
            }

            #endregion

            # region private members

            private string signalId;

            private int graphIndex;

            private int yAxisIndex;

            private string yAxisConfig;

            # endregion
        }

        /// <summary>
        /// Slope is saved as its int value and cast back on load, so the numbers 0 to 4 must not
        /// change. RisingOrFalling, BothNoInterim and All are aliases for 2, 3 and 4, so ToString
        /// of those values may print either name.
        /// </summary>
        public enum TriggerSlope
        {
            Rising, Falling, RisingFalling, FallingRising,
            // a selection of triggers with different slopes
            DONTCARE = 4,
            // the names of the HD event trigger page (its two edge lists)
            RisingOrFalling = RisingFalling, BothNoInterim = FallingRising, All = DONTCARE
        }

        #region constructors
        public EventSignalConfig(int id, string name)
        {
            // Gives every member a default, so a new config starts with no null lists or strings.
            // ReadXml and Clone rely on these lists existing and append to them.
            Id = id; HdId = "";
            Name = name;
            Comment1 = ""; Comment2 = "";
            Priority = "";
            Active = true; GeneratedEvent = false; TempDisabled = false;
            Level = 0.5f; TriggerSignalId = SignalId.Unassigned; HoldoffMs = 1000;
            Slope = TriggerSlope.RisingFalling;
            Format = "";
            Groups = new List<string>();
            GroupIndex = -1;
            TextFields = new List<EventSignalField>();
            FloatFields = new List<EventSignalField>();
            BlobFields = new List<EventSignalField>();

            Stylize = false;
            StyleBold = false;
            StyleItalic = false;
            StyleBackColor = SystemColors.Window; ;
            StyleForeColor = SystemColors.WindowText;

            UseSpanX = false;
            PreSpanXUnit = PostSpanXUnit = 0;
            // Both spans start at 30 s, the same value ReadXml uses when PreSpanX or PostSpanX is
            // missing.
            PreSpanX = PostSpanX = TimeSpan.FromSeconds(30);

            UseTrendSignals = false;
            TrendSignals = new List<TrendSignal>();
        }
        #endregion

        #region Clone
        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns>object</returns>
        public object Clone()
        {
            EventSignalConfig evCfg;

            // The constructor supplies Id, Name and fresh empty lists; the assignments below
            // overwrite the defaults and fill the lists.
            evCfg = new EventSignalConfig(Id, Name);

            evCfg.HdId = HdId;

            evCfg.Active = Active;
            evCfg.GeneratedEvent = GeneratedEvent;
            evCfg.Comment1 = Comment1;
            evCfg.Comment2 = Comment2;
            evCfg.Format = Format;
            evCfg.HoldoffMs = HoldoffMs;
            evCfg.Level = Level;
            evCfg.Priority = Priority;
            evCfg.Slope = Slope;
            evCfg.TempDisabled = TempDisabled;
            evCfg.TriggerSignalId = TriggerSignalId;

            // This is a new list holding the same strings, so adding or removing groups on the
            // clone leaves the source list alone.
            evCfg.Groups = new List<string>(Groups);
            evCfg.GroupIndex = GroupIndex;

            // Each field is cloned together with its own format, so the copy's lists share no
            // field objects with the source.
            FloatFields.ForEach(delegate (EventSignalField f) { evCfg.FloatFields.Add(f.Clone()); });
            TextFields.ForEach(delegate (EventSignalField f) { evCfg.TextFields.Add(f.Clone()); });
            BlobFields.ForEach(delegate (EventSignalField f) { evCfg.BlobFields.Add(f.Clone()); });

            evCfg.Stylize = Stylize;
            evCfg.StyleBold = StyleBold;
            evCfg.StyleItalic = StyleItalic;
            evCfg.StyleBackColor = StyleBackColor;
            evCfg.StyleForeColor = StyleForeColor;

            evCfg.UseSpanX = UseSpanX;
            evCfg.PreSpanX = PreSpanX;
            evCfg.PostSpanX = PostSpanX;
            evCfg.PreSpanXUnit = PreSpanXUnit;
            evCfg.PostSpanXUnit = PostSpanXUnit;

            evCfg.UseTrendSignals = UseTrendSignals;
            foreach (var trend in TrendSignals)
                evCfg.TrendSignals.Add(trend.Clone());

            return evCfg;
        }
        #endregion Clone

        #region public members
        public int Id;
        public string HdId;
        public string Name;
        public string Comment1;
        public string Comment2;
        public string Priority;
        public bool Active;
        public bool TempDisabled;
        public bool GeneratedEvent;
        public float Level;
        public int HoldoffMs;
        public SignalId TriggerSignalId;
        public TriggerSlope Slope;
        public string Format;
        public List<string> Groups;
        public int GroupIndex;
        public List<EventSignalField> TextFields;
        public List<EventSignalField> FloatFields;
        public List<EventSignalField> BlobFields;

        public bool Stylize;
        public bool StyleBold;
        public bool StyleItalic;
        public Color StyleForeColor;
        public Color StyleBackColor;

        public bool UseSpanX;
        public TimeSpan PreSpanX, PostSpanX;
        /// <summary>
        /// Saved as int and cast back to byte on load.
        /// </summary>
        public byte PreSpanXUnit, PostSpanXUnit;

        public bool UseTrendSignals;
        public List<TrendSignal> TrendSignals;
        #endregion

        #region save/load
        public void SaveToXml(XmlWriter xmlOut, bool outerTag)
        {
            // Writes the members as child elements in a fixed order. With outerTag true they are
            // wrapped in a "Signal" element, the name that HdEventConfig.LoadFromXml selects.
            if (outerTag)
                xmlOut.WriteStartElement("Signal");

            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Id", Id);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "HdId", HdId);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Name", Name);
            // Empty comments are left out. ReadXml restores a missing one as "", so IsSame still
            // matches after a round trip.
            if (!string.IsNullOrEmpty(Comment1))
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "Comment1", Comment1);
            if (!string.IsNullOrEmpty(Comment2))
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "Comment2", Comment2);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Format", Format);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Priority", Priority);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Active", Active);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "GeneratedEvent", GeneratedEvent);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "TriggerSignalId", TriggerSignalId.ToString());
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Level", (double)Level);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Slope", (int)Slope);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Holdoff", HoldoffMs);

            // All groups go into one "Group" element through Escaper.Merge, and ReadXml splits
            // that element again with Escaper.Unmerge.
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Group", qualelia.Utility.Escaper.Merge(Groups));
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "GroupIndex", GroupIndex);

            // The Texts, Floats and Blobs elements are written even when their lists are empty.
            // Each non-empty field becomes a "Field" child carrying its list index.
            xmlOut.WriteStartElement("Texts");
            for (int i = 0; i < TextFields.Count; i++)
                TextFields[i].SaveToXml(xmlOut, true, i);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("Floats");
            for (int i = 0; i < FloatFields.Count; i++)
                FloatFields[i].SaveToXml(xmlOut, true, i);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("Blobs");
            for (int i = 0; i < BlobFields.Count; i++)
                BlobFields[i].SaveToXml(xmlOut, true, i);
            xmlOut.WriteEndElement();

            qualelia.Utility.XmlHelper.AddElement(xmlOut, "Stylize", Stylize);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "StyleBold", StyleBold);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "StyleItalic", StyleItalic);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "StyleForeColor", StyleForeColor);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "StyleBackColor", StyleBackColor);

            qualelia.Utility.XmlHelper.AddElement(xmlOut, "UseSpanX", UseSpanX);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PreSpanXUnit", (int)PreSpanXUnit);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PostSpanXUnit", (int)PostSpanXUnit);
            // Spans are stored as total seconds in a double and rebuilt with TimeSpan.FromSeconds
            // on load; for example, 30 s is written as 30.
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PreSpanX", PreSpanX.TotalSeconds);
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "PostSpanX", PostSpanX.TotalSeconds);

            //write the trend settings
            qualelia.Utility.XmlHelper.AddElement(xmlOut, "UseTrendSignals", UseTrendSignals);
            foreach (TrendSignal sig in TrendSignals)
            {
                // Entries without a signal id are dropped here, and ReadXml drops them as well, so
                // they do not survive a save and load.
                if (string.IsNullOrEmpty(sig.SignalId)) continue;
                xmlOut.WriteStartElement("TrendSignal");
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "ChannelId", sig.SignalId);
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "Graph", sig.GraphIndex);
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "YAxis", sig.YAxisIndex);
                qualelia.Utility.XmlHelper.AddElement(xmlOut, "YAxisConfig", sig.YAxisConfig);
                xmlOut.WriteEndElement();
            }

            if (outerTag)
                xmlOut.WriteEndElement();
        }

        public static EventSignalConfig LoadFromXml(XmlNode node, bool outerTag)
        {
            // Builds a config from a "Signal" element; with outerTag true, that is the first child
            // of node with that name. Id and Name are read first for the constructor, and ReadXml
            // then fills the rest of a fresh object whose lists are empty.
            if (outerTag)
                node = node["Signal"];

            EventSignalConfig ret;

            int id = qualelia.Utility.XmlHelper.LoadElementInt(node, "Id", -1);
            string name = qualelia.Utility.XmlHelper.LoadElementString(node, "Name", "");

            ret = new EventSignalConfig(id, name);

            // ReadXml does not read Name, so the name comes only from the constructor call above.
            ret.ReadXml(new XmlNodeReader(node));

            return ret;
        }
        #endregion
        # region comparison

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Fills the current object and appends to the field and trend lists without clearing
            // them. Calling it on a populated config therefore adds to existing entries, which is
            // why LoadFromXml always starts from a new object.
            XmlDocument doc = new XmlDocument();
            // ReadNode copies the reader's current node and its subtree into a node of a new
            // document. The XmlHelper lookups and XPath child queries below read from that node.
            XmlNode node = doc.ReadNode(reader);

            Id = qualelia.Utility.XmlHelper.LoadElementInt(node, "Id", -1);
            HdId = qualelia.Utility.XmlHelper.LoadElementString(node, "HdId", "");
            Comment1 = qualelia.Utility.XmlHelper.LoadElementString(node, "Comment1", "");
            Comment2 = qualelia.Utility.XmlHelper.LoadElementString(node, "Comment2", "");
            Active = qualelia.Utility.XmlHelper.LoadElementBool(node, "Active", true);
            GeneratedEvent = qualelia.Utility.XmlHelper.LoadElementBool(node, "GeneratedEvent", false);
            HoldoffMs = qualelia.Utility.XmlHelper.LoadElementInt(node, "Holdoff", 1000);

            // A missing Level becomes 0, not the constructor's 0.5, because the value read here
            // replaces the default.
            Level = (float)(qualelia.Utility.XmlHelper.LoadElementDouble(node, "Level", 0.0d));
            TriggerSignalId = SignalId.Parse(qualelia.Utility.XmlHelper.LoadElementString(node, "TriggerSignalId", SignalId.Unassigned.ToString()));
            // The stored int is cast without a range check, so an unknown number yields an unnamed
            // TriggerSlope value.
            Slope = (TriggerSlope)qualelia.Utility.XmlHelper.LoadElementInt(node, "Slope", (int)TriggerSlope.RisingFalling);

            Format = qualelia.Utility.XmlHelper.LoadElementString(node, "Format", "");

            Priority = qualelia.Utility.XmlHelper.LoadElementString(node, "Priority", "");

            Groups = qualelia.Utility.Escaper.Unmerge(qualelia.Utility.XmlHelper.LoadElementString(node, "Group", ""));
            GroupIndex = qualelia.Utility.XmlHelper.LoadElementInt(node, "GroupIndex", -1);

            foreach (XmlNode child in node.SelectNodes("child::Texts/child::Field"))
            {
                EventSignalField.LoadFromXml(child, false, TextFields);
            }

            foreach (XmlNode child in node.SelectNodes("child::Floats/child::Field"))
            {
                EventSignalField.LoadFromXml(child, false, FloatFields);
            }

            // When the Blobs element is absent, no blob fields are added and BlobFields stays as
            // it was.
            if (node["Blobs"] != null)
            {
                foreach (XmlNode child in node.SelectNodes("child::Blobs/child::Field"))
                {
                    EventSignalField.LoadFromXml(child, false, BlobFields);
                }
            }

            Stylize = qualelia.Utility.XmlHelper.LoadElementBool(node, "Stylize", false);
            StyleBold = qualelia.Utility.XmlHelper.LoadElementBool(node, "StyleBold", false);
            StyleItalic = qualelia.Utility.XmlHelper.LoadElementBool(node, "StyleItalic", false);
            StyleBackColor = qualelia.Utility.XmlHelper.LoadElementColor(node, "StyleBackColor", SystemColors.Window);
            StyleForeColor = qualelia.Utility.XmlHelper.LoadElementColor(node, "StyleForeColor", SystemColors.WindowText);

            UseSpanX = qualelia.Utility.XmlHelper.LoadElementBool(node, "UseSpanX", false);
            PreSpanXUnit = (byte)qualelia.Utility.XmlHelper.LoadElementInt(node, "PreSpanXUnit", 0);
            PostSpanXUnit = (byte)qualelia.Utility.XmlHelper.LoadElementInt(node, "PostSpanXUnit", 0);
            PreSpanX = TimeSpan.FromSeconds(qualelia.Utility.XmlHelper.LoadElementDouble(node, "PreSpanX", 30));
            PostSpanX = TimeSpan.FromSeconds(qualelia.Utility.XmlHelper.LoadElementDouble(node, "PostSpanX", 30));

            UseTrendSignals = qualelia.Utility.XmlHelper.LoadElementBool(node, "UseTrendSignals", false);
            // Only direct TrendSignal children are read, and each one's ChannelId becomes the
            // entry's SignalId.
            foreach (XmlNode child in node.SelectNodes("child::TrendSignal"))
            {
                TrendSignal sig = new TrendSignal();
                sig.SignalId = qualelia.Utility.XmlHelper.LoadElementString(child, "ChannelId", "");
                sig.GraphIndex = qualelia.Utility.XmlHelper.LoadElementInt(child, "Graph", 0);
                sig.YAxisIndex = qualelia.Utility.XmlHelper.LoadElementInt(child, "YAxis", 0);
                sig.YAxisConfig = qualelia.Utility.XmlHelper.LoadElementString(child, "YAxisConfig", "");
                if (!string.IsNullOrEmpty(sig.SignalId))
                    TrendSignals.Add(sig);
            }
        }

        public void WriteXml(XmlWriter xmlOut)
        {
            // Delegates to SaveToXml with outerTag true, so the output is a complete "Signal"
            // element.
            SaveToXml(xmlOut, true);
        }

        #endregion

        /// <summary>
        /// Compares member by member and stops at the first difference. Lists are compared by
        /// position, so the same groups, fields or trend entries in a different order count as
        /// different.
        /// </summary>
        public bool IsSame(EventSignalConfig config)
        {
            if (config == null)
            {
                return false;
            }
            if (this.Id != config.Id)
            {
                return false;
            }
            if (this.HdId != config.HdId)
            {
                return false;
            }
            if (this.Name != config.Name)
            {
                return false;
            }
            if (this.Comment1 != config.Comment1)
            {
                return false;
            }
            if (this.Comment2 != config.Comment2)
            {
                return false;
            }
            if (this.Priority != config.Priority)
            {
                return false;
            }
            if (this.Active != config.Active)
            {
                return false;
            }
            if (this.GeneratedEvent != config.GeneratedEvent)
            {
                return false;
            }
            // An exact float comparison with no tolerance. A level that was saved and reloaded
            // still matches, because widening to double and narrowing back restores the same
            // float.
            if (this.Level != config.Level)
            {
                return false;
            }
            if (this.HoldoffMs != config.HoldoffMs)
            {
                return false;
            }
            if (this.TriggerSignalId != config.TriggerSignalId)
            {
                return false;
            }
            if (this.Slope != config.Slope)
            {
                return false;
            }
            if (this.Format != config.Format)
            {
                return false;
            }
            if (this.Groups.Count != config.Groups.Count)
            {
                return false;
            }
            for (int i = 0; i < this.Groups.Count; i++)
            {
                if (this.Groups[i] != config.Groups[i])
                {
                    return false;
                }
            }
            if (this.GroupIndex != config.GroupIndex)
            {
                return false;
            }
            if (this.TextFields.Count != config.TextFields.Count)
            {
                return false;
            }
            for (int i = 0; i < this.TextFields.Count; i++)
            {
                if (!this.TextFields[i].IsSame(config.TextFields[i]))
                {
                    return false;
                }
            }
            if (this.FloatFields.Count != config.FloatFields.Count)
            {
                return false;
            }
            for (int i = 0; i < this.FloatFields.Count; i++)
            {
                if (!this.FloatFields[i].IsSame(config.FloatFields[i]))
                {
                    return false;
                }
            }
            if (this.BlobFields.Count != config.BlobFields.Count)
            {
                return false;
            }
            for (int i = 0; i < this.BlobFields.Count; i++)
            {
                if (!this.BlobFields[i].IsSame(config.BlobFields[i]))
                {
                    return false;
                }
            }
            if (this.Stylize != config.Stylize)
            {
                return false;
            }
            if (this.StyleBold != config.StyleBold)
            {
                return false;
            }
            if (this.StyleItalic != config.StyleItalic)
            {
                return false;
            }
            if (this.StyleForeColor != config.StyleForeColor)
            {
                return false;
            }
            if (this.StyleBackColor != config.StyleBackColor)
            {
                return false;
            }
            if (this.UseSpanX != config.UseSpanX)
            {
                return false;
            }
            if (this.PreSpanX != config.PreSpanX)
            {
                return false;
            }
            if (this.PostSpanX != config.PostSpanX)
            {
                return false;
            }
            if (this.PreSpanXUnit != config.PreSpanXUnit)
            {
                return false;
            }
            if (this.PostSpanXUnit != config.PostSpanXUnit)
            {
                return false;
            }
            if (this.UseTrendSignals != config.UseTrendSignals)
            {
                return false;
            }
            if (this.TrendSignals.Count != config.TrendSignals.Count)
            {
                return false;
            }
            // TrendSignal has no comparison method of its own, so its four properties are compared
            // here directly.
            for (int i = 0; i < this.TrendSignals.Count; i++)
            {
                if (this.TrendSignals[i].SignalId != config.TrendSignals[i].SignalId)
                {
                    return false;
                }
                if (this.TrendSignals[i].GraphIndex != config.TrendSignals[i].GraphIndex)
                {
                    return false;
                }
                if (this.TrendSignals[i].YAxisIndex != config.TrendSignals[i].YAxisIndex)
                {
                    return false;
                }
                if (this.TrendSignals[i].YAxisConfig != config.TrendSignals[i].YAxisConfig)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// The full event configuration: a list of EventSignalConfig entries, saved as one "Signal"
    /// element each and compared without regard to their order.
    /// </summary>
    [Serializable]
    public class HdEventConfig
    {
        private List<EventSignalConfig> signals;
        public List<EventSignalConfig> Signals
        {
            get { return signals; }
        }
        public HdEventConfig()
        {
            signals = new List<EventSignalConfig>();
        }

        public HdEventConfig(IEnumerable<EventSignalConfig> sigs)
        {
            // Copies the sequence into a new, independent list that still holds the same
            // EventSignalConfig objects as the source. A null sequence gives an empty list.
            signals = new List<EventSignalConfig>(sigs ?? (new EventSignalConfig[0]));
        }

        public void SaveToXml(XmlWriter xmlOut, bool outerTag)
        {
            // With outerTag false, the signals are written straight into the caller's current
            // element.
            if (outerTag)
                xmlOut.WriteStartElement("EventConfig");
            foreach (EventSignalConfig sig in signals)
                sig.SaveToXml(xmlOut, true);
            if (outerTag)
                xmlOut.WriteEndElement();
        }

        public static HdEventConfig LoadFromXml(XmlNode node, bool outerTag)
        {
            // Loads every direct "Signal" child in document order. With outerTag true, the first
            // "EventConfig" child of node is used as the container.
            if (outerTag)
                node = node["EventConfig"];

            HdEventConfig cfg = new HdEventConfig();

            foreach (XmlNode child in node.SelectNodes("child::Signal"))
            {
                cfg.signals.Add(EventSignalConfig.LoadFromXml(child, false));
            }

            return cfg;
        }

        public bool IsSame(HdEventConfig config)
        {
            // The comparison ignores order: both lists are copied, sorted by HdId and compared
            // pairwise. Example: signals with HdIds B, A against A, B match when the two A configs
            // and the two B configs are equal.
            if (config == null)
            {
                return false;
            }
            if (this.Signals.Count != config.Signals.Count)
            {
                return false;
            }
            List<EventSignalConfig> signalsForCompareMy = new List<EventSignalConfig>(this.Signals);
            List<EventSignalConfig> signalsForCompareIn = new List<EventSignalConfig>(config.Signals);
            // String.Compare uses the current culture. Signals that share an HdId have no defined
            // order after List.Sort, which is not stable, so their pairing can vary.
            signalsForCompareMy.Sort(delegate (EventSignalConfig a, EventSignalConfig b) { return String.Compare(a.HdId, b.HdId); });
            signalsForCompareIn.Sort(delegate (EventSignalConfig a, EventSignalConfig b) { return String.Compare(a.HdId, b.HdId); });
            for (int i = 0; i < this.Signals.Count; i++)
            {
                if (!signalsForCompareMy[i].IsSame(signalsForCompareIn[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
    #endregion Event Configuration

    #region Image Trigger Configuration

    /// <summary>
    /// A list of image trigger server configs keyed by module number. It is re-sorted by the server
    /// type's own ordering after a new server is added and after loading.
    /// </summary>
    [Serializable]
    public class GlobalImageTriggerConfig
    {
        protected List<ImageTriggerServerConfig> servers;
        public GlobalImageTriggerConfig()
        {
            servers = new List<ImageTriggerServerConfig>();
        }

        #region properties

        public List<ImageTriggerServerConfig> Servers { get { return servers; } }

        public ImageTriggerServerConfig GetServer(int moduleNr)
        {
            // A linear search that returns the first server with the module number, or null when
            // none has it.
            foreach (var s in servers)
                if (s.ModuleNr == moduleNr)
                    return s;
            return null;
        }

        #endregion properties
        #region methods

        public void AddServer(qualelia.IoConfiguration.CModule module)
        {
            // Adds a server for a module or refreshes an existing one. Every server with a
            // matching ModuleNr gets UpdateCameraConfigs, since the loop does not stop at the
            // first match. Only when none matches is a new config built from the module and the
            // list re-sorted.
            bool found = false;
            foreach (ImageTriggerServerConfig s in servers)
            {
                if (s.ModuleNr == module.ModuleNr)
                {
                    found = true;
                    s.UpdateCameraConfigs(module);
                }
            }
            if (!found)
            {
                servers.Add(new ImageTriggerServerConfig(module));
                // Sort uses ImageTriggerServerConfig's own comparison.
                servers.Sort();
            }
        }

        public virtual bool IsSame(GlobalImageTriggerConfig globalTriggerConfig)
        {
            // Matches servers by ModuleNr rather than by position and treats a server without
            // triggers like a missing one. Example: module 1 here has no triggers and the other
            // list lacks it, which still counts as equal. If the other list has module 2 with 3
            // triggers that this list lacks, the result is false.
            if (globalTriggerConfig == null)
            {
                return false;
            }
            List<ImageTriggerServerConfig> compl = new List<ImageTriggerServerConfig>(globalTriggerConfig.Servers);

            for (int i = 0; i < servers.Count; i++)
            {
                ImageTriggerServerConfig thisServer = servers[i];
                ImageTriggerServerConfig secondServer = globalTriggerConfig.GetServer(thisServer.ModuleNr);
                if (secondServer == null)
                {
                    if (thisServer.Triggers.Count > 0)
                    {
                        return false;
                    }
                    continue;
                }

                // Matched servers are removed from compl, so after the loop compl holds only the
                // other config's servers that have no counterpart here.
                compl.Remove(secondServer);
                // Two servers without triggers count as equal, whatever their other settings are.
                if (thisServer.Triggers.Count == 0 && secondServer.Triggers.Count == 0)
                {
                    continue;
                }

                if (!thisServer.IsSame(secondServer))
                {
                    return false;
                }
            }
            foreach (var a in compl)
            {
                if (a.Triggers.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            // Servers without triggers are not written, so they are gone after a reload, in line
            // with IsSame treating them as absent. Each written server gets its own
            // "ImageTriggersServer" wrapper, and bFull is passed on unchanged.
            xmlOut.WriteStartElement("ImageTriggersServers");

            foreach (var s in servers)
            {
                if (s.Triggers.Count <= 0) continue;

                xmlOut.WriteStartElement("ImageTriggersServer");
                s.SaveToXml(xmlOut, bFull);
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteEndElement();
        }

        public virtual void LoadFromXml(XmlNode imageTriggerNode, int version)
        {
            // A null node, or one not named "ImageTriggersServers", leaves the current list
            // untouched; otherwise the list is replaced. Each child node yields one server config
            // loaded with the given version, and the result is sorted.
            if (imageTriggerNode == null)
                return;
            if (imageTriggerNode.Name != "ImageTriggersServers")
                return;

            servers.Clear();
            foreach (XmlNode n in imageTriggerNode.ChildNodes)
            {
                ImageTriggerServerConfig serverCfg = new ImageTriggerServerConfig();
                serverCfg.LoadFromXml(n, version);
                servers.Add(serverCfg);
            }
            servers.Sort();
        }



        public void ConvertTechnostrings(IoConfiguration.ConvertTechnostringFunc convert)
        {
            // Passes the converter delegate to each server in turn.
            foreach (ImageTriggerServerConfig serv in Servers)
            {
                serv.ConvertTechnostrings(convert);
            }
        }


        # endregion methods
    }

    # endregion Image Trigger Configuration

}
