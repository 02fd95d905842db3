// The MQTT module page's diagnostics grids (OpcUaClientDiagnoseControl's analog and digital pages): the MQTT
// diagnose grid qualelia.Gui.MqttDiagGrid (made with hideUnit for the digital page) under the names the page
// calls it by.
global using MqttDiagnoseControl = qualelia.Gui.MqttDiagGrid;

using qualelia.IoConfiguration;

internal static class MqttDiagnoseControlCalls
{
    extension(qualelia.Gui.MqttDiagGrid grid)
    {
        /// <summary>The grid lists the module's analog or digital signals.</summary>
        public void SetModule(iocalv module, bool digital)
        {
            if (module != null)
                grid.SetSignalSet(module, digital);
        }

        /// <summary>The server's answer for the listed signals.</summary>
        public void SetDiagnosisResults(CMqttSignalInfo[] results)
        {
            if (results != null)
                grid.SetInfoArray(results);
        }
    }
}
