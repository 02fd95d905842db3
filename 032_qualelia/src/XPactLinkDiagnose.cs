using System;
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The live values of an X-Pact link module's signals (iomtz): iome.ioma(link, board link, requests, take) asks for the
/// values of the module's link (ReadModuleData: module number, link number, as the module pages do) when the link is
/// assigned to a board link and the filter takes one of its signals (those that have a symbol); the answer goes into
/// the signals as iome.ioma(results) does for the module pages.
/// </summary>
internal static class XPactLinkDiagnose
{
    public static void ioma(this iome values, iocals link, CXPactLink xpactLink, List<DiagnoseRequest> requests, Func<iocbao, bool> take)
    {
        if (link == null || link.ioca == null || xpactLink == null)
            return;
        if (!link.iocag.Cast<iocbao>().Concat(link.iocah).Any(take))
            return;
        values.ioma(link.ioca, link.iocc, requests, null);
    }
}
