/*
 * Serializable amplitude scaling choices numbered by declaration order from None = 0; Peak is 3,
 * so SingleAmplitude is 4 and OnlyDisplay 5, and reordering changes the serialized numbers.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraAmplitudeScaling
    {
        [Description("None")]
        None,
        [Description("PeakToPeak")]
        PeakToPeak,
        [Description("RMS")]
        RMS,
        // named by View.FFT (019)
        [Description("Peak")]
        Peak,
        [Description("SingleAmplitude")]
        SingleAmplitude,
        [Description("OnlyDisplay")]
        OnlyDisplay,
    }
}
