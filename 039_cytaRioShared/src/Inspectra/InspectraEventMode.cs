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
        LowerUpper
    }
}
