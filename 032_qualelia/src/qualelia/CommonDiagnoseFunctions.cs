using System;
using System.Collections.Generic;

namespace qualelia
{
    /// <summary>
    /// The channel values of a FOB link copy for a diagnose page: AddConstantRequests adds one request
    /// (ReadModuleData, the link's physical address as id) per link; Update puts the answers, which come
    /// first and in that order (a link's analog values, then its digital ones), into the channels.
    /// </summary>
    public class CommonDiagnoseFunctions
    {
        readonly List<FOBLink> links = new List<FOBLink>();

        /// <summary>A null filter takes every link.</summary>
        public void AddConstantRequests(FOBLinkCopy copy, DiagnoseValueKind kind, List<DiagnoseRequest> requests, Predicate<FOBLink> filter)
        {
            links.Clear();
            if (copy == null || copy.IsEmpty())
                return;
            foreach (FOBLink link in copy.Links)
            {
                if (filter != null && !filter(link))
                    continue;
                links.Add(link);
                requests.Add(new DiagnoseRequest(DiagnoseRequestType.ReadModuleData, (int)link.id, 0, 0));
            }
        }

        public void Update(object[] results)
        {
            for (int i = 0; i < links.Count && i < results.Length; i++)
            {
                object[] values = results[i] as object[];
                if (values == null)
                    continue;
                int k = 0;
                if (links[i].channels != null)
                    foreach (FOBLinkChannelCopy channel in links[i].channels)
                        if (k < values.Length)
                            channel.Value = values[k++];
                if (links[i].digitals != null)
                    foreach (DigitalFOBChannel channel in links[i].digitals)
                        if (k < values.Length)
                            channel.Value = values[k++];
            }
        }
    }
}
