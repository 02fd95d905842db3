/*
 * Persisted properties of a shape with their defaults, read and written through VisitAll in a
 * fixed order. Control points are stored as fractions of the control's width and height, which
 * ShapeView turns into pixels. For polygons at least three points are kept: changing the type or
 * the count tops them up to six. New points split the longest edge, and removed points are those
 * where the outline is straightest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public class ShapeSettings : Settings
    {
        private ShapeType shapeType;
        /// <summary>
        /// Milliseconds per full blink cycle, as read by ShapeDescription.IsInBlinkOnPeriod.
        /// </summary>
        private int blinkPeriod = 500;
        private Color lineColor = Color.FromArgb(255, 255, 255);
        private int lineWidth = 2;
        private int cornerRadius;
        private Color backColor = Color.FromArgb(0, 0, 0);
        private bool blinkEnabled;
        private BlinkMode blinkMode;
        private float rotation;
        /// <summary>
        /// 1 fills the whole shape; GetGradeFilledRectangle scales the filled part by this
        /// fraction.
        /// </summary>
        private float fillGrade = 1;

        public ShapeType ShapeType
        {
            get { return shapeType; }
            set
            {
                shapeType = value;
                // Switching to a polygon with fewer than three points grows the list to six.
                // Existing points are kept and midpoints are added; an empty list is laid out as a
                // hexagon.
                if (shapeType == ShapeType.Polygon && ControlPoints.Count < 3)
                    SetNumberOfControlPoints(6);
            }
        }

        public FillColor FillColor { get; set; } = new FillColor { SolidColor = Color.FromArgb(0, 115, 68) };

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public int CornerRadius
        {
            get { return cornerRadius; }
            set { cornerRadius = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public List<ControlPointSettings> ControlPoints { get; set; } = new List<ControlPointSettings>();

        public FillColor BlinkColor { get; set; } = new FillColor { SolidColor = Color.FromArgb(203, 0, 192) };

        public bool BlinkEnabled
        {
            get { return blinkEnabled; }
            set { blinkEnabled = value; }
        }

        public BlinkMode BlinkMode
        {
            get { return blinkMode; }
            set { blinkMode = value; }
        }

        public int BlinkPeriod
        {
            get { return blinkPeriod; }
            set { blinkPeriod = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float FillGrade
        {
            get { return fillGrade; }
            set { fillGrade = value; }
        }

        public FillGradeDirection FillGradeDirection { get; set; } = FillGradeDirection.Outwards;

        public override void VisitAll(Visitor visitor)
        {
            // Writes the field directly, so loading a polygon does not run the property setter and
            // add points. ControlPoints is visited last and takes whatever list the visitor
            // returns.
            shapeType = (ShapeType) visitor.VisitEnum(PropertyModel.Core.Properties.ShapeType.Name, shapeType, typeof(ShapeType));
            // The existing FillColor and BlinkColor objects are handed to the visitor rather than
            // being reassigned from a result.
            visitor.VisitSubSettings(PropertyModel.Core.Properties.FillColor.Name, FillColor);
            visitor.Visit(PropertyModel.Core.Properties.LineColor.Name, ref lineColor);
            visitor.Visit(PropertyModel.Core.Properties.LineWidth.Name, ref lineWidth);
            visitor.Visit(PropertyModel.Core.Properties.CornerRadius.Name, ref cornerRadius);
            visitor.Visit(PropertyModel.Core.Properties.BackColor.Name, ref backColor);
            visitor.VisitSubSettings(PropertyModel.Core.Properties.BlinkColor.Name, BlinkColor);
            visitor.Visit(PropertyModel.Core.Properties.BlinkEnabled.Name, ref blinkEnabled);
            blinkMode = (BlinkMode) visitor.VisitEnum(PropertyModel.Core.Properties.BlinkMode.Name, blinkMode, typeof(BlinkMode));
            visitor.Visit(PropertyModel.Core.Properties.BlinkPeriod.Name, ref blinkPeriod);
            visitor.Visit(PropertyModel.Core.Properties.Rotation.Name, ref rotation);
            visitor.Visit(PropertyModel.Core.Properties.FillGrade.Name, ref fillGrade);
            FillGradeDirection = (FillGradeDirection) visitor.VisitEnum(PropertyModel.Core.Properties.FillGradeDirection.Name,
                FillGradeDirection, typeof(FillGradeDirection));
            ControlPoints = visitor.VisitList("ControlPoints", "ControlPoint", ControlPoints);
        }

        public void SetNumberOfControlPoints(int requestedControlPoints)
        {
            // For polygons any request below three becomes six; other types accept any count,
            // including zero.
            if (shapeType == ShapeType.Polygon && requestedControlPoints < 3)
            {
                requestedControlPoints = 6;
            }

            int currentControlPoints = ControlPoints.Count;
            // An equal count leaves the list untouched, even when both are zero.
            if (requestedControlPoints == currentControlPoints)
                return;

            // An empty list is laid out from scratch; otherwise points are added or removed one at
            // a time, and the rest keep their places.
            if (ControlPoints.Count == 0)
            {
                // create control points like on a circle
                CreateInitialControlPoints(requestedControlPoints);
                return;
            }

            if (requestedControlPoints > currentControlPoints)
            {
                InterpolateNewControlPoints(requestedControlPoints - currentControlPoints);
            }
            else
            {
                RemoveControlPoints(currentControlPoints - requestedControlPoints);
            }
        }

        private void InterpolateNewControlPoints(int numAdd)
        {
            // Each added point is the midpoint of the currently longest edge, counting the closing
            // edge from the last point back to the first; squared lengths suffice since only their
            // order matters. For (0,0), (1,0), (1,1) the closing edge is longest at 2, so addIndex
            // wraps to 0. (0.5,0.5) is then inserted at the front, which in cyclic order lies
            // between the last and first points.
            for (int i = 0; i < numAdd; i++)
            {
                int indexToSplit = 0;
                float maxDist = 0;
                for (int j = 0; j < ControlPoints.Count; j++)
                {
                    int j2 = (j + 1) % ControlPoints.Count;
                    ControlPointSettings p1 = ControlPoints[j];
                    ControlPointSettings p2 = ControlPoints[j2];
                    float dist = (p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y);
                    if (dist > maxDist)
                    {
                        maxDist = dist;
                        indexToSplit = j;
                    }
                }

                int addIndex = (indexToSplit + 1) % ControlPoints.Count;
                ControlPointSettings pc1 = ControlPoints[indexToSplit];
                ControlPointSettings pc2 = ControlPoints[addIndex];
                ControlPointSettings newPc = new ControlPointSettings
                {
                    X = (pc2.X - pc1.X) / 2f + pc1.X,
                    Y = (pc2.Y - pc1.Y) / 2f + pc1.Y
                };
                ControlPoints.Insert(addIndex, newPc);
            }
        }

        private void RemoveControlPoints(int numDelete)
        {
            // Each pass removes the point whose neighbours lie most nearly on a straight line
            // through it. cos is the cosine of the angle between the directions to the previous
            // and next points: -1 for a collinear point, 0 for a right angle. Since cosMax starts
            // at 0, only angles wider than 90° can win; if there is none, point 0 is removed.
            for (int i = 0; i < numDelete; i++)
            {
                int cpRemoveIndex = 0;
                float cosMax = 0;

                for (int j = 0; j < ControlPoints.Count; j++)
                {
                    int cpBefore = (j + ControlPoints.Count - 1) % ControlPoints.Count;
                    int cpAfter = (j + 1) % ControlPoints.Count;

                    // compute the angle at control point j
                    ControlPointSettings cpIndexBefore = ControlPoints[cpBefore];
                    ControlPointSettings cpIndex = ControlPoints[j];
                    ControlPointSettings cpIndexAfter = ControlPoints[cpAfter];

                    PointF toDirection = new PointF(cpIndexBefore.X - cpIndex.X, cpIndexBefore.Y - cpIndex.Y);
                    float mToDirection =
                        (float) Math.Sqrt(toDirection.X * toDirection.X + toDirection.Y * toDirection.Y);
                    toDirection = new PointF(toDirection.X / mToDirection, toDirection.Y / mToDirection);

                    PointF fromDirection = new PointF(cpIndexAfter.X - cpIndex.X, cpIndexAfter.Y - cpIndex.Y);
                    float mFromDirection =
                        (float)Math.Sqrt(fromDirection.X * fromDirection.X + fromDirection.Y * fromDirection.Y);
                    fromDirection = new PointF(fromDirection.X / mFromDirection, fromDirection.Y / mFromDirection);

                    float cos = toDirection.X * fromDirection.X + toDirection.Y * fromDirection.Y;

                    if (cos < cosMax)
                    {
                        cosMax = cos;
                        cpRemoveIndex = j;
                    }
                }

                ControlPoints.RemoveAt(cpRemoveIndex);
            }
        }

        private void CreateInitialControlPoints(int requestedControlPoints)
        {
            for (int i = 0; i < requestedControlPoints; i++)
            {
                // Places the points evenly on a circle of radius 0.5 around (0.5, 0.5), starting
                // at the right edge. Four points give about (1, 0.5), (0.5, 1), (0, 0.5) and (0.5,
                // 0).
                float cosValue = (1f + (float)Math.Cos(2 * Math.PI * i / requestedControlPoints)) / 2f;
                float sinValue = (1f + (float)Math.Sin(2 * Math.PI * i / requestedControlPoints)) / 2f;
                ControlPoints.Add(new ControlPointSettings
                {
                    X = cosValue,
                    Y = sinValue
                });
            }
        }
    }
}
