using System.Collections.Generic;
using qualelia;

/// <summary>
/// Live values of a module's signals for a diagnostics page: ioma(module, mode, requests, owner) adds one
/// request (ReadModuleData: module number, link number) per link of the module in that direction (all links
/// for Normal); ioma(results) puts the answers, which come first and in that order (a link's analog values,
/// then its digital ones), into the signals' CurrentValue.
/// </summary>
internal class iome
{
    readonly List<iocals> links = new List<iocals>();

    public void ioma(iocalv module, iocahb mode, List<DiagnoseRequest> requests, object owner)
    {
        links.Clear();
        if (module == null)
            return;
        foreach (iocals link in module.Links)
        {
            if ((mode == iocahb.Input || mode == iocahb.Output) && link.iocc != mode)
                continue;
            links.Add(link);
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.ReadModuleData, module.ModuleNr, link.iocb, 0));
        }
    }

    public void ioma(object[] results)
    {
        for (int i = 0; i < links.Count && i < results.Length; i++)
        {
            object[] values = results[i] as object[];
            if (values == null)
                continue;
            int k = 0;
            foreach (iocbap signal in links[i].iocag)
                if (k < values.Length)
                    signal.CurrentValue = values[k++];
            foreach (iocbao signal in links[i].iocah)
                if (k < values.Length)
                    signal.CurrentValue = values[k++];
        }
    }
}
