using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The device page of a module (the generic module control under the name the device pages derive
/// from): CurrentModule is the module shown; StartDiagnose registers the module's live-value requests
/// with the provider and UpdateDiagnoseValues shows the answers. A device page that reads no live
/// values replaces both.
/// </summary>
internal partial class IoDeviceControl : ModuleControl
{
    /// <summary>The module the page shows.</summary>
    protected iocalv CurrentModule
    {
        get { return _module; }
    }

    public override void SetDiagnoseProvider(IDiagnoseProvider provider)
    {
        StartDiagnose(provider);
    }

    public virtual void StartDiagnose(IDiagnoseProvider provider)
    {
        base.SetDiagnoseProvider(provider);
    }

    public override void iomac(string name, int id, object[] results)
    {
        UpdateDiagnoseValues(name, id, results);
    }

    public virtual void UpdateDiagnoseValues(string source, int sequence, object[] values)
    {
        base.iomac(source, sequence, values);
    }
}
