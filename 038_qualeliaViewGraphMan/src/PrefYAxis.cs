/*
 * Holds the y-axis preferences: number notation, scale mode with manual minimum and maximum,
 * manual tick layout, and unit, flip and log flags. These are filled from a GraphConfig.AxisY
 * object through Load, or read from and written to the profile section given at construction. The
 * manual minimum and maximum are PrefDynamicValue objects stored in subsections named by appending
 * a backslash and a suffix to the section. PrefYAxis2D adds two zone values and extends both
 * profile methods by calling the base first.
 */
using System;

using qualelia.View.GraphMan.Utility;
using qualelia.HD.Common;

namespace qualelia.View.GraphMan
{
    [Serializable]
    public class PrefYAxis
    {
        public Common.ScientificMode DisplayMode;
        public ScaleModeEnum ScaleMode;
        public PrefDynamicValue ManualScaleMin;
        public PrefDynamicValue ManualScaleMax;

        public bool UseManualTicks;
        public double ManualTickReference;
        public double ManualTickMajorStep;
        public int ManualTickNrMinor;
        public bool ShowMinorTickGridLines;

        public bool ShowUnit;
        public bool FlipScale;
        /// <summary>
        /// Filled only by Load(cfg); LoadFromRegistry and SaveToRegistry leave it as it is.
        /// </summary>
        public bool Logarithmic;

        /// <summary>
        /// Profile section for the flat keys; the two limits use subsections built from it.
        /// </summary>
        protected string section;

        //
        // Constructor and destructor
        //
        public PrefYAxis(string section)
        {
            this.section = section;
            // Limits start at -10200 and +10200 and the scale mode at DynamicAutoIncrOnly;
            // LoadFromRegistry keeps that mode when no value is stored, as it passes the current
            // mode as fallback.
            ManualScaleMin = new PrefDynamicValue(-10200.0);
            ManualScaleMax = new PrefDynamicValue(+10200.0);
            ScaleMode = ScaleModeEnum.DynamicAutoIncrOnly;
        }

        //
        // Methods
        //
        /// <summary>
        /// Clone the preference object
        /// </summary>
        /// <returns>The cloned object</returns>
        public PrefYAxis Clone()
        {
            // Uses as rather than a cast, so a helper result of another type becomes null instead
            // of throwing.
            return CloneHelper.Clone(this) as PrefYAxis;
        }

        /// <summary>
        /// Copies every field from the config object; the limits get new PrefDynamicValue objects
        /// instead of updating the existing ones, and a null cfg throws on the first read.
        /// </summary>
        public void Load(qualelia.HD.Common.GraphConfig.AxisY cfg)
        {
            DisplayMode = cfg.Notation;
            ScaleMode = cfg.Scale;
            ManualScaleMin = new PrefDynamicValue(cfg.ManualMin);
            ManualScaleMax = new PrefDynamicValue(cfg.ManualMax);

            UseManualTicks = cfg.UseLayout;
            ManualTickReference = cfg.LayoutStart;
            ManualTickMajorStep = cfg.LayoutMajorStep;
            ManualTickNrMinor = cfg.LayoutMinorNr;
            ShowMinorTickGridLines = cfg.LayoutMinorLines;

            ShowUnit = cfg.ShowUnit;
            FlipScale = cfg.Flipped;
            Logarithmic = cfg.Logarithmic;
        }

        /// <summary>
        /// Load from registry
        /// </summary>
        public virtual void LoadFromRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            DisplayMode = (Common.ScientificMode)profiler.ReadProfileInt(section, "DisplayMode", (int)(Common.ScientificMode.SI));
            // The scale mode is kept under the key AutoScale.
            ScaleMode = (ScaleModeEnum)profiler.ReadProfileInt(section, "AutoScale", (int)ScaleMode);
            // Each limit is read through its existing object from its own subsection, the section
            // followed by a backslash and the limit's name.
            ManualScaleMin.LoadFromRegistry(section + @"\ManualScaleMin");
            ManualScaleMax.LoadFromRegistry(section + @"\ManualScaleMax");

            UseManualTicks = profiler.ReadProfileBool(section, "UseManualTicks", false);
            ManualTickReference = profiler.ReadProfileDouble(section, "ManualTickReference", 0.0);
            ManualTickMajorStep = profiler.ReadProfileDouble(section, "ManualTickMajorStep", 1000.0);
            ManualTickNrMinor = profiler.ReadProfileInt(section, "ManualTickNrMinor", 0);
            ShowMinorTickGridLines = profiler.ReadProfileBool(section, "ShowMinorTickGridLines", false);

            ShowUnit = profiler.ReadProfileBool(section, "ShowUnit", false);
            FlipScale = profiler.ReadProfileBool(section, "FlipScale", false);
        }

        /// <summary>
        /// Save to registry
        /// </summary>
        public virtual void SaveToRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            profiler.WriteProfileInt(section, "DisplayMode", (int)DisplayMode);
            // ScaleMode is written as the decimal string of its integer value.
            profiler.WriteProfileString(section, "AutoScale", ((int)ScaleMode).ToString());
            ManualScaleMin.SaveToRegistry(section + @"\ManualScaleMin");
            ManualScaleMax.SaveToRegistry(section + @"\ManualScaleMax");

            profiler.WriteProfileBool(section, "UseManualTicks", UseManualTicks);
            profiler.WriteProfileDouble(section, "ManualTickReference", ManualTickReference);
            profiler.WriteProfileDouble(section, "ManualTickMajorStep", ManualTickMajorStep);
            profiler.WriteProfileInt(section, "ManualTickNrMinor", ManualTickNrMinor);
            profiler.WriteProfileBool(section, "ShowMinorTickGridLines", ShowMinorTickGridLines);

            profiler.WriteProfileBool(section, "ShowUnit", ShowUnit);
            profiler.WriteProfileBool(section, "FlipScale", FlipScale);
        }
    }//eoc

    [Serializable]
    public class PrefYAxis2D : PrefYAxis
    {
        public double FirstZone;
        public double ZoneWidth;
        public PrefYAxis2D(string section)
            : base(section)
        {
            // Constructor defaults equal the load fallbacks used below.
            FirstZone = 0.0;
            ZoneWidth = 1.0;
        }

        /// <summary>
        /// Load from registry
        /// </summary>
        public override void LoadFromRegistry()
        {
            // Base keys first, then the two zone values from the same section.
            base.LoadFromRegistry();

            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            FirstZone = profiler.ReadProfileDouble(section, "FirstZone", 0.0);
            ZoneWidth = profiler.ReadProfileDouble(section, "ZoneWidth", 1.0);
        }

        /// <summary>
        /// Save to registry
        /// </summary>
        public override void SaveToRegistry()
        {
            // Same order as the load: base keys, then the zone values.
            base.SaveToRegistry();

            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            profiler.WriteProfileDouble(section, "FirstZone", FirstZone);
            profiler.WriteProfileDouble(section, "ZoneWidth", ZoneWidth);
        }


    }//eoc
}//end of namespace
