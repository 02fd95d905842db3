namespace qualelia.IoConfiguration
{
    /// <summary>
    /// How a Wago coupler is connected: over its terminal bus (KBus, the standard 750 coupler) or as
    /// a DPC31 fieldbus slave (the 750-609 coupler); Undefined while it is not known.
    /// </summary>
    public enum WagoConnectionMode
    {
        Undefined = 0,
        Unknown = Undefined,
        KBus = 1,
        Standard = KBus,
        DPC31 = 2,
    }
}
