/*
 * Value type for one point, holding model coordinates and their pixel coordinates.
 */
namespace FlexibleDiagram
{
	internal struct PointBin {
		public double x;
		public double y;
		public int pxX;
		public int pxY;

		public PointBin(double x, double y, int pxX, int pxY) {
			this.x = x;
			this.y = y;
			this.pxX = pxX;
			this.pxY = pxY;
		}

	}
}
