/*
 * Row models for result tables, covering bands, combinations and markers, each exposing raw values
 * and display strings. Band and combination rows carry parallel event lists read by position. For
 * bands, 0 is peak alert, 1 peak alarm, 2 RMS alert and 3 RMS alarm; for combinations, 0 is alert
 * and 1 alarm. An event string shows "> limit" only when event metadata is valid and that status
 * is ActiveHigh. Every number is shown through the same Format rule, which marker rows borrow from
 * the band class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.Inspectra {
    public class SpectrumBandValuesForTable {

        protected bool valid;
        protected Guid curveGuid;
        protected string bandName;
        protected double lowerFreq;
        protected double upperFreq;
        protected double peakValue;
        protected double peakFreqValue;
        protected double rmsValue;
        protected bool peakActive;
        protected bool peakFreqActive;
        protected bool rmsActive;
        /// <summary>
        /// The status list and the limits list are read with the same index, so EventsLimits needs
        /// an entry at every position where a status can be ActiveHigh.
        /// </summary>
        protected List<BandEventStatus> statusBandEvents;
        protected List<double> eventsLimits;
        protected List<double> eventsDeadbands;
        protected List<double> eventsTimes;
        /// <summary>
        /// Defaults to true, so event strings appear as soon as statuses are assigned unless a
        /// caller clears this.
        /// </summary>
        protected bool validEventMetadata = true;
        protected int bandNumber;
        protected bool firstCalculationReady = false;
        protected string description = null;

        public Guid CurveGuid { get { return curveGuid; } set { curveGuid = value; } }

        public bool FirstCalculationReady { get { return firstCalculationReady; } set { firstCalculationReady = value; } }

        public string Description {
            get { return description; }
            set { description = value; }
        }

        public int BandNumber { get { return bandNumber; } set { bandNumber = value; } }

        public SpectrumBandValuesForTable() {
        }

        public bool Valid { get { return valid; } set { valid = value; } }

        public string BandName { get { return bandName; } set { bandName = value; } }

        public string LowerFreqString { get { return Format(lowerFreq); } }

        public string UpperFreqString { get { return Format(upperFreq); } }

        /// <summary>
        /// This string is half the band width, while Delta below is the full width. For lower 10
        /// and upper 20 it shows "5", whereas Delta returns 10.
        /// </summary>
        public string DeltaFreqString { get { return Format((upperFreq - lowerFreq) / 2); } }

        public string CenterFreqString { get { return Format((upperFreq + lowerFreq) / 2); } }

        public string PeakValueString { get { return Format(peakValue); } }

        public string PeakFreqValueString { get { return Format(peakFreqValue); } }

        public string RMSValueString { get { return Format(rmsValue); } }

        public string PeakAlertEventString { get {
                // Null is checked but length is not, so a non-null status list must reach the
                // index being read.
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[0] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[0]);
                return "";
            }
        }

        public string RMSAlertEventString {
            get {
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[2] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[2]);
                return "";
            }
        }

        public string PeakAlarmEventString {
            get {
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[1] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[1]);
                return "";
            }
        }

        public string RMSAlarmEventString {
            get {
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[3] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[3]);
                return "";
            }
        }

        /// <summary>
        /// Unlike the event strings, the status getters do no null check, so StatusBandEvents must
        /// be assigned with four entries before they are read.
        /// </summary>
        public BandEventStatus PeakAlertStatus {
            get {
                return StatusBandEvents[0];
            }
        }

        public BandEventStatus RMSAlertStatus {
            get {
                return StatusBandEvents[2];
            }
        }

        public BandEventStatus PeakAlarmStatus {
            get {
                return StatusBandEvents[1];
            }
        }

        public BandEventStatus RMSAlarmStatus {
            get {
                return StatusBandEvents[3];
            }
        }

        public double RMSValue { get { return rmsValue; } set { rmsValue = value; } }

        /// <summary>
        /// For lower 10 and upper 20 this gives 15, the same centre that CenterFreqString formats.
        /// </summary>
        public double Freq { get { return (lowerFreq + upperFreq) / 2; } } // read-only

        public double Delta { get { return (upperFreq - lowerFreq); } } // read only

        public double LowerFreq { get { return lowerFreq; } set { lowerFreq = value; } }

        public double UpperFreq { get { return upperFreq; } set { upperFreq = value; } }

        public double PeakValue { get { return peakValue; } set { peakValue = value; } }

        public double PeakFreqValue { get { return peakFreqValue; } set { peakFreqValue = value; } }

        public bool PeakActive { get { return peakActive; } set { peakActive = value; } }

        public bool PeakFreqActive { get { return peakFreqActive; } set { peakFreqActive = value; } }

        public bool RMSActive { get { return rmsActive; } set { rmsActive = value; } }

        public List<BandEventStatus> StatusBandEvents {
            get { return statusBandEvents; }
            set { statusBandEvents = value; }
        }

        public bool ValidEventMetadata {
            get { return validEventMetadata; }
            set { validEventMetadata = value;  }
        }

        public List<double> EventsLimits {
            get { return eventsLimits; }
            set { eventsLimits = value;  }
        }

        public List<double> EventsDeadbands {
            get { return eventsDeadbands; }
            set { eventsDeadbands = value; }
        }

        public List<double> EventsTimes {
            get { return eventsTimes; }
            set { eventsTimes = value; }
        }

        /// <summary>
        /// Zero and NaN are handled first; NaN shows the Invalid resource text. Magnitudes below
        /// 0.01 or at least 1000 use exponent form with five decimals. For example, 0.005 becomes
        /// "5e-3" and 1000 becomes "1e+3". Other values use fixed-point form with 6 minus exp
        /// decimals. For 123.456, Log10 is about 2.09, which rounds up to exp 3 and gives 3
        /// decimals, so the result is "123.456". For 0.5, Log10 is negative, exp clamps to 0, and
        /// "0.500000" trims to "0.5".
        /// </summary>
        public static string Format(double d) {
            if (d == 0) {
                return "0";
            } else if (Double.IsNaN(d)) {
                return Properties.Resources.Invalid;
            } else if (Math.Abs(d) < 0.01) {
                return FormatDouble.FormatScientific(d, 5);
            } else if (Math.Abs(d) >= 1000) {
                return FormatDouble.FormatScientific(d, 5);
            } else {
                // Change the number of decimals so that we get about 6 significant digits
                int exp = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                return FormatDouble.FormatStandard(d, 7 - 1 - exp);
            }
        } 
    }

    /// <summary>
    /// Marked serializable, unlike the band and marker row classes.
    /// </summary>
    [Serializable]
    public class SpectrumCombinationValuesForTable {

        protected bool valid;
        protected Guid curveGuid;
        protected string combinationName;
        
        /// <summary>
        /// Holds the single value of the combination, exposed as Value and formatted by
        /// ValueString.
        /// </summary>
        protected double v;
        protected List<BandEventStatus> statusBandEvents;
        protected List<double> eventsLimits;
        protected List<double> eventsDeadbands;
        protected List<double> eventsTimes;
        protected bool validEventMetadata = true;
        protected int combinationNumber;
        protected bool firstCalculationReady = false; 
        protected string description = null;

        public Guid CurveGuid { get { return curveGuid; } set { curveGuid = value; } }

        public bool FirstCalculationReady { get { return firstCalculationReady; } set { firstCalculationReady = value; } }

        public string Description {
            get { return description; }
            set { description = value; }
        }

        public int CombinationNumber { get { return combinationNumber; } set { combinationNumber = value; } }

        public SpectrumCombinationValuesForTable() {
        }

        public bool Valid { get { return valid; } set { valid = value; } }

        public string CombinationName { get { return combinationName; } set { combinationName = value; } }

        /// <summary>
        /// Reads index 0 with no null or length check, so StatusBandEvents must be assigned first;
        /// AlarmStatus likewise needs index 1.
        /// </summary>
        public BandEventStatus AlertStatus {
            get {
                return StatusBandEvents[0];
            }
        }

        public BandEventStatus AlarmStatus {
            get {
                return StatusBandEvents[1];
            }
        }

        public double Value { get { return v; } set { v = value; } }

        public string ValueString { get { return Format(v); } }

        public string AlarmEventString {
            get {
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[1] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[1]);
                return "";
            }
        }

        public string AlertEventString {
            get {
                if (validEventMetadata && StatusBandEvents != null && StatusBandEvents[0] == BandEventStatus.ActiveHigh)
                    return "> " + Format(eventsLimits[0]);
                return "";
            }
        }

        public List<BandEventStatus> StatusBandEvents {
            get { return statusBandEvents; }
            set { statusBandEvents = value; }
        }

        public bool ValidEventMetadata {
            get { return validEventMetadata; }
            set { validEventMetadata = value; }
        }

        public List<double> EventsLimits {
            get { return eventsLimits; }
            set { eventsLimits = value; }
        }

        public List<double> EventsDeadbands {
            get { return eventsDeadbands; }
            set { eventsDeadbands = value; }
        }

        public List<double> EventsTimes {
            get { return eventsTimes; }
            set { eventsTimes = value; }
        }

        /// <summary>
        /// Applies the same rule and thresholds as SpectrumBandValuesForTable.Format, so the two
        /// tables display numbers identically.
        /// </summary>
        public static string Format(double d) {
            if (d == 0) {
                return "0";
            } else if (Double.IsNaN(d)) {
                return Properties.Resources.Invalid;
            } else if (Math.Abs(d) < 0.01) {
                return FormatDouble.FormatScientific(d, 5);
            } else if (Math.Abs(d) >= 1000) {
                return FormatDouble.FormatScientific(d, 5);
            } else {
                // Change the number of decimals so that we get about 6 significant digits
                int exp = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                return FormatDouble.FormatStandard(d, 7 - 1 - exp );
            }
        }
    }

    /// <summary>
    /// Has no event lists; its two display strings go through SpectrumBandValuesForTable.Format.
    /// </summary>
    public class SpectrumMarkerValuesForTable {
        protected bool valid;
        protected Guid curveGuid;
        protected string markerName;
        protected double freq;
        protected double val;
        protected int markerNumber;
        protected bool firstCalculationReady = false;
        protected string description = null;

        public Guid CurveGuid { get { return curveGuid; } set { curveGuid = value; } }

        public bool FirstCalculationReady { get { return firstCalculationReady; } set { firstCalculationReady = value; } }

        public string Description {
            get { return description; }
            set { description = value; }
        }

        public string FreqString { get { return SpectrumBandValuesForTable.Format(freq); } }

        public string ValueString { get { return SpectrumBandValuesForTable.Format(val); } }

        public int MarkerNumber { get { return markerNumber; } set { markerNumber = value; } }

        public bool Valid { get { return valid; } set { valid = value; } }

        public string MarkerName { get { return markerName; } set { markerName = value; } }

        public double Freq { get { return freq; } set { freq = value; } }

        public double Value { get { return val; } set { val = value; } }
    }

    /// <summary>
    /// Exposes the single constant 0.1, named in hertz.
    /// </summary>
    public class MinimumSpeed {
        public const double MinimumSpeed_Hz = 0.1;
    }
}
