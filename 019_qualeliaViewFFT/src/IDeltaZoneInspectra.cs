/*
 * Declares the dynamic-value features None, Center and Delta. Also declares a zone contract that
 * exposes center and delta settings, an IsInspectraZone flag, and min and max values obtained
 * through a band value retriever.
 */
namespace qualelia.View.FFT
{
    public enum InspectraDynValueFeature
    {
        None,
        Center,
        Delta
    }

    public interface IDeltaZoneInspectra
    {
        InspectraDynValueSettings InspectraDynValueSettingsCenter { get; }
        InspectraDynValueSettings InspectraDynValueSettingsDelta { get; }

        bool IsInspectraZone { get; }

        double GetMin(InspectraBandValueRetriever bandValueRetriever);
        double GetMax(InspectraBandValueRetriever bandValueRetriever);
    }
}
