/*
 * Stores the spectrum results of one band: peak, RMS, peak frequency, peak phase and crest, each
 * with an active flag. SetValue writes a value and raises its flag, GetValue and IsActive read by
 * InspectraAnalogSignalFunction, and named properties give direct access. The base PeakPosition
 * and PeakPositionActive map onto the peak frequency. ResetResultValues zeroes the five values
 * after the base reset, and Clone builds a new instance that CloneHelp fills.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class InspectraBandResult : BandResult
    {
        private double peak;

        private double rms;

        private double peakFreq;

        private double peakPhase;

        private double crest;

        private bool peakActive;

        private bool rmsActive;

        private bool peakFreqActive;

        private bool peakPhaseActive;

        private bool crestActive;

        public InspectraBandResult(int bandNumber)
            : base(bandNumber)
        {
        }

        /// <summary>
        /// Functions other than these five return 0.0; check IsActive to tell that apart from a
        /// stored zero.
        /// </summary>
        public override double GetValue(InspectraAnalogSignalFunction function)
        {
            if (function == InspectraAnalogSignalFunction.Peak)
            {
                return peak;
            }

            if (function == InspectraAnalogSignalFunction.RMSFreq)
            {
                return rms;
            }

            if (function == InspectraAnalogSignalFunction.PeakFrequency)
            {
                return peakFreq;
            }

            if (function == InspectraAnalogSignalFunction.PeakPhaseFreq)
            {
                return peakPhase;
            }

            if (function == InspectraAnalogSignalFunction.CrestFreq)
            {
                return crest;
            }

            return 0.0;
        }

        /// <summary>
        /// Each match stores the value, raises its flag and returns; unknown functions change
        /// nothing.
        /// </summary>
        public override void SetValue(InspectraAnalogSignalFunction function, double value)
        {
            if (function == InspectraAnalogSignalFunction.Peak)
            {
                peak = value;
                peakActive = true;
                return;
            }

            if (function == InspectraAnalogSignalFunction.RMSFreq)
            {
                rms = value;
                rmsActive = true;
                return;
            }

            if (function == InspectraAnalogSignalFunction.PeakFrequency)
            {
                peakFreq = value;
                peakFreqActive = true;
                return;
            }

            if (function == InspectraAnalogSignalFunction.CrestFreq)
            {
                crest = value;
                crestActive = true;
                return;
            }

            if (function == InspectraAnalogSignalFunction.PeakPhaseFreq)
            {
                peakPhase = value;
                peakPhaseActive = true;
            }
        }

        public override bool IsActive(InspectraAnalogSignalFunction function)
        {
            if (function == InspectraAnalogSignalFunction.Peak)
            {
                return peakActive;
            }

            if (function == InspectraAnalogSignalFunction.RMSFreq)
            {
                return rmsActive;
            }

            if (function == InspectraAnalogSignalFunction.PeakFrequency)
            {
                return peakFreqActive;
            }

            if (function == InspectraAnalogSignalFunction.CrestFreq)
            {
                return crestActive;
            }

            if (function == InspectraAnalogSignalFunction.PeakPhaseFreq)
            {
                return peakPhaseActive;
            }

            return false;
        }

        /// <summary>
        /// The named properties write values without touching the active flags, unlike SetValue.
        /// </summary>
        public override double Peak
        {
            get
            {
                return peak;
            }
            set
            {
                peak = value;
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

        public double PeakFreq
        {
            get
            {
                return peakFreq;
            }
            set
            {
                peakFreq = value;
            }
        }

        /// <summary>
        /// For a spectrum band the peak position is the peak frequency, so PeakPosition and
        /// PeakFreq share one field.
        /// </summary>
        public override double PeakPosition
        {
            get
            {
                return peakFreq;
            }
            set
            {
                peakFreq = value;
            }
        }

        public double Crest
        {
            get
            {
                return crest;
            }
            set
            {
                crest = value;
            }
        }

        public double PeakPhase
        {
            get
            {
                return peakPhase;
            }
            set
            {
                peakPhase = value;
            }
        }

        public override bool PeakActive
        {
            get
            {
                return peakActive;
            }
            set
            {
                peakActive = value;
            }
        }

        public bool PeakFreqActive
        {
            get
            {
                return peakFreqActive;
            }
            set
            {
                peakFreqActive = value;
            }
        }

        /// <summary>
        /// Goes through PeakFreqActive, so both properties share one flag.
        /// </summary>
        public override bool PeakPositionActive
        {
            get
            {
                return PeakFreqActive;
            }
            set
            {
                PeakFreqActive = value;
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

        public bool CrestActive
        {
            get
            {
                return crestActive;
            }
            set
            {
                crestActive = value;
            }
        }

        public bool PeakPhaseActive
        {
            get
            {
                return peakPhaseActive;
            }
            set
            {
                peakPhaseActive = value;
            }
        }

        /// <summary>
        /// Only the five values go to 0.0; the active flags keep their state, so IsActive can still
        /// report true for a function after this reset.
        /// </summary>
        public override void ResetResultValues()
        {
            base.ResetResultValues();
            Peak = 0.0;
            PeakFreq = 0.0;
            RMS = 0.0;
            PeakPhase = 0.0;
            Crest = 0.0;
        }

        public override void CloneHelp(BandResult clone)
        {
            // Base fields are copied first; the type check limits the spectrum fields to clones
            // that are InspectraBandResult.
            base.CloneHelp(clone);
            if (clone is InspectraBandResult inspectraBandResult)
            {
                inspectraBandResult.peak = peak;
                inspectraBandResult.rms = rms;
                inspectraBandResult.peakFreq = peakFreq;
                inspectraBandResult.crest = crest;
                inspectraBandResult.peakPhase = peakPhase;
                inspectraBandResult.peakActive = peakActive;
                inspectraBandResult.peakFreqActive = peakFreqActive;
                inspectraBandResult.rmsActive = rmsActive;
                inspectraBandResult.crestActive = crestActive;
                inspectraBandResult.peakPhaseActive = peakPhaseActive;
            }
        }

        /// <summary>
        /// Subclasses override Clone to create their own type before calling CloneHelp.
        /// </summary>
        public override BandResult Clone()
        {
            InspectraBandResult inspectraBandResult = new InspectraBandResult(bandNumber);
            CloneHelp(inspectraBandResult);
            return inspectraBandResult;
        }
    }
}
