/*
 * Turns paired x and y pixel lists into drawing points, collapsing each run of samples that share
 * one x into at most four points and clamping coordinates to ±16384. When not horizontal, each
 * point is stored as (y, x). CalcLineData must run first: it clears and fills pList and records
 * the flags that GetLineData then uses to close the area and to split the points into GDI polyline
 * chunks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	class InstantPixelParser
	{
		private bool horizontal;
		private bool xContainsValues;

		private FastList<Point> pList;

		public InstantPixelParser(int initialCapacity)
		{
			pList = new FastList<Point>(initialCapacity);
		}

		private int CheckPixel(int value)
		{
			if (value > 16384) value = 16384;
			else if (value < -16384) value = -16384;
			return value;
		}

		/// <summary>
		/// x is clamped only when it comes from time values; otherwise it is taken as it is.
		/// </summary>
		private void AddPoint(int x, int y)
		{
			if (xContainsValues) x = CheckPixel(x);
			y = CheckPixel(y);

			if (horizontal) pList.Add(new Point(x, y));
			else pList.Add(new Point(y, x));
		}
		private void AddPoint(int x, int y1, int y2)
		{
			if (xContainsValues) x = CheckPixel(x);
			y1 = CheckPixel(y1);
			y2 = CheckPixel(y2);

			if (horizontal) pList.Add(new Point(x, y1), new Point(x, y2));
			else pList.Add(new Point(y1, x), new Point(y2, x));
		}
		private void AddPoint(int x, int y1, int y2, int y3)
		{
			if (xContainsValues) x = CheckPixel(x);
			y1 = CheckPixel(y1);
			y2 = CheckPixel(y2);
			y3 = CheckPixel(y3);


			if (horizontal) pList.Add(new Point(x, y1), new Point(x,y2), new Point(x, y3));
			else pList.Add(new Point(y1, x), new Point(y2, x), new Point(y3, x));
		}
		private void AddPoint(int x, int y1, int y2, int y3, int y4)
		{
			if (xContainsValues) x = CheckPixel(x);
			y1 = CheckPixel(y1);
			y2 = CheckPixel(y2);
			y3 = CheckPixel(y3);
			y4 = CheckPixel(y4);

			if (horizontal) 
				pList.Add(
					new Point(x, y1), 
					new Point(x, y2), 
					new Point(x, y3), 
					new Point(x, y4)
				);
			else 
				pList.Add(
					new Point(y1, x), 
					new Point(y2, x), 
					new Point(y3, x),
					new Point(y4, x)
				);
		}

		public void CalcLineData(FastList<int> x, FastList<int> y, bool horizontal, bool xContainsValues)
		{
			// Precondition: x needs an entry for every y; extra x entries are ignored.
			if (x.Count < y.Count)
				throw new NotSupportedException("InstantPixelParser.CalcLineData: x.Length < y.Length");

			pList.Clear();

			this.horizontal = horizontal;
			this.xContainsValues = xContainsValues;

			if (y.Count > 0)
			{
				int min, max, current;
				// current keeps the first y of the group, min and max its extremes, and y[i - 1]
				// is its last y. Example: x = 5,5,5,6 and y = 10,2,8,4 gives AddPoint(5, 10, 2,
				// 10, 8) when x changes to 6, then the group restarts at 4.
				min = max = current = y[0];
				for (int i = 1; i < y.Count; ++i)
				{
					if (x[i] != x[i-1])
					{
						if (min != max)
						{
							if (current != min)
							{
								if (y[i - 1] != max) AddPoint(x[i - 1], current, min, max, y[i - 1]);
								else AddPoint(x[i - 1], current, min, max);
							}
							else
							{
								if (y[i - 1] != max) AddPoint(x[i - 1], min, max, y[i - 1]);
								else AddPoint(x[i - 1], min, max);
							}
						}
						else AddPoint(x[i - 1], min);

						max = min = current = y[i];
					}
					else
					{
						if (y[i] < min) min = y[i];
						else if (y[i] > max) max = y[i];
					}
				}
				
				// The last group does not go through the min/max step; only its final sample is
				// added, so the example ends with (6, 4).
				AddPoint(x[y.Count-1], y[y.Count-1]);
			}
		}

		/// <summary>
		/// Converts the list into a points array,
		/// adding two points at the end to close an area
		/// </summary>
		public void GetLineData(
			out Point[] points, 
			out List<POINT[]> gdiPoints, 
			int zeroValuePix)
		{
			// GetLineData appends to pList, so calling it twice after one CalcLineData adds the
			// closing points again.
			points = null;
			gdiPoints = new List<POINT[]>();
			if (pList.Count > 0)
			{
				if (!xContainsValues)
				{
					//close the polygon by another two points that complete a rectangle
					//Will be needed for Polygon so the area can be filled by a color
					if (horizontal)
					{
						pList.Add(new Point(pList[pList.Count - 1].X, zeroValuePix)); //x of last point from x / zero value
						pList.Add(new Point(pList[0].X, zeroValuePix)); //x of first point from x / zero value
					}
					else
					{
						pList.Add(new Point(zeroValuePix, pList[pList.Count - 1].Y)); //y of last point from y / zero Buffer
						pList.Add(new Point(zeroValuePix, pList[0].Y)); //y of first point from y / zero Buffer
					}
				}

				points = pList.ToArray();
				
				POINT[] gdiOne;
				const int MAX = 250;
				int i = 0;
				// Chunks of 250 points advance by 249, so neighbours share a point and the
				// polyline stays joined; the loop stops once at most 300 points remain. Example:
				// 600 points give chunks starting at 0 and 249, and a last chunk of 102 starting
				// at index 498.
				while (i < points.Length - 6*MAX/5)
				{
					gdiOne = new POINT[MAX];
					for (int j = 0; j < gdiOne.Length; ++j)
						gdiOne[j] = (POINT)points[i + j];
					gdiPoints.Add(gdiOne);
					i += MAX - 1;
				}
				// The last chunk leaves out the two closing points, which only the filled polygon
				// uses.
				if (xContainsValues)
					gdiOne = new POINT[points.Length - i];
				else
					gdiOne = new POINT[points.Length - i - 2];
				for (int j = 0; j < gdiOne.Length; ++j)
					gdiOne[j] = (POINT)points[i + j];
				gdiPoints.Add(gdiOne);
			}
		}
	}
}
