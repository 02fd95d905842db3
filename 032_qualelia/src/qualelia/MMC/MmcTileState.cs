namespace qualelia.MMC
{
    /// <summary>State a tile of the MMC CPU panel shows: absent (iombf), present (iombg), master (iombh).</summary>
    public enum ioml
    {
        iombf,
        iombg,
        iombh,
    }
}
