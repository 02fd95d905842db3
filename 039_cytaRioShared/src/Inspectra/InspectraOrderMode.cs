using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Speed or length basis for order analysis.
    /// </summary>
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
        UseDTSignal
    }
}
