/*
 * Lists five statistics a time parameter can take: average, min, max, RMS and crest.
 */
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.View.Utility;

using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public enum TimeParameter
    {
        Average,
        Min,
        Max,
        RMS,
        Crest
    }
}
