using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Where the symbol file of an EtherCAT configuration comes from, edited in the EtherCAT symbol dialog
/// (EthercatSymbolCreator) as the EtherCAT module page edits its own (ioManager.cs): ioma is true when the dialog
/// was left with OK (the settings were taken and checked).
/// </summary>
internal static class iomhj
{
    public static bool ioma(CEthercatSymbolSettings settings)
    {
        using (qualelia.Client.EthercatSymbolCreator dialog = new qualelia.Client.EthercatSymbolCreator(settings))
            return dialog.ShowDialog(iomjp.ape) == DialogResult.OK;
    }
}
