/*
 * Stores the per-cycle statistics of one band: minimum, maximum, their positions, average, RMS,
 * standard deviation, change and min-max range. Each statistic has an active flag recording that
 * it was set. SetValue writes a value and raises its flag, while GetValue and IsActive read both
 * back by InspectraAnalogSignalFunction. The base Peak, PeakPosition and RMS properties map onto
 * the maximum, its position and the RMS. ResetResultValues zeroes everything and clears the flags,
 * and Clone with CloneHelp copies all of it after the base fields.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class IncycleBandResult : BandResult
    {
        /// <summary>
        /// Each value below has a matching Active flag, set by SetValue and cleared by
        /// ResetResultValues.
        /// </summary>
        private double min;

        private double minPosition;

        private double max;

        private double maxPosition;

        private double average;

        private double rms;

        private double std;

        private double change;

        private double minMaxRange;

        private bool minActive;

        private bool minPositionActive;

        private bool maxActive;

        private bool maxPositionActive;

        private bool averageActive;

        private bool rmsActive;

        private bool stdActive;

        private bool changeActive;

        private bool minMaxRangeActive;

        /// <summary>
        /// For a cycle band the generic peak is the cycle maximum, so Peak reads and writes the
        /// same field as CycleMaximum.
        /// </summary>
        public override double Peak
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        /// <summary>
        /// Peak position maps to the position of the maximum.
        /// </summary>
        public override double PeakPosition
        {
            get
            {
                return maxPosition;
            }
            set
            {
                maxPosition = value;
            }
        }

        public override double RMS
        {
            get
            {
                return rms;
            }
            set
            {
                rms = value;
            }
        }

        /// <summary>
        /// Setting PeakActive changes the maximum's flag without touching its value, unlike
        /// SetValue, which sets both.
        /// </summary>
        public override bool PeakActive
        {
            get
            {
                return maxActive;
            }
            set
            {
                maxActive = value;
            }
        }

        public override bool PeakPositionActive
        {
            get
            {
                return maxPositionActive;
            }
            set
            {
                maxPositionActive = value;
            }
        }

        public override bool RMSActive
        {
            get
            {
                return rmsActive;
            }
            set
            {
                rmsActive = value;
            }
        }

        public IncycleBandResult(int bandNumber)
            : base(bandNumber)
        {
        }

        /// <summary>
        /// Functions that are not cycle statistics return 0.0, which looks the same as a stored
        /// zero; IsActive tells them apart.
        /// </summary>
        public override double GetValue(InspectraAnalogSignalFunction function)
        {
            if (function == InspectraAnalogSignalFunction.CycleMinimum)
            {
                return min;
            }

            if (function == InspectraAnalogSignalFunction.CycleMaximum)
            {
                return max;
            }

            if (function == InspectraAnalogSignalFunction.CycleMinimumPosition)
            {
                return minPosition;
            }

            if (function == InspectraAnalogSignalFunction.CycleMaximumPosition)
            {
                return maxPosition;
            }

            if (function == InspectraAnalogSignalFunction.CycleAverage)
            {
                return average;
            }

            if (function == InspectraAnalogSignalFunction.CycleRMS)
            {
                return rms;
            }

            if (function == InspectraAnalogSignalFunction.CycleStandardDeviation)
            {
                return std;
            }

            if (function == InspectraAnalogSignalFunction.CycleChange)
            {
                return change;
            }

            if (function == InspectraAnalogSignalFunction.CycleMinMaxRange)
            {
                return minMaxRange;
            }

            return 0.0;
        }

        /// <summary>
        /// Writes the value and marks it active; functions outside the cycle statistics change
        /// nothing.
        /// </summary>
        public override void SetValue(InspectraAnalogSignalFunction function, double value)
        {
            if (function == InspectraAnalogSignalFunction.CycleMinimum)
            {
                minActive = true;
                min = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleMaximum)
            {
                maxActive = true;
                max = value;
            }

            // This is a separate chain: for CycleMinimum or CycleMaximum it finds no match and
            // leaves the other fields alone.
            if (function == InspectraAnalogSignalFunction.CycleMinimumPosition)
            {
                minPositionActive = true;
                minPosition = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleMaximumPosition)
            {
                maxPositionActive = true;
                maxPosition = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleAverage)
            {
                averageActive = true;
                average = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleRMS)
            {
                rmsActive = true;
                rms = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleStandardDeviation)
            {
                stdActive = true;
                std = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleChange)
            {
                changeActive = true;
                change = value;
            }
            else if (function == InspectraAnalogSignalFunction.CycleMinMaxRange)
            {
                minMaxRangeActive = true;
                minMaxRange = value;
            }
        }

        /// <summary>
        /// Unknown functions report inactive.
        /// </summary>
        public override bool IsActive(InspectraAnalogSignalFunction function)
        {
            if (function == InspectraAnalogSignalFunction.CycleMinimum)
            {
                return minActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleMaximum)
            {
                return maxActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleMinimumPosition)
            {
                return minPositionActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleMaximumPosition)
            {
                return maxPositionActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleAverage)
            {
                return averageActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleRMS)
            {
                return rmsActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleStandardDeviation)
            {
                return stdActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleChange)
            {
                return changeActive;
            }

            if (function == InspectraAnalogSignalFunction.CycleMinMaxRange)
            {
                return minMaxRangeActive;
            }

            return false;
        }

        /// <summary>
        /// The positions minPosition and maxPosition, and their active flags, are reset here
        /// as well.
        /// </summary>
        public override void ResetResultValues()
        {
            // The base reset runs first; after the rest, IsActive reports false for every function
            // until the next SetValue.
            base.ResetResultValues();
            min = 0.0;
            max = 0.0;
            average = 0.0;
            rms = 0.0;
            std = 0.0;
            change = 0.0;
            minMaxRange = 0.0;
            minPosition = 0.0;
            maxPosition = 0.0;
            minActive = false;
            maxActive = false;
            minPositionActive = false;
            maxPositionActive = false;
            averageActive = false;
            rmsActive = false;
            stdActive = false;
            changeActive = false;
            minMaxRangeActive = false;
        }

        /// <summary>
        /// The position fields and their flags are copied along with the other values.
        /// </summary>
        public override void CloneHelp(BandResult clone)
        {
            // The base copy runs first; the type check means a clone that is not an
            // IncycleBandResult gets only the base fields.
            base.CloneHelp(clone);
            if (clone is IncycleBandResult incycleBandResult)
            {
                incycleBandResult.min = min;
                incycleBandResult.max = max;
                incycleBandResult.average = average;
                incycleBandResult.rms = rms;
                incycleBandResult.std = std;
                incycleBandResult.change = change;
                incycleBandResult.minMaxRange = minMaxRange;
                incycleBandResult.minPosition = minPosition;
                incycleBandResult.maxPosition = maxPosition;
                incycleBandResult.minActive = minActive;
                incycleBandResult.maxActive = maxActive;
                incycleBandResult.minPositionActive = minPositionActive;
                incycleBandResult.maxPositionActive = maxPositionActive;
                incycleBandResult.averageActive = averageActive;
                incycleBandResult.rmsActive = rmsActive;
                incycleBandResult.stdActive = stdActive;
                incycleBandResult.changeActive = changeActive;
                incycleBandResult.minMaxRangeActive = minMaxRangeActive;
            }
        }

        /// <summary>
        /// Builds a fresh instance with the same band number and lets CloneHelp fill it; subclasses
        /// override both methods so the copy has their type and fields.
        /// </summary>
        public override BandResult Clone()
        {
            IncycleBandResult incycleBandResult = new IncycleBandResult(bandNumber);
            CloneHelp(incycleBandResult);
            return incycleBandResult;
        }
    }
}
