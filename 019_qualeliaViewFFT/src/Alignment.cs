/*
 * Names the two orientations, Horizontal and Vertical, that IGraphManager uses for axis alignment,
 * layout and invalidation.
 */
using System.Windows.Forms;
using qualelia.Utility;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public enum Alignment
    {
        Horizontal,
        Vertical
    }
}
