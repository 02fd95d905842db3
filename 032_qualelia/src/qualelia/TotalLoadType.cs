namespace qualelia
{
    /// <summary>How a FLEX unit's links count: on a PADU-S (PadusFlex) its first link is the device's DPMS slot, which the unit's signal lists leave out.</summary>
    public enum TotalLoadType
    {
        Standard,
        PadusFlex,
    }
}
