using System;
using System.Drawing;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Collects the pixel points of one run of a channel curve and draws them in one call.
	/// Filled lines close the curve against ZeroValue (a y pixel for horizontal layouts, an x pixel
	/// for vertical ones). UseGdi draws on whole pixels, the fast path for thin unsmoothed lines.
	/// </summary>
	internal class PolyLine
	{
		private PointF[] points;
		private int count;
		private readonly bool bHorizontal;

		public bool UseGdi;
		public bool Filled;
		public float ZeroValue;

		public PolyLine(int capacity, bool bHorizontal)
		{
			points = new PointF[Math.Max(16, capacity)];
			this.bHorizontal = bHorizontal;
		}

		public int Count { get { return count; } }

		public void Clear()
		{
			count = 0;
		}

		public void Add(float x, float y)
		{
			if (count == points.Length)
				Array.Resize(ref points, points.Length * 2);
			points[count++] = new PointF(x, y);
		}

		/// <summary>Draws the collected points and starts a new run.</summary>
		public void EndLine(Graphics g, Pen pen, Brush fill)
		{
			if (count == 0 || g == null || pen == null)
			{
				count = 0;
				return;
			}
			PointF[] line = new PointF[count];
			Array.Copy(points, line, count);
			if (UseGdi)
				for (int i = 0; i < line.Length; i++)
					line[i] = new PointF((float)Math.Round(line[i].X), (float)Math.Round(line[i].Y));

			if (Filled && fill != null && count > 1)
			{
				PointF[] area = new PointF[count + 2];
				Array.Copy(line, area, count);
				PointF first = line[0], last = line[count - 1];
				if (bHorizontal)
				{
					area[count] = new PointF(last.X, ZeroValue);
					area[count + 1] = new PointF(first.X, ZeroValue);
				}
				else
				{
					area[count] = new PointF(ZeroValue, last.Y);
					area[count + 1] = new PointF(ZeroValue, first.Y);
				}
				g.FillPolygon(fill, area);
			}

			if (count == 1)
				g.DrawLine(pen, line[0].X, line[0].Y, line[0].X + 1, line[0].Y);
			else
				g.DrawLines(pen, line);
			count = 0;
		}
	}

	/// <summary>Reduces the points of a channel to what one pixel column can show before they go to the polyline.</summary>
	internal interface IPixelParser
	{
		/// <summary>Adds a point; x is the pixel along the X axis, y the pixel along the value axis.</summary>
		void Add(float x, float y);
		/// <summary>Hands the points held for the current column to the polyline.</summary>
		void FlushToLine();
		/// <summary>Forgets the current column (after the line was ended).</summary>
		void Reset();
	}

	/// <summary>
	/// Keeps per pixel column of the X axis only the first, minimum, maximum and last point, in the
	/// order they came; dense data then draws as fast as the pixel count allows and still shows every
	/// peak. Derived classes say how the polyline gets the point (layout) and where a column lies.
	/// </summary>
	internal abstract class MinMaxParser : IPixelParser
	{
		protected readonly PolyLine line;
		private bool hasColumn;
		private int column;
		private float firstX, firstY, lastX, lastY, minX, minY, maxX, maxY;
		private int nrPoints;

		protected MinMaxParser(PolyLine line)
		{
			this.line = line;
		}

		protected virtual int ColumnOf(float x)
		{
			return (int)Math.Floor(x);
		}

		/// <summary>The x a point of the column is drawn at.</summary>
		protected virtual float DrawX(float x)
		{
			return x;
		}

		protected abstract void AddToLine(float x, float y);

		public void Add(float x, float y)
		{
			int col = ColumnOf(x);
			if (hasColumn && col == column)
			{
				nrPoints++;
				if (y < minY) { minY = y; minX = x; }
				if (y > maxY) { maxY = y; maxX = x; }
				lastX = x;
				lastY = y;
				return;
			}
			FlushToLine();
			hasColumn = true;
			column = col;
			nrPoints = 1;
			firstX = lastX = minX = maxX = x;
			firstY = lastY = minY = maxY = y;
		}

		public void FlushToLine()
		{
			if (!hasColumn)
				return;
			AddToLine(DrawX(firstX), firstY);
			if (nrPoints > 1)
			{
				bool minFirst = minX <= maxX;
				float ax = minFirst ? minX : maxX, ay = minFirst ? minY : maxY;
				float bx = minFirst ? maxX : minX, by = minFirst ? maxY : minY;
				if (ay != firstY || ax != firstX)
					AddToLine(DrawX(ax), ay);
				if (by != lastY || bx != lastX)
					AddToLine(DrawX(bx), by);
				AddToLine(DrawX(lastX), lastY);
			}
			hasColumn = false;
		}

		public void Reset()
		{
			hasColumn = false;
			nrPoints = 0;
		}
	}

	/// <summary>Horizontal layouts: the X axis runs along the pixel x.</summary>
	internal class HorizontalMinMaxParser : MinMaxParser
	{
		public HorizontalMinMaxParser(PolyLine line) : base(line) { }

		protected override void AddToLine(float x, float y)
		{
			line.Add(x, y);
		}
	}

	/// <summary>Horizontal layout scrolling by whole pixels: points sit on the middle of their column so repaints of a moved part match.</summary>
	internal class HorizontalRoundingMinMaxParser : HorizontalMinMaxParser
	{
		public HorizontalRoundingMinMaxParser(PolyLine line) : base(line) { }

		protected override int ColumnOf(float x)
		{
			return (int)Math.Round(x);
		}

		protected override float DrawX(float x)
		{
			return (float)Math.Round(x);
		}
	}

	/// <summary>Vertical layouts: the X axis runs along the pixel y, the values along x.</summary>
	internal class VerticalMinMaxParser : MinMaxParser
	{
		public VerticalMinMaxParser(PolyLine line) : base(line) { }

		protected override void AddToLine(float x, float y)
		{
			line.Add(y, x);
		}
	}

	/// <summary>Vertical layout scrolling by whole pixels, see HorizontalRoundingMinMaxParser.</summary>
	internal class VerticalRoundingMinMaxParser : VerticalMinMaxParser
	{
		public VerticalRoundingMinMaxParser(PolyLine line) : base(line) { }

		protected override int ColumnOf(float x)
		{
			return (int)Math.Round(x);
		}

		protected override float DrawX(float x)
		{
			return (float)Math.Round(x);
		}
	}
}
