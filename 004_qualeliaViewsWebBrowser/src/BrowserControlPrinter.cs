using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Views.WebBrowser
{
    /// <summary>Prints a browser view as the picture its controls draw of themselves.</summary>
    static class BrowserControlPrinter
    {
        public static Bitmap Snapshot(Control control)
        {
            var bmp = new Bitmap(System.Math.Max(1, control.Width), System.Math.Max(1, control.Height));
            control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }
    }
}
