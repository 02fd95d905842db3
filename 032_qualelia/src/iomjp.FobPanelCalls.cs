// Readable names the FOB panels call the main window by (FobProcessorOptions, IoForm = iomjp).
public partial class iomjp
{
    /// <summary>Resets the FOB processor of the link with this id, after the user confirms.</summary>
    public void ResetPF(int id)
    {
        iomhc(id);
    }

    /// <summary>The diagnose provider of the connected server (null when there is none).</summary>
    public qualelia.IDiagnoseProvider GetDiagProvider()
    {
        return iomhb(false);
    }

    /// <summary>The diagnose provider; with stopIfRunning the acquisition is stopped first (after the user agrees).</summary>
    public qualelia.IDiagnoseProvider GetDiagProvider(bool stopIfRunning)
    {
        return iomhb(stopIfRunning);
    }
}
