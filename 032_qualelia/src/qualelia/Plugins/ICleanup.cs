namespace qualelia.Plugins
{
    /// <summary>A page that clears what it shows on the side (its tool tips) when it is left.</summary>
    public interface ICleanup
    {
        void ResetTooltip();
    }
}
