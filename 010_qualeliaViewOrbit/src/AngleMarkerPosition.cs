/*
 * Holds a marker given only by an angle in radians, kept in [0, 2π) by dragging. It implements the
 * copy, comparison, drag and cursor operations that MarkerPosition declares.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Orbit
{
    internal class AngleMarkerPosition : MarkerPosition
    {
        public double Angle;

        public AngleMarkerPosition(double angle)
        {
            Angle = angle;
        }

        public override MarkerPosition Clone()
        {
            return new AngleMarkerPosition(Angle);
        }

        /// <summary>
        /// Equal only when other is also an AngleMarkerPosition with exactly the same Angle, so an
        /// XY position never matches.
        /// </summary>
        public override bool EqualsNotOverride(MarkerPosition other)
        {
            if (!(other is AngleMarkerPosition angleMarkerPosition))
            {
                return false;
            }
            if (angleMarkerPosition.Angle != Angle)
            {
                return false;
            }
            return true;
        }

        public override void UpdateDuringDragging(ScaleDouble xScale, ScaleDouble yScale, Point p, MarkerDraggingType draggingType)
        {
            if (draggingType == MarkerDraggingType.Angle1 || draggingType == MarkerDraggingType.Angle2)
            {
                // Both pointer coordinates are mapped into scale units and clamped to the scale
                // range before the angle is taken, so a pointer outside the plot still gives a
                // direction.
                double val = Math.Min(Math.Max(xScale.TransformToScale(p.X), xScale.Min), xScale.Max);
                double val2 = Math.Min(Math.Max(yScale.TransformToScale(p.Y), yScale.Min), yScale.Max);
                Angle = Math.Atan2(val2, val);
                // Atan2 returns values in (-π, π], and adding 2π moves negative ones into [0, 2π);
                // for example, a point at (0, -1) gives -π/2, which is stored as 3π/2.
                if (Angle < 0.0)
                {
                    Angle += System.Math.PI * 2.0;
                }
            }
        }

        public override Cursor GetMoveCursor(MarkerDraggingType mdt, bool bHor)
        {
            return GetTooltipCursor(mdt);
        }

        private bool RequiresAngle(MarkerDraggingType draggingType)
        {
            if (draggingType != MarkerDraggingType.Angle1)
            {
                return draggingType == MarkerDraggingType.Angle2;
            }
            return true;
        }
    }
}
