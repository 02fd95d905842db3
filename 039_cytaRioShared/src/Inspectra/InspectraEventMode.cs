using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Chooses between alert/alarm limits and lower/upper limits.
    /// </summary>
    public enum InspectraEventMode
    {
        [Description("AlertAlarm")]
        AlertAlarm,
        [Description("LowerUpper")]
        LowerUpper,
        // names of the teach limit dialogs (part 035): lower/upper limits of a value, alert/alarm events
        Value = LowerUpper,
        Page = LowerUpper,
        Event = AlertAlarm,
        Alert = AlertAlarm
    }
}
