/*
 * Enumerates the time-axis kinds; NrPlanes is an alias that shares the value of TimePlanes.
 */
using qualelia.Utility;
using qualelia.Client.Data;

namespace qualelia.View.FFT
{
    public enum AxisTimeType
    {
        TimePlanes,
        TimeStamps,
        RecordNumber,
        BeforeTrigger,
        NrPlanes = TimePlanes
    }
}
