/*
 * Implements a value axis for an FFT graph: it owns a ScaleDouble, an axis layout and an axis
 * control, and scales either from manual limits or dynamically from the visible curves. Settings
 * come in through the ApplySettings variants or LoadFromXml. These may replace the scale when its
 * type changes, update the manual limits and relayout. Each change is reported through
 * SettingsActions flags for the manager to carry out. Dynamic scaling gathers the extremes of the
 * non-hidden curves, pads them, and then either only grows the range or passes it through a
 * SlideCalc. In contour layout the axis becomes a color axis with its own color lookup table, and
 * AxisBaseSettings carries the general axis options between the registry profile and XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Xml;
using qualelia.Utility;
using qualelia.View.Layout;
using qualelia.View.Utility;
using qualelia.Logging;

namespace qualelia.View.FFT {
	/// <summary>
	/// Value axis that implements IAxisMinMaxInfoValue; ManualMinMax holds the manual limits, and
	/// mode decides whether those limits or the curve extremes drive the scale.
	/// </summary>
	public class AxisValue : AxisZoom, IAxisMinMaxInfoValue
	{
		#region Static Settings

		// AxisLayout
		static double additionalAutoScalePercentage = 0.2;

		protected IGraphManager manager;
		/// <summary>
		/// Replaced whenever the scale type changes; each replacement must move the Scaled
		/// subscription from the old scale to the new one, as ApplySettings and LoadFromXml do.
		/// </summary>
		protected ScaleDouble scale;

		/// <summary>
		/// soll fuen der lower range der min-max range so gross sein wie 10 hoch 'X' mal der mittelwert.
		/// </summary>
		private static readonly double LOWER_RANGE = 1e-6;

		#endregion

		protected AxisLayout layout;
		protected AxisValueControl control;


		/// <summary>
		/// Chooses the scaling path: Manual takes ranges from ManualMinMax, DynAutoInc only grows
		/// the range, and DynAuto passes the range through the slider.
		/// </summary>
		protected ScalingMode mode;
		protected Position prefPos;

		protected bool hidden;
		/// <summary>
		/// While false, the next ApplySettings runs its scaling and layout block no matter what
		/// changed.
		/// </summary>
		protected bool firstApplyDone;

		protected cytaRio.Shared.Inspectra.InspectraAmplitudeScaling amplitudeScaling =
			cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.None;

		/// <summary>
		/// Unified current min and max values used in Layout
		/// </summary>
		public AxisMinMaxValue ManualMinMax;

		/// <summary>
		/// Built with 0 for an offline host and 1000 otherwise, and cleared by
		/// ResetAutoScalingHistory.
		/// </summary>
		private SlideCalc slider;
		/// <summary>
		/// While true, the next DynAutoScale hands over to AutoScale. It is set again when no curve
		/// has values, and LoadFromXml clears it in manual mode.
		/// </summary>
		private bool firstDynScale = true; //internal state!

		public AxisValue(IGraphManager manager, int colorIndex)
		{
			this.manager = manager;
			// manager must already be set, because InitSlider queries the view and CreateControl
			// reads ColorMode, which inspects manager.
			InitSlider();
			CreateControl();

			var s = new AxisValueSettings(manager.GetView().Mode);
			mode = s.scalingMode;
			prefPos = s.prefPosition;

			ManualMinMax = new AxisMinMaxValue(this, manager);

			amplitudeScaling = cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.None;

			firstApplyDone = false;
			//we have to use the ScaleFactory because otherwise we cannot derive our own scale...
			if (mode == ScalingMode.Manual)
			{
				// In manual mode the first range comes from the ManualMinMax defaults rather than
				// the stored s.min and s.max.
				scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, ManualMinMax.DefaultMin, ManualMinMax.DefaultMax);
			}
			else
			{
				scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, s.min, s.max);
			}
			// Every rescale then calls manager.UpdateBtnManualScale through OnScaled.
			scale.Scaled += OnScaled;

			// Comes last because the layout reads prefPos, which is only known once the settings
			// have been read above.
			CreateAxisValueLayout(colorIndex);
		}

		public void DisposeChannelInfos()
		{
			if (ManualMinMax != null)
			{
				ManualMinMax.Dispose();
			}
		}

		/// <summary>
		/// An offline host gets a SlideCalc built with 0, and any other host one built with 1000.
		/// </summary>
		protected void InitSlider()
		{
			if (manager.GetView().OfflineHost)
			{
				slider = new SlideCalc(0);
			}
			else
			{
				slider = new SlideCalc(1000);
			}
		}

		/// <summary>
		/// A color control is created in contour layout and a plain value control otherwise.
		/// OnLayoutModeChanged calls this again after disposing the old control.
		/// </summary>
		protected virtual void CreateControl()
		{
			if (ColorMode)
			{
				control = new AxisColorControl(this);
			}
			else
			{
				control = new AxisValueControl(this);
			}
		}


		/// <summary>
		/// A fresh AxisValueSettings is read here only for its notation, and colorIndex is passed
		/// through unchanged.
		/// </summary>
		protected virtual void CreateAxisValueLayout(int colorIndex)
		{
			var s = new AxisValueSettings(manager.GetView().Mode);
			if (ColorMode)
			{
				layout = new AxisColorLayout(this, manager.GetValueAlign(), manager.GetValuePos(prefPos),
					manager.IsValueFlipped(), s.notation, colorIndex);
			}
			else
			{
				layout = new AxisValueLayout(this, manager.GetValueAlign(), manager.GetValuePos(prefPos),
					manager.IsValueFlipped(), s.notation, colorIndex);
			}
		}

		/// <summary>
		/// Takes a snapshot of the live state; SaveToXml and ResetMinAndMax both start from it.
		/// </summary>
		public virtual AxisValueSettings CreateSettings()
		{
			var t = new AxisValueSettings(manager.GetView().Mode);

			CreateSettingsInternal(t);

			return t;
		}

		protected virtual void CreateSettingsInternal(AxisValueSettings t)
		{
			t.scalingMode = mode;
			t.prefPosition = prefPos;
			// min and max come from the current scale, so in dynamic modes the saved range is
			// whatever was visible at that moment.
			t.min = scale.Min;
			t.max = scale.Max;
			t.minManual = ManualMinMax.ManualMin;
			t.maxManual = ManualMinMax.ManualMax;
			t.notation = layout.Notation;
			t.hidden = hidden;
			t.scaleType = CurrentScaleType;
			t.amplitudeScaling = amplitudeScaling;
		}

		/// <summary>
		/// called when it is not a backup-restore and we have to initialize
		/// the settings from the own registry, not the m_propertybag
		/// </summary>
		/// <param name="s"></param>
		public void ApplySettingsOnConstruction(AxisValueSettings s)
		{
			// Passing bBlockRescaling as true keeps DynAutoScale from running during construction,
			// and the action flags it sets are thrown away.
			SettingsActions dummyactions = new SettingsActions(false, false);
			ApplySettings(s, dummyactions, false, true);
		}

		public void ApplySettings(AxisValueSettings s, SettingsActions actions, bool forceScaleUpdate = false)
		{
			ApplySettings(s, actions, forceScaleUpdate, false);
		}

		/// <summary>
		/// Runs its steps in a set order: scale type, notation, scaling mode and manual limits,
		/// position, hidden state, then amplitude scaling. Layout and repaint work is only
		/// requested through actions, except for invalidating the control directly.
		/// </summary>
		public virtual void ApplySettings(AxisValueSettings s, SettingsActions actions, bool forceScaleUpdate, bool bBlockRescaling)
		{
			// scale. This also has to happen before SetMinMax since we need the right scale to init the right min/max values
			var oldScaleType = CurrentScaleType;
			// forceScaleUpdate rebuilds the scale even when the type is unchanged; ResetMinAndMax
			// relies on this to reapply a range.
			if (s.scaleType != oldScaleType || forceScaleUpdate)
			{
				//important to clear zoom before creating a new scale, since zoom manager has reference to old scale
				manager.ZoomClear(false);

				scale.Scaled -= OnScaled;
				if (s.scalingMode == ScalingMode.Manual)
				{
					// A static manual bound becomes the initial limit, and a non-static one falls
					// back to -1 or 1.
					scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, s.minManual.IsStatic() ? s.minManual.DefaultValue : -1.0, s.maxManual.IsStatic() ? s.maxManual.DefaultValue : 1.0);
				}
				else
				{
					scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, s.min, s.max);
				}
				scale.Scaled += OnScaled;
				actions.FullLayout = true;
			}

			// notation
			if (s.notation != layout.Notation)
			{
				layout.Notation = s.notation;
				// A notation change can change label sizes. When DoLayout reports a size change a
				// full layout is requested, otherwise the control is only repainted.
				using (Graphics g = control.CreateGraphics())
				{
					if (layout.DoLayout(g)) actions.FullLayout = true;
					else control.Invalidate();
				}
			}

			// The previous mode and manual limits are captured before ManualMinMax.Update so that
			// changes can be detected afterwards.
			bool wasManual = mode == ScalingMode.Manual;
			var saveOldMode = mode;
			var lastMin = ManualMinMax.LastManualMin;
			var lastMax = ManualMinMax.LastManualMax;

			mode = s.scalingMode;
			ManualMinMax.Update(s.minManual, s.maxManual);
			// The block runs on the first apply, in every manual apply so that changed limits are
			// caught, on a mode change, or when amplitudeScaling differs. That last check works
			// only because amplitudeScaling is not updated until further down.
			if (!firstApplyDone || s.scalingMode == ScalingMode.Manual || (mode != saveOldMode) || (amplitudeScaling != s.amplitudeScaling))
			{
				if (mode == ScalingMode.Manual)
				{
					//nur range setzen wenn sich min oder max geaendert hat, oder vorher dyn
					//nicht ueberschreiben bei resize, wenn m_manual bereits veraendert
					if (!wasManual || (lastMin != ManualMinMax.LastManualMin) || (lastMax != ManualMinMax.LastManualMax))
					{
						// The range is set only when coming from a dynamic mode or when a limit
						// changed. For example, manual 0..10 before and after leaves the current
						// range alone.
						scale.SetRange(ManualMinMax.LastManualMin, ManualMinMax.LastManualMax);
						actions.FullLayout = true;
						actions.invalidateAxes = true;
						actions.invalidateChart = true;
					}
				}
				else
				{
					//dyn
					ResetAutoScalingHistory();
					// Only the construction path blocks this; the slider history is cleared either
					// way.
					if (!bBlockRescaling)
					{
						DynAutoScale(DateTime.Now.Ticks);
					}
				}

				//update layout
				try
				{
					// A layout failure here is only logged; the rest of the settings are still
					// applied.
					using (Graphics g = control.CreateGraphics())
					{
						if (layout.DoLayout(g)) actions.FullLayout = true;
						else control.Invalidate();
					}
				}
				catch (Exception e) { qualeliaLogger.DebugFormat(e.StackTrace); }
			}

			//position
			if (prefPos != s.prefPosition)
			{
				prefPos = s.prefPosition;
				manager.UpdatePositions();
				actions.FullLayout = true;
			}

			//hidden
			if (hidden != s.hidden)
			{
				hidden = s.hidden;
				actions.FullLayout = true;
			}

			if (amplitudeScaling != s.amplitudeScaling)
			{
				amplitudeScaling = s.amplitudeScaling;
				// A change of amplitude scaling only requests that all data be cleared; the new
				// factor applies through GetAmplitudeScalingFactor.
				actions.clearAllData = true;
			}

			// Set unconditionally, so later applies in a dynamic mode skip the scaling block
			// unless the mode or amplitude scaling changes.
			firstApplyDone = true;
		}

		/// <summary>
		/// Shared by the slave variants. It mirrors ApplySettings for notation, mode, manual limits
		/// and position, but leaves out hidden and amplitude scaling, does not clear the slider
		/// history, and sets firstApplyDone only inside the scaling block.
		/// </summary>
		public void ApplySpectrumSlaveSettingsHelp(AxisValueSettings s, SettingsActions actions)
		{
			// notation
			if (s.notation != layout.Notation)
			{
				layout.Notation = s.notation;
				using (Graphics g = control.CreateGraphics())
				{
					if (layout.DoLayout(g)) actions.FullLayout = true;
					else control.Invalidate();
				}
			}

			bool wasManual = mode == ScalingMode.Manual;
			var saveOldMode = mode;
			var lastMin = ManualMinMax.LastManualMin;
			var lastMax = ManualMinMax.LastManualMax;
			mode = s.scalingMode;
			ManualMinMax.Update(s.minManual, s.maxManual);
			// Unlike ApplySettings, a change of amplitude scaling alone does not enter this block.
			if (!firstApplyDone || (saveOldMode != mode) || s.scalingMode == ScalingMode.Manual)
			{
				mode = s.scalingMode;
				// Called on every entry into the block, in any mode, before the range decision.
				ManualMinMax.OnManualScaleUpdated();
				if (mode == ScalingMode.Manual)
				{
					//nur range setzen wenn sich min oder max geaendert hat, oder vorher dyn
					//nicht ueberschreiben bei resize, wenn m_manual bereits veraendert
					if (!wasManual || (lastMin != ManualMinMax.LastManualMin) || (lastMax != ManualMinMax.LastManualMax))
					{
						scale.SetRange(ManualMinMax.LastManualMin, ManualMinMax.LastManualMax);
						actions.FullLayout = true;
						actions.invalidateAxes = true;
						actions.invalidateChart = true;
					}
				}
				else
				{
					//dyn
					DynAutoScale(DateTime.Now.Ticks);
				}

				//update layout
				try
				{
					using (Graphics g = control.CreateGraphics())
					{
						if (layout.DoLayout(g)) actions.FullLayout = true;
						else control.Invalidate();
					}
				}
				catch (Exception e) { qualeliaLogger.DebugFormat(e.StackTrace); }

				firstApplyDone = true;
			}

			//position
			if (prefPos != s.prefPosition)
			{
				prefPos = s.prefPosition;
				manager.UpdatePositions();
				actions.FullLayout = true;
			}
		}

		/// <summary>
		/// Swaps the scale the way ApplySettings does when the type differs, with no force option,
		/// and then runs the shared steps.
		/// </summary>
		public void ApplySpectrumSlaveSettings(AxisValueSettings s, SettingsActions actions)
		{
			// scale. This also has to happen before SetMinMax since we need the right scale to init the right min/max values
			var oldScaleType = CurrentScaleType;
			if (s.scaleType != oldScaleType)
			{
				manager.ZoomClear(false);

				scale.Scaled -= OnScaled;
				if (s.scalingMode == ScalingMode.Manual)
				{
					scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, s.minManual.IsStatic() ? s.minManual.DefaultValue : -1.0, s.maxManual.IsStatic() ? s.maxManual.DefaultValue : 1.0);
				}
				else
				{
					scale = ScaleDouble.Create(s.scaleType, double.MinValue, double.MaxValue, s.min, s.max);
				}
				scale.Scaled += OnScaled;
				actions.FullLayout = true;
			}

			ApplySpectrumSlaveSettingsHelp(s, actions);

		}

		/// <summary>
		/// Time slaves never change the scale type; only the shared steps run.
		/// </summary>
		public void ApplyTimeSlaveSettings(AxisValueSettings s, SettingsActions actions)
		{
			ApplySpectrumSlaveSettingsHelp(s, actions);
		}

		public void ApplySliceSlaveSettings(AxisValueSettings s, SettingsActions actions)
		{
			ApplySpectrumSlaveSettingsHelp(s, actions);
		}

		public bool IsManualScale
		{
			get { return mode == ScalingMode.Manual; }
		}


		#region Properties

		public override IGraphManager Manager => manager;

		public override ScaleDouble Scale => scale;

		//clone of scale but without clipping
		public ScaleDouble ScaleForPaintingColorsInWaterfall
		{
			// Manual mode returns the live scale. Dynamic modes return a new scale spanning
			// exactly the visible extremes, or the live scale when no curve has values or an
			// extreme is infinite.
			get
			{
				if (mode == ScalingMode.Manual)
				{
					//avoid exception in scale due to clipping
					return scale;
				}
				else
				{
					double vMin, vMax;

					//use max bounds to avoid overflows
					if (!GetVisibleExtremes(out vMin, out vMax) || double.IsInfinity(vMin) || double.IsInfinity(vMax))
					{
						return scale;
					}
					else
					{
						//avoid exception in scale due to clipping
						return ScaleDouble.Create(scale.Type, vMin, vMax);
					}
				}
			}
		}

		public override AxisLayout Layout => layout;

		public override AxisControl Control => control;

		public override Position PrefPos => prefPos;

		#endregion


		public override bool IsAlone()
		{
			return manager.IsAloneAc(this);
		}

		public override bool AllowMouseEvents()
		{
			return true;
		}


		public override bool Hidden { get { return hidden; } set { hidden = value; } }

		public override ScaleType CurrentScaleType
		{
			get { return scale.Type; }
		}



		/// <summary>
		/// Padding is 0 in contour layout, so the color range matches the data. Otherwise it is
		/// additionalAutoScalePercentage, split between both ends.
		/// </summary>
		private double ActualAddAutoScalePerc
		{
			get
			{
				var m = manager as Manager;
				if (m != null && m.LayoutManager.LayoutMode == LayoutMode.Contour)
				{
					return 0.0;
				}
				else
				{
					return additionalAutoScalePercentage;
				}
			}
		}

		/// <summary>
		/// Pads, enforces the forced visible values and a minimum width. Example for a linear scale
		/// with 0.2: 0..10 gives range 10 and pads each end by 1, so -1..11; mean 5 gives
		/// lowerRange max(1e-6, 5e-5), which is below 12, so the result stays. With min = max = 3:
		/// lowerRange is max(1, 0.03) = 1, giving 2.5..3.5.
		/// </summary>
		protected void ExtendMinMaxAutoScale(ref double min, ref double max)
		{
			double min2 = min;
			double range = Math.Abs(max - min);
			max += ((ActualAddAutoScalePerc / 2.0) * range);
			// Decibel and logarithmic scales are padded only at the top, and the lower bound keeps
			// its value.
			if (CurrentScaleType == ScaleType.DecibelAmpl || CurrentScaleType == ScaleType.Logarithmic)
			{
				min = min2;
			}
			else
			{
				min -= ((ActualAddAutoScalePerc / 2.0) * range);
			}

			//	forced min/max visible is required in contour mode in order to avoid
			//	blocking the mouse (i.e. the switch to fixed mode) with actions that equally
			//	occur with autoscale.
			double forcedMax = manager.GetForcedUpperVisibleYValue();
			// Forced visible values can only widen the range, never narrow it.
			if (forcedMax > max)
			{
				max = forcedMax;
			}

			double forcedMin = manager.GetForcedLowerVisibleYValue();
			if (forcedMin < min)
			{
				min = forcedMin;
			}

			double lowerRange = LOWER_RANGE;
			double mean = (min + max) / 2.0;

			// A zero-width range needs a width of at least 1, or one percent of the mean when that
			// is larger.
			if (min == max)
			{
				lowerRange = Math.Max(1, Math.Abs(mean) / 100);
			}
			else
			{
				// Otherwise the width must be at least 1e-6 and at least mean/100000; a mean whose
				// absolute value is below 1e-30 uses 1e-30 instead.
				lowerRange = Math.Max(lowerRange,
					Math.Abs(mean) < 1e-30 ? 1e-30 : Math.Abs(mean) / 100000);
			}

			double range2 = Math.Abs(min - max);
			double realRange = Math.Max(range2, lowerRange);
			// The candidate range is centred on mean with width realRange. If it passes -1e35 or
			// +1e35 it is pinned to that bound with the same width and the method returns early.
			double newMin = mean - realRange / 2;
			double newMax = mean + realRange / 2;

			// Fall Spektrum (Amplitude):	Alle Signale == 0  --> lowerRange = 1e-30 --> (1e-30 / 2) == 0
			if (newMin < -1e+35)
			{
				// "Ausreißer!" -->  Durch diese Ueberprüfung wird 'min' und 'max' bei Spektrum(Amplitude)
				// bei Wandlungsoverflow auf den Wert NaN gesetzt (sichtbar im Wasserfalldiagramm)
				min = -1e+35;
				max = newMin + realRange;
				return;
			}
			else if (newMax > 1e+35)
			{
				// "Ausreißer!"
				max = 1e+35;
				min = max - realRange;
				return;
			}

			// Padded bounds are replaced only when they are narrower than lowerRange, and the
			// order of min and max is kept.
			if (range2 < lowerRange)
			{
				if (min <= max)
				{
					min = newMin;
					max = newMax;
				}
				else
				{
					min = newMax;
					max = newMin;
				}
			}

			return;
		}

		/// <summary>
		/// Clears the slider so that the next DynAuto step does not blend in earlier ranges.
		/// </summary>
		public void ResetAutoScalingHistory()
		{
			slider.Reset();

		}

		public void ResetMinAndMax(bool performActions)
		{
			// Applies a snapshot with -1..1 and a forced scale rebuild. In manual mode the rebuild
			// uses the manual limits instead. With performActions false, only the layout is redone
			// and the flags are dropped.
			ResetAutoScalingHistory();
			var t = CreateSettings();
			t.min = -1.0;
			t.max = 1.0;
			SettingsActions actions = new SettingsActions(false, false);
			ApplySettings(t, actions, true);

			if (performActions)
			{
				manager.PerformActions(actions);
			}
			else
			{
				using (Graphics g = Control.CreateGraphics())
				{
					layout.DoLayout(g);
				}
			}
		}

		/// <returns>hat sich scale veraendert</returns>
		public override bool AutoScale()
		{
			//reset auto scale history
			ResetAutoScalingHistory();

			// The return value is ignored; without values vMin stays +infinity, which the check
			// below catches.
			double vMin, vMax;
			GetVisibleExtremes(out vMin, out vMax);

			if (double.IsInfinity(vMin) || double.IsInfinity(vMax))
			{
				return false;
			}

			ExtendMinMaxAutoScale(ref vMin, ref vMax);

			// Works on the current scale in place, keeping its old bounds to report whether
			// anything changed.
			ScaleDouble oldSc = CurrentScale;
			double currentMin = oldSc.Min;
			double currentMax = oldSc.Max;
			oldSc.SetRange(vMin, vMax);

			oldSc.UpdatePixelRatio(control.PixelMin, control.PixelMax);
			// If the ratio is infinite, the padded range from the first SetRange stays in place
			// and false is returned.
			if (double.IsInfinity(oldSc.Ratio))
			{
				return false;
			}

			var m = manager as Manager;
			// Outside contour layout the bounds become the scale values at
			// control.PixelPastMin(10) and PixelPastMax(10).
			if (m == null || m.LayoutManager.Contour == false)
			{
				vMin = oldSc.TransformToScale(control.PixelPastMin(10));
				vMax = oldSc.TransformToScale(control.PixelPastMax(10));
			}
			oldSc.SetRange(vMin, vMax);
			return currentMin != oldSc.Min || currentMax != oldSc.Max;
		}

		#region Loading/Saving



		public static AxisValue LoadFromXml(XmlNode node, IGraphManager manager)
		{
			AxisValueSettings s = AxisValueSettings.LoadFromXml(manager.GetView().Mode, node);
			// The constructor already builds a scale; it is replaced below, and the new one is
			// subscribed to OnScaled.
			AxisValue result = new AxisValue(manager, 0);

			// Manual mode takes a static manual bound or falls back to ±1, while dynamic modes
			// take the stored min and max.
			double currentMin = s.scalingMode == ScalingMode.Manual ? s.minManual.IsStatic() ? s.minManual.DefaultValue : -1.0 : s.min;
			double currentMax = s.scalingMode == ScalingMode.Manual ? s.maxManual.IsStatic() ? s.maxManual.DefaultValue : 1.0 : s.max;

			if (s.scaleType == ScaleType.DecibelAmpl)
			{
				result.scale = ScaleDouble.Create(ScaleType.DecibelAmpl, double.MinValue, double.MaxValue, currentMin, currentMax);
			}
			else if (s.scaleType == ScaleType.Logarithmic)
			{
				result.scale = ScaleDouble.Create(ScaleType.Logarithmic, double.MinValue, double.MaxValue, currentMin, currentMax);
			}
			else
			{
				// Any scale type other than DecibelAmpl or Logarithmic is loaded as Linear.
				result.scale = ScaleDouble.Create(ScaleType.Linear, double.MinValue, double.MaxValue, currentMin, currentMax);
			}

			result.scale.Scaled += result.OnScaled;
			// Fields are set directly instead of through ApplySettings, so no layout or actions
			// run and firstApplyDone stays false for the first later apply.
			result.mode = s.scalingMode;
			result.ManualMinMax.Update(s.minManual, s.maxManual);

			if (s.scalingMode == ScalingMode.Manual) result.firstDynScale = false;

			result.layout.Notation = s.notation;
			result.layout.Position = s.prefPosition;
			result.prefPos = s.prefPosition;
			result.hidden = s.hidden;
			result.amplitudeScaling = s.amplitudeScaling;
			return result;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			var s = CreateSettings();
			s.SaveToXml(xmlOut);
		}



		#endregion


		public void GetChannels(List<string> channels)
		{
			ManualMinMax.GetChannels(channels);
		}

		public ScalingMode Mode => mode;

		public int ColorIndex
		{
			get { return layout.ColorIndex; }
			set { layout.ColorIndex = value; }
		}

		public cytaRio.Shared.Inspectra.InspectraAmplitudeScaling AmplitudeScaling
		{
			get { return amplitudeScaling; }
			set { amplitudeScaling = value; }
		}

		/// <summary>
		/// Hidden curves are skipped, and curves without values add nothing. Example: visible 0..5,
		/// one hidden and one empty curve give 0..5 and true. If no curve has values the result is
		/// +inf/-inf and false.
		/// </summary>
		private bool GetVisibleExtremes(out double vMin, out double vMax)
		{
			vMin = double.PositiveInfinity;
			vMax = double.NegativeInfinity;
			double vMinC, vMaxC;
			bool bResult = false;
			foreach (var curve in manager.GetCurves(this))
			{
				if (curve.IsHidden())
				{
					continue;
				}

				bool bHasValues = curve.GetVisibleExtremes(out vMinC, out vMaxC);
				if (bHasValues)
				{
					vMin = Math.Min(vMin, vMinC);
					vMax = Math.Max(vMax, vMaxC);
				}

				bResult |= bHasValues;
			}
			return bResult;
		}

		/// <summary>
		/// I had to add the parameter localTimeRef since the DateTime.Now function couldnt return us exactly the
		/// same time since we call it a lot of times
		/// </summary>
		/// <param name="localTimeRef"></param>
		/// <returns></returns>
		public bool DynAutoScale(long localTimeRef)
		{
			//Feature: fixed-Funktion
			if (mode == ScalingMode.Manual)
			{
				// Manual mode never auto-scales here.
				return false;
			}

			double vMin, vMax;

			//get new extremes
			if (!GetVisibleExtremes(out vMin, out vMax))
			{
				// With no values the axis falls back to -1..1 and rearms the first-scale path;
				// true is returned only if the bounds actually moved.
				if (scale.Min != -1.0 || scale.Max != 1.0)
				{
					scale.SetRange(-1.0, 1.0);
					firstDynScale = true;
					return true; // damit das ganze Achsenrechteck gezeichnet wird, damit ein eventueller Reset auch am Bildrand angezeigt wird (qualeliaView-Reset)
				}
				return false;
			}

			if (double.IsInfinity(vMin) || double.IsInfinity(vMax))
			{
				return false;
			}

			ExtendMinMaxAutoScale(ref vMin, ref vMax);

			// On the first call the padding above is discarded, because AutoScale recomputes
			// everything after clearing the history.
			if (firstDynScale)
			{//1st time
				firstDynScale = false;
				return (AutoScale());
			}

			//old range
			double currentMin = scale.Min;
			double currentMax = scale.Max;

			//newScale
			scale.SetRange(vMin, vMax);

			//calculate pixels needed
			scale.UpdatePixelRatio(control.PixelMin, control.PixelMax);

			// An infinite ratio leaves the freshly set range in place and returns false.
			if (double.IsInfinity(scale.Ratio))
			{
				return false;
			}


			var m = manager as Manager;
			// As in AutoScale, outside contour layout the bounds are taken from the pixels past
			// each end.
			if (m == null || m.LayoutManager.Contour == false)
			{
				// minima not needed
				vMin = scale.TransformToScale(control.PixelPastMin(10));
				vMax = scale.TransformToScale(control.PixelPastMax(10));
			}

			// only update axis if bounds have changed (i.e. not also in case of just a new range!)
			if (mode == ScalingMode.DynAutoInc)
			{
				// Only grows the range. Example: a current range of -1..5 with new bounds 0..7
				// becomes -1..7.
				vMin = Math.Min(currentMin, vMin);
				vMax = Math.Max(currentMax, vMax);
				//setting same scale with new range clips prior range, which avoids blinking of axis
				scale.SetRange(vMin, vMax);
			}
			else if (mode == ScalingMode.DynAuto)
			{
				// localTimeRef is passed in so that many axes can share one time stamp; the scale
				// then takes the slider's MinMin and MaxMax.
				slider.Add(vMin, vMax, localTimeRef);
				scale.SetRange(slider.MinMin, slider.MaxMax);
			}
			// Reports a change only when a bound moved, which callers use to decide on redrawing.
			return (scale.Min != currentMin || scale.Max != currentMax);
		}

		/// <summary>
		/// manuelles Scaling (Fenster)
		/// </summary>
		/// <returns>ist eine neue Range gesetzt</returns>
		public bool ManualScale()
		{
			return ManualMinMax.ManualScale();
		}

		public bool CanManualScale()
		{
			return ManualMinMax.CanManualScale();
		}

		/// <summary>
		/// Keeps the manager's manual-scale button in step with every rescale.
		/// </summary>
		private void OnScaled(Object obj, EventArgs e)
		{
			manager.UpdateBtnManualScale();
		}

		public double GetAmplitudeScalingFactor()
		{
			return AxisValueSettings.GetAmplitudeScalingFactor(amplitudeScaling, manager.BandSpectrum);
		}

		#region Methoden zum Online-Scrollen der Achseneigenschaften

		/// <summary>
		/// Zeit wird von aussen gesetzt, um bei offline mal beliebig spruenge zu machen
		/// und dennoch gedaempft zu scrollen.
		/// </summary>
		public void Advance(qualelia.Client.View.AdvanceInfo[] advanceInfos)
		{
			// Only manual scaling follows advance information; dynamic modes ignore it.
			if ((mode == ScalingMode.Manual))
			{
				ManualMinMax.Advance(advanceInfos);
			}
		}
		public void Advance(long x)
		{
			if ((mode == ScalingMode.Manual))
			{
				ManualMinMax.Advance(x);
			}
		}
		#endregion

		#region Color
		/// <summary>
		/// True only when manager is a Manager whose layout is in contour mode; any other manager
		/// gives a value axis.
		/// </summary>
		public bool ColorMode
		{
			get
			{
				var m = manager as Manager;
				if (m != null && m.LayoutManager.LayoutMode == LayoutMode.Contour)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Called in two phases. Before layout, it swaps the layout and control when their kind no
		/// longer matches ColorMode and refreshes the pixel ratio. After layout, it clears the
		/// slider history, rescales dynamically and relayouts.
		/// </summary>
		public void OnLayoutModeChanged(bool bBeforeLayout)
		{
			//if this axis changed between value and color axis, replace layout and control
			if (bBeforeLayout)
			{
				if (ColorMode != (layout is AxisColorLayout))
				{
					CreateAxisValueLayout(layout.ColorIndex);
					// The new control goes back into the same parent the old one was removed from,
					// and the old control is disposed first.
					Control controlParent = ((Control)control).Parent;
					if (controlParent != null) controlParent.Controls.Remove(control);
					control.Dispose();
					CreateControl();
					if (controlParent != null) controlParent.Controls.Add(control);
				}

				control.PerformLayout();
				scale.UpdatePixelRatio(control.PixelMin, control.PixelMax);
			}
			else
			{
				ResetAutoScalingHistory();
				using (Graphics g = manager.GetView().CreateGraphics())
				{
					DynAutoScale(DateTime.Now.Ticks);
					layout.DoLayout(g);
				}
			}
		}

		public int GetColor(double percentage)
		{
			// Maps a fraction onto the table and clamps at the ends. With 1000 entries, 0.5 gives
			// index 500, -0.1 gives the first entry and 1.0 gives the last. UpdateColorRange must
			// have filled the table first.
			int index = (int)(percentage * colorRange.Length);
			if (index < 0)
			{
				return colorRange[0];
			}
			else if (index >= colorRange.Length)
			{
				return colorRange[colorRange.Length - 1];
			}
			else
			{
				return colorRange[index];
			}
		}

		public int GetNrColors()
		{
			// Returns 1 until UpdateColorRange has built a table.
			if (colorRange == null)
			{
				return 1;
			}
			else
			{
				return colorRange.Length;
			}
		}

		int[] colorRange = null;
		/// <summary>
		/// Uses m.ColorManager, so it expects the manager to be a Manager. It builds one color per
		/// pixel of the control, with at least 1000 entries.
		/// </summary>
		protected void UpdateColorRange()
		{
			var m = manager as Manager;

			//at least 1000 color steps to avoid having 0 size
			int nrSteps = Math.Max(control.PixelRange, 1000);
			// The array is reallocated only when the step count changes.
			if (colorRange == null || nrSteps != colorRange.Length)
			{
				colorRange = new int[nrSteps];
			}

			var colorList = m.ColorManager.ColorList;

			//fill steps
			if (mode == ScalingMode.Manual)
			{
				// Manual mode samples colors at real values across the current scale. Example: min
				// 0, range 100, 1000 steps gives entry i the color at i*0.1.
				double valueMin = this.CurrentScale.Min;
				double valueRange = this.CurrentScale.Max - this.CurrentScale.Min;

				for (int i = 0; i < colorRange.Length; ++i)
				{
					colorRange[i] = colorList.GetColor(i / (double)nrSteps * valueRange + valueMin);
				}

				//fill intervals
				for (int k = 0; k < colorList.Positions.Count; ++k)
				{
					// Each color-list position then stamps its exact color. For example, position
					// 50 goes to index 500, and position 100 gives index 1000, which is mapped to
					// the last entry.
					int index = (int)((colorList.Positions[k] - valueMin) / valueRange * colorRange.Length);
					if (index >= 0 && index < colorRange.Length)
					{
						colorRange[index] = colorList.Colors[k];
					}
					else if (index == colorRange.Length)
					{
						colorRange[colorRange.Length - 1] = colorList.Colors[k];
					}
				}
			}
			else
			{
				for (int i = 0; i < colorRange.Length; ++i)
				{
					// Dynamic modes sample the color list by the fraction i/nrSteps rather than by
					// value.
					colorRange[i] = colorList.GetColor(i / (double)nrSteps);
				}
			}
		}

		#endregion

	}

	/// <summary>
	/// General axis options; notation and position start from the registry profile, and all fields
	/// can be written to and read from XML.
	/// </summary>
	public class AxisBaseSettings : MainRegistrySettings
	{
		const string section = "AxisBase";

		AxisBaseType axisType;
		bool bVisible;
		Notation notation;
		Position position;
		bool tickGenerator;
		string valueUnit;
		string displayedUnit;
		Guid id;
		DynValueSettings dynSettings;

		public const double DEF_MIN = 0.0;
		public const double DEF_MAX = 500.0;

		/// <summary>
		/// Only notation and position come from the registry. Each instance gets a new Guid, and
		/// dynSettings starts as DynValueSettings(1.0).
		/// </summary>
		public AxisBaseSettings(FFTView.ViewMode mode, AxisBaseType t)
			: base(mode)
		{
			LoadFromRegistry();
			valueUnit = string.Empty;
			displayedUnit = string.Empty;
			bVisible = true;
			id = Guid.NewGuid();
			axisType = t;
			dynSettings = new DynValueSettings(1.0);
		}

		public AxisBaseType AxisType
		{
			get { return axisType; }
			set { axisType = value; }
		}

		public bool Visible
		{
			get { return bVisible; }
			set { bVisible = value; }
		}

		public Notation Notation
		{
			get { return notation; }
			set { notation = value; }
		}

		public Position Position
		{
			get { return position; }
			set { position = value; }
		}

		public bool TickGenerator
		{
			get { return tickGenerator; }
			set { tickGenerator = value; }
		}

		public string ValueUnit
		{
			get { return valueUnit; }
			set { valueUnit = value; }
		}

		public string DisplayedUnit
		{
			get { return displayedUnit; }
			set { displayedUnit = value; }
		}

		public Guid Id
		{
			get { return id; }
			set { id = value; }
		}

		public DynValueSettings DynSettings
		{
			get { return dynSettings; }
			set { dynSettings = value; }
		}

		public bool IsFactorAxis
		{
			// True whenever dynSettings is set. The constructor always sets it, so only a later
			// null assignment makes this false.
			get { return (dynSettings != null); }
		}

		public static Guid GetGuid(int oldId)
		{
			// Deterministic, so the same oldId always yields the same Guid.
			return new Guid(oldId, 2, 3, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
		}

		public void LoadFromRegistry()
		{
			// If the profile has no entry, notation defaults to 0 and position to 1.
			notation = (Notation)Profiler.ReadProfileInt(section, "notation", 0);
			position = (Position)Profiler.ReadProfileInt(section, "position", 1);
		}

		public void SaveToRegistry()
		{
			Profiler.WriteProfileInt(section, "notation", (int)notation);
			Profiler.WriteProfileInt(section, "position", (int)position);
		}

		public static AxisBaseSettings LoadFromXml(FFTView.ViewMode mode, bool bMainAxis, XmlNode node, OldLabelSettings oldLabelSettings)
		{
			// When the element is missing, a main axis defaults to Main and any other axis to
			// Value.
			AxisBaseType aType = (AxisBaseType)XmlHelper.LoadElementInt(node, "axisType", bMainAxis ? (int)AxisBaseType.Main : (int)AxisBaseType.Value);
			AxisBaseSettings settings = new AxisBaseSettings(mode, aType);

			settings.notation = (Notation)XmlHelper.LoadElementInt(node, "notation", (int)settings.notation);
			settings.position = (Position)XmlHelper.LoadElementInt(node, "position", (int)settings.position);
			settings.tickGenerator = XmlHelper.LoadElementBool(node, "tickGenerator", settings.tickGenerator);
			settings.valueUnit = XmlHelper.LoadElementString(node, "unit", string.Empty);
			// An empty unit falls back to the old label text.
			if (string.IsNullOrEmpty(settings.valueUnit) && oldLabelSettings != null)
			{
				settings.valueUnit = oldLabelSettings.Text;
			}
			settings.Visible = XmlHelper.LoadElementBool(node, "visible", true);
			settings.dynSettings.LoadFromXml(node);
			if (oldLabelSettings != null)
			{
				// When old label settings exist, their DynSettings replace the ones just read from
				// XML.
				settings.dynSettings = oldLabelSettings.DynSettings;
			}
			string sId = XmlHelper.LoadElementString(node, "id");
			if (!string.IsNullOrEmpty(sId))
			{
				// Guid.Parse throws on a malformed id string, and old label settings still
				// override whatever id was read.
				settings.Id = Guid.Parse(sId);
			}
			if (oldLabelSettings != null)
			{
				settings.Id = oldLabelSettings.Id;
			}
			// When the element is missing, displayedUnit defaults to the unit resolved above.
			settings.displayedUnit = XmlHelper.LoadElementString(node, "displayedUnit", settings.valueUnit);
			return settings;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			// Element names must match the ones LoadFromXml reads; valueUnit is written as "unit".
			xmlOut.WriteStartElement(section);
			XmlHelper.AddElement(xmlOut, "notation", (int)notation);
			XmlHelper.AddElement(xmlOut, "position", (int)position);
			XmlHelper.AddElement(xmlOut, "tickGenerator", tickGenerator);
			XmlHelper.AddElement(xmlOut, "unit", valueUnit);
			XmlHelper.AddElement(xmlOut, "displayedUnit", displayedUnit);
			XmlHelper.AddElement(xmlOut, "visible", bVisible);
			dynSettings.SaveToXml(xmlOut);
			XmlHelper.AddElement(xmlOut, "id", id.ToString());
			XmlHelper.AddElement(xmlOut, "axisType", (int)axisType);
			xmlOut.WriteEndElement(); // AxisBase
		}
	}
}
