using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Driver.Controls
{
    /// <summary>
    /// The diagnostics page of a driver's module page (CodesysDiagControl): the control shown on the
    /// page's Diagnostics tab, the module it shows, the requests it adds while shown and the answers it
    /// reads back at the same place.
    /// </summary>
    internal interface IDiagnoseControl
    {
        Control DiagnoseUI { get; }

        IoModule Module { get; set; }

        void AddRequests(IDiagnoseProvider prov, List<DiagnoseRequest> requests, ref int distanceMs);

        void HandleReplies(object[] replies);
    }
}
