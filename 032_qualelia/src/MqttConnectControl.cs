// The MQTT module page's Connection tab: the first-commit MqttLinkControl (the broker, login, last will and
// connect message settings of an MQTT module) under the names the page calls it by.
global using MqttConnectControl = MqttLinkControl;

using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;

internal static class MqttConnectControlCalls
{
    extension(MqttLinkControl tab)
    {
        public Control ControlWindow => tab.GuiControl;

        /// <summary>The page shows a module: the tab shows its connector settings.</summary>
        public void SetModule(iocmf module)
        {
            if (module != null)
                tab.LoadData(module);
        }

        /// <summary>The settings typed on the tab go to the module (skipCertificate: the login certificate choice is not taken).</summary>
        public void ApplyToModule(bool skipCertificate) => tab.StoreData(skipCertificate);

        /// <summary>The module's name or number changed: the client id made from them is shown again.</summary>
        public void UpdateLimitsLabely() => tab.RefreshClientId();

        public void DoReadOnchange(bool readOnly) => tab.SetReadOnly(readOnly);

        public void InitializeDiagnosis(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int offset) => tab.CollectDiagnoseRequests(provider, requests, ref offset);

        public void SetDiagnosisResults(object[] results) => tab.SetDiagnoseResults(results);
    }
}
