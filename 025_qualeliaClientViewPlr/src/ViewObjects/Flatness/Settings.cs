/*
 * Holds the preferences of the flatness rotor view in four groups: print colours, general layout,
 * axes, and display colours with a list of ok/nok entries. Each class reads its stored values
 * through PlrViewPlugin.Profiler in its constructor, so a new instance starts from the saved
 * preferences or from the defaults coded here. LoadFromXml then lays values from a saved layout
 * over them, mostly using the current field as the fallback for a missing element, and SaveToXml
 * writes the same element names back. Clone builds a fresh instance, which reads the registry
 * again, and then copies this instance's values over it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Keeps the three print colours in the base class's printColors list at fixed positions: 0 is
    /// background, 1 is foreground and 2 is strip. The properties, LoadFromXml and the order in
    /// LoadFromRegistry all depend on these positions.
    /// </summary>
    class SettingsPrint : PrintColorSettings
    {
        /// <summary>
        /// A Printing subkey below the section that the other three classes share.
        /// </summary>
        const string section = @"Preferences\FlatnessRotorView\Printing";

        /// <summary>
        /// Reads the registry at once, so every instance has its three colours in place before
        /// LoadFromXml or the properties index into the list.
        /// </summary>
        public SettingsPrint() 
        {
            LoadFromRegistry();
        }

        #region load/save
        /// <summary>
        /// Rebuilds the list from scratch, so calling it again drops any colours loaded from XML.
        /// Each colour falls back to white, black or white smoke when no value is stored. The
        /// defaults flag is set to true here and to false in LoadFromXml, which records which
        /// source filled the colours last.
        /// </summary>
        public void LoadFromRegistry()
        {
            defaults = true;
            this.printColors = new List<PrintColor>();
            Profiler profiler = PlrViewPlugin.Profiler;
            this.printColors.Add(new PrintColor(Properties.Resources.Background, ColorPurpose.Background, profiler.ReadProfileColor(section, "Background", Color.White)));
            this.printColors.Add(new PrintColor(Properties.Resources.Foreground, ColorPurpose.Foreground, profiler.ReadProfileColor(section, "Foreground", Color.Black)));
            this.printColors.Add(new PrintColor(Properties.Resources.Strip, ColorPurpose.Strip, profiler.ReadProfileColor(section, "Strip", Color.WhiteSmoke)));
        }

        /// <summary>
        /// Expects the parent of the Printing element, the same level at which SaveToXml writes it.
        /// It also relies on the three entries that LoadFromRegistry created, because it only
        /// assigns colours by index.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            defaults = false;
            // A NullReferenceException, for example from a null xmlIn on the next line, is
            // swallowed. Colours not yet assigned when it is thrown keep the values they already
            // had.
            try 
            {
                // The indexer gives null when xmlIn has no Printing child element.
                xmlIn = xmlIn["Printing"];
                this.printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "Background", Color.White);
                this.printColors[1].Color = XmlHelper.LoadElementColor(xmlIn, "Foreground", Color.Black);
                this.printColors[2].Color = XmlHelper.LoadElementColor(xmlIn, "Strip", Color.WhiteSmoke);
            }
            catch(NullReferenceException) { }
        }

        /// <summary>
        /// Writes the current colours, whether they came from the registry or from XML, under the
        /// same keys that LoadFromRegistry reads. Later instances therefore start with these
        /// colours.
        /// </summary>
        public override void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileColor(section, "Background", this.BackColor);
            profiler.WriteProfileColor(section, "Foreground", this.ForeColor);
            profiler.WriteProfileColor(section, "Strip", this.StripColor);
        }

        /// <summary>
        /// Wraps the colours in a Printing element, which LoadFromXml steps into. The child names
        /// match the registry key names.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Printing");
            XmlHelper.AddElement(xmlOut, "Background", this.BackColor);
            XmlHelper.AddElement(xmlOut, "Foreground", this.ForeColor);
            XmlHelper.AddElement(xmlOut, "Strip", this.StripColor);
            xmlOut.WriteEndElement();
        }
        #endregion

        #region properties
        /// <summary>
        /// Each property reads a fixed list position, so all three need the list to hold at least
        /// three colours.
        /// </summary>
        public Color BackColor { get { return this.printColors[0].Color; } }
        public Color ForeColor { get { return this.printColors[1].Color; } }
        public Color StripColor { get { return this.printColors[2].Color; } }

        public override bool SupportTransparency
        {
            get { return false; }
        }
        #endregion

        #region clone
        public SettingsPrint Clone()
        {
            // The constructor first reads the registry colours, and the next line replaces them
            // with copies of this instance's colours.
            SettingsPrint printSettings = new SettingsPrint();
            // Copies each PrintColor too, so setting a colour on the copy's entry leaves this
            // instance as it is.
            printSettings.printColors = this.printColors.ConvertAll(c => new PrintColor(c.Description, c.Purpose, c.Color));
            // allowTransparent belongs to the base class; copying it keeps the clone's
            // transparency flag equal to this one's.
            printSettings.allowTransparent = this.allowTransparent;
            return printSettings;
        }
        #endregion
    }

    /// <summary>
    /// Layout preferences of the view: alignment, style, rotor count, title, font, axis placement
    /// and dot size, among others.
    /// </summary>
    class SettingsGeneral
    {
        const string section = @"Preferences\FlatnessRotorView";

        public Alignment alignment;
        public int rotorCount;
        public Style style;
        public double dotSize;
        public const double DefaultDotsize = 7.5; // this option was added later on, so it could not be set from registry for update files
        public bool showTitle;
        /// <summary>
        /// Starts as an empty UserString, which the constructor replaces at once with the stored or
        /// default title.
        /// </summary>
        public UserString title = UserString.FromString(string.Empty);
        public Font font;
        public int updateMilis;
        /// <summary>
        /// A flags value whose default combines Left and Bottom. It is stored in both the registry
        /// and XML as its integer.
        /// </summary>
        public AnchorStyles axisPlacement;

        public SettingsGeneral()
        {
            LoadFromRegistry();
        }

        #region load/save
        /// <summary>
        /// Enum fields are stored as integers and cast back without a range check. The default 0
        /// becomes whatever Alignment or Style member has the value 0.
        /// </summary>
        public void LoadFromRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            this.alignment = (Alignment)profiler.ReadProfileInt(section, "alignment", 0);
            this.style = (Style)profiler.ReadProfileInt(section, "style", 0);
            this.rotorCount = profiler.ReadProfileInt(section, "rotorCount", 20);
            // The registry keeps only the title's Content string and rebuilds the title with
            // FromString. The XML form goes through UserString's own LoadFromXml and SaveToXml
            // instead.
            this.title = UserString.FromString(profiler.ReadProfileString(section, "title", Properties.Resources.FlatnessRotorView));
            this.showTitle = profiler.ReadProfileBool(section, "showTitle", true);
            this.font = profiler.ReadProfileFont(section, "font", new Font("arial", 9.0f));
            this.updateMilis = profiler.ReadProfileInt(section, "updateMilis", 150);
            this.axisPlacement = (AnchorStyles)profiler.ReadProfileInt(section, "AxisPlacement", (int)(AnchorStyles.Left | AnchorStyles.Bottom));
            // Uses DefaultDotsize, 7.5, when no DotSize value is stored.
            this.dotSize = profiler.ReadProfileDouble(section, "DotSize", DefaultDotsize); 
        }

        /// <summary>
        /// Key names must stay identical to those in LoadFromRegistry. Renaming one only here makes
        /// the next read fall back to its default.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileInt(section, "alignment", (int)this.alignment);
            profiler.WriteProfileInt(section, "rotorCount", this.rotorCount);
            profiler.WriteProfileInt(section, "style", (int)this.style);
            profiler.WriteProfileString(section, "title", this.title.Content);
            profiler.WriteProfileBool(section, "showTitle", this.showTitle);
            profiler.WriteProfileFont(section, "font", this.font);
            profiler.WriteProfileInt(section, "updateMilis", this.updateMilis);
            profiler.WriteProfileInt(section, "AxisPlacement", (int)this.axisPlacement);
            profiler.WriteProfileDouble(section, "DotSize", this.dotSize);
        }

        /// <summary>
        /// Every field except dotSize falls back to its current value, so elements missing from an
        /// older layout keep the registry values loaded by the constructor. The enum fields are
        /// cast to int for the fallback and back afterwards.
        /// </summary>
        public void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            this.alignment = (Alignment)XmlHelper.LoadElementInt(xmlIn, "alignment", (int)alignment);
            this.rotorCount = XmlHelper.LoadElementInt(xmlIn, "rotorCount", this.rotorCount);
            this.style = (Style)XmlHelper.LoadElementInt(xmlIn, "style", (int)this.style);
            // The title is changed in place rather than replaced, and only when a title element
            // exists.
            XmlElement titleNode = xmlIn["title"];
            if (titleNode != null) 
                title.LoadFromXml(titleNode);
            this.showTitle = XmlHelper.LoadElementBool(xmlIn, "showTitle", this.showTitle);
            this.font = XmlHelper.LoadElementFont(xmlIn, "font", this.font);
            this.updateMilis = XmlHelper.LoadElementInt(xmlIn, "updateMilis", this.updateMilis);
            this.axisPlacement = (AnchorStyles)XmlHelper.LoadElementInt(xmlIn, "AxisPlacement", (int)this.axisPlacement);
            // A missing DotSize resets the field to DefaultDotsize instead of keeping the current
            // value. For example, a stored 5.0 with no DotSize element in the layout gives 7.5.
            this.dotSize = XmlHelper.LoadElementDouble(xmlIn, "DotSize", DefaultDotsize);
        }

        /// <summary>
        /// Writes flat elements into whatever element the caller has open. LoadFromXml reads them
        /// from that same node, without a wrapper element.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "alignment", (int)this.alignment);
            XmlHelper.AddElement(xmlOut, "rotorCount", this.rotorCount);
            XmlHelper.AddElement(xmlOut, "style", (int)this.style);
            title.SaveToXml(xmlOut, "title");
            XmlHelper.AddElement(xmlOut, "showTitle", this.showTitle);
            XmlHelper.AddElement(xmlOut, "font", this.font);
            XmlHelper.AddElement(xmlOut, "updateMilis", this.updateMilis);
            XmlHelper.AddElement(xmlOut, "AxisPlacement", (int)this.axisPlacement);
            XmlHelper.AddElement(xmlOut, "DotSize", this.dotSize);
        }

        #endregion

        #region clone

        /// <summary>
        /// The new instance reads the registry first, then every field is overwritten from this
        /// one.
        /// </summary>
        public SettingsGeneral Clone()
        {
            SettingsGeneral generalSettings = new SettingsGeneral();
            generalSettings.rotorCount = this.rotorCount;
            generalSettings.alignment = this.alignment;
            generalSettings.style = this.style;
            // Only the reference is copied, so both instances share one UserString. A
            // title.LoadFromXml call on either instance changes both titles.
            generalSettings.title = this.title;
            generalSettings.showTitle = this.showTitle;
            // Builds a separate Font with the same family, size and style. Disposing or replacing
            // one instance's font leaves the other's alone.
            generalSettings.font = new Font(this.font, this.font.Style);
            generalSettings.updateMilis= this.updateMilis;
            generalSettings.axisPlacement = this.axisPlacement;
            generalSettings.dotSize = this.dotSize;
            return generalSettings;
        }
        #endregion
    }

    /// <summary>
    /// Axis preferences for X and Y: names, units, scale steps, decimals, and grid and tick flags.
    /// The Y range is held as two DynValueSettings bounds. The keys share a registry section with
    /// SettingsGeneral and SettingsColor and must stay distinct from theirs.
    /// </summary>
    class SettingsAxes
    {
        const string section = @"Preferences\FlatnessRotorView";

        public bool baseRelative;
        public UserString axisXName = UserString.FromString(string.Empty);
        public string axisXUnit;
        public bool bandWidthDivided;
        public bool flipXScale;
        public double bandWidth;
        public double scaleXMajorStep;
        public int scaleXRelStep;
        public bool scaleXRelGrid;
        public double scaleXMinorStep;
        public bool showXMinorTick;
        public int scaleXDecimals;
        public bool showXGrid;
        public UserString axisYName = UserString.FromString(string.Empty);
        public string axisYUnit;
        public bool flipYScale;
        public bool showYGrid;
        /// <summary>
        /// Each bound holds a DefaultValue and a ChannelId. The registry keeps only DefaultValue,
        /// while XML keeps both.
        /// </summary>
        public DynValueSettings scaleYMin;
        public DynValueSettings scaleYMax;
        public double scaleYMajorStep;
        public double scaleYMinorStep;
        public bool showYMinorTick;
        public int scaleYDecimals;

        public SettingsAxes()
        {
            LoadFromRegistry();
        }

        #region load/save
        /// <summary>
        /// Without stored values, X uses mm, a 0.2 major step, a 0.05 minor step and 2 decimals. Y
        /// runs from -1 to 1 with steps of 0.25 and 0.05. The two Y bounds are created anew from
        /// the stored number alone, so they start with no channel id from the registry.
        /// </summary>
        public void LoadFromRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            this.baseRelative = profiler.ReadProfileBool(section, "baseRelative", false);
            this.axisXName = UserString.FromString(profiler.ReadProfileString(section, "AxisXName", Properties.Resources.Width));
            this.axisXUnit = profiler.ReadProfileString(section, "AxisXUnit", "mm");
            this.bandWidthDivided = profiler.ReadProfileBool(section, "bandWidthDivided", true);
            this.flipXScale = profiler.ReadProfileBool(section, "FlipXScale", false);
            this.bandWidth = profiler.ReadProfileDouble(section, "bandWidth", 2);
            this.scaleXMajorStep = profiler.ReadProfileDouble(section, "ScaleXMajorStep", 0.2);
            this.scaleXRelStep = profiler.ReadProfileInt(section, "scaleXRelStep", 1);
            this.scaleXRelGrid = profiler.ReadProfileBool(section, "scaleXRelGrid", false);
            this.scaleXMinorStep = profiler.ReadProfileDouble(section, "ScaleXMinorStep", 0.05);
            this.showXMinorTick = profiler.ReadProfileBool(section, "ShowXMinorTick", true);
            this.scaleXDecimals = profiler.ReadProfileInt(section, "scaleXDecimals", 2);
            this.showXGrid = profiler.ReadProfileBool(section, "showXGrid", false);

            this.axisYName = UserString.FromString(profiler.ReadProfileString(section, "AxisYName", Properties.Resources.Signal));
            this.axisYUnit = profiler.ReadProfileString(section, "AxisYUnit", string.Empty);
            this.flipYScale = profiler.ReadProfileBool(section, "FlipYScale", false);
            this.showYGrid = profiler.ReadProfileBool(section, "showYGrid", true);
            this.scaleYMin = new DynValueSettings(profiler.ReadProfileDouble(section, "ScaleYMin", -1));
            this.scaleYMax = new DynValueSettings(profiler.ReadProfileDouble(section, "ScaleYMax", 1));
            this.scaleYMajorStep = profiler.ReadProfileDouble(section, "ScaleYMajorStep", 0.25);
            this.scaleYMinorStep = profiler.ReadProfileDouble(section, "ScaleYMinorStep", 0.05);
            this.showYMinorTick = profiler.ReadProfileBool(section, "ShowYMinorTick", true);
            this.scaleYDecimals = profiler.ReadProfileInt(section, "scaleYDecimals", 2);
        }

        /// <summary>
        /// The ChannelId of each Y bound is not written. After saving and reading the registry
        /// again, only the numeric limits remain.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileBool(section, "baseRelative", this.baseRelative);
            profiler.WriteProfileString(section, "AxisXName", this.axisXName.Content);
            profiler.WriteProfileString(section, "AxisXUnit", this.axisXUnit);
            profiler.WriteProfileBool(section, "bandWidthDivided", this.bandWidthDivided);
            profiler.WriteProfileBool(section, "FlipXScale", this.flipXScale);
            profiler.WriteProfileDouble(section, "bandWidth", this.bandWidth);
            profiler.WriteProfileDouble(section, "ScaleXMajorStep", this.scaleXMajorStep);
            profiler.WriteProfileInt(section, "scaleXRelStep", this.scaleXRelStep);
            profiler.WriteProfileBool(section, "scaleXRelGrid", this.scaleXRelGrid);
            profiler.WriteProfileDouble(section, "ScaleXMinorStep", this.scaleXMinorStep);
            profiler.WriteProfileBool(section, "ShowXMinorTick", this.showXMinorTick);
            profiler.WriteProfileInt(section, "scaleXDecimals", this.scaleXDecimals);
            profiler.WriteProfileBool(section, "showXGrid", this.showXGrid);

            profiler.WriteProfileString(section, "AxisYName", this.axisYName.Content);
            profiler.WriteProfileString(section, "AxisYUnit", this.axisYUnit);
            profiler.WriteProfileBool(section, "FlipYScale", this.flipYScale);
            profiler.WriteProfileBool(section, "showYGrid", this.showYGrid);
            profiler.WriteProfileDouble(section, "ScaleYMin", this.scaleYMin.DefaultValue);
            profiler.WriteProfileDouble(section, "ScaleYMax", this.scaleYMax.DefaultValue);
            profiler.WriteProfileDouble(section, "ScaleYMajorStep", this.scaleYMajorStep);
            profiler.WriteProfileDouble(section, "ScaleYMinorStep", this.scaleYMinorStep);
            profiler.WriteProfileBool(section, "ShowYMinorTick", this.showYMinorTick);
            profiler.WriteProfileInt(section, "scaleYDecimals", this.scaleYDecimals);
        }

        /// <summary>
        /// Names and most values fall back to their current fields. The two Y bounds instead fall
        /// back to -1 and 1 and to an empty ChannelId, whichever layout the file uses.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            this.baseRelative = XmlHelper.LoadElementBool(xmlIn, "baseRelative", this.baseRelative);
            // The axis name objects are changed in place, and only when their element exists.
            XmlElement lineNameNode = xmlIn["AxisXName"];
            if (lineNameNode != null)
                axisXName.LoadFromXml(lineNameNode);
            this.axisXUnit = XmlHelper.LoadElementString(xmlIn, "AxisXUnit", this.axisXUnit);
            this.bandWidthDivided = XmlHelper.LoadElementBool(xmlIn, "bandWidthDivided", this.bandWidthDivided);
            this.flipXScale = XmlHelper.LoadElementBool(xmlIn, "FlipXScale", this.flipXScale);
            this.bandWidth = XmlHelper.LoadElementDouble(xmlIn, "bandWidth", this.bandWidth);
            this.scaleXMajorStep = XmlHelper.LoadElementDouble(xmlIn, "ScaleXMajorStep", this.scaleXMajorStep);
            this.scaleXRelStep = XmlHelper.LoadElementInt(xmlIn, "scaleXRelStep", this.scaleXRelStep);
            this.scaleXRelGrid = XmlHelper.LoadElementBool(xmlIn, "scaleXRelGrid", this.scaleXRelGrid);
            this.scaleXMinorStep = XmlHelper.LoadElementDouble(xmlIn, "ScaleXMinorStep", this.scaleXMinorStep);
            this.showXMinorTick = XmlHelper.LoadElementBool(xmlIn, "ShowXMinorTick", this.showXMinorTick);
            this.scaleXDecimals = XmlHelper.LoadElementInt(xmlIn, "scaleXDecimals", this.scaleXDecimals);
            this.showXGrid = XmlHelper.LoadElementBool(xmlIn, "showXGrid", this.showXGrid);

            XmlElement lineTypeNode = xmlIn["AxisYName"];
            if (lineTypeNode != null)
                axisYName.LoadFromXml(lineTypeNode);
            this.axisYUnit = XmlHelper.LoadElementString(xmlIn, "AxisYUnit", this.axisYUnit);
            this.flipYScale = XmlHelper.LoadElementBool(xmlIn, "FlipYScale", this.flipYScale);
            this.showYGrid = XmlHelper.LoadElementBool(xmlIn, "showYGrid", this.showYGrid);
            XmlNode scaleMinNode = xmlIn["ScaleYMin"];
            // The newer layout nests Default and ChannelID inside ScaleYMin, which gives it at
            // least two child nodes. An older plain element such as ScaleYMin holding -2 has one
            // text child and takes the else branch. That branch reads -2 from ScaleYMin itself and
            // the id from a sibling ScaleYMinId element.
            if (scaleMinNode != null && scaleMinNode.ChildNodes.Count >= 2)
            {
                // Changes the existing DynValueSettings object, so this relies on the constructor
                // having created it from the registry.
                this.scaleYMin.DefaultValue = XmlHelper.LoadElementDouble(scaleMinNode, "Default", -1);
                this.scaleYMin.ChannelId = XmlHelper.LoadElementString(scaleMinNode, "ChannelID", string.Empty);
            }
            else // backwards compatibility
            {
                this.scaleYMin.DefaultValue = XmlHelper.LoadElementDouble(xmlIn, "ScaleYMin", -1);
                this.scaleYMin.ChannelId = XmlHelper.LoadElementString(xmlIn, "ScaleYMinId", string.Empty);
            }
            // Reads the same two layouts as the minimum does, with 1 as the fallback bound.
            XmlNode scaleMaxNode = xmlIn["ScaleYMax"];
            if (scaleMaxNode != null && scaleMaxNode.ChildNodes.Count >= 2)
            {
                this.scaleYMax.DefaultValue = XmlHelper.LoadElementDouble(scaleMaxNode, "Default", 1);
                this.scaleYMax.ChannelId = XmlHelper.LoadElementString(scaleMaxNode, "ChannelID", string.Empty);
            }
            else // backwards compatibility
            {
                this.scaleYMax.DefaultValue = XmlHelper.LoadElementDouble(xmlIn, "ScaleYMax", 1);
                this.scaleYMax.ChannelId = XmlHelper.LoadElementString(xmlIn, "ScaleYMaxId", string.Empty);
            }
            this.scaleYMajorStep = XmlHelper.LoadElementDouble(xmlIn, "ScaleYMajorStep", this.scaleYMajorStep);
            this.scaleYMinorStep = XmlHelper.LoadElementDouble(xmlIn, "ScaleYMinorStep", this.scaleYMinorStep);
            this.showYMinorTick = XmlHelper.LoadElementBool(xmlIn, "ShowYMinorTick", this.showYMinorTick);
            this.scaleYDecimals = XmlHelper.LoadElementInt(xmlIn, "scaleYDecimals", this.scaleYDecimals);
        }

        /// <summary>
        /// Always writes the nested ScaleYMin and ScaleYMax form, so a file loaded in the older
        /// layout is saved in the newer one.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "baseRelative", this.baseRelative);
            this.axisXName.SaveToXml(xmlOut, "AxisXName");
            XmlHelper.AddElement(xmlOut, "AxisXUnit", this.axisXUnit);
            XmlHelper.AddElement(xmlOut, "bandWidthDivided", this.bandWidthDivided);
            XmlHelper.AddElement(xmlOut, "FlipXScale", this.flipXScale);
            XmlHelper.AddElement(xmlOut, "bandWidth", this.bandWidth);
            XmlHelper.AddElement(xmlOut, "ScaleXMajorStep", this.scaleXMajorStep);
            XmlHelper.AddElement(xmlOut, "scaleXRelStep", this.scaleXRelStep);
            XmlHelper.AddElement(xmlOut, "scaleXRelGrid", this.scaleXRelGrid);
            XmlHelper.AddElement(xmlOut, "ScaleXMinorStep", this.scaleXMinorStep);
            XmlHelper.AddElement(xmlOut, "ShowXMinorTick", this.showXMinorTick);
            XmlHelper.AddElement(xmlOut, "scaleXDecimals", this.scaleXDecimals);
            XmlHelper.AddElement(xmlOut, "showXGrid", this.showXGrid);

            this.axisYName.SaveToXml(xmlOut, "AxisYName");
            XmlHelper.AddElement(xmlOut, "AxisYUnit", this.axisYUnit);
            XmlHelper.AddElement(xmlOut, "FlipYScale", this.flipYScale);
            XmlHelper.AddElement(xmlOut, "showYGrid", this.showYGrid);
            xmlOut.WriteStartElement("ScaleYMin");
            XmlHelper.AddElement(xmlOut, "Default", this.scaleYMin.DefaultValue);
            XmlHelper.AddElement(xmlOut, "ChannelID", this.scaleYMin.ChannelId);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("ScaleYMax");
            XmlHelper.AddElement(xmlOut, "Default", this.scaleYMax.DefaultValue);
            XmlHelper.AddElement(xmlOut, "ChannelID", this.scaleYMax.ChannelId);
            xmlOut.WriteEndElement();
            XmlHelper.AddElement(xmlOut, "ScaleYMajorStep", this.scaleYMajorStep);
            XmlHelper.AddElement(xmlOut, "ScaleYMinorStep", this.scaleYMinorStep);
            XmlHelper.AddElement(xmlOut, "ShowYMinorTick", this.showYMinorTick);
            XmlHelper.AddElement(xmlOut, "scaleYDecimals", this.scaleYDecimals);
        }

        #endregion

        #region clone

        public SettingsAxes Clone()
        {
            SettingsAxes axesSettings = new SettingsAxes();
            axesSettings.baseRelative = this.baseRelative;

            // The axis names share their UserString objects with the clone, so in-place loading of
            // a name on either instance affects both.
            axesSettings.axisXName = this.axisXName;
            axesSettings.axisXUnit = this.axisXUnit;
            axesSettings.bandWidthDivided = this.bandWidthDivided;
            axesSettings.flipXScale = this.flipXScale;
            axesSettings.bandWidth = this.bandWidth;
            axesSettings.scaleXMajorStep = this.scaleXMajorStep;
            axesSettings.scaleXRelStep = this.scaleXRelStep;
            axesSettings.scaleXRelGrid = this.scaleXRelGrid;
            axesSettings.scaleXMinorStep = this.scaleXMinorStep;
            axesSettings.showXMinorTick = this.showXMinorTick;
            axesSettings.scaleXDecimals = this.scaleXDecimals;
            axesSettings.showXGrid = this.showXGrid;

            axesSettings.axisYName = this.axisYName;
            axesSettings.axisYUnit = this.axisYUnit;
            axesSettings.flipYScale = this.flipYScale;
            axesSettings.showYGrid = this.showYGrid;
            // The Y bounds get their own copies through DynValueSettings.Clone. Changing a bound
            // on the clone in place leaves this instance unchanged.
            axesSettings.scaleYMin = this.scaleYMin.Clone();
            axesSettings.scaleYMax = this.scaleYMax.Clone();
            axesSettings.scaleYMajorStep = this.scaleYMajorStep;
            axesSettings.scaleYMinorStep = this.scaleYMinorStep;
            axesSettings.showYMinorTick = this.showYMinorTick;
            axesSettings.scaleYDecimals = this.scaleYDecimals;
            return axesSettings;
        }
        #endregion
    }

    /// <summary>
    /// Display colours of the view, plus a list of Entry objects that each carry a min, a max and
    /// an ok/nok colour pair.
    /// </summary>
    internal class SettingsColor
    {
        const string section = @"Preferences\FlatnessRotorView";

        public Color colorFore;
        public Color colorBack;
        public Color colorNoChannel;
        public Color colorProfile;
        public Color colorStrip;
        public Color colorGrid;

        /// <summary>
        /// Holds exactly one entry after construction. Registry saving and the older XML layout
        /// work only on entries[0].
        /// </summary>
        public List<Entry> entries;

        public SettingsColor() 
        {
            // The list is created before LoadFromRegistry runs, because that method clears and
            // refills it.
            entries = new List<Entry>();
            LoadFromRegistry();
        }

        #region load/save
        public void LoadFromRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            //entry 1
            Entry entry = (new Entry());
            // The registry keeps only the ok and nok colours of a single entry, so its min and max
            // stay at 0.
            entry.Ok = profiler.ReadProfileColor(section, "colorOk", Color.DeepSkyBlue);
            entry.Nok = profiler.ReadProfileColor(section, "colorNok", Color.OrangeRed);
            //add
            this.entries.Clear();
            // The list was cleared just before this, so repeated calls do not pile up entries and
            // the list ends with this single entry.
            this.entries.Add(entry);

            colorFore = profiler.ReadProfileColor(section, "colorFore", Color.White);
            colorBack = profiler.ReadProfileColor(section, "colorBack", Color.Black);
            colorNoChannel = profiler.ReadProfileColor(section, "colorNoChannel", Color.Gray);
            colorProfile = profiler.ReadProfileColor(section, "colorProfile", Color.LimeGreen);
            // The strip default is a dark grey with red, green and blue all set to 40.
            colorStrip = profiler.ReadProfileColor(section, "colorStrip", Color.FromArgb(40, 40, 40));
            colorGrid = profiler.ReadProfileColor(section, "colorGrid", Color.LightGray);
        }

        /// <summary>
        /// Needs at least one entry, since entries[0] throws on an empty list. LoadFromXml leaves
        /// the list empty when a colors element has no color children. Further entries and all min
        /// and max values are not stored.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = PlrViewPlugin.Profiler;
            //entry1
            profiler.WriteProfileColor(section, "colorOk", this.entries[0].Ok);
            profiler.WriteProfileColor(section, "colorNok", this.entries[0].Nok);

            profiler.WriteProfileColor(section, "colorFore", this.colorFore);
            profiler.WriteProfileColor(section, "colorBack", this.colorBack);
            profiler.WriteProfileColor(section, "colorNoChannel", this.colorNoChannel);
            profiler.WriteProfileColor(section, "colorProfile", this.colorProfile);
            profiler.WriteProfileColor(section, "colorStrip", this.colorStrip);
            profiler.WriteProfileColor(section, "colorGrid", this.colorGrid);
        }

        /// <summary>
        /// A colors element marks the list layout and replaces the whole list with one Entry per
        /// color child. Without it, the older flat layout sets only entries[0], falling back to
        /// deep sky blue and orange red rather than to the registry values.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode colorsNode = xmlIn["colors"];
            if (colorsNode != null)
            {
                this.entries.Clear();
                // The XPath child::color selects only direct child elements named color, in
                // document order, so the entries keep their order from the file.
                foreach (XmlNode child in colorsNode.SelectNodes("child::color"))
                    this.entries.Add(Entry.LoadFromXml(child));
            }
            else
            {
                //old
                this.entries[0].Ok = XmlHelper.LoadElementColor(xmlIn, "colorOk", Color.DeepSkyBlue);
                this.entries[0].Nok = XmlHelper.LoadElementColor(xmlIn, "colorNok", Color.OrangeRed);
            }
            // The single colours fall back to their current values, which the constructor read
            // from the registry.
            this.colorFore = XmlHelper.LoadElementColor(xmlIn, "colorFore", this.colorFore);
            this.colorBack = XmlHelper.LoadElementColor(xmlIn, "colorBack", this.colorBack);
            this.colorNoChannel = XmlHelper.LoadElementColor(xmlIn, "colorNoChannel", this.colorNoChannel);
            this.colorProfile = XmlHelper.LoadElementColor(xmlIn, "colorProfile", this.colorProfile);
            this.colorStrip = XmlHelper.LoadElementColor(xmlIn, "colorStrip", this.colorStrip);
            this.colorGrid = XmlHelper.LoadElementColor(xmlIn, "colorGrid", this.colorGrid);
        }

        /// <summary>
        /// Always writes the list layout, so a file read in the old form is saved in the new one.
        /// Its one entry is saved with min and max at 0.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("colors");
            foreach (var entry in this.entries)
                entry.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "colorFore", this.colorFore);
            XmlHelper.AddElement(xmlOut, "colorBack", this.colorBack);
            XmlHelper.AddElement(xmlOut, "colorNoChannel", this.colorNoChannel);
            XmlHelper.AddElement(xmlOut, "colorProfile", this.colorProfile);
            XmlHelper.AddElement(xmlOut, "colorStrip", this.colorStrip);
            XmlHelper.AddElement(xmlOut, "colorGrid", this.colorGrid);
        }
        #endregion

        #region clone
        /// <summary>
        /// The constructor fills entries from the registry. Clearing the list before copying stops
        /// that entry from appearing ahead of this instance's entries.
        /// </summary>
        public SettingsColor Clone()
        {
            SettingsColor colorSettings = new SettingsColor();

            colorSettings.entries.Clear();
            foreach (var entry in this.entries)
                colorSettings.entries.Add(entry.Clone());

            colorSettings.colorBack = this.colorBack;
            colorSettings.colorFore = this.colorFore;
            colorSettings.colorNoChannel = this.colorNoChannel;
            colorSettings.colorProfile = this.colorProfile;
            colorSettings.colorStrip = this.colorStrip;
            colorSettings.colorGrid = this.colorGrid;
            return colorSettings;
        }
        #endregion

        /// <summary>
        /// Pairs a min and a max value with an ok colour and a nok colour, all written together as
        /// one color element.
        /// </summary>
        internal class Entry
        {
            double min;
            double max;
            Color ok;
            Color nok;

            public double Max 
            { 
                get { return max; }
                set { max = value; }
            }
            public double Min
            {
                get { return min; }
                set { min = value; }
            }
            public Color Nok 
            {
                get { return nok; }
                set { nok = value; }
            }
            public Color Ok
            {
                get { return ok; }
                set { ok = value; }
            }

            /// <summary>
            /// Writes the shape that LoadFromXml reads back: a color element with min, max, ok and
            /// nok children.
            /// </summary>
            public void SaveToXml(XmlTextWriter xmlOut)
            {
                xmlOut.WriteStartElement("color");
                XmlHelper.AddElement(xmlOut, "min", min);
                XmlHelper.AddElement(xmlOut, "max", max);
                XmlHelper.AddElement(xmlOut, "ok", ok);
                XmlHelper.AddElement(xmlOut, "nok", nok);
                xmlOut.WriteEndElement();
            }

            /// <summary>
            /// Starts from a fresh Entry, so missing elements fall back to 0 for min and max and to
            /// Color.Empty for ok and nok, not to the registry colours.
            /// </summary>
            public static Entry LoadFromXml(XmlNode node)
            {
                Entry e = new Entry();
                e.min = XmlHelper.LoadElementDouble(node, "min", e.min);
                e.max = XmlHelper.LoadElementDouble(node, "max", e.max);
                e.ok = XmlHelper.LoadElementColor(node, "ok", e.ok);
                e.nok = XmlHelper.LoadElementColor(node, "nok", e.nok);
                return e;
            }

            /// <summary>
            /// Color is a struct and min and max are doubles, so these field copies leave the two
            /// entries fully independent.
            /// </summary>
            public Entry Clone()
            {
                Entry newEntry = new Entry();
                newEntry.min = this.min;
                newEntry.max = this.max;
                newEntry.nok = this.nok;
                newEntry.ok = this.ok;
                return newEntry;
            }
        }
    }
}
