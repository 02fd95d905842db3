using System.Collections.Generic;

namespace qualelia.IO.Diagnostics
{
    /// <summary>
    /// A detail panel of a diagnose tree (the EtherNet/IP connection and stream panels): it is handed the selected
    /// node, adds its requests after its device's request (whose id it shares) and reads its answers back at the
    /// places its requests took. The EtherNet/IP diagnose page drives it as an iomarc (ENIPDiagPanels.cs).
    /// </summary>
    public interface IDiagControl
    {
        void SetControlObject(DiagTreeObject ctrlObj);

        void AddRequests(List<DiagnoseRequest> requestlist, int count);

        void UpdateResults(object[] results);
    }
}
