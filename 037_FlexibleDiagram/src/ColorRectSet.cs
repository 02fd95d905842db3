/*
 * Gathers rectangles grouped by colour so each colour can be filled in one pass. Add normalises
 * the corners and swaps axes for non-horizontal alignment. FinishAdd then freezes the groups into
 * parallel arrays indexed by colour and clears the collecting dictionary. Readers such as Count,
 * GetColor, GetRects and GetRectangles work only after FinishAdd.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using qualelia.Utility;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	/// <summary>
	/// Collects Rectangles and groups them per color
	/// </summary>
	internal class ColorRectSet
	{
		/// <summary>
		/// Initial list capacity used for each new colour group.
		/// </summary>
		private int capacity;
		private bool horAlign;

		private Dictionary<Color, List<RECT>> calcDict;

		private Color[] colors;
		private RECT[][] gdiRects;
		private System.Drawing.Rectangle[][] plusRects;

		public ColorRectSet(int capacity, Alignment align)
		{
			this.capacity = capacity;
			horAlign = align == Alignment.Horizontal;

			this.calcDict = new Dictionary<Color, List<RECT>>();
		}

		public void Add(int x1, int y1, int x2, int y2, Color color)
		{
			// Orders both pairs so that x1 <= x2 and y1 <= y2, whichever corners the caller
			// passed.
			if (x1 > x2)
			{
				int swap = x1;
				x1 = x2;
				x2 = swap;
			}
			if (y1 > y2)
			{
				int swap = y1;
				y1 = y2;
				y2 = swap;
			}

			RECT newRect = horAlign ?
				new RECT(x1, y1, x2, y2) :
				new RECT(y1, x1, y2, x2);
			List<RECT> list;
			if (calcDict.TryGetValue(color, out list))
			{
				list.Add(newRect);
			}
			else
			{
				list = new List<RECT>(capacity);
				calcDict.Add(color, list);
				list.Add(newRect);
			}
		}

		/// <summary>
		/// Rectangle copies are made only for transparent or printing output. Otherwise
		/// GetRectangles returns empty arrays. The order of colours follows dictionary enumeration.
		/// </summary>
		public void FinishAdd(bool transparant, bool printing)
		{
			colors = new Color[calcDict.Keys.Count];
			gdiRects = new RECT[colors.Length][];
			plusRects = new System.Drawing.Rectangle[colors.Length][];

			int i = 0;
			foreach (var keyValuePair in calcDict)
			{

				colors[i] = keyValuePair.Key;
				gdiRects[i] = keyValuePair.Value.ToArray();
				if (transparant || printing)
					plusRects[i] = RECT.CopyFrom(gdiRects[i]);
				else
					plusRects[i] = new Rectangle[0];
				// When printing, a zero width or height is raised to 1 so that thin bars keep at
				// least one pixel of extent.
				if (printing)
				{
					for (int j2 = 0; j2 < plusRects[i].Length; j2++)
					{
						Rectangle rectR = plusRects[i][j2];
						if (rectR.Width == 0)
							rectR.Width = 1;
						if (rectR.Height == 0)
							rectR.Height = 1;
						plusRects[i][j2] = rectR;
					}
				}
				i++;
			}
			this.calcDict.Clear();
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

		public RECT[] GetRects(int index)
		{
			return gdiRects[index];
		}
		public Rectangle[] GetRectangles(int index)
		{
			return plusRects[index];
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var rects in plusRects)
			{
				foreach (var rect in rects)
				{
					sb.Append("[" + rect.X.ToString());
					sb.Append("," + rect.Y.ToString());
					sb.Append("," + rect.Width.ToString());
					sb.AppendLine("," + rect.Height.ToString() + "]");
				}
			}
			return sb.ToString();
		}
	}
}
