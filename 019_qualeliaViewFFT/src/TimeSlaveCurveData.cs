/*
 * Serves time-domain data for a slave curve: the FFT input of the most recent time information
 * entry in the result object. It has no zones, and its base starts at 0.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public class TimeSlaveCurveData : SlaveCurveData
    {
        private ResultInformation fftInformation;
        public ResultInformation FFTInformation { get { return fftInformation; } } 
        public TimeSlaveCurveData(double deltaBase, ResultInformation fftInformation)
            : base(deltaBase, new ZoneData[0], new List<ZoneDataSegment>())
        {
            this.fftInformation = fftInformation;
        }

        public override double[] GetData()
        {
            // Only the last entry is shown; a null or empty list gives an empty array, so the
            // length is 0 and nothing is drawn.
            if (fftInformation.TimeInformations != null && fftInformation.TimeInformations.Count > 0)
                return fftInformation.TimeInformations[fftInformation.TimeInformations.Count - 1].inputForFFT;
            return new double[0];
        }

        public override int GetDataLength()
        {
            return GetData().Length;
        }
        public override double GetFirstBaseValue()
        {
            // Time data always starts at base 0, unlike spectrum data, whose start comes from
            // minBase.
            return 0.0;
        }
    }
}
