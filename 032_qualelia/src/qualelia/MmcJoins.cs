// The MMC request interface page (iomwr, qualelia.Client) and its detail panels (iomwp in qualelia.MMC, MmcVeControl in
// qualelia, iomwl/iomwm/iomwo in the global namespace) name each other without importing those namespaces; the panels'
// contract IMmcDiagVeControl is the detail panel contract the page calls (ioqe/ioqf: add the panel's requests, show
// their answers), and the context a VE panel jumps back through is the page itself.
global using iomwr = qualelia.Client.iomwr;
global using iomwp = qualelia.MMC.iomwp;
global using IMmcDiagVeContext = qualelia.Client.iomwr;

using System.Collections.Generic;

// MmcVeControl imports qualelia.IO.Manager (where its two contracts came from), which no file of the tree fills.
namespace qualelia.IO.Manager
{
    internal static class NamespaceMarker
    {
    }
}

namespace qualelia
{
    partial class MmcVeControl
    {
        void IMmcDiagVeControl.ioqe(List<DiagnoseRequest> requests) => FillDiagnoseRequests(requests);

        void IMmcDiagVeControl.ioqf(object[] results) => FillDiagnoseResults(results);
    }
}

internal static class MmcPageCalls
{
    extension(qualelia.Client.iomwr page)
    {
        /// <summary>Selects the tree node of the named CNODE (unit: only unit nodes) on the page, as a click on a VE's CNODE asks.</summary>
        public void UebToEthernet(string objpath, bool unit) => page.ioma(objpath, unit);
    }
}
