namespace qualelia.Client.IoManager.Controls
{
    // The COM port page as a panel of the main window (iomid) that shows diagnostics (iomih).
    partial class ComPortLinkControl
    {
        void iomid.iomax(object data, object context) => OnModuleSelected(data, context);

        /// <summary>Writes the controls back into the bound COM port (the I/O manager's Apply).</summary>
        void iomid.iomay() => ApplyConfig();

        void iomih.ionl(qualelia.IDiagnoseProvider provider) => UpdateDiagnosticInfo(provider);

        void iomih.iomac(string name, int id, object[] results) => DiagAnswer(name, id, results);
    }
}
