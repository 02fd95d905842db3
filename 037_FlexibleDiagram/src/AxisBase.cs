/*
 * Holds the settings of a base axis and draws and drives the axis on screen. AxisBaseSettings
 * starts from profile defaults, can be overridden from an XML node, and is written back to both
 * the profile and XML. AxisBase keeps its own clone of those settings and builds its scale, layout
 * and control from them once, in its constructor. AxisControl is the abstract control beneath such
 * an axis. It paints the layout and a strip of zoom buttons while the pointer is over them, and
 * turns left-drag, button clicks, a repeat timer, the wheel and the middle button into pan, zoom
 * and autoscale calls. Each resulting scale change goes through OnScaleChange.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace FlexibleDiagram
{
    class AxisBaseSettings
    {
        /// <summary>
        /// Profile section name used by both LoadFromRegistry and SaveToRegistry, so the same keys
        /// are read and written.
        /// </summary>
        const string section = "AxisBase";
        #region Defines
        /// <summary>
        /// Fixed bounds of plus and minus one million, exposed only through DEFmin and DEFmax in
        /// the code shown.
        /// </summary>
        public const double DEF_MIN = -1.0e6;
        /// <summary>
        /// Static and writable, so a change here affects the default tick names of every axis built
        /// afterwards.
        /// </summary>
        public static string LabelPrefix = "tick";
        public const double DEF_MAX = 1.0e6;

        /// <summary>
        /// Joins prefix, a space and the number, e.g. nr 3 with the default prefix gives "tick 3".
        /// </summary>
        static public string GetDefaultTickName(int nr)
        {
            return LabelPrefix + " " + nr; 
        }
        #endregion
        #region Constructors and Copying
        /// <summary>
        /// LoadFromRegistry runs first; it creates the empty tick list and reads the profile
        /// values. The manual range is then always set to -100..100, and the name to a resource
        /// text plus the number. The default tick is requested only after the name and range are
        /// set. LoadFromXml and Clone both pass false, so they never add one.
        /// </summary>
        public AxisBaseSettings(int number, bool bAddDefaultTick = false)
        {
            LoadFromRegistry(number);
            manualMin = -100;
            manualMax = 100;
            name = Properties.Resources.BaseSmallCapital + " " + number.ToString();

            if (bAddDefaultTick)
            {
                AbManager.AddDefaultTickIfNoTicks(this);
            }
            
        }

        #endregion
        #region Props
        /// <summary>
        /// Not read from the profile or XML and not written to either; it keeps the enum's default
        /// until set here or copied by Clone. AxisBase.CanManualScale needs it to be Manual.
        /// </summary>
        public ScalingMode ScalingMode
        {
            get { return scalingMode; }
            set { scalingMode = value; }
        }
        /// <summary>
        /// Read-only view of the public bShowAxis field, which callers may also set directly.
        /// </summary>
        public bool ShowAxis { get { return bShowAxis; } }

        /// <summary>
        /// Set to -100 by the constructor and optionally overridden by the "manualMin" XML element;
        /// AxisBase.ManualScale applies it to the scale.
        /// </summary>
        double manualMin;
        /// <summary>
        /// Units corresponding with the minimum
        /// </summary>
        public double ManualMin
        {
            get { return manualMin; }
            set { manualMin = value; }
        }

        public double DEFmin { get { return DEF_MIN; } }
        public double DEFmax { get { return DEF_MAX; } }


        double manualMax;
        /// <summary>
        /// Units corresponding with the maximum
        /// </summary>
        public double ManualMax
        {
            get { return manualMax; }
            set { manualMax = value; }
        }

        /// <summary>
        /// Replaced by a fresh empty list in every LoadFromRegistry call, so it is non-null after
        /// construction unless the setter is given null.
        /// </summary>
        DoubleTickList tickList;


        /// <summary>
        /// Stored and persisted, but AxisBase passes Notation.Standard to its layout rather than
        /// this value.
        /// </summary>
        Notation notation;
        ScalingMode scalingMode;

        /// <summary>
        /// Tick values of all ticks
        /// </summary>
        public DoubleTickList TickList
        {
            get { return tickList; }
            set { tickList = value; }
        }

        /// <summary>
        /// Starts as an empty user string; Clone hands the same instance to the copy.
        /// </summary>
        public qualelia.View.Utility.UserStrings.UI.UserString Label { get ; set; } = qualelia.View.Utility.UserStrings.UI.UserString.FromString("");

        
        /// <summary>
        /// The preferred position of the ticks and labels
        /// </summary>
        Position position;
        /// <summary>
        /// AxisBase takes this as its preferred position and asks the layout manager for the
        /// matching base position.
        /// </summary>
        public Position Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Defaults to true both in the profile read and in LoadFromXml when the element is
        /// missing.
        /// </summary>
        bool bPQUEquidistantTicks;
        public bool PQUEquidistantTicks
        {
            get { return bPQUEquidistantTicks; }
            set { bPQUEquidistantTicks = value; }
        }
        /// <summary>
        /// Defaults to false both in the profile read and in LoadFromXml when the element is
        /// missing.
        /// </summary>
        bool bPQUShowTHDTick;
        public bool PQUShowTHDTick
        {
            get { return bPQUShowTHDTick; }
            set { bPQUShowTHDTick = value; }
        }
        #endregion
        #region Members

        /// <summary>
        /// Returned by ToString and by AxisBase.Name; compared by EqualsNotOverride.
        /// </summary>
        public string name;
       

        public bool bShowLabel;
        public bool bShowAxis;
        
        /// <summary>
        /// Read by AxisBase only when it builds its layout, so changing it later does not re-flip
        /// an existing layout.
        /// </summary>
        public bool Flipped;

        #endregion
        #region Settings qualelia Registry

        /// <summary>
        /// Reads only the display flags and the two enums. Manual range, name, label and ticks are
        /// not kept in the profile. The stored ints are cast straight to Notation and Position
        /// without range checks. Calling it again throws away any ticks already in the list.
        /// </summary>
        public void LoadFromRegistry(int number)
        {
            qualelia.View.Utility.Profiler prof = FlexibleDiagramViewPlugin.Profiler;
            tickList = new DoubleTickList();
            notation = (Notation)prof.ReadProfileInt(section, "notation", 0);
            position = (Position)prof.ReadProfileInt(section, "position", (int)Position.BelowLeft);
            bShowLabel = prof.ReadProfileBool(section, "showName", true);
            bShowAxis = prof.ReadProfileBool(section, "showAxis", true);
            Flipped = prof.ReadProfileBool(section, "Flipped", false);
            bPQUEquidistantTicks = prof.ReadProfileBool(section, "PQUEquidistantTicks", true);
            bPQUShowTHDTick = prof.ReadProfileBool(section, "PQUShowTHDTick", false);
        }

        /// <summary>
        /// Writes the same seven keys that LoadFromRegistry reads, so the profile round-trips
        /// exactly these values and nothing else.
        /// </summary>
        public void SaveToRegistry()
        {
            qualelia.View.Utility.Profiler prof = FlexibleDiagramViewPlugin.Profiler;

            prof.WriteProfileInt(section, "notation", (int)notation);
            prof.WriteProfileInt(section, "position", (int)position);
            prof.WriteProfileBool(section, "showName", bShowLabel);
            prof.WriteProfileBool(section, "showAxis", bShowAxis);
            prof.WriteProfileBool(section, "Flipped", Flipped);
            prof.WriteProfileBool(section, "PQUEquidistantTicks", bPQUEquidistantTicks);
            prof.WriteProfileBool(section, "PQUShowTHDTick", bPQUShowTHDTick);
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Starts from a freshly built object, so every element that is missing falls back to the
        /// profile value, the -100..100 range or the generated name. The two PQU flags are the
        /// exception: they fall back to fixed true and false. The node is expected to hold a
        /// TickList child.
        /// </summary>
        public static AxisBaseSettings LoadFromXml(XmlNode node, int number)
        {
            AxisBaseSettings s = new AxisBaseSettings(number, false);
            s.notation = (Notation)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "notation", (int)s.notation);
            s.position = (Position)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "position", (int)s.position);

            XmlElement labelNode = node["label"];
            if (labelNode != null)
                s.Label.LoadFromXml(labelNode);

            // Falls back to the generated name when the element is missing.
            s.name = qualelia.View.Utility.XmlHelper.LoadElementString(node, "name", s.name);

            s.bShowLabel = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showName", s.bShowLabel);
            s.bShowAxis = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "showAxis", s.bShowAxis);
            s.manualMin = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "manualMin", s.manualMin);
            s.manualMax = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "manualMax", s.manualMax);
            s.Flipped = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "Flipped", s.Flipped);
            s.PQUEquidistantTicks = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "PQUEquidistantTicks", true);
            s.PQUShowTHDTick = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "PQUShowTHDTick", false);

            // From here on, node refers to the TickList element rather than the axis node.
            node = node["TickList"];
            XmlNodeList nl = node.SelectNodes("child::Tick");
            // The list then holds exactly the ticks read below, in document order.
            s.tickList.ticks.Clear();

            foreach (XmlNode n in nl)
            {
                // Each Tick element gives a position (0 if absent), a label and a harmonic (-1 if
                // absent), matching what SaveToXml writes for each tick.
                double pos = qualelia.View.Utility.XmlHelper.LoadElementDouble(n, "position", 0);
                qualelia.View.Utility.UserStrings.UI.UserString l = new qualelia.View.Utility.UserStrings.UI.UserString("", false);
                l.LoadFromXml(n["label"]);

                // The saved RelativePosition is passed back in as the second constructor argument.
                DoubleTick t = new DoubleTick(0, pos, l);
                t.Harmonic = qualelia.View.Utility.XmlHelper.LoadElementInt(n, "harmonic", -1);
                
                s.tickList.ticks.Add(t);
            }
            return s;

        }

        /// <summary>
        /// Writes child elements into whatever element the caller has already opened, under the
        /// same names LoadFromXml looks for. ScalingMode is not written.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "notation", (int)notation);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "position", (int)position);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "name", name);
            Label.SaveToXml(xmlOut, "label");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showName", bShowLabel);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "showAxis", bShowAxis);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "manualMax", manualMax);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "manualMin", manualMin);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "Flipped", Flipped);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "PQUEquidistantTicks", PQUEquidistantTicks);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "PQUShowTHDTick", PQUShowTHDTick);

            // One Tick element per tick, in list order, each with label, position and harmonic.
            // LoadFromXml rebuilds the list in that same order.
            xmlOut.WriteStartElement("TickList");

            foreach (DoubleTick t in tickList.ticks)
            {
                xmlOut.WriteStartElement("Tick");

                t.Label.SaveToXml(xmlOut, "label");
                qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "position", t.RelativePosition);
                qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "harmonic", t.Harmonic);
                
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }


        #endregion
        #region Public Methods
        public AxisBaseSettings Clone()
        {
            // Number 0 sets up the name and profile defaults, and the initializer then overwrites
            // them. ScalingMode is copied as well. Label is shared
            // by reference, not copied.
            return new AxisBaseSettings ( 0, false )
            {
                name = this.name,
                scalingMode = this.scalingMode,
                tickList = this.tickList.Clone(),
                manualMax = this.manualMax,
                manualMin = this.manualMin,
                bShowAxis = this.bShowAxis,
                bShowLabel = this.bShowLabel,
                notation = this.notation,
                position = this.position,
                Flipped = this.Flipped,
                Label = this.Label,
                PQUEquidistantTicks = this.PQUEquidistantTicks,
                PQUShowTHDTick = this.PQUShowTHDTick,
                
            };
        }
        /// <summary>
        /// Lets a settings object show up as its axis name wherever it is turned into text.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
        /// <summary>
        /// Compares all field, except the overriden fields (label and tickvalues)
        /// </summary>
        /// <param name="other">the axisbasesettings to compare against</param>
        /// <returns>true if equal, false if different</returns>
        public bool EqualsNotOverride(AxisBaseSettings other)
        {
            // Ticks are compared first, then notation, name, the two visibility flags, the manual
            // range (by exact double equality), Flipped and the two PQU flags. Position,
            // ScalingMode and Label are not part of the comparison.
            if (! this.TicksEqualNotOverride(other)) return false;
            if (this.notation != other.notation) return false;
            if (this.name != other.name) return false;
            if (this.bShowLabel != other.bShowLabel) return false;
            if (this.bShowAxis != other.bShowAxis) return false;
            if (this.manualMax != other.manualMax) return false;
            if (this.manualMin != other.manualMin) return false;
            if (this.Flipped != other.Flipped) return false;
            if (this.PQUEquidistantTicks != other.PQUEquidistantTicks) return false;
            if (this.PQUShowTHDTick != other.PQUShowTHDTick) return false;

            return true;
        }

        /// <summary>
        /// Compares the ticklist, not overriding label and ticks
        /// </summary>
        /// <param name="other">the axisbasesettings to compare against</param>
        /// <returns>true if equal, false if different</returns>
        public bool TicksEqualNotOverride(AxisBaseSettings other)
        {
            // Comparing the counts first keeps the index loop inside both lists. Ticks are
            // compared pairwise by index, so the same ticks in a different order count as
            // different.
            if (this.tickList.ticks.Count != other.tickList.ticks.Count) return false;
            for (int i = 0; i < this.tickList.ticks.Count; i++)
            {
                DoubleTick myTick = this.tickList.ticks[i];
                DoubleTick otherTick = other.TickList.ticks[i];
                if (myTick.Label != otherTick.Label) return false;
                if (myTick.RelativePosition != otherTick.RelativePosition) return false;
                if (myTick.Harmonic != otherTick.Harmonic) return false;
            }
            return true;
        }
        #endregion
    }



    /// <summary>
    /// Builds an axis from a settings object. It keeps a private clone, so a caller's later edits
    /// have no effect until they go through ApplySettings.
    /// </summary>
    class AxisBase : AxisZoom
    {
        #region Props
        /// <summary>
        /// Given in the constructor; supplies the layout manager, the view host and the AbManager
        /// queried by IsAlone.
        /// </summary>
        Manager manager;
        public override Manager Manager{
            get { return manager; }
        }

        /// <summary>
        /// Starts as the settings Position and is updated by ApplySettings; the layout's own base
        /// position is only computed in the constructor.
        /// </summary>
        Position prefPos;
        /// <summary>
        /// Created once in the constructor and never rebuilt; later range changes go through
        /// CurrentScale.SetRange.
        /// </summary>
        ScaleDouble scale;
        AxisLayout layout;
        AxisBaseControl control;
        public override ScaleDouble Scale
        {
            get { return scale; }
        }
        public override AxisLayout Layout
        {
            get { return layout; }
        }
        public override AxisControl Control
        {
            get { return control; }
        }
        public override Position PrefPos 
        { 
            get { return prefPos; } 
        }

        AxisBaseSettings axisSettings;


        #endregion
        #region Constructor

        /// <summary>
        /// Clones the settings before anything else, so the axis never aliases the caller's object
        /// except for the shared Label. The control is created with this axis as its parent. The
        /// scale is always Relative and built from the manual minimum and maximum. With the
        /// constructor defaults that gives -100..100. The layout gets the base alignment and
        /// position from the layout manager, the Flipped flag, standard notation and -1. The label
        /// text is then resolved against the view host.
        /// </summary>
        public AxisBase(Manager manager, ScaleType type, AxisBaseSettings s)
        {

            this.manager = manager;

            axisSettings = s.Clone();

            control = new AxisBaseControl(this);
            LayoutManager lm = manager.LayoutManager;
            scale = ScaleDouble.Create(ScaleType.Relative, s.ManualMin, s.ManualMax, s.ManualMin, s.ManualMax);
            prefPos = s.Position;
            layout = new AxisBaseLayout(this, lm.BaseAlign, lm.GetBasePos (prefPos),
                 s.Flipped, Notation.Standard, -1);

            layout.Label = s.Label.Resolve(manager.View.Host);
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Hands out a clone, so a settings dialog can edit it freely; the edits reach the axis
        /// only through ApplySettings.
        /// </summary>
        public AxisBaseSettings CreateSettings()
        {
            return axisSettings.Clone();
        }

        /// <summary>
        /// Returns the live list inside the axis's own settings, not a copy, so changes made to it
        /// act on this axis.
        /// </summary>
        public DoubleTickList GetCurrentTickList()
        {
            return axisSettings.TickList;
        }

        /// <summary>
        /// Applies the modified settings
        /// </summary>
        /// <param name="s">the modified axisbasesettings</param>
        /// <returns>true if the labels or ticks changed</returns>
        public bool ApplySettings(AxisBaseSettings s)
        {
            // Only two changes are detected: a different resolved label text and a different
            // preferred position. Either one makes the result true. Every other change, such as
            // Flipped or the manual range, is stored in the new clone without touching the layout
            // or scale here. A new manual range takes effect only through ManualScale.
            bool tickChanged = false;

            string newLabel = s.Label.Resolve(manager.View.Host);
            if (newLabel != layout.Label)
            {
                tickChanged = true;
                layout.Label = newLabel;
            }

            if (this.prefPos != s.Position)
            {
                tickChanged = true;
                // Only the stored preferred position changes here; the returned flag is the only
                // sign of it.
                this.prefPos = s.Position;
            }

            axisSettings = s.Clone();

            return tickChanged;
            
        }

        public override bool AllowMouseEvents()
        {
            return true;
        }
        /// <summary>
        /// Records the current range, resets it to the scale's extremes and reports whether Min or
        /// Max actually moved. For example, at -50..50 with extremes -100..100 it returns true, and
        /// a second call returns false.
        /// </summary>
        public override bool AutoScale()
        {
            double min, max;
            min = CurrentScale.Min;
            max = CurrentScale.Max;

            CurrentScale.SetRange(CurrentScale.MinExtreme, CurrentScale.MaxExtreme);

            return (min != CurrentScale.Min || max != CurrentScale.Max);
        }

        /// <summary>
        /// The AbManager decides, based on this axis.
        /// </summary>
        public override bool IsAlone()
        {
            return manager.AbManager.IsAlone(this);
        }

        #endregion

        public string Name
        {
            get { return axisSettings.name; }
        }

        public bool Flipped
        {
            get { return axisSettings.Flipped; }
        }

        /// <summary>
        /// Applies the stored manual range only in Manual scaling mode, only when it differs from
        /// the current range, and only when both ends are finite numbers. The result compares Min
        /// and Max before and after SetRange. For example, a manual range of 0..10 on a -100..100
        /// scale returns true.
        /// </summary>
        public bool ManualScale()
        {
            if (!CanManualScale())
                return false;

            if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(axisSettings.ManualMin) || qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(axisSettings.ManualMax))
                return false;

            double min, max;
            min = CurrentScale.Min;
            max = CurrentScale.Max;

            CurrentScale.SetRange(axisSettings.ManualMin, axisSettings.ManualMax);

            return (min != CurrentScale.Min || max != CurrentScale.Max);


        }
        /// <summary>
        /// False outside Manual mode, and also when the scale already shows exactly the manual
        /// range, so nothing would change.
        /// </summary>
        public bool CanManualScale()
        {
            if (axisSettings.ScalingMode != ScalingMode.Manual)
                return false;

            return (axisSettings.ManualMin != CurrentScale.Min || axisSettings.ManualMax != CurrentScale.Max);
        }

        /// <summary>
        /// Writes this axis's own settings clone, so it includes any changes applied through
        /// ApplySettings.
        /// </summary>
        internal void SaveToXml(XmlTextWriter xmlOut)
        {
            axisSettings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Returns settings, not an axis; building an AxisBase from them is left to the caller.
        /// </summary>
        public static AxisBaseSettings LoadFromXml(XmlNode node, int number)
        {
            return AxisBaseSettings.LoadFromXml(node, number);
        }
    }
    /// <summary>
    /// Abstract base for axis controls. Subclasses supply the parent axis, the context menu items
    /// and the actual AutoScale, Pan and Zoom work; this class handles painting, hit-testing the
    /// zoom buttons and the mouse, wheel, key and drag events.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    abstract class AxisControl : qualelia.View.Utility . CustomPrintControlChild, IMouseWheelHandler
    {
        /// <summary>
        /// Image lists shared by every axis control, filled once by the static constructor.
        /// </summary>
        static ImageList zoom_ar_hor = new ImageList();
        static ImageList zoom_ar_ver;
        static ImageList zoom_x2_ver;
        static ImageList zoom_x2_hor;
        static ImageList zoom_center;
        /// <summary>
        /// Each resource image is a horizontal strip of four equal frames. Tag briefly holds the
        /// bitmap so one loop can process all five lists. The frame width is a quarter of the strip
        /// width; for example, a 64-pixel-wide strip gives four 16-pixel frames, which AddStrip
        /// cuts apart. Tag is cleared afterwards.
        /// </summary>
        static AxisControl()
        {
            zoom_ar_hor = new ImageList();
            zoom_ar_ver = new ImageList();
            zoom_x2_hor = new ImageList();
            zoom_x2_ver = new ImageList();
            zoom_center = new ImageList();
            zoom_ar_hor.Tag = Properties.Resources.zoom_ar_hor;
            zoom_ar_ver.Tag = Properties.Resources.zoom_ar_ver;
            zoom_x2_hor.Tag = Properties.Resources.zoom_x2_hor;
            zoom_x2_ver.Tag = Properties.Resources.zoom_x2_ver;
            zoom_center.Tag = Properties.Resources.zoom_center;


            foreach (ImageList il in new ImageList[] { zoom_ar_hor, zoom_ar_ver, zoom_x2_ver, zoom_x2_hor, zoom_center })
            {
                il.ColorDepth = ColorDepth.Depth32Bit;
                Image i = (Image)il.Tag;
                il.Tag = null;
                il.ImageSize = new Size(i.Width / 4, i.Height);
                il.Images.AddStrip(i);
            }

        }

        /// <summary>
        /// Fires every 75 ms while the continuous zoom-in or zoom-out button is held, repeating a
        /// small zoom on each tick.
        /// </summary>
        Timer zoomTimer;
        /// <summary>
        /// Built on the first right-click, cleared and refilled on each later one, and disposed in
        /// Dispose.
        /// </summary>
        ContextMenuStrip menu;
        public AxisControl(FlexibleDiagramView view)
            : base(view)
        {
            // Needed for OnDragEnter to be raised on this control.
            this.AllowDrop = true;
            // Double buffering with all painting in WM_PAINT avoids flicker, since the layout and
            // buttons are redrawn on every invalidate.
            this.SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            zoomTimer = new Timer();
            zoomTimer.Interval = 75;
            zoomTimer.Tick += new EventHandler(zoomTimer_Tick);
        }
        protected override void Dispose(bool disposing)
        {
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
            base.Dispose(disposing);
        }
        #region Props
        /// <summary>
        /// Frame lists picked in OnPaint to match the current alignment.
        /// </summary>
        ImageList lZoom;
        ImageList lX2;
        /// <summary>
        /// True while the pointer is over the zoom strip; it controls whether OnPaint draws the
        /// buttons.
        /// </summary>
        bool bZoom;
        /// <summary>
        /// Which button is currently held down; set by ZoomDown and all cleared by ZoomUp.
        /// </summary>
        bool bZoomIn;
        bool bZoomOut;
        bool bDiv2;
        bool bMul2;
        bool bAuto;
        /// <summary>
        /// Hit rectangles computed in OnResize. rZoom is the hover area; the others are the five
        /// buttons.
        /// </summary>
        Rectangle rZoom;
        Rectangle rAuto;
        Rectangle rDiv2;
        Rectangle rMul2;
        Rectangle rZoomIn;
        Rectangle rZoomOut;
        /// <summary>
        /// True from a mouse-down on a button until the left button is released; it stops hover
        /// tracking in between.
        /// </summary>
        bool zooming;
        internal abstract Axis Parent { get; }
        /// <summary>
        /// Pan state. panLayReq collects layout requests raised during a drag, panGfx lives from
        /// mouse-down to mouse-up, and pixFrom and pixTo are coordinates along the axis.
        /// </summary>
        bool panning = false;
        bool panLayReq = false;
        Graphics panGfx;
        int pixFrom, pixTo;
        #endregion
        #region Public methods
        /// <summary>
        /// Each of these operations returns true when the scale changed, and sets the ref flag when
        /// the perpendicular axes must be laid out again; OnScaleChange and OnPanLayReq act on
        /// both.
        /// </summary>
        internal abstract void PopulateMenu(ContextMenuStrip menu);
        internal abstract bool AutoScale(Graphics gfx, ref bool fullLayReq);
        internal abstract bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq);
        internal abstract bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq);
        #endregion
        #region Computed properties
        /// <summary>
        /// Pixel at the scale minimum: the left edge or the bottom row, or the opposite end when
        /// flipped. For example, with a width of 200 a horizontal axis gives 0, or 199 when
        /// flipped.
        /// </summary>
        public int PixelMin
        {
            get
            {
                if (Parent.Layout.Align == Alignment.Horizontal)
                {
                    return Parent.Layout.Flipped ? Width - 1 : 0;
                }
                else
                {
                    return Parent.Layout.Flipped ? 0 : Height - 1;
                }
            }
        }
        /// <summary>
        /// Every branch returns the pixel of value 0 on the current scale, so alignment and
        /// flipping do not change the result.
        /// </summary>
        public int ZeroPos
        {
            get
            {
                if (Parent.Layout.Align == Alignment.Horizontal)
                {
                    if (Parent.Layout.Flipped)
                        return Parent.CurrentScale.TransformToPixel(0);
                }
                else
                {
                    if (!Parent.Layout.Flipped)
                        return Parent.CurrentScale.TransformToPixel(0);
                }
                return Parent.CurrentScale.TransformToPixel(0);
            }
        }
        /// <summary>
        /// Opposite end to PixelMin. With a width of 200 a horizontal axis gives 199, or 0 when
        /// flipped.
        /// </summary>
        public int PixelMax
        {
            get
            {
                if (Parent.Layout.Align == Alignment.Horizontal)
                {
                    return Parent.Layout.Flipped ? 0 : Width - 1;
                }
                else
                {
                    return Parent.Layout.Flipped ? Height - 1 : 0;
                }
            }
        }
        /// <summary>
        /// The pixel offset steps beyond the minimum end, outside the control. For example, a
        /// horizontal axis with offset 5 gives -5, or 204 when flipped at width 200.
        /// </summary>
        public int PixelPastMin(int offset)
        {
            if (Parent.Layout.Align == Alignment.Horizontal)
            {
                return Parent.Layout.Flipped ? Width - 1 + offset : -offset;
            }
            else
            {
                return Parent.Layout.Flipped ? -offset : Height - 1 + offset;
            }
        }
        /// <summary>
        /// Same as PixelPastMin, but beyond the maximum end.
        /// </summary>
        public int PixelPastMax(int offset)
        {
            if (Parent.Layout.Align == Alignment.Horizontal)
            {
                return Parent.Layout.Flipped ? -offset : Width - 1 + offset;
            }
            else
            {
                return Parent.Layout.Flipped ? Height - 1 + offset : -offset;
            }
        }
        /// <summary>
        /// Usable span, one less than the length; a length of 200 gives 199. It is zero for a
        /// one-pixel control, and because HandleMouseWheel divides by it as a double, that gives
        /// infinity or NaN rather than an exception.
        /// </summary>
        public int PixelRange
        {
            get
            {
                return Math.Abs(PixelMax - PixelMin);
            }
        }
        #endregion
        #region Size
        /// <summary>
        /// Thickness across the axis: the height of a horizontal axis and the width of a vertical
        /// one.
        /// </summary>
        public int LocalWidth
        {
            get
            {
                if (Parent.Layout.Align != Alignment.Horizontal)
                {
                    return ClientRectangle.Width;
                }
                else
                {
                    return ClientRectangle.Height;
                }
            }
        }
        /// <summary>
        /// Sets that same thickness and returns the value it was given.
        /// </summary>
        public int SetLocaLWidth(int value)
        {
            if (Parent.Layout.Align == Alignment.Horizontal)
            {
                Height = value;
            }
            else
            {
                Width = value;
            }
            return value;
        }
        #endregion
        public bool IsPanning()
        {
            return panning;
        }
        #region Paint
        /// <summary>
        /// The layout is painted first and the buttons on top of it, only while hovered. In lX2,
        /// frames 0 and 1 are the normal and pressed halve button and frames 2 and 3 the double
        /// button. In lZoom, frames 0 and 1 are zoom out and frames 2 and 3 are zoom in.
        /// zoom_center uses frames 0 and 1 for horizontal axes and 2 and 3 for vertical ones.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            Parent.Layout.Paint(gfx, ClientRectangle);
            if (bZoom)
            {
                lZoom = Parent.Layout.Align == Alignment.Horizontal ? zoom_ar_hor : zoom_ar_ver;
                lX2 = Parent.Layout.Align == Alignment.Horizontal ? zoom_x2_hor : zoom_x2_ver;
                var offsetCenter = Parent.Layout.Align == Alignment.Horizontal ? 0 : 2;

                gfx.DrawImageUnscaled(lX2.Images[bDiv2 ? 1 : 0], rDiv2.Location);
                gfx.DrawImageUnscaled(lZoom.Images[bZoomOut ? 1 : 0], rZoomOut.Location);
                gfx.DrawImageUnscaled(lZoom.Images[bZoomIn ? 3 : 2], rZoomIn.Location);
                gfx.DrawImageUnscaled(lX2.Images[bMul2 ? 3 : 2], rMul2.Location);
                gfx.DrawImageUnscaled(zoom_center.Images[bAuto ? offsetCenter + 1 : offsetCenter], rAuto.Location);
            }
        }
        #endregion
        #region OnResize
        /// <summary>
        /// A horizontal axis gets a right-aligned row, left to right: Div2, ZoomOut, Auto, ZoomIn,
        /// Mul2. The row is centred vertically with 1-pixel gaps; four gaps add 4. For example,
        /// with 16-pixel frames the row is 84 wide and starts at Width - 86. A vertical axis gets a
        /// column from y = 2, top to bottom: Mul2, ZoomIn, Auto, ZoomOut, Div2. rZoom is then
        /// stretched across the whole thickness, so hovering anywhere beside the buttons shows
        /// them.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (Parent.Layout.Align == Alignment.Horizontal)
            {
                int w = 2 * zoom_ar_hor.ImageSize.Width + 2 * zoom_x2_hor.ImageSize.Width + zoom_center.ImageSize.Width + 4;
                this.rZoom = new Rectangle(Width - w - 2, (Height - zoom_ar_hor.ImageSize.Height) / 2, w, zoom_ar_hor.ImageSize.Height);
                this.rDiv2 = new Rectangle(rZoom.X, rZoom.Y, zoom_x2_hor.ImageSize.Width, zoom_x2_hor.ImageSize.Height);
                this.rZoomOut = new Rectangle(rDiv2.Right + 1, rZoom.Y, zoom_ar_hor.ImageSize.Width, zoom_ar_hor.ImageSize.Height);
                this.rAuto = new Rectangle(rZoomOut.Right + 1, rZoom.Y + (rZoom.Height - zoom_center.ImageSize.Height) / 2, zoom_center.ImageSize.Width, zoom_center.ImageSize.Height);
                this.rZoomIn = new Rectangle(rAuto.Right + 1, rZoom.Y, rZoomOut.Width, rZoomOut.Height);
                this.rMul2 = new Rectangle(rZoomIn.Right + 1, rZoom.Y, rDiv2.Width, rDiv2.Height);
                rZoom.Y = 0;
                rZoom.Height = Height;

            }
            else
            {
                int h = 2 * zoom_ar_ver.ImageSize.Height + 2 * zoom_x2_ver.ImageSize.Height + zoom_center.ImageSize.Height + 4;
                this.rZoom = new Rectangle((Width - zoom_ar_ver.ImageSize.Width) / 2, 2, zoom_ar_ver.ImageSize.Width, h);
                this.rMul2 = new Rectangle(rZoom.X, rZoom.Y, zoom_x2_ver.ImageSize.Width, zoom_x2_ver.ImageSize.Height);
                this.rZoomIn = new Rectangle(rZoom.X, rMul2.Bottom + 1, zoom_ar_ver.ImageSize.Width, zoom_ar_ver.ImageSize.Height);
                this.rAuto = new Rectangle(rZoom.X + (rZoom.Width - zoom_center.ImageSize.Width) / 2, rZoomIn.Bottom + 1, zoom_center.ImageSize.Width, zoom_center.ImageSize.Height);
                this.rZoomOut = new Rectangle(rZoom.X, rAuto.Bottom + 1, rZoomIn.Width, rZoomIn.Height);
                this.rDiv2 = new Rectangle(rZoom.X, rZoomOut.Bottom + 1, rMul2.Width, rMul2.Height);
                rZoom.X = 0;
                rZoom.Width = Width;

            }
            base.OnResize(e);
        }
        #endregion
        #region Zoom

        /// <summary>
        /// Records which button is under the pointer. Only zoom in and zoom out start the repeat
        /// timer. A false result sends OnMouseDown on to panning.
        /// </summary>
        private bool ZoomDown(Point location)
        {
            this.bZoomOut = rZoomOut.Contains(location);
            this.bZoomIn = rZoomIn.Contains(location);
            this.bDiv2 = rDiv2.Contains(location);
            this.bMul2 = rMul2.Contains(location);
            this.bAuto = rAuto.Contains(location);
            if (bZoomIn || bZoomOut)
                zoomTimer.Start();


           

            return bZoomOut || bZoomIn || bDiv2 || bMul2 || bAuto;
        }

        /// <summary>
        /// The one-shot buttons act only if the button is released inside the same button it was
        /// pressed on, so dragging off cancels them. All five pressed flags are then cleared and
        /// the control repaints to show the normal frames.
        /// </summary>
        private void ZoomUp(Point location)
        {
            zooming = false;
            if (bZoomIn || bZoomOut)
                zoomTimer.Stop();

            if (Parent.AllowMouseEvents())
            {
                if (bAuto && rAuto.Contains(location))
                {
                    DoAutoScale();
                }
                else if (bMul2 && rMul2.Contains(location))
                {
                    DoCenterZoom(0.5, 0.5f); // zoom out
                }
                else if (bDiv2 && rDiv2.Contains(location))
                {
                    DoCenterZoom(0.5, 2);// zoom in
                }
            }
            bZoomOut = bZoomIn = bDiv2 = bMul2 = bAuto = false;
            Invalidate();
        }

        /// <summary>
        /// Zooms around the centre on each tick. 0.9 and 1.1111112 are near reciprocals (0.9 ×
        /// 1.1111112 ≈ 1), so the in and out steps roughly undo each other.
        /// </summary>
        private void zoomTimer_Tick(object sender, EventArgs e)
        {
            if (Parent.AllowMouseEvents())
            {
                if (bZoomIn)
                {
                    DoCenterZoom(0.5, 0.9f); //1 /1.1111112
                }
                else if (bZoomOut)
                {
                    DoCenterZoom(0.5, 1.1111112f);//1.1111112
                }
            }
        }
        #endregion
        #region Scaling and notation
        /// <summary>
        /// A screen graphics context from the desktop handle is used for measuring and is disposed
        /// at once. Listeners are told only when AutoScale reports a change.
        /// </summary>
        protected void DoAutoScale()
        {
            bool layReq = false;
            using (Graphics gfx = Graphics.FromHwnd(IntPtr.Zero))
            {
                if (AutoScale(gfx, ref layReq))
                {
                    OnScaleChange(gfx, layReq);
                }
            }
        }
        /// <summary>
        /// Same pattern as DoAutoScale, but for a zoom around a relative centre.
        /// </summary>
        private void DoCenterZoom(double fctZoomCenter, float fctZoom)
        {
            bool layReq = false;
            using (Graphics gfx = Graphics.FromHwnd(IntPtr.Zero))
            {
                if (Zoom(fctZoomCenter, fctZoom, gfx, ref layReq))
                {
                    OnScaleChange(gfx, layReq);
                }
            }
        }
        /// <summary>
        /// 1 - (int)Align picks the other of the two alignment values, 0 and 1, so the axes lying
        /// across this one are laid out again. panLayReq makes the pan's final OnScaleChange take
        /// the full path.
        /// </summary>
        void OnPanLayReq(Graphics gfx)
        {
            Alignment a = (Alignment)(1 - (int)Parent.Layout.Align);
            Parent.Manager.LayoutManager.DoLayout(gfx, a);
            this.panLayReq = true;
        }
        /// <summary>
        /// Full path: lay out the crossing axes again, recompute paint data for everything (null)
        /// and invalidate them. Light path: recompute paint data for this axis only and repaint
        /// just the chart.
        /// </summary>
        void OnScaleChange(Graphics gfx, bool layReq)
        {
            if (layReq)
            {
                Alignment a = (Alignment)(1 - (int)Parent.Layout.Align);
                Parent.Manager.LayoutManager.DoLayout(gfx, a);
                Parent.Manager.CalcPaintData(null);
                Parent.Manager.Invalidate(a);
            }
            else
            {
                Parent.Manager.CalcPaintData(Parent);
                Parent.Manager.Chart.Invalidate();
            }
        }
        #endregion
        #region Preferred size

        #endregion
        #region Event Handling
        /// <summary>
        /// Called when a key is pressed
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The key goes to the base handling first, then to the manager.
            base.OnKeyUp(e);
            Parent.Manager.ProcessKeyUp(e);
        }
        /// <summary>
        /// Called when dragging enters the chart
        /// </summary>
        /// <param name="drgevent">DragEventArgs</param>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // The manager reads the dragged data before base handling runs.
            Parent.Manager.SetDragStrings(drgevent);
            base.OnDragEnter(drgevent);
        }
        /// <summary>
        /// Called when an object is dropped on the control
        /// </summary>
        /// <param name="drgevent">DragEventArgs</param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
        }
        /// <summary>
        /// While the pointer is inside, wheel input is sent to this control through the manager.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            Parent.Manager.MouseWheelHandler = this;
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            // Releases the wheel and hides the zoom buttons, repainting only if they were showing.
            Parent.Manager.MouseWheelHandler = null;
            if (bZoom)
            {
                bZoom = false;
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Called when a mouse button is pressed down.
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on a click lets key-up events reach OnKeyUp.
            if (!this.Focused)
                this.Focus();

            // Only a left press with interaction allowed starts anything. A hit on a visible
            // button wins over panning.
            if (
                    Parent.Manager.View.AllowInteraction
                 && e.Button == MouseButtons.Left
               )
            {
                if (bZoom && ZoomDown(e.Location))
                {
                    zooming = true;
                    this.Invalidate();
                }
                else
                {
                    // A pan starts only when the axis allows mouse events. One graphics context is
                    // created for the whole drag, and pixFrom takes the coordinate along the axis.
                    panning = Parent.AllowMouseEvents();
                    if (panning)
                    {
                        panGfx = CreateGraphics();
                        if (Parent.Layout.Align == Alignment.Horizontal)
                        {
                            this.Cursor = qualelia.View.Utility.QualeliaCursors.DragAxisHorz;
                            pixFrom = e.X;
                        }
                        else
                        {
                            this.Cursor = qualelia.View.Utility.QualeliaCursors.DragAxisVert;
                            pixFrom = e.Y;
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Called when the mouse is moved.
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Each move pans from the previous point to the current one, then moves pixFrom
            // forward, so the pan builds up in steps. For example, 100 to 104 calls Pan(100, 104),
            // and the next move starts at 104.
            if (panning)
            {
                bool layReq = false;
                pixTo = Parent.Layout.Align == Alignment.Horizontal ? e.X : e.Y;
                Pan(pixFrom, pixTo, panGfx, ref layReq);
                if (layReq)
                {
                    // Lays out the crossing axes at once and remembers that a full update is
                    // needed when the mouse is released.
                    OnPanLayReq(panGfx);
                }
                pixFrom = pixTo;
            }
            else
            {
                // Hover tracking runs only when no button is held. The control repaints only when
                // hover state changes, and the cursor is set only when it differs.
                if (!zooming)
                {
                    bool bZoom = Parent.AllowMouseEvents() ? rZoom.Contains(e.Location) : false;
                    if (this.bZoom != bZoom)
                    {
                        this.bZoom = bZoom;
                        this.Invalidate();
                    }
                    if (Parent.AllowMouseEvents())
                    {
                        if (Cursor != qualelia.View.Utility.QualeliaCursors.Axis)
                        {
                            this.Cursor = qualelia.View.Utility.QualeliaCursors.Axis;
                        }
                    }
                    else
                    {
                        if (Cursor != Cursors.Arrow)
                        {
                            this.Cursor = Cursors.Arrow;
                        }
                    }
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Left release ends a button zoom or a pan. The pan's single OnScaleChange uses the
        /// collected layout flag and then frees the drag graphics. Right release rebuilds the menu:
        /// subclass items, a separator, then Properties tagged with the parent axis and disabled
        /// when the view is locked. Middle release autoscales.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (zooming)
                {
                    ZoomUp(e.Location);
                }
                else if (panning)
                {
                    OnScaleChange(panGfx, panLayReq);
                    panGfx.Dispose();
                    this.Cursor = Cursors.Arrow;
                    panLayReq = false;
                    panning = false;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (menu == null)
                    menu = new ContextMenuStrip();
                menu.Items.Clear();
                PopulateMenu(menu);
                menu.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem opti = new ToolStripMenuItem(
                    Properties.Resources.Properties + "...",
                    Properties.Resources.prop,
                    new EventHandler(Parent.Manager.View.OnShowProperties));
                opti.Enabled = !Parent.Manager.View.Locked;
                opti.Tag = Parent;
                menu.Items.Add(opti);
                menu.Show(this.PointToScreen(e.Location));
            }
            else if (e.Button == MouseButtons.Middle && Parent.AllowMouseEvents())
            {
                DoAutoScale();
            }
            base.OnMouseUp(e);
        }
        #endregion

        #region IMouseMovableControl Members
        /// <summary>
        /// The zoom centre is the pointer's distance from the minimum-end pixel divided by the
        /// span: 0 at the minimum end, 1 at the maximum end. For example, a vertical unflipped axis
        /// 201 high has PixelMin 200 and span 200, so y = 50 gives 0.75. A negative delta zooms by
        /// 0.9, a positive one by 1/0.9. A pointer outside the span gives a value beyond 0..1.
        /// </summary>
        public void HandleMouseWheel(int delta)
        {
            if (Parent.AllowMouseEvents())
            {
                var pt = PointToClient(Cursor.Position);
                var pixelMin = PixelMin;
                var pixelPos = Parent.Layout.Align == Alignment.Horizontal ? pt.X : pt.Y;
                double fctZoomCenter = (double)(Math.Max(pixelMin, pixelPos) - Math.Min(pixelMin, pixelPos)) / PixelRange;
                var fctZoom = (delta < 0 ? 0.9f : 1 / 0.9f);
                DoCenterZoom(fctZoomCenter, fctZoom);
            }
            
        }
        #endregion
    }
}
