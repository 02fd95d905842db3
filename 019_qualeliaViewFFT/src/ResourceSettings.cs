/*
 * Names the columns of a spectrum band table and of a spectrum combinations table; declaration
 * order gives the values, starting at zero.
 */
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public enum SpectrumBandTableColumn
    {
        BandNumber,
        BandName,
        Module,
        Center,
        Delta,
        Lower,
        Upper,
        Peak,
        PeakFreq,
        RMS,
        PeakAlarm,
        PeakAlert,
        RMSAlarm,
        RMSAlert,
        Enable,
        Collapsed
    }

    public enum SpectrumCombinationsTableColumn
    {
        CombinationNumber,
        CombinationName,
        Value,
        Alert,
        Alarm
    };
}
