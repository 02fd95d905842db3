/*
 * Lays out a time axis by taking ticks directly from the current scale and formatting them, then
 * reports whether the control's thickness changed. When the manager has a synchronization curve,
 * painting adds a filled triangle marker at the pixel of the selected record. The triangle points
 * across the axis in a direction set by the alignment and position.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Layout implementation for the time axis.</summary>
    public class AxisTimeLayout : AxisLayout
    {
        /// <summary>
        /// Typed parent, exposed through Parent as an Axis.
        /// </summary>
        protected AxisTime parent;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the AxisTimeLayout class.</summary>
        /// <param name="parent">Parent AxisTime.</param>
        /// <param name="align">Alignment.</param>
        /// <param name="pos">Position.</param>
        /// <param name="flipped">Whether the axis is flipped.</param>
        public AxisTimeLayout(AxisTime parent, Alignment align, Position pos, bool flipped, Notation notation, int colorIndex)
            : base(align, pos, flipped, notation, colorIndex)
        {
            this.parent = parent;
        }
        //-----------------------------------------------------------------------------
        /// <summary>Axis object, to which the layout belongs (read-only).</summary>
        public override Axis Parent { get { return this.parent; } }

        //-----------------------------------------------------------------------------
        /// <summary>Calculates the layout of this axis/cursor.</summary>
        /// <param name="gfx">Graphics object used for layout process.</param>
        /// <returns>True if new layout is required.</returns>
        public override bool DoLayout(Graphics gfx)
        {
            // No filtering necessary

            // Calculate Ticks
            this.tickList = this.parent.CurrentScale.CalcTicks(parent);
            parent.CurrentScale.Format(this.parent);

            // The previous LocalWidth is compared with the value SetLocaLWidth returns. A
            // difference returns true, so the caller lays out again with the new size.
            int newDesiredLength = InternalLayout(gfx);
            if (this.parent.Control.LocalWidth != this.parent.Control.SetLocaLWidth(newDesiredLength))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Draws nothing without a synchronization curve. Otherwise the marker uses the marker
        /// color and is placed by converting the selected record index to a pixel on the axis
        /// reached through AtManager.
        /// </summary>
        protected override void PaintExtra(Graphics gfx, Rectangle clientRectangle)
        {
            base.PaintExtra(gfx, clientRectangle);
            AcManager manager = ((Manager)Parent.Manager).AcManager;
            if (manager.GetSynchronizationCurve() == null)
                return;

            Color selColor = parent.Manager.GetResourceSettings().markerColor;
            Brush selectionBrush = parent.Manager.ResourceManager.ManagedBrush(selColor, true);
            int selectedIndex = manager.SelectedRecord;
            int pixPos = parent.AtManager.Axis.GetPixelByRecord(selectedIndex);
            var firstX = clientRectangle.Left;
            var lastX = clientRectangle.Right - 1;
            var firstY = clientRectangle.Top;
            var lastY = clientRectangle.Bottom - 1;
            // The triangle has a 20-pixel base centered on the record pixel along one edge of the
            // rectangle, and its tip on the opposite edge. Example: BottomRight with pixPos 100
            // and left 0 gives a base from 90 to 110 on the bottom row and the tip at (100, top).
            Point[] p = new Point[3];
            if (align == Alignment.Horizontal)
            {
                if (pos == Position.BottomRight)
                {
                    p[0] = new Point(firstX + pixPos - 10, lastY);
                    p[1] = new Point(firstX + pixPos + 10, lastY);
                    p[2] = new Point(firstX + pixPos, firstY);
                }
                else
                {
                    p[0] = new Point(firstX + pixPos - 10, firstY);
                    p[1] = new Point(firstX + pixPos + 10, firstY);
                    p[2] = new Point(firstX + pixPos, lastY);
                }
            }
            else
            {
                // Vertical TopLeft puts the base on the left edge and the tip on the right; other
                // vertical positions mirror this.
                if (pos == Position.TopLeft)
                {
                    p[0] = new Point(firstX, firstY + pixPos - 10);
                    p[1] = new Point(firstX, firstY + pixPos + 10);
                    p[2] = new Point(lastX, firstY + pixPos);
                }
                else
                {
                    p[0] = new Point(lastX, firstY + pixPos - 10);
                    p[1] = new Point(lastX, firstY + pixPos + 10);
                    p[2] = new Point(firstX, firstY + pixPos);
                }
            }
            // The path is closed so FillPath fills the three points as one triangle.
            var gp = new GraphicsPath();
            gp.StartFigure();
            gp.AddLines(p);
            gp.CloseFigure();
            gfx.FillPath(selectionBrush, gp);
        }
    }
}
