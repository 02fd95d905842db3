/*
 * Holds the time-axis preferences and loads and saves them under a profile section given at
 * construction. These are the visible range in seconds, scrolling, date display, range unit and
 * zoom-button options. PrefHdAxis extends it with length-axis settings, calling the base load or
 * save first and then handling its own keys in the same section. Its nested button options are
 * stored under a separate name. Several keys use the values set in the constructors as their load
 * fallbacks.
 */
using System;

using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Class to save preferences of time-range
    /// </summary>
    [Serializable]
    public class PrefTimeAxis
    {
        /// <summary>
        /// Visible time range in seconds; Range returns it as a TimeSpan and the load fallback is
        /// 40.
        /// </summary>
        public double Seconds;
        public bool Scrolling;

        public bool ShowDate;
        public bool TwoDigitYears;

        /// <summary>
        /// Set to Seconds by the constructor and by the load fallback.
        /// </summary>
        public TimeAxis.RangeUnit Unit;
        /// <summary>
        /// Created by the constructor; both registry methods hand it the section and the fixed name
        /// XAxisZoomButtonOptions to store its own values.
        /// </summary>
        public AxisZoomButtonOptions xAxisZoomButtonOptions;

        protected string section;

        //
        // Constructor and destructor
        //
        public PrefTimeAxis(string section)
        {
            this.section = section;
            Unit = TimeAxis.RangeUnit.Seconds;
            xAxisZoomButtonOptions = new AxisZoomButtonOptions();
        }

        //
        // Properties
        //

        /// <summary>
        /// The time range equivalent of the seconds
        /// </summary>
        public TimeSpan Range => TimeSpan.FromSeconds(Seconds);

        //
        // Methods
        //

        /// <summary>
        /// Clone the preference object
        /// </summary>
        /// <returns>The cloned object</returns>
        public PrefTimeAxis Clone()
        {
            return (PrefTimeAxis)CloneHelper.Clone(this);
        }

        /// <summary>
        /// Load from registry
        /// </summary>	
        public virtual void LoadFromRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            Seconds = profiler.ReadProfileDouble(section, "TimeRange", 40.0);
            Scrolling = profiler.ReadProfileBool(section, "Scrolling", true);

            // These two fallbacks are the current values, so a missing key leaves them as they
            // were, false on a fresh object.
            ShowDate = profiler.ReadProfileBool(section, "ShowDate", ShowDate);
            TwoDigitYears = profiler.ReadProfileBool(section, "TwoDigitYears", TwoDigitYears);

            xAxisZoomButtonOptions.LoadFromRegistry(section, "XAxisZoomButtonOptions");

            Unit = (TimeAxis.RangeUnit)profiler.ReadProfileInt(section, "Unit", (int)(TimeAxis.RangeUnit.Seconds));
        }

        /// <summary>
        /// Save to registry
        /// </summary>
        public virtual void SaveToRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            profiler.WriteProfileDouble(section, "TimeRange", Seconds);
            profiler.WriteProfileBool(section, "Scrolling", Scrolling);

            profiler.WriteProfileBool(section, "ShowDate", ShowDate);
            profiler.WriteProfileBool(section, "TwoDigitYears", TwoDigitYears);

            xAxisZoomButtonOptions.SaveToRegistry(section, "XAxisZoomButtonOptions");

            profiler.WriteProfileInt(section, "Unit", (int)Unit);
        }
    }//eoc

    [Serializable]
    public class PrefHdAxis : PrefTimeAxis
    {
        public int LengthGapPx;
        public string LengthUnit;
        public double LengthSpan;
        public PlrLengthScrollMode ScrollMode;
        public double LengthIncrement;
        public AxisZoomButtonOptions LengthButtonOptions;

        public PrefHdAxis(string section)
            : base(section)
        {
            // These values become the load fallbacks for their keys, since LoadFromRegistry passes
            // each field's current value as its default.
            ScrollMode = PlrLengthScrollMode.Scroll;
            LengthIncrement = 10;
            LengthButtonOptions = new AxisZoomButtonOptions();
            LengthButtonOptions.PanStep = -1000;
            LengthButtonOptions.PanLargeStep = -10000;
            LengthSpan = 500000;
            LengthUnit = "m";
            LengthGapPx = 9;

        }

        public override void LoadFromRegistry()
        {
            // The base keys are read first from the same section, so the length keys must use
            // names distinct from them.
            base.LoadFromRegistry();
            LengthSpan = Util.Profiler.ReadProfileDouble(section, "LengthSpan", LengthSpan);
            LengthUnit = Util.Profiler.ReadProfileString(section, "LengthUnit", LengthUnit);
            LengthGapPx = Util.Profiler.ReadProfileInt(section, "LengthGapPx", LengthGapPx);

            ScrollMode = (PlrLengthScrollMode)Util.Profiler.ReadProfileInt(section, "ScrollMode", (int)ScrollMode);
            LengthIncrement = Util.Profiler.ReadProfileDouble(section, "LengthIncrement", LengthIncrement);
            // Button options for the length axis are stored under their own name, separate from
            // the base class's XAxisZoomButtonOptions.
            LengthButtonOptions.LoadFromRegistry(section, "LengthButtonOptions");


        }

        public override void SaveToRegistry()
        {
            // Writes in the same order as the load: base keys first, then the length keys.
            base.SaveToRegistry();
            Util.Profiler.WriteProfileDouble(section, "LengthSpan", LengthSpan);
            Util.Profiler.WriteProfileString(section, "LengthUnit", LengthUnit);
            Util.Profiler.WriteProfileInt(section, "LengthGapPx", LengthGapPx);

            Util.Profiler.WriteProfileInt(section, "ScrollMode", (int)ScrollMode);
            Util.Profiler.WriteProfileDouble(section, "LengthIncrement", LengthIncrement);
            LengthButtonOptions.SaveToRegistry(section, "LengthButtonOptions");
        }

    }//class
}
