using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// single band in stacked absolute / relative mode
    /// </summary>
    public class StackBand
    {
        //stored info of the band
        public ViewBandMetadata SpectrumBandMetadata;
        public BandInformation BandInformation;
        /// <summary>
        /// Pixel position of the band centre frequency, kept apart from the computed X.
        /// </summary>
        public int CenterFreqPixel;

        /// <summary>
        /// repaint calculation result: x pixel coordinate of the band
        /// </summary>
        public double X;

        /// <summary>
        /// repaint calculation result: which curve is this stackband associated with
        /// </summary>
        public SpectrumSlaveCurve Curve;

        /// <summary>
        /// X is filled by the repaint calculation; the curve links the band back to its spectrum
        /// curve.
        /// </summary>
        public StackBand(double x, int centerFreqPixel, ViewBandMetadata spectrumBandMetadata, BandInformation bandInformation, SpectrumSlaveCurve curve)
        {
            X = x;
            CenterFreqPixel = centerFreqPixel;
            SpectrumBandMetadata = spectrumBandMetadata;
            BandInformation = bandInformation;
            Curve = curve;
        }
    }
}
