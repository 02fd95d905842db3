public partial class iomjp
{
    /// <summary>The diagnose provider of the connected server (iomhb) as the machine vision pages ask for it; true stops a running acquisition first.</summary>
    public qualelia.IDiagnoseProvider EnsureSDK(bool stopIfRunning) => iomhb(stopIfRunning);
}
