using qualelia;

namespace cytaRio
{
    // The time sync panel as a page of the main window (iomid: loaded with the configuration, storing
    // the edits back) and as a receiver of the diagnose answers of its pages (iomih).
    partial class TimeSyncControl
    {
        void iomid.iomax(object data, object context) => OnSetObject(data, context);

        void iomid.iomay() => OnSaveObject();

        void iomih.ionl(IDiagnoseProvider provider) => DoDiagRequest(provider);

        void iomih.iomac(string name, int id, object[] results) => OnReceiveDiagnose(name, id, results);
    }
}
