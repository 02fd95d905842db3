/*
 * Holds scatter-plot points for a slave graph. The constructor splits each marker value into a y
 * array, which GetData returns, and an x array, which GetValueOfTheMarker reads. It also records
 * the largest x. The base gets a delta base of -1 and no zones, and the first base value is always
 * 0.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public class ScatterSlaveCurveData : SlaveCurveData
    {
        List<MarkerValue> markerValues;
        double[] data;
        FFTView view;

        ScatterManager scatterManager;

        double[] dataMarkers;

        double maximumMarkerValue;

        public ScatterSlaveCurveData(ScatterManager scatterManager, List<MarkerValue> markerValues) : base(-1.0, new ZoneData[0], new List<ZoneDataSegment>())
        {
            this.view = scatterManager.View;

            this.markerValues = markerValues;

            this.scatterManager = scatterManager;

            this.data = new double[markerValues.Count];
            this.dataMarkers = new double[markerValues.Count];
            // Stays at double.MinValue when the marker list is empty.
            this.maximumMarkerValue = double.MinValue;

            for (int i = 0; i < markerValues.Count; i++)
            {
                data[i] = markerValues[i].y;
                dataMarkers[i] = markerValues[i].x;

                if (dataMarkers[i] > maximumMarkerValue) maximumMarkerValue = dataMarkers[i];
            }
        }

        public double MaximumMarkerValue { get { return maximumMarkerValue; } }

        /// <summary>
        /// Finds the range of y over the points whose x lies inclusively in [xMin, xMax]. For
        /// points (1,5), (2,3) and (9,7) with range 0..3, min is 3 and max is 5. When no point
        /// falls in the range, the defaults 0 and 1 are returned.
        /// </summary>
        public void GetMinAndMax(double xMin, double xMax, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;

            for (int i = 0; i < markerValues.Count; i++)
            {
                double mar = markerValues[i].x;
                if (mar >= xMin && mar <= xMax)
                {
                    if (min > data[i]) min = data[i];

                    if (max < data[i]) max = data[i];
                }
            }

            if (min == double.MaxValue) min = 0.0;
            if (max == double.MinValue) max = 1.0;
        }

        public override double[] GetData()
        {
            return data;
        }

        public override int GetDataLength()
        {
            return GetData().Length;
        }

        /// <summary>
        /// An out-of-range index gives NaN instead of throwing.
        /// </summary>
        public double GetValueOfTheMarker(int index)
        {
            if (index < dataMarkers.Length && index >= 0) return dataMarkers[index];
            else return Double.NaN;
        }
        public override double GetFirstBaseValue()
        {
            return 0;
        }
    }
}
