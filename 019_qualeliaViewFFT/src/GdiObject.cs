namespace qualelia.View.FFT
{
    /// <summary>Stock objects of GDI's GetStockObject.</summary>
    public enum GdiObject
    {
        NullBrush = 5
    }
}
