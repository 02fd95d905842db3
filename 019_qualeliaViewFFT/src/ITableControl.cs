namespace qualelia.View.FFT
{
    /// <summary>Marks the print children that host a table of a slave window (band, combination, time, config display).</summary>
    public interface ITableControl
    {
    }
}
