/*
 * Identifies configuration properties by explicit numbers: spectrum settings from 100 to 121 and
 * further settings from 1000 to 1003, with None = 0 and All = -1 as markers.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraConfigProperty
    {
        None = 0,
        /// <summary>Every property (a config display showing all of them).</summary>
        All = -1,
        /// <summary>
        /// NotSupported shares 0 with None, so by value an unsupported property cannot be told from
        /// no property.
        /// </summary>
        NotSupported = None,
        SensorType = 100,
        SensorUnit = 101,
        SpectrumType = 102,
        MultiplicationFactor = 103,
        SpeedType = 104,
        SpectrumUnit = 105,
        SpeedSignalUnit = 106,
        OrderEnable = 107,
        OrderMode = 108,
        OrderResolution = 109,
        OrderSamplesPerRevolution = 110,
        OrderPulsesPerRevolution = 111,
        NrSamples = 112,
        NrLines = 113,
        Overlap = 114,
        SuppressDC = 115,
        RemoveLinearTrend = 116,
        WindowType = 117,
        Normalized = 118,
        SpectrumMethod = 119,
        AveragingType = 120,
        NumberOfAverages = 121,
        PreprocessingProfile = 1000,
        DeltaFrequency = 1001,
        MaxFrequency = 1002,
        UpdateRate = 1003,
        /// <summary>
        /// NumberOfSamples, NumberOfLines and OverlapPercentage equal 112, 113 and 114, the same
        /// values as NrSamples, NrLines and Overlap, and compare equal to them.
        /// </summary>
        NumberOfSamples = NrSamples,
        NumberOfLines = NrLines,
        OverlapPercentage = Overlap
    }
}
