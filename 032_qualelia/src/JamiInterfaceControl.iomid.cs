// The JAMI page's names for the window's page interfaces: a page of the configuration (InitUI) and one that asks
// for and receives diagnose data (OnInitMessages, OnDiagnoseResponse).
global using IDevSettingsPageUI = iomid;
global using IDiagnoseMessageProvider = iomih;

namespace cytaRioGui.Views { internal static class NamespaceMarker { } }

namespace qualelia.Devices.JAMI.Gui
{
    // The JAMI interface page as a page of the main window's panel: it is handed the interface (iomid.iomax: InitUI,
    // as the page's JamiDeviceTag); it keeps no settings, so leaving it stores nothing (iomay); it asks for its
    // diagnose data (iomih.ionl) and shows the answers (iomac).
    public partial class JamiInterfaceControl
    {
        void iomid.iomax(object data, object context) => InitUI(JamiDeviceTag.Of(data), context);

        void iomid.iomay() { }

        void iomih.ionl(IDiagnoseProvider provider) => OnInitMessages(provider);

        void iomih.iomac(string name, int id, object[] results) => OnDiagnoseResponse(name, id, results);
    }
}
