// The Sigmatek module page (src/iomxt.cs) names its diagnostics panel iomxo: it is the Sigmatek diagnostics panel
// (qualelia/Client/SigmatekDiagnoseControl.cs) under the page's names: DiagPanel the panel, ConfigItem the module
// whose signals it shows, ioma the requests it adds and the answers it takes.
global using iomxo = qualelia.Client.SigmatekDiagnoseControl;

using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Client
{
    internal partial class SigmatekDiagnoseControl
    {
        public Control DiagPanel => TheControl;

        public iocalv ConfigItem
        {
            get { return DiagnoseConnection; }
            set { DiagnoseConnection = value; }
        }

        public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int offset) => CreateRequests(provider, requests, ref offset);

        public void ioma(object[] results) => SetResults(results);
    }
}
