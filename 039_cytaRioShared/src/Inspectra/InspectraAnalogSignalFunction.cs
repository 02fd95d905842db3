/*
 * Names the functions whose values results hand out through GetValue, each tagged with a
 * Description string used as display text. Most members take implicit values counting up from
 * Minimum = 0, so a member's position is its number: the implicit run ends at CycleRoofBerkeley =
 * 89. Invalid, NO_BAND_CURVE and the Statistics1 block have pinned values, and MIN, MAX and MEAN
 * are extra names for 0, 1 and 2. A default-initialised field of this type holds Minimum, not
 * Invalid or NO_BAND_CURVE.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraAnalogSignalFunction
    {
        // Should start at 0 --> frequently used as index
        [Description("Inspectra.Minimum")]
        Minimum = 0,
        /// <summary>
        /// Implicit numbering continues here: Maximum is 1, Average 2, RMSFreq 3, Crest 4, Peak 5.
        /// Inserting a member anywhere above Invalid shifts each later implicit value by one and
        /// changes what stored numbers mean.
        /// </summary>
        [Description("Inspectra.Maximum")]
        Maximum,
        [Description("Inspectra.Average")]
        Average,
        [Description("Inspectra.RMS")]
        RMSFreq,
        [Description("Inspectra.Crest")]
        Crest,
        [Description("Inspectra.Peak")]
        Peak,
        [Description("Inspectra.PeakFreq")]
        PeakFrequency,
        /// <summary>
        /// RMSTime is 7 but shares the "Inspectra.RMS" description with RMSFreq (3), so display
        /// text alone cannot tell the two apart.
        /// </summary>
        [Description("Inspectra.RMS")]
        RMSTime,
        [Description("Inspectra.PeakToPeak")]
        PeakToPeak,
        [Description("Inspectra.Skewness")]
        Skewness,
        [Description("Inspectra.Kurtosis")]
        Kurtosis,
        [Description("Inspectra.Imbalance")]
        Imbalance,
        [Description("Inspectra.Blade")]
        Blade,
        [Description("Inspectra.BladeRubbing")]
        BladeRubbing,
        [Description("Inspectra.FlowTurbulence")]
        FlowTurbulence,
        [Description("Inspectra.SidebandPeakRatio")]
        SidebandPeakRatio,
        [Description("Inspectra.SidebandRMSRatio")]
        SidebandRMSRatio,
        [Description("Inspectra.CenterBandPeak")]
        SidebandCenterPeak,
        [Description("Inspectra.CenterBandRMS")]
        SidebandCenterRMS,
        [Description("Inspectra.LeftSidebandPeak")]
        SidebandLeftPeak,
        [Description("Inspectra.LeftSidebandRMS")]
        SidebandLeftRMS,
        [Description("Inspectra.RightSidebandPeak")]
        SidebandRightPeak,
        [Description("Inspectra.RightSidebandRMS")]
        SidebandRightRMS,
        [Description("Inspectra.Speed")]
        Speed,
        /// <summary>
        /// InternalSpeed (24) shows the same "Inspectra.Speed" text as Speed (23).
        /// </summary>
        [Description("Inspectra.Speed")]
        InternalSpeed,
        /// <summary>
        /// Reserved holds 25; removing it would move EventPeak from 26 to 25 and shift every later
        /// implicit member down by one.
        /// </summary>
        [Description("Inspectra.Reserved")]
        Reserved,
        [Description("Inspectra.EventPeak")]
        EventPeak,
        [Description("Inspectra.EventRMS")]
        EventRMS,
        /// <summary>
        /// The orbit block runs from OrbitX = 28 to OrbitRotationCounter = 35; CombinationValue
        /// follows at 36, CombinationEvent 37 and ModuleEvent 38.
        /// </summary>
        [Description("Inspectra.OrbitX")]
        OrbitX,
        [Description("Inspectra.OrbitY")]
        OrbitY,
        [Description("Inspectra.OrbitCenterX")]
        OrbitCenterX,
        [Description("Inspectra.OrbitCenterY")]
        OrbitCenterY,
        [Description("Inspectra.PeakToPeakMax")]
        OrbitPeakToPeakMax,
        [Description("Inspectra.Eccentricity")]
        OrbitEccentricity,
        [Description("Inspectra.DistanceToClearance")]
        OrbitDistanceToClearance,
        [Description("Inspectra.RotationCounter")]
        OrbitRotationCounter,
        [Description("Inspectra.Combination")]
        CombinationValue,
        [Description("Inspectra.CombinationEvent")]
        CombinationEvent,
        [Description("Inspectra.ModuleEvent")]
        ModuleEvent,
        /// <summary>
        /// The two angle members take 39 and 40 because they come after ModuleEvent, not beside the
        /// other orbit members.
        /// </summary>
        [Description("Inspectra.PeakToPeakMaxAngle")]
        OrbitPeakToPeakMaxAngle,
        [Description("Inspectra.PeakToPeakMaxShaftAngle")]
        OrbitPeakToPeakMaxShaftAngle,

        /// <summary>
        /// The teach block continues the count at 41 and runs to TeachRMS = 49.
        /// </summary>
        [Description("InspectraConditionSignal")]
        TeachConditionNumber,   
        [Description("InspectraNumberLearned")]
        TeachNumberLearned,     
        [Description("InspectraBandCenterFrequency")]
        TeachBandCenterFrequency,
        [Description("InspectraPercentualDifference")]
        TeachPercentualDifference,
        [Description("Inspectra.PercentualDifferenceEvent")]
        TeachEventPercentualDifference,
        [Description("InspectraAbsoluteDelta")]
        TeachAbsoluteDelta,
        [Description("InspectraRelativeDelta")]
        TeachRelativeDelta,
        [Description("InspectraTeachPeak")]
        TeachPeakOrMaximum,
        [Description("InspectraTeachRMS")]
        TeachRMS,

        /// <summary>
        /// ProcessConditionValue is 50, CycleCounter 51 and CycleDuration 52; TeachOverallDeltaRMS
        /// follows at 53.
        /// </summary>
        [Description("InspectraProcessConditionValue")]
        ProcessConditionValue,
        [Description("InspectraCycleCounter")]
        CycleCounter,
        [Description("InspectraCycleDuration")]
        CycleDuration,

        [Description("InspectraOverallDeltaRMS")]
        TeachOverallDeltaRMS,

        /// <summary>
        /// The in-cycle block runs from CycleMinimum = 54 to CycleChange = 62.
        /// </summary>
        [Description("IncycleMinimum")]
        CycleMinimum,
        [Description("IncycleMaximum")]
        CycleMaximum,
        [Description("IncycleMinimumPosition")]
        CycleMinimumPosition,
        [Description("IncycleMaximumPosition")]
        CycleMaximumPosition,
        [Description("IncycleAverage")]
        CycleAverage,
        [Description("IncycleRMS")]
        CycleRMS,
        [Description("IncycleStandardDeviation")]
        CycleStandardDeviation,
        [Description("IncycleMinMaxRange")]
        CycleMinMaxRange,
        [Description("IncycleChange")]
        CycleChange,

        /// <summary>
        /// TeachMinimum (63) reuses CycleMinimum's description, and each following teach member
        /// down to TeachChange (69) shares its text with the matching Cycle member, so descriptions
        /// cannot tell cycle values from taught ones.
        /// </summary>
        [Description("IncycleMinimum")]
        TeachMinimum,
        [Description("IncycleMinimumPosition")]
        TeachMinimumPosition,
        [Description("IncycleMaximumPosition")]
        TeachMaximumPosition,
        [Description("IncycleAverage")]
        TeachAverage,
        [Description("IncycleStandardDeviation")]
        TeachStandardDeviation,
        [Description("IncycleMinMaxRange")]
        TeachMinMaxRange,
        [Description("IncycleChange")]
        TeachChange,
        [Description("IncycleTeachAreaCenter")]
        TeachBandCenter,

        /// <summary>
        /// OrbitPeakToPeakX is 71 and OrbitPeakToPeakY 72, after TeachBandCenter = 70.
        /// </summary>
        [Description("OrbitPeakToPeakX")]
        OrbitPeakToPeakX,
        [Description("OrbitPeakToPeakY")]
        OrbitPeakToPeakY,

        [Description("Computation")]
        Computation,

		/// <summary>
		/// Computation is 73 and AI 74.
		/// </summary>
		[Description("AI")]
		AI,

        [Description("SpectrumCounter")]
        SpectrumCounter,

        [Description("PeakPhaseFreq")]
        PeakPhaseFreq,
        [Description("CrestFreq")]
        CrestFreq,

        /// <summary>
        /// TeachAbsoluteDifference is 78 and TeachLastLearningTime 79.
        /// </summary>
        [Description("TeachAbsoluteDifference")]
        TeachAbsoluteDifference,

        [Description("TeachLastLearningTime")]
        TeachLastLearningTime,

        // functions named by View.FFT (019) that the list above lacks; appended, later positions only
        [Description("Inspectra.PeakLastBand")]
        PeakLastBand,
        /// <summary>
        /// The appended block starts with PeakLastBand at 80, so PeakPosLastBand is 81 and
        /// CycleRoofBerkeley, the last implicit member, is 89.
        /// </summary>
        [Description("Inspectra.PeakPosLastBand")]
        PeakPosLastBand,
        [Description("Inspectra.RmsLastBand")]
        RmsLastBand,
        [Description("Inspectra.MaxAbs")]
        MaxAbs,
        [Description("Inspectra.Synchro")]
        Synchro,
        [Description("IncyclePeakToPeak")]
        CyclePeakToPeak,
        [Description("IncycleTrapezoid")]
        CycleTrapezoid,
        [Description("IncycleTrapezoidBerkeley")]
        CycleTrapezoidBerkeley,
        [Description("IncycleRoof")]
        CycleRoof,
        [Description("IncycleRoofBerkeley")]
        CycleRoofBerkeley,

        /// <summary>
        /// Invalid is pinned at 10000, far above the implicit run, so appending members cannot
        /// collide with it until the run reaches that number.
        /// </summary>
        [Description("Invalid")]
        Invalid = 10000,

        /// <summary>No band curve function chosen.</summary>
        NO_BAND_CURVE = -1,

        /// <summary>
        /// The Statistics1 members occupy 20000 to 20009 explicitly. Used as a zero-based index,
        /// these values, Invalid and NO_BAND_CURVE (-1) all fall outside a table sized for the 90
        /// implicit members.
        /// </summary>
        [Description("Statistics1_RMSAcc")]
        Statistics1_RMSAcc = 20000,
        [Description("Statistics1_RMSVel")]
        Statistics1_RMSVel = 20001,
        [Description("Statistics1_PkAcc")]
        Statistics1_PkAcc = 20002,
        [Description("Statistics1_PkVel")]
        Statistics1_PkVel = 20003,
        [Description("Statistics1_PkPkAcc")]
        Statistics1_PkPkAcc = 20004,
        [Description("Statistics1_PkPkVel")]
        Statistics1_PkPkVel = 20005,
        [Description("Statistics1_CrstFctr")]
        Statistics1_CrstFctr = 20006,
        [Description("Statistics1_Acc2_10000")]
        Statistics1_Acc2_10000 = 20007,
        [Description("Statistics1_Vel2_1000")]
        Statistics1_Vel2_1000 = 20008,
        [Description("Statistics1_Acc500_10000")]
        Statistics1_Acc500_10000 = 20009,

        /// <summary>
        /// MIN, MAX and MEAN are extra names for 0, 1 and 2 with the same descriptions. For a value
        /// with several names, Enum.ToString may return any of them.
        /// </summary>
        [Description("Inspectra.Minimum")]
        MIN = Minimum,
        [Description("Inspectra.Maximum")]
        MAX = Maximum,
        [Description("Inspectra.Average")]
        MEAN = Average
    }
}
