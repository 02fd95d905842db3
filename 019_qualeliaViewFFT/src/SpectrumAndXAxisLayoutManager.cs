/*
 * Declares the display modes of a slave, the spectrum layout modes and the slice modes.
 */
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.View.FFT
{
    public enum SlaveDisplayMode
    {
        Spectrum, Time, Slice, Scatter, ConfigDisplay
    }
    public enum LayoutMode
    {
        SingleSpectrum, Waterfall, Contour
    }
    public enum SliceMode
    {
        Spectrum, Marker, XAxis
    }
}
