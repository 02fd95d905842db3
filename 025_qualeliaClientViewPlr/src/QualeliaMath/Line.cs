/*
 * Represents a 2D line through two points, gives its unit direction, and intersects two infinite
 * lines with the determinant formula.
 */
namespace qualelia.Client.View.Plr.QualeliaMath
{
    public class Line
    {
        private readonly Vector point1;
        private readonly Vector point2;

        public Vector Point1
        {
            get
            {
                return point1;
            }
        }

        public Vector Point2
        {
            get
            {
                return point2;
            }
        }

        public Line(Vector point1, Vector point2)
        {
            this.point1 = point1;
            this.point2 = point2;
        }

        /// <summary>
        /// Identical endpoints give a zero vector, and normalizing it yields NaN components.
        /// </summary>
        public Vector GetDirection()
        {
            // normalized direction vector
            return (point2 - point1).Normalized();
        }

        public static Vector Intersect(Line line1, Line line2)
        {
            double x1 = line1.Point1.X;
            double x2 = line1.Point2.X;
            double x3 = line2.Point1.X;
            double x4 = line2.Point2.X;

            double y1 = line1.Point1.Y;
            double y2 = line1.Point2.Y;
            double y3 = line2.Point1.Y;
            double y4 = line2.Point2.Y;

            // Both coordinates share the denominator (x1-x2)(y3-y4)-(y1-y2)(x3-x4). It is zero for
            // parallel lines, which then give infinite or NaN coordinates. Example: (0,0)-(2,2)
            // and (0,2)-(2,0) give a denominator of -8 and numerators of -8, so the result is
            // (1,1).
            double x = ((x1 * y2 - y1 * x2) * (x3 - x4) - (x1 - x2) * (x3 * y4 - y3 * x4)) / ((x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4));
            double y = ((x1 * y2 - y1 * x2) * (y3 - y4) - (y1 - y2) * (x3 * y4 - y3 * x4)) / ((x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4));
            return new Vector(x, y);
        }
    }
}
