using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    ///<summary>
    /// SliceSlaveCurve class represents a slave curve in the Slice window, used for plotting a single curve.
    /// Initialization values for different settings are plain C#, they will be shadowed by settings loaded from file.
    ///</summary>
    public class SliceSlaveCurve : SlaveCurve
    {
        /// <summary>
        /// Constructor for a slice slave curve, more or less a plot with default settings
        /// </summary>
        /// <param name="sliceManager">slice graph manager which holds the necessary information about the slice window</param>
        /// <param name="settings">settings of the slave curves</param>
        public SliceSlaveCurve(SliceManager sliceManager, SlaveCurveSettings settings)
			:base(sliceManager, settings)
		{ }

        /// <summary>
        /// Update the displayed results in the slice window with the new marker values
        /// </summary>
        /// <param name="markerValues"></param>
        public void UpdateData(List<MarkerValue> markerValues)
        {
            // While paused the new data goes to pausedPaintData so the visible plot stays frozen.
            if (!slaveManager.Paused)
                paintData = new SliceSlaveCurveData((slaveManager as SliceManager), markerValues);
            else
                pausedPaintData = new SliceSlaveCurveData((slaveManager as SliceManager), markerValues);
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
        }

        public static SliceSlaveCurve LoadFromXml(SliceManager manager, XmlNode node)
        {
            SlaveCurveSettings settings = SlaveCurveSettings.LoadFromXml(new SlaveCurveSettings(Guid.Empty), node);

            return new SliceSlaveCurve(manager, settings);
        }

        public override bool GetVisibleExtremes(out double min, out double max)
        {
            max = double.NegativeInfinity;
            min = double.PositiveInfinity;
            bool b = false;
            ScaleDouble sd = this.slaveManager.AbManager.BaseAxis.CurrentScale;
            if (this.paintData == null) return false;
            double[] data = this.paintData.GetData();
            // The base axis starts at 1, so 1 is subtracted before dividing by the step; both
            // indices are clamped to the data range.
            int difference = this.slaveManager.View.GetPlaneCountSetting() - this.slaveManager.View.GetNbOfRecordsWithData(GetCurveId());
            int iLow = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Floor((sd.Min - 1) / this.paintData.GetDeltaBase()) - difference));
            int iUpp = Math.Max(0, Math.Min(data.Length - 1, (int)Math.Ceiling((sd.Max - 1) / this.paintData.GetDeltaBase()) - difference));
            if (data.Length != 0)
            {
                for (int i = iLow; i <= iUpp; i++)
                {
                    min = Math.Min(min, data[i]);
                    max = Math.Max(max, data[i]);
                    b = true;
                }
            }
            return b;
        }

        public override double VisibleValueAt(double baseValue, ScaleType scaleType)
        {
            double value = double.NaN;
            if (this.paintData != null)
            {
                SlaveCurveData scd = paintData;
                double[] data = scd.GetData();
                int bv = (int)((baseValue - 1d) / scd.GetDeltaBase());
                // Records without data are missing at the start of the plot, so the index is
                // shifted by the plane count minus the records with data.
                int difference = this.slaveManager.View.GetPlaneCountSetting() - this.slaveManager.View.GetNbOfRecordsWithData(GetCurveId());
                int index = bv - difference;
                if (index >= 0 && index < data.Length)
                {
                    if (index == data.Length - 1)
                    {
                        // requesting the last point
                        value = data[data.Length - 1];
                    }
                    else
                    {
                        // Linear interpolation between neighbouring points. Example: base 2.5 with
                        // delta 1 gives index 1 and relative 0.5, the midpoint of data[1] and
                        // data[2].
                        double relative = (baseValue - (bv * scd.GetDeltaBase() + 1d)) / scd.GetDeltaBase();
                        value = data[index] + relative * (data[index + 1] - data[index]);
                    }
                }
            }
            return value;
        }

        public void GetValuesAt(double baseValue, int offset, out double spectrumValue, out double markervalue)
        {
            spectrumValue = double.NaN;
            markervalue = double.NaN;
            if (this.paintData != null)
            {
                // cast it into a sliceSlaveCurveData
                SliceSlaveCurveData scd = paintData as SliceSlaveCurveData;

                double[] data = scd.GetValuesOfSpectrum();

                int bv = (int)((baseValue - 1d) / scd.GetDeltaBase());
                int index = bv - offset;
                if (index >= 0 && index < data.Length)
                {
                    if (index == data.Length - 1)
                    {
                        // requesting the last point
                        spectrumValue = data[data.Length - 1];
                        // not the base value thats needed!
                        markervalue = scd.GetValueOfTheMarker(data.Length - 1);
                    }
                    else
                    {
                        double relative = (baseValue - (bv * scd.GetDeltaBase() + 1d)) / scd.GetDeltaBase();
                        spectrumValue = data[index] + relative * (data[index + 1] - data[index]);
                        // Marker values have to be calculated to display useful comparison values
                        double tempvalue = scd.GetValueOfTheMarker(index);
                        // The marker value is interpolated with the same fraction as the spectrum
                        // value so the two stay comparable.
                        markervalue = tempvalue + relative * (scd.GetValueOfTheMarker(index + 1) - tempvalue);
                    }
                }
            }
        }
    }
}
