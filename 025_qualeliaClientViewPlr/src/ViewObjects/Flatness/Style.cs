namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// The numeric values are fixed, so keep them stable.
    /// </summary>
    internal enum Style
    {
        bars = 0,     //progressbar with ranges
        dots = 1,     //progressbar with steps
        lines = 2     //progressbar with thin ranges
    }
}
