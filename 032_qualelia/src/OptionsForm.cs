// The I/O manager's options as the diagnose grids read them.
internal static class OptionsForm
{
    /// <summary>Grids show addresses in decimal instead of hexadecimal (the "ShowGridDecimalAddress" setting, iocadv.iocg).</summary>
    public static bool ShowDecimal
    {
        get { return iocadv.iocg; }
    }
}
