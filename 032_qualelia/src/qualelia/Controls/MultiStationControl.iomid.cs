using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    // The multi-station page as a page of the main window's panel: it is handed the configuration of its
    // tree node (SetObject takes it as the configuration block) and stores its edits back (SaveObject); it
    // asks for and shows the multi-station diagnose answers. As its station address editor's dialog
    // (iomxw), its role is the combo box's and a chosen server that is no slave yet is asked to become one.
    partial class MultiStationControl : iomxw
    {
        void iomid.iomax(object data, object context) => SetObject(data is iocagx config ? new IoMngrConfBlock(config) : data, context);

        void iomid.iomay() => SaveObject();

        void iomih.ionl(IDiagnoseProvider provider) => SetDiagPort(provider);

        void iomih.iomac(string name, int id, object[] results) => ProcessDiagnoseResult(name, id, results);

        MultiStationMode iomxw.MasterMode => Mode;

        void iomxw.ResetMaster() => AskChangeSlave();
    }
}
