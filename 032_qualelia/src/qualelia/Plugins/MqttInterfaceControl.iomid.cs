// The MQTT interface page (qualelia/Plugins/MqttInterfaceControl.cs) as a page of the main window's panel: it is
// handed the interface (iomid: ReInit, its edits written back by OnSave) and the diagnose provider and answers
// (iomih: SetDiagnoseProvider, NewDiagnoseReceived).
namespace qualelia.Plugins
{
    internal partial class MqttInterfaceControl : iomid
    {
        void iomid.iomax(object data, object context) => ReInit(data, context);

        void iomid.iomay() => OnSave();

        void iomih.ionl(IDiagnoseProvider provider) => SetDiagnoseProvider(provider);

        void iomih.iomac(string name, int id, object[] results) => NewDiagnoseReceived(name, id, results);
    }
}
