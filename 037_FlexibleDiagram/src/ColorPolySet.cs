/*
 * Gathers polygons point by point and groups the finished polygons by fill colour, so each colour
 * can be drawn in one pass. The calls must follow the order StartPoly, then any number of Add,
 * then ClosePoly for each polygon. FinishAdd is called once after all polygons. When the alignment
 * is not horizontal, every point is stored with x and y swapped, so callers always pass
 * coordinates in horizontal terms. FinishAdd turns the dictionary into parallel arrays indexed by
 * colour and empties it. Count, GetColor, GetPolys, GetPolygons and ToString depend on those
 * arrays.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using qualelia.Utility;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	/// <summary>
	/// Collects Polygons and groups them per color
	/// </summary>
	internal class ColorPolySet
	{
		/// <summary>
		/// Initial point capacity for each new polygon.
		/// </summary>
		private int capacity;
		private bool horAlign;

		private Dictionary<Color, List<POINT[]>> calcDict;

		Color curColor;
		List<POINT> curPoly;

		Color[] colors;
		POINT[][][] gdiPolys;
		System.Drawing.Point[][][] plusPolys;

		public ColorPolySet(int capacity, Alignment align)
		{
			this.capacity = capacity;
			horAlign = align == Alignment.Horizontal;
			this.calcDict = new Dictionary<Color, List<POINT[]>>();
		}



		/// <summary>
		/// Begins a new polygon and replaces any unfinished one. The colour is fixed here and
		/// applied at ClosePoly.
		/// </summary>
		public void StartPoly(int pxX, int pxY, Color color)
		{
			curColor = color;
			curPoly = new List<POINT>(capacity);
			curPoly.Add(horAlign ?
				new POINT(pxX, pxY) :
				new POINT(pxY, pxX));
		}

		public void Add(int pxX, int pxY)
		{
			curPoly.Add(horAlign ?
				new POINT(pxX, pxY) :
				new POINT(pxY, pxX));
		}

		/// <summary>
		/// Adds the last point and files a copy of the polygon under its colour. The first polygon
		/// of a colour creates that colour's list.
		/// </summary>
		public void ClosePoly(int pxX, int pxY)
		{
			curPoly.Add(horAlign ?
				new POINT(pxX, pxY) :
				new POINT(pxY, pxX));
			List<POINT[]> list;
			if (calcDict.TryGetValue(curColor, out list))
			{
				list.Add(curPoly.ToArray());
			}
			else
			{
				list = new List<POINT[]>();
				calcDict.Add(curColor, list);
				list.Add(curPoly.ToArray());
			}
		}


		/// <summary>
		/// Index i is shared by colors, gdiPolys and plusPolys, and follows dictionary enumeration
		/// order. When calcPlus is false, plusPolys gets empty arrays, so GetPolygons returns
		/// nothing to draw.
		/// </summary>
		public void FinishAdd(bool calcPlus)
		{
			colors = new Color[calcDict.Keys.Count];
			gdiPolys = new POINT[colors.Length][][];
			plusPolys = new System.Drawing.Point[colors.Length][][];

			int i = 0;
			foreach (var keyValuePair in calcDict)
			{

				colors[i] = keyValuePair.Key;
				gdiPolys[i] = keyValuePair.Value.ToArray();
				if (calcPlus)
				{
					plusPolys[i] = new System.Drawing.Point[gdiPolys[i].Length][];
					for (int p = 0; p < gdiPolys[i].Length; p++)
					{
						plusPolys[i][p] = POINT.CopyFrom(gdiPolys[i][p]);
					}
				}
				else
				{
					plusPolys[i] = new System.Drawing.Point[0][];
				}
				i++;
			}
			calcDict.Clear();
		}

		public int Count
		{
			get
			{
				return colors.Length;
			}
		}

		public Color GetColor(int index)
		{
			return colors[index];
		}

		public POINT[][] GetPolys(int index)
		{
			return gdiPolys[index];
		}
		public System.Drawing.Point[][] GetPolygons(int index)
		{
			return plusPolys[index];
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Only the plusPolys copies are printed, so the output is empty when FinishAdd ran
			// without calcPlus.
			foreach (var polys in plusPolys)
			{
				sb.AppendLine("[poly]");
				foreach (var poly in polys)
				{
					foreach (System.Drawing.Point p in poly)
					{
						sb.Append("[" + p.X.ToString());
						sb.Append("," + p.Y.ToString() + "]");
					}
					sb.AppendLine();
				}
			}
			return sb.ToString();
		}
	}
}
