using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>The unit tables the PADU and UCO pages offer in a signal's unit cell.</summary>
    public static class XmlUCODescriptor
    {
        internal static readonly string[] FrequencyUnits = { "Hz", "kHz", "1/min" };
        internal static readonly string[] PeriodUnits = { "s", "ms", "us" };

        /// <summary>The units of a frequency and/or of a period.</summary>
        public static string[] GetFrequencyUnitTable(bool frequency, bool period)
        {
            List<string> units = new List<string>();
            if (frequency) units.AddRange(FrequencyUnits);
            if (period) units.AddRange(PeriodUnits);
            return units.ToArray();
        }

        /// <summary>The units the signals of a unit's module have (none without a unit).</summary>
        public static string[] GetUnitTable(UnitConfiguration unit)
        {
            List<string> units = new List<string>();
            if (unit == null || unit.Module == null)
                return units.ToArray();
            foreach (iocbap signal in unit.Module.iocj(iocahb.All, true))
                if (!string.IsNullOrEmpty(signal.Unit) && !units.Contains(signal.Unit))
                    units.Add(signal.Unit);
            return units.ToArray();
        }
    }
}
