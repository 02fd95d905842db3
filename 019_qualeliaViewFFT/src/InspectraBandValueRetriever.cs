/*
 * Reads the lower or upper limit of a numbered band. It uses the band list given at construction
 * when the requested curve id matches its own; otherwise it uses the bands of the most recent
 * curve data of the matching curve in the shared curve list. Failure is reported through the out
 * flag, with double.MinValue as the returned value.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.FFT.Managed;

namespace qualelia.View.FFT
{
    public class InspectraBandValueRetriever
    {
        public InspectraBandValueRetriever(List<Curve> allCurves, Guid curveId, List<BandInformation> bandInformations)
        {
            this.allCurves = allCurves;
            this.curveId = curveId;
            this.bandInformations = bandInformations;
        }

        public Guid CurveId { get { return curveId; } }

        public double GetBandValue(Guid curveId, int bandNumber, bool minTrueMaxFalse, out bool ok)
        {
            List<BandInformation> bands = this.curveId == curveId ? this.bandInformations : null;
            if (this.curveId == curveId)
            {
                // fine!
            }
            else
            {
                // For another curve, the band list of its most recent curve data is used.
                Curve curve = allCurves.Find(x => x.GetCurveId() == curveId);
                if(curve != null)
                {
                    var curveData = curve.GetMostRecentCurveData();
                    if(curveData != null)
                    {
                        bands = curveData.BandInformations;
                    }
                }
            }

            if (bands != null)
            {
                // The first band with a matching number is used. minTrueMaxFalse selects Lower
                // when true and Upper when false.
                BandInformation bandInfo = bands.Find(x => x.Result.BandNumber == bandNumber);
                if (bandInfo != null)
                {
                    ok = true;
                    if (minTrueMaxFalse)
                    {
                        return bandInfo.Result.Lower;
                    }
                    else
                    {
                        return bandInfo.Result.Upper;
                    }
                }
            }
            // This point is reached when the curve is not found, it has no recent data, the band
            // list is null or no band has that number.
            ok = false;
            return double.MinValue;
        }
        List<Curve> allCurves;
        List<BandInformation> bandInformations;
        Guid curveId;
    }
}
