/*
 * Declares a callback that returns the color of a band for a curve id and band number, with an out
 * flag named ok.
 */
using System;


using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;

using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public delegate Color GetColorOfBand(Guid curveId, int bandNumber, out bool ok);
}
