// Readable names the FOB panels call the main window by (FobProcessorOptions = iomjp).
public partial class iomjp
{
    /// <summary>Resets the FOB processor of the link with this id, after the user confirms.</summary>
    public void ResetPF(int id)
    {
        iomhc(id);
    }
}
