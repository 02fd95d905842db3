using System.Collections.Generic;
using qualelia.QualeliaIOGui;

namespace qualelia.Client.Diagnostics
{
    /// <summary>
    /// A PROFINET diagnose page of a node (PNDiagARControl): handed the node's object, it adds its requests to the
    /// list (the first of them at the list's count, with the given diagnose id) and shows the answers in the same order.
    /// </summary>
    internal interface IPNDiagChildControl
    {
        void SetData(IViewControlledObject data);

        void SetDiagRequests(List<DiagnoseRequest> requests, int id);

        void SetDiagResults(object[] results);
    }
}
