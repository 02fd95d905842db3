/*
 * Holds the display settings of one diagram curve: the signal entries it plots, its axis
 * assignment, drawing and bar styles, harmonic threshold colors, the upper and lower limit zones,
 * and PQU-specific settings. Construction always goes through Init, which sets every field to a
 * default and creates either one empty plain entry or one PQU entry per harmonic. The static load
 * methods then overwrite selected fields. LoadFromXml reads the element names that SaveToXml
 * writes, converting the style number through CurveStyleConverter in both directions and
 * rebuilding zones through ZoneSettings. Clone builds a fresh instance, copies the values, and
 * creates new entry, zone and PQU settings objects instead of sharing the old ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using cytaRio.Shared;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.Utility;

namespace FlexibleDiagram
{
    /// <summary>
    /// IsPQU decides the shape of curveEntries: a single plain CurveEntry for a normal curve, or
    /// CurveEntryPQU objects indexed by harmonic for a PQU curve.
    /// </summary>
    class CurveSettings : IItemSettingsWithColorIndex
    {
        #region constants
        private const string section = "Curve";
        
        /// <summary>
        /// Starting bar width set by Init and the registry loaders, and the fallback when the XML
        /// has no barWidth element.
        /// </summary>
        static int DefaultBarWidth = 20;
        /// <summary>
        /// Init and the registry loaders use this value, but LoadFromXml falls back to 100 instead
        /// when barWidthPerc is missing.
        /// </summary>
        public static int DefaultBarWidthPercentage = 30;
        /// <summary>
        /// Bar width expressed as a fraction of the position range; Init uses it and LoadFromXml
        /// falls back to it when barWidthPosRange is missing.
        /// </summary>
        public static double DefaultBarWidthPositionRange = 0.25;
        /// <summary>
        /// Also the fallback for barAutomaticType in LoadBarsFromXml when the legacy autoSizeBars
        /// flag is false or absent.
        /// </summary>
        public static BarAutomaticType DefaultBarAutomaticType = BarAutomaticType.PositionRange;
        /// <summary>
        /// Init starts new curves with false, whereas LoadBarsFromXml falls back to true when
        /// barsStartFromZero is missing.
        /// </summary>
        static bool DefaultBarsStartFromZero = false;
        /// <summary>
        /// These four harmonic defaults are applied by Init and reused as fallbacks in
        /// LoadLimitsFromXml.
        /// </summary>
        public static Color DefaultColorHarmonicThresholds = Color.Black;
        public static Color DefaultColorExceededHarmonicBars = Color.Red;
        public static bool DefaultShowHarmonicThresholds = true;
        public static bool DefaultShowColoredExceededHarmonicBars = false;
        #endregion
        #region variables
        /// <summary>
        /// The plotted signals. Elements may be null; SaveToXml and CloneCurveEntries skip null
        /// slots rather than failing on them.
        /// </summary>
        private CurveEntry[] curveEntries;
        /// <summary>
        /// Created in Init and replaced as a whole by LoadFromXml and Clone; IsPQU reads and writes
        /// through it.
        /// </summary>
        private PQUSettings pquSettings;
        private String name;
        private int colorIndex;
        private int xAxisIndex;
        private int yAxisIndex;
        private CurveStyle curveStyle;
        private FillStyle fillStyle;
        private int opacity;
        private int barWidth;
        private int barWidthPercentage;
        private double barWidthPositionRange;
        private BarAutomaticType barAutomaticType;
        private bool bBarsStartFromZero;
        private int penWidth;
        /// <summary>
        /// When non-empty, SaveToXml leaves out each entry's ChannelId element.
        /// </summary>
        private String vectorID;
        private int drawPosition;
        /// <summary>
        /// Holds a DynamicColorType enum value. LoadLimitsFromXml can force it to PQULimits for PQU
        /// curves.
        /// </summary>
        private DynamicColorType bDynamicColors;
        private Color colorHarmonicThresholds;
        private Color colorExceededHarmonicBars;
        private bool bShowHarmonicThresholds;
        private bool bShowColoredExceededHarmonicBars;
        /// <summary>
        /// Both zone lists are created once in Init and only exposed through getters, so loading
        /// and cloning fill these same list instances in place.
        /// </summary>
        private List<ZoneSettings> upperZones;
        private List<ZoneSettings> lowerZones;
        #endregion
        #region public properties
        public CurveEntry[] CurveEntries
        {
            get { return curveEntries; }
            set { curveEntries = value; }
        }

        public PQUSettings PQUSettings
        {
            get { return pquSettings; }
            set { pquSettings = value; }
        }

        /// <summary>
        /// Forwards to pquSettings, so replacing PQUSettings also changes this value. Setting it
        /// does not rebuild curveEntries to match the new mode.
        /// </summary>
        public bool IsPQU
        {
            get { return pquSettings.IsPQU; }
            set { pquSettings.IsPQU = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value;}
        }

        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        public int XAxis
        {
            get { return xAxisIndex; }
            set { xAxisIndex = value;}
        }

        public int YAxis
        {
            get { return yAxisIndex; }
            set { yAxisIndex = value; }
        }

        public CurveStyle CurveStyle
        {
            get { return curveStyle; }
            set { curveStyle = value; }
        }

        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }

        public int Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }
        public int BarWidth
        {
            get { return barWidth; }
            set { barWidth = value; }
        }

        public int BarWidthPercentage
        {
            get { return barWidthPercentage; }
            set { barWidthPercentage = value; }
        }

        public double BarWidthPositionRange
        {
            get { return barWidthPositionRange; }
            set { barWidthPositionRange = value; }
        }

        public BarAutomaticType BarAutomaticType
        {
            get { return barAutomaticType; }
            set { barAutomaticType = value; }
        }

        public bool BarsStartFromZero
        {
            get { return bBarsStartFromZero; }
            set { bBarsStartFromZero = value;}
        }

        public int PenWidth
        {
            get { return penWidth; }
            set { penWidth = value; }
        }

        public String VectorID
        {
            get { return vectorID; }
            set { vectorID = value;}
        }

        public int DrawPosition
        {
            get { return drawPosition; }
            set { drawPosition = value;}
        }

        public DynamicColorType DynamicColors
        {
            get { return bDynamicColors; }
            set { bDynamicColors = value;}
        }

        public Color ColorHarmonicThresholds
        {
            get { return colorHarmonicThresholds; }
            set { colorHarmonicThresholds = value; }
        }

        public Color ColorExceededHarmonicBars
        {
            get { return colorExceededHarmonicBars; }
            set { colorExceededHarmonicBars = value; }
        }

        public bool ShowHarmonicThresholds
        {
            get { return bShowHarmonicThresholds; }
            set { bShowHarmonicThresholds = value; }
        }

        public bool ShowColoredExceededHarmonicBars
        {
            get { return bShowColoredExceededHarmonicBars; }
            set { bShowColoredExceededHarmonicBars = value; }
        }

        /// <summary>
        /// There is no setter; callers add or remove zones directly on the returned list.
        /// </summary>
        public List<ZoneSettings> UpperZones
        {
            get { return upperZones; }
        }

        public List<ZoneSettings> LowerZones
        {
            get { return lowerZones; }
        }

        /// <summary>
        /// For a PQU curve whose input format is defined, appends that format in parentheses: the
        /// name "U1" becomes "U1 (X)", where X is the text EnumUtilityShared returns for
        /// pquSettings.Input. In every other case the plain name is returned.
        /// </summary>
        public String LegendName
        {
            get
            {
                if ((IsPQU) && (pquSettings.Input != PQUInputFormat.Undefined))
                    return name + " (" + EnumUtilityShared.GetStringByEnum(pquSettings.Input) + ")";

                return name;
            }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Returns true only when every entry has a null or empty SignalId; an empty array also
        /// returns true. A null array or a null element throws NullReferenceException.
        /// </summary>
        public static bool AllCurveEntriesUnassigned(CurveEntry[] curveEntries)
        {
            for (int i = 0; i < curveEntries.Length; i++)
            {
                if (!String.IsNullOrEmpty(curveEntries[i].SignalId))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Harmonic 0 maps to the DC resource string; any other number is its decimal text, so 5
        /// gives "5". Init uses the result as the label of each PQU entry.
        /// </summary>
        public static string GetHarmonicAbbreviation(int harmonic)
        {
            if (harmonic == 0)
                return Properties.Resources.DC;
            return harmonic.ToString();
        }
        #endregion
        #region constructors
        /// <summary>
        /// Init(0, ...) assigns an initial name first; that name is then overwritten with one
        /// GetAvailableName picks for the given AcSettings.
        /// </summary>
        public CurveSettings(AcSettings acSettings, bool bPQU)
        {
            Init(0, bPQU);
            name = AcManager.GetAvailableName(acSettings, typeof(ItemCurve), bPQU);
        }
        public CurveSettings(int number, bool bPQU)
        {
            Init(number, bPQU);
        }

        /// <summary>
        /// Sets every field that the other methods rely on. After it runs, pquSettings, both zone
        /// lists and curveEntries are all non-null.
        /// </summary>
        private void Init(int number, bool bPQU)
        {
            pquSettings = new PQUSettings
            {
                IsPQU = bPQU
            };

            lowerZones = new List<ZoneSettings>();
            upperZones = new List<ZoneSettings>();

            // Dynamic colors start off, and the harmonic colors and flags go through their
            // properties using the static defaults. VectorID starts empty, so channel IDs are
            // saved.
            bDynamicColors = DynamicColorType.None;
            ColorExceededHarmonicBars = DefaultColorExceededHarmonicBars;
            ColorHarmonicThresholds = DefaultColorHarmonicThresholds;
            ShowColoredExceededHarmonicBars = DefaultShowColoredExceededHarmonicBars;
            ShowHarmonicThresholds = DefaultShowHarmonicThresholds;
            VectorID = String.Empty;

            if (bPQU)
            {
                //curvesettings for PQU item
                name = AcManager.GetInitialName(typeof(ItemCurve), number, true);

                // Builds one slot per harmonic, so index i always holds the entry for harmonic i,
                // from 0 (DC) up to NrHarmonicsPQU - 1.
                curveEntries = new CurveEntry[ItemCurve.NrHarmonicsPQU];

                for (int i = 0; i < ItemCurve.NrHarmonicsPQU; i++)
                {
                    String abbreviation = GetHarmonicAbbreviation(i);

                    // Each entry gets an empty signal ID, relative position i and the harmonic
                    // abbreviation as its label. It starts disabled until the user enables it.
                    CurveEntryPQU ce = new CurveEntryPQU(String.Empty, i, abbreviation)
                    {
                        Harmonic = i,
                        Enabled = false
                    };
                    curveEntries[i] = ce;
                }

            }
            else //non PQU
            {
                //curvesettings
                curveEntries = new CurveEntry[1];
                name = AcManager.GetInitialName(typeof(ItemCurve), number, false);
                curveEntries[0] = new CurveEntry();

            }
            // Bar, pen and style defaults apply to both branches; 80 is also the fallback Opacity
            // that LoadFromXml uses.
            barWidth = DefaultBarWidth;
            barWidthPercentage = DefaultBarWidthPercentage;
            barWidthPositionRange = DefaultBarWidthPositionRange;
            barAutomaticType = DefaultBarAutomaticType;
            bBarsStartFromZero = DefaultBarsStartFromZero;
            penWidth = 1;
            drawPosition = 0;
            colorIndex = 0;
            curveStyle = CurveStyle.Curve;
            fillStyle = FillStyle.Opaque;
            Opacity = 80;
        }
        #endregion

        #region registry saving & loading
        /// <summary>
        /// Builds a curve from Init defaults. The initializer reassigns bar, pen and draw values to
        /// the same defaults, so only colorIndex ends up different from what Init produces.
        /// </summary>
        public static CurveSettings LoadFromRegistry(int colorIndex, int number, bool bPQU)
        {
            CurveSettings curveSet = new CurveSettings(number, bPQU)
            {
                barWidth = DefaultBarWidth,
                barWidthPercentage = DefaultBarWidthPercentage,
                barWidthPositionRange = DefaultBarWidthPositionRange,
                penWidth = 1,
                drawPosition = 0,
                colorIndex = colorIndex
            };
            return curveSet;
        }

        /// <summary>
        /// Same as LoadFromRegistry, except that the name comes from GetAvailableName through the
        /// AcSettings constructor.
        /// </summary>
        public static CurveSettings LoadFromRegistryWithAvailableName(int colorIndex, bool bPQU, AcSettings acSettings)
        {
            CurveSettings curveSet = new CurveSettings(acSettings, bPQU)
            {
                barWidth = DefaultBarWidth,
                barWidthPercentage = DefaultBarWidthPercentage,
                barWidthPositionRange = DefaultBarWidthPositionRange,
                penWidth = 1,
                drawPosition = 0,
                colorIndex = colorIndex
            };
            return curveSet;

        }
        public void SaveToRegistry()
        {

        }
        #endregion

        #region loading and saving to xml
        /// <summary>
        /// The PQU settings are read first, because IsPQU selects the constructor's entry layout
        /// and the PQU branch used for entries further down. Values the constructor already set act
        /// as fallbacks for colorIndex, name, style and fill. If any step throws, the exception is
        /// logged at debug level and the partly loaded curve is returned. Fields read before the
        /// failure keep their loaded values; the rest keep Init defaults.
        /// </summary>
        public static CurveSettings LoadFromXml(XmlNode node, int number)
        {
            String nodeName;
            PQUSettings pquSettings = PQUSettings.LoadFromXml(node);

            CurveSettings curveSet = new CurveSettings(number, pquSettings.IsPQU)
            {
                pquSettings = pquSettings
            };

            try
            {
                curveSet.colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", curveSet.colorIndex);
                curveSet.name = XmlHelper.LoadElementString(node, "name", curveSet.name);

                // Missing axis elements assign the curve to axis 0.
                curveSet.xAxisIndex = XmlHelper.LoadElementInt(node, "xAxis", 0);
                curveSet.yAxisIndex = XmlHelper.LoadElementInt(node, "yAxis", 0);

                // The stored number is an OldCurveStyle value. It is kept in loadedStyle so the
                // Columns conversion below can check it.
                int loadedStyle = XmlHelper.LoadElementInt(node, "style", (int)curveSet.curveStyle);
                curveSet.curveStyle = CurveStyleConverter.ToCurveStyle((OldCurveStyle)loadedStyle);
                curveSet.fillStyle = (FillStyle)XmlHelper.LoadElementInt(node, "fill", (int)curveSet.fillStyle);
                curveSet.Opacity = XmlHelper.LoadElementInt(node, "Opacity", 80);

                curveSet.barWidth = XmlHelper.LoadElementInt(node, "barWidth", DefaultBarWidth);
                // The fallback here is 100, not DefaultBarWidthPercentage. LoadBarsFromXml reads
                // this value when it converts the legacy auto-size flag.
                curveSet.barWidthPercentage = XmlHelper.LoadElementInt(node, "barWidthPerc", 100);
                curveSet.barWidthPositionRange = XmlHelper.LoadElementDouble(node, "barWidthPosRange", DefaultBarWidthPositionRange);
                curveSet.penWidth = XmlHelper.LoadElementInt(node, "penWidth", 1);
                curveSet.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", 0);
                // Must run before the Columns block, because that block overrides the bar type and
                // the start-from-zero flag that this call sets.
                LoadBarsFromXml(node, number, curveSet);

                // An old Columns curve becomes fixed-width bars whose width was stored as the pen
                // width, not starting from zero; for example, penWidth 4 gives barWidth 4.
                if (loadedStyle == (int)OldCurveStyle.Columns)
                {
                    curveSet.CurveStyle = CurveStyle.Bars;
                    curveSet.barWidth = curveSet.penWidth;
                    curveSet.barAutomaticType = BarAutomaticType.PixelsFixed;
                    curveSet.bBarsStartFromZero = false;
                }
                LoadLimitsFromXml(node, number, curveSet);
                curveSet.vectorID = XmlHelper.LoadElementString(node, "vectorId", String.Empty);
                // If there is no CurveEntries child, node becomes null and SelectNodes throws
                // NullReferenceException, which the catch handles. The curve then keeps the
                // entries built by the constructor, while vectorID and the earlier fields are
                // already loaded.
                node = node["CurveEntries"];
                XmlNodeList entryNodes = node.SelectNodes("child::Entry");

                List<CurveEntry> entries = new List<CurveEntry>();
                foreach (XmlNode entryNode in entryNodes)
                {
                    // Tries "ChannelId" first, then the lowercase spelling. If neither exists, the
                    // entry gets a null signal ID.
                    nodeName = XmlHelper.LoadElementString(entryNode, "ChannelId", null);
                    if (nodeName == null) //id was formerly named "channelId"
                        nodeName = XmlHelper.LoadElementString(entryNode, "channelId", null);
                    // Missing label and position fall back to "signal" and 0.
                    String entryLabel = XmlHelper.LoadElementString(entryNode, "label", "signal");
                    int relativePosition = XmlHelper.LoadElementInt(entryNode, "position", 0);

                    if (curveSet.IsPQU)
                    {
                        int harmonic = XmlHelper.LoadElementInt(entryNode, "Harmonic", 0);
                        bool enabled = XmlHelper.LoadElementBool(entryNode, "Enabled", false);
                        // A missing customLimit becomes -1, the same value CloneCurveEntries
                        // passes for plain entries.
                        double customLimit = XmlHelper.LoadElementDouble(entryNode, "customLimit", -1);

                        CurveEntryPQU ce = new CurveEntryPQU(nodeName, relativePosition, entryLabel, customLimit)
                            {
                                Harmonic = harmonic,
                                Enabled = enabled
                            };
                        entries.Add(ce);
                    }
                    else
                    {
                        entries.Add(new CurveEntry(nodeName, relativePosition, entryLabel));
                    }
                }

                // Replaces the constructor-built array entirely, so a loaded PQU curve has exactly
                // as many entries as there are Entry nodes, which may be fewer than
                // NrHarmonicsPQU.
                curveSet.curveEntries = entries.ToArray();
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("melmeMex load from xml: {0}", ex);
            }
            return curveSet;
        }
        /// <summary>
        /// A true autoSizeBars flag switches to percentage sizing with bars starting from zero, and
        /// skips the explicit bar elements. For PQU curves it also turns the already loaded
        /// percentage into a range fraction: barWidthPercentage 30 gives barWidthPositionRange 0.3.
        /// </summary>
        private static void LoadBarsFromXml(XmlNode node, int number, CurveSettings cs)
        {
            if( XmlHelper.LoadElementBool(node, "autoSizeBars", false) )
            {
                if( cs.IsPQU )
                {
                    cs.BarAutomaticType = BarAutomaticType.PixelsPercentage;
                    cs.barWidthPositionRange = cs.barWidthPercentage / 100.0;
                }
                else
                {
                    cs.BarAutomaticType = BarAutomaticType.PixelsPercentage;
                }

                cs.BarsStartFromZero = true;
                return;
            }
            
            // Files without the legacy flag supply the bar type and zero-start flag directly. A
            // missing barsStartFromZero reads as true.
            cs.BarAutomaticType = (BarAutomaticType)XmlHelper.LoadElementInt(node, "barAutomaticType", (int)DefaultBarAutomaticType);
            cs.BarsStartFromZero = XmlHelper.LoadElementBool(node, "barsStartFromZero", true);
        }
        /// <summary>
        /// Reads the dynamic color mode and replaces both zone lists with the Zone children of
        /// Upper and Lower. It then handles the ThresholdColor form and the harmonic color
        /// settings.
        /// </summary>
        private static void LoadLimitsFromXml(XmlNode node, int number, CurveSettings cs)
        {
            cs.DynamicColors = (DynamicColorType)XmlHelper.LoadElementInt(node, "DynamicColors", 0);
            XmlNode upper = node["Upper"];
            if (upper != null)
            {
                ZoneSettings.LoadFromXml(upper, cs.UpperZones);
            }

            XmlNode lower = node["Lower"];
            if (lower != null)
            {
                ZoneSettings.LoadFromXml(lower, cs.LowerZones);
            }
            // Color.Empty marks "ThresholdColor absent". Only when a color is present is the
            // threshold thickness and dash flag turned into zones.
            Color c = XmlHelper.LoadElementColor(node, "ThresholdColor", Color.Empty);
            bool dt = XmlHelper.LoadElementBool(node, "DisplayThresholds", false);
            int th = XmlHelper.LoadElementInt(node, "ThresholdThickness", 1);
            if (c != Color.Empty)
            {
                if (lower != null)
                {
                    ZoneSettings zs = new ZoneSettings();
                    zs.DynSettings.LoadFromXml(lower);
                    zs.Color = XmlHelper.LoadElementColor(lower, "Color", Color.Black);
                    zs.LineSettings.LineColor = c;
                    zs.LineSettings.LineThickness = th;
                    zs.LineSettings.LineStyle = dt ? DashStyleExtended.Dash : DashStyleExtended.None;
                    cs.lowerZones.Add(zs);
                }
                if (upper != null)
                {
                    ZoneSettings zs = new ZoneSettings();
                    zs.DynSettings.LoadFromXml(upper);
                    zs.Color = XmlHelper.LoadElementColor(upper, "Color", Color.Black);
                    zs.LineSettings.LineColor = c;
                    zs.LineSettings.LineThickness = th;
                    zs.LineSettings.LineStyle = dt ? DashStyleExtended.Dash : DashStyleExtended.None;
                    cs.UpperZones.Add(zs);
                }
            }

            cs.colorExceededHarmonicBars = XmlHelper.LoadElementColor(node, "colorHarmonicBars", DefaultColorExceededHarmonicBars);
            cs.colorHarmonicThresholds = XmlHelper.LoadElementColor(node, "colorHarmonicThreshold", DefaultColorHarmonicThresholds);
            cs.bShowColoredExceededHarmonicBars = XmlHelper.LoadElementBool(node, "showHarmonicBars", DefaultShowColoredExceededHarmonicBars);
            cs.bShowHarmonicThresholds = XmlHelper.LoadElementBool(node, "showHarmonicThresholds", DefaultShowHarmonicThresholds);
            // When colorHarmonicBars is absent from a PQU curve, DynamicColors becomes PQULimits,
            // overriding the value read at the top. SaveLimitsToXml always writes
            // colorHarmonicBars, so this only affects files without it.
            if ((XmlHelper.LoadElementColor(node, "colorHarmonicBars", Color.Empty) == Color.Empty) && cs.IsPQU)
            {
                cs.DynamicColors = DynamicColorType.PQULimits;
            }
        }

        /// <summary>
        /// Writes child elements into whatever element the caller has open; the caller owns the
        /// enclosing element. The style is converted back to OldCurveStyle so LoadFromXml can read
        /// it.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "colorIndex", colorIndex);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "xAxis", xAxisIndex);
            XmlHelper.AddElement(xmlOut, "yAxis", yAxisIndex);

            OldCurveStyle oldStyle = CurveStyleConverter.ToOldCurveStyle(curveStyle);
            XmlHelper.AddElement(xmlOut, "style", (int)oldStyle);
            XmlHelper.AddElement(xmlOut, "fill", (int)fillStyle);
            XmlHelper.AddElement(xmlOut, "Opacity", Opacity);
            XmlHelper.AddElement(xmlOut, "barWidth", barWidth);
            XmlHelper.AddElement(xmlOut, "barWidthPerc", barWidthPercentage);
            XmlHelper.AddElement(xmlOut, "barWidthPosRange", BarWidthPositionRange);
            XmlHelper.AddElement(xmlOut, "penWidth", penWidth);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);
            SaveBarsToXml(xmlOut);
            SaveLimitsToXml(xmlOut);
            // Null entries are skipped, so the saved entry count can be smaller than the array
            // length.
            xmlOut.WriteStartElement("CurveEntries");

            foreach (CurveEntry entry in CurveEntries)
            {
                if (entry != null)
                {
                    xmlOut.WriteStartElement("Entry");
                    
                    //VectorID property takes precedence over signalId property. If VectorID has a proper value,
                    //the channelId property will be ignored. Property channelId is kept because it is a shortcut 
                    //to assigning a curve that doesn't depend on the existence of a vector entity. 
                    //If VectorID is not found, channelId is looked for.
                    if (String.IsNullOrEmpty(vectorID))
                        XmlHelper.AddElement(xmlOut, "ChannelId", entry.SignalId);

                    XmlHelper.AddElement(xmlOut, "label", entry.Label);
                    XmlHelper.AddElement(xmlOut, "position", entry.SignalRelativePosition);
                    // Only PQU entries get the harmonic number, the enabled flag and the custom
                    // limit.
                    CurveEntryPQU ce = entry as CurveEntryPQU;
                    if (ce != null)
                    {
                        XmlHelper.AddElement(xmlOut, "Harmonic", ce.Harmonic);
                        XmlHelper.AddElement(xmlOut, "Enabled", ce.Enabled);
                        XmlHelper.AddElement(xmlOut, "customLimit", ce.CustomLimit);
                    }

                    xmlOut.WriteEndElement();
                }
            }

            xmlOut.WriteEndElement();

            // PQUSettings.LoadFromXml reads from the same node as the other fields, so the PQU
            // data is written at this level rather than inside an entry.
            XmlHelper.AddElement(xmlOut, "vectorId", vectorID);
            pquSettings.SaveToXml(xmlOut);
        }

        private void SaveBarsToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "barAutomaticType", (int)barAutomaticType);
            XmlHelper.AddElement(xmlOut, "barsStartFromZero", bBarsStartFromZero);
        }

        /// <summary>
        /// Upper and Lower are always written, even when empty. An empty element loads back as an
        /// empty zone list, and no legacy ThresholdColor zones are added because no ThresholdColor
        /// element is written.
        /// </summary>
        private void SaveLimitsToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "DynamicColors", (int)DynamicColors);
            XmlHelper.AddElement(xmlOut, "colorHarmonicBars", colorExceededHarmonicBars);
            XmlHelper.AddElement(xmlOut, "colorHarmonicThreshold", colorHarmonicThresholds);
            XmlHelper.AddElement(xmlOut, "showHarmonicBars", bShowColoredExceededHarmonicBars);
            XmlHelper.AddElement(xmlOut, "showHarmonicThresholds", bShowHarmonicThresholds);
            xmlOut.WriteStartElement("Upper");
            foreach (ZoneSettings zoneSet in upperZones)
            {
                zoneSet.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Lower");
            foreach (ZoneSettings zoneSet in lowerZones)
            {
                zoneSet.SaveToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
        }
        #endregion

        #region cloning
        /// <summary>
        /// Constructing with IsPQU gives the copy its own lists and settings objects. The
        /// initializer then copies the values, and name replaces the initial name Init assigned.
        /// Zones and PQU settings are added as clones afterwards, so edits to the copy leave this
        /// instance unchanged.
        /// </summary>
        public IItemSettings Clone()
        {
            CurveSettings retVal = new CurveSettings(0, IsPQU)
            {
                colorIndex = colorIndex,
                curveEntries = CloneCurveEntries(),
                VectorID = VectorID,
                name = name,
                barWidth = barWidth,
                barWidthPercentage = barWidthPercentage,
                BarWidthPositionRange = barWidthPositionRange,
                BarAutomaticType = barAutomaticType,
                BarsStartFromZero = bBarsStartFromZero,
                drawPosition = drawPosition,
                xAxisIndex = xAxisIndex,
                yAxisIndex = yAxisIndex,
                curveStyle = curveStyle,
                fillStyle = fillStyle,
                Opacity = Opacity,
                penWidth = penWidth,
                DynamicColors = DynamicColors,
                ShowHarmonicThresholds = ShowHarmonicThresholds,
                ShowColoredExceededHarmonicBars = ShowColoredExceededHarmonicBars,
                ColorHarmonicThresholds = ColorHarmonicThresholds,
                ColorExceededHarmonicBars = ColorExceededHarmonicBars
            };
            retVal.LowerZones.Clear();
            foreach (ZoneSettings zoneSet in lowerZones)
            {
                retVal.lowerZones.Add(zoneSet.Clone());
            }
            retVal.UpperZones.Clear();
            foreach (ZoneSettings zoneSet in upperZones)
            {
                retVal.UpperZones.Add(zoneSet.Clone());
            }
            retVal.pquSettings = PQUSettings.Clone();
            return retVal;
        }

        /// <summary>
        /// Keeps the same length and positions; null slots stay null. Plain entries pass -1 as
        /// their custom limit.
        /// </summary>
        CurveEntry[] CloneCurveEntries()
        {
            CurveEntry[] entries = new CurveEntry[curveEntries.Length];

            for (int i = 0; i < entries.Length; i++)
            {
                if (curveEntries[i] != null)
                {
                    double customLimit = -1.0;
                    CurveEntryPQU ce = curveEntries[i] as CurveEntryPQU;
                    if (ce != null)
                        customLimit = ce.CustomLimit;
                    entries[i] = CreateCurveEntry(curveEntries[i], curveEntries[i].SignalRelativePosition, curveEntries[i].Label, customLimit);
                }
            }
            return entries;
        }

        /// <summary>
        /// A PQU entry becomes a new CurveEntryPQU built from the old one, with the given position
        /// and label, and its Harmonic, Enabled and CustomLimit set. Any other entry becomes a
        /// plain CurveEntry with the old SignalId. A null oldEntry throws NullReferenceException on
        /// SignalId.
        /// </summary>
        public static CurveEntry CreateCurveEntry(CurveEntry oldEntry, double newPosition, string label, double customLimit)
        {
            CurveEntryPQU oldPqun = oldEntry as CurveEntryPQU;
            if (oldPqun != null)
            { 
                CurveEntryPQU newCe = new CurveEntryPQU(oldPqun, newPosition, label, customLimit)
                    {
                        Harmonic = oldPqun.Harmonic,
                        Enabled = oldPqun.Enabled,
                        CustomLimit = customLimit
                    };
                return newCe;
            }

            return new CurveEntry(oldEntry.SignalId, newPosition, label);
        }

        /// <summary>
        /// This curve's IsPQU decides whether a plain or a PQU entry is created.
        /// </summary>
        public CurveEntry CreateCurveEntry(string signalId, double newPosition, string label)
        {
            return CreateCurveEntry(IsPQU, signalId, newPosition, label);
        }

        public static CurveEntry CreateCurveEntry(bool bPQU, string signalId, double newPosition, string label)
        {
            if (bPQU)
            {
                CurveEntryPQU newCe = new CurveEntryPQU(signalId, newPosition, label);
                return newCe;
            }

            return new CurveEntry(signalId, newPosition, label);          
        }
        #endregion

        #region properties node creation
        /// <summary>
        /// The node shows the item name from FDPropertiesForm and the PQU or plain small icon,
        /// depending on bPQUItem. Its factory lambda builds a ControlCurves editor bound to this
        /// instance.
        /// </summary>
        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem)
        {
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), bPQUItem ? Properties.Resources.smallPQU : Properties.Resources.small, () =>
                {
                    return new Settings.ControlCurves(managerSettings, this, host, false, bPQUView);
                }, false);
        }
        #endregion
    }
}
