namespace qualelia.View.FFT
{
    /// <summary>Z-levels of the overlay windows over a chart; a window with a higher level is drawn above.</summary>
    public static class OverlayWindowLayer
    {
        public const int ManagerMarkers = 20;
        public const int ManagerMarkersPopup = 30;
    }
}
