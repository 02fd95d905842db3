// Readable names of the Sinamics interface page: a page of the configuration (ICarat2TabPage) and a
// page asking for and showing diagnose answers (ICarat2TabPageDiag).
global using ICarat2TabPage = iomid;
global using ICarat2TabPageDiag = iomih;

namespace qualelia.Client.IoManager
{
    // The Sinamics interface's page as a page of the main window's panel (iomid): it is handed the
    // configuration's Sinamics options (InitializeControl) and stores them back (CommitChanges); it
    // asks for and shows the connections' diagnose answers (iomih).
    public partial class SinamicsInterfaceControl
    {
        void iomid.iomax(object data, object context) => InitializeControl(data, context);

        void iomid.iomay() => CommitChanges();

        void iomih.ionl(IDiagnoseProvider provider) => OnTimer(provider);

        void iomih.iomac(string name, int id, object[] results) => SetDiagnosis(name, id, results);
    }
}
