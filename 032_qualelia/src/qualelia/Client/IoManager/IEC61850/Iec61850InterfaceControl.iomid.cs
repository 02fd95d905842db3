namespace qualelia.Client.IoManager.IEC61850
{
    // The IEC 61850 analyzer interface's page as a page of the main window's panel (iomid): it is handed
    // the configuration whose options it edits (IoConfigSet) and copies them back (CopyToIoConfig); it
    // asks for and shows the connections' diagnose answers (iomih).
    partial class Iec61850InterfaceControl
    {
        void iomid.iomax(object data, object context) => IoConfigSet(data, context);

        void iomid.iomay() => CopyToIoConfig();

        void iomih.ionl(IDiagnoseProvider provider) => OnOpen(provider);

        void iomih.iomac(string name, int id, object[] results) => OnGetResponse(name, id, results);
    }
}
