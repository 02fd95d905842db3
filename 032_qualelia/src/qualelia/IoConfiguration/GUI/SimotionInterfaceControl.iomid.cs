// Readable names of the Simotion interface page: a page of the configuration (IDriverUIPlugin) and a
// page asking for and showing diagnose answers (IDiagnoseConsumer).
global using IDriverUIPlugin = iomid;
global using IDiagnoseConsumer = iomih;
// The page's texts by key (with arguments): the I/O manager's text lookup iomf (GetString).
global using StrResources = iomf;

namespace qualelia.IoConfiguration.Gui
{
    // The Simotion interface's page as a page of the main window's panel (iomid): it is handed the
    // Sinamics Xplorer driver's options (FillControlData) and stores them back (UpdateConfigValues); it
    // asks for and shows the connections' diagnose answers (iomih).
    public partial class SimotionInterfaceControl
    {
        void iomid.iomax(object data, object context) => FillControlData(data, context);

        void iomid.iomay() => UpdateConfigValues();

        void iomih.ionl(IDiagnoseProvider provider) => Apply(provider);

        void iomih.iomac(string name, int id, object[] results) => DiagResponse(name, id, results);
    }
}
