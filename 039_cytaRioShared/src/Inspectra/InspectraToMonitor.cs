/*
 * Monitored quantities: Peak 0, RMS 1, Other 2, Combination 3, PercentualDifference 4. An unset
 * field defaults to Peak.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraToMonitor
    {
        [Description("Inspectra.Peak")]
        Peak,
        [Description("Inspectra.RMS")]
        RMS,
        [Description("Inspectra.Other")]
        Other,
        [Description("Inspectra.Combination")]
        Combination,
        [Description("Inspectra.PercentualDifference")]
        PercentualDifference
    }
}
