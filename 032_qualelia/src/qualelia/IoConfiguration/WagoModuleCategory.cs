namespace qualelia.IoConfiguration
{
    /// <summary>The kind of a Wago terminal type in the catalogue.</summary>
    public enum WagoModuleCategory
    {
        MeasuringTerminal = 0,
    }
}
