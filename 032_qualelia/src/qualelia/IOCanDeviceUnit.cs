using System.Collections.Generic;
using qualelia.Controls;
using qualelia.Utility;

namespace qualelia
{
    /// <summary>A CAN device reached over TCP/IP at IpAddress; Validate checks the COBs its variables use.</summary>
    public class IOCanDeviceUnit : IOCanUnit
    {
        public string IpAddress { get; set; } = "";

        /// <summary>
        /// Lists in dlg every variable whose bus is not 0 or 1 or whose COB is out of 0..0x7FF, and every
        /// COB of a bus that is received and sent at once; stopAtFirst: stop at the first error. True: no error.
        /// </summary>
        public bool Validate(CanValidationDialog dlg, bool stopAtFirst)
        {
            bool ok = true;
            HashSet<int> received = new HashSet<int>();
            foreach (IOCanLink link in Links)
                foreach (IOCanVariable v in link.CanVariables)
                    received.Add(v.BusNr << 16 | v.CobNr);
            foreach (IOCanLink link in Links)
            {
                foreach (IOCanVariable v in Concat(link.CanVariables, link.CanOutputVariables))
                {
                    string error = null;
                    if (v.BusNr < 0 || v.BusNr > 1)
                        error = Localizer.GetString("CanBusInvalid", v.Name, v.BusNr);
                    else if (v.CobNr < 0 || v.CobNr > 0x7FF)
                        error = Localizer.GetString("CanCobInvalid", v.Name, v.CobNr);
                    else if (v is IOCanVariableOutput && received.Contains(v.BusNr << 16 | v.CobNr))
                        error = Localizer.GetString("CanCobInAndOut", v.Name, v.CobNr, v.BusNr);
                    if (error == null)
                        continue;
                    dlg.AddError(error);
                    ok = false;
                    if (stopAtFirst)
                        return false;
                }
            }
            return ok;
        }

        private static IEnumerable<IOCanVariable> Concat(List<IOCanVariable> a, List<IOCanVariable> b)
        {
            foreach (IOCanVariable v in a)
                yield return v;
            foreach (IOCanVariable v in b)
                yield return v;
        }
    }
}
