// The FOB-SDe/TDCe board's diagnose answer and firmware dialog are the FobD board's (same fields, same dialog).
global using CFobSTeBoardDiag = qualelia.CFobDBoardDiag;
global using FpgaReprogramForm = qualelia.Client.FirmwareForm;
// The page that the window's Ctrl+E toggles (iomii: the board in use or not).
global using IActivatableControl = iomii;

using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    // The FOB-SDe/TDCe board page as a page of the main window's panel: it is handed the board (iomid.iomax, the
    // configuration's PCI board interface as the page's CFobSteBoard) and stops its refresh when it is left (iomay);
    // it asks for its diagnose data (iomih.ionl) and shows the answers (iomac); IDiagnoseControl drops its requests;
    // Ctrl+E (iomii.iombb) takes the board in or out of use.
    public partial class FobSTeInterfaceControl : iomid, iomih
    {
        void iomii.iombb() => OnActivated();

        void iomid.iomax(object data, object context) => InitializeControl(CFobSteBoard.Of(data) ?? data, CFobSteBoard.Of(context) ?? context);

        void iomid.iomay() => DoUnloaded();

        void iomih.ionl(IDiagnoseProvider provider) => ConfigureDiagnoseProvider(provider);

        void iomih.iomac(string name, int id, object[] results) => DataIn(name, id, results);

        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => DataIn(text, type, args);
    }
}
