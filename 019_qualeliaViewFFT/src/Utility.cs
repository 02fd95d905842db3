/*
 * Measures a string's pixel size, using TextRenderer.MeasureText when no Graphics is given and
 * otherwise Graphics.MeasureString rounded to a whole Size.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Drawing.Drawing2D;
using qualelia.View;
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors.Controls;
using qualelia.Logging;
using System.Resources;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Data;

namespace qualelia.View.FFT
{
    class Utility
    {
        public static Size MeasureText(Graphics gfx, string text, Font font)
        {
            // The two paths use different text engines (GDI and GDI+), so the same text can
            // measure slightly differently.
            if (gfx == null)
                return TextRenderer.MeasureText(text, font);
            else
                return Size.Round(gfx.MeasureString(text, font));

        }
    }
}
