/*
 * Maps one view's control points to draggable glyphs on the design surface and edits the points
 * from mouse input. Glyph i stands for control point i. Point positions are in the control's own
 * coordinates, and glyph positions add the control's Left and Top to them. A drag writes the glyph
 * back into the matching point and assigns the whole array to the view. A double click inserts a
 * point on the nearest segment, or with Shift removes the nearest point. Moving or resizing the
 * control repositions the glyphs, and Dispose detaches those two handlers.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer.EditControlPoints
{
    public class ViewGlyphs : IDisposable
    {
        /// <summary>
        /// Compared against squared distances, so 6 becomes 36. A point 4 right and 4 down is at 32
        /// and counts; a point 5 right and 4 down is at 41 and does not.
        /// </summary>
        private const int Threshold = 6; // Maximal distance between glyph center and mouse when it will trigger a glyph

        /// <summary>
        /// The glyph being dragged. It is set on a left press over a glyph and cleared on left
        /// release; null means no drag is in progress.
        /// </summary>
        private ControlPointGlyph movingGlyph;
        /// <summary>
        /// Last press position in surface coordinates. Double clicks use it because their handler
        /// gets no location of its own.
        /// </summary>
        private Point savedMouseLoc;

        public ViewGlyphs(IView view)
        {
            View = view;

            View.MainControl.Move += control_Move;
            View.MainControl.Resize += control_Resize;

            UpdateGlyphs();
        }

        public IView View { get; }
        /// <summary>
        /// Cast on every access, so a view that does not implement IHasControlPoints throws here.
        /// </summary>
        public IHasControlPoints HasControlPoints => (IHasControlPoints)View;

        public List<ControlPointGlyph> Glyphs { get; private set; } = [];

        public void Dispose()
        {
            View.MainControl.Move -= control_Move;
            View.MainControl.Resize -= control_Resize;
        }

        /// <summary>
        /// Replaces the list with one new glyph per point, rounding the float locations to whole
        /// pixels. In the shown code only the constructor calls it, so the adorner never holds a
        /// stale list.
        /// </summary>
        public void UpdateGlyphs()
        {
            Glyphs = [];

            foreach (ControlPoint controlPoint in HasControlPoints.ControlPoints)
            {
                Glyphs.Add(new ControlPointGlyph(HasControlPoints) { Location = ToSurfaceSpace(Point.Round(controlPoint.Location)) });
            }
        }

        /// <summary>
        /// Moves the existing glyphs without creating new ones. It indexes the points by glyph
        /// index, so both counts must match; EditControlPointsBehavior.Update checks this before
        /// calling.
        /// </summary>
        public void Update()
        {
            ControlPoint[] controlPoints = HasControlPoints.ControlPoints;

            for (int i = 0; i < Glyphs.Count; i++)
            {
                Glyphs[i].Location = ToSurfaceSpace(Point.Round(controlPoints[i].Location));
            }
        }

        #region Mouse Events
        public bool OnMouseDown(Glyph glyph, MouseButtons button, Point mouseLoc)
        {
            savedMouseLoc = mouseLoc;

            // Check if a glyph is moused down
            foreach (ControlPointGlyph controlPointGlyph in Glyphs)
            {
                // A press counts only when the service reports this very glyph, the point lies
                // inside its square, and the left button is down.
                if (glyph == controlPointGlyph && controlPointGlyph.GetHitTest(mouseLoc) != null && button == System.Windows.Forms.MouseButtons.Left)
                {
                    movingGlyph = controlPointGlyph;
                    return true;
                }
            }

            return false;
        }

        public bool OnMouseMove(Glyph glyph, MouseButtons button, Point mouseLoc)
        {
            if (movingGlyph == null)
            {
                return false;
            }

            // Move the glyph
            movingGlyph.Location = MoveGlyphToMouse(mouseLoc);

            // Update the view with the new control points
            ControlPoint[] controlPoints = HasControlPoints.ControlPoints;

            for (int i = 0; i < Glyphs.Count; i++)
            {
                if (movingGlyph == Glyphs[i])
                {
                    // Converts back to control coordinates, so the stored point does not depend on
                    // where the control sits on the surface.
                    controlPoints[i].Location = ToControlSpace(movingGlyph.Location);
                    qualeliaLogger.DebugFormat("Moving glyph " + i);
                }
            }

            //Update the control points in the view
            HasControlPoints.ControlPoints = controlPoints;

            return true;
        }

        public bool OnMouseUp(Glyph glyph, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                movingGlyph = null;
            }

            // Always returns false, so the behavior also passes every release to its base handler.
            return false;
        }

        public bool IsNumControlPointsUpdated()
        {
            // A mismatch means the glyph list is stale and must be rebuilt, not just moved.
            return Glyphs.Count != HasControlPoints.ControlPoints.Length;
        }
        #endregion

        /// <summary>
        /// Adds the control's offset. A control at Left 100, Top 50 puts point (10, 20) at surface
        /// (110, 70); ToControlSpace below subtracts the same offset.
        /// </summary>
        private Point ToSurfaceSpace(Point point)
        {
            Control control = View.MainControl;

            // Surface space is the form in which the glyphs reside
            return new Point(control.Left + point.X, control.Top + point.Y);
        }

        private Point ToControlSpace(Point point)
        {
            Control control = View.MainControl;

            // Control Space is the form the control points are saved in
            return new Point(point.X - control.Left, point.Y - control.Top);
        }

        //If ctrl is moused down snap to either the x or y axis of the closest control point
        private Point MoveGlyphToMouse(Point mouseLoc)
        {
            // Check if control key is pressed
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                // Without Ctrl the glyph follows the mouse exactly.
                return mouseLoc;
            }

            // Find closest control point
            ControlPointGlyph closestGlyph = null;

            // Distance is measured from the moving glyph's current location, not from the mouse,
            // using squared distances. The first other glyph seeds the search.
            foreach (ControlPointGlyph otherGlyph in Glyphs)
            {
                if (otherGlyph != movingGlyph)
                {
                    if (closestGlyph == null)
                    {
                        closestGlyph = otherGlyph;
                    }

                    int dxOtherGlyph = movingGlyph.Location.X - otherGlyph.Location.X;
                    int dyOtherGlyph = movingGlyph.Location.Y - otherGlyph.Location.Y;

                    int dxBestGlyph = movingGlyph.Location.X - closestGlyph.Location.X;
                    int dyBestGlyph = movingGlyph.Location.Y - closestGlyph.Location.Y;

                    if (dxOtherGlyph * dxOtherGlyph + dyOtherGlyph * dyOtherGlyph < dxBestGlyph * dxBestGlyph + dyBestGlyph * dyBestGlyph)
                    {
                        closestGlyph = otherGlyph;
                    }
                }
            }

            // In the rare chance that it's not found return the default mouse location
            if (closestGlyph == null)
            {
                // Reached only when the moving glyph is the view's single glyph.
                return mouseLoc;
            }

            // Check if the mouse should be snapped on the X or Y axis
            if (Math.Abs(closestGlyph.Location.X - mouseLoc.X) < Math.Abs(closestGlyph.Location.Y - mouseLoc.Y))
            {
                // The mouse is nearer the closest glyph horizontally than vertically, so X locks
                // to that glyph: a glyph at (100, 40) and the mouse at (103, 80) give (100, 80).
                return new Point(closestGlyph.Location.X, mouseLoc.Y);
            }

            // Otherwise Y locks: a glyph at (100, 40) and the mouse at (150, 42) give (150, 40).
            return new Point(mouseLoc.X, closestGlyph.Location.Y);
        }

        // If the control moves or gets a different size update the new location of the control points
        private void control_Move(object sender, EventArgs e)
        {
            UpdateGlyphsAfterControlUpdate();
        }

        private void control_Resize(object sender, EventArgs e)
        {
            UpdateGlyphsAfterControlUpdate();
        }

        /// <summary>
        /// Recomputes surface positions because the control's Left or Top changed. The points
        /// themselves, stored in control coordinates, stay the same.
        /// </summary>
        private void UpdateGlyphsAfterControlUpdate()
        {
            ControlPoint[] controlPoints = HasControlPoints.ControlPoints;

            for (int i = 0; i < Glyphs.Count; i++)
            {
                Glyphs[i].Location = ToSurfaceSpace(Point.Round(controlPoints[i].Location));
            }
        }

        public bool OnMouseDoubleClick(Glyph glyph, MouseButtons button)
        {
            Control control = View.MainControl;
            // Moves the saved press location into control coordinates: (110, 70) on a control at
            // (100, 50) becomes (10, 20).
            Point controlPos = savedMouseLoc;
            controlPos.Offset(-control.Location.X, -control.Location.Y);

            // Shift is pressed so delete
            return (Control.ModifierKeys & Keys.Shift) == Keys.Shift ? DeleteControlPoint(controlPos) : AddControlPoint(controlPos);
        }

        /// <summary>
        /// Treats the points as a closed polygon. Segment i runs from point i to point i+1, and the
        /// last segment wraps to point 0. The new point goes right after the start of the nearest
        /// segment: with three points and nearest segment 2 (point 2 to point 0), it is inserted at
        /// index 3, at the end.
        /// </summary>
        private bool AddControlPoint(Point controlPos)
        {
            // Retrieve which connection is the closest to the mouse
            float minDist = float.MaxValue;
            int minIndex = 0;
            ControlPoint[] controlPoints = HasControlPoints.ControlPoints;

            for (int i = 0; i < controlPoints.Length; i++)
            {
                float dist = DistanceToLineSquared(controlPos, i);

                if (dist < minDist)
                {
                    minDist = dist;
                    minIndex = i;
                }
            }

            // Nothing is added when the click is more than 6 pixels from every segment, or when
            // there are no points.
            if (minDist <= Threshold * Threshold)
            {
                ControlPoint newControlPoint = new() { Location = controlPos };

                // Insert new control point
                List<ControlPoint> newControlPoints = [.. HasControlPoints.ControlPoints];
                newControlPoints.Insert(minIndex + 1, newControlPoint);
                HasControlPoints.ControlPoints = [.. newControlPoints];

                return true;
            }

            return false;
        }

        private bool DeleteControlPoint(Point controlPos)
        {
            List<ControlPoint> newControlPoints = [.. HasControlPoints.ControlPoints];
            ControlPoint closestControlPoint = null;
            float minDist = float.MaxValue;

            // A shape keeps at least three points, so deletion is refused when there are three or
            // fewer.
            if (newControlPoints.Count <= 3)
            {
                return false;
            }

            // Find closest point
            foreach (ControlPoint controlPoint in newControlPoints)
            {
                float dist = DistancePointsSquared(controlPos.X, controlPos.Y, controlPoint.Location.X, controlPoint.Location.Y);

                // The comparison is strict, so on a tie the earlier point wins.
                if (dist < minDist)
                {
                    minDist = dist;
                    closestControlPoint = controlPoint;
                }
            }

            //Thresholded Delete
            if (minDist <= Threshold * Threshold)
            {
                newControlPoints.Remove(closestControlPoint);
                HasControlPoints.ControlPoints = [.. newControlPoints];

                return true;
            }

            return false;
        }

        /// <summary>
        /// Squared distance from a point in control coordinates to a segment. The segment ends come
        /// from the glyphs and are moved back into control coordinates. The projection factor t is
        /// clamped to 0..1, so a point beyond an end measures to that end: for segment (0,0) to
        /// (10,0) and point (15,3), t is 1.5, clamped to 1, giving 25 + 9 = 34.
        /// </summary>
        private float DistanceToLineSquared(Point mouseLoc, int line)
        {
            ControlPointGlyph glyph1 = Glyphs[line];
            ControlPointGlyph glyph2 = Glyphs[(line + 1) % Glyphs.Count];
            Control control = View.MainControl;

            //Normalize points
            int x3 = mouseLoc.X;
            int y3 = mouseLoc.Y;
            int x1 = glyph1.Location.X - control.Left;
            int y1 = glyph1.Location.Y - control.Top;
            int x2 = glyph2.Location.X - control.Left;
            int y2 = glyph2.Location.Y - control.Top;

            float dist = DistancePointsSquared(x1, y1, x2, y2);

            // Check if line has length or point
            if (dist == 0)
            {
                // Both ends coincide here, so y2 equals y1 and this is the distance to that single
                // point.
                return DistancePointsSquared(x3, y3, x1, y2);
            }

            float t = ((x3 - x1) * (x2 - x1) + (y3 - y1) * (y2 - y1)) / dist;
            t = Math.Max(0, Math.Min(1, t));

            return DistancePointsSquared(x3, y3, x1 + t * (x2 - x1), y1 + t * (y2 - y1));
        }

        /// <summary>
        /// Squared Euclidean distance. Comparisons give the same order without a square root.
        /// </summary>
        private float DistancePointsSquared(float x1, float y1, float x2, float y2)
        {
            return (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
        }
    }
}
