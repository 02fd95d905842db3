/*
 * Wraps the color from ComputedColor in a FillColor whose ColorBlend has one color at position 0,
 * so CreateBrushForRectangle in ShapeDescription takes its solid-brush path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    internal class ComputedFillColor : ComputedColor
    {
        public ComputedFillColor(DynValueSettings dynValueSettings, DynValueSettings minimumSettings,
            DynValueSettings maximumSettings, ColorList colorList, object defaultValue) : base(dynValueSettings, minimumSettings,
            maximumSettings, colorList, defaultValue)
        {
        }

        public override object Compute()
        {
            // The default is returned as given and is not wrapped into a FillColor.
            if (useDefault)
                return defaultValue;

            Color c = (Color) base.Compute();

            ColorBlend blend = new ColorBlend
            {
                Colors = new[] {c},
                Positions = new float[1]
            };

            return new FillColor() {ColorBlend = blend};
        }
    }
}
