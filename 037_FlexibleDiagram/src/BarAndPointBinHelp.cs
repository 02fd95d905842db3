/*
 * Computes the pixel span of one curve's bar at one data position, so several bar curves that
 * share a position sit side by side. The constructor keeps the curve, the list of items drawn
 * together with it, the horizontal axis, the curve data and every horizontal position.
 * SetPxLowAndHigh finds the model-space slot around the position with GetLowHigh. It converts each
 * item's bar width to pixels with GetBarWidth. It then writes the result into PxLow and PxHigh,
 * which callers read after a true return.
 */
using DevExpress.Utils.Paint;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

namespace FlexibleDiagram
{
	internal class BarAndPointBinHelp
	{
		private ItemCurve curve;
		private List<IItem> items;

		private AxisBase xAxis;

		private CurveData cd;
		private List<double> allHorPositions;

		/// <summary>
		/// Left and right pixel edges of the bar. They are reset to 0 on every call and are only
		/// meaningful when SetPxLowAndHigh returned true.
		/// </summary>
		public int PxLow;
		public int PxHigh;

		public BarAndPointBinHelp(ItemCurve curve, List<IItem> items, AxisBase xAxis, CurveData cd, List<double> allHorPositions)
		{
			this.curve = curve;
			this.items = items;
			this.xAxis = xAxis;
			this.cd = cd;
			this.allHorPositions = allHorPositions;
		}


		/// <summary>
		/// Fails when the curve is not among the items, when the index is out of range, or when the
		/// position is missing from allHorPositions.
		/// </summary>
		public bool SetPxLowAndHigh(int positionIndex)
		{
			this.PxLow = 0;
			this.PxHigh = 0;

			double low = 0;
			double high = 0;


			var horScale = xAxis.CurrentScale;
			if (items.IndexOf(curve) < 0)
				return false;

			if (positionIndex < 0 || positionIndex >= cd.SignalRelativePosition.Count)
				return false;

			var xValue = cd.SignalRelativePosition[positionIndex];
			double pxCenter = horScale.TransformToContinuousPixel(xValue);

			//determine available Range on value axis
			double availableRange;

			if (!GetLowHigh(cd.SignalRelativePosition, positionIndex, horScale, allHorPositions, out low, out high))
				return false;

			availableRange = high - low;

			int availablePixelRange = GetAvailablePixelRange(horScale, availableRange);
			// A lone item gets a bar centred on the position's pixel.
			if (items.Count == 1)
			{
				double binPixelWidth = GetBarWidth(availableRange, horScale, curve);
				{
					this.PxLow = (int)(pxCenter - binPixelWidth / 2.0);
					this.PxHigh = (int)(pxCenter + binPixelWidth / 2.0);
				}
			}
			else
			{
				// Several items are laid out left to right in list order, and the whole group is
				// centred on pxCenter. For example, widths 10, 20 and 30 with the curve second
				// give currentLeftPos 10 and sum 60, so the bar runs from pxCenter-20 to pxCenter.
				double sum = 0.0;
				double currentBarSize = 0.0;
				double currentLeftPos = 0.0;
				foreach (var item in items)
				{
					double barWidth = GetBarWidth(availableRange, horScale, item as ItemCurve);
					if (item == curve)
					{
						currentBarSize = barWidth;
						currentLeftPos = sum;
					}
					sum += barWidth;
				}

				//start position
				double leftPosition = pxCenter + currentLeftPos - sum / 2.0;
				this.PxLow = (int)leftPosition;
				this.PxHigh = (int)(leftPosition + currentBarSize);
			}
			return true;
		}

		/// <summary>
		/// Returns a model-space slot centred on the position, half the distance to the nearer
		/// neighbour on each side. For allXs [1,2,4] at index 1, the half gaps are 0.5 and 1, so
		/// the slot is 1.5..2.5. The position is looked up by exact double equality.
		/// </summary>
		protected bool GetLowHigh(List<double> positions, int positionIndex, ScaleDouble horScale, List<double> allHorPositions, out double low, out double high)
		{

			//all positions on the horisontal axis of the curve
			var allXs = allHorPositions;
			// With a single position there is no neighbour to measure, so the whole visible scale
			// range is used.
			if (allXs.Count == 1)
			{
				low = horScale.Min;
				high = horScale.Max;
				return true;
			}
			var xValue = positions[positionIndex];
			//index of the values on xAxis
			int index = allXs.IndexOf(xValue);
			if (index < 0)
			{
				low = -1.0;
				high = -1.0;
				return false;
			}

			//lowest index has lowest part
			if (index == 0)
			{
				double halfWidth = (allXs[1] - allXs[0]) / 2.0;
				low = allXs[0] - halfWidth;
				high = allXs[0] + halfWidth;
			}
			//last index, last part
			else if (index == allXs.Count - 1)
			{
				double halfWidth = (allXs[index] - allXs[index - 1]) / 2.0;
				low = allXs[index] - halfWidth;
				high = allXs[index] + halfWidth;
			}
			else
			{
				double leftWidth = (allXs[index] - allXs[index - 1]);
				double rightWidth = (allXs[index + 1] - allXs[index]);
				double halfLeftWidth = leftWidth / 2.0;
				double halfRightWidth = rightWidth / 2.0;
				double halfWidth = Math.Min(halfLeftWidth, halfRightWidth);
				low = allXs[index] - halfWidth;
				high = allXs[index] + halfWidth;
			}
			return true;


		}

		/// <summary>
		/// Automatic returns the stored BarWidth unchanged. The other modes turn a model-space
		/// length into a pixel length by measuring its distance from the pixel of 0.0.
		/// </summary>
		protected double GetBarWidth(double availableRange, ScaleDouble horScale, ItemCurve curve)
		{
			if (curve.Settings.BarAutomaticType == BarAutomaticType.Automatic)
			{
				return curve.Settings.BarWidth;
			}
			// The bar takes a percentage of the slot. For a slot of 2 at 50 percent, the bar is
			// the pixel length of 1.0.
			if (curve.Settings.BarAutomaticType == BarAutomaticType.PixelsPercentage)
			{
				double availableValue = availableRange / 100.0 * curve.Settings.BarWidthPercentage;
				double availablePixelsMax = horScale.TransformToContinuousPixel(availableValue);
				return
					Math.Abs(horScale.TransformToContinuousPixel(0.0) - availablePixelsMax);
			}
			else
			{
				// Any other type uses a fixed width in axis units taken from
				// BarWidthPositionRange.
				double availableValue = curve.Settings.BarWidthPositionRange;
				double availablePixelsMax = horScale.TransformToContinuousPixel(availableValue);
				return
					Math.Abs(horScale.TransformToContinuousPixel(0.0) - availablePixelsMax);
			}
		}

		protected int GetAvailablePixelRange(ScaleDouble horScale, double availableRange)
		{
			double availablePixelsMax = horScale.TransformToContinuousPixel(availableRange);
			return (int)Math.Abs(horScale.TransformToContinuousPixel(0.0) - availablePixelsMax);

		}


		public bool IsVisible(int pxMin, int pxMax)
		{
			return true;
		}
	}
}
