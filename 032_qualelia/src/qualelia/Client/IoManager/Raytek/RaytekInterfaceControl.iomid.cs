// Readable names of the Raytek interface page: a page of the configuration (IIoConfigurationControl),
// a page asking for and showing diagnose answers (IDiagnosticsControl), and the main window whose
// diagnose provider its reset button uses (IoConfigurationControl.Instance).
global using IDiagnosticsControl = iomih;
global using IoConfigurationControl = iomjp;

namespace qualelia.Client.IoManager.Raytek
{
    // The Raytek interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (InitControl) and stores its options back (EndEdit); it asks for and shows the
    // connections' diagnose answers (iomih).
    partial class RaytekInterfaceControl
    {
        void iomid.iomax(object data, object context) => InitControl(data, context);

        void iomid.iomay() => EndEdit();

        void iomih.ionl(IDiagnoseProvider provider) => RequestDiagInfo(provider);

        void iomih.iomac(string name, int id, object[] results) => ReceiveDiagInfo(name, id, results);
    }
}
