/*
 * Abstract base for the data behind a slave curve. It stores a delta base, x zones and y zone
 * segments given at construction. Subclasses supply the data array, its length and the first base
 * value.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public abstract class SlaveCurveData : ICurveDataSlave, ICurveData
    {
        #region properties

        private ZoneData[] xZones;
        private List<ZoneDataSegment> yZoneDataSegments;
        private double deltaBase;

        #endregion

        #region Constructor

        public SlaveCurveData(double deltaBase, ZoneData[] xZones, List<ZoneDataSegment> yZoneDataSegments)
        {
            this.deltaBase = deltaBase;
            this.xZones = xZones;
            this.yZoneDataSegments = yZoneDataSegments;
        }

        #endregion

        public double DeltaBase { get { return deltaBase; } }
        public ZoneData[] ZonesX { get { return xZones; } }
        public abstract double GetFirstBaseValue();

        public List<ZoneDataSegment> GetZoneSegments()
        {
            // Returns a new list, so callers can add or remove entries without altering the stored
            // list; the segment objects themselves are shared.
            return new List<ZoneDataSegment>(yZoneDataSegments);
        }
        public List<ZoneDataSegment> GetZoneSegments(ColorManager colorManager, ScaleDouble valueScale)
        {
            // The colour manager and value scale are ignored; the result is the same copy as the
            // parameterless overload.
            return GetZoneSegments();
        }
        public ZoneData[] GetZonesX(bool includeInspectraZones)
        {
            // With Inspectra zones included, the stored array itself is returned. Otherwise a new
            // array is built that holds only the zones whose Inspectra flag is false.
            if (includeInspectraZones)
                return xZones;
            List<ZoneData> simpleXZones = new List<ZoneData>();
            for (int i = 0; i < xZones.Length; i++)
            {
                if (xZones[i].Inspectra == false)
                {
                    simpleXZones.Add(xZones[i]);
                }
            }
            return simpleXZones.ToArray();
        }

        public abstract double[] GetData();
        public abstract int GetDataLength();
        public double GetDeltaBase()
        {
            return this.DeltaBase;
        }
    }
}
