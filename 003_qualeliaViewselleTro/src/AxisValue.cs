/*
 * Maintains one value axis: a linear scale, its layout, its control and a scaling mode, all fed to
 * a manager that owns the curves. Registry defaults build the axis, and XML or a settings dialog
 * can later override them. ApplySettings changes the axis and reports through ScopeSettingsActions
 * flags what the caller still has to lay out or repaint. The autoscale methods collect extremes
 * from the manager's drawable curves and narrow or widen the scale to fit them. Pixel conversions
 * go through the base class's CurrentScale, which is cast to LinDoubleScale.
 */
using System;
using System.Xml;
using IBASLib = qualelia.Lib;
using qualelia.Utility;
using qualelia.Data;

namespace qualelia.View.selleTro
{
	internal class AxisValue : Axis 
	{
	

		private AvCManager manager;
		private LinDoubleScale scale;
		private AxisLayout layout;
		private AxisControl control;
		private AxisValueMode mode;

		/// <summary>
		/// In DynAuto mode every call adds the latest extremes here, and the scale then follows its
		/// MinMin and MaxMax rather than the extremes of that call alone.
		/// </summary>
		private SlidingCalculator slider = new SlidingCalculator(500);

		private AxisValue()
		{
		}


		#region "Public methods / properties"

		/// <summary>
		/// The registry gives the mode, notation and range, but not the colour, which comes from
		/// the argument. Alignment, position and flip come from the scope's layout settings. The
		/// control is created last because it receives this axis.
		/// </summary>
		public AxisValue(AvCManager manager, int colorIndex)
		{
			this.manager = manager;			

			AxisValueSettings settings = AxisValueSettings.LoadFromRegistry();

			mode = settings.mode;

			ScopeLayoutSettings layoutSettings = manager.ScopeManager.LaySettings;			
			layout = new AxisLayout(this, layoutSettings.ValueAxisAlign, layoutSettings.valueAxisPosition, layoutSettings.valueAxisFlipped, settings.notation, manager.Res, colorIndex);

			scale = new LinDoubleScale(settings.min, settings.max);
			
			control = new AxisControl(this);
		}


		/// <summary>
		/// The range is read from the stored scale, not CurrentScale, so a zoom is not saved.
		/// </summary>
		public AxisValueSettings CreateSettings()
		{
			return new AxisValueSettings(scale.Min, scale.Max, mode, layout.NumberNotation, layout.Pos, layout.ColorIndex);
		}


		/// <summary>
		/// applies the a universal axisvalue settings structure, used in a settings dialog box
		/// </summary>
		/// <param name="s"></param>
		/// <param name="actions">given settings cause a re-layout of UI</param>
		public void ApplySettings(AxisValueSettings s, ScopeSettingsActions actions)
		{
			// Entered on a mode change, or when staying Manual with new limits. A new min or max
			// while in an auto mode is ignored, so Manual 0..10 to DynAuto 0..10 enters, while
			// DynAuto 0..10 to DynAuto 0..20 does not.
			if (mode != s.mode || (mode == AxisValueMode.Manual && (s.min != scale.Min || s.max != scale.Max)))
			{
				mode = s.mode;
			    
				if (mode == AxisValueMode.Manual)
				{
					scale.SetRange(s.min, s.max);
				}
				else
				{
					// Any non-Manual mode is autoscaled here as DynAuto, even when DynAutoInc was
					// chosen.
					DynAutoScale(AxisValueMode.DynAuto, DateTime.Now.Ticks);
				}
				// While zoomed, the changed scale gets no new layout and no action flags are set.
				if (!IsZoomed)
				{
					System.Drawing.Graphics g = control.CreateGraphics();
					// DoLayout returns the width the axis needs. When that differs from the
					// current width the manager must lay out again; otherwise repainting the axis
					// alone is enough.
					if (control.LocalWidth != layout.DoLayout(g, scale))
						actions.doManagerLayout = true;
					else
						control.Invalidate();
					g.Dispose();

					actions.updateOverlays = true;
					actions.invalidateChart = true;
					actions.calcCurvePaintData = true;
				}
			}
			if (s.notation != layout.NumberNotation)
			{
				layout.NumberNotation = s.notation;

				System.Drawing.Graphics g = control.CreateGraphics();
				// This branch lays out against CurrentScale, whereas the mode branch above uses
				// the stored scale.
				if (control.LocalWidth != layout.DoLayout(g, CurrentScale))
					actions.doManagerLayout = true;
				else
					control.Invalidate();
				g.Dispose();
			}
			if (layout.Pos != s.position)
			{
				layout.Pos = s.position;
				// A position change always requests a manager layout after the placement update.
				manager.UpdateAxisPlacement();
				control.Invalidate();
				actions.doManagerLayout = true;
			}			
		}

		public AvCManager AxisManager { get { return manager; } }
		public AxisValueMode Mode { get { return mode; } }
		public int ColorIndex { get { return layout.ColorIndex; } set { layout.ColorIndex = value; } }
		public bool IsAlone { get { return manager.IsAlone(this); } }

		#endregion		


		#region "Overrides"

		public override AxisScale Scale { get { return scale; } }
		public override AxisControl Control { get { return control; } }
		public override AxisLayout Layout { get { return layout; } }
		public override ScopeManager ScopeManager { get { return manager.ScopeManager; } }


		public override bool IsAutoScaleable()
		{
			return true;
		}

		public override bool AutoScale()
		{
			double min, max;
			// Fits the visible extremes with a 0.01 margin, and returns false when no curve is
			// drawable.
			if (CalcExtremes(out min, out max))
				return ((LinDoubleScale)CurrentScale).AutoScale(min, max, 0.01f);
			else
				return false;
		}

		public override void Dispose()
		{
			control.Dispose();
		}
	
		#endregion

		#region "Calc Pixel positions fo all curves"

		public int TransformToPixelValue(double value)
		{
			// to pixel
			return ((LinDoubleScale)CurrentScale).TransformToPixel(value);
		}
		

		public void TransformToPixelValue(FastList<int> pixels, SampleBuffer buffer, int from, int to, int skip, out double minValue, out double maxValue)
		{
			//to pixel
			((LinDoubleScale)CurrentScale).TransformToPixel(pixels, buffer, from, to, skip, out minValue, out maxValue);
		}

		///<summary>
		/// Bulk convertion of values for a curve into "pixel value"
		/// CurrentScale will be used for the conversion
		/// </summary>
		/// <param name="pixels">The list of pixel values that will be appended</param>
		/// <param name="buffer">The sample buffer containing all availables samples in mem buffer</param>
		/// <param name="oFirst">The first sample to transform into pixel, buffer can contain more samples</param>
		/// <param name="oLast">The last sample to transform into pixel</param>
		/// <param name="tbBase">the timebase of the buffer</param>
		/// <param name="tbCurve">the timebase of the curve</param>
		/// <param name="minValue">The smallest sample value</param>
		/// <param name="maxValue">The biggest sample value</param>
		///<remarks>
		/// this method is for curves that can zoom (value mode or xt)
		///</remarks>
		public void TransformToPixelValue(FastList<int> pixels, SampleBuffer buffer, long oFirst, long oLast, 
			long tbBase, long tbCurve, out double minValue, out double maxValue)
		{
			//to pixel
			((LinDoubleScale)CurrentScale).TransformToPixel(pixels, buffer, oFirst, oLast, tbBase, tbCurve, out minValue, out maxValue);
		}

		public double TransformToScaleValue(int pixValue)
		{
			return ((LinDoubleScale)CurrentScale).TransformToScale(pixValue);
		}

		#endregion

		#region "Extreme calculations"

		/// <summary>
		/// Starts from inverted sentinels (min at MaxValue, max at MinValue), so the caller must
		/// check the result: with no drawable curve it is false and min stays above max.
		/// </summary>
		private bool CalcExtremes(out double min, out double max)
		{
			bool bFound = false;
			min = Double.MaxValue;
			max = Double.MinValue;

			foreach (Curve c in manager.GetCurves(this))
			{
				if (c.IsDrawable)
				{
					bFound = true;
					min = Math.Min(min, c.MinVisValue);
					max = Math.Max(max, c.MaxVisValue);
				}
			}

			return bFound;
		}

		/// <summary>
		/// Same as CalcExtremes, but reads each curve's DrawBuffer limits instead of its visible
		/// ones.
		/// </summary>
		private bool CalcMemExtremes(out double min, out double max)
		{
			bool bFound = false;
			min = Double.MaxValue;
			max = Double.MinValue;

			foreach (Curve c in manager.GetCurves(this))
			{
				if (c.IsDrawable)
				{
					bFound = true;
					min = Math.Min(min, c.DrawBuffer.Min);
					max = Math.Max(max, c.DrawBuffer.Max);
				}
			}

			return bFound;
		}

		public bool MemAutoScale()
		{
			double min, max;
			if (CalcMemExtremes(out min, out max)) 
				return ((LinDoubleScale)CurrentScale).AutoScale(min, max, 0.01f);
			else 
				return false;
		}


		/// <summary>
		/// Only DynAutoInc, which widens with a 0.01 margin, and DynAuto, which uses the slider
		/// with a 0.075 margin, change the scale. Any other mode, or no drawable curve, returns
		/// false. Both work on the stored scale.
		/// </summary>
		public bool DynAutoScale(AxisValueMode mode, long localTimeRef)
		{
			double min, max;
			if (CalcExtremes(out min, out max))
			{
				if (mode == AxisValueMode.DynAutoInc)
				{
					return scale.AutoIncreaseScale(min, max, 0.01f);
				}
				else if (mode == AxisValueMode.DynAuto)
				{					
					slider.Add(min, max, localTimeRef);
					return scale.AutoScale(slider.MinMin, slider.MaxMax, 0.075f);
				}
			}
			return false;
		}

		#endregion

		#region "Persistence"
		/// <summary>
		/// The constructor loads registry settings first. The XML values then overwrite the mode,
		/// range, position and notation, while alignment and flip still come from the scope layout.
		/// </summary>
		public static AxisValue LoadFromXml(XmlNode node, AvCManager avcManager)
		{
			AxisValueSettings settings = AxisValueSettings.LoadFromXml(node);
			
			AxisValue axis = new AxisValue(avcManager, settings.colorIndex);
			axis.mode = settings.mode;
			axis.scale.SetRange(settings.min, settings.max);
			axis.layout.Pos = settings.position;
			axis.layout.NumberNotation = settings.notation;

			return axis;
		}


		/// <summary>
		/// Writes the same snapshot that CreateSettings returns, so the stored scale range is
		/// written, not a zoomed one.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			AxisValueSettings s = CreateSettings();			
			s.SaveToXml(xmlOut);
		}

		#endregion
	}
}
