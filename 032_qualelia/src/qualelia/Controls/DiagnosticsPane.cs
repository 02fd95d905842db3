using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>
    /// The live values of a FLEX unit link for its module page: CollectSignals adds one request
    /// (ReadModuleData, the link's packed physical address as id) per link of the unit that holds
    /// the shown channel type (the binary link for Binary, the analog link otherwise), unless the
    /// filter leaves the link out; ProcessDiagnosticValues puts the answers, which come first and in
    /// that order (a link's analog values, then its binary ones), into the signals' CurrentValue
    /// (a value that is no number: NaN).
    /// </summary>
    public class DiagnosticsPane
    {
        readonly List<UnitLink> links = new List<UnitLink>();

        public void CollectSignals(FlexUnitLink unit, ChannelType channelType, List<DiagnoseRequest> requests, Predicate<UnitLink> filter)
        {
            links.Clear();
            if (unit == null)
                return;
            int index = channelType == ChannelType.Binary ? 1 : 0;
            if (index >= unit.Links.Length)
                return;
            UnitLink link = unit.Links[index];
            if (filter != null && !filter(link))
                return;
            links.Add(link);
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.ReadModuleData, (int)link.Address.Value, 0, 0));
        }

        public void ProcessDiagnosticValues(object[] results)
        {
            for (int i = 0; i < links.Count && i < results.Length; i++)
            {
                object[] values = results[i] as object[];
                if (values == null)
                    continue;
                int k = 0;
                foreach (DeviceSignal signal in links[i].AnalogSignals)
                    if (k < values.Length)
                        signal.CurrentValue = ToDouble(values[k++]);
                foreach (DeviceSignal signal in links[i].DigitalSignals)
                    if (k < values.Length)
                        signal.CurrentValue = ToDouble(values[k++]);
            }
        }

        static double ToDouble(object value)
        {
            if (value is IConvertible)
            {
                try { return Convert.ToDouble(value); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            return double.NaN;
        }
    }
}
