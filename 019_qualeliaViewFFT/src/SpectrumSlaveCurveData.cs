/*
 * Serves spectrum data for a slave curve from a result information object. The data values and
 * band informations are read from that object on every call. The first base value is the minBase
 * fixed at construction, and the delta base and zones pass to the base class.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    public class SpectrumSlaveCurveData : SlaveCurveData
    {
        private ResultInformation fftInformation;
        private double minBase;

        public SpectrumSlaveCurveData(double deltaBase, double minBase, ZoneData[] xZones,
            List<ZoneDataSegment> yZoneDataSegments, ResultInformation fftInformation)
            : base(deltaBase, xZones, yZoneDataSegments)
        {
            this.fftInformation = fftInformation;
            this.minBase = minBase;
        }

        public override double[] GetData()
        {
            // Read from the result object on each call, so GetData and GetDataLength always refer
            // to the same source.
            return fftInformation.DataValues;
        }

        public override int GetDataLength()
        {
            return fftInformation.DataValues.Length;
        }

        public List<BandInformation> GetBandsInformations()
        {
            return fftInformation.BandInformations;
        }
        public override double GetFirstBaseValue()
        {
            return minBase;
        }
    }
}
