/*
 * Evaluation averaging choices: Average 0, SampledOnceAtEnd 1, None 2, RMS 3. NoAveraging is
 * another name for None, so RMS takes the next value after 2.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraEvaluationAveragingType
    {
        [Description("Average")]
        Average,
        [Description("SampledOnceAtEnd")]
        SampledOnceAtEnd,
        [Description("None")]
        None,
        [Description("None")]
        NoAveraging = None,
        [Description("RMS")]
        RMS
    }
}
