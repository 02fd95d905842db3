/*
 * Groups screen rectangles and polygons by fill color so each color can be drawn as one batch.
 * Rectangles come in through Add, and polygons through StartPoly, then Add, then ClosePoly; both
 * collect into a per-color dictionary. FinishAdd turns that dictionary into parallel arrays
 * indexed 0..Count-1 and then empties it, so Count, GetColor and the getters read arrays that
 * exist only after FinishAdd has run. In vertical alignment each coordinate pair is swapped on
 * entry, so the stored shapes are already transposed for drawing. Each group keeps a RECT or POINT
 * form, plus a System.Drawing form that FinishAdd fills only when asked to.
 */
using System.Collections.Generic;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
	struct BarBin
	{
		public double xCenter;
		public double y;
		public int pxX1;
		public int pxX2;
		public int pxY;

		public BarBin(double xCenter, int pxX1, int pxX2, double y, int pxY)
		{
			this.xCenter = xCenter;
			this.pxX1 = pxX1;
			this.pxX2 = pxX2;
			this.y = y;
			this.pxY = pxY;
		}
	}

	struct PointBin
	{
		public double x;
		public double y;
		public int pxX;
		public int pxY;

		public PointBin(double x, double y, int pxX, int pxY)
		{
			this.x = x;
			this.y = y;
			this.pxX = pxX;
			this.pxY = pxY;
		}
	}

	class ColorRectSet
	{
		/// <summary>
		/// Initial capacity for each new per-color list. It only presizes the list and does not
		/// limit how many rectangles a color can hold.
		/// </summary>
		int capacity;
		bool horAlign;
		/// <summary>
		/// Pending rectangles per color. FinishAdd empties it, so rectangles added after that call
		/// appear only after the next FinishAdd.
		/// </summary>
		public Dictionary<Color, List<RECT>> calcDict;
		Color[] colors;
		RECT[][] gdiRects;
		Rectangle[][] plusRects;
		public ColorRectSet(int capacity, Alignment align)
		{
			this.capacity = capacity;
			this.horAlign = align == Alignment.Horizontal;
			calcDict = new Dictionary<Color, List<RECT>>();
		}
		public void Add(int x1, int y1, int x2, int y2, Color color)
		{
			// Normalises the corners so that x1<=x2 and y1<=y2. For example, Add(10,5,3,8) is
			// stored as x 3..10 and y 5..8.
			if (x1 > x2)
			{
				int tmp = x1;
				x1 = x2;
				x2 = tmp;
			}
			if (y1 > y2)
			{
				int tmp = y1;
				y1 = y2;
				y2 = tmp;
			}
			// In vertical alignment the x and y arguments are exchanged, so (3,5,10,8) is built as
			// RECT(5,3,8,10).
			var r = horAlign ? new RECT(x1, y1, x2, y2) : new RECT(y1, x1, y2, x2);

			if (calcDict.ContainsKey(color))
			{
				calcDict[color].Add(r);
			}
			else
			{
				var l = new List<RECT>(capacity);
				calcDict.Add(color, l);
				l.Add(r);
			}
		}
		/// <summary>
		/// Each color's list is copied into the arrays at the same index, so GetColor(i),
		/// GetRects(i) and GetRectangles(i) describe one group, in dictionary enumeration order.
		/// System.Drawing rectangles are built only for transparent or printing output; otherwise
		/// GetRectangles returns empty arrays.
		/// </summary>
		public void FinishAdd(bool transparant, bool printing)
		{
			colors = new Color[calcDict.Keys.Count];
			gdiRects = new RECT[colors.Length][];
			plusRects = new Rectangle[colors.Length][];

			int count = 0;
			foreach (KeyValuePair<Color, List<RECT>> kv in calcDict)
			{
				colors[count] = kv.Key;
				gdiRects[count] = kv.Value.ToArray();
				if (transparant | printing)
				{
					plusRects[count] = RECT.CopyFrom(gdiRects[count]);
				}
				else
				{
					plusRects[count] = new Rectangle[0];
				}
				if (printing)
				{
					Rectangle r;
					// gdi doesn't print 1-pixel rectangles (we'll add an extra pixel for each non-true pixel of rectangles)
					for (int j = 0; j < plusRects[count].Length; j++)
					{
						r = plusRects[count][j];
						// Only the Rectangle copies are widened. A zero width or height becomes 1,
						// and the RECT arrays keep the stored size.
						if (r.Width == 0) r.Width = 1;
						if (r.Height == 0) r.Height = 1;
						plusRects[count][j] = r;
					}
				}
				count++;
			}
			calcDict.Clear();

		}
		public int Count { get { return colors.Length; } }
		public Color GetColor(int index) { return colors[index]; }
		public RECT[] GetRects(int index) { return gdiRects[index]; }
		public Rectangle[] GetRectangles(int index) { return plusRects[index]; }
		/// <summary>
		/// Lists only the System.Drawing rectangles, so groups finished without transparent or
		/// printing mode print nothing.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (Rectangle[] ar1 in plusRects)
			{
				foreach (Rectangle r in ar1)
				{
					sb.Append("[" + r.X);
					sb.Append("," + r.Y);
					sb.Append("," + r.Width);
					sb.AppendLine("," + r.Height + "]");
				}
			}
			return sb.ToString();
		}
	}

	class ColorPolySet
	{
		int capacity;
		bool horAlign;
		Dictionary<Color, List<POINT[]>> calcDict;
		/// <summary>
		/// Color and point list of the polygon being built. StartPoly must run before Add or
		/// ClosePoly, because it creates the list.
		/// </summary>
		Color curColor;
		List<POINT> curPoly;
		Color[] colors;
		POINT[][][] gdiPolys;
		Point[][][] plusPolys;
		public ColorPolySet(int capacity, Alignment align)
		{
			this.capacity = capacity;
			this.horAlign = align == Alignment.Horizontal;
			calcDict = new Dictionary<Color, List<POINT[]>>();
		}
		public void StartPoly(int pxX, int pxY, Color color)
		{
			curColor = color;
			curPoly = new List<POINT>(capacity);
			curPoly.Add(horAlign ? new POINT(pxX, pxY) : new POINT(pxY, pxX));
		}
		public void Add(int pxX, int pxY)
		{
			curPoly.Add(horAlign ? new POINT(pxX, pxY) : new POINT(pxY, pxX));
		}
		/// <summary>
		/// The vertex passed here is the last one; the start point is not appended again. ToArray
		/// copies the points, so later changes to curPoly leave the stored polygon as it is.
		/// </summary>
		public void ClosePoly(int pxX, int pxY)
		{
			curPoly.Add(horAlign ? new POINT(pxX, pxY) : new POINT(pxY, pxX));

			if (calcDict.ContainsKey(curColor))
			{
				calcDict[curColor].Add(curPoly.ToArray());
			}
			else
			{
				var l = new List<POINT[]>();
				calcDict.Add(curColor, l);
				l.Add(curPoly.ToArray());
			}
		}
		/// <summary>
		/// Works like ColorRectSet.FinishAdd. calcPlus decides whether GetPolygons returns Point
		/// copies of each polygon or empty arrays.
		/// </summary>
		public void FinishAdd(bool calcPlus)
		{
			colors = new Color[calcDict.Keys.Count];
			gdiPolys = new POINT[colors.Length][][];
			plusPolys = new Point[colors.Length][][];

			int count = 0;
			foreach (KeyValuePair<Color, List<POINT[]>> kv in calcDict)
			{
				colors[count] = kv.Key;
				gdiPolys[count] = kv.Value.ToArray();
				if (calcPlus)
				{
					plusPolys[count] = new Point[gdiPolys[count].Length][];
					for (int i = 0; i < gdiPolys[count].Length; i++)
					{
						plusPolys[count][i] = POINT.CopyFrom(gdiPolys[count][i]);
					}
				}
				else
				{
					plusPolys[count] = new Point[0][];
				}
				count++;
			}
			calcDict.Clear();

		}
		public int Count { get { return colors.Length; } }
		public Color GetColor(int index) { return colors[index]; }
		public POINT[][] GetPolys(int index) { return gdiPolys[index]; }
		public Point[][] GetPolygons(int index) { return plusPolys[index]; }
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (Point[][] ar1 in plusPolys)
			{
				sb.AppendLine("[poly]");
				foreach (Point[] poly in ar1)
				{
					foreach (Point p in poly)
					{
						sb.Append("[" + p.X);
						sb.Append("," + p.Y + "]");
					}
					sb.AppendLine();

				}
			}
			return sb.ToString();
		}
	}
}
