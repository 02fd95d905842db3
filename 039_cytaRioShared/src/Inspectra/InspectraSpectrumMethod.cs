using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Magnitude or power output of the spectrum.
    /// </summary>
    [Serializable]
    public enum InspectraSpectrumMethod
    {
        [Description("InspectraMagnitude")]
        Magnitude,
        [Description("InspectraPower")]
        Power,
        [Description("InspectraLinear")]
        Linear,
        [Description("InspectraTimeFHT")]
        TimeFHT_Threaded,
        [Description("InspectraFrequencySTFT")]
        Frequency_STFT_Threaded
    }
}
