/*
 * Holds the drawing settings of a rotor view and stores them. SettingsRotor keeps one Entry per
 * rotor, with a width and three channel ids. SettingsFeatures keeps profile display flags, five
 * dynamic values and a list of coefficient channels, and Settings bundles these with the other
 * setting groups. Settings.LoadFromXml and SaveToXml work under a FlatnessRotorView element and
 * pass the same node or writer to each group in the same order. Each group's reader accepts the
 * layout its writer produces and also a second, index-based layout. The position helpers at the
 * end turn entry widths and axis flags into x coordinates for rotors and the base.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Settings for drawing of one rotor
    /// one or more channels of specific mode and same band may be assigned to each rotor
    /// </summary>
    class SettingsRotor
    {
        /// <summary>
        /// Holds one entry per rotor; the list index is the rotor index used by the position
        /// helpers in Settings, and LoadFromXml replaces the whole list.
        /// </summary>
        public List<Entry> entries;

        /// <summary>
        /// Starts with count default entries, each 0.1 wide with empty ids.
        /// </summary>
        public SettingsRotor(int count)
        {
            entries = new List<Entry>(count);
            for (int i = 0; i < count; i++)
            {
                entries.Add(new Entry());
            }
        }

        /// <summary>
        /// Selects an id set by number: 0 gives value ids, 1 color ids, 2 profile ids and any other
        /// number null, in the same order as the Entry.IdMode cases.
        /// </summary>
        public string[] GetIds(int i)
        {
            switch (i)
            {
                case 0:
                    return GetValueIds();
                case 1:
                    return GetColorIds();
                case 2:
                    return GetProfileIds();
                default:
                    return null;
            }
        }

        public string[] GetValueIds()
        {
            // Returns one id per entry in entry order, so the array index is the rotor index; the
            // color and profile variants below work the same way.
            string[] ids = new string[entries.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = entries[i].IdValue;
            }
            return ids;
        }

        public string[] GetColorIds()
        {
            string[] ids = new string[entries.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = entries[i].IdColor;
            }
            return ids;
        }

        public string[] GetProfileIds()
        {
            string[] ids = new string[entries.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = entries[i].IdProfile;
            }
            return ids;
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Clears the entries first, so rotors come only from the node read here; if neither
            // RotorConfig nor Rotors is present, the list stays empty.
            entries.Clear();
            XmlNode rotorConfigNode = xmlIn["RotorConfig"];
            if (rotorConfigNode != null)
            {
                // RotorConfig is the layout SaveToXml writes, with one Rotor child per entry, in
                // order.
                XmlNodeList rotorNodes = rotorConfigNode.SelectNodes("child::Rotor");
                foreach (XmlNode item in rotorNodes)
                {
                    entries.Add(Entry.LoadFromXml(item));
                }
            }
            else
            {
                XmlNode rotorsNode = xmlIn["Rotors"];
                if (rotorsNode != null)
                {
                    // In this layout the Count attribute sets how many default entries exist. Each
                    // Channel child then fills only the value id of the entry at its Nr, or at 0
                    // when Nr is absent; an Nr outside 0 to Count-1 makes the list indexer throw.
                    int count = int.Parse(rotorsNode.Attributes["Count"].Value);
                    for (int i = 0; i < count; i++)
                    {
                        entries.Add(new Entry());
                    }

                    XmlNodeList nodes = rotorsNode.SelectNodes("child::Channel");
                    foreach (XmlNode node in nodes)
                    {
                        var nodeNr = node.Attributes.GetNamedItem("Nr");
                        int nr = (nodeNr == null) ? 0 : int.Parse(nodeNr.Value);
                        string channelName = node.Attributes.GetNamedItem("Id").Value;
                        entries[nr].IdValue = channelName;
                    }
                }
            }
            // A rotorWidth element, when present, overrides the width of every entry. The NaN
            // default marks it as absent, in which case per-entry widths are kept.
            double rotorWidth = XmlHelper.LoadElementDouble(xmlIn, "rotorWidth", double.NaN);
            if (double.IsNaN(rotorWidth))
            {
                return;
            }
            foreach (Entry item in entries)
            {
                item.Width = rotorWidth;
            }
        }

        /// <summary>
        /// Writes only the RotorConfig layout, so saved output reloads through the first branch of
        /// LoadFromXml.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("RotorConfig");
            foreach (Entry item in entries)
            {
                item.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
        }

        public SettingsRotor Clone()
        {
            // The constructor's default entries are discarded and replaced by a copy of each
            // entry, so the clone holds its own Entry objects.
            var clone = new SettingsRotor(entries.Count);
            clone.entries.Clear();
            foreach (var item in entries)
            {
                clone.entries.Add(item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// rotor entry
        /// </summary>
        internal class Entry : IControlSignalsEntry
        {
            // fields

            private bool grid;
            private double width; // rotor width, [m]
            /// <summary>
            /// Chooses which of the three ids ChannelId and ChannelName read and write: 0 selects
            /// the value id, 1 the color id and any other number the profile id. An int field, it
            /// starts at 0.
            /// </summary>
            private int idMode;
            private string idValue;
            private string idColor;
            private string idProfile;
            private IChannelIdParser idParser; // channel names parser, may be null

            // constructor

            public Entry()
            {
                width = 0.1;
                grid = false;
                idValue = string.Empty;
                idColor = string.Empty;
                idProfile = string.Empty;
            }

            // properties

            public bool Grid
            {
                get { return grid; }
                set { grid = value; }
            }

            public double Width
            {
                get { return width; }
                set { width = value; }
            }

            public string IdProfile
            {
                get { return idProfile; }
                set { idProfile = value; }
            }

            public string IdColor
            {
                get { return idColor; }
                set { idColor = value; }
            }

            public string IdValue
            {
                get { return idValue; }
                set { idValue = value; }
            }

            public int IdMode
            {
                set { idMode = value; }
            }

            public IChannelIdParser IdParser
            {
                set { idParser = value; }
            }

            public string ChannelName
            {
                // Returns the id selected by idMode, passed through the parser for display when
                // one is set. The setter stores its value as the raw id through ChannelId, not as
                // a display name.
                get
                {
                    switch (idMode)
                    {
                        case 0:
                            {
                                if (idParser != null)
                                    return idParser.GetDisplayName(idValue);
                                else return idValue;
                            }
                        case 1:
                            {
                                if (idParser != null)
                                    return idParser.GetDisplayName(idColor);
                                else return idColor;
                            }
                        default:
                            {
                                if (idParser != null)
                                    return idParser.GetDisplayName(idProfile);
                                else return idProfile;
                            }
                    }
                }
                set { ChannelId = value; }
            }

            public string ChannelId
            {
                get
                {
                    switch (idMode)
                    {
                        case 0:
                            return idValue;
                        case 1:
                            return idColor;
                        default:
                            return idProfile;
                    }
                }
                set
                {
                    switch (idMode)
                    {
                        case 0:
                            idValue = value;
                            break;
                        case 1:
                            idColor = value;
                            break;
                        default:
                            idProfile = value;
                            break;
                    }
                }
            }

            // methods

            public void SaveToXml(XmlTextWriter xmlOut)
            {
                // The three ChannelId elements carry no distinguishing names and are written in
                // the order value, color, profile. LoadFromXml reads them back by position, so
                // this order must stay the same.
                xmlOut.WriteStartElement("Rotor");
                XmlHelper.AddElement(xmlOut, "grid", grid);
                XmlHelper.AddElement(xmlOut, "width", width);
                XmlHelper.AddElement(xmlOut, "ChannelId", idValue);
                XmlHelper.AddElement(xmlOut, "ChannelId", idColor);
                XmlHelper.AddElement(xmlOut, "ChannelId", idProfile);
                xmlOut.WriteEndElement();
            }

            /// <summary>
            /// Missing grid or width elements keep the constructor defaults, and missing ChannelId
            /// elements leave the later ids empty. For example, two ChannelId children fill value
            /// and color and leave profile empty.
            /// </summary>
            public static Entry LoadFromXml(XmlNode xmlIn)
            {
                Entry entry = new Entry();
                entry.grid = XmlHelper.LoadElementBool(xmlIn, "grid", entry.grid);
                entry.width = XmlHelper.LoadElementDouble(xmlIn, "width", entry.width);
                XmlNodeList idNodes = xmlIn.SelectNodes("child::ChannelId");
                if (idNodes.Count > 0)
                    entry.idValue = idNodes[0].InnerText;
                if (idNodes.Count > 1)
                    entry.idColor = idNodes[1].InnerText;
                if (idNodes.Count > 2)
                    entry.idProfile = idNodes[2].InnerText;
                return entry;
            }

            public Entry Clone()
            {
                // Copies grid, width and the three ids; every other field keeps the value a new
                // Entry starts with.
                return new Entry() {
                    grid = this.grid,
                    width = this.width,
                    idValue = this.idValue,
                    idColor = this.idColor,
                    idProfile = this.idProfile,
                };
            }
        }
    }

    /// <summary>
    /// Settings for drawing of profile related info
    /// upper and lower limit, one or two profiles, width of band (strip border)
    /// </summary>
    class SettingsFeatures
    {
        /// <summary>
        /// Registry section under which the six scalar options are read and written through the
        /// plugin's profiler.
        /// </summary>
        private const string section = "Preferences\\FlatnessRotorView";

        public List<Coef> coefs;
        public float smoothness; // profile smoothening, [unitless]: 0 - 1.

        public int profileWidth; // profile line width, available values: 1, 2, 3
        public DynValueSettings limitLow; // lower limit of profile height
        public DynValueSettings limitUp; // upper limit of profile height
        public DynValueSettings strip; // band (strip, web) width
        public DynValueSettings rangeMin; // range minimum
        public DynValueSettings rangeMax; // range maximum
        public bool showLimits;
        public bool isPolynomial; // choose polynomial or separate coefs
        public bool restrainProfile;
        public bool restrainToStrip;

        public SettingsFeatures()
        {
            // Scalar options come from the registry first, so they act as defaults that a later
            // LoadFromXml can override. The dynamic values start at NaN, and the coefficient list
            // holds five empty entries.
            LoadFromRegistry();
            limitLow = new DynValueSettings(double.NaN);
            limitUp = new DynValueSettings(double.NaN);
            strip = new DynValueSettings(double.NaN);
            rangeMin = new DynValueSettings(double.NaN);
            rangeMax = new DynValueSettings(double.NaN);
            coefs = new List<Coef>(5); // possible maximum, coefs 0--4
            for (int i = 0; i < 5; i++)
                coefs.Add(new Coef());
        }

        public string[] GetProfileIds()
        {
            // Holds one channel id per coefficient, in list order, with an empty string for each
            // unassigned coefficient.
            string[] ids = new string[coefs.Count];
            for (int i = 0; i < coefs.Count; i++)
            {
                ids[i] = coefs[i].ChannelId;
            }
            return ids;
        }

        public void LoadFromRegistry()
        {
            // Covers only the scalar options; limits, strip, ranges and coefficients are kept only
            // in XML. Missing keys fall back to the defaults given here, e.g. profileWidth 1 and
            // smoothness 0.5.
            Profiler profiler = PlrViewPlugin.Profiler;
            showLimits = profiler.ReadProfileBool(section, "showLimits", true);
            profileWidth = profiler.ReadProfileInt(section, "profileWidth", 1);
            isPolynomial = profiler.ReadProfileBool(section, "isPolynomial", true);
            restrainProfile = profiler.ReadProfileBool(section, "restrainProfile", true);
            restrainToStrip = profiler.ReadProfileBool(section, "restrainToStrip", true);
            smoothness = (float)profiler.ReadProfileDouble(section, "smoothness", 0.5);
        }

        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileBool(section, "showLimits", showLimits);
            profiler.WriteProfileInt(section, "profileWidth", profileWidth);
            profiler.WriteProfileBool(section, "isPolynomial", isPolynomial);
            profiler.WriteProfileBool(section, "restrainProfile", restrainProfile);
            profiler.WriteProfileBool(section, "restrainToStrip", restrainToStrip);
            // smoothness is widened to double for storage and narrowed back to float when read.
            profiler.WriteProfileDouble(section, "smoothness", smoothness);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Each scalar falls back to its current value, so an element missing from the XML
            // keeps what the registry or an earlier load gave.
            showLimits = XmlHelper.LoadElementBool(xmlIn, "showLimits", showLimits);
            profileWidth = XmlHelper.LoadElementInt(xmlIn, "profileWidth", profileWidth);
            isPolynomial = XmlHelper.LoadElementBool(xmlIn, "isPolynomial", isPolynomial);
            restrainProfile = XmlHelper.LoadElementBool(xmlIn, "restrainProfile", restrainProfile);
            restrainToStrip = XmlHelper.LoadElementBool(xmlIn, "restrainToStrip", restrainToStrip);
            smoothness = (float)XmlHelper.LoadElementDouble(xmlIn, "smoothness", smoothness);
            XmlNode dynValueNode = xmlIn["DynValueConfig"];
            XmlNode node;
            // DynValueConfig is the layout SaveToXml writes. limitLow, limitUp and strip are
            // always read from it; rangeMin and rangeMax are read only when their elements exist
            // and otherwise keep their earlier values.
            if (dynValueNode != null)
            {
                limitLow.LoadFromXml(dynValueNode["limitLow"]);
                limitUp.LoadFromXml(dynValueNode["limitUp"]);
                strip.LoadFromXml(dynValueNode["strip"]);
                node = dynValueNode["rangeMin"];
                if(node != null)
                    rangeMin.LoadFromXml(node);
                node = dynValueNode["rangeMax"];
                if(node != null)
                    rangeMax.LoadFromXml(node);
            }
            else
            {
                // In the other layout, a Limits element lists Channel children. Nr 0 sets the
                // lower limit's channel and Nr 1 the upper limit's; other Nr values are ignored,
                // and a child missing Nr or Id is skipped. The range values are not touched in
                // this layout.
                node = xmlIn["Limits"];
                if (node != null)
                {
                    XmlNodeList nodes = node.SelectNodes("child::Channel");
                    foreach (XmlNode item in nodes)
                    {
                        XmlNode itemNr = item.Attributes.GetNamedItem("Nr");
                        if (itemNr == null)
                        {
                            continue;
                        }
                        XmlNode itemId = item.Attributes.GetNamedItem("Id");
                        if (itemId == null)
                        {
                            continue;
                        }
                        switch (itemNr.Value)
                        {
                            case "0":
                                limitLow.ChannelId = itemId.Value;
                                break;
                            case "1":
                                limitUp.ChannelId = itemId.Value;
                                break;
                        }
                    }
                }
                node = xmlIn["StripWidth"];
                if (node != null)
                {
                    // The strip channel is read from a ChannelID child and set to empty when that
                    // child is missing.
                    XmlNode channelIdNode = node["ChannelID"];
                    strip.ChannelId = (channelIdNode == null)
                        ? string.Empty : channelIdNode.InnerText;
                }
            }
            // The five default coefficients are dropped here; if neither ProfileConfig nor Profile
            // is found, the list stays empty.
            coefs.Clear();
            dynValueNode = xmlIn["ProfileConfig"];
            if (dynValueNode != null)
            {
                // Adds one coefficient per ChannelId child in document order, so the list length
                // follows the XML rather than the earlier five.
                XmlNodeList nodes = dynValueNode.SelectNodes("child::ChannelId");
                foreach (XmlNode item in nodes)
                {
                    var coef = new Coef();
                    coef.ChannelId = item.InnerText;
                    coefs.Add(coef);
                }
            }
            else
            {
                node = xmlIn["Profile"];
                if (node == null)
                {
                    return;
                }
                // Count sets the number of coefficients, and each Channel child then sets the
                // coefficient at its Nr, or 0 when Nr is absent. For example, Count 3 with a
                // single Channel of Nr 2 leaves coefficients 0 and 1 empty.
                int count = int.Parse(node.Attributes["Count"].Value);
                for (int i = 0; i < count; i++)
                {
                    coefs.Add(new Coef());
                }

                XmlNodeList nodes = node.SelectNodes("child::Channel");
                foreach (XmlNode item in nodes)
                {
                    var nodeNr = item.Attributes.GetNamedItem("Nr");
                    int nr = (nodeNr == null) ? 0 : int.Parse(nodeNr.Value);
                    string channelName = item.Attributes.GetNamedItem("Id").Value;
                    coefs[nr].ChannelId = channelName;
                }
            }
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes no enclosing element, so these options land directly inside the caller's open
            // element, beside the rotor settings. Each dynamic value is wrapped in its own named
            // element under DynValueConfig, matching the first branch of LoadFromXml.
            XmlHelper.AddElement(xmlOut, "showLimits", showLimits);
            XmlHelper.AddElement(xmlOut, "profileWidth", profileWidth);
            XmlHelper.AddElement(xmlOut, "isPolynomial", isPolynomial);
            XmlHelper.AddElement(xmlOut, "restrainProfile", restrainProfile);
            XmlHelper.AddElement(xmlOut, "restrainToStrip", restrainToStrip);
            XmlHelper.AddElement(xmlOut, "smoothness", (double)smoothness);
            xmlOut.WriteStartElement("DynValueConfig");
            xmlOut.WriteStartElement("limitLow");
            limitLow.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("limitUp");
            limitUp.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("strip");
            strip.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("rangeMin");
            rangeMin.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("rangeMax");
            rangeMax.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("ProfileConfig");
            foreach (var item in coefs)
            {
                XmlHelper.AddElement(xmlOut, "ChannelId", item.ChannelId);
            }
            xmlOut.WriteEndElement();
        }

        public SettingsFeatures Clone()
        {
            // The constructor reads the registry and builds defaults, which are then overwritten
            // field by field. The dynamic values and coefficients are cloned, so the copy holds
            // its own objects for them.
            var clone = new SettingsFeatures();
            clone.showLimits = this.showLimits;
            clone.isPolynomial = this.isPolynomial;
            clone.profileWidth = this.profileWidth;
            clone.restrainProfile = this.restrainProfile;
            clone.restrainToStrip = this.restrainToStrip;
            clone.smoothness = this.smoothness;
            clone.limitLow = this.limitLow.Clone();
            clone.limitUp = this.limitUp.Clone();
            clone.strip = this.strip.Clone();
            clone.rangeMin = this.rangeMin.Clone();
            clone.rangeMax = this.rangeMax.Clone();
            clone.coefs.Clear();
            foreach (var item in coefs)
            {
                clone.coefs.Add(item.Clone());
            }
            return clone;
        }

        /// <summary>
        /// profile coefficient
        /// </summary>
        internal class Coef : IControlSignalsEntry
        {
            // fields

            private string id;
            private IChannelIdParser idParser; // channel names parser, may be null

            // constructor

            public Coef()
            {
                id = string.Empty;
            }

            // properties

            public IChannelIdParser IdParser
            {
                set { idParser = value; }
            }

            public string ChannelName
            {
                // Returns the id passed through the parser when one is set; the setter stores its
                // value as the raw id, the same as ChannelId.
                get
                {
                    if (idParser != null)
                        return idParser.GetDisplayName(id);
                    return id;
                }
                set { id = value; }
            }

            public string ChannelId
            {
                get { return id; }
                set { id = value; }
            }

            // methods

            public Coef Clone()
            {
                // The parser reference is copied, not cloned, so both coefficients use the same
                // parser object.
                return new Coef()
                {
                    id = this.id,
                    idParser = this.idParser,
                };
            }
        }
    }

    /// <summary>
    /// Bundles every setting group of the view. The rotor list is sized from general.rotorCount
    /// when built, and a later load can change its length.
    /// </summary>
    internal class Settings {

        public SettingsGeneral general;
        public SettingsPrint print;
        public SettingsAxes axes;
        public SettingsColor color;
        public SettingsRotor rotor;
        public SettingsFeatures features;
        public UserInteractionSettings userInteractionSettings;

        public Settings()
        {
            general = new SettingsGeneral();
            print = new SettingsPrint();
            axes = new SettingsAxes();
            color = new SettingsColor();
            rotor = new SettingsRotor(general.rotorCount);
            features = new SettingsFeatures();
            userInteractionSettings = new UserInteractionSettings(PlrViewPlugin.Profiler);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // All groups read from the FlatnessRotorView child, and nothing changes without it.
            // The group order matches SaveToXml.
            xmlIn = xmlIn["FlatnessRotorView"];
            if (xmlIn == null)
            {
                return;
            }
            general.LoadFromXml(xmlIn);
            userInteractionSettings.LoadFromXml(xmlIn);
            print.LoadFromXml(xmlIn);
            axes.LoadFromXml(xmlIn);
            color.LoadFromXml(xmlIn);
            rotor.LoadFromXml(xmlIn);
            features.LoadFromXml(xmlIn);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("FlatnessRotorView");
            general.SaveToXml(xmlOut);
            userInteractionSettings.SaveToXml(xmlOut);
            print.SaveToXml(xmlOut);
            axes.SaveToXml(xmlOut);
            color.SaveToXml(xmlOut);
            rotor.SaveToXml(xmlOut);
            features.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public Settings Clone()
        {
            // new Settings() first builds every group with defaults, including registry reads; the
            // initializer then replaces each group with a clone of this instance's group.
            return new Settings()
            {
                general = this.general.Clone(),
                userInteractionSettings = this.userInteractionSettings.Clone(),
                print = this.print.Clone(),
                axes = this.axes.Clone(),
                color = this.color.Clone(),
                rotor = this.rotor.Clone(),
                features = this.features.Clone(),
            };
        }

        // x value for rotor
        public double GetRotorId(int index)
        {
            // The check lets an index equal to the entry count through; in the absolute case
            // GetRotorCenter then returns NaN for it.
            if (index < 0 || index > rotor.entries.Count)
            {
                return double.NaN;
            }
            double x;
            if (axes.baseRelative)
            {
                if (axes.bandWidthDivided)
                {
                    // Numbers rotors around zero using integer division of general.rotorCount.
                    // With 5 rotors, indices 0 to 4 give -2 to 2; with 4 rotors they give -2 to 1.
                    x = 0 - general.rotorCount / 2 + index;
                }
                else
                {
                    // Without the divided band, rotors are numbered from 1.
                    x = index + 1;
                }
            }
            else
            {
                // In absolute mode the rotor is placed at the middle of its width span.
                x = GetRotorCenter(index);
            }
            return x;
        }

        // minimum x value for rotor
        public double GetRotorMin(int index)
        {
            // An index equal to the entry count is allowed and gives the right edge of the last
            // rotor, the same value as GetRotorMax.
            if (index < 0 || index > rotor.entries.Count)
            {
                return double.NaN;
            }
            // Starts at the setup's left edge and adds the widths of all earlier rotors. Example
            // with widths 0.1, 0.2, 0.3 and a divided band: the left edge is -0.3, so index 2
            // gives -0.3 + 0.1 + 0.2 = 0.0.
            double value = GetRotorMin();
            for (int i = 0; i < index; i++)
            {
                value += rotor.entries[i].Width;
            }
            return value;
        }

        // center x value for rotor
        public double GetRotorCenter(int index)
        {
            if (index < 0 || index >= rotor.entries.Count)
            {
                return double.NaN;
            }
            // Continuing that example, rotor 2 is centered at 0.0 + 0.3 / 2 = 0.15.
            return GetRotorMin(index) + rotor.entries[index].Width / 2;
        }

        // minimum x value for setup
        private double GetRotorMin()
        {
            // Sums all entry widths. When the band is divided the setup is centered on zero,
            // otherwise it starts at zero, so widths 0.1, 0.2, 0.3 give -0.3 or 0.
            double value = 0;
            foreach (var item in rotor.entries)
            {
                value += item.Width;
            }
            value = (axes.bandWidthDivided) ? -value / 2 : 0;
            return value;
        }

        // maximum x value for setup
        private double GetRotorMax()
        {
            // Uses the same sum as GetRotorMin, halved when divided and in full otherwise, so
            // widths 0.1, 0.2, 0.3 give 0.3 or 0.6.
            double value = 0;
            foreach (var item in rotor.entries)
            {
                value += item.Width;
            }
            if (axes.bandWidthDivided)
            {
                value = value / 2;
            }
            return value;
        }

        // minimum x value for base
        public double GetBaseMin()
        {
            double x = 0;
            // When the base is relative, it spans the rotors. Otherwise it spans axes.bandWidth,
            // centered on zero when divided, so bandWidth 1.2 gives -0.6 divided and 0 otherwise.
            if (axes.baseRelative)
            {
                x = GetRotorMin();
            }
            else
            {
                x = (axes.bandWidthDivided) ? -axes.bandWidth / 2 : 0;
            }
            return x;
        }

        // maximum x value for base
        public double GetBaseMax()
        {
            double x;
            // Mirrors GetBaseMin: bandWidth 1.2 gives 0.6 when divided and 1.2 otherwise.
            if (axes.baseRelative)
            {
                x = GetRotorMax();
            }
            else
            {
                x = (axes.bandWidthDivided) ? axes.bandWidth / 2 : axes.bandWidth;
            }
            return x;
        }
    }
}
