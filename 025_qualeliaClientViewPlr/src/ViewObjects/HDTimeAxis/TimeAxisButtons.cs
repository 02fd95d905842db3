namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    /// <summary>
    /// Index of a button of the time axis in HDTimeAxisSettings.ButtonVisibility (the order of
    /// HDTimeAxisSettingsControl's checkboxes).
    /// </summary>
    internal enum TimeAxisButtons
    {
        ZoomOut = 0,
        ZoomIn = 1,
        Reset = 2,
        Play = 3,
        Pause = 4,
        FastLeft = 5,
        SlowLeft = 6,
        SlowRight = 7,
        FastRight = 8,
        TimePicker = 9,
        MarkerAux = 10,
        AutoZoom = 11
    }
}
