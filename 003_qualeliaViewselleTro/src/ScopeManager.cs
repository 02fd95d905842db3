/*
 * Hosts a scope chart control that builds, lays out and refreshes a base axis, value axes, a
 * chart, overlays and toolbar buttons, and owns the settings objects loaded from the registry or
 * XML. A settings change goes through ApplySettings, which compares each settings group with its
 * new value and records the needed follow-up work in a ScopeSettingsActions object; ApplyActions
 * then runs that work in a fixed order. CalcCurvePaintData turns the visible part of each curve
 * into pixel lists. CheckMemoryLength keeps one shared memory length on all curves, bounded by
 * their timebases. DoLayout places every part by hand, both on screen and on a print Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.View.Utility;
namespace qualelia.View.selleTro
{
	/// <summary>
	/// Keeps this control out of the Windows Forms designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	internal class ScopeManager : CustomPrintControl
	{
		/// <summary>
		/// Margin in pixels that DoLayout leaves on all four sides before placing axes and the
		/// chart.
		/// </summary>
		public const int SIDESPACE = 2;
		private ScopeView view;
		private Resources resources;
		private PrintSettings printSettings;
		private Utility.UserInteractionSettings userInteractionSettings;
		private ScopeGeneralSettings generalSettings;
		private ScopeLayoutSettings layoutSettings;
		private ScopeMarkerSettings markerSettings;
		private ScopeTrigger trigger;
		private TriggerSettings triggerSettings;
		private AxisBase axisBase;
		private AvCManager avcManager;
		private ScopeChart chart;
		private ScopeOverlay overlayManager;
		/// <summary>
		/// Reused scratch buffers: TransformToPixel fills xPixList and each Curve.CalcPaintData
		/// fills yPixList, and their counts feed the drawn total in CalcCurvePaintData.
		/// </summary>
		private FastList<int> xPixList, yPixList;
		private ContextMenuStrip menu;
		/// <summary>
		/// Set only through OnFirstCurveAdded or the FirstCurveAdded setter; loading from XML
		/// leaves it false.
		/// </summary>
		private bool firstCurveAdded;
		/// <summary>
		/// Extra samples added to the end index in time mode, so drawing runs a few samples past
		/// the visible range.
		/// </summary>
		public const int SAMPLES_EXTRA = 3;

		public ScopeManager(ScopeView view, bool plrHost)
		{
			AllowDrop = true;
			this.view = view;
			xPixList = new FastList<int>(1000);
			yPixList = new FastList<int>(1000);
			userInteractionSettings = new Utility.UserInteractionSettings(ScopeViewPlugin.Profiler);
			printSettings = new PrintSettings();
			// The host flag is used only here, to pick how resources load from the registry.
			resources = Resources.LoadFromRegistry(plrHost);
			generalSettings = ScopeGeneralSettings.LoadFromRegistry();
			layoutSettings = ScopeLayoutSettings.LoadFromRegistry();
			markerSettings = ScopeMarkerSettings.LoadFromRegistry();
			// InitToolbar must run after markerSettings is loaded, because it sets the marker
			// button image from those settings. It must also run before any TriggerEnabled call,
			// because that setter touches the play and stop buttons.
			InitToolbar();
			avcManager = new AvCManager(this);
			triggerSettings = TriggerSettings.LoadFromRegistry();
			trigger = ScopeTrigger.Create(this, triggerSettings);
			// AxisBase takes the trigger, so the trigger is created first. The final DoLayout
			// reads the trigger, avcManager and axisBase, so it has to come last.
			axisBase = new AxisBase(this, trigger);
			Controls.Add(axisBase.Control);
			chart = new ScopeChart(avcManager);
			Controls.Add(chart);
			overlayManager = new ScopeOverlay(this);

			view.BackColor = resources.BackColor;
			chart.BackColor = resources.ChartColor;

			DoLayout();
		}

		/// <summary>
		/// Disposes resources and overlays, then sets ChannelInfo to null on every curve and on the
		/// base axis value curve before the base class disposes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			resources.Dispose();
			overlayManager.Dispose();

			foreach (Curve curve in avcManager.Curves)
				curve.ChannelInfo = null;
			axisBase.ValueCurve.ChannelInfo = null;

			if (menu != null)
			{
				menu.Dispose();
				menu = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns clones, so editing the result leaves live state unchanged until it is passed to
		/// ApplySettings. Curve and value-axis settings are stored by list position, and
		/// ApplySettings pairs them back by that position.
		/// </summary>
		public ScopeManagerSettings CreateSettings()
		{
			ScopeManagerSettings settings = new ScopeManagerSettings();

			settings.generalSettings = generalSettings.Clone();
			settings.layoutSettings = layoutSettings.Clone();
			settings.markerSettings = markerSettings.Clone();
			settings.userInteractionSettings = userInteractionSettings.Clone();
			settings.printSettings = printSettings.Clone();
			settings.resourcesSettings = resources.Settings.Clone();

			foreach (Curve curve in avcManager.Curves)
				settings.curveSettingsList.Add(curve.Settings.Clone());

			// Runs before the base axis settings are cloned, so whatever it computes is captured
			// in the snapshot.
			axisBase.CalcAllowedMemRange();
			settings.axisBaseSettings = axisBase.Settings.Clone();

			foreach (AxisValue va in avcManager.ValueAxes)
				settings.axisValueSettingsList.Add(va.CreateSettings());

			// A fixed trigger refers to its curve by index, so the index is recomputed from the
			// current curve list on each snapshot. List.IndexOf gives -1 if the trigger curve is
			// not in the list.
			if (trigger is FixedTrigger)
				triggerSettings.fixedTriggerSettings.curveIndex = avcManager.Curves.IndexOf(trigger.TriggerCurve);
			settings.triggerSettings = triggerSettings.Clone();

			return settings;
		}

		/// <summary>
		/// Precondition: newSettings must hold at least one curve entry and one value-axis entry
		/// per current curve and axis, in CreateSettings order; a shorter list throws when indexed.
		/// Settings groups that compare equal are skipped. A changed group only sets flags, except
		/// for direct property changes, and the flags are run once at the end.
		/// </summary>
		public void ApplySettings(ScopeManagerSettings newSettings)
		{
			ScopeSettingsActions actions = new ScopeSettingsActions();

			userInteractionSettings = newSettings.userInteractionSettings.Clone();
			printSettings = newSettings.printSettings.Clone();

			if (!resources.Settings.Equals(newSettings.resourcesSettings))
			{
				// font changed
				if (!newSettings.resourcesSettings.font.Equals(resources.Settings.font))
					actions.doManagerLayout = true;
				// print image changed
				if (newSettings.resourcesSettings.useChartImg)
				{
					// refresh print image
					chart.ImageRect = Rectangle.Empty;
					// In non-time mode CalcCurvePaintData recomputes ImageRect when a chart image
					// rect is configured, so the rect is emptied here and paint data is requested.
					actions.calcCurvePaintData = true;
				}

				resources.ApplySettings(newSettings.resourcesSettings);
				view.BackColor = resources.BackColor;
				chart.BackColor = resources.ChartColor;
				actions.updateGrid = true;
				actions.updateOverlays = true;
				actions.invalidateView = true;
			}

			if (!generalSettings.Equals(newSettings.generalSettings))
			{
				ScopeGeneralSettings genNew = newSettings.generalSettings.Clone();

				// The overview is visible only if at least one curve exists and the new settings
				// ask for it.
				view.Overview.Visible = Active && genNew.showOverview;
				view.ToolBar.Visible = genNew.showToolbar;
				// A gridline-only change needs just a chart repaint. Any general change still
				// requests both layouts below.
				if (generalSettings.showGridlines != genNew.showGridlines)
					actions.invalidateChart = true;
				if (view.Overview.Visible)
					actions.updateOverview = true;

				actions.doManagerLayout = true;
				actions.doViewLayout = true;

				generalSettings = genNew;
			}

			if (!markerSettings.Equals(newSettings.markerSettings))
			{
				markerSettings = newSettings.markerSettings.Clone();
				UpdateBtnShowMarkersImage();
				actions.updateGridColumns = true;
				actions.updateOverlays = true;
			}

			// Curves and value axes receive the entry at their own index, and each may add its own
			// flags to actions.
			for (int i = 0; i < avcManager.Curves.Count; i++)
				avcManager.Curves[i].ApplySettings(newSettings.curveSettingsList[i], actions);

			axisBase.ApplySettings(newSettings.axisBaseSettings, actions);

			for (int i = 0; i < avcManager.ValueAxes.Count; i++)
				avcManager.ValueAxes[i].ApplySettings(newSettings.axisValueSettingsList[i], actions);

			// When the trigger type changes, the old trigger's toolbar items are removed and a new
			// trigger is built from the settings. Otherwise the existing trigger takes the
			// settings in place.
			if (triggerSettings.activeType != newSettings.triggerSettings.activeType)
			{
				trigger.RemoveToolBarItems(view.ToolBar);
				triggerSettings = newSettings.triggerSettings.Clone();
				trigger = ScopeTrigger.Create(this, triggerSettings);
			}
			else
			{
				triggerSettings = newSettings.triggerSettings.Clone();
				trigger.ApplySettings(triggerSettings, actions);
			}

			ApplyActions(actions);
		}

		/// <summary>
		/// Layout runs first, because DoLayout updates the pixel ratios that the memory check,
		/// paint data and overlays use afterwards. Grid updates come next. At most one invalidation
		/// runs at the end.
		/// </summary>
		public void ApplyActions(ScopeSettingsActions actions)
		{
			if (actions.doViewLayout)
				View.DoLayout();
			if (actions.doManagerLayout)
				DoLayout();
			if (actions.checkMemLength)
				CheckMemoryLength();
			if (actions.calcCurvePaintData)
				CalcCurvePaintData(null, false);
			if (actions.updateOverlays)
				overlayManager.UpdateOverlays();
			if (actions.updateOverview)
				view.Overview.CalcAll(true);
			// A full grid update covers the finer grid flags, so those flags are checked only when
			// updateGrid is false.
			if (actions.updateGrid)
				view.SignalGrid.UpdateAll();
			else
			{
				if (actions.updateGridData)
					view.SignalGrid.UpdateGridSource();
				if (actions.updateGridColumns)
					view.SignalGrid.OnColumnVisibilyChanged();
				if (actions.updateGridValues)
					view.SignalGrid.UpdateMarkerValues();
			}

			// Only the widest requested invalidation runs: view before manager before chart.
			if (actions.invalidateView)
				View.Invalidate(true);
			else if (actions.invalidateManager)
				Invalidate(true);
			else if (actions.invalidateChart)
				chart.Invalidate();
		}

		/// <summary>
		/// Writes each part in turn. As in CreateSettings, a fixed trigger's curve index is
		/// refreshed before the trigger settings are written.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			resources.SaveToXml(xmlOut);
			userInteractionSettings.SaveToXml(xmlOut);
			printSettings.SaveToXml(xmlOut);
			generalSettings.SaveToXml(xmlOut);
			layoutSettings.SaveToXml(xmlOut);
			markerSettings.SaveToXml(xmlOut);
			axisBase.SaveToXml(xmlOut);
			avcManager.SaveToXml(xmlOut);
			if (trigger is FixedTrigger)
				triggerSettings.fixedTriggerSettings.curveIndex = avcManager.Curves.IndexOf(trigger.TriggerCurve);
			triggerSettings.SaveToXml(xmlOut);
		}

		/// <summary>
		/// Resources are read first so the colours can be applied at once. The toolbar visibility
		/// comes from the freshly loaded general settings. Layout settings are pushed to the axes
		/// through ApplyLayout.
		/// </summary>
		public void LoadFromXml(XmlNode node)
		{
			resources.LoadFromXml(node);
			userInteractionSettings.LoadFromXml(node);
			printSettings.LoadFromXml(node);
			view.BackColor = resources.BackColor;
			chart.BackColor = resources.ChartColor;

			generalSettings = ScopeGeneralSettings.LoadFromXml(node);
			view.ToolBar.Visible = generalSettings.showToolbar;
			ApplyLayout(ScopeLayoutSettings.LoadFromXml(node));
			markerSettings = ScopeMarkerSettings.LoadFromXml(node);
			UpdateBtnShowMarkersImage();


			// Layout is suspended while curves, axes and the trigger are rebuilt, then laid out
			// once. The old trigger's toolbar items are removed before the new trigger is created.
			SuspendLayout();
			avcManager.LoadFromXml(node);
			trigger.RemoveToolBarItems(view.ToolBar);
			triggerSettings = TriggerSettings.LoadFromXml(node);
			trigger = ScopeTrigger.Create(this, triggerSettings);
			axisBase.LoadFromXml(node);
			DoLayout();
			ResumeLayout();

			// Runs the first-curve refresh path: it enables the trigger, checks memory and updates
			// overlays and the overview, and passes false so FirstCurveAdded stays false after a
			// load.
			OnFirstCurveAdded(false);
			view.UpdateToolbar();
		}

		public IViewHost Host { get { return view.Host; } }
		public IChannelIdParser ChannelParser { get { return view.ChannelParser; } }

		public Resources Res { get { return resources; } }
		public ScopeLayoutSettings LaySettings { get { return layoutSettings; } }
		public ScopeMarkerSettings MarkerSettings { get { return markerSettings; } }
		public ScopeGeneralSettings GeneralSettings { get { return generalSettings; } }
		public ScopeChart Chart { get { return chart; } }
		public AxisBase BaseAxis { get { return axisBase; } }
		public AvCManager AxisCurveManager { get { return avcManager; } }
		public ScopeView View { get { return view; } }
		public ScopeOverlay OverlayManager { get { return overlayManager; } }
		/// <summary>
		/// True as soon as at least one curve exists.
		/// </summary>
		public bool Active { get { return avcManager.Curves.Count > 0; } }

		/// <summary>
		/// When the count becomes 1, the full first-curve path runs. Later additions only recheck
		/// memory length and the view's active state.
		/// </summary>
		public void OnCurveAdded()
		{
			if (avcManager.Curves.Count == 1)
				OnFirstCurveAdded(true);
			else
			{
				CheckMemoryLength();
				view.UpdateActiveState();
			}
		}

		/// <summary>
		/// Setting TriggerEnabled to true also disables Play, enables Stop and clears any zoom
		/// before the memory check and refreshes.
		/// </summary>
		public void OnFirstCurveAdded(bool setFirstCurveAdded)
		{
			TriggerEnabled = true;
			view.UpdateActiveState();
			firstCurveAdded = setFirstCurveAdded;
			CheckMemoryLength();
			overlayManager.UpdateOverlays();
			view.Overview.CalcAll(true);
		}

		public bool FirstCurveAdded
		{
			get { return firstCurveAdded; }
			set { firstCurveAdded = value; }
		}

		/// <summary>
		/// Scans only active curves plus the base axis value curve. For example, active timebases
		/// 1000 and 5000 give tbMin 1000 and tbMax 5000. With no active curve it returns false and
		/// the outputs stay at Int64.MaxValue and Int64.MinValue.
		/// </summary>
		public bool CalcMinMaxTimebase(out long tbMin, out long tbMax)
		{
			tbMin = Int64.MaxValue;
			tbMax = Int64.MinValue;

			bool result = false;
			foreach (Curve curve in avcManager.Curves)
			{
				if (curve.IsActive)
				{
					result = true;
					tbMin = Math.Min(tbMin, curve.ChannelInfo.Data.Timebase);
					tbMax = Math.Max(tbMax, curve.ChannelInfo.Data.Timebase);
				}
			}
			if (axisBase.ValueCurve.IsActive)
			{
				result = true;
				tbMin = Math.Min(tbMin, axisBase.ValueCurve.ChannelInfo.Data.Timebase);
				tbMax = Math.Max(tbMax, axisBase.ValueCurve.ChannelInfo.Data.Timebase);
			}

			return result;
		}

		/// <summary>
		/// Timebases are divisors here, so they are assumed positive. Example: memory length
		/// 1,000,000,000 and tbMin 1000 give 1,000,000 samples, which is above 150000, so the
		/// length becomes 150,000,000. The MIN_SAMPLES check runs afterwards and wins when both
		/// apply. The 500000 floor comes last. With no active curve nothing changes.
		/// </summary>
		public void CheckMemoryLength()
		{
			long memoryLength = axisBase.MemoryLength;

			long tbMin, tbMax;
			if (CalcMinMaxTimebase(out tbMin, out tbMax))
			{
				long maxSamplesMin = memoryLength / tbMin;
				long maxSamplesMax = memoryLength / tbMax;

				long newMemLen = memoryLength;
				if (maxSamplesMin > 150000L)
					newMemLen = 150000L * tbMin;
				if (maxSamplesMax < Curve.MIN_SAMPLES)
					newMemLen = Curve.MIN_SAMPLES * tbMax;

				if (newMemLen < 500000L)
					newMemLen = 500000L;

				// The base axis, its value curve and every curve all receive the same length.
				axisBase.MemoryLength = newMemLen;
				axisBase.ValueCurve.MemoryLength = newMemLen;
				foreach (Curve curve in avcManager.Curves)
					curve.MemoryLength = newMemLen;
			}
		}

		/// <summary>
		/// Only removing the last value axis stops the trigger.
		/// </summary>
		public void OnValueAxisRemoved()
		{
			if (avcManager.ValueAxes.Count == 0)
			{
				TriggerEnabled = false;
				view.UpdateActiveState();
			}
		}

		public void OnCurveRemoved()
		{
			if (view != null)
				view.UpdateActiveState();
		}

		/// <summary>
		/// A null or non-value axis selects all drawable curves; a value axis selects only its own
		/// curves. Paint data is cleared first, so curves that get no new pixels (for example when
		/// xPixList is empty in non-time mode) do not keep old data. drawn counts the x points plus
		/// the y points times the curve width.
		/// </summary>
		public void CalcCurvePaintData(Axis axis, bool updateForcedHoldoff)
		{

			List<Curve> curves;

			if (!(axis is AxisValue))
				curves = avcManager.Curves.FindAll(delegate(Curve c) { return c.IsDrawable; });
			else
				curves = avcManager.GetCurves((AxisValue)axis).FindAll(delegate(Curve c) { return c.IsDrawable; });

			foreach (Curve curve in curves)
				curve.ClearPaintData();

			int drawn = 0;
			if (axisBase.Mode == AxisBaseMode.Time)
			{
				// collect different timebases
				Dictionary<long, List<Curve>> dict = new Dictionary<long, List<Curve>>();
				foreach (Curve curve in curves)
				{
					if (!dict.ContainsKey(curve.ChannelInfo.Data.Timebase))
						dict.Add(curve.ChannelInfo.Data.Timebase, new List<Curve>(new Curve[] { curve }));
					else
						dict[curve.ChannelInfo.Data.Timebase].Add(curve);
				}
				foreach (KeyValuePair<long, List<Curve>> p in dict)
				{
					// The first curve's DrawTimeRefOffset is used for every curve in the group.
					int xCurveOffset = p.Value[0].DrawTimeRefOffset;
					// Example: offsets summing to 10,500 after subtracting the curve offset, with
					// timebase 1000, give startIndex 10 because integer division truncates. A
					// VisibleRange of 5000 gives endIndex 10+5+3 = 18, so 9 points are
					// transformed, starting at MaxExtreme + MaxExtremeOffset - offset - 10,000.
					int startIndex = (int)((axisBase.MaxExtremeOffset + axisBase.VisibleOffset - xCurveOffset) / p.Key);
					int endIndex = startIndex + (int)(axisBase.VisibleRange / p.Key) + SAMPLES_EXTRA;
					long startIndexTime = axisBase.MaxExtreme + axisBase.MaxExtremeOffset - xCurveOffset - startIndex * p.Key;

					axisBase.TransformToPixel(xPixList,
						startIndexTime,
						endIndex - startIndex + 1, p.Key);
					drawn += xPixList.Count;

					foreach (Curve curve in p.Value)
					{
						curve.CalcPaintData(xPixList, yPixList, startIndex, endIndex);
						drawn += yPixList.Count * curve.Width;
					}
				}
			}
			else
			{
				long minExtremeTime;
				long visibleCount;

				// One x transform serves all curves. Each curve is then sampled with the base axis
				// value curve's timebase.
				axisBase.TransformToPixel(xPixList, out minExtremeTime, out visibleCount);
				drawn += xPixList.Count;
				if (xPixList.Count > 0)
					foreach (Curve curve in curves)
					{
						curve.CalcPaintData(xPixList, yPixList,
							minExtremeTime, visibleCount, axisBase.ValueCurve.ChannelInfo.Data.Timebase);
						drawn += yPixList.Count * curve.Width;
					}

				// chart image rect calculation
				AxisValue a1 = avcManager.FirstValueAxis;
				{
					// Used only when the chart image and its rect are enabled and a value axis
					// exists. X corners map through the base axis and Y corners through the first
					// value axis. Min and Max normalise the rect, so x1=200 and x2=50 give X=50
					// and Width=150.
					ResourcesSettings ss = avcManager.ScopeManager.Res.Settings;
					if (ss.useChartImg && ss.useChartImgRect && a1 != null)
					{
						int x1 = axisBase.TransformToPixel(ss.chartImgPoint1.X);
						int x2 = axisBase.TransformToPixel(ss.chartImgPoint2.X);
						int y1 = a1.TransformToPixelValue(ss.chartImgPoint1.Y);
						int y2 = a1.TransformToPixelValue(ss.chartImgPoint2.Y);

						Rectangle imgRect = Rectangle.Empty;
						imgRect.X = Math.Min(x1, x2);
						imgRect.Y = Math.Min(y1, y2);
						imgRect.Width = Math.Max(x1, x2) - imgRect.X;
						imgRect.Height = Math.Max(y1, y2) - imgRect.Y;
						chart.ImageRect = imgRect;
					}
				}
			}

			if (overlayManager.InInteractionMode)
				overlayManager.InteractionUpdate();

			if (view.SignalGrid != null)
				view.SignalGrid.UpdateBaseMarkerValues();

			// Example: drawn=60,000 in time mode gives 250,000 + (60,000/5)*25 = 550,000. Non-time
			// mode starts from 450,000 instead. A drawn count of 50,000 or less gives 0.
			if (updateForcedHoldoff)
				Trigger.ForcedHoldoff = (drawn > 50000) ? ((axisBase.Mode == AxisBaseMode.Time ? 250000L : 450000L) + (drawn / 5) * 25) : 0L;
		}

		/// <summary>
		/// Stores the settings and pushes alignment and flip to the base axis and to every value
		/// axis that exists at the time of the call.
		/// </summary>
		private void ApplyLayout(ScopeLayoutSettings ls)
		{
			layoutSettings = ls;
			axisBase.Layout.Align = ls.baseAxisAlign;
			axisBase.Layout.Flipped = ls.baseAxisFlipped;
			foreach (AxisValue res in avcManager.ValueAxes)
			{
				res.Layout.Align = ls.ValueAxisAlign;
				res.Layout.Flipped = ls.valueAxisFlipped;
			}
		}

		/// <summary>
		/// Nesting depth. The base class is suspended only on the first call and resumed only when
		/// the count returns to 0; extra resumes are clamped at 0.
		/// </summary>
		int suspendCounter = 0;
		public void SuspendLayout()
		{
			if (suspendCounter == 0)
				base.SuspendLayout();
			++suspendCounter;
		}

		public void ResumeLayout()
		{
			--suspendCounter;
			if (suspendCounter <= 0)
			{
				suspendCounter = 0;
				base.ResumeLayout();
			}
		}

		/// <summary>
		/// Uses a Graphics from this control and disposes it afterwards. PrintTo calls the overload
		/// with the printer Graphics instead.
		/// </summary>
		public void DoLayout()
		{
			Graphics gfx = CreateGraphics();
			DoLayout(gfx);
			gfx.Dispose();
		}

		/// <summary>
		/// Works inward from the margins: each axis takes the size its layout reports, and the
		/// chart gets whatever rectangle is left. A scale's pixel ratio is updated after its
		/// control is sized and before its layout measures.
		/// </summary>
		public void DoLayout(Graphics gfx)
		{
			SuspendLayout();
			int top = SIDESPACE;
			int bottom = Height - SIDESPACE;
			int left = SIDESPACE;
			int right = Width - SIDESPACE;

			Axis triggerAxis = Trigger.TriggerAxis;
			// The trigger axis is moved to the end of its side's list. Horizontal mode places list
			// items outward-in, and vertical mode reverses the lists, so in both cases the trigger
			// axis ends up next to the chart.
			List<Axis> tl = avcManager.TopLeftAxes.FindAll(delegate(Axis a) { return a != triggerAxis; });
			List<Axis> br = avcManager.BottomRightAxes.FindAll(delegate(Axis a) { return a != triggerAxis; });
			if (triggerAxis != null)
			{
				if (triggerAxis.Layout.Pos == Position.TopLeft)
					tl.Add(triggerAxis);
				else
					br.Add(triggerAxis);
			}

			// Thickness of one horizontal axis strip, measured with the given Graphics.
			int localSize = resources.HorLocalWidth(gfx);

			// In horizontal mode one strip is reserved for the base axis, and the value axes
			// become columns. Example: width 800 gives left 2 and right 798; left-side axes of
			// widths 40 and 30 move left to 72.
			if (axisBase.Layout.Align == Alignment.Horizontal)
			{
				if (axisBase.Layout.Pos == Position.TopLeft)
					top += localSize;
				else
					bottom -= localSize;

				foreach (Axis axis in tl)
				{
					axis.Control.Location = new Point(left, top);
					axis.Control.Height = bottom - top;
					axis.CurrentScale.UpdatePixelRatio(axis.Control.PixelMin, axis.Control.PixelMax);
					left += axis.Control.Width = axis.Layout.DoLayout(gfx, axis.CurrentScale);
				}
				foreach (Axis axis in br)
				{
					axis.Control.Top = top;
					axis.Control.Height = bottom - top;
					axis.CurrentScale.UpdatePixelRatio(axis.Control.PixelMin, axis.Control.PixelMax);
					right -= axis.Control.Width = axis.Layout.DoLayout(gfx, axis.CurrentScale);
					axis.Control.Left = right;
				}

				// The base axis is placed after the value axes so that it spans exactly the
				// chart's final left-to-right range.
				if (axisBase.Layout.Pos == Position.TopLeft)
					axisBase.Control.Bounds = new Rectangle(left, top - localSize, right - left, localSize);
				else
					axisBase.Control.Bounds = new Rectangle(left, bottom, right - left, localSize);

				axisBase.CurrentScale.UpdatePixelRatio(axisBase.Control.PixelMin, axisBase.Control.PixelMax);
				axisBase.Layout.DoLayout(gfx, axisBase.CurrentScale);
			}
			else
			{
				// In vertical mode each value axis becomes a horizontal strip. Space is reserved
				// per axis from the full side lists, which include the trigger axis.
				top += localSize * avcManager.TopLeftAxes.Count;
				bottom -= localSize * avcManager.BottomRightAxes.Count;

				if (axisBase.Layout.Pos == Position.TopLeft)
				{
					axisBase.Control.Location = new Point(left, top);
					axisBase.Control.Height = bottom - top;
					axisBase.CurrentScale.UpdatePixelRatio(axisBase.Control.PixelMin, axisBase.Control.PixelMax);
					left += axisBase.Control.Width = axisBase.Layout.DoLayout(gfx, axisBase.CurrentScale);
				}
				else
				{
					axisBase.Control.Top = top;
					axisBase.Control.Height = bottom - top;
					axisBase.CurrentScale.UpdatePixelRatio(axisBase.Control.PixelMin, axisBase.Control.PixelMax);
					right -= axisBase.Control.Width = axisBase.Layout.DoLayout(gfx, axisBase.CurrentScale);
					axisBase.Control.Left = right;
				}

				tl.Reverse();
				br.Reverse();

				// Top strips stack upward from the chart edge and bottom strips stack downward, so
				// the first item after the reverse sits next to the chart.
				int axisTop = top - localSize;
				foreach (Axis axis in tl)
				{
					axis.Control.Bounds = new Rectangle(left, axisTop, right - left, localSize);
					axis.CurrentScale.UpdatePixelRatio(axis.Control.PixelMin, axis.Control.PixelMax);
					axis.Layout.DoLayout(gfx, axis.CurrentScale);
					axisTop -= localSize;
				}
				axisTop = bottom;
				foreach (Axis axis in br)
				{
					axis.Control.Bounds = new Rectangle(left, axisTop, right - left, localSize);
					axis.CurrentScale.UpdatePixelRatio(axis.Control.PixelMin, axis.Control.PixelMax);
					axis.Layout.DoLayout(gfx, axis.CurrentScale);
					axisTop += localSize;
				}
			}

			chart.Bounds = new Rectangle(left, top, right - left, bottom - top);
			ResumeLayout();
		}

		public ScopeTrigger Trigger { get { return trigger; } }
		/// <summary>
		/// Play and Stop buttons always mirror the trigger state. Enabling clears any zoom before
		/// the trigger starts.
		/// </summary>
		public bool TriggerEnabled
		{
			get { return trigger.Enabled; }
			set
			{
				btnPlay.Enabled = !value;
				btnStop.Enabled = value;
				if (value == true)
					ZoomClear(true);
				trigger.Enabled = value;
				overlayManager.UpdateTriggerOverlays(true, true);
				view.Overview.Invalidate();
			}
		}
		ToolStripButton btnAutoColor, btnAutoScaleAll, btnZoomUndo,
				  btnZoomClear, btnPlay, btnStop;
		ToolStripDropDownButton btnShowMarkers;
		private List<string> dragStrings;

		/// <summary>
		/// Images 0 to 5 back the six plain buttons. Each marker menu item's Tag is a bit mask: bit
		/// 0 shows base markers and bit 1 shows value markers. The AddRange order sets the toolbar
		/// order.
		/// </summary>
		private void InitToolbar()
		{
			ImageList.ImageCollection images = Resources.ToolbarImages.Images;
			btnAutoColor = new ToolStripButton(Properties.Resources.AutoColor, images[0], new EventHandler(BtnAutoColorClick));
			btnAutoColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnAutoScaleAll = new ToolStripButton(Properties.Resources.AutoScaleAll, images[1], new EventHandler(BtnAutoScaleAllClick));
			btnAutoScaleAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnZoomUndo = new ToolStripButton(Properties.Resources.ZoomUndo, images[2], new EventHandler(BtnZoomUndoClick));
			btnZoomUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnZoomClear = new ToolStripButton(Properties.Resources.ZoomClear, images[3], new EventHandler(BtnZoomClearClick));
			btnZoomClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPlay = new ToolStripButton(Properties.Resources.Play, images[4], new EventHandler(BtnPlayClick));
			btnPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnStop = new ToolStripButton(Properties.Resources.Stop, images[5], new EventHandler(BtnStopClick));
			btnStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnShowMarkers = new ToolStripDropDownButton(Properties.Resources.ShowMarkersText);
			btnShowMarkers.DisplayStyle = ToolStripItemDisplayStyle.Image;
			UpdateBtnShowMarkersImage();

			ImageList.ImageCollection smallImages = Resources.SmallToolbarImages.Images;
			ToolStripItem item;
			item = btnShowMarkers.DropDownItems.Add(Properties.Resources.ShowMarkersNone,
				smallImages[4], new EventHandler(OnChangeMarkerVisibility));
			item.ImageScaling = ToolStripItemImageScaling.None;
			item.Tag = 0;
			item = btnShowMarkers.DropDownItems.Add(Properties.Resources.ShowMarkersBase,
				smallImages[5], new EventHandler(OnChangeMarkerVisibility));
			item.ImageScaling = ToolStripItemImageScaling.None;
			item.Tag = 1;
			item = btnShowMarkers.DropDownItems.Add(Properties.Resources.ShowMarkersValue,
				smallImages[6], new EventHandler(OnChangeMarkerVisibility));
			item.ImageScaling = ToolStripItemImageScaling.None;
			item.Tag = 2;
			item = btnShowMarkers.DropDownItems.Add(Properties.Resources.ShowMarkersAll,
				smallImages[7], new EventHandler(OnChangeMarkerVisibility));
			item.ImageScaling = ToolStripItemImageScaling.None;
			item.Tag = 3;

			ToolStrip toolBar = view.ToolBar;
			toolBar.Visible = true;

			toolBar.Items.AddRange(new ToolStripItem[] {
				btnPlay, btnStop, btnAutoColor,
				btnAutoScaleAll, btnZoomUndo, btnZoomClear,
				btnShowMarkers
			});
		}

		/// <summary>
		/// Same bit mask as the menu Tags. Base markers only give image 12, and both kinds give
		/// image 14.
		/// </summary>
		private void UpdateBtnShowMarkersImage()
		{
			btnShowMarkers.Image = Resources.ToolbarImages.Images[11
				+ (markerSettings.showBaseMarkers ? 1 : 0)
				+ (markerSettings.showValueMarkers ? 2 : 0)];
		}
		private void OnChangeMarkerVisibility(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			if (item != null)
			{
				// Tag is boxed as an int, so the cast relies on every menu item having been given
				// an integer Tag in InitToolbar.
				int i = (int)item.Tag;
				btnShowMarkers.Image = Resources.ToolbarImages.Images[11 + i];
				markerSettings.showBaseMarkers = (i & 1) != 0;
				markerSettings.showValueMarkers = (i & 2) != 0;
				overlayManager.UpdateOverlays();
				view.SignalGrid.OnColumnVisibilyChanged();
			}
		}

		private void BtnAutoColorClick(object sender, EventArgs e)
		{
			avcManager.SetAutoColors();
			Invalidate(true);
			view.SignalGrid.UpdateGridSource();
			view.SignalGrid.Control.Invalidate();
		}
		/// <summary>
		/// Only axes whose AutoScale returns true get new paint data. Layout, overlays and grid
		/// values are refreshed once, after the loop.
		/// </summary>
		private void BtnAutoScaleAllClick(object sender, EventArgs e)
		{
			bool needLayout = false;
			foreach (AxisValue axis in avcManager.ValueAxes)
				if (axis.AutoScale())
				{
					needLayout = true;
					CalcCurvePaintData(axis, false);
				}
			if (needLayout)
			{
				DoLayout();
				overlayManager.UpdateTriggerOverlays(false, true);
				Invalidate(true);
				view.SignalGrid.UpdateValueMarkerValues();
			}
		}
		/// <summary>
		/// Does nothing unless the base axis is zoomed. The undo buttons stay enabled only while
		/// the base axis is still zoomed after the undo.
		/// </summary>
		private void BtnZoomUndoClick(object sender, EventArgs e)
		{
			if (axisBase.IsZoomed)
			{
				BaseAxis.ZoomUndo();
				foreach (AxisValue axis in avcManager.ValueAxes)
					axis.ZoomUndo();

				btnZoomClear.Enabled = btnZoomUndo.Enabled = BaseAxis.IsZoomed;
				DoLayout();
				CalcCurvePaintData(null, false);
				overlayManager.UpdateTriggerOverlays(true, true);
				overlayManager.UpdateMarkerBaseText();
				view.SignalGrid.UpdateMarkerValues();
				view.Overview.CalcMem(true);
				Invalidate(true);
			}
		}
		private void BtnZoomClearClick(object sender, EventArgs e)
		{
			ZoomClear(true);
		}

		private void BtnPlayClick(object sender, EventArgs e)
		{
			if (!TriggerEnabled)
				TriggerEnabled = true;
		}
		private void BtnStopClick(object sender, EventArgs e)
		{
			if (TriggerEnabled)
				TriggerEnabled = false;
		}

		/// <summary>
		/// Stops a running trigger and returns whether it was running.
		/// </summary>
		public bool OnRectZoomDrawn()
		{
			bool oldEnabled = TriggerEnabled;
			if (oldEnabled)
				TriggerEnabled = false;

			return oldEnabled;
		}
		public void OnRectZoom()
		{
			btnZoomUndo.Enabled = true;
			btnZoomClear.Enabled = true;

			overlayManager.UpdateTriggerOverlays(true, true);
			overlayManager.UpdateMarkerBaseText();
			view.SignalGrid.UpdateMarkerValues();
			view.Overview.CalcMem(true);
		}
		/// <summary>
		/// The zoom buttons are disabled even when nothing is zoomed. With update false, the axes
		/// are unzoomed without any layout or repaint.
		/// </summary>
		public void ZoomClear(bool update)
		{
			btnZoomUndo.Enabled = btnZoomClear.Enabled = false;
			if (axisBase.IsZoomed)
			{
				BaseAxis.ZoomClear();
				foreach (AxisValue axis in avcManager.ValueAxes)
					axis.ZoomClear();
				if (update)
				{
					DoLayout();
					CalcCurvePaintData(null, false);
					overlayManager.UpdateTriggerOverlays(true, true);
					overlayManager.UpdateMarkerBaseText();
					view.SignalGrid.UpdateMarkerValues();
					view.Overview.CalcMem(true);
					Invalidate(true);
				}
			}
		}
		public bool DragAllowed { get { return (dragStrings.Count > 0) && !view.Locked; } }

		/// <summary>
		/// Unlocked views always allow changes. A locked view allows them only when interaction is
		/// allowed and the user setting permits changing signals.
		/// </summary>
		public bool AllowChangeSignals
		{
			get
			{
				if (!view.Locked ||
					(view.AllowInteraction &&
					userInteractionSettings.AllowChangeSignals))
					return true;

				return false;
			}
		}
		public string[] DragStrings { get { return dragStrings.ToArray(); } }
		/// <summary>
		/// Only AnalogIn and Calculation channel ids are kept. Without a parser nothing is added.
		/// </summary>
		private void SetDragStrings(IDataObject dataObject)
		{
			IChannelIdParser parser = ChannelParser;
			if (parser == null)
				return;
			foreach (string id in DragDropHelper.GetIds(dataObject, Host))
			{
				ChannelType type = parser.GetChannelType(id);
				if (type == ChannelType.AnalogIn || type == ChannelType.Calculation)
					dragStrings.Add(id);
			}
		}
		/// <summary>
		/// The list is created on first use and cleared on every drag. The drop effect is None
		/// unless changes are allowed and at least one id was accepted.
		/// </summary>
		public void SetDragStrings(DragEventArgs drgevent)
		{
			if (dragStrings == null)
				dragStrings = new List<string>();
			else
				dragStrings.Clear();
			SetDragStrings(drgevent.Data);
			drgevent.Effect = (AllowChangeSignals && dragStrings.Count > 0) ? drgevent.AllowedEffect : DragDropEffects.None;
		}
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			SetDragStrings(drgevent);
		}
		/// <summary>
		/// A value-axis target gets all the dragged curves. Any other target uses the AddCurve
		/// overload without an axis.
		/// </summary>
		public void DropCurve(Axis axis)
		{
			AxisValue targetScale = axis as AxisValue;
			if (targetScale == null)
				foreach (string id in dragStrings)
					avcManager.AddCurve(id);
			else
				foreach (string id in dragStrings)
					avcManager.AddCurve(id, targetScale);
		}
		/// <summary>
		/// Uses the ids gathered when the drag entered, not the drop data.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			if (AllowChangeSignals)
				if (dragStrings.Count > 0)
					DropCurve(null);
		}

		private IMouseWheelHandler mouseWheelHandler;
		public IMouseWheelHandler MouseWheelHandler
		{
			get { return mouseWheelHandler; }
			set { mouseWheelHandler = value; }
		}

		/// <summary>
		/// Wheel input is ignored until a handler is assigned.
		/// </summary>
		public void ProcessMouseWheel(int delta)
		{
			if (mouseWheelHandler != null)
				mouseWheelHandler.HandleMouseWheel(delta);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Focused)
				Focus();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Every curve, the base axis value curve and the trigger all receive the same advance
		/// data.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{

			foreach (Curve curve in avcManager.Curves)
				curve.AdvanceTime(advanceInfos);
			axisBase.ValueCurve.AdvanceTime(advanceInfos);
			trigger.AdvanceTime(advanceInfos);
		}

		/// <summary>
		/// True keeps the current settings object and applies a clone changed by the print
		/// settings. False puts the kept object back once and then forgets it, so a second false
		/// does nothing.
		/// </summary>
		private ResourcesSettings resBackup;
		public bool UsePrintResources
		{
			set
			{
				if (value)
				{
					resBackup = resources.Settings;
					ResourcesSettings s = resources.Settings.Clone();
					s.ApplyPrintSettings(printSettings);
					resources.ApplySettings(s);
					view.SignalGrid.UpdateColors();
				}
				else
					if (resBackup != null)
					{
						resources.ApplySettings(resBackup);
						overlayManager.UpdateOverlays();
						view.SignalGrid.UpdateColors();
						resBackup = null;
					}
			}
		}

		/// <summary>
		/// Lays out again against the printer Graphics, paints the axes into their rectangles,
		/// recomputes paint data for the new sizes, then fills the chart, clips to it and paints
		/// curves and overlays. PostPrint restores the screen layout afterwards.
		/// </summary>
		protected override void PrintTo(Graphics printGfx, Rectangle printRect)
		{
			base.PrintTo(printGfx, printRect);
			DoLayout(printGfx);
			if ((chart.Width > 0) && (chart.Height > 0))
			{
				// draw axes
				foreach (Axis axis in avcManager.TopLeftAxes)
					axis.Layout.Paint(printGfx, axis.Control.ClientRectangle);
				foreach (Axis axis in avcManager.BottomRightAxes)
					axis.Layout.Paint(printGfx, axis.Control.ClientRectangle);
				BaseAxis.Layout.Paint(printGfx, BaseAxis.Control.ClientRectangle);

				CalcCurvePaintData(null, false);

				printGfx.FillRectangle(Res.chartBrush, chart.Bounds);
				printGfx.SetClip(chart.Bounds);
				chart.DoPaint(printGfx);
				overlayManager.UpdateOverlays();
				overlayManager.Print(printGfx);
			}
		}

		protected override void PostPrint()
		{
			DoLayout();
			CalcCurvePaintData(null, false);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(resources.backBrush, e.ClipRectangle);
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			DoLayout();
		}

		/// <summary>
		/// One context menu is reused, and its items are rebuilt on each right click. Properties is
		/// disabled while the view is locked.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (menu == null)
					menu = new ContextMenuStrip();
				menu.Items.Clear();
				ToolStripMenuItem miProperties = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.properties_small, new EventHandler(view.OnShowProperties));
				miProperties.Enabled = !view.Locked;
				menu.Items.Add(miProperties);
				menu.Show(PointToScreen(e.Location));
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Runs after channel data changes: memory length is rechecked before the chart is cleared
		/// and the chart, base axis and grid are repainted.
		/// </summary>
		public void OnChannelsUpdated()
		{
			CheckMemoryLength();
			chart.Clear();
			chart.Invalidate();
			axisBase.Control.Invalidate();
			view.SignalGrid.Control.Invalidate();
		}
	}
}
