// The SQL database interface page (qualelia/Plugins/SqlDatabaseInterfaceControl.cs) as a page of the main window's
// panel: it is handed the interface (iomid: LoadData, its edits written back by SaveData) and the diagnose provider
// and answers (iomih: SetDiagnoseProvider, AddDiagnoseEntry).
global using IPlugInInterfaceControl = iomid;
global using IDiagnoseProviderOwner = iomih;

namespace qualelia.Plugins
{
    public partial class SqlDatabaseInterfaceControl
    {
        void iomid.iomax(object data, object context) => LoadData(data, context);

        void iomid.iomay() => SaveData();

        void iomih.ionl(IDiagnoseProvider provider) => SetDiagnoseProvider(provider);

        void iomih.iomac(string name, int id, object[] results) => AddDiagnoseEntry(name, id, results);
    }
}
