/*
 * Teach settings and contracts. The enums choose the envelope kind and its source, what a teach
 * band monitors, how taught signals are sorted, which reference sets the limits, how learning
 * runs, the input domain and how deltas are combined. ITeachProfile gathers the profile-level
 * settings, ITeachProperties exposes only the monitoring mode, and ITeachCalculationInformation
 * supplies the event mode and limit reference to calculations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using qualelia.Expressions.Functions;
using System.Diagnostics.CodeAnalysis;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Lower 0, Average 1, Upper 2; a default field holds Lower.
    /// </summary>
    public enum EnvelopeType
    {
        Lower,
        Average,
        Upper
    }

    [Serializable]
    public enum InspectraTeachMonitoringMode
    {
        /// <summary>
        /// Monitoring modes reuse descriptions of InspectraAnalogSignalFunction members:
        /// PeakOrMaximum (0) shows "Inspectra.Maximum", RMS (1) shows "Inspectra.RMS", and Minimum
        /// through Change (2 to 8) show the Incycle texts.
        /// </summary>
        [Description("Inspectra.Maximum")]
        PeakOrMaximum,
        [Description("Inspectra.RMS")]
        RMS,
        [Description("IncycleMinimum")]
        Minimum,
        [Description("IncycleMinimumPosition")]
        MinimumPosition,
        [Description("IncycleMaximumPosition")]
        MaximumPosition,
        [Description("IncycleAverage")]
        Average,
        [Description("IncycleStandardDeviation")]
        StandardDeviation,
        [Description("IncycleMinMaxRange")]
        MinMaxRange,
        [Description("IncycleChange")]
        Change,
        // named by View.FFT (019)
        [Description("AbsoluteValues")]
        AbsoluteValues,
        /// <summary>
        /// AbsoluteValues is 9, so PercentageDeviation is 10, Evaluation 11 and ActionProfile 12.
        /// </summary>
        [Description("PercentageDeviation")]
        PercentageDeviation,
        [Description("Evaluation")]
        Evaluation,
        [Description("ActionProfile")]
        ActionProfile
    }

    /// <summary>
    /// Spectrum, Cycle and Record are pinned at 0, 1 and 2.
    /// </summary>
    public enum EnvelopeSource
    {
        Spectrum = 0,
        Cycle = 1,
        Record = 2,
        // the names of the I/O manager's envelope panel: band begin/end (cycle) or centre/delta frequency (spectrum)
        CONFIG_TREE = Cycle,
        /// <summary>
        /// PROFILE_DAT equals Spectrum (0) and CONFIG_TREE equals Cycle (1); a value of 0 may print
        /// as either of its names.
        /// </summary>
        PROFILE_DAT = Spectrum
    }

    [Serializable]
    public enum InspectraTeachSignalSorting
    {
        /// <summary>
        /// Frequency is 0 and Delta 1, so a default field sorts by frequency.
        /// </summary>
        [Description("SortedByFrequency")]
        Frequency,
        [Description("SortedByDelta")]
        Delta
    }

    [Serializable]
    public enum InspectraTeachReferenceForLimits
    {
        /// <summary>
        /// Average is 0 and MinMax 1; calculations read the choice through
        /// ITeachCalculationInformation.ReferenceForLimits.
        /// </summary>
        [Description("AverageReferenceSpectrum")]
        Average,
        [Description("MinMaxReference_LowerUpper")]
        MinMax
    }
    [Serializable]
    public enum InspectraTeachLearningMode
    {
        /// <summary>
        /// FixedNumberOfAverages is 0 and LearningDuringHighSignal 1, so a default field uses the
        /// fixed count.
        /// </summary>
        [Description("FixedNumberOfAverages")]
        FixedNumberOfAverages,
        [Description("LearningDuringHighSignal")]
        LearningDuringHighSignal
    }
    /// <summary>
    /// Time 0, Speed 1, Length 2, NotSpecified 3, Angle 4. Because NotSpecified is 3, a default
    /// field reads as Time rather than NotSpecified.
    /// </summary>
    [Serializable]
    public enum InspectraInputMode
    {
        [Description("InputTime")]
        Time,
        [Description("InputSpeed")]
        Speed,
        [Description("InputLength")]
        Length,
        /// <summary>
        /// NotSpecified has no Description, unlike the other members.
        /// </summary>
        NotSpecified,
        // named by View.FFT (019)
        [Description("InputAngle")]
        Angle
    }

    [Serializable]
    public enum InspectraTeachDeltaCalculationType
    {
        /// <summary>
        /// Average is 0 and Sum 1.
        /// </summary>
        [Description("Average")]
        Average,
        [Description("Sum")]
        Sum
    }

    /// <summary>
    /// Read-write monitoring mode; ITeachProfile declares a member with the same name and type.
    /// </summary>
    public interface ITeachProperties
    {
        InspectraTeachMonitoringMode MonitoringMode { get; set; }
    }

    /// <summary>
    /// Information needed by teach that base profile does not have.
    /// </summary>
    public interface ITeachCalculationInformation
    {
        InspectraEventMode EventMode { get; }
        InspectraTeachReferenceForLimits ReferenceForLimits { get; }
    }

    /// <summary>
    /// A teach profile's settings: band count, event mode and the averaging type, learning mode and
    /// fixed averaging count used for learning. The monitoring mode is chosen from pairs that
    /// GetMonitoringModes yields with a string for each mode; Source is read-only.
    /// </summary>
    public interface ITeachProfile
    {
        int NumberOfBands { get; set; }
        bool AnalogEventSignals { get; set; }
        InspectraEventMode EventMode { get; set; }
        InspectraAveragingType LearningAveragingType { get; set; }
        InspectraTeachLearningMode LearningMode { get; set; }
        int FixedNrAverages { get; set; }
        
        InspectraTeachMonitoringMode MonitoringMode { get; set; }
        IEnumerable<KeyValuePair<InspectraTeachMonitoringMode, string>> GetMonitoringModes();
        EnvelopeSource Source { get; }
    }
}
