// The ScanControl page asks the main window (iomjp.Current) for the diagnose provider under this name.
global using IoManagerApplication = iomjp;

namespace qualelia.Client.IoManager
{
    // The ScanControl interface page as the main window's page (iomid: show, store) and diagnose
    // receiver (iomih), and as a diagnose client, through its own names.
    internal partial class UCScanControlInterface : iomid, iomih
    {
        void iomid.iomax(object data, object context) => LoadFromDataSource(data, context);
        void iomid.iomay() => OnCommand();
        void iomih.ionl(IDiagnoseProvider provider) => OnShow(provider);
        void iomih.iomac(string name, int id, object[] results) => GetResult(name, id, results);
        void IDiagnoseClient.SetDiagnoseProvider(IDiagnoseProvider provider) => OnShow(provider);
        void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => GetResult(key, index, values);
    }
}
