/*
 * Lists the five references a difference can be taken against, from a reference curve to a teach
 * reference.
 */
using qualelia.View.Utility;
using qualelia.Client.Data;
using qualelia.Client.View;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    public enum DifferenceReference
    {
        ReferenceCurve,
        AlarmLimit,
        FirstSelectedSpectrum,
        ReferenceBand,
        TeachReference
    }
}
