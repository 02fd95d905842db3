/*
 * Holds the global display preferences of the graph view and moves them between its fields and the
 * profile section named at construction. These cover drawing quality, layout, legend and tooltip
 * formats, colors, fonts, axes, markers and timing. The three mode flags passed to the constructor
 * stay fixed and steer LoadFromRegistry: Plr mode without Analyzer mode selects the dark
 * fallbacks, Analyzer mode forces signal bars off and a fixed marker grid mode, and Hd mode
 * changes the marker grid fallback. LoadFromRegistry fills every preference property, including
 * the SignalColors array that SaveToRegistry indexes directly. LegendOpacity and UpdateTime
 * reshape values in their setters, so loaded and assigned values pass the same limits.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.GraphMan.Utility;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;

namespace qualelia.View.GraphMan
{
    //
    // Class to store global program preferences
    //
    [Serializable]
    public class PrefGraphMan
    {
        //
        // Constructors
        //

        static readonly int nrSignalColors = 16;

        /// <summary>
        /// Mode flags that only the constructor sets; no setter exists, so they stay fixed for the
        /// object's life. LoadFromRegistry reads them to pick fallbacks and to force some settings,
        /// so they must be right before the first load.
        /// </summary>
        private bool bPlr = false;
        private bool bHd = false;
        private bool bAnalyzer = false;
        /// <summary>
        /// Backing fields for the properties below; most properties store and return them
        /// unchanged, and only LegendOpacity and UpdateTime reshape values on the way in.
        /// </summary>
        private Drawing2D.SmoothingMode drawMode;
        private LayoutType layoutType;
        private bool showToolbar;
        private LegendFormat legendFormat;
        /// <summary>
        /// Legend and tooltip patterns are plain strings whose placeholders this class passes
        /// through untouched; LoadFromRegistry supplies "%n" and a two-line pattern as fallbacks.
        /// </summary>
        private string customLegendString;
        private bool useCustomTooltip;
        private string customTooltipString;
        private bool showSignalBars;
        private LegendStyle legendStyle;
        /// <summary>
        /// Only the LegendOpacity setter writes this field in this class, so it stays within 0 to
        /// 100 once set through it.
        /// </summary>
        private int legendOpacity;

        /// <summary>
        /// color of the background of the screen.
        /// </summary>
        private Drawing.Color backgroundColor;

        /// <summary>
        /// color of the graph background.
        /// </summary>
        private qualelia.View.GraphMan.Utility.SerializableColorBlend backColor
            = new qualelia.View.GraphMan.Utility.SerializableColorBlend();

        /// <summary>
        /// Grid and axis colors; their fallbacks in LoadFromRegistry depend on the dark flag
        /// computed there.
        /// </summary>
        private Drawing.Color gridColor;
        private Drawing.Color minorGridColor;
        private Drawing.Color axisColor;
        /// <summary>
        /// Null until LoadFromRegistry allocates it or a caller assigns one through SignalColors;
        /// SaveToRegistry reads indexes 0 through 15 directly, so it needs at least 16 entries by
        /// then.
        /// </summary>
        private Drawing.Color[] signalColors;
        /// <summary>
        /// Font references are stored as given by the setters; this class neither copies nor
        /// disposes them.
        /// </summary>
        private Drawing.Font axisFont;
        private Drawing.Font legendFont;
        private Drawing.Font textFont;
        /// <summary>
        /// Persisted as whole seconds, so any fraction of a second is dropped on save.
        /// </summary>
        private TimeSpan maxIdleTime;
        /// <summary>
        /// Backs UpdateTime; after any assignment through that setter it is a multiple of 50 ms and
        /// at least 50 ms.
        /// </summary>
        private TimeSpan timerInterval;
        private bool showDigitalOnTop;
        private bool showGridLines;
        private bool showGripper;

        private bool showYAxis;
        private bool showColorAxis;
        /// <summary>
        /// Marker grid visibility; in Analyzer mode LoadFromRegistry ignores the stored value and
        /// forces OnHoverCompressed.
        /// </summary>
        private MarkerGridVisibility markerGridVis;
        private bool attachMarkers;
        private bool anchorMarkersOnLeftRightPosition;
        private bool showVisibleIcons;
        private bool allowTextOverlap;
        private bool bDisableYAxes;
        private bool bSetLastKnownTime;
        private bool bAlwaysShowXAxis;

        /// <summary>
        /// Profile section every key is read from and written to; set once by the constructor and
        /// shared by both registry methods.
        /// </summary>
        protected string section;

        /// <summary>
        /// Turns all three mode flags off, so loading uses the light fallbacks and reads signal
        /// bars and marker grid visibility from the profile instead of forcing them.
        /// </summary>
        public PrefGraphMan(string section)
            : this(section, false, false, false)
        {
        }

        /// <summary>
        /// Stores only the section and the mode flags; nothing is read from the profile here, so
        /// the preference fields keep their initial values until LoadFromRegistry runs.
        /// </summary>
        public PrefGraphMan(string section, bool bPlr, bool bHd, bool bAnalyzer)
        {
            this.section = section;
            this.bPlr = bPlr;
            this.bHd = bHd;
            this.bAnalyzer = bAnalyzer;
        }

        //
        // Properties
        //

        public bool PlrMode => bPlr;

        public bool HdMode => bHd;

        /// <summary>
        /// The three mode properties are read-only views of the constructor flags.
        /// </summary>
        public bool AnalyzerMode => bAnalyzer;

        /// <summary>
        /// Quality of drawing
        /// </summary>
        public Drawing2D.SmoothingMode DrawMode
        {
            get
            {
                return drawMode;
            }
            set
            {
                drawMode = value;
            }
        }

        /// <summary>
        /// How the channels should be displayed
        /// </summary>
        public LayoutType LayoutType
        {
            get
            {
                return layoutType;
            }
            set
            {
                layoutType = value;
            }
        }

        /// <summary>
        /// Whether or not the toolbar should be visable
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                return showToolbar;
            }
            set
            {
                showToolbar = value;
            }
        }

        /// <summary>
        /// How the legend of the channels should be formatted
        /// </summary>
        public LegendFormat LegendFormat
        {
            get
            {
                return legendFormat;
            }
            set
            {
                legendFormat = value;
            }
        }

        /// <summary>
        /// Custom legend string
        /// </summary>
        public string CustomLegendString
        {
            get
            {
                return customLegendString;
            }
            set
            {
                customLegendString = value;
            }
        }

        /// <summary>
        /// Custom tooltip
        /// </summary>
        public bool UseCustomTooltip
        {
            get
            {
                return useCustomTooltip;
            }
            set
            {
                useCustomTooltip = value;
            }
        }

        /// <summary>
        /// Custom tooltip string
        /// </summary>
        public string CustomTooltipString
        {
            get
            {
                return customTooltipString;
            }
            set
            {
                customTooltipString = value;
            }
        }

        /// <summary>
        /// Whether or not signals bars should be drawn for the digital signals
        /// </summary>
        public bool ShowSignalBars
        {
            get
            {
                return showSignalBars;
            }
            set
            {
                showSignalBars = value;
            }
        }

        /// <summary>
        /// layout of the legend
        /// </summary>
        public LegendStyle LegendStyle
        {
            get
            {
                return legendStyle;
            }
            set
            {
                legendStyle = value;
            }
        }

        /// <summary>
        /// the opacity of the legend
        /// </summary>
        public int LegendOpacity
        {
            get { return legendOpacity; }
            // Min caps the value at 100, then Max lifts negatives to 0: 120 is stored as 100, -20
            // as 0 and 40 as 40.
            set { legendOpacity = Math.Max(0, Math.Min(100, value)); }
        }

        /// <summary>
        /// Whether or not to use a fixed legend color
        /// for the digitals
        /// <para>This value is generally used when FullScale Mode is activated</para>
        /// </summary>
        public bool UseFixedLegendColorForDigitals { get; set; }

        /// <summary>
        /// The legend color to use for the digital channels
        /// </summary>
        public Color LegendColorForDigitals { get; set; }

        /// <summary>
        /// color of the background of the screen.
        /// </summary>
        public Drawing.Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        /// <summary>
        /// color of the graph background.
        /// </summary>
        public Drawing.Drawing2D.ColorBlend BackColor
        {
            // The getter hands out the ColorBlend kept inside the SerializableColorBlend wrapper
            // field, and the setter replaces that inner blend rather than the wrapper.
            get
            {
                return backColor.Blend;
            }
            set
            {
                backColor.Blend = value;
            }
        }

        public Drawing.Color GridColor
        {
            get
            {
                return gridColor;
            }
            set
            {
                gridColor = value;
            }
        }

        public Drawing.Color MinorGridColor
        {
            get
            {
                return minorGridColor;
            }
            set
            {
                minorGridColor = value;
            }
        }

        public Drawing.Color AxisColor
        {
            get
            {
                return axisColor;
            }
            set
            {
                axisColor = value;
            }
        }

        public Drawing.Color[] SignalColors
        {
            get
            {
                // Returns the array reference itself, so element changes made by a caller change
                // this object's colors too.
                return signalColors;
            }
            set
            {
                signalColors = value;
            }
        }

        /// <summary>
        /// nr of signal colors from the signalcolors array
        /// </summary>
        public int NrSignalColors
        {
            // Returns the static count of 16, which LoadFromRegistry uses to size the SignalColors
            // array.
            get { return nrSignalColors; }
        }

        public Drawing.Font AxisFont
        {
            get
            {
                return axisFont;
            }
            set
            {
                axisFont = value;
            }
        }

        public Drawing.Font LegendFont
        {
            get
            {
                return legendFont;
            }
            set
            {
                legendFont = value;
            }
        }

        public Drawing.Font TextFont
        {
            get
            {
                return textFont;
            }
            set
            {
                textFont = value;
            }
        }

        public TimeSpan MaxIdleTime
        {
            get
            {
                return maxIdleTime;
            }
            set
            {
                maxIdleTime = value;
            }
        }

        public TimeSpan UpdateTime
        {
            get
            {
                return timerInterval;
            }
            set
            {
                // Truncates to whole milliseconds, rounds down to a multiple of 50 by integer
                // division and raises the result to at least 50: 130 ms gives 100 ms, 49 ms gives
                // 0 and then 50 ms, and -70 ms gives -50 and then 50 ms.
                int timerIntervalMilis = (int)value.TotalMilliseconds;
                timerInterval = TimeSpan.FromMilliseconds(Math.Max(50, (timerIntervalMilis / 50) * 50));
            }
        }

        public bool ShowDigitalOnTop
        {
            get
            {
                return showDigitalOnTop;
            }
            set
            {
                showDigitalOnTop = value;
            }
        }

        public bool ShowGridLines
        {
            get
            {
                return showGridLines;
            }
            set
            {
                showGridLines = value;
            }
        }

        public bool ShowGripper
        {
            get
            {
                return showGripper;
            }
            set
            {
                showGripper = value;
            }
        }

        public bool ShowYAxis
        {
            get
            {
                return showYAxis;
            }
            set
            {
                showYAxis = value;
            }
        }

        public bool ShowColorAxis
        {
            get
            {
                return showColorAxis;
            }
            set
            {
                showColorAxis = value;
            }
        }

        public MarkerGridVisibility MarkerGridVisibility
        {
            get
            {
                return markerGridVis;
            }
            set
            {
                markerGridVis = value;
            }
        }

        public bool AttachMarkersToXAxis
        {
            get
            {
                return attachMarkers;
            }
            set
            {
                attachMarkers = value;
            }
        }

        public bool AnchorMarkersOnLeftRightPosition
        {
            get
            {
                return anchorMarkersOnLeftRightPosition;
            }
            set
            {
                anchorMarkersOnLeftRightPosition = value;
            }
        }


        public bool ShowVisibleIcons
        {
            get
            {
                return showVisibleIcons;
            }
            set
            {
                showVisibleIcons = value;
            }
        }

        public bool AllowTextOverlap
        {
            get
            {
                return allowTextOverlap;
            }
            set
            {
                allowTextOverlap = value;
            }
        }

        public bool DisableYAxes
        {
            get { return bDisableYAxes; }
            set { bDisableYAxes = value; }
        }

        public bool SetLastKnownTime
        {
            get { return bSetLastKnownTime; }
            set {bSetLastKnownTime = value;}
        }

        // Performance Settings
        public bool AlwaysShowXAxis
        {
            get { return bAlwaysShowXAxis; }
            set { bAlwaysShowXAxis = value; }
        }

        //
        // Methods
        //

        /// <summary>
        /// Clone the preference object
        /// </summary>
        /// <returns>The cloned object</returns>
        public PrefGraphMan Clone()
        {
            // Delegates the copy to CloneHelper and casts its result back; the cast throws if the
            // helper returns an object of another type.
            return (PrefGraphMan)CloneHelper.Clone(this);
        }

        /// <summary>
        /// Load from registry
        /// </summary>
        public void LoadFromRegistry()
        {
            // Reads every preference property from the profile section, each call passing a
            // fallback value as its last argument; enum settings are kept as integers and cast
            // back.
            qualelia.View.Utility.Profiler profiler = Util.Profiler;
            // Dark fallbacks apply only in Plr mode without Analyzer mode; the flag chooses
            // fallbacks only, so colors already stored in the profile are used either way.
            bool bDark = bPlr && !AnalyzerMode;

            DrawMode = (Drawing2D.SmoothingMode)profiler.ReadProfileInt(
                           section, "DrawMode", (int)(Drawing2D.SmoothingMode.HighQuality));

            LayoutType = (LayoutType)profiler.ReadProfileInt(
                             section, "LayoutType", (int)(LayoutType.Multiple));

            ShowToolbar = profiler.ReadProfileBool(section, "ShowToolbar", true);

            // The fallback is the current property value, so with no stored value the setting
            // stays as it was before the load, false on a fresh object.
            UseCustomTooltip = profiler.ReadProfileBool(section, "UseCustomTooltip", UseCustomTooltip);
            CustomLegendString = profiler.ReadProfileString(section, "CustomLegendString", "%n");
            // The tooltip fallback has two lines separated by CR LF.
            CustomTooltipString = profiler.ReadProfileString(section, "CustomTooltipString", "%c1\r\n%c2");

            LegendStyle = (LegendStyle)profiler.ReadProfileInt(section, "LegendStyle", (int)(LegendStyle.Default));

            // Goes through the LegendOpacity setter, so a stored value outside 0 to 100 is clamped
            // here; the fallback is 75.
            LegendOpacity = profiler.ReadProfileInt(section, "LegendOpacity", 75);

            // If UseFixedLegendColorForDigitals is true
            // then use the alternative color to paint the digital signal
            UseFixedLegendColorForDigitals = profiler.ReadProfileBool(section, "UseFixedLegendColorForDigitals", false);
            // The color is read whether or not the fixed-color flag is on, so a chosen color is
            // kept while the flag is off.
            LegendColorForDigitals = profiler.ReadProfileColor(section, "LegendColorForDigitals", Color.Black);

            // The && short-circuits: in Analyzer mode the profile is not read and signal bars are
            // off, and a later SaveToRegistry writes that false back over the stored value.
            ShowSignalBars = !AnalyzerMode && profiler.ReadProfileBool(section, "ShowSignalBars", true);

            ShowDigitalOnTop = profiler.ReadProfileBool(section, "ShowDigitalOnTop", false);

            ShowGridLines = profiler.ReadProfileBool(section, "ShowGridLines", true);

            ShowGripper = profiler.ReadProfileBool(section, "ShowGripper", true);

            ShowYAxis = profiler.ReadProfileBool(section, "ShowYAxis", true);

            ShowColorAxis = profiler.ReadProfileBool(section, "ShowColorAxis", true);

            // Analyzer mode always gets OnHoverCompressed without reading the profile; otherwise
            // the stored value is used, with OnHover as fallback in Hd mode and Always in every
            // other case.
            MarkerGridVisibility = AnalyzerMode ? MarkerGridVisibility.OnHoverCompressed
                : (MarkerGridVisibility)profiler.ReadProfileInt(section, "MarkerGridVisibility",
                    bHd ? (int)MarkerGridVisibility.OnHover : (int)MarkerGridVisibility.Always);

            AttachMarkersToXAxis = profiler.ReadProfileBool(section, "AttachMarkersToXAxis", true);

            AnchorMarkersOnLeftRightPosition = profiler.ReadProfileBool(section, "AnchorMarkersOnLeftRightPosition", false);

            ShowVisibleIcons = profiler.ReadProfileBool(section, "ShowVisibleIcons", false);

            AllowTextOverlap = profiler.ReadProfileBool(section, "AllowTextOverlap", true);

            DisableYAxes = profiler.ReadProfileBool(section, "DisableYAxes", false);
            SetLastKnownTime = profiler.ReadProfileBool(section, "SetLastKnownTime", false);
            AlwaysShowXAxis = profiler.ReadProfileBool(section, "AlwaysShowXAxis", true);

            // bDark picks only the fallback: Black when dark, the system control color otherwise.
            this.BackgroundColor = profiler.ReadProfileColor(section, "BackgroundColor",
                bDark ? Drawing.Color.Black : SystemColors.Control);
            // The graph background blend is kept as text under the GraphColor key, with an empty
            // string as its fallback.
            string colorBlendText = (string)profiler.ReadProfileObject(section, "GraphColor", string.Empty);
            // Empty text builds a default blend; any other text is parsed by ColorBlendConverter,
            // the same converter SaveToRegistry uses to write it.
            if (colorBlendText == string.Empty)
            {
                // Two stops at positions 0 and 1 with the same color give a uniform fill, black
                // when dark and white otherwise; the arrays are filled through the BackColor
                // getter right after it is assigned.
                BackColor = new System.Drawing.Drawing2D.ColorBlend(2);
                BackColor.Positions[0] = 0.0f;
                BackColor.Positions[1] = 1.0f;
                if (bDark)
                    BackColor.Colors[1] = BackColor.Colors[0] = Drawing.Color.Black;
                else
                    BackColor.Colors[1] = BackColor.Colors[0] = Drawing.Color.White;
            }
            else
                BackColor = ColorBlendConverter.ConvertFromString(colorBlendText);

            this.GridColor = profiler.ReadProfileColor(section, "GridColor",
                bDark ? Drawing.Color.LightGray : Drawing.Color.LightGray);
            // FromArgb(150, color) keeps the base color's RGB and sets its alpha to 150 of 255, so
            // the minor grid fallback is a translucent form of the major grid fallback.
            this.MinorGridColor = profiler.ReadProfileColor(section, "MinorGridColor", Drawing.Color.FromArgb(150,
                bDark ? Drawing.Color.LightGray : Drawing.Color.LightGray));
            // The axis fallback is light gray on the dark background and black otherwise.
            this.AxisColor = profiler.ReadProfileColor(section, "AxisColor", bDark ? Drawing.Color.LightGray : Drawing.Color.Black);

            // A new array of NrSignalColors entries replaces any earlier one on each load; each
            // entry then reads its own SignalColor_n key, with a packed ARGB fallback that bDark
            // chooses.
            this.SignalColors = new Drawing.Color[NrSignalColors];
            SignalColors[0] = profiler.ReadProfileColor(section, "SignalColor_0", Drawing.Color.FromArgb(bDark ? -10197761 : -16776961)); // Blue / Navy;
            SignalColors[1] = profiler.ReadProfileColor(section, "SignalColor_1", Drawing.Color.FromArgb(bDark ? -39836 : -65536)); // Red / Red;
            SignalColors[2] = profiler.ReadProfileColor(section, "SignalColor_2", Drawing.Color.FromArgb(bDark ? -10158236 : -16744448)); // Green / Green;
            SignalColors[3] = profiler.ReadProfileColor(section, "SignalColor_3", Drawing.Color.FromArgb(bDark ? -156 : -8355840)); // Yellow / Dark yellow;
            SignalColors[4] = profiler.ReadProfileColor(section, "SignalColor_4", Drawing.Color.FromArgb(bDark ? -39681 : -8388480)); // Purple / Purple;
            SignalColors[5] = profiler.ReadProfileColor(section, "SignalColor_5", Drawing.Color.FromArgb(bDark ? -10158081 : -16744320)); // Cyan / Teal;
            SignalColors[6] = profiler.ReadProfileColor(section, "SignalColor_6", Drawing.Color.FromArgb(bDark ? -3618616 : -8355712)); // Gray / Gray;

            SignalColors[7] = profiler.ReadProfileColor(section, "SignalColor_7", Drawing.Color.FromArgb(bDark ? -13487412 : -16777012)); // Lightblue / Blue;
            SignalColors[8] = profiler.ReadProfileColor(section, "SignalColor_8", Drawing.Color.FromArgb(bDark ? -13448142 : -16724992)); // Lightgreen / Green;
            SignalColors[9] = profiler.ReadProfileColor(section, "SignalColor_9", Drawing.Color.FromArgb(bDark ? -3395022 : -3407872)); // Lightred / Red;

            SignalColors[10] = profiler.ReadProfileColor(section, "SignalColor_10", Drawing.Color.FromArgb(bDark ? -13447988 : -16724788)); // greenDark;
            SignalColors[11] = profiler.ReadProfileColor(section, "SignalColor_11", Drawing.Color.FromArgb(bDark ? -3394868 : -3407668)); // redDark;
            SignalColors[12] = profiler.ReadProfileColor(section, "SignalColor_12", Drawing.Color.FromArgb(bDark ? -3355598 : -3355648)); // yellowese;

            SignalColors[13] = profiler.ReadProfileColor(section, "SignalColor_13", Drawing.Color.FromArgb(bDark ? -10197761 : -16776961)); // blueCyanese;
            SignalColors[14] = profiler.ReadProfileColor(section, "SignalColor_14", Drawing.Color.FromArgb(bDark ? -10158236 : -16711936)); // greenCyanese;
            SignalColors[15] = profiler.ReadProfileColor(section, "SignalColor_15", Drawing.Color.FromArgb(bDark ? -39836 : -65536)); // redCyanese


            // One Font object, Arial at 8 points, is passed as the fallback for all three font
            // keys.
            Drawing.Font defaultFont = new Drawing.Font("Arial", 8);

            this.AxisFont = profiler.ReadProfileFont(section, "AxisFont", defaultFont);
            this.LegendFont = profiler.ReadProfileFont(section, "LegendFont", defaultFont);
            this.TextFont = profiler.ReadProfileFont(section, "TextFont", defaultFont);

            // Stored as whole seconds; the fallback 300 gives five minutes.
            this.MaxIdleTime = TimeSpan.FromSeconds(profiler.ReadProfileInt(section, "MaxIdleTime", 300));
            // Stored in milliseconds and passed through the UpdateTime setter, so a stored 120
            // loads as 100 ms and any value below 50 as 50 ms.
            this.UpdateTime = TimeSpan.FromMilliseconds(profiler.ReadProfileInt(section, "UpdateTime", 50));

            // Compatibility for VIEW_GraphMan64
            int iLegendFormat = profiler.ReadProfileInt(section, "LegendFormat", -1);
            // -1 marks the LegendFormat key as absent; only then is ShowValuesInLegend read, with
            // Names as its fallback, so a stored LegendFormat always wins.
            LegendFormat = (iLegendFormat == -1) ? (LegendFormat)profiler.ReadProfileInt(
                                                       section, "ShowValuesInLegend", (int)LegendFormat.Names)
                : (LegendFormat)iLegendFormat;
        }

        /// <summary>
        /// Save to registry
        /// </summary>
        public void SaveToRegistry()
        {
            // Writes each property under the key LoadFromRegistry reads it from; SignalColors must
            // hold at least 16 entries, as it does after LoadFromRegistry.
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            profiler.WriteProfileInt(section, "DrawMode", (int)DrawMode);
            profiler.WriteProfileInt(section, "LayoutType", (int)LayoutType);
            profiler.WriteProfileBool(section, "ShowToolbar", ShowToolbar);
            profiler.WriteProfileInt(section, "LegendFormat", (int)LegendFormat);
            // ShowValuesInLegend is true only for NamesAndValues; it is the key LoadFromRegistry
            // reads when LegendFormat is absent.
            profiler.WriteProfileBool(section, "ShowValuesInLegend", LegendFormat == LegendFormat.NamesAndValues); // compatibility with < VG 7
            profiler.WriteProfileBool(section, "UseCustomTooltip", UseCustomTooltip);
            profiler.WriteProfileString(section, "CustomLegendString", CustomLegendString);
            profiler.WriteProfileString(section, "CustomTooltipString", CustomTooltipString);
            profiler.WriteProfileInt(section, "LegendStyle", (int)LegendStyle);
            profiler.WriteProfileInt(section, "LegendOpacity", LegendOpacity);

            // Legend color for Digitals
            profiler.WriteProfileBool(section, "UseFixedLegendColorForDigitals", UseFixedLegendColorForDigitals);
            profiler.WriteProfileColor(section, "LegendColorForDigitals", LegendColorForDigitals);

            // In Analyzer mode this writes the false forced by LoadFromRegistry unless a caller
            // has set the property since.
            profiler.WriteProfileBool(section, "ShowSignalBars", ShowSignalBars);

            profiler.WriteProfileBool(section, "ShowDigitalOnTop", ShowDigitalOnTop);

            profiler.WriteProfileBool(section, "ShowGridLines", ShowGridLines);

            profiler.WriteProfileBool(section, "ShowGripper", ShowGripper);

            profiler.WriteProfileBool(section, "ShowYAxis", ShowYAxis);

            profiler.WriteProfileBool(section, "ShowColorAxis", ShowColorAxis);

            profiler.WriteProfileBool(section, "AnchorMarkersOnLeftRightPosition", AnchorMarkersOnLeftRightPosition);

            // In Analyzer mode the forced OnHoverCompressed is written here, though
            // LoadFromRegistry ignores the stored value in that mode.
            profiler.WriteProfileInt(section, "MarkerGridVisibility", (int)MarkerGridVisibility);

            profiler.WriteProfileBool(section, "AttachMarkersToXAxis", AttachMarkersToXAxis);

            profiler.WriteProfileBool(section, "ShowVisibleIcons", ShowVisibleIcons);

            profiler.WriteProfileBool(section, "AllowTextOverlap", AllowTextOverlap);

            profiler.WriteProfileBool(section, "DisableYAxes", DisableYAxes);
            profiler.WriteProfileBool(section, "SetLastKnownTime", SetLastKnownTime);
            profiler.WriteProfileBool(section, "AlwaysShowXAxis", AlwaysShowXAxis);

            profiler.WriteProfileColor(section, "BackgroundColor", BackgroundColor);
            // Converts the blend to text with ColorBlendConverter, the converter whose parse
            // LoadFromRegistry uses.
            profiler.WriteProfileObject(section, "GraphColor", ColorBlendConverter.ConvertToString(BackColor));
            profiler.WriteProfileColor(section, "GridColor", GridColor);
            profiler.WriteProfileColor(section, "MinorGridColor", MinorGridColor);
            profiler.WriteProfileColor(section, "AxisColor", AxisColor);
            // Indexes 0 to 15 are written one by one to match the sixteen keys read on load; the
            // count is not taken from NrSignalColors here.
            profiler.WriteProfileColor(section, "SignalColor_0", SignalColors[0]);
            profiler.WriteProfileColor(section, "SignalColor_1", SignalColors[1]);
            profiler.WriteProfileColor(section, "SignalColor_2", SignalColors[2]);
            profiler.WriteProfileColor(section, "SignalColor_3", SignalColors[3]);
            profiler.WriteProfileColor(section, "SignalColor_4", SignalColors[4]);
            profiler.WriteProfileColor(section, "SignalColor_5", SignalColors[5]);
            profiler.WriteProfileColor(section, "SignalColor_6", SignalColors[6]);
            profiler.WriteProfileColor(section, "SignalColor_7", SignalColors[7]);
            profiler.WriteProfileColor(section, "SignalColor_8", SignalColors[8]);
            profiler.WriteProfileColor(section, "SignalColor_9", SignalColors[9]);
            profiler.WriteProfileColor(section, "SignalColor_10", SignalColors[10]);
            profiler.WriteProfileColor(section, "SignalColor_11", SignalColors[11]);
            profiler.WriteProfileColor(section, "SignalColor_12", SignalColors[12]);
            profiler.WriteProfileColor(section, "SignalColor_13", SignalColors[13]);
            profiler.WriteProfileColor(section, "SignalColor_14", SignalColors[14]);
            profiler.WriteProfileColor(section, "SignalColor_15", SignalColors[15]);

            profiler.WriteProfileFont(section, "AxisFont", this.AxisFont);
            profiler.WriteProfileFont(section, "LegendFont", this.LegendFont);
            profiler.WriteProfileFont(section, "TextFont", this.TextFont);

            // The cast truncates toward zero: 90.7 s is written as 90.
            profiler.WriteProfileInt(section, "MaxIdleTime", (int)this.MaxIdleTime.TotalSeconds);
            // UpdateTime set through its setter is a whole number of milliseconds, so this cast
            // drops nothing in that case.
            profiler.WriteProfileInt(section, "UpdateTime", (int)this.UpdateTime.TotalMilliseconds);
        }

    }//class
}
