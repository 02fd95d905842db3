namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The interrupt modes of a FOB board as the FOB-SDe/TDCe page names them; their values are those of the
    /// board's mode iocaha (1..3), which the page's board (CFobSteBoard.Mode) converts.
    /// </summary>
    public enum IntMode
    {
        IntModeA = 1,
        IntModeB = 2,
        IntModeC = 3,
    }
}
