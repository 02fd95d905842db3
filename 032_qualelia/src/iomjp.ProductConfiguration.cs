// The main window as the FOB PlusControl page reaches it (ProductConfigurationForm.form, GetDiagnoseProvider: see
// iomjp.ReadableMembers.cs): a board's changed state shown in the tree (iomcj) and reloading a board's FPGA (iomhc).
public partial class iomjp
{
    public void FormModified(iocarl board, bool keepSelection) => iomcj(board, keepSelection);

    public void LoadFpga(int physId) => iomhc(physId);
}
