namespace qualelia.Client.IoManager.Controls
{
    // The COM port page as a panel of the main window (iomid) that shows diagnostics (iomih).
    partial class ComPortLinkControl
    {
        void iomid.iomax(object data, object context) => OnModuleSelected(data, context);

        /// <summary>Leaving the page: its settings are kept as the controls changed them, nothing to withdraw.</summary>
        void iomid.iomay()
        {
        }

        void iomih.ionl(qualelia.IDiagnoseProvider provider) => UpdateDiagnosticInfo(provider);

        void iomih.iomac(string name, int id, object[] results) => DiagAnswer(name, id, results);
    }
}
