/*
 * Holds slice values for a slave graph. The constructor splits each marker value into a y array
 * and an x marker array. GetData returns one or the other depending on the slice manager's mode,
 * and the first base value depends on the view's plane count.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public class SliceSlaveCurveData : SlaveCurveData
    {
        List<MarkerValue> markerValues;
        double[] data;
        SliceManager sliceManager;

        double[] dataMarkers;

        public SliceSlaveCurveData(SliceManager sliceManager, List<MarkerValue> markerValues) : base(1.0, new ZoneData[0], new List<ZoneDataSegment>())
        {
            this.markerValues = markerValues;

            this.sliceManager = sliceManager;

            this.data = new double[markerValues.Count];
            this.dataMarkers = new double[markerValues.Count];

            for (int i = 0; i < markerValues.Count; i++)
            {
                data[i] = markerValues[i].y;
                dataMarkers[i] = markerValues[i].x;
            }
        }

        public override double[] GetData()
        {
            // In XAxis mode the y values are plotted; in any other mode the x marker values are
            // used. GetDataLength follows this same choice.
            if (this.sliceManager.SliceMode == SliceMode.XAxis)
                return data;
            else
                return dataMarkers;
        }

        public double[] GetValuesOfSpectrum()
        {
            return data;
        }

        public override int GetDataLength()
        {
            return GetData().Length;
        }

        public double GetValueOfTheMarker(int index)
        {
            if (index < dataMarkers.Length && index >= 0) return dataMarkers[index];
            else return Double.NaN;
        }
        public override double GetFirstBaseValue()
        {
            // Aligns the data with the latest planes. With 100 planes and 30 values this gives 71;
            // with 120 values, max(1, -19) gives 1.
            return Math.Max(1, sliceManager.View.GetPlaneCountSetting() - data.Length + 1);
        }
    }
}
