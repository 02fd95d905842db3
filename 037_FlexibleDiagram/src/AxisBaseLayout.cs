/*
 * Lays out a base axis: the current scale computes and formats the ticks, then the shared layout
 * measures them to find the axis thickness.
 */
using System.Drawing;
using System.Drawing.Text;

using qualeliaShared;
using qualeliaViewUtilities;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    internal class AxisBaseLayout : AxisLayout
    {
        #region Fields
        private AxisBase parent;
        public AxisBaseLayout(AxisBase parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
            : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }
        public override Axis Parent
        {
            get { return parent; }
        }
        #endregion

        #region Overridden Functions
        public override bool DoLayout(Graphics gfx)
        {
            tickList = parent.CurrentScale.CalcTicks(parent);
            parent.CurrentScale.Format(parent);
            // LocalWidth is read before SetLocaLWidth runs, so the result is true exactly when the
            // new thickness differs from the old one and the caller must lay out again.
            return !(parent.Control.LocalWidth == parent.Control.SetLocaLWidth(InternalLayout(gfx)));
        }
        #endregion
    }
}
