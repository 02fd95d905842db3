using System;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    /// <summary>
    /// The value axis and curves of a slave window: one value axis, and per curve its settings;
    /// curveIds[i] is the id of slaveCurveSettingsList[i].
    /// </summary>
    public class SlaveAcSettings
    {
        public AxisValueSettings slaveAxisValueSettings;
        public List<SlaveCurveSettings> slaveCurveSettingsList = new List<SlaveCurveSettings>();
        public List<Guid> curveIds = new List<Guid>();
    }

    public class SpectrumSlaveAcSettings : SlaveAcSettings
    {
        /// <summary>Dynamic autoscaling also takes the band event limits into the visible range.</summary>
        public bool ShowEventsOnDynamicAutoscale;
    }

    /// <summary>Which statistics of the last calculation the time slave labels beside its curves.</summary>
    public class TimeSlaveAcSettings : SlaveAcSettings
    {
        public bool showAverage = true;
        public bool showMin = true;
        public bool showMax = true;
        public bool showRMS = true;
        public bool showCrest = true;
    }

    public class SliceSlaveAcSettings : SlaveAcSettings
    {
    }

    public class ScatterSlaveAcSettings : SlaveAcSettings
    {
    }
}
