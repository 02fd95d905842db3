/*
 * Manages the value axes of a diagram: an abstract axis contract, a zoom layer that stacks scaled
 * copies over a base scale, a settings record that can be persisted, and the concrete value axis.
 * AxisValueSettings carries configuration between the profile store, XML and the axis. AxisValue
 * copies that configuration into its own fields, builds DynValue objects from the record's
 * DynValueSettings, and turns its state back into a record when saving. At runtime AdvanceTime
 * feeds the dynamic zero label and the manual limits from incoming data. DynAutoScale and
 * AutoScale fit the range to the visible extremes of the items attached to the axis, and a layout
 * or repaint is requested whenever a change affects what is shown.
 */
namespace FlexibleDiagram {
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

    /// <summary>
    /// Common contract for axes. CurrentScale is the range used for display, and it may differ from
    /// Scale when a subclass layers zooming over it.
    /// </summary>
    abstract class Axis {
        public abstract Manager Manager { get; }
        public abstract ScaleDouble Scale { get; }
        public abstract ScaleDouble CurrentScale { get; }
        public abstract AxisLayout Layout { get; }
        public abstract AxisControl Control { get; }
        public abstract Position PrefPos { get; }
        public abstract bool AutoScale();
        public abstract bool AllowMouseEvents();
        public abstract bool IsAlone();

        /// <summary>
        /// The default does nothing; AxisValue overrides it to unregister its dynamic values.
        /// </summary>
        public virtual void Dispose() {}
    }

    /// <summary>
    /// Adds an undoable zoom history on top of the base Scale; zooming never modifies the base
    /// scale itself.
    /// </summary>
    abstract class AxisZoom : Axis {
        /// <summary>
        /// Stack of zoomed scales with the newest last; an empty stack means the axis is not
        /// zoomed.
        /// </summary>
        protected List<ScaleDouble> zoomStack;

        public AxisZoom() {
            zoomStack = new List<ScaleDouble>(2);
        }

        public bool IsZoomed() {
            return zoomStack.Count > 0;
        }

        /// <summary>
        /// Returns the newest zoom level, or the base Scale when the stack is empty. Callers that
        /// modify CurrentScale therefore change the zoomed copy while zoomed, and the base scale
        /// otherwise.
        /// </summary>
        public override ScaleDouble CurrentScale {
            get {
                if (zoomStack.Count > 0)
                    return zoomStack[zoomStack.Count - 1];
                else
                    return Scale;
            }
        }

        /// <summary>
        /// Zooms relative to what is currently shown. The current scale is cloned, narrowed to the
        /// pixel span and pushed, so each call nests inside the previous zoom and ZoomUndo steps
        /// back exactly one level.
        /// </summary>
        public void Zoom(int pixFrom, int pixTo) {
            ScaleDouble newScale = CurrentScale.Clone();

            newScale.Zoom(pixFrom, pixTo);

            zoomStack.Add(newScale);
        }

        /// <summary>
        /// Pops one level and does nothing when the axis is not zoomed.
        /// </summary>
        public void ZoomUndo() {
            if (zoomStack.Count > 0)
                zoomStack.RemoveAt(zoomStack.Count - 1);
        }

        public void ZoomClear() {
            zoomStack.Clear();
        }
    }

    /// <summary>
    /// Plain configuration record for one value axis. It is filled from the profile store or from
    /// XML and copied into or out of AxisValue.
    /// </summary>
    class AxisValueSettings {
        private AxisValueLabelType labelType;
        private AxisValueColorStyle colorStyle;
        private int customColorIndex;

        public Notation notation;

        // position
        public Position prefPosition;

        public DynValueSettings dynamicZeroLabel;

        // axis
        public ScalingMode mode;
        public double min;
        public double max;
        public DynValueSettings dynamicMin;
        public DynValueSettings dynamicMax;

        public string name;

        // label
        public bool bLabelZero;
        public int decimalPlaces;
        public string positiveSign;

        public bool Flipped;
        public bool ShowAxis;

        /// <summary>
        /// Default stored for positiveSign; it is kept as a keyword rather than an actual sign
        /// character.
        /// </summary>
        const string DefaultPositiveSignKeyword = "nothing";

        /// <summary>
        /// Profile section under which all axis defaults are read and written.
        /// </summary>
        const string section = "AxisValue";

        /// <summary>
        /// Default range limits, used both for the initial min and max and for the defaults of the
        /// dynamic limits.
        /// </summary>
        const double DEF_MIN = -1.0;
        const double DEF_MAX = 1.0;


        /// <summary>
        /// Builds the default name from the number: for example, 3 gives the resource prefix
        /// followed by " 3".
        /// </summary>
        public AxisValueSettings(int number)
            : this(CreateName(number)) {}

        UserString customLabel = UserString.FromString("");

        /// <summary>
        /// dynamicMin and dynamicMax must exist before LoadFromRegistry, because that method writes
        /// into their ChannelId and DefaultValue. Afterwards the name read from the profile is
        /// replaced by the argument. min and max are reset to -1 and 1, since the profile does not
        /// store them, and the zero label starts as a plain 0.0 value.
        /// </summary>
        public AxisValueSettings(string name) {
            dynamicMin = new DynValueSettings(DEF_MIN);
            dynamicMax = new DynValueSettings(DEF_MAX);

            LoadFromRegistry();

            this.name = name;
            this.min = DEF_MIN;
            this.max = DEF_MAX;

            this.dynamicZeroLabel = new DynValueSettings(0.0);
        }

        /// <summary>
        /// Generates a name not yet used in the list, starting from Count + 1 and counting upward.
        /// With two existing entries it tries number 3; if that name is taken it tries 4, and so
        /// on. The empty-name check only forces the first iteration.
        /// </summary>
        public static string CreateName(List<AxisValueSettings> axisValueSettings) {
            string name = string.Empty;
            int number = axisValueSettings.Count + 1;
            while (string.IsNullOrEmpty(name) || NameExists(axisValueSettings, name)) {
                name = CreateName(number);
                number++;
            }
            return name;
        }
        public static string CreateName(int number) {
            return FlexibleDiagram.Properties.Resources.ValueSmallCapital + " " + number.ToString();
        }

        /// <summary>
        /// Uses exact, case-sensitive comparison on the name field and returns false for an empty
        /// list.
        /// </summary>
        public static bool NameExists(List<AxisValueSettings> axisValueSettings, string name) {
            foreach (AxisValueSettings avs in axisValueSettings) {
                if (avs.name == name)
                    return true;
            }
            return false;
        }

        public AxisValueColorStyle ColorStyle {
            get {
                return colorStyle;
            }
            set {
                colorStyle = value;
            }
        }

        public AxisValueLabelType LabelType {
            get {
                return labelType;
            }
            set {
                labelType = value;
            }
        }

        public UserString CustomLabel {
            get {
                return customLabel;
            }
            set {
                customLabel = value;
            }
        }

        public int CustomColorIndex {
            get {
                return customColorIndex;
            }
            set {
                customColorIndex = value;
            }
        }

        public override string ToString() {
            return name;
        }

        /// <summary>
        /// Loads profile defaults into the fields; each read falls back to the given default when
        /// the entry is absent. The zero label, min and max are not part of the profile.
        /// </summary>
        public void LoadFromRegistry() {
            Profiler prof = FlexibleDiagramViewPlugin.Profiler;

            notation = (Notation)prof.ReadProfileInt(section, "notation", (int)Notation.Scientific);

            prefPosition = (Position)prof.ReadProfileInt(section, "position", (int)Position.LeftAbove);

            mode = (ScalingMode)prof.ReadProfileInt(section, "mode", (int)ScalingMode.DynAutoInc);
            dynamicMin.ChannelId = prof.ReadProfileString(section, "dynamicMinChannelID", "");
            dynamicMin.DefaultValue = prof.ReadProfileDouble(section, "dynamicMinDefaultValue", DEF_MIN);
            dynamicMax.ChannelId = prof.ReadProfileString(section, "dynamicMaxChannelID", "");
            dynamicMax.DefaultValue = prof.ReadProfileDouble(section, "dynamicMaxDefaultValue", DEF_MAX);

            name = prof.ReadProfileString(section, "name", FlexibleDiagram.Properties.Resources.DefaultValueAxis);

            bLabelZero = prof.ReadProfileBool(section, "bLabelZero", false);
            // -1 means no fixed precision; FormatZeroLabel treats it as zero decimals.
            decimalPlaces = prof.ReadProfileInt(section, "decimalPlaces", -1);
            positiveSign = prof.ReadProfileString(section, "positiveSign", DefaultPositiveSignKeyword);
            // A true DisplayUnit entry takes precedence and forces the unit label, whatever
            // LabelType holds.
            if (prof.ReadProfileBool(section, "DisplayUnit", false))
                LabelType = AxisValueLabelType.Unit;
            else
                LabelType = (AxisValueLabelType)prof.ReadProfileInt(section, "LabelType", (int)AxisValueLabelType.Number);
            colorStyle = (AxisValueColorStyle)prof.ReadProfileInt(section, "colorStyle", (int)AxisValueColorStyle.Automatic);
            customColorIndex = prof.ReadProfileInt(section, "customColorIndex", 0);

            Flipped = prof.ReadProfileBool(section, "Flipped", false);
            ShowAxis = prof.ReadProfileBool(section, "ShowAxis", true);
        }

        /// <summary>
        /// Writes the current field values as the defaults for axes created later. It uses the same
        /// keys as LoadFromRegistry except DisplayUnit, which is only read; the label type is
        /// always written as LabelType.
        /// </summary>
        public void SaveToRegistry() {
            Profiler prof = FlexibleDiagramViewPlugin.Profiler;

            prof.WriteProfileInt(section, "notation", (int)notation);

            prof.WriteProfileInt(section, "position", (int)prefPosition);

            prof.WriteProfileInt(section, "mode", (int)mode);
            prof.WriteProfileString(section, "name", name);

            prof.WriteProfileBool(section, "bLabelZero", bLabelZero);
            prof.WriteProfileInt(section, "decimalPlaces", decimalPlaces);
            prof.WriteProfileString(section, "positiveSign", positiveSign);
            prof.WriteProfileInt(section, "LabelType", (int)labelType);
            prof.WriteProfileInt(section, "colorStyle", (int)colorStyle);
            prof.WriteProfileInt(section, "customColorIndex", customColorIndex);

            prof.WriteProfileBool(section, "Flipped", Flipped);
            prof.WriteProfileBool(section, "ShowAxis", ShowAxis);

            prof.WriteProfileString(section, "dynamicMinChannelID", dynamicMin.ChannelId);
            prof.WriteProfileDouble(section, "dynamicMinDefaultValue", dynamicMin.DefaultValue);
            prof.WriteProfileString(section, "dynamicMaxChannelID", dynamicMax.ChannelId);
            prof.WriteProfileDouble(section, "dynamicMaxDefaultValue", dynamicMax.DefaultValue);
        }

        // XML
        public static AxisValueSettings LoadFromXml(XmlNode node, int number) {
            // Starting from a registry-initialized record means every element missing from the
            // node keeps its profile default.
            AxisValueSettings settings = new AxisValueSettings(number);

            settings.notation = (Notation)XmlHelper.LoadElementInt(node, "notation", (int)settings.notation);

            settings.prefPosition = (Position)XmlHelper.LoadElementInt(node, "position", (int)settings.prefPosition);

            settings.mode = (ScalingMode)XmlHelper.LoadElementInt(node, "mode", (int)settings.mode);
            settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
            settings.bLabelZero = XmlHelper.LoadElementBool(node, "bLabelZero", settings.bLabelZero);
            // The nested dynamicZeroLabel element is preferred. Otherwise the flat ID and
            // default-value elements are read, and if those are also absent the constructor's 0.0
            // value stays.
            if (node["dynamicZeroLabel"] != null)
                settings.dynamicZeroLabel.LoadFromXml(node["dynamicZeroLabel"]);
            else {
                settings.dynamicZeroLabel.ChannelId = XmlHelper.LoadElementString(node, "dynamicZeroLabelID", settings.dynamicZeroLabel.ChannelId);
                settings.dynamicZeroLabel.DefaultValue = XmlHelper.LoadElementDouble(node, "dynamicZeroLabelDefaultValue", settings.dynamicZeroLabel.DefaultValue);
            }

            // Without a nested dynamicMin element, the flat manualmin value becomes a fixed limit
            // and ChannelId is cleared so no channel drives it. For example, manualmin 2.5 gives a
            // static minimum of 2.5, and with neither element present the minimum is -1.
            if (node["dynamicMin"] != null)
                settings.dynamicMin.LoadFromXml(node["dynamicMin"]);
            else {
                double manualMin = XmlHelper.LoadElementDouble(node, "manualmin", DEF_MIN);
                settings.dynamicMin.ChannelId = string.Empty;
                settings.dynamicMin.DefaultValue = manualMin;
            }
            // Same fallback as the minimum: manualmax becomes a static maximum, defaulting to 1.
            if (node["dynamicMax"] != null)
                settings.dynamicMax.LoadFromXml(node["dynamicMax"]);
            else {
                double manualMax = XmlHelper.LoadElementDouble(node, "manualmax", DEF_MAX);
                settings.dynamicMax.ChannelId = string.Empty;
                settings.dynamicMax.DefaultValue = manualMax;
            }

            settings.decimalPlaces = XmlHelper.LoadElementInt(node, "decimalPlaces", settings.decimalPlaces);
            settings.positiveSign = XmlHelper.LoadElementString(node, "positiveSign", settings.positiveSign);
            settings.labelType = (AxisValueLabelType)XmlHelper.LoadElementInt(node, "LabelType", (int)settings.LabelType);
            // CustomLabel is loaded through the record's UserString only when the element exists;
            // otherwise it stays as the empty string it was created with.
            XmlNode loadNode = node["CustomLabel"];
            if (loadNode != null) {
                settings.CustomLabel.LoadFromXml(loadNode);
            }
            settings.ColorStyle = (AxisValueColorStyle)XmlHelper.LoadElementInt(node, "colorStyle", (int)settings.ColorStyle);
            settings.CustomColorIndex = XmlHelper.LoadElementInt(node, "customColorIndex", settings.CustomColorIndex);

            settings.Flipped = XmlHelper.LoadElementBool(node, "Flipped", settings.Flipped);
            settings.ShowAxis = XmlHelper.LoadElementBool(node, "ShowAxis", settings.ShowAxis);

            // min and max are not read from the node, so they keep the constructor's -1 and 1.
            return settings;
        }

        /// <summary>
        /// Writes elements under the names LoadFromXml reads, with the three dynamic values as
        /// nested elements, which is the form LoadFromXml prefers over the flat ones.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut) {
            XmlHelper.AddElement(xmlOut, "notation", (int)notation);
            XmlHelper.AddElement(xmlOut, "position", (int)prefPosition);

            XmlHelper.AddElement(xmlOut, "mode", (int)mode);
            XmlHelper.AddElement(xmlOut, "min", min);
            XmlHelper.AddElement(xmlOut, "max", max);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "bLabelZero", bLabelZero);
            xmlOut.WriteStartElement("dynamicZeroLabel");
            dynamicZeroLabel.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("dynamicMin");
            dynamicMin.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("dynamicMax");
            dynamicMax.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "decimalPlaces", decimalPlaces);
            XmlHelper.AddElement(xmlOut, "positiveSign", positiveSign);
            XmlHelper.AddElement(xmlOut, "LabelType", (int)labelType);
            customLabel.SaveToXml(xmlOut, "CustomLabel");
            XmlHelper.AddElement(xmlOut, "colorStyle", (int)colorStyle);
            XmlHelper.AddElement(xmlOut, "customColorIndex", customColorIndex);

            XmlHelper.AddElement(xmlOut, "Flipped", Flipped);
            XmlHelper.AddElement(xmlOut, "ShowAxis", ShowAxis);
        }
    }



    /// <summary>
    /// Concrete value axis. It holds its own copies of the settings, three DynValue objects (zero
    /// label, manual minimum and maximum) configured against the view's provider, and a linear
    /// scale whose Scaled event refreshes the view's manual-scale button.
    /// </summary>
    class AxisValue : AxisZoom {
        // basic axis value settings
        private ScaleDouble scale;
        private string name;
        private bool bLabelZero;
        private int decimalPlaces;
        private string positiveSign;
        private bool bFlipped;
        private bool bShowAxis;
        private AxisValueColorStyle colorStyle;
        private int customColorIndex;

        public string labelZero;
        public AxisValueLabelType labelType;
        public UserString customLabel = UserString.FromString("");
        
        // misc
        private Manager manager;
        private AxisLayout layout;
        private AxisValueControl control;

        // group axis settings
        private ScalingMode mode;
        private Position prefPos;

        /// <summary>
        /// Last limits applied in manual mode, with NaN meaning none. Because NaN never compares
        /// equal, the first AdvanceTime in manual mode always applies the range.
        /// </summary>
        private double previousDynamicMin = Double.NaN;
        private double previousDynamicMax = Double.NaN;
        /// <summary>
        /// Makes the first DynAutoScale call a full AutoScale, so the dynamic modes start from the
        /// data range rather than from the initial range.
        /// </summary>
        private bool firstDynScale = true;

        private DynValue dynamicZeroLabel;
        private DynValueSettings dynamicZeroLabelSettings;
        private DynValue dynamicMin;
        private DynValueSettings dynamicMinSettings;
        private DynValue dynamicMax;
        private DynValueSettings dynamicMaxSettings;

        /// <summary>
        /// Builds the axis from profile defaults. Each DynValueSettings is cloned so the axis owns
        /// its copy, and a DynValue is then configured against the view's provider. The scale is
        /// linear and bounded only by double.MinValue and double.MaxValue, with the record's
        /// initial range of -1 to 1. The layout position comes from the layout manager for the
        /// preferred position.
        /// </summary>
        public AxisValue(Manager manager, int colorIndex, int number) {
            this.manager = manager;
            this.control = new AxisValueControl(this);

            // load defaults from registry first
            AxisValueSettings settings = new AxisValueSettings(number);

            // cache some things
            LayoutManager lm = manager.LayoutManager;

            mode = settings.mode;
            prefPos = settings.prefPosition;
            name = settings.name;
            bLabelZero = settings.bLabelZero;
            decimalPlaces = settings.decimalPlaces;
            positiveSign = settings.positiveSign;
            colorStyle = settings.ColorStyle;
            customColorIndex = settings.CustomColorIndex;
            bFlipped = settings.Flipped;
            bShowAxis = settings.ShowAxis;
            labelType = settings.LabelType;
            customLabel = settings.CustomLabel;
            dynamicZeroLabelSettings = settings.dynamicZeroLabel.Clone();
            dynamicZeroLabel = new DynValue();
            dynamicZeroLabel.ApplyConfiguration(dynamicZeroLabelSettings, manager.View.Provider, null);
            dynamicMinSettings = settings.dynamicMin.Clone();
            dynamicMin = new DynValue();
            dynamicMin.ApplyConfiguration(dynamicMinSettings, manager.View.Provider, null);
            dynamicMaxSettings = settings.dynamicMax.Clone();
            dynamicMax = new DynValue();
            dynamicMax.ApplyConfiguration(dynamicMaxSettings, manager.View.Provider, null);

            this.scale = ScaleDouble.Create(ScaleType.Linear, double.MinValue, double.MaxValue, settings.min, settings.max);
            this.scale.Scaled += OnScaled;

            this.layout = new AxisValueLayout(this,
                lm.ValueAlign, lm.GetValuePos(prefPos), this.bFlipped,
                settings.notation, colorIndex);
        }

        /// <summary>
        /// Removes the three dynamic values from the provider they were configured against.
        /// </summary>
        public override void Dispose() {
            this.dynamicZeroLabel?.Remove(this.manager.View.Provider);
            this.dynamicMin?.Remove(this.manager.View.Provider);
            this.dynamicMax?.Remove(this.manager.View.Provider);
        }

        /// <summary>
        /// Takes a snapshot of the current state as a settings record. The record's constructor
        /// reads the profile, but the initializer overwrites every field. The position comes from
        /// the layout rather than prefPos, and min and max come from the base scale, so a zoom is
        /// not captured. The dynamic settings are cloned, while CustomLabel is shared by reference.
        /// </summary>
        public AxisValueSettings CreateSettings() {
            AxisValueSettings settings = new AxisValueSettings(0) {
                mode = mode,
                prefPosition = layout.Position,
                min = scale.Min,
                max = scale.Max,
                notation = layout.Notation,
                name = name,
                bLabelZero = bLabelZero,
                decimalPlaces = this.DecimalPlaces,
                positiveSign = this.PositiveSign,
                dynamicZeroLabel = dynamicZeroLabelSettings.Clone(),
                dynamicMin = dynamicMinSettings.Clone(),
                dynamicMax = dynamicMaxSettings.Clone(),
                ColorStyle = colorStyle,
                CustomColorIndex = customColorIndex,
                LabelType = labelType,
                CustomLabel = customLabel,
                Flipped = bFlipped,
                ShowAxis = bShowAxis
            };
            return settings;
        }

        /// <summary>
        /// Applies a settings record to the live axis and reports through actions whether a full
        /// layout is needed. A notation change re-lays out the axis: if DoLayout returns true a
        /// full diagram layout is requested, otherwise only this control is repainted.
        /// </summary>
        public void ApplySettings(AxisValueSettings settings, SettingsActions actions) {
            if (settings.notation != this.layout.Notation) {
                this.layout.Notation = settings.notation;
                using (Graphics g = this.control.CreateGraphics()) {
                    if (this.layout.DoLayout(g)) {
                        actions.FullLayout = true;
                    }
                    else {
                        this.control.Invalidate();
                    }
                }
            }

            this.name = settings.name;
            this.bLabelZero = settings.bLabelZero;
            // Settings are cloned before configuring, so later edits to the passed record do not
            // reach the axis.
            dynamicZeroLabelSettings = settings.dynamicZeroLabel.Clone();
            dynamicZeroLabel.ApplyConfiguration(dynamicZeroLabelSettings, manager.View.Provider, null);
            dynamicMinSettings = settings.dynamicMin.Clone();
            dynamicMin.ApplyConfiguration(dynamicMinSettings, manager.View.Provider, null);
            dynamicMaxSettings = settings.dynamicMax.Clone();
            dynamicMax.ApplyConfiguration(dynamicMaxSettings, manager.View.Provider, null);

            this.decimalPlaces = settings.decimalPlaces;
            this.positiveSign = settings.positiveSign;
            // Recomputed here because decimalPlaces may just have changed.
            this.labelZero = this.FormatZeroLabel(dynamicZeroLabel.CurrentValue);
            this.colorStyle = settings.ColorStyle;
            this.customColorIndex = settings.CustomColorIndex;
            labelType = settings.LabelType;
            customLabel = settings.CustomLabel;
            this.bFlipped = settings.Flipped;
            this.bShowAxis = settings.ShowAxis;
            this.layout.Flipped = this.bFlipped;

            // Rescales when the mode changes, and on every apply while in manual mode. Manual mode
            // uses the limits stored by AdvanceTime, while the dynamic modes fit the range to the
            // current data.
            if (this.mode != settings.mode || settings.mode == ScalingMode.Manual) {
                this.mode = settings.mode;
                if (this.mode == ScalingMode.Manual)
                    ManualScale();
                else
                    DynAutoScale(DateTime.Now.Ticks);
                using (Graphics g = this.control.CreateGraphics()) {
                    if (this.layout.DoLayout(g)) {
                        actions.FullLayout = true;
                    }
                    else {
                        this.control.Invalidate();
                    }
                }
            }

            // A new preferred position moves the axes through the axis manager and always requests
            // a full layout.
            if (this.prefPos != settings.prefPosition) {
                this.prefPos = settings.prefPosition;
                manager.AcManager.UpdatePositions();
                actions.FullLayout = true;
            }
        }

        /// <summary>
        /// Sets the layout label according to the label type. Unit takes the unit of the first
        /// curve channel with a non-empty unit, walking the axis's curve items in order. Custom
        /// resolves the user string against the host. Any other type gives an empty label.
        /// </summary>
        public void UpdateLabel() {
            string newLabel = string.Empty;
            if (this.labelType == AxisValueLabelType.Unit) {
                List<IItem> items = this.manager.AcManager.GetItems(this);
                string unit = string.Empty;
                // Set to true once a unit is found, so that the outer loop stops as well.
                bool first = false;
                foreach (IItem item in items) {
                    if (first)
                        break;
                    if (item is ItemCurve item2) {
                        foreach (var ch in item2.CurveChannels) {
                            if (!string.IsNullOrEmpty(ch.Channel.Unit)) {
                                unit = ch.Channel.Unit;
                                first = true;
                                break;
                            }
                        }
                    }
                }
                newLabel = unit;
            } else if (this.labelType == AxisValueLabelType.Custom) {
                newLabel = this.customLabel.Resolve(this.manager.View.Host);
            }
            this.layout.Label = newLabel;
        }


        /// <summary>
        /// Called on each time step. When the zero label is enabled, it refreshes that value and
        /// its formatting. In manual mode it reads the dynamic min and max and applies them only
        /// when either differs from the last applied pair. Any change triggers a layout and a
        /// repaint.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos) {
            bool update = false;
            if (this.bLabelZero) {
                this.dynamicZeroLabel.UpdateValue(advanceInfos);
                this.labelZero = this.FormatZeroLabel(dynamicZeroLabel.CurrentValue);
                this.scale.FormatWithPrecision(this, this.decimalPlaces);
                update = true;
            }
            if (this.mode == ScalingMode.Manual) {
                dynamicMin.UpdateValue(advanceInfos);
                double min = dynamicMin.CurrentValue;
                dynamicMax.UpdateValue(advanceInfos);
                double max = dynamicMax.CurrentValue;
                if (min != previousDynamicMin || max != previousDynamicMax) {
                    previousDynamicMin = min;
                    previousDynamicMax = max;
                    // Applied to CurrentScale, so while zoomed the zoomed copy takes the new range
                    // rather than the base scale.
                    this.CurrentScale.SetRange(min, max);
                    update = true;
                }
            }
            if (update) {
                this.manager.LayoutManager.DoLayout();
                this.control.Invalidate();
            }
        }

        /// <summary>
        /// Produces fixed-point text using decimalPlaces in the current culture. For example,
        /// 3.14159 with 2 places gives "3.14". Any negative setting uses "f0", so 3.14159 becomes
        /// "3".
        /// </summary>
        public string FormatZeroLabel(double value) {
            return value.ToString("f" + (this.decimalPlaces > -1 ? this.decimalPlaces.ToString() : "0"));
        }

        /// <summary>
        /// Appends the channel IDs this axis depends on; empty IDs are skipped and duplicates are
        /// not filtered.
        /// </summary>
        public void GetChannels(List<string> channels) {
            if (!string.IsNullOrEmpty(dynamicZeroLabel.ChannelId))
                channels.Add(dynamicZeroLabel.ChannelId);
            if (!string.IsNullOrEmpty(dynamicMin.ChannelId))
                channels.Add(dynamicMin.ChannelId);
            if (!string.IsNullOrEmpty(dynamicMax.ChannelId))
                channels.Add(dynamicMax.ChannelId);
        }

        public int DecimalPlaces {
            get {
                return this.decimalPlaces;
            }
        }

        public string PositiveSign {
            get {
                return this.positiveSign;
            }
        }

        public override Manager Manager {
            get { return this.manager; }
        }

        public override ScaleDouble Scale {
            get { return this.scale; }
        }

        public override AxisLayout Layout {
            get { return this.layout; }
        }

        public override AxisControl Control {
            get { return this.control; }
        }

        public override Position PrefPos {
            get { return this.prefPos; }
        }

        public override bool IsAlone() {
            return this.manager.AcManager.IsAlone(this);
        }

        public override bool AllowMouseEvents() {
            return this.manager.View.AllowInteraction;
        }

        /// <summary>
        /// Fits the current scale to the data with a margin. After the range is set to the data
        /// extremes, the pixel positions from PixelPastMin(10) and PixelPastMax(10) are transformed
        /// back into values and become the limits. Returns false without any change when no active
        /// item supplies extremes; otherwise returns whether min or max moved.
        /// </summary>
        public override bool AutoScale() {
            double vMin, vMax;
            this.GetVisibleExtremes(out vMin, out vMax);
            if (double.IsInfinity(vMin) || double.IsInfinity(vMax))
                return false;

            ScaleDouble scale = this.CurrentScale;

            double oldMin = scale.Min;
            double oldMax = scale.Max;

            scale.SetRange(vMin, vMax);

            vMin = scale.TransformToScale(this.control.PixelPastMin(10));
            vMax = scale.TransformToScale(this.control.PixelPastMax(10));

            scale.SetRange(vMin, vMax);

            return oldMin != scale.Min || oldMax != scale.Max;
        }

        public string Name {
            get { return this.name; }
        }

        /// <summary>
        /// Builds an axis from XML. The constructor's registry-based setup is overridden field by
        /// field, and a new scale is created from the record's min and max and hooked to OnScaled.
        /// The record is local, so its DynValueSettings are taken over without cloning.
        /// </summary>
        public static AxisValue LoadFromXml(XmlNode node, Manager manager, int number) {
            AxisValueSettings settings = AxisValueSettings.LoadFromXml(node, number);

            AxisValue loaded = new AxisValue(manager, 0, number);
            loaded.scale = ScaleDouble.Create(ScaleType.Linear, double.MinValue, double.MaxValue, settings.min, settings.max);
            loaded.scale.Scaled += loaded.OnScaled;

            loaded.mode = settings.mode;
            // Manual mode clears firstDynScale, so a later switch to a dynamic mode starts without
            // the initial full AutoScale.
            if (settings.mode == ScalingMode.Manual)
                loaded.firstDynScale = false;

            loaded.layout.Notation = settings.notation;

            loaded.layout.Position = settings.prefPosition;
            loaded.prefPos = settings.prefPosition;

            loaded.name = settings.name;
            loaded.dynamicZeroLabelSettings = settings.dynamicZeroLabel;
            loaded.dynamicZeroLabel.ApplyConfiguration(settings.dynamicZeroLabel, manager.View.Provider, null);
            loaded.dynamicMinSettings = settings.dynamicMin;
            loaded.dynamicMin.ApplyConfiguration(settings.dynamicMin, manager.View.Provider, null);
            loaded.dynamicMaxSettings = settings.dynamicMax;
            loaded.dynamicMax.ApplyConfiguration(settings.dynamicMax, manager.View.Provider, null);
            loaded.bLabelZero = settings.bLabelZero;
            loaded.decimalPlaces = settings.decimalPlaces;
            loaded.positiveSign = settings.positiveSign;
            loaded.colorStyle = settings.ColorStyle;
            loaded.customColorIndex = settings.CustomColorIndex;
            loaded.labelType = settings.LabelType;
            loaded.customLabel = settings.CustomLabel;
            loaded.bFlipped = settings.Flipped;
            loaded.layout.Flipped = settings.Flipped;
            loaded.bShowAxis = settings.ShowAxis;
            return loaded;
        }

        /// <summary>
        /// Saves through a settings snapshot, so the XML layout is defined only in
        /// AxisValueSettings.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut) {
            AxisValueSettings settings = this.CreateSettings();
            settings.SaveToXml(xmlOut);
        }

        public AxisValueColorStyle ColorStyle { get { return colorStyle; } }
        public int CustomColorIndex { get { return customColorIndex; } }
        public ScalingMode Mode { get { return mode; } }

        public int ColorIndex {
            get { return this.layout.ColorIndex; }
            set {
                this.layout.ColorIndex = value;
            }
        }

        /// <summary>
        /// Computes the union of the extremes of the active curves and XY pairs attached to this
        /// axis. Because it starts at positive and negative infinity, both values stay infinite
        /// when no item contributes, and callers treat that as the no-data signal.
        /// </summary>
        void GetVisibleExtremes(out double vMin, out double vMax) {
            vMin = double.PositiveInfinity;
            vMax = double.NegativeInfinity;

            foreach (IItem item in manager.AcManager.GetItems(this)) {
                double tmpMin, tmpMax;

                if (item is ItemCurve curve && item.IsActive()) {
                    curve.GetVisibleExtremes(out tmpMin, out tmpMax, true);
                    vMin = Math.Min(vMin, tmpMin);
                    vMax = Math.Max(vMax, tmpMax);
                } else if (item is ItemXYPair xyPair && item.IsActive()) {
                    xyPair.GetVisibleExtremes(out tmpMin, out tmpMax);
                    vMin = Math.Min(vMin, tmpMin);
                    vMax = Math.Max(vMax, tmpMax);
                }
            }
        }

        /// <summary>
        /// Rescales automatically in the dynamic modes and returns whether the base scale changed.
        /// The first call after creation delegates to AutoScale; later calls work on the base
        /// Scale, not on a zoomed copy.
        /// </summary>
        public bool DynAutoScale(long localTimeRef) {
            if (mode == ScalingMode.Manual)
                return false;

            double vMin, vMax;
            this.GetVisibleExtremes(out vMin, out vMax);
            if (double.IsInfinity(vMin) || double.IsInfinity(vMax))
                return false;

            if (firstDynScale) {
                firstDynScale = false;
                return AutoScale();
            }

            double oldMin = scale.Min;
            double oldMax = scale.Max;
            // Widens a near-flat range: with vMin = vMax = 5 the span 0 is less than 5, so vMax
            // becomes 5.000005. When both are 0 the test 0 < 0 fails and the range stays as it is.
            if ((vMax - vMin) * 1000000 < Math.Abs(vMin)) {
                vMax = vMin + 0.000001 * Math.Abs(vMin);
            }

            scale.SetRange(vMin, vMax);

            vMin = scale.TransformToScale(this.control.PixelPastMin(10));
            vMax = scale.TransformToScale(this.control.PixelPastMax(10));

            // DynAutoInc only grows the range: an old range of 0 to 10 combined with a new margin
            // range of 2 to 12 gives 0 to 12.
            if (mode == ScalingMode.DynAutoInc) {
                vMin = Math.Min(oldMin, vMin);
                vMax = Math.Max(oldMax, vMax);
                scale.SetRange(vMin, vMax);
            }

            return scale.Min != oldMin || scale.Max != oldMax;
        }


        /// <summary>
        /// Applies the limits stored by AdvanceTime to the current scale, then resets them to NaN
        /// so the next AdvanceTime in manual mode applies its values again even if they are
        /// unchanged. Returns false when no finite pair is stored.
        /// </summary>
        public bool ManualScale() {
            if (DoubleEx.IsNaNOrInfinity(previousDynamicMin) || DoubleEx.IsNaNOrInfinity(previousDynamicMax))
                return false;
            this.CurrentScale.SetRange(this.previousDynamicMin, this.previousDynamicMax);
            this.previousDynamicMax = double.NaN;
            this.previousDynamicMin = double.NaN;
            return true;
        }

        public bool CanManualScale() {
            return mode == ScalingMode.Manual;
        }

        public bool Flipped {
            get { return this.bFlipped; }
        }

        /// <summary>
        /// Every Scaled event from the scale refreshes the view's manual-scale button.
        /// </summary>
        private void OnScaled(object obj, EventArgs e) {
            this.manager.View.UpdateBtnManualScale();
        }
    }
}
