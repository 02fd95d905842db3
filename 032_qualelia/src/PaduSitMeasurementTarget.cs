/// <summary>
/// Measurement target for one PaduSit module; checks are delegated to its first link, and index
/// picks the measurement for assignment queries.
/// </summary>
internal class PaduSitMeasurementTarget : IMeasurementTarget
{
    private PaduSitModule device;
    private PaduSitLink link;
    private int index;

    public PaduSitMeasurementTarget(PaduSitModule device, int index)
    {
        this.device = device;
        // The cast yields null if the first link is not a PaduSitLink, and CanMeasure would then
        // throw.
        this.link = ((Module)device).Links[0] as PaduSitLink;
        this.index = index;
    }

    public PaduSitModule Device
    {
        get
        {
            return this.device;
        }
    }

    public int Index
    {
        get
        {
            return this.index;
        }
    }

    /// <summary>
    /// A locked module refuses measurement without filling in a reason.
    /// </summary>
    public bool CanMeasure(MeasurementSignal signal, ref string reason)
    {
        // member is read only?

        if (((Module)device).Locked)
            return false;

        // check if measurement is possible on channel

        return this.link.CanMeasure(signal, ref reason);
    }

    public qualelia.IoConfiguration.ModuleType[] GetSupportedModuleTypes()
    {
        return this.link.GetSupportedModuleTypes();
    }

    public bool IsAssigned(MeasurementSignal signal)
    {
        // channel assigned to this (valid) measurement?

        return this.device.IsSignalAssigned(signal.Id, this.index);
    }

    public bool HasSignal(MeasurementSignal signal)
    {
        // is there a channel with signal for this measurement in any interlink of a valid measurement

        return this.device.ContainsSignal(signal.Id);
    }
}
