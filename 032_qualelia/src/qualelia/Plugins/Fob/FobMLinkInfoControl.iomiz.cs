// The FOB-M link panel (qualelia/Plugins/Fob/FobMLinkInfoControl.cs) as a link panel of the FOB module page (iomiz):
// it adds its diagnose requests for the link (SetModuleItem) and shows the answers (UpdateInfo).
using System.Collections;

namespace qualelia.Plugins.Fob
{
    public partial class FobMLinkInfoControl
    {
        void iomiz.iooq(iocxh module, ArrayList requests) => SetModuleItem(module, requests);

        void iomiz.ioor(object[] results) => UpdateInfo(results);
    }
}
