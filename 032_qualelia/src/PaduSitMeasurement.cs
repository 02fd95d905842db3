// The PADU-SIT measurement target (src/PaduSitMeasurementTarget.cs, the readable twin of PaduConnectedChannelGridRep)
// under the names of the window's model: a configured module is iocalv, the PADU-SIT device the module with channel
// positions iocga, its channel link iocaov, and a measurement signal the module link (iocals) offered to a channel,
// whose Id is its module.
global using Module = iocalv;
global using PaduSitModule = iocga;
global using PaduSitLink = iocaov;
global using MeasurementSignal = iocals;

using qualelia.IoConfiguration;

/// <summary>Something a measurement signal can be put on: which module types it takes, whether a signal fits (else the reason), and whether a signal is put on it or on its device.</summary>
public interface IMeasurementTarget
{
    bool CanMeasure(iocals signal, ref string reason);
    ModuleType[] GetSupportedModuleTypes();
    bool IsAssigned(iocals signal);
    bool HasSignal(iocals signal);
}

internal static class PaduSitMeasurementCalls
{
    extension(iocals signal)
    {
        /// <summary>The module the signal (a module link) belongs to.</summary>
        public iocalv Id => signal.ioca;
    }

    extension(iocaov link)
    {
        /// <summary>Whether the signal's module can be connected to a PADU channel; else the reason.</summary>
        public bool CanMeasure(iocals signal, ref string reason) => link.iocab(signal, ref reason);

        public ModuleType[] GetSupportedModuleTypes() => link.ioca();
    }
}
