using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Driver.Controls
{
    /// <summary>
    /// The connection page of a driver's module page (CodesysConnControl): the control shown on the
    /// page's Connection tab, which shows a module's connection (LoadData), stores the edits into it
    /// (SaveData) and follows the module's read-only state; while shown it may add diagnose requests
    /// and read their answers, as the diagnostics page (IDiagnoseControl) does.
    /// </summary>
    internal interface IDriverConnectionControl
    {
        Control ConnectionUI { get; }

        void AddRequests(IDiagnoseProvider prov, List<DiagnoseRequest> requests, ref int distanceMs);

        void HandleReplies(object[] replies);

        void LoadData(IoModule module);

        void SaveData();

        void SetReadOnly(bool value);
    }
}
