/*
 * Describes one condition parameter: the input it reads, its name, a Min to Max range split into
 * zones, a tolerance, optional lower and upper zones, and optionally a custom list of zone
 * borders. With custom borders on, the border list sets the zone count and the range: n borders
 * give n-1 zones, and Min and Max become the smallest and largest border. Most setters store
 * values directly; only NrZones and EnableCustomZoneBorders reshape the border list. Clone copies
 * all fields into its own border list, and EqualsNotOverride compares every field, with borders
 * compared in order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public class ConditionParameter
    {
        private int inputIndex = -1;
        private string name = "";
        private double min;
        private double max;
        public const double MinDefault = 0;
        public const double MaxDefault = 10;
        private int nrZones = 10;
        public const int NrZonesDefault = 10;
        public const int NrZonesMinimum = 2;
        public const int NrZonesMaximum = 99;
        private double tolerance;
        public const double ToleranceMinimum = 0;
        public const double ToleranceMaximum = 99;
        public const double ToleranceDefault = 0;
        private bool bEnableCustomZoneBorders;
        /// <summary>
        /// UpdateCustomZoneBorders leaves this list sorted with 3 to 100 entries; while custom
        /// borders are on, the NrZones setter keeps its count at NrZones + 1.
        /// </summary>
        private List<double> customZoneBorders = new List<double>();

        private bool bEnableLowerZone = false;
        private bool bEnableUpperZone = false;

        public ConditionParameter()
        {
            min = MinDefault;
            max = MaxDefault;
        }

        public bool ValidMinMaxValues
        {
            // Strict comparison, so equal Min and Max are invalid.
            get { return (max > min); }
        }

        public bool ValidCustomValues
        {
            get
            {
                if (!EnableCustomZoneBorders) return true; //no verification needed
                // Borders must rise strictly, e.g. 0, 2, 2, 5 fails at the repeated 2.
                for (int i = 1; i < customZoneBorders.Count; i++)
                {
                    if (customZoneBorders[i] <= customZoneBorders[i - 1]) return false;
                }
                return true;
            }
        }

        public bool EnableLowerZone
        {
            get => bEnableLowerZone;
            set => bEnableLowerZone = value;
        }

        public bool EnableUpperZone
        {
            get => bEnableUpperZone;
            set => bEnableUpperZone = value;
        }

        public int InputIndex
        {
            get => inputIndex;
            set => inputIndex = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public double Min
        {
            get => min;
            set => min = value;
        }

        public double Max
        {
            get => max;
            set => max = value;
        }

        public int NrZones
        {
            get => nrZones;
            set
            {
                nrZones = value;
                // Custom borders are trimmed from the end or padded with zeros so that n zones
                // have n+1 borders, e.g. setting 4 zones with 3 borders adds two zeros.
                if (EnableCustomZoneBorders)
                {
                    while (customZoneBorders.Count > nrZones + 1) customZoneBorders.RemoveAt(customZoneBorders.Count - 1);
                    while (customZoneBorders.Count < nrZones + 1) customZoneBorders.Add(0);
                }
            }
        }

        public double Tolerance
        {
            get => tolerance;
            set => tolerance = value;
        }

        public bool EnableCustomZoneBorders
        {
            get => bEnableCustomZoneBorders;
            set
            {
                // Returning early when nothing changes keeps the border list from being normalized
                // again for no reason.
                if (bEnableCustomZoneBorders == value) return;
                bEnableCustomZoneBorders = value;
                // Turning custom borders on normalizes the list and derives NrZones, Min and Max
                // from it; turning them off only normalizes the list.
                UpdateCustomZoneBorders(customZoneBorders, value);
            }
        }

        /// <summary>
        /// Don't write into this list. Use UpdateCustomZonesBorders.
        /// </summary>
        public IReadOnlyList<double> CustomZoneBorders
        {
            // Returns the internal list itself as a read-only view, so callers see later changes.
            get => customZoneBorders;
        }

        public string ZonesString
        {
            get
            {
                if (bEnableCustomZoneBorders) return Properties.Resources.Custom;
                return Properties.Resources.Equidistant;
            }
        }

        /// <summary>
        /// Sets the list and the flag exactly as given, with no sorting, no count limits and no
        /// derived NrZones, Min or Max.
        /// </summary>
        public void UpdateForEditor(IReadOnlyList<double> customZoneBorders, bool bEnableCustomZoneBorders)
        {
            this.customZoneBorders.Clear();
            this.customZoneBorders.AddRange(customZoneBorders);
            this.bEnableCustomZoneBorders = bEnableCustomZoneBorders;
        }

        public void UpdateCustomZoneBorders(IReadOnlyList<double> customZoneBorders)
        {
            UpdateCustomZoneBorders(customZoneBorders, bEnableCustomZoneBorders);
        }

        private void UpdateCustomZoneBorders(IReadOnlyList<double> zoneBorders, bool bEnableCustomZoneBorders)
        {
            // The borders are copied first because the argument may be this instance's own list,
            // as when EnableCustomZoneBorders passes customZoneBorders, and the Clear below would
            // otherwise empty it.
            List<double> tempList = new List<double>(zoneBorders);
            tempList.Sort();
            // Sorting before trimming drops the largest borders, so a list of more than 100
            // entries keeps its 100 smallest.
            while (tempList.Count > NrZonesMaximum + 1)
            {
                tempList.RemoveAt(tempList.Count - 1);
            }
            // Fewer than three borders are padded with zeros and sorted again, e.g. [5] becomes 0,
            // 0, 5, which gives two zones.
            while (tempList.Count < 3)
            {
                tempList.Add(0);
            }
            tempList.Sort();

            customZoneBorders.Clear();
            customZoneBorders.AddRange(tempList);
            this.bEnableCustomZoneBorders = bEnableCustomZoneBorders;
            if (bEnableCustomZoneBorders)
            {
                // E.g. borders 0, 2, 5, 9 give 3 zones with Min 0 and Max 9; because the list is
                // sorted, these are its first and last entries.
                nrZones = customZoneBorders.Count - 1;
                min = customZoneBorders[0];
                max = customZoneBorders[0];
                foreach (double d in customZoneBorders)
                {
                    min = Math.Min(d, min);
                    max = Math.Max(d, max);
                }
            }
        }

        public ConditionParameter Clone()
        {
            ConditionParameter ret = new ConditionParameter();
            ret.inputIndex = inputIndex;
            ret.name = name;
            ret.min = min;
            ret.max = max;
            ret.nrZones = nrZones;
            ret.tolerance = tolerance;
            ret.bEnableLowerZone = bEnableLowerZone;
            ret.bEnableUpperZone = bEnableUpperZone;
            ret.bEnableCustomZoneBorders = bEnableCustomZoneBorders;
            // The clone gets its own list, so later edits to one do not reach the other.
            ret.customZoneBorders.Clear();
            ret.customZoneBorders.AddRange(customZoneBorders);
            return ret;
        }

        /// <summary>
        /// Doubles are compared exactly, so values that differ only by rounding count as unequal.
        /// </summary>
        public bool EqualsNotOverride(ConditionParameter p)
        {
            if (inputIndex != p.inputIndex) return false;
            if (name != p.name) return false;
            if (min != p.min) return false;
            if (max != p.max) return false;
            if (nrZones != p.nrZones) return false;
            if (tolerance != p.tolerance) return false;
            if (bEnableLowerZone != p.bEnableLowerZone) return false;
            if (bEnableUpperZone != p.bEnableUpperZone) return false;
            if (bEnableCustomZoneBorders != p.bEnableCustomZoneBorders) return false;
            if (customZoneBorders.Count != p.customZoneBorders.Count) return false;
            for (int i = 0; i < customZoneBorders.Count; i++)
            {
                if (customZoneBorders[i] != p.customZoneBorders[i]) return false;
            }
            return true;
        }
    }
}
