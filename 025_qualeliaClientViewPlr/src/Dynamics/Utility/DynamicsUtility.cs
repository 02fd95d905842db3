/*
 * Returns the smallest rectangle covering every given rectangle. An empty list makes First throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace qualelia.Client.View.Plr.Dynamics.Utility
{
    public class DynamicsUtility
    {
        public static Rectangle UnionRectangles(List<Rectangle> rectangles)
        {
            Rectangle result = rectangles.First();
            foreach (Rectangle r in rectangles)
            {
                result = Rectangle.Union(result, r);
            }
            return result;
        }
    }
}
