/*
 * Holds a marker given by X and Y in scale units. Dragging moves one or both coordinates,
 * depending on the drag type, and clamps them to the axis range. The cursor shows which direction
 * the marker can move.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Orbit
{
    internal class XYMarkerPosition : MarkerPosition
    {
        public double X;
        public double Y;

        public XYMarkerPosition(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override MarkerPosition Clone()
        {
            return new XYMarkerPosition(X, Y);
        }

        /// <summary>
        /// Equal only when other is also an XYMarkerPosition with both coordinates identical.
        /// </summary>
        public override bool EqualsNotOverride(MarkerPosition other)
        {
            if (!(other is XYMarkerPosition xyMarkerPosition))
            {
                return false;
            }
            if (xyMarkerPosition.X != X || xyMarkerPosition.Y != Y)
            {
                return false;
            }
            return true;
        }

        public override void UpdateDuringDragging(ScaleDouble xScale, ScaleDouble yScale, Point p, MarkerDraggingType draggingType)
        {
            if (RequiresX(draggingType))
            {
                // Clamped to the scale range: with a range of -2..2, a pointer that maps to 3.5
                // stores 2.
                X = Math.Min(Math.Max(xScale.TransformToScale(p.X), xScale.Min), xScale.Max);
            }
            if (RequiresY(draggingType))
            {
                Y = Math.Min(Math.Max(yScale.TransformToScale(p.Y), yScale.Min), yScale.Max);
            }
        }

        /// <summary>
        /// X drags use HSplit and Y drags VSplit, swapped when bHor is true; XY drags, which move
        /// both coordinates, get NoMove2D.
        /// </summary>
        public override Cursor GetMoveCursor(MarkerDraggingType mdt, bool bHor)
        {
            if (mdt == MarkerDraggingType.X1 || mdt == MarkerDraggingType.X2)
            {
                if (!bHor)
                {
                    return Cursors.HSplit;
                }
                return Cursors.VSplit;
            }
            if (mdt == MarkerDraggingType.Y1 || mdt == MarkerDraggingType.Y2)
            {
                if (!bHor)
                {
                    return Cursors.VSplit;
                }
                return Cursors.HSplit;
            }
            return Cursors.NoMove2D;
        }

        /// <summary>
        /// True for X1, X2, XY1 and XY2, so combined drags update X as well; RequiresY works the
        /// same way for Y.
        /// </summary>
        private bool RequiresX(MarkerDraggingType draggingType)
        {
            if (draggingType != MarkerDraggingType.X1 && draggingType != MarkerDraggingType.XY1 && draggingType != MarkerDraggingType.X2)
            {
                return draggingType == MarkerDraggingType.XY2;
            }
            return true;
        }

        private bool RequiresY(MarkerDraggingType draggingType)
        {
            if (draggingType != MarkerDraggingType.Y1 && draggingType != MarkerDraggingType.XY1 && draggingType != MarkerDraggingType.Y2)
            {
                return draggingType == MarkerDraggingType.XY2;
            }
            return true;
        }
    }
}
