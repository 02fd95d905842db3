using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>Values a band, marker or combination placeholder of a spectrum profile can stand for.</summary>
    public enum SpecialPlaceholderType
    {
        [Description("CenterFreq")] Center,
        [Description("DeltaFreq")] Delta,
        [Description("Inspectra_Peak")] Peak,
        [Description("Inspectra_PeakFreq")] PeakFrequency,
        [Description("Inspectra_RMS")] RMS,
        [Description("Inspectra_PeakPhase")] PeakPhase,
        [Description("Inspectra_Crest")] Crest,
        [Description("Analog")] AnalogSignal,
        [Description("Digital")] DigitalSignal
    }

    /// <summary>Calibration values of an orbit profile; stored as int in XML.</summary>
    public enum OrbitPlaceholderType
    {
        [Description("%%%Offset X")] OffsetX,
        [Description("%%%Offset Y")] OffsetY,
        [Description("%%%Angle X")] AngleX,
        [Description("%%%Angle Y")] AngleY,
        [Description("%%%Angle keyphasor")] AngleKeyPhasor,
        [Description("%%%Clearance diameter")] ClearanceDiameter,
        [Description("Direction")] Direction,
        /// <summary>Default when a stored definition has no type: the first one.</summary>
        N = OffsetX
    }

    /// <summary>Allowed value kind of a placeholder; stored as int in XML.</summary>
    public enum PlaceholderValueType
    {
        [Description("%%%Numeric")] Numeric,
        [Description("Digital")] Digital,
        [Description("%%%Text")] Text,
        [Description("%%%Any (default numeric)")] Any_DefaultValueNumeric,
        [Description("%%%Any (default digital)")] Any_DefaultValueDigital,
        [Description("%%%Any (default text)")] Any_DefaultValueText,
        // Names the QuadaRo placeholder grid uses, in the same order as above
        Double = Numeric,
        Double_Range = Digital,
        Float_Range = Text,
        Long = Any_DefaultValueNumeric,
        Float = Any_DefaultValueDigital,
        String = Any_DefaultValueText,
        Boolean = Digital
    }

    /// <summary>Kind of value a static placeholder value holds.</summary>
    public enum StaticValueType
    {
        Numeric,
        Digital,
        Text,
        Long = Numeric,
        Double_Range = Digital
    }

    /// <summary>FFT window; stored as int in XML.</summary>
    public enum InspectraWindow
    {
        [Description("%%%Rectangle")] Rectangle,
        [Description("%%%Bartlett")] Bartlett,
        [Description("%%%Blackman")] Blackman,
        [Description("%%%Hamming")] Hamming,
        [Description("%%%Hanning")] Hanning,
        [Description("%%%Blackman-Harris")] BlackmanHarris,
        [Description("%%%Flat top")] Flattop,
        [Description("%%%Triangle")] Triangle,
        [Description("%%%Tukey")] Tukey,
        [Description("%%%I_A")] I_A,
        [Description("%%%Unknown")] Unknown,
        RECTANGLE = Rectangle,
        Hann = Hanning,
        Flat_Top = Flattop
    }

    /// <summary>Where the shaft rests when it stands still; stored as int in XML.</summary>
    public enum OrbitShaftPosition
    {
        Bottom,
        Top,
        InBottom = Bottom
    }

    public enum TeachLimitMode
    {
        Simple,
        Advanced
    }

    public enum RepetitiveResultType
    {
        Normal,
        Invalid,
        Header,
        LostResult
    }

    /// <summary>Calculation functions of an orbit module (the number part of an orbit signal id).</summary>
    public enum OrbitFunction
    {
    }

    /// <summary>The setting under which a calculation is never disabled by a signal.</summary>
    public static class DigitalCalculationsDisable
    {
        public const CalculationsEnabled AlwaysEnabled = CalculationsEnabled.ALWAYS;
    }
}
