/*
 * Turns a list of bands into one double per band for the selected analog function, and output
 * index i matches list index i. ConvertWithDifferenceCurve gives each band's difference against
 * either the teach reference or the alarm limits, as chosen by DifferenceConfig.Reference.
 * ConvertWithoutDifferenceCurve reads the raw value of the selected function. Bands that are
 * skipped or inactive keep the default 0.
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    internal class CurveDataConverter
    {
        #region Public Methods and Operators

        public static double[] ConvertWithDifferenceCurve(List<BandInformation> l,
            InspectraAnalogSignalFunction bandCurveFunction, DifferenceConfig dc, InspectraEventMode eventMode,
            InspectraTeachReferenceForLimits reference)
        {
            // Sized to the list, so skipped bands still take a slot and read as 0.
            double[] output = new double[l.Count];

            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].Result == null)
                {
                    continue;
                }

                ITeachBandresult itr = l[i].Result as ITeachBandresult;
                // Teach results that monitor a different function are left at 0; results that are
                // not teach results pass this check.
                if (itr != null && itr.MonitoredFunction != bandCurveFunction)
                {
                    continue;
                }
                // False when itr is null, because an is-test on a null reference fails.
                bool isIncycleBandResult = itr is IncycleBandResult;
                double newValue;
                // In teach-reference mode only teach results produce a value; any other result
                // gives 0.
                if (dc.Reference == DifferenceReference.TeachReference)
                {
                    newValue = itr != null
                        ? DifferenceValueHelp.GetDifferenceValue_Reference(itr, eventMode, reference, dc.EnablePercentage,
                            dc.OnlyExceededLimits)
                        : 0;
                }
                else
                {
                    // In alarm-limit mode the helper receives the raw value of the function, the
                    // monitoring mode mapped from that function, and the result itself as the
                    // event source.
                    double value = l[i].Result.GetValue(bandCurveFunction);
                    InspectraTeachMonitoringMode inspectraTeachMonitoringMode =
                        AnalogFunctionToMonitoringMode.GetMonitoredAnalogFunction(bandCurveFunction);
                    IEventResultGetter ievr = l[i].Result;
                    newValue = DifferenceValueHelp.GetDifferenceValue_AlarmLimit(isIncycleBandResult, value, inspectraTeachMonitoringMode, ievr, eventMode,
                        dc.EnablePercentage, dc.OnlyExceededLimits);
                }

                // Absolute values apply only when both flags are set; with EnableAbsoluteValues
                // alone the sign is kept.
                if (dc.EnableAbsoluteValues && dc.OnlyExceededLimits)
                {
                    newValue = Math.Abs(newValue);
                }

                output[i] = newValue;
            }

            return output;
        }

        public static double[] ConvertWithoutDifferenceCurve(List<BandInformation> l,
            InspectraAnalogSignalFunction bandCurveFunction)
        {
            double[] output = new double[l.Count];

            if (bandCurveFunction == InspectraAnalogSignalFunction.Maximum)
            {
                return output; //should be handled already
            }

            // Each branch reads a dedicated property for its pair of functions and writes a value
            // only where the matching Active flag is set, so other bands keep 0.
            if (bandCurveFunction == InspectraAnalogSignalFunction.PeakLastBand
                || bandCurveFunction == InspectraAnalogSignalFunction.Peak)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    BandResult br = l[i].Result;
                    if (br != null && br.PeakActive)
                    {
                        output[i] = br.Peak;
                    }
                }
            }
            else if (bandCurveFunction == InspectraAnalogSignalFunction.PeakPosLastBand
                     || bandCurveFunction == InspectraAnalogSignalFunction.PeakFrequency)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    BandResult br = l[i].Result;
                    if (br != null && br.PeakPositionActive)
                    {
                        output[i] = br.PeakPosition;
                    }
                }
            }
            else if (bandCurveFunction == InspectraAnalogSignalFunction.RmsLastBand
                     || bandCurveFunction == InspectraAnalogSignalFunction.RMSFreq)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    BandResult rmsbr = l[i].Result;
                    if (rmsbr != null && rmsbr.RMSActive)
                    {
                        output[i] = rmsbr.RMS;
                    }
                }
            }
            else
            {
                // All remaining functions go through the generic IsActive and GetValue pair.
                for (int i = 0; i < l.Count; i++)
                {
                    BandResult br = l[i].Result;
                    if (br != null && br.IsActive(bandCurveFunction))
                    {
                        output[i] = br.GetValue(bandCurveFunction);
                    }
                }
            }

            return output;
        }


        #endregion Public Methods and Operators
    }
}
