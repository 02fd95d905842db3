/*
 * Enumerations for a power quality unit's inputs, grid types, voltage levels, harmonic kinds,
 * aggregation intervals, standards and power, phasor and symmetry values, plus the enums that make
 * up its unit. Unless a value is set explicitly, each member's value is its position counted up
 * from the previous one, starting at zero, so reordering members changes their numbers.
 */
using System.ComponentModel;

namespace cytaRio.Shared.PQU
{
    /// <summary>Inputs (signals, powers, groups) of a power quality unit; stored as int in XML.</summary>
    public enum PQUInput
    {
        /// <summary>
        /// Later members count up by one from this zero, so PhaseVoltage1 is 1 and None is 45.
        /// Because the type is stored as int, inserting or reordering a member changes what saved
        /// values mean.
        /// </summary>
        NotSpecified = 0,
        PhaseVoltage1,
        PhaseVoltage2,
        PhaseVoltage3,
        PhaseVoltageN,
        PhaseCurrent1,
        PhaseCurrent2,
        PhaseCurrent3,
        PhaseCurrentN,
        LineVoltage12,
        LineVoltage23,
        LineVoltage31,
        PhasePower1,
        PhasePower2,
        PhasePower3,
        AllInputsFromGrid,
        AllPowersFromGrid,
        Voltages,
        Currents,
        SymmetryRatio,
        Input1,
        Input2,
        Input3,
        InputSum,
        InputMaxAbs,
        L1,
        L2,
        L3,
        U1,
        U2,
        U3,
        qU,
        Positive,
        Negative,
        Zero,
        Voltage,
        Power,
        BasicPower,
        BasicPowerL1,
        BasicPowerL2,
        BasicPowerL3,
        resultant1,
        total1,
        PhasorDiagram,
        NA,
        None,
        /// <summary>Not chosen yet (the default of stored settings).</summary>
        NotSet = 1000,
        /// <summary>
        /// Counts on from NotSet, so its value is 1001, outside the implicit range 0 to 45 above.
        /// </summary>
        PQU1000
    }

    public enum PQUGridType
    {
        Undefined,
        Standard,
        GridWithoutNPE,
        SinglePhase,
        NotConnected,
        PQU,
        piqua,
        theg
    }

    public enum PQUVoltageLevel
    {
        Low,
        Medium,
        High,
        /// <summary>
        /// An alias with the same value 0 as Low, so parsing either name gives the same member and
        /// the two compare equal.
        /// </summary>
        LowVoltage = Low
    }

    public enum PQUHarmonicType
    {
        Absolute,
        Relative,
        Standard,
        Cigre,
        Percent
    }

    public enum PQUHarmonicTypeAndFunction
    {
        AbsoluteHarmonic,
        AbsoluteInterharmonic,
        RelativeHarmonic,
        RelativeInterharmonic,
        AbsoluteRMS,
        RmsByHarmonicsEvent,
        Standard_Harmonics,
        Standard_Interharmonics,
        Cigre_Harmonics,
        Cigre_Interharmonics
    }

    public enum PQUGridFrequency
    {
        Auto,
        Constant,
        Custom,
        User
    }

    public enum PQUAggregationIntervalType
    {
        Cycle,
        FFTWindow,
        Harm200ms,
        Harm3s,
        Harm150_180cycles,
        Day_10Min,
        Flicker,
        Band500ms,
        BandHarm,
        HarmNone
    }

    public enum PQUStandard
    {
        /// <summary>
        /// EN50160 is 0, and the IEC61000_2_4 classes 1, 2 and 3 follow as 1, 2 and 3.
        /// </summary>
        EN50160,
        IEC61000_2_4_Class1,
        IEC61000_2_4_Class2,
        IEC61000_2_4_Class3
    }

    public enum PQUStandardSignalGroup
    {
        None,
        Unknown
    }

    public enum PowerValue
    {
        Undefined,
        ActivePower,
        ApparentPower,
        ReactivePowerSigned,
        ReactivePowerUnsigned,
        PowerFactor,
        FundamentalAngle,
        ActivePowerP,
        ApparentPowerS,
        ReactivePowerQ,
        Q_Cap,
        Q_Induc,
        P
    }

    public enum PhasorValue
    {
        Amplitude,
        Phase,
        Frequency
    }

    public enum SymmetryValue
    {
        Phase,
        Positive,
        Negative,
        Zero,
        SymmetryRatio,
        U0ZeroPhase,
        U1PositivePhase,
        U2NegativePhase,
        U2Unbalance
    }

    /// <summary>Unit choice of a PQU signal; PQUGridUtility.GetPQUUnit packs it into the tens digit of a PQUUnit.</summary>
    public enum PQUUnitSetting
    {
    }

    /// <summary>Power kind; the ones digit of a PQUUnit.</summary>
    public enum PQUPowerType
    {
    }

    /// <summary>Unit of a PQU signal: unit setting * 10 + power type.</summary>
    public enum PQUUnit
    {
    }
}
