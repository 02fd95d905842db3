/*
 * Polygon of Vector points in unit coordinates, where (0.5,0.5) is the centre. Each transform
 * returns a new Polygon built from a new list. Scale and Rotate work about the centre, and
 * ScaleOnRectangle maps unit coordinates into a pixel rectangle. Inflate moves every edge by a
 * distance, and GetPath turns the points into a closed GraphicsPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using qualelia.Client.View.Plr.QualeliaMath;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Painter.Internal
{
    internal class Polygon
    {
        private readonly List<Vector> points;

        public Polygon(List<Vector> points)
        {
            this.points = points;
        }

        public Polygon Scale(double factor)
        {
            List<Vector> scaledPoints = new List<Vector>();
            foreach (Vector point in points)
            {
                // With factor 0.5, the point (1,0.5) becomes (0.75,0.5).
                scaledPoints.Add(new Vector(factor * (point.X - 0.5) + 0.5, factor * (point.Y - 0.5) + 0.5));
            }

            return new Polygon(scaledPoints);
        }

        /// <summary>
        /// Rotation is in radians. The points are mapped to [-1,1] and back; the doubling and
        /// halving cancel, so the result is a plain rotation about (0.5,0.5). At π/2, (1,0.5)
        /// becomes (0.5,1).
        /// </summary>
        public Polygon Rotate(double rotation)
        {
            List<Vector> rotatedPoints = new List<Vector>();
            double cos = System.Math.Cos(rotation);
            double sin = System.Math.Sin(rotation);

            foreach (Vector point in points)
            {
                double x1 = (point.X - 0.5) * 2;
                double y1 = (point.Y - 0.5) * 2;

                double x = (cos * x1 - sin * y1) / 2 + 0.5;
                double y = (sin * x1 + cos * y1) / 2 + 0.5;

                rotatedPoints.Add(new Vector(x, y));
            }

            return new Polygon(rotatedPoints);
        }

        public Polygon ScaleOnRectangle(Rectangle target)
        {
            List<Vector> scaledPoints = new List<Vector>();
            foreach (Vector point in points)
            {
                // Target (10,20,100,50) maps (0.5,1) to (60,70).
                scaledPoints.Add(new Vector(target.X + point.X * target.Width, target.Y + point.Y * target.Height));
            }

            return new Polygon(scaledPoints);
        }

        public Polygon Inflate(double moveAmount)
        {
            List<Line> lines = new List<Line>();
            List<Vector> cleanedPoints = new List<Vector>();
            Vector lastPoint = null;
            // Drops points whose squared distance to the previous input point is 0.01 or less,
            // i.e. within 0.1. The comparison is with the previous input point, not the last point
            // kept.
            foreach (Vector point in points)
            {
                if (lastPoint == null || (point - lastPoint).GetLengthSquared() > 0.01)
                {
                    cleanedPoints.Add(point);
                }
                lastPoint = point;
            }

            // Each edge runs from point i to the next, wrapping from the last point to the first.
            // Each edge is shifted by moveAmount against its normal.
            for (int i = 0; i < cleanedPoints.Count; i++)
            {
                Vector p1 = cleanedPoints[i];
                Vector p2 = cleanedPoints[(i + 1) % cleanedPoints.Count];
                Line line = new Line(new Vector(p1.X, p1.Y), new Vector(p2.X, p2.Y));

                Vector movingVector = line.GetDirection().GetNormal() * -moveAmount;
                lines.Add(new Line(line.Point1 + movingVector, line.Point2 + movingVector));
            }

            List<Vector> newPoints = new List<Vector>();
            // New vertices are the intersections of consecutive shifted edges. NaN or infinite
            // intersections are dropped, so the result can have fewer points than the input.
            for (int i = 0; i < lines.Count; i++)
            {
                Line l1 = lines[i];
                Line l2 = lines[(i + 1) % lines.Count];
                Vector intersect = Line.Intersect(l1, l2);

                if (!double.IsNaN(intersect.X) && !double.IsInfinity(intersect.X) && !double.IsNaN(intersect.Y) && !double.IsInfinity(intersect.Y))
                {
                    newPoints.Add(intersect);
                }
            }

            return new Polygon(newPoints);
        }

        public GraphicsPath GetPath()
        {
            GraphicsPath path = new GraphicsPath();
            // The int casts truncate coordinates toward zero; the closed figure joins the last
            // point to the first.
            path.AddLines(points.Select(point => new Point((int) point.X, (int) point.Y)).ToArray());
            path.CloseFigure();

            return path;
        }
    }
}
