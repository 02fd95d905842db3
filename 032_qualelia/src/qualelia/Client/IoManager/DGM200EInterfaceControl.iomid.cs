using qualelia.IoConfig.Devices;

namespace qualelia.Client.IoManager
{
    // The DGM200E interface's page as a page of the main window's panel (iomid): it is handed the interface as the
    // device it shows (SetData); it registers its link state request and shows the answers (iomih). It keeps no settings.
    public partial class DGM200EInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context)
        {
            Init();
            SetData(data is iocarg device ? new ConfigStampedCfgDevice(device) : null, context);
        }

        void iomid.iomay() { }

        void iomih.ionl(IDiagnoseProvider provider) => StartShowingPerformance(provider);

        void iomih.iomac(string name, int id, object[] results) => UpdatePerformance(name, id, results);
    }
}
