/*
 * Averaging choices numbered in declaration order from None = 0 to Possibility = 10. NoAveraging,
 * NONE and Off are extra names for None, so all four parse to 0.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraAveragingType
    {
        [Description("InspectraNone")]
        None,
        [Description("InspectraLinear")]
        Linear,
        [Description("InspectraExponential")]
        Exponential,
        [Description("InspectraPeakHold")]
        Peak,
        [Description("InspectraMinimumHold")]
        Minimum,
        [Description("%%%Moving average")]
        MovingAverage,
        [Description("%%%Averaging of shape")]
        AveragingOfShape,
        [Description("%%%Averaging of residual")]
        AveragingOfResidual,
        /// <summary>
        /// Full1260 is 8; RMS and Possibility follow at 9 and 10.
        /// </summary>
        [Description("%%%Full 1260")]
        Full1260,
        // named by View.FFT (019): energy (RMS) and probability averaging
        [Description("InspectraRMS")]
        RMS,
        [Description("InspectraPossibility")]
        Possibility,
        /// <summary>
        /// NoAveraging has no Description, unlike NONE and Off. A description lookup that goes
        /// through ToString may land on any of the four names for 0, and finds no attribute if it
        /// lands here.
        /// </summary>
        NoAveraging = None,
        [Description("InspectraNone")]
        NONE = None,
        [Description("InspectraNone")]
        Off = None
    }
}
