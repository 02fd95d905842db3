/*
 * Speed source choices: SpeedAnalog 0, SpeedPulseCounter 1, SpeedPulseTrain 2. AnalogSpeedSignal
 * is another name for SpeedAnalog and has no Description.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraSpeedType
    {
        [Description("SpeedTypeSpeedAnalog")]
        SpeedAnalog,
        [Description("SpeedTypeSpeedPulseCounter")]
        SpeedPulseCounter,
        [Description("SpeedTypeSpeedPulseTrain")]
        SpeedPulseTrain,
        AnalogSpeedSignal = SpeedAnalog,
        [Description("SpeedTypeConst")]
        Const,
        [Description("SpeedTypeInternalDAQSpeedSystem")]
        InternalDAQSpeedSystem
    }
}
