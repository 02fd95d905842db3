using System.Drawing.Drawing2D;

namespace qualelia.View.FFT
{
    /// <summary>
    /// a marker definition together with a marker value and its harmonic factor
    /// </summary>
    public class MarkersInSidebandsResult
    {
        public MarkerDefinition MarkerDefinition;
        public double MarkerValue;
        public int HarmonicFactor;
        public MarkersInSidebandsResult(MarkerDefinition markerDefinition, double markerValue, int harmonicFactor)
        {
            MarkerDefinition = markerDefinition;
            MarkerValue = markerValue;
            HarmonicFactor = harmonicFactor;
        }

        /// <summary>
        /// marker value multiplied by a harmonic factor above 1, divided by the magnitude of a harmonic factor below -1, otherwise unchanged
        /// </summary>
        public double SpecificMarkerValue
        {
            get
            {
                if (this.HarmonicFactor > 1)
                    return MarkerValue * HarmonicFactor;
                else if (HarmonicFactor < -1)
                    return MarkerValue / (-HarmonicFactor);
                else
                    return MarkerValue;
            }
        }
    }
}
