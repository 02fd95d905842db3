/*
 * Gathers enums for marker harmonics, order units, scaling modes, scale types, band ends, number
 * notation and position. In MarkerHarmonicsMode, All and OddAndEven share the value of Both; in
 * Position, Close and Left share the value of TopLeft. Because they compare equal, a switch cannot
 * list two names with the same value as separate cases.
 */
namespace qualelia.View.FFT
{
    public enum MarkerHarmonicsMode
    {
        Both,
        Odd, 
        Even,
        All = Both,
        OddAndEven = Both
    }

    public enum OrderUnit
    {        
        TickUnit,
        AutoRPM,
        Auto,
    }

    public enum ScalingMode
    {
        Manual,
        DynAuto,
        DynAutoInc,
    }

    public enum ScaleType
    {
        Linear,
        Logarithmic,
        DecibelAmpl,
        LinearInverted,
        LogarithmicInverted
    }

    public enum BandEndsAt
    {
        TopOfGraph,
        Peak,
        RMS,
        MaximumLine
    }

    public enum Notation
    {
        Auto,
        Standard,
        Scientific
    }

    public enum Position
    {
        TopLeft,
        BottomRight,
        Close = TopLeft,
        Left = TopLeft
    }
}
