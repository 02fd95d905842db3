/*
 * Builds rectangles that accept a negative width by moving x left and making the width positive.
 */
using System.Drawing;

namespace qualelia.View.FFT
{
    public static class RectangleExt
    {
        public static Rectangle Create(int x, int y, int width, int height)
        {
            // E.g. x 100 and width -30 give x 70 and width 30; a negative height is kept as is.
            if (width < 0)
                return new Rectangle(x + width, y, -width, height);
            return new Rectangle(x, y, width, height);
        }

        public static Rectangle CreateWithInflate(int x, int y, int width, int height, int horizontalInflate, int verticalInflate)
        {
            Rectangle rect = Create(x, y, width, height);
            // Inflate grows each side, so the width rises by twice horizontalInflate.
            rect.Inflate(horizontalInflate, verticalInflate);
            return rect;
        }
    }
}
