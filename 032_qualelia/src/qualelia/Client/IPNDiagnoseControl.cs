using System.Collections.Generic;

namespace qualelia.Client
{
    /// <summary>A PROFINET diagnose panel: adds its requests for a slot and takes their answers from the reply array.</summary>
    public interface IPNDiagnoseControl
    {
        void FillDiagnosticsRequests(List<DiagnoseRequest> toBeSent, int slotAddress);

        void ProcessDiagnosticsResults(object[] diagnoseResults);
    }
}
