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

        /// <summary>The digital signals of the module's links, filtered as the analog ones, in an array of the module's signal class.</summary>
        public iocbao[] GetDigitalSignals(SignalFilter filter, bool includeInactive) =>
            OfClass(Filter(module.ioco<iocbao>(iocahb.All, false, true, includeInactive && filter != SignalFilter.Used).ToArray(), filter), module.iocl(iocahb.All, true).GetType().GetElementType());
    }

    extension(iomjl page)
    {
        /// <summary>Registers the requests of the page's shown tabs again (after a tab change).</summary>
        public void Reset() => page.ioml();
    }

    // The signals in an array of the class all of them are (as the module's own lists are), so callers can take it as
    // an array of that class or of the interfaces it implements.
    static iocbao[] OfClass(iocbao[] signals, System.Type type)
    {
        if (!signals.All(type.IsInstanceOfType))
            return signals;
        var typed = (iocbao[])System.Array.CreateInstance(type, signals.Length);
        signals.CopyTo(typed, 0);
        return typed;
    }

    static T[] Filter<T>(T[] signals, SignalFilter filter) where T : iocbao =>
        filter == SignalFilter.Configured ? signals.Where(s => !string.IsNullOrEmpty(s.Name)).ToArray() : signals;
}
