using System;
using System.Collections.Generic;
using System.Linq;
using qualelia;

/// <summary>
/// The live values of a TwinCAT request module's signals (its page has no Diagnostics tab: the signal grids show
/// them). AddDiagnosticRequests asks for the values of the module's links of the direction (ReadModuleData per link,
/// as the module pages do) whose signals the filter takes (the active ones); SetDiagnosticValues puts each link's
/// answer (its analog values, then its digital ones) into the signals taken.
/// </summary>
internal class TwinCATRequestTable
{
    class Request
    {
        public int Index;
        public iocals Link;
        public HashSet<iocbao> Signals;
    }

    readonly List<Request> requests = new List<Request>();

    public void AddDiagnosticRequests(iocalv module, iocahb direction, List<DiagnoseRequest> makeRequest, Func<iocbao, bool> take)
    {
        requests.Clear();
        if (module == null)
            return;
        foreach (iocals link in module.Links)
        {
            if ((direction == iocahb.Input || direction == iocahb.Output) && link.iocc != direction)
                continue;
            HashSet<iocbao> signals = new HashSet<iocbao>(link.iocag.Cast<iocbao>().Concat(link.iocah).Where(s => take(s)));
            if (signals.Count == 0)
                continue;
            requests.Add(new Request { Index = makeRequest.Count, Link = link, Signals = signals });
            makeRequest.Add(new DiagnoseRequest(DiagnoseRequestType.ReadModuleData, module.ModuleNr, link.iocb, 0));
        }
    }

    public void SetDiagnosticValues(object[] values)
    {
        foreach (Request request in requests)
        {
            object[] linkValues = values != null && request.Index < values.Length ? values[request.Index] as object[] : null;
            if (linkValues == null)
                continue;
            int k = 0;
            foreach (iocbao signal in request.Link.iocag.Cast<iocbao>().Concat(request.Link.iocah))
            {
                if (k >= linkValues.Length)
                    break;
                if (request.Signals.Contains(signal))
                    signal.CurrentValue = linkValues[k];
                k++;
            }
        }
    }
}
