using System.ComponentModel;

namespace cytaRio.Shared.Preprocessing
{
    /// <summary>Kind of a preprocessing configuration; stored as int in XML.</summary>
    public enum PreprocessType
    {
        None,
        Filter,
        Envelope,
        DownSample
    }

    /// <summary>Preprocessing kind as shown to the user (the filter kinds split by selectivity).</summary>
    public enum SpecificPreprocessType
    {
        [Description("%%%None")]
        None,
        [Description("%%%Low pass")]
        LowPass,
        [Description("%%%High pass")]
        HighPass,
        [Description("%%%Band pass")]
        BandPass,
        [Description("%%%Band stop")]
        BandStop,
        [Description("%%%Envelope")]
        Envelope,
        [Description("%%%Down sample")]
        DownSample,
        [Description("%%%Filter")]
        Filter,
        TYPE_NONE = None
    }

    /// <summary>How much of a preprocessing configuration the editor shows; stored as int in XML.</summary>
    public enum PreprocessConfigurationType
    {
        [Description("%%%Simple")]
        Simple,
        [Description("%%%Advanced")]
        Advanced,
        Default = Simple
    }

    public enum FilterSelectivity
    {
        LowPass,
        HighPass,
        BandPass,
        BandStop
    }

    public enum FilterApproximation
    {
        Butterworth,
        Chebyshev,
        InvChebyshev,
        Elliptic
    }

    public enum FilterImplementation
    {
        IIR,
        FIR
    }

    public enum FilterWindow
    {
        Rectangular,
        Bartlett,
        Blackman,
        Hamming,
        Hanning,
        BlackmanHarris,
        Flattop,
        Kaiser
    }
}
