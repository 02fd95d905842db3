/*
 * Trigger modes: SingleTrigger 0, StartAndStopTrigger 1, LevelTrigger 2. A default field holds
 * SingleTrigger.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraTriggerMode
    {
        [Description("SingleTrigger")]
        SingleTrigger,
        [Description("StartAndStopTrigger")]
        StartAndStopTrigger,
        [Description("LevelTrigger")]
        LevelTrigger
    }
}
