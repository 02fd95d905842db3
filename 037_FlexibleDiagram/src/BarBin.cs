/*
 * Value type for one bar: its centre and height in model units, plus its pixel edges and top.
 */
namespace FlexibleDiagram
{
	internal struct BarBin {
		public double xCenter;
		public double y;
		public int pxX1;
		public int pxX2;
		public int pxY;

		public BarBin(double xCenter, int pxX1, int pxX2, double y, int pxY) {
			this.xCenter = xCenter;
			this.pxX1 = pxX1;
			this.pxX2 = pxX2;
			this.y = y;
			this.pxY = pxY;
		}
	}
}
