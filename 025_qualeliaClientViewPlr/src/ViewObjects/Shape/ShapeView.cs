/*
 * Exposes a shape's control points to the editor in pixels of the main control, converting to and
 * from the unit coordinates stored in ShapeSettings. Only lines and polygons have points. A
 * polygon's rotation is applied around the control's centre on the way out and undone on the way
 * in. Every SettingsApplied event of the Shape is raised again as ControlPointsChanged.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;
using System;
using System.Drawing;
using System.Linq;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public class ShapeView : BaseView, IHasControlPoints
    {
        #region Constructors and Properties

        public ShapeView(IViewHost3 viewHost3)
            : base("Shape", viewHost3, new Shape(viewHost3))
        {
            ((Shape) viewDetails).SettingsApplied += (s, e) => { ControlPointsChanged?.Invoke(this, e); };
        }

        #endregion

        public ControlPoint[] ControlPoints
        {
            get
            {
                ShapeSettings s = (ShapeSettings) settings;
                int width = MainControl.Width;
                int height = MainControl.Height;
                double rotation = s.Rotation;

                // Other shape types expose no points, so an empty array is returned.
                if (s.ShapeType != ShapeType.Line && s.ShapeType != ShapeType.Polygon)
                    return new ControlPoint[0];

                if (!(rotation != 0 && s.ShapeType == ShapeType.Polygon))
                {
                    // Unrotated points are only scaled: (0.25, 0.5) on a 200×100 control becomes
                    // (50, 50).
                    return s.ControlPoints.Select(controlPoint => new ControlPoint
                    {
                        Location = new PointF(controlPoint.X * width, controlPoint.Y * height)
                    }).ToArray();
                }
                else
                {
                    // calculate rotation matrix
                    ControlPoint[] cps = new ControlPoint[s.ControlPoints.Count];

                    double rotationRad = rotation * Math.PI / 180;
                    double cos = Math.Cos(rotationRad);
                    double sin = Math.Sin(rotationRad);
                    for (int i = 0; i < cps.Length; i++)
                    {
                        ControlPointSettings controlPoint = s.ControlPoints[i];
                        // Moves the point into a frame from -1 to 1 centred on the control,
                        // rotates it by the angle in degrees and maps it back; at 90°, (1, 0.5)
                        // becomes (0.5, 1). Results are not clamped, so a rotated point can lie
                        // outside the control.
                        double x0 = 2 * (controlPoint.X - 0.5);
                        double y0 = 2 * (controlPoint.Y - 0.5);

                        double rotatedX = (cos * x0 - sin * y0) * 0.5 + 0.5;
                        double rotatedY = (sin * x0 + cos * y0) * 0.5 + 0.5;

                        cps[i] = new ControlPoint
                        {
                            Location = new PointF((float) (rotatedX * width), (float) (rotatedY * height))
                        };
                    }

                    return cps;
                }
            }
            set
            {
                ShapeSettings s = (ShapeSettings) settings;
                int width = MainControl.Width;
                int height = MainControl.Height;
                double rotation = s.Rotation;
                if (rotation == 0 || s.ShapeType != ShapeType.Polygon)
                {
                    // Each point is divided by the control size and clamped to 0..1, so points
                    // dragged outside are pinned to the nearest edge.
                    s.ControlPoints = value.Select(point => new ControlPointSettings
                    {
                        X = Math.Max(0, Math.Min(1, point.Location.X / width)),
                        Y = Math.Max(0, Math.Min(1, point.Location.Y / height))
                    }).ToList();
                }
                else
                {
                    // Applies the opposite angle to undo the rotation shown by the getter, then
                    // clamps. The existing list is cleared and refilled rather than replaced.
                    double rotationRad = (-rotation) * Math.PI / 180;
                    double cos = Math.Cos(rotationRad);
                    double sin = Math.Sin(rotationRad);
                    s.ControlPoints.Clear();
                    for (int i = 0; i < value.Length; i++)
                    {
                        ControlPoint controlPoint = value[i];
                        double xRel = controlPoint.Location.X / width;
                        double yRel = controlPoint.Location.Y / height;
                        double x0 = 2 * (xRel - 0.5);
                        double y0 = 2 * (yRel - 0.5);

                        double rotatedX = (cos * x0 - sin * y0) * 0.5 + 0.5;
                        double rotatedY = (sin * x0 + cos * y0) * 0.5 + 0.5;

                        s.ControlPoints.Add(new ControlPointSettings
                        {
                            X = Math.Max(0, Math.Min(1, (float) rotatedX)),
                            Y = Math.Max(0, Math.Min(1, (float) rotatedY))
                        });
                    }
                }

                // Both paths end here, passing the changed settings on through the base view's
                // OnApplyProperties.
                OnApplyProperties(this, null);
            }
        }

        public event EventHandler ControlPointsChanged;
    }
}
