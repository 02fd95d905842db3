/*
 * Order-processing modes numbered in declaration order from Speed = 0 to TimeInOrder = 7.
 * Frequency through TimeInOrder take 4 to 7, so inserting a member before them changes their
 * serialized values.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraOrderMode
    {
        [Description("Speed")]
        Speed,
        [Description("Length")]
        Length,
        [Description("UseSpeedSignal")]
        UseSpeedSignal,
        [Description("UseDTSignal")]
        UseDTSignal,
        // named by View.FFT (019)
        [Description("Frequency")]
        Frequency,
        [Description("Spectrum")]
        Spectrum,
        [Description("Time")]
        Time,
        [Description("TimeInOrder")]
        TimeInOrder,
    }
}
