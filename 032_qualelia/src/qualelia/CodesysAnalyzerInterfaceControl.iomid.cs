// Readable names of the Codesys analyzer interface page: a page of the configuration (IIOComponentControl)
// and a page asking for and showing diagnose answers (IDiagnoseWatcher).
global using IIOComponentControl = iomid;
global using IDiagnoseWatcher = iomih;

namespace qualelia
{
    // The Codesys analyzer interface's page as a page of the main window's panel (iomid): it is handed the
    // configuration's Codesys analyzer options (SetData) and stores them back (UpdateDataObject); it asks
    // for and shows the connections' diagnose answers (iomih).
    partial class CodesysAnalyzerInterfaceControl
    {
        void iomid.iomax(object data, object context) => SetData(data, context);

        void iomid.iomay() => UpdateDataObject();

        void iomih.ionl(IDiagnoseProvider provider) => StartWatching(provider);

        void iomih.iomac(string name, int id, object[] results) => OnNewDiagnoseData(name, id, results);
    }
}
