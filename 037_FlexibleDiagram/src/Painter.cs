using DevExpress.Utils.Paint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FlexibleDiagram
{
	/// <summary>
	/// Abstract base for the drawing of one curve. Create picks BarPainter, DotPainter or
	/// CurvePainter from the curve style. Add rebuilds visibleZonesY, a list of colour bands along
	/// the value axis with pixel positions, from the curve's upper and lower limit zones. Replace
	/// calls RemoveLast and then Add. DrawThresholdLines draws a line at each of those zones.
	/// Shared helpers resolve the value scale, the base axis, colours, tick positions and the index
	/// range of visible data.
	/// </summary>
	internal abstract class Painter
	{
		protected ItemCurve curve;
		protected Manager manager;

		protected List<ZoneData> visibleZonesY;
		public abstract CurveStyle CurveStyle { get; }
		public abstract void Clear();
		public abstract void Paint(Graphics gfx, int zIndex);
		public abstract void Paint(IntPtr hdc, int zIndex);

		public abstract void PaintLimits(Graphics gfx, int zIndex);

		public Painter(Manager manager, ItemCurve curve)
		{
			this.curve = curve;
			this.manager = manager;
			visibleZonesY = new List<ZoneData>();
		}

		/// <summary>
		/// Any style other than Bar or Dots falls back to a CurvePainter.
		/// </summary>
		public static Painter Create(Manager manager, ItemCurve curve)
		{
			Painter painter;
			if (curve.CurveStyle == CurveStyle.Bar)
			{
				painter = new BarPainter(manager, curve);
			}
			else if (curve.CurveStyle == CurveStyle.Dots)
			{
				painter = new DotPainter(manager, curve);
			}
			else
			{
				painter = new CurvePainter(manager, curve);
			}
			return painter;
		}

		public virtual void Add(CurveData curveData)
		{
			CreatePainterZoneData(curveData.UpperLimitZoneData, curveData.LowerLimitZoneData);
		}


		/// <summary>
		/// Creates a list of horizontal ZoneData with px position and ModelPosition.
		/// DOES NOT test against verticalViewPortMin and ViewPortMax
		/// </summary>
		void CreatePainterZoneData(List<ZoneData> upperZoneData, List<ZoneData> lowerZoneData)
		{
			// The list stays empty when there are no zones or no linked value axis.
			visibleZonesY.Clear();

			//no adjustments
			if (lowerZoneData.Count == 0 && upperZoneData.Count == 0)
			{
				return;
			}

			var vertScale = GetVerticalScale();
			if (vertScale == null)
				return;

			//the Bottom ZoneData Shell

			var originalCurveColor = GetColor(curve.ColorIndex);

			// The first entry is a shell starting at double.MinValue. Each entry's Limit is the
			// model value where its colour begins, going upward.
			if (lowerZoneData.Count == 0)
			{
				var bottomShell = new ZoneData(ZoneLineSettings.GetSettingsWithoutLine(), originalCurveColor, double.MinValue);
				bottomShell.Px = vertScale.TransformToPixel(bottomShell.Limit);
				visibleZonesY.Add(bottomShell);
			}
			else
			{
				var bottomShell = new ZoneData(ZoneLineSettings.GetSettingsWithoutLine(), lowerZoneData[0].Color, double.MinValue);
				bottomShell.Px = vertScale.TransformToPixel(bottomShell.Limit);
				visibleZonesY.Add(bottomShell);



				//all other ZoneData
				for (int i = 1; i < lowerZoneData.Count; i++)
				{
					var color = lowerZoneData[i].Color;
					var limit = lowerZoneData[i - 1].Limit;
					var lineSettings = lowerZoneData[i - 1].LineSettings;
					var newZoneData = new ZoneData(lineSettings, color, limit);

					newZoneData.Px = vertScale.TransformToPixel(newZoneData.Limit);


					visibleZonesY.Add(newZoneData);
				}

				//the top
				var lastZoneData = new ZoneData(lowerZoneData[lowerZoneData.Count - 1].LineSettings, originalCurveColor, lowerZoneData[lowerZoneData.Count - 1].Limit);


				lastZoneData.Px = vertScale.TransformToPixel(lastZoneData.Limit);
				visibleZonesY.Add(lastZoneData);
			}

			//upper limit zones
			for (int i = 0; i < upperZoneData.Count; i++)
			{
				var color = upperZoneData[i].Color;
				var modelPos = upperZoneData[i].Limit;
				var newZoneData = new ZoneData(upperZoneData[i].LineSettings, color, modelPos);
				newZoneData.Px = vertScale.TransformToPixel(newZoneData.Limit);
				visibleZonesY.Add(newZoneData);
			}
		}

		public void Replace(CurveData curveData)
		{
			this.RemoveLast();
			this.Add(curveData);
		}

		protected abstract void RemoveLast();

		protected void DrawThresholdLines(Graphics gfx)
		{
			//if Curve independent
			if (this.curve.Settings.DynamicColors == DynamicColorType.LimitsOverall)
			{
				var vertScale = GetVerticalScale();
				if (vertScale != null)
				{
					foreach (var zoneData in this.visibleZonesY)
					{
						var lineSettings = zoneData.LineSettings;
						if (lineSettings.LineStyle != LineStyle.None)
						{
							// The pen comes from the resource manager, and its dash style is set
							// to the zone's style and restored afterwards. Later users of this pen
							// then see its earlier dash style.
							var pen = manager.ResManager.ManagedPen(lineSettings.LineColor, lineSettings.LineThickness);
							var originalDashStyle = pen.DashStyle;
							pen.DashStyle = DashStyleGetter.GetDashStyle(lineSettings.LineStyle);
							bool hor = this.manager.LayoutManager.BaseAlign == Alignment.Horizontal;
							Rectangle planeBounds = manager.LayoutManager.FrontPlaneBounds;
							var limit = vertScale.TransformToPixel(zoneData.Limit);
							// Horizontal alignment draws a horizontal line across the plane width
							// at the limit's pixel. Vertical alignment draws a vertical line
							// across the height.
							if (hor)
							{
								gfx.DrawLine(pen, new PointF(0, limit), new PointF(planeBounds.Width, limit));
							}
							else
							{
								gfx.DrawLine(pen, new PointF(limit, 0), new PointF(limit, planeBounds.Height));
							}
							pen.DashStyle = originalDashStyle;
						}
					}
				}
			}
		}

		/// <summary>
		/// Equal to the scale of the axis that is linked to curve.
		/// null if no linked axis is found
		/// </summary>
		/// <returns></returns>
		protected ScaleDouble GetVerticalScale()
		{
			//search linked axis
			var axis = manager.AcManager.GetValueAxis(this.curve);
			if (axis != null)
			{
				return axis.CurrentScale;
			}
			return null;
		}

		/// <summary>
		/// A negative XAxis id means no base axis, so null is returned.
		/// </summary>
		protected AxisBase GetBaseAxis()
		{
			int xID = curve.Settings.XAxis;
			if (xID < 0)
				return null;
			return manager.AbManager.Axes[xID];
		}

		protected Color GetColor(int colorIndex)
		{
			return manager.Res.colorPool[colorIndex];
		}

		protected static List<double> GetAllHorPositions(CurveData cd)
		{
			List<double> allXs = new List<double>();
			for (int i = 0; i < cd.Ticklist.ticks.Count; i++)
			{
				allXs.Add(cd.Ticklist.ticks[i].RelativePosition);
			}
			return allXs;
		}

		/// <summary>
		/// Finds the first position at or above the scale minimum and the last position at or below
		/// the maximum. Each is then widened by one so the neighbour just outside the view is
		/// included. The scans assume ascending positions. For [0,1,2,3,4] with a visible range of
		/// 1.5..2.5, the result is iMin 1 and iMax 3. If no position matches, the sentinels
		/// Int32.MaxValue or Int32.MinValue remain.
		/// </summary>
		protected void GetMinAndMaxIndex(CurveData cd, AxisBase axisBase, out int iMin, out int iMax)
		{

			var positions = cd.SignalRelativePosition;
			var scale = axisBase.CurrentScale;
			var currMin = scale.Min;
			var currMax = scale.Max;
			iMin = Int32.MaxValue;
			iMax = Int32.MinValue;
			for (int i = 0; i < positions.Count; i++)
			{
				if (positions[i] >= currMin)
				{
					iMin = i;
					break;
				}
			}
			for (int i = positions.Count - 1; i >= 0; i--)
			{
				if (positions[i] <= currMax)
				{
					iMax = i;
					break;
				}
			}

			if (iMin != Int32.MaxValue && iMin > 0)
				iMin = iMin - 1;
			if (iMax != Int32.MinValue && iMax + 1 < positions.Count)
				iMax = iMax + 1;
		}

	}
}
