namespace qualelia.Implementation
{
    /// <summary>Level of a message the I/O manager writes to the log (iomg.ioma(text, level)).</summary>
    public enum LogLevels
    {
        Warning,
    }
}
