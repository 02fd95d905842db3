using System.Windows.Forms;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared;

using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Unit of the input axis for observed spectra.
    /// </summary>
    public enum InputMode
    {
        Time,
        Speed,
        Length,
        // named by View.Zaldalin (008): the speed-based (order) input, whose values need the speed channel
        AC = Speed
    }
}
