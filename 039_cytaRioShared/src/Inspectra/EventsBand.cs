using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// State of a band event; the active states tell whether the low or the high limit was crossed.
    /// </summary>
    [Serializable]
    public enum BandEventStatus
    {
        InActive,
        ActiveLow,
        ActiveHigh,
        // named by View.FFT (019): no event result received
        NoInformation,
        // named by the Inspectra module diagnostics page (032): an event's value, no event result
        EventValueTrue = ActiveHigh,
        EventValueFalse = InActive,
        Default = NoInformation,
        // named by the Inspectra export options page (032): an event's value, no event result
        HighHigh = ActiveHigh,
        HighNormal = InActive,
        Inactive = NoInformation,
    }

    /// <summary>
    /// ALARM and ALERT belong to AlertAlarm event mode, LOW and UPP to LowerUpper mode.
    /// </summary>
    [Serializable]
    public enum BandEventType
    {
        [System.ComponentModel.Description("Inspectra.Alarm")]
        ALARM,
        [System.ComponentModel.Description("Inspectra.Alert")]
        ALERT,
        [System.ComponentModel.Description("Inspectra.Low")]
        LOW,
        [System.ComponentModel.Description("Inspectra.Upp")]
        UPP,
        [System.ComponentModel.Description("Inspectra.Alert")]
        Alert = ALERT,
    }

    /// <summary>
    /// Mirrors only the first two BandEventType values so views can offer alert and alarm alone;
    /// the values must stay equal.
    /// </summary>
    [Serializable]
    public enum BandEventTypeForView
    {
        ALARM = BandEventType.ALARM,
        ALERT = BandEventType.ALERT,
    }
}
