// Names the S5 connection page of an S7 request device (qualelia.IoManagement.S5Connection) uses for
// classes the I/O manager holds under others, as its S7-1200/1500 twin iomaeb uses them: the device
// (iocayn: its connection settings by index, CPU name, device number), the status box (iomaq), the
// callback that hands the server's reports to the page on its thread (iomaej) and the texts (ResourceHelper).
global using IOConfigurationBase = iocayn;
global using HistoryBox = iomaq;
global using SyncHelper = iomaej;
global using MultiLanguageStrings = ResourceHelper;

using qualelia;
using qualelia.IoConfiguration;

public static class S5Joins
{
    extension(iocayn device)
    {
        /// <summary>The device's connection settings of the given index.</summary>
        public CS7PCCPConfig GetS7Config(int index) => device.iogs(index);

        /// <summary>The device (a module of the configuration) may not be changed.</summary>
        public bool IsReadOnly => (device as IoModule)?.IsReadOnly ?? false;
    }

    extension(iomjp window)
    {
        /// <summary>The window's diagnose provider (created when asked to).</summary>
        public IDiagnoseProvider GetDiagnoseProvider(bool create) => window.iomhb(create);
    }
}
