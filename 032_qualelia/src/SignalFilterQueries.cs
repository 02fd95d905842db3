using qualelia.IoConfiguration;

// Signals of a module by SignalFilter (the diagnostics grids count a module's rows with it): all of them, the used
// (active) ones or the configured (named) ones, of both directions; includeInactive keeps inactive ones in.
public static class SignalFilterQueries
{
    extension(IoModule module)
    {
        public iocbap[] GetAnalogSignals(SignalFilter filter, bool includeInactive) =>
            System.Array.FindAll((module as iocalv)?.iocj(iocahb.All, includeInactive) ?? new iocbap[0], s => Passes(s, filter));

        public iocbao[] GetDigitalSignals(SignalFilter filter, bool includeInactive) =>
            System.Array.FindAll((module as iocalv)?.iocl(iocahb.Digital, includeInactive) ?? new iocbao[0], s => Passes(s, filter));
    }

    static bool Passes(iocbao signal, SignalFilter filter) =>
        filter == SignalFilter.Used ? signal.Active : filter == SignalFilter.Configured ? signal.Valid : true;
}
