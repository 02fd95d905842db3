// Names the PVI module's diagnostics page (qualelia.Client.PVIXplorerDiagnoseControl and its grids,
// IO_Manager_UI.cs) uses for classes the I/O manager holds under others: the module it shows (iocalv; a
// PVI module is iocaxh), whose job on the server is its device (the request id is job << 16 | module, as
// the Codesys page asks with device << 16 | module), and the module page (iomjl) that registers the
// requests of its shown pages again when the diagnostics page's tab changes (iomjl.ioml).
global using iOCalModule = iocalv;
global using lordeRelJobList = iomjl;

using System.Linq;
using qualelia.IoConfiguration;

public static class PVIXplorerDiagJoins
{
    extension(iocalv module)
    {
        public int JobId => module.DeviceNr;

        /// <summary>The analog signals of the module's links: all, the active ones (Used) or the named ones (Configured).</summary>
        public iocbap[] GetAnalogSignals(SignalFilter filter, bool includeInactive) =>
            Filter(module.iocj(iocahb.All, includeInactive && filter != SignalFilter.Used), filter);

        /// <summary>The digital signals of the module's links, filtered as the analog ones.</summary>
        public iocbao[] GetDigitalSignals(SignalFilter filter, bool includeInactive) =>
            Filter(module.ioco<iocbao>(iocahb.All, false, true, includeInactive && filter != SignalFilter.Used).ToArray(), filter);
    }

    extension(iomjl page)
    {
        /// <summary>Registers the requests of the page's shown tabs again (after a tab change).</summary>
        public void Reset() => page.ioml();
    }

    static T[] Filter<T>(T[] signals, SignalFilter filter) where T : iocbao =>
        filter == SignalFilter.Configured ? signals.Where(s => !string.IsNullOrEmpty(s.Name)).ToArray() : signals;
}
