/*
 * Manages the main (base) axis of an FFT graph and any number of factor axes, whose ranges are the
 * base range divided by a per-axis factor. Settings arrive through ApplySettings or one of the
 * slave variants. These match the factor axis list to the settings list, where entry 0 is always
 * the base axis, then pick the tick-generating axis, recompute the base extremes and redo the
 * layout. Zoom, pan and autoscale act only on the base axis, and CalcAxes then rescales every
 * factor axis from it. The cached axis lists are rebuilt lazily whenever axesChanged is set. When
 * SyncScale is on, zoom operations are mirrored to a partner through OtherZoomSynchronizationSide.
 */
using qualelia.FFT.Managed;

using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{

	/// <summary>
	/// Serves as both ends of zoom synchronization: HandleZoomInformation sends local zoom events
	/// out, and PassZoomOperation applies zoom events that come from the partner.
	/// </summary>
	public class AbManager : OtherZoomSynchronizationSide, IAxisMinMaxInfo
	{

		/// <summary>
		/// CreateSettingsWithoutAxesSettings copies these public flags into an AbSettings snapshot,
		/// and the Apply* methods overwrite them.
		/// </summary>
		public bool showUnits;
		public ScaleType scaleType;
		public bool SyncScale;
		/// <summary>
		/// GetMinAndMax can reset this to false when the manual interval turns out empty or
		/// inverted.
		/// </summary>
		public bool manualScale;
		public AxisMinMaxBase ManualMinMax;

		IGraphManager manager;
		/// <summary>
		/// Axis whose scale generates the ticks. In the shown code it is always either baseAxis or
		/// an element of factorAxes.
		/// </summary>
		Axis tickAxis;
		DoubleTickList tickList;

		AxisBase baseAxis;
		List<AxisFactor> factorAxes;
		/// <summary>
		/// Dirty flag for axes, topLeftAxes and bottomRightAxes. Any change to the factor list,
		/// tick axis or positions must set it, or the cached lists go stale.
		/// </summary>
		bool axesChanged;
		List<Axis> axes;
		List<Axis> topLeftAxes;
		List<Axis> bottomRightAxes;
		/// <summary>
		/// Supplies the base extremes when manual scaling is off. It defaults to GetMinAndMax.
		/// </summary>
		private RetrieveBaseExtremes retrieveBaseExtermesIfNoManualScale;
		private bool bSlave;

		public OtherZoomSynchronizationSide OtherZoomSynchronizationSide;

		public AbManager(IGraphManager manager, RetrieveBaseExtremes retrieveBaseExtermesIfNoManualScale = null, bool asSlave = false)
		{
			this.manager = manager;
			// Initial flags come from the defaults for the view mode. ApplySettings replaces them
			// later.
			AbSettings settings = new AbSettings(manager.GetView().Mode);
			manualScale = settings.manualScale;
			showUnits = settings.showUnits;
			scaleType = settings.scaleType;
			SyncScale = settings.SyncScale;
			AxisBaseSettings s = new AxisBaseSettings(manager.GetView().Mode, AxisBaseType.Main);
			// A slave places its base axis at the bottom/right with automatic notation, so it does
			// not collide with the master's axis position.
			if (asSlave)
			{
				s.Position = Position.BottomRight;
				s.Notation = Notation.Auto;
			}
			baseAxis = new AxisBase(manager, AxisBaseType.Main, scaleType, s);
			ManualMinMax = new AxisMinMaxBase(this, manager);

			((Control)baseAxis.Control).VisibleChanged += Control_VisibleChanged;
			((Control)baseAxis.Control).Visible = false; //false until calculated
			manager.GetControls().Add((Control)baseAxis.Control);
			factorAxes = new List<AxisFactor>();
			tickAxis = baseAxis;
			tickList = new DoubleTickList();
			// Forces the first read of Axes, TopLeftAxes or BottomRightAxes to build the lists.
			axesChanged = true; //Always at start set true.
			axes = new List<Axis>();
			topLeftAxes = new List<Axis>();
			bottomRightAxes = new List<Axis>();
			// A null argument falls back to GetMinAndMax, so UpdateBaseExtremes can always invoke
			// the delegate without a null check.
			if (retrieveBaseExtermesIfNoManualScale == null)
			{
				//if there is no external function provided then use the default function.
				this.retrieveBaseExtermesIfNoManualScale = GetMinAndMax;
			}
			else
			{
				this.retrieveBaseExtermesIfNoManualScale = retrieveBaseExtermesIfNoManualScale;
			}
			bSlave = asSlave;
		}

        private void Control_VisibleChanged(object sender, EventArgs e)
        {
            var test = ((Control)baseAxis.Control).Visible;
        }

        /// <summary>
        /// Disposes only the controls that are no longer in the manager's control collection;
        /// controls still hosted there are not disposed here. Factor axes also receive the delay
        /// provider, and the manual min/max helper is disposed last.
        /// </summary>
        public void Dispose(DelayProvider provider)
		{
			foreach (Axis ax in Axes)
			{
				if (!manager.GetControls().Contains((Control)ax.Control))
					ax.Control.Dispose();
				AxisFactor af = ax as AxisFactor;
				if (af != null) af.Dispose(provider);
			}
			ManualMinMax?.Dispose();
		}

		public List<AxisFactor> FactorAxes { get { return factorAxes; } }
		public AxisBase BaseAxis { get { return baseAxis; } }
		public bool ShowUnits { get { return showUnits; } }
		public bool IsManualScale { get { return manualScale; } }
		/// <summary>
		/// Gives the ValueUnit of whichever axis generates ticks, or an empty string if it is
		/// neither an AxisBase nor an AxisFactor.
		/// </summary>
		public string TickAxisUnit {
			get {
				AxisBase ob = tickAxis as AxisBase;
				AxisFactor af = tickAxis as AxisFactor;
				string u = string.Empty;
				if (ob != null) u = ob.ValueUnit;
				else if (af != null) u = af.ValueUnit;
				return u;
			}
		}
		public ScaleType ScaleType {get {return scaleType;}}
		public bool ScaleTypeInverted { get { return IsInvertedScaleType(scaleType); } }
		/// <summary>
		/// Both inverted variants display reciprocal values, so units and tick factors must be
		/// inverted for them too.
		/// </summary>
		public static bool IsInvertedScaleType(ScaleType scaleType)
		{
			return scaleType == ScaleType.LinearInverted || scaleType == ScaleType.LogarithmicInverted;
		}

		/// <summary>
		/// Rebuilds the three cached lists. Factor axes go in reverse order, then the base axis,
		/// and the tick axis always goes last, skipping it earlier so it is never added twice.
		/// Example: factors [F0, F1] with tick axis F0 gives axes = [F1, base, F0]. Each axis is
		/// sorted into a side by the manager's mapping of its current layout position.
		/// </summary>
		private void UpdateAxisLists ()
		{
			axes.Clear();
			topLeftAxes.Clear();
			bottomRightAxes.Clear();
			for (int i = factorAxes.Count - 1; i >= 0; --i) 
			{
				if (factorAxes[i] != tickAxis) 
				{
					axes.Add(factorAxes[i]);
					if (manager.GetBasePos(factorAxes[i].Layout.Position) == Position.TopLeft)
						topLeftAxes.Add(factorAxes[i]);
					else
						bottomRightAxes.Add(factorAxes[i]);
				}
			}
			if (baseAxis != tickAxis) 
			{
				axes.Add(baseAxis);
				if (manager.GetBasePos(baseAxis.Layout.Position) == Position.TopLeft)
					topLeftAxes.Add(baseAxis);
				else
					bottomRightAxes.Add(baseAxis);
			}
			axes.Add(tickAxis);
			if (manager.GetBasePos(tickAxis.Layout.Position) == Position.TopLeft)
				topLeftAxes.Add(tickAxis);
			else
				bottomRightAxes.Add(tickAxis);
		}

		/// <summary>
		/// Each of these getters rebuilds all three lists on first access after a change, so the
		/// three stay consistent with one another.
		/// </summary>
		public List<Axis> Axes { get { if (axesChanged) { UpdateAxisLists(); axesChanged = false;} return axes; } }
		public List<Axis> TopLeftAxes { get { if (axesChanged) { UpdateAxisLists(); axesChanged = false;} return topLeftAxes; } }
		public List<Axis> BottomRightAxes { get { if (axesChanged) { UpdateAxisLists(); axesChanged = false;} return bottomRightAxes; } }
		/// <summary>
		/// Returns true when exactly one visible axis is on the same side as the given axis. The
		/// side is decided by the axis's own layout position.
		/// </summary>
		public bool IsAlone(Axis axis)
		{
            if (this.axesChanged)
            {
                UpdateAxisLists();
                axesChanged = false;
            }

            if (axis.Layout.Position == Position.TopLeft)
 				return TopLeftAxes.FindAll(a => a.Control.Visible).Count == 1;
			else
				return BottomRightAxes.FindAll(a => a.Control.Visible).Count == 1;
		}

		//zoom sync 
		public void HandleZoomInformation(ZoomInformation zoomInformation) 
		{
			if (OtherZoomSynchronizationSide != null) 
			{
				OtherZoomSynchronizationSide.PassZoomOperation(zoomInformation);
			}
		}
		
		/// <summary>
		/// Called by the partner when its SyncScale changes. Nothing happens when the state already
		/// matches, and this stops the loop: ApplySettings below notices the SyncScale change and
		/// calls the partner back, which has already stored its new value and therefore returns at
		/// once.
		/// </summary>
		public void ActivateZoomSynchronization(bool activeTrue) 
		{
			AbSettings abSettingsWithAxes = CreateSettingsWithAxesSettings();
			bool wasActive = abSettingsWithAxes.SyncScale;
			abSettingsWithAxes.SyncScale = activeTrue;
			if (abSettingsWithAxes.SyncScale != wasActive) 
			{
				// Zoom is cleared and the extremes are forcibly reapplied before the new settings,
				// so both sides start synchronization from a full, unzoomed range.
				baseAxis.ZoomClear(true);
				UpdateBaseExtremes(true);

				ApplySettings(abSettingsWithAxes, new SettingsActions(false, false));

				if (manager.IsSelected())
				{
					manager.UpdateZoomButtons();
					manager.UpdateBtnManualScale();
				}

				// Full recalculation sequence: axis ranges, layout of this manager and of any
				// other managers collected by DoLayout, then paint data and invalidation of all of
				// them.
				using (Graphics gfx = manager.CreateGraphics())
				{
					CalcAxes(gfx);
					HashSet<IGraphManager> managers = new HashSet<IGraphManager>();
					manager.DoLayout(managers);
					manager.UpdateScaleDependentThings();
					manager.CalcPaintData(null, false);
					manager.Invalidate();
					manager.Invalidate(managers);
				}
			}
		}
		
		/// <summary>
		/// Applies a zoom event received from the partner, but only while SyncScale is on. Unknown
		/// event kinds change no zoom but still trigger the recalculation below.
		/// </summary>
		public void PassZoomOperation(ZoomInformation zoomInformation) 
		{
			if (!SyncScale)
				return;
				
			if (zoomInformation is ZoomInformationNormalZoom) 
			{
				var settings = zoomInformation as ZoomInformationNormalZoom;
				baseAxis.ZoomByValues(settings.Min, settings.Max, false);
			} 
			else if (zoomInformation is ZoomInformationZoomOutOnce) 
			{
				baseAxis.ZoomUndo(false);
			}
			else if (zoomInformation is ZoomInformationZoomOutFull) 
			{
				baseAxis.ZoomClear(false);
			}
			else if (zoomInformation is ZoomInformationAutoScale) 
			{
				baseAxis.AutoScale(false);
			}
			
			using (Graphics gfx = manager.CreateGraphics())
			{
				CalcAxes(gfx);
	 			HashSet<IGraphManager> managers = new HashSet<IGraphManager>();
				manager.DoLayout(managers);
				manager.UpdateScaleDependentThings();
				manager.CalcPaintData(null, false);
	 			manager.Invalidate();
				manager.Invalidate(managers);
			}

			if (manager.IsSelected())
			{
				manager.UpdateZoomButtons();
				manager.UpdateBtnManualScale();
			}
		}

		/// <summary>
		/// Snapshot of the general settings without per-axis data. ApplySettings takes it before
		/// overwriting fields, so it can detect which values changed; the manual limits are cloned
		/// into it.
		/// </summary>
		public AbSettings CreateSettingsWithoutAxesSettings () 
		{
			return new AbSettings(manager.GetView().Mode)
			{
				manualScale = manualScale, 
				manualMin = ManualMinMax.ManualMin.Clone(), 
				manualMax = ManualMinMax.ManualMax.Clone(), 
				scaleType = scaleType,
				showUnits = showUnits,
				SyncScale = SyncScale
			};
		}

		/// <summary>
		/// Builds the list in the order ApplySettings expects: entry 0 from the base axis, then one
		/// entry per factor axis in list order.
		/// </summary>
		public AbSettings CreateSettingsWithAxesSettings()
		{
			AbSettings settings = CreateSettingsWithoutAxesSettings();
			List<AxisBaseSettings> axisSettingsList = new List<AxisBaseSettings>(factorAxes.Count + 1);
			axisSettingsList.Add(baseAxis.CreateSettings());
			foreach (AxisFactor axis in factorAxes)
				axisSettingsList.Add(axis.CreateSettings());
			settings.axisSettingsList = axisSettingsList;
			return settings;
		}

		//updates the ab-manager according to the settings
		public void ApplySettings(AbSettings settings, SettingsActions actions, ManagerUpdatedObject updatedObject = null)
		{
			// For a Manager, the units of entry 0 are recomputed from the current curve settings
			// before anything is compared, so unit changes count as changes.
			if (manager is Manager)
				UpdateUnitsInAbSettings(settings, manager.GetView().GetMainAdvanceSignalUnit());

			AbSettings oldSettings = CreateSettingsWithoutAxesSettings();
			scaleType = settings.scaleType;
			showUnits = settings.showUnits;
			SyncScale = settings.SyncScale;
			manualScale = settings.manualScale;
			ManualMinMax.Update(settings.manualMin, settings.manualMax);
			bool changed = oldSettings.showUnits != settings.showUnits;
			changed |= baseAxis.ApplySettings(settings.axisSettingsList[0], settings.showUnits);
			// The base axis is shown only if the manager is active and visible and the settings
			// allow it.
			bool baseVis = manager.IsActive() && manager.IsVisible() && settings.axisSettingsList[0].Visible;
			changed |= baseVis != ((Control)baseAxis.Control).Visible;
			// A count mismatch means factor axes will be created or removed below.
			changed |= settings.axisSettingsList.Count != factorAxes.Count + 1;
			((Control)baseAxis.Control).Visible = baseVis;
			// Settings entry i maps to factorAxes[i - 1]. Existing axes are updated in place;
			// surplus entries create new axes, which are added to the manager's controls.
			for (int i = 1; i < settings.axisSettingsList.Count; i++)
			{
				AxisFactor axis = null;
				if (i - 1 < factorAxes.Count)
				{
					axis = factorAxes[i - 1];
					changed |= axis.ApplySettings(settings.axisSettingsList[i], actions, settings.showUnits);
				}
				else
				{
					axis = new AxisFactor(manager, settings.scaleType, settings.axisSettingsList[i]);
					manager.GetControls().Add((Control)axis.Control);
					factorAxes.Add(axis);
					changed = true;
				}
				// The factor is recomputed for every axis, including newly created ones, because
				// it depends on the current curve data.
				double newFactor = GetFactor(axis);
				if (axis.Factor != newFactor)
				{
					axis.Factor = newFactor;
					changed = true;
				}
			}
			// The index never advances because RemoveAt shifts the list. Example: 2 settings
			// entries (base plus one factor) and 3 factor axes gives i = 1, and factorAxes[1] is
			// removed twice, leaving one axis.
			for (int i = settings.axisSettingsList.Count - 1; i < factorAxes.Count; )
			{
				manager.GetControls().Remove((Control)factorAxes[i].Control);
				factorAxes.RemoveAt(i);
				changed = true;
			}
			if (oldSettings.SyncScale != settings.SyncScale) 
			{
				// The partner is told first. The local zoom is then reset, and the zoom handler is
				// installed only while sync is on, so local zoom events are forwarded only then.
				if (OtherZoomSynchronizationSide != null) 
				{
					OtherZoomSynchronizationSide.ActivateZoomSynchronization(settings.SyncScale);
	
					baseAxis.ZoomClear(true);
	 				UpdateBaseExtremes(true);

					using (Graphics gfx = manager.CreateGraphics())
					{
						CalcAxes(gfx);
		 				HashSet<IGraphManager> managers = new HashSet<IGraphManager>();
						manager.DoLayout(managers);
						manager.UpdateScaleDependentThings();
						manager.CalcPaintData(null, false);
		 				manager.Invalidate();
						manager.Invalidate(managers);
					}
					if (settings.SyncScale == true) 
					   baseAxis.ZoomInformationHandler = new ZoomInformationHandler(HandleZoomInformation);
					else
						baseAxis.ZoomInformationHandler = null;
				}
				changed = true;
			}
			Axis oldTickAxis = tickAxis;
			// When the main axis is not the tick generator, the settings index of the generating
			// entry is shifted by one because entry 0 is the main axis. If no entry has
			// TickGenerator set, the main axis generates the ticks.
			if (settings.axisSettingsList[0].TickGenerator)
				tickAxis = baseAxis;
			else
			{
				// Example: entries [base, F0, F1] with F1 flagged gives FindIndex = 2, so tickIdx
				// = 1 and factorAxes[1]. With no entry flagged, FindIndex = -1 gives -2, and the
				// base axis is used.
				int tickIdx = settings.axisSettingsList.FindIndex(s => s.TickGenerator) - 1;
				tickAxis = tickIdx >= 0 ? factorAxes[tickIdx] : baseAxis;
			}
			if (oldTickAxis != tickAxis)
			{
				// Markers are tied to the tick positions of the old tick axis, so the marker
				// manager is reset whenever the tick axis changes.
				manager.ResetMarkerManager();
				changed = true;
			}
			// A changed base range makes any existing zoom meaningless, so the manager's zoom is
			// cleared.
			if (UpdateBaseExtremes())
			{
				manager.ZoomClear(false);
				changed = true;
			}
			// On any change: recalculate ranges, remap positions, mark the cached lists dirty and
			// request a full layout. Only an active manager shows its controls again, and only
			// main or spectrum managers refresh the toolbar.
			if (changed)
			{
                using (Graphics gfx = manager.CreateGraphics())
                {
                    CalcAxes(gfx);
                }

                UpdatePositions();
				axesChanged = true;
				actions.FullLayout = true;
				if (updatedObject != null)
					updatedObject.AbManager = true;
                if (manager.IsActive())
                {
                    VisualizeAxes();
                }

                FFTView fftView = manager.GetView();

                if (manager is Manager || manager is SpectrumManager)
                {
                    if (fftView != null)
                    {
                        fftView.UpdateTextboxAndMultiplierInToolbar();
                    }
                }
            }
		}

		/// <summary>
		/// Writes the computed units into entry 0 of the settings. The displayed unit is the scaled
		/// one, or empty when units are hidden; the value unit is always the unscaled one.
		/// </summary>
		private void UpdateUnitsInAbSettings(AbSettings settings, string advanceSignalUnit)
		{
			if (manager is Manager && settings.axisSettingsList.Count > 0)
			{
				AcSettings acSettings = (manager as Manager).AcManager.CreateSettings();
				string scaledUnit = AbManager.GetCorrectScaledBaseUnit(manager.GetView().Mode, acSettings, advanceSignalUnit, settings.scaleType);
				string unscaledUnit = AbManager.GetCorrectUnscaledBaseUnit(manager.GetView().Mode, acSettings, advanceSignalUnit);

				settings.axisSettingsList[0].DisplayedUnit = settings.showUnits ? scaledUnit : string.Empty;
				settings.axisSettingsList[0].ValueUnit = unscaledUnit;
			}
		}

		/// <summary>
		/// Same as the instance variant but without needing a Manager, so callers can pass the mode
		/// and curve settings explicitly.
		/// </summary>
		public static void UpdateUnitsInAbSettings(FFTView.ViewMode mode, AbSettings settings, AcSettings acSettings, string advanceSignalUnit)
		{
			if (settings.axisSettingsList.Count > 0)
			{
				string scaledUnit = AbManager.GetCorrectScaledBaseUnit(mode, acSettings, advanceSignalUnit, settings.scaleType);
				string unscaledUnit = AbManager.GetCorrectUnscaledBaseUnit(mode, acSettings, advanceSignalUnit);

				settings.axisSettingsList[0].DisplayedUnit = settings.showUnits ? scaledUnit : string.Empty;
				settings.axisSettingsList[0].ValueUnit = unscaledUnit;
			}
		}

		/// <summary>
		/// In Classic mode, time-length input gives Hz and any other input takes its unit from the
		/// main curve. Every other view mode has no base unit.
		/// </summary>
		public static string GetCorrectUnscaledBaseUnit(FFTView.ViewMode viewMode, AcSettings acSettings, string advanceSignalUnit)
		{
			FFTInputMode inputMode = acSettings.MainInputMode;
			if (FFTView.ViewMode.Classic == viewMode)
			{
				if (inputMode == FFTInputMode.TimeLength)
					return Properties.Resources.Hz;
				else
					return GetAdvanceBaseUnit(acSettings, advanceSignalUnit, false);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// An inverted scale shows reciprocal values, so the unit flips: seconds for time-length
		/// input, otherwise the curve's length unit. A non-inverted scale uses the same unit as the
		/// unscaled one.
		/// </summary>
		public static string GetCorrectScaledBaseUnit(FFTView.ViewMode mode, AcSettings acSettings, string advanceSignalUnit, ScaleType baseScaleType)
		{
			if (IsInvertedScaleType(baseScaleType))
			{//inverted
				if (FFTView.ViewMode.Classic == mode)
				{
					if (acSettings.MainInputMode == FFTInputMode.TimeLength)
						return Properties.Resources.SecondsAbbreviation;
					else
						return GetAdvanceBaseUnit(acSettings, advanceSignalUnit, true);
				}
				else
				{
					return string.Empty;
				}
			}
			else //normal scale
			{
				return GetCorrectUnscaledBaseUnit(mode, acSettings, advanceSignalUnit);
			}
		}

		/// <summary>
		/// Returns empty when the main curve settings are not FFTCurveSettings. An empty frequency
		/// unit on a non-inverted scale falls back to the Order resource, while an inverted scale
		/// keeps the empty string.
		/// </summary>
		public static string GetAdvanceBaseUnit(AcSettings acSettings, string advanceSignalUnit, bool bBaseScaleInverted)
		{
			string advanceBaseUnit = string.Empty;
			FFTCurveSettings curveSettings = acSettings.MainCurveSettings as FFTCurveSettings;
			if (curveSettings != null)
			{
				if (!bBaseScaleInverted)
				{
					advanceBaseUnit = curveSettings.GetLengthFrequencyUnit(acSettings.MainInputMode, advanceSignalUnit);
				}
				else
				{
					advanceBaseUnit = curveSettings.GetLengthUnit(acSettings.MainInputMode, advanceSignalUnit);
				}
				advanceBaseUnit = string.IsNullOrEmpty(advanceBaseUnit) && !bBaseScaleInverted ?
					Properties.Resources.Order : advanceBaseUnit;
			}
			return advanceBaseUnit;
		}

		/// <summary>
		/// Compares the units that should apply now with those on the base axis. If either differs,
		/// the current settings are reapplied, and ApplySettings then rewrites the units when the
		/// manager is a Manager. Returns true only when the settings were reapplied.
		/// </summary>
		public bool UpdateUnitOfBaseAxisOnCurveChange(AcSettings acSettings, ManagerUpdatedObject updObject, string advanceSignalUnit)
		{
			AbSettings abSettingsWithAxes = CreateSettingsWithAxesSettings();

			if (abSettingsWithAxes.axisSettingsList.Count > 0)
			{
				string scaledUnit = AbManager.GetCorrectScaledBaseUnit(manager.GetView().Mode, acSettings, advanceSignalUnit, scaleType);
				string currentScaledUnit = abSettingsWithAxes.axisSettingsList[0].DisplayedUnit;
				string unscaledUnit = AbManager.GetCorrectUnscaledBaseUnit(manager.GetView().Mode, acSettings, advanceSignalUnit);
				string currentUnscaledUnit = abSettingsWithAxes.axisSettingsList[0].ValueUnit;

				if (scaledUnit != currentScaledUnit || unscaledUnit != currentUnscaledUnit)
				{
					SettingsActions actions = new SettingsActions(false, false);
					ApplySettings(abSettingsWithAxes, actions, updObject);
					return true;
				}
			}
			return false;
		}

		//updates the spectrum slave AbManager with new settings - only attributes
		//related to spectrum and not to classic mode are changed
		//show units is not related to spectrum /classic
		public void ApplySpectrumSlavePropertiesSettings(AbSettings settings, SettingsActions actions)
		{
			// The slave follows the master's scale type; only spectrum-related settings are taken
			// over here.
			bool changed = baseAxis.ApplyScaleType(settings.scaleType);

			if (SyncScale != settings.SyncScale)
			{
				if (OtherZoomSynchronizationSide != null)
				{
					OtherZoomSynchronizationSide.ActivateZoomSynchronization(settings.SyncScale);

					baseAxis.ZoomClear(true);
					UpdateBaseExtremes(true);

					using (Graphics gfx = manager.CreateGraphics())
					{
						CalcAxes(gfx);
						HashSet<IGraphManager> managers = new HashSet<IGraphManager>();
						manager.DoLayout(managers);
						manager.UpdateScaleDependentThings();
						manager.CalcPaintData(null, false);
						manager.Invalidate();
						manager.Invalidate(managers);
					}
					if (settings.SyncScale == true)
						baseAxis.ZoomInformationHandler = new ZoomInformationHandler(HandleZoomInformation);
					else
						baseAxis.ZoomInformationHandler = null;
				}

				changed = true;
			}

			SyncScale = settings.SyncScale;
			manualScale = settings.manualScale;
			ManualMinMax.Update(settings.manualMin, settings.manualMax);

			// Has to be computed before scaleType is overwritten on the next line.
			bool bScaleInvertedChanged = IsInvertedScaleType(scaleType) != IsInvertedScaleType(settings.scaleType);

			scaleType = settings.scaleType;

			// When inversion flips, the units are recomputed into the incoming settings and copied
			// onto the base axis's current settings. Each factor axis then reapplies its own
			// settings so it picks up the new scale inversion.
			if (bScaleInvertedChanged)
			{
				UpdateUnitsInAbSettings(manager.GetView().Mode, settings, manager.GetView().GetAcSettings(), manager.GetView().GetMainAdvanceSignalUnit());

				AxisBaseSettings baseAxisSettings = baseAxis.CreateSettings();
				baseAxisSettings.DisplayedUnit = settings.axisSettingsList[0].DisplayedUnit;
				baseAxisSettings.ValueUnit = settings.axisSettingsList[0].ValueUnit;
				baseAxis.ApplySettings(baseAxisSettings, settings.showUnits);

				for (int i = 0; i < factorAxes.Count; i++)
				{
					AxisBaseSettings factorAxisSettings = factorAxes[i].CreateSettings();
					if (factorAxisSettings != null)
					{
						factorAxes[i].ApplySettings(factorAxisSettings, actions, settings.showUnits);
					}
				}

				changed = true;
			}

			if (UpdateBaseExtremes())
			{
				manager.ZoomClear(false);
				changed = true;
			}

			if (changed)
			{
				using (Graphics gfx = manager.CreateGraphics())
				{
					CalcAxes(gfx);
				}
				UpdatePositions();
				axesChanged = true;
				actions.FullLayout = true;
			}
		}

		//updates the slice slave AbManager with new settings
		//show units, show by default and show grid are the attributes that are updated (if they have changed)
		public void ApplySliceOrScatterSlavePropertiesSettings(AbSettings settings, SettingsActions actions)
		{
			// Only unit visibility and manual scaling are taken from the settings; everything else
			// on this slave stays as it is.
			bool changed = false;

			if (settings.showUnits != showUnits)
			{
				showUnits = settings.showUnits;
				baseAxis.ApplyShowUnit(settings.showUnits);
				changed = true;
			}

			manualScale = settings.manualScale;
			ManualMinMax.Update(settings.manualMin, settings.manualMax);

			if (UpdateBaseExtremes())
			{
				manager.ZoomClear(false);
				changed = true;
			}

			if (changed)
			{
				using (Graphics gfx = manager.CreateGraphics())
				{
					CalcAxes(gfx);
				}
				UpdatePositions();
				axesChanged = true;
				actions.FullLayout = true;
			}
		}

		//updates the time slave AbManager with new settings
		//show units, show by default and show grid are the attributes that are updated (if they changed)
		public void ApplyTimeSlavePropertiesSettings(AbSettings settings, SettingsActions actions)
		{
			bool changed = false;
			// The unit setting is pushed to the base axis every time, but a layout pass is
			// triggered only when the value actually differs.
			baseAxis.ApplyShowUnit(settings.showUnits);

			if (showUnits != settings.showUnits)
				changed = true;
			showUnits = settings.showUnits;
			manualScale = settings.manualScale;
			ManualMinMax.Update(settings.manualMin, settings.manualMax);

			if (UpdateBaseExtremes())
			{
				manager.ZoomClear(false);
				changed = true;
			}

			if (changed)
			{
				using (Graphics gfx = manager.CreateGraphics())
				{
					CalcAxes(gfx);
				}
				UpdatePositions();
				axesChanged = true;
				actions.FullLayout = true;
			}
		}

		public bool IgnoreFactorUpdate
		{
			set
			{
				ignoreUpdate = value;
			}
		}
		bool ignoreUpdate = false;

		/// <summary>
		/// Relays only the factor axes whose factor changed. If the tick axis is a factor axis and
		/// its factor changed, the ticks are recomputed, the base axis is relaid, every factor axis
		/// is relaid because all share the tick positions, and markers are flagged for update.
		/// </summary>
		public void UpdateFactorAxes (Graphics gfx, out bool valueLayout, out bool updateMarkers)
		{
			valueLayout = false;
			updateMarkers = false;
			AxisFactor factorTick = tickAxis as AxisFactor;

			List<AxisFactor> factorAxesChanged = ChangedFactorAxes();
			if (factorTick != null && factorAxesChanged.Contains(factorTick))
			{
				UpdateTickList();
				valueLayout |= baseAxis.Layout.DoLayout(gfx);
				((Control)baseAxis.Control).Invalidate();
				factorAxesChanged = factorAxes;
				updateMarkers = true;
			}
			foreach (AxisFactor ax in factorAxesChanged)
			{
				valueLayout |= ax.Layout.DoLayout(gfx);
				((Control)ax.Control).Invalidate();
			}
		}

		//Updates all extremes dependent from curve and axis data.
		public bool UpdateBaseExtremes(bool forced = false)
		{
			// Returns true when the base scale's extreme range was set. Both the extreme and the
			// current range receive the same values, which drops any zoomed range.
			double newMin, newMax;
			ScaleDouble scale = baseAxis.Scale;

			if (!manualScale)
			{
				retrieveBaseExtermesIfNoManualScale(out newMin, out newMax, scaleType);
			}
			else
			{
				GetMinAndMax(out newMin, out newMax, scaleType);
			}

			// Infinite bounds are ignored, so the scale keeps its last range. Example: with no
			// active curves on a Linear scale, min = 0 but max stays -infinity, and nothing is
			// set. With forced, the same bounds are applied again.
			if (!Double.IsInfinity(newMin) && !Double.IsInfinity(newMax) && (forced || scale.MinExtreme != newMin || scale.MaxExtreme != newMax))
			{
				scale.SetExtremeRange(newMin, newMax);
				scale.SetRange(newMin, newMax);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Overload matching the extremes-delegate signature, so it can serve as the default
		/// retriever; it always uses the most recent record.
		/// </summary>
		public void GetMinAndMax(out double min, out double max, ScaleType scaleType)
		{
			GetMinAndMax(out double min1, out double max1, scaleType, false);
			min = min1; max = max1;
		}

		/// <summary>
		/// The maximum is the largest GetMaxBase over visible curves that the AcManager still finds
		/// and that are active. The minimum is 0 on a Linear scale, otherwise the smallest
		/// GetDeltaBase, because a logarithmic axis cannot start at zero.
		/// </summary>
		public void GetMinAndMax(out double min, out double max, ScaleType scaleType, bool bSelectedRecord)
		{
            ScaleDouble scale = baseAxis.Scale;
			max = Double.NegativeInfinity;
			min = Double.PositiveInfinity;
			List<ICurve> curves = manager.GetCurves(null).FindAll(c => !c.IsHidden());
			var acManager = manager.GetView().Manager.AcManager;
			curves.RemoveAll(x =>
			{
				var id = x.GetCurveId();
				var curve = acManager.GetCurveWithCurveId(id);
				if (curve == null) return true;
				return !curve.IsActive();
			});
			foreach (ICurve c in curves)
			{
				if (max < c.GetMaxBase())
					max = c.GetMaxBase();
			}

			if (scaleType == ScaleType.Linear)
			{
				min = 0.0; // lets interpolate from zero, much clearer then min ==> max
			}
			else
			{
				foreach (ICurve c in curves)
				{
					if (min > c.GetDeltaBase())
						min = c.GetDeltaBase();
				}
			}
			if (manualScale)
			{
				// double.MinValue marks "no value from curve data". In that case, or when the
				// curve value lies outside the stored manual limits, the last manual limit is used
				// instead.
				double manMin = double.MinValue, manMax = double.MinValue; ;
				CurveData curveData = null;
				// Only non-Manager (spectrum) managers read the manual limits from the
				// synchronization curve, either for the selected record or for the most recent
				// data.
				if (!(manager is Manager))
				{
					//we are in spectrum-mode
					if (bSelectedRecord)
					{
						curveData = acManager.GetSynchronizationCurve()?.GetCurveData(acManager.SelectedRecord);
					}
					else
					{
						curveData = acManager.GetSynchronizationCurve()?.GetMostRecentCurveData();
					}
				}
				if (curveData != null)
				{
					manMin = curveData.GetAveragedValue(AxisMinMaxBase.ManualMinId);
					manMax = curveData.GetAveragedValue(AxisMinMaxBase.ManualMaxId);
				}
				if (manMin == double.MinValue || manMin < ManualMinMax.LastManualMin)
					manMin = ManualMinMax.LastManualMin;
				if (manMax == double.MinValue || manMax > ManualMinMax.LastManualMax)
					manMax = ManualMinMax.LastManualMax;

				//no valid interval => disable manual scaling
				if (manMin >= manMax)
				{
					manualScale = false;
					return;
				}

				// Manual limits can only narrow the automatic range, and a gap of at least 1e-06
				// is kept. Example: automatic [0, 500] with manual [100, 400] gives [100, 400].
				// Manual [600, 700] gives min = 500 - 1e-06 and max = 500.
				if (manMin > min)
					min = Math.Min(manMin, max - 1e-06);
				if (manMax < max)
					max = manMax;
				max = Math.Max(min + 1e-06, max);
			}
		}

		/// <summary>
		/// Maps each axis's preferred position through the manager. The result is OR-ed with the
		/// existing dirty flag, so a pending rebuild of the cached lists is never cleared here.
		/// </summary>
		public void UpdatePositions()
		{
			bool changed = axesChanged;
			Position old = baseAxis.Layout.Position;
			baseAxis.Layout.Position = manager.GetBasePos(baseAxis.PrefPos);
			if (old != baseAxis.Layout.Position)
				changed = true;
			foreach (var a in factorAxes) 
			{
				old = a.Layout.Position;
				a.Layout.Position = manager.GetBasePos(a.PrefPos);
				if (old != a.Layout.Position)
					changed = true;
			}
			axesChanged = changed;
		}

		/// <summary>
		/// The base axis is only hidden, never removed; a factor axis leaves both the list and the
		/// control collection. A removed tick axis is replaced by the base axis if it is visible,
		/// else by the first factor axis, else by the base axis anyway.
		/// </summary>
		void InternalRemove (Axis axis)
		{
			if (axis == baseAxis) 
			{
				baseAxis.Control.Visible = false;
			}
			else 
			{
				int axisIdx = factorAxes.IndexOf(axis as AxisFactor);
				if (axisIdx >= 0)
				{
					axesChanged = true;
					factorAxes.RemoveAt(axisIdx);
					manager.GetControls().Remove((Control)axis.Control);
				}
			}
			if (tickAxis == axis)
			{
				if (baseAxis.Control.Visible)
					tickAxis = baseAxis;
				else if (factorAxes.Count > 0)
					tickAxis = factorAxes[0];
				else
					tickAxis = baseAxis;
			}
			HashSet<IGraphManager> managers = new HashSet<IGraphManager>();//the relayout in Axis is the only relevant factor: axis change may influence controls of other managers! (when they form a group).
			manager.DoLayout(managers);
			manager.UpdateScaleDependentThings();
			manager.CalcPaintData(null, false);
			manager.Invalidate();
			manager.Invalidate(managers);
		}

		/// <summary>
		/// Acts only on axes that are visible in the cached list. Removing the last visible axis of
		/// a Manager also clears its AcManager and returns tick generation to the base axis.
		/// </summary>
		public void Remove(Axis axis)
		{
			List<Axis> vis = axes.FindAll(a => a.Control.Visible);
			if (vis.Contains(axis))
			{
				InternalRemove(axis);
				if (vis.Count == 1 && manager is Manager)
				{
					manager.AcManagerClear();
					tickAxis = baseAxis;
				}
			}
		}

		/// <summary>
		/// Combines each axis's own Visible flag with the value given: false hides every axis,
		/// while true shows only the axes whose settings allow it.
		/// </summary>
		public bool Visible
		{
			set
			{
				baseAxis.Control.Visible = baseAxis.Visible && value;
				foreach (AxisFactor a in factorAxes)
					a.Control.Visible = a.Visible && value;
			}
		}

		public void ResetFactorBuffers ()
		{
			foreach (AxisFactor fa in factorAxes)
				fa.ResetBuffers();
		}

		/// <summary>
		/// The sentinel, NaN and infinity all map to 1; any other value is clamped between
		/// GetMinFactor and GetMaxFactor, so a factor axis never collapses or explodes.
		/// </summary>
		double ValidateFactor (double factor)
		{
			if (factor == double.MinValue || factor.IsNaNOrInfinity()) 
				return 1.0;
			return Math.Max(Math.Min(factor, GetMaxFactor()), GetMinFactor());
		}

		/// <summary>
		/// Calculates the axes ranges and layout data.
		/// </summary>
		/// <param name="gfx">The grx graphic object</param>
		/// <returns>True if the layout changed</returns>
		public bool CalcAxes (Graphics gfx)
		{
			// Each factor axis range is the base range divided by a freshly computed factor.
			// Example: base [0, 1000] with factor 10 gives [0, 100]. Unlike ChangedFactorAxes,
			// this does not store the factor on the axis.
			double min = baseAxis.CurrentScale.Min;
			double max = baseAxis.CurrentScale.Max;
			for (int i = 0; i < factorAxes.Count; ++i)
			{
				double factor = GetFactor(factorAxes[i]);
				factorAxes[i].CurrentScale.SetRange(min / factor, max / factor);
			}
			// Ticks must be recomputed after the factor ranges are set, because the tick axis may
			// be one of the factor axes.
			UpdateTickList();

			bool changed = baseAxis.Layout.DoLayout(gfx);
			((Control)baseAxis.Control).Invalidate();
			foreach (AxisFactor ax in factorAxes)
			{
				changed |= ax.Layout.DoLayout(gfx);
				((Control)ax.Control).Invalidate();
			}
			return changed;
		}

		/// <summary>
		/// Stores the new factor and rescales only the axes whose factor differs from the stored
		/// one, and returns those axes.
		/// </summary>
		List<AxisFactor> ChangedFactorAxes ()
		{
			double min = baseAxis.CurrentScale.Min;
			double max = baseAxis.CurrentScale.Max;
			List<AxisFactor> changed = new List<AxisFactor>(factorAxes.Count);
			for (int i = 0; i < factorAxes.Count; ++i)
			{
				double factor = GetFactor(factorAxes[i]);
				if (factor != factorAxes[i].Factor)
				{
					factorAxes[i].Factor = factor;
					changed.Add(factorAxes[i]);
					factorAxes[i].CurrentScale.SetRange(min / factor, max / factor);
				}
			}
			return changed;
		}

		/// <summary>
		/// Custom axes take their factor from the synchronized curve data (1 if there is none),
		/// then validate it. Percentage uses maxBase / 100. Example: maxBase 2000 gives factor 20,
		/// so base 1000 reads as 50. Other types are angular, and any type but Angular360 uses 720.
		/// </summary>
		double GetFactor (AxisFactor axisFactor)
		{
			double factor = double.MinValue;
			AxisBaseType axBaseType = axisFactor.AxisType;
			CurveData data = manager.GetSynchronizedCurveData();
			if (axBaseType == AxisBaseType.Custom) 
			{
				if (data != null) 
					factor = axisFactor.GetCurrentValue(data);
				else
					factor = 1.0;
				factor = ValidateFactor(factor);
			} 
			else if (axBaseType == AxisBaseType.Percentage) 
			{
				double maxBase = manager.GetSynchronizationCurveMaxBase();
				if (maxBase > 0)
					factor = maxBase / 100.0;
				else
					factor = 1.0;
			}
			else //angular things
			{
				double maxBase = manager.GetSynchronizationCurveMaxBase();
				if (maxBase > 0)
				{
					double angleModifier = (axBaseType == AxisBaseType.Angular360) ? 360 : 720;
					// Example: maxBase 359 on Angular360 gives factor (359 + 1) / 360 = 1, so the
					// base value and the angle are equal.
					factor = (maxBase + 1.0) / angleModifier;
				}
				else
					factor = 1.0;
			}
			return factor;
		}

		/// <summary>
		/// One thousandth of the smallest delta over all curves, including hidden ones, and never
		/// more than 0.001. Example: delta 0.5 gives 0.0005; with no curves, +infinity / 1000 gives
		/// 0.001.
		/// </summary>
		double GetMinFactor ()
		{
			double min = double.PositiveInfinity;
			foreach (ICurve c in manager.GetCurves(null))
				min = Math.Min(min, c.GetDeltaBase());
			return Math.Min(0.001, min/1000.0);
		}

		/// <summary>
		/// At least 1000. With no curves, -infinity * 1000 stays -infinity, so 1000 is returned.
		/// </summary>
		double GetMaxFactor ()
		{
			double max = double.NegativeInfinity;
			foreach (ICurve c in manager.GetCurves(null))
				max = Math.Max(max, c.GetMaxBase());
			return Math.Max(1000.0, max*1000.0);
		}

		/// <summary>
		/// Returns a clone, so callers cannot change the internal tick list.
		/// </summary>
		public DoubleTickList TickList { get { return tickList.Clone(); } }

		/// <summary>
		/// Ticks are calculated on the tick axis's own scale. For a factor axis they are multiplied
		/// by its factor, or by its reciprocal on an inverted scale, to convert them into base-axis
		/// values. Example: factor 10 turns tick 5 into 50; inverted, factor 10 turns it into 0.5.
		/// A factor of 0 or 1 leaves the ticks unchanged.
		/// </summary>
		public void UpdateTickList ()
		{
			tickList = tickAxis.CurrentScale.CalcTicks(tickAxis);
			AxisFactor tickAx = tickAxis as AxisFactor;
			if (tickAx != null) {
				double factor = tickAx.Factor;
				if (IsInvertedScaleType(tickAx.CurrentScaleType) && factor != 0.0)
					factor = 1.0 / factor;
				if (factor != 0.0 && factor != 1.0)
				{
					foreach (DoubleTick tick in tickList.ticks) 
					{
						tick.value *= factor;
					}
				}
			}
		}

		public Axis TickAxis { get { return tickAxis; } }
		
		public bool IsZoomed () 
		{
			return baseAxis.IsZoomed();

		}

		/// <summary>
		/// Checks the axes field directly, so it reflects the lists from the last rebuild.
		/// </summary>
		public bool IsPanning()
		{
			foreach (Axis axis in axes)
			{
				if (axis.Control.IsPanning())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Autoscale, pan and zoom change only the base axis. The factor axes follow through
		/// CalcAxes only when the base actually changed, and fullLayReq is OR-ed so it keeps a
		/// request made earlier.
		/// </summary>
		public bool AutoScale (Graphics gfx, ref bool fullLayReq) 
		{
			bool autoScaled = baseAxis.AutoScale(true);
			if (autoScaled)
				fullLayReq |= CalcAxes(gfx);
			return autoScaled;
		}

		public bool CanDoAutoscale()
		{
			return baseAxis.CanDoAutoscale();
		}

		public bool Pan (int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
		{
			bool changed = baseAxis.PanCurrentScale(pixFrom, pixTo, true);
			if (changed)
				fullLayReq |= CalcAxes(gfx);
			return changed;
		}

		public bool Zoom (double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
		{
			bool changed = baseAxis.ZoomCurrentScale(fctZoomCenter, fctZoom, true);
			if (changed)
				fullLayReq |= CalcAxes(gfx);
			return changed;
		}

		public List<ScaleDouble> GetZoomStack()
		{
			return baseAxis.GetZoomStack();
		}

		/// <summary>
		/// Writes the general settings first, then the base axis settings, then each factor axis in
		/// list order. LoadFromXml relies on this order to treat the first AxisBase child as the
		/// main axis.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("AbManager");
			CreateSettingsWithoutAxesSettings().SaveToXml(xmlOut);
			baseAxis.CreateSettings().SaveToXml(xmlOut);
			foreach (AxisFactor fa in factorAxes)
				fa.CreateSettings().SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Returns default settings for the mode when no AbManager element exists. Child i &gt; 0
		/// is paired with labelSettingsList[i - 1] when that list is long enough, otherwise with
		/// null.
		/// </summary>
		public static AbSettings LoadFromXml(FFTView.ViewMode mode, XmlNode xmlIn, List<OldLabelSettings> labelSettingsList)
		{
			AbSettings settings = new AbSettings(mode);
			xmlIn = xmlIn["AbManager"];
			if (xmlIn != null)
			{//restore abmanager
				settings = AbSettings.LoadFromXml(mode, xmlIn);
				XmlNodeList boundaries = xmlIn.SelectNodes("child::AxisBase");
				for (int i = 0; i < boundaries.Count; i++)
				{
					var s = (i > 0 && i - 1 < labelSettingsList.Count) ? labelSettingsList[i - 1] : null;
					bool main = i == 0;
					settings.axisSettingsList.Add(AxisBaseSettings.LoadFromXml(mode, main, boundaries[i], s));
				}

			}
			return settings;
		}

		public static AbSettings LoadFromXml(FFTView.ViewMode mode, XmlNode xmlIn)
		{
			var emptyList = new List<OldLabelSettings>();
			return LoadFromXml(mode, xmlIn, emptyList);
		}

		/// <summary>
		/// Removes only the controls that the collection actually contains.
		/// </summary>
		public void RemoveAllControls(Control.ControlCollection collectionToRemoveFrom)
		{
			foreach (Axis axis in this.Axes)
			{
				Control control = axis.Control;
				if (collectionToRemoveFrom.Contains(control))
				{
					collectionToRemoveFrom.Remove(control);
				}
			}
		}

		/// <summary>
		/// Skips disposed controls and shows each axis according to its own Visible flag; axes of
		/// any other type are always shown.
		/// </summary>
		public void VisualizeAxes()
		{

			foreach (Axis axis in this.Axes)
			{
				if ((axis.Control as Control).IsDisposed == false)
				{
					if (axis is AxisBase)
					{
						(axis.Control as Control).Visible = (axis as AxisBase).Visible;
					}
					else if (axis is AxisFactor)
					{
						(axis.Control as Control).Visible = (axis as AxisFactor).Visible;

					}
					else
					{
						(axis.Control as Control).Visible = true;
					}
				}
			}

		}
		
		/// <summary>
		/// Skips disposed controls and controls already in the collection, so calling it twice adds
		/// nothing new.
		/// </summary>
		public void AddAllControls(Control.ControlCollection collectionToAddTo)
		{
			foreach (Axis axis in this.Axes)
			{
				Control control = axis.Control;
				if (!control.IsDisposed && !collectionToAddTo.Contains(control))
				{
					collectionToAddTo.Add(control);
				}
			}
		}

		/// <summary>
		/// Returns the the factor of the tick axis in the curveDataValue
		/// </summary>
		/// <param name="curveData">CurveData struct</param>
		/// <returns>The tick factor or 1 if the tick axis is not a factor axis</returns>
		public double GetLabelTickAxisFactor(CurveData curveData)
		{
			// IndexOf returns -1 when the tick axis is the base axis, because the cast yields null
			// and the factor list holds only constructed axes.
			int iTickAxisId = FactorAxes.IndexOf(TickAxis as AxisFactor); //the tick axis is the master sort of spoken
			if (iTickAxisId < 0)
			{
				return 1.0;
			}
			if (iTickAxisId >= 0 && iTickAxisId < factorAxes.Count)
			{
				AxisFactor factorAxis = factorAxes[iTickAxisId];
				if (factorAxis != null)
				{
					double value = factorAxis.GetCurrentValue(curveData);
					// Returns the reciprocal of the current value, for example 4 gives 0.25. A
					// zero value gives 1 instead of a division by zero.
					if (value != 0.0)
					{
						return 1.0 / value;
					}
					else
					{
						return 1.0;
					}
				}
			}
			return 1.0;
		}

		/// <summary>
		/// Returns all the used signals and their datas.
		/// </summary>
		/// <param name="idList">Ids of the used signals</param>
		/// <param name="validList">Validation of the channel values</param>
		/// <param name="valueList">Values of the used signals</param>
		public void GetSynchronizedSignals(qualelia.Client.Data.TimeRange timeRange, List<string> idList, List<bool> validList, List<double> valueList)
		{
			// Only dynamic factor axes contribute, and a value is valid when it is non-negative.
			// All three lists are appended in step, so equal indexes describe the same signal.
			foreach (AxisFactor af in factorAxes)
			{
				if (!af.DynSettings.IsStatic())
				{
					double val = af.GetCurrentValue(timeRange);
					bool valid = val >= 0.0;
					idList.Add(af.DynSettings.ChannelId);
					validList.Add(valid);
					valueList.Add(val);
				}
			}
			// Manual scaling adds two fixed ids with the last manual limits, always marked valid,
			// so GetMinAndMax can later read them back from the curve data.
			if (manualScale)
			{
				idList.Add(AxisMinMaxBase.ManualMinId);
				validList.Add(true);
				valueList.Add(ManualMinMax.LastManualMin);
				idList.Add(AxisMinMaxBase.ManualMaxId);
				validList.Add(true);
				valueList.Add(ManualMinMax.LastManualMax);
			}
		}

		/// <summary>
		/// Returns the ids of all the used signals.
		/// </summary>
		/// <param name="channels">Ids of the used channels</param>
		public void GetChannels(List<string> channels)
		{
			foreach (AxisFactor af in factorAxes)
			{
				if (!af.DynSettings.IsStatic())
				{
					channels.Add(af.DynSettings.ChannelId);
				}
			}
			// Adds the channel ids of the dynamic factor axes, then lets the manual min/max helper
			// add its own.
			ManualMinMax?.GetChannels(channels);
		}

		public void AdvanceTime(qualelia.Client.View.AdvanceInfo[] advanceInfos)
		{
			// The manual limits advance before the factor axes, in the same order for both
			// overloads.
			ManualMinMax.Advance(advanceInfos);
			foreach (AxisFactor af in factorAxes)
			{
				af.AdvanceTime(advanceInfos);
			}
		}

		public void AdvanceTime(long timeRef)
		{
			ManualMinMax.Advance(timeRef);
			foreach (AxisFactor af in factorAxes)
			{
				af.AdvanceTime(timeRef);
			}
		}

		internal void ResetAdvanceParameters()
		{
			// Same effect as ResetFactorBuffers: clears the value buffers of every factor axis.
			foreach (AxisFactor af in factorAxes)
			{
				af.ResetBuffers();
			}
		}
	}
}
