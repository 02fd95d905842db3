using qualelia.IoConfiguration;

// The grid layout hook (iomaz) under the readable name RegisterReset: after the generic page has named the
// layout's help topic, a page appends its module's mode (e.g. ".MultiLinks").
public partial class ModuleControl
{
    /// <summary>The module shown (the module the layout is asked for).</summary>
    protected iocalv resetPanelModule => iomcz;

    protected override void iomaz(iomcm layout, iocahb direction, bool analog)
    {
        base.iomaz(layout, direction, analog);
        RegisterReset(layout, iomcz?.iocc?.Data, analog);
    }

    protected virtual void RegisterReset(ResetPanel reset, IoConfigurationData data, bool areAnalogs) { }
}
