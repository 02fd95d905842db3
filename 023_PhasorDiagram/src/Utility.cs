using qualeliaShared;
using qualeliaViewInterfaces;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Drawing;

namespace PhasorDiagram
{
    class Utility
    {
        /// <summary>
        /// Measures the size of the given string using the given graphics and font, by using the
        /// <see cref="Graphics.MeasureString(string, Font)"/> method. If graphics is null, then 
        /// <see cref="TextRenderer.MeasureText(string, Font)"/> is used instead.
        /// <para>
        /// Note that when performing printing, the graphics parameter must be the graphics of the
        /// printer, else the measured size will be incorrect.
        /// </para>
        /// </summary>
        /// <param name="gfx">The graphics to use. Can be null.</param>
        /// <param name="text">The text to measure.</param>
        /// <param name="font">The font with which the text to measure.</param>
        public static Size MeasureText(Graphics gfx, string text, Font font)
        {
            if (gfx != null)
            {
                // Need to round the size
                return Size.Round(gfx.MeasureString(text, font));
            }
            else
            {
                return TextRenderer.MeasureText(text, font);
            }
        }

        /// <summary>
        /// Returns the center point of the given rectangle.
        /// </summary>
        public static Point GetCenter(Rectangle rectangle)
        {
            // Integer division truncates: Left 0, Right 5 gives X 2.
            return new Point((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
        }
    }
}
