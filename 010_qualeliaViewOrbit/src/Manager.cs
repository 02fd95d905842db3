/*
 * Coordinates one orbit or circle chart view. It builds the chart, legend, overlay windows and the
 * axis, item, marker, layout and color sub-managers, and routes settings changes through them.
 * Settings move as a ManagerSettings snapshot: CreateSettings copies the current state, callers
 * edit it (XML load, channel, image or text drops), and ApplySettings pushes it to every
 * sub-manager, which collect the needed follow-up work in a SettingsActions object that
 * PerformActions then carries out. A 75 ms timer feeds new curve data into the chart and widens
 * the layout when data leaves the axis limits. Keyboard stepping of the interactive marker and
 * printing with swapped resources are also handled here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;
using qualelia.Utility;
using qualelia.Client.Data;
using qualelia.View.Utility;
using qualelia.Client.View;
using System.Diagnostics;
using qualelia.Logging;
using qualelia.View.Orbit.Properties;
using cytaRio.Shared.Gui.Data;
using cytaRio.Shared.Gui.Resources;
using System.Linq;
using System.IO;

namespace qualelia.View.Orbit
{
	/// <summary>
	/// Owns the sub-managers and both timers; Dispose must be called to stop the timers and release
	/// them.
	/// </summary>
	internal class Manager : IDisposable
	{
		#region MemberVars
		
		private OrbitView view;
		
		private GeneralSettings generalSettings;
		
		private ResourceSettings resSettings;
		
		private PrintSettings printSettings;
	
		
		private Chart chart;

		
		/// <summary>
		/// Overlay window manager attached to the chart; it is created in the constructor and made
		/// visible there.
		/// </summary>
		private global::qualelia.Utility.OverlayWindowManager olwManager;

		
		private Legend legend;

		#region Managers

		LayoutManager layManager;
		
		ResourceManager resManager;
		
		AcManager acManager;
		
		AbManager abManager;
		
		MarkerManager markerManager;
		
		AdditionalLegend additionalLegend;
		
		ColorManager colorManager;

		#endregion
		
		/// <summary>
		/// Set by Pause and cleared by UnPause; while set, the advance timer leaves new curve data
		/// unprocessed.
		/// </summary>
		private bool paused;
		
		/// <summary>
		/// Advance timer, started in the constructor, whose tick pulls new curve data into the
		/// chart.
		/// </summary>
		private System.Windows.Forms.Timer tAdvance;
		
		/// <summary>
		/// Not started here; each tick drops the pending channel only if bDropCurve is set.
		/// </summary>
		public System.Windows.Forms.Timer dropCurveTimer;

		
		public bool bDropCurve;
		

		
		/// <summary>
		/// Ratchet that repeats marker steps while an arrow or L/R key is held; MaxStep is set to 4
		/// in the constructor.
		/// </summary>
		private AdvancedRatchetStep keyStep;
		
		private bool bLoadingFromXML;
				
		/// <summary>
		/// Screen bounds; printBounds replaces them while the view is printing, so printing never
		/// disturbs the on-screen layout.
		/// </summary>
		private Rectangle bounds;
		
		private Rectangle printBounds;

		/// <summary>
		/// Stays null until SetDragStrings(DragEventArgs) first runs, so DragAllowed and DropCurve
		/// rely on a drag having been evaluated first.
		/// </summary>
		List<string> dragStrings;
		
		public string droppedImagePath = string.Empty; //path of a dropped image file to show in orbitview

		#endregion
		private IMouseWheelHandler mouseWheelHandler;
		
		/// <summary>
		/// Settings come first because the chart and the sub-managers are built with this manager
		/// and may read them. Resource settings are loaded from the registry, while print and
		/// general settings are only built for the view mode.
		/// </summary>
		public Manager(OrbitView view, bool plrHost)
		{
			this.view = view;
			printSettings = new PrintSettings(view.Mode);
			generalSettings = new GeneralSettings(view.Mode, plrHost);
			resSettings = ResourceSettings.LoadFromRegistry(view.Mode,plrHost);
			view.BackColor = resSettings.backColor;
			view.UpdateTime = generalSettings.UpdateTime;
			this.chart = new Chart(this);
			// The chart starts hidden; it is added to the view's controls so the overlay window
			// manager can attach to it.
			this.chart.Visible = false;
			view.Controls.Add(chart);
			this.olwManager = new global::qualelia.Utility.OverlayWindowManager(chart);
			this.olwManager.Visible = true;
			this.legend = new Legend(this);
			this.additionalLegend = new AdditionalLegend(this.chart, this, this.legend);

			layManager = new LayoutManager(this);
			resManager = new ResourceManager();
			acManager = new AcManager(this);
			abManager = new AbManager(this);
			markerManager = new MarkerManager(this);
			colorManager = new ColorManager(this);

			// The advance timer runs from construction on; pausing only makes its tick skip the
			// data work.
			this.tAdvance = new System.Windows.Forms.Timer();
			this.tAdvance.Tick += new System.EventHandler(this.tAdvance_Tick);
			this.tAdvance.Interval = 75;
			this.tAdvance.Start();

			this.dropCurveTimer = new System.Windows.Forms.Timer();
			this.dropCurveTimer.Interval = 100;
			this.dropCurveTimer.Tick += new EventHandler(OnDropCurveTimerTick);
			

			
			this.keyStep = new AdvancedRatchetStep();
			this.keyStep.MaxStep = 4;
		}

		/// <summary>
		/// Prefixes the section name only for a plr host, e.g. "Layout" becomes "_plrLayout" when
		/// plrHost is true and stays "Layout" otherwise.
		/// </summary>
		public static string GetRegistrySection(string originalSection, bool plrHost)
		{
			string returnval = String.Empty;
			if (plrHost)
			{
				returnval = "_plr";
				returnval += originalSection;
			}
			else
			{
				returnval = originalSection;
			}
			return returnval;
		}

		#region Properties

		
		public long UpdateTimeTicks
		{
			get
			{
				return generalSettings.UpdateTime.Ticks;
			}
		}
		
		public bool AdvanceWithTimer
		{
			get
			{
				return true;
			}
		}


		#endregion

		public bool HasItems()
		{
			return acManager.Items.Count > 0;
		}

		#region Destructor
		/// <summary>
		/// Clears bDropCurve after every tick, so a drop that is pending runs once; DropCurve(null)
		/// also stops the timer.
		/// </summary>
		private void OnDropCurveTimerTick(object sender, System.EventArgs e)
		{
			if(bDropCurve)
			{
				this.DropCurve(null);
			}
			
			bDropCurve = false;
		}

		
		/// <summary>
		/// Sub-managers are disposed between BeginRemoveReferences and EndRemoveReferences on the
		/// provider. The Tick handlers are unhooked before each timer is disposed, and the chart is
		/// disposed only if nothing has disposed it yet.
		/// </summary>
		public void Dispose()
		{
			view.Provider.BeginRemoveReferences();

			acManager.Dispose();
			legend.Dispose();
			markerManager.Dispose();
			olwManager.Dispose();
			resSettings.Dispose();
			resManager.Dispose();
			
            tAdvance.Stop();
			
			this.dropCurveTimer.Tick -= this.OnDropCurveTimerTick;
			this.dropCurveTimer.Dispose();
			this.tAdvance.Tick -= this.tAdvance_Tick;
			this.tAdvance.Dispose();
			if (!chart.IsDisposed) chart.Dispose();

			view.Provider.EndRemoveReferences();
		}
		#endregion

		#region Read/Write XML
		
		/// <summary>
		/// Writes format version 2 and then each section in a fixed order; LoadNewXmlSettings reads
		/// the sections by node, from the same kinds of settings objects.
		/// </summary>
		public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
		{
			XmlHelper.AddElement(xmlOut, "version", 2);
			printSettings.SaveToXml(xmlOut);
			resSettings.SaveToXml(xmlOut);
			generalSettings.SaveToXml(xmlOut);
			layManager.SaveToXml(xmlOut);
			acManager.SaveToXml(viewHost, xmlOut);
			abManager.SaveToXml(xmlOut);
			markerManager.SaveToXml(xmlOut);
			additionalLegend.SaveToXml(xmlOut);
			colorManager.SaveToXml(xmlOut);
		}

		
		public bool LoadingFromXML
		{
			get
			{
				return bLoadingFromXML;
			}
			set
			{
				bLoadingFromXML = value;
			}
		}
		
		/// <summary>
		/// The XML is laid over a snapshot of the current state, so sections absent from the node
		/// keep their present values. A layout pass and a possible view activation follow only when
		/// items exist, and the toolbar is refreshed in every case.
		/// </summary>
		public void LoadFromXml(IViewHost3 viewHost, XmlNode node)
		{
			ManagerSettings managerSettings = this.CreateSettings();
			LoadNewXmlSettings(viewHost, node, managerSettings, view.Mode, view.PlrHost);
			ApplySettings(managerSettings);

			if (acManager.Items.Count > 0)					
			{
				if (ViewMustBeActive())
				{
					view.Active = true;
				}
				layManager.DoLayout();
			}
			view.UpdateToolbar();
		}

		/// <summary>
		/// Each settings part is read independently from the node. Old files that carry the compat
		/// flip flags get every base or value axis marked as flipped, so their orientation survives
		/// under the per-axis flag.
		/// </summary>
		private void LoadNewXmlSettings(IViewHost3 viewHost, XmlNode node, ManagerSettings settings, OrbitView.ViewMode mode, bool plrHost)
		{
			settings.printSettings = PrintSettings.LoadFromXml(node, mode);
			settings.resourceSettings = ResourceSettings.LoadFromXml(node, mode, resSettings);
			settings.generalSettings = GeneralSettings.LoadFromXml(node, mode, plrHost);
			settings.layoutSettings = LayoutSettings.LoadFromXml(node, mode, plrHost);

			settings.abSettings = this.AbManager.LoadFromXml(node);
			settings.acSettings = this.acManager.LoadFromXml(viewHost, node);
			settings.markerSettings = MarkerManager.LoadFromXml(mode, node);
			settings.additionalLegendSettings = AdditionalLegend.LoadFromXml(mode, node);

			settings.colorSettings = ColorSettings.LoadFromXml(mode, node);

			if (settings.layoutSettings.compatFlipBases)
			{
				foreach (AxisBaseSettings abs in settings.abSettings.AxisSettingsList)
				{
					abs.Flipped = true;
				}
			}

			if (settings.layoutSettings.compatFlipValues)
			{
				foreach (AxisValueSettings avs in settings.acSettings.AxisSettingsList)
				{
					avs.Flipped = true;
				}
			}
		}
		
		/// <summary>
		/// Print, resource and general settings are cloned, so editing the returned snapshot
		/// changes nothing live until it is passed to ApplySettings.
		/// </summary>
		public ManagerSettings CreateSettings()
		{
			return new ManagerSettings
			{
				printSettings = printSettings.Clone(),
				resourceSettings = resSettings.Clone(),
				generalSettings = generalSettings.Clone(),
				layoutSettings = layManager.CreateSettings(),
				acSettings = acManager.CreateSettings(),
				abSettings = abManager.CreateSettings(),
				markerSettings = markerManager.CreateSettings(),
				additionalLegendSettings = additionalLegend.CreateSettings(),
				colorSettings = colorManager.CreateSettings()
			};
		}
		
		/// <summary>
		/// Print, resources, general and layout settings are applied before the axes and items, so
		/// those see the new fonts and layout. The whole update runs between BeginRemoveReferences
		/// and EndRemoveReferences, and the collected actions run only after that bracket closes.
		/// </summary>
		public void ApplySettings(ManagerSettings newSettings)
		{
			
			SettingsActions actions = new SettingsActions(false);
			view.Provider.BeginRemoveReferences();


			// The sort below reorders the caller's acSettings item list in place.
			this.printSettings = newSettings.printSettings.Clone();
			this.ApplyResources(newSettings.resourceSettings.Clone(), actions);
			this.ApplyGeneral(newSettings.generalSettings.Clone(), actions);
			this.layManager.ApplySettings(newSettings.layoutSettings.Clone(), false, actions);

			//need the sort to get the initial ticks right
			newSettings.acSettings.ItemSettingsList.Sort(
				delegate (IItemSettings s1, IItemSettings s2)
				{
					return s1.DrawPosition.CompareTo(s2.DrawPosition);
				});
			AbManager.UpdateInitialTicks(newSettings.abSettings, newSettings.acSettings, view.Host);
			this.abManager.ApplySettings(newSettings.abSettings, actions);
			this.acManager.ApplySettings(newSettings.acSettings, actions);
			this.markerManager.ApplySettings(newSettings.markerSettings, actions);
			this.additionalLegend.ApplySettings(newSettings.additionalLegendSettings, actions);
			this.legend.ApplySettings(actions);
			this.colorManager.ApplySettings(newSettings.colorSettings, actions);

			OrbitView v = view;
			v.UpdateToolbar();

			// In circle mode the layout is told the largest value count across the items after
			// they have been applied.
			if (view.Mode == OrbitView.ViewMode.Circle)
			{
				this.layManager.TakeMaxNumberOfValuesIntoAccount_Cycle(acManager.GetMaxNumberOfValues_Cycle());
			}

			view.Provider.EndRemoveReferences();
			PerformActions(actions);

		}
		
		/// <summary>
		/// Swaps in the new resources and compares them with the previous ones. A color change
		/// clears the resource manager's cache, sets the back color and asks for paint data and a
		/// full repaint; a different axis font asks for a full layout.
		/// </summary>
		private void ApplyResources(ResourceSettings newSettings, SettingsActions actions)
		{
			
			ResourceSettings prev = resSettings;
			resSettings = newSettings;
			if (!prev.ColorsEqual(resSettings))
			{
				this.resManager.Clear();
				this.view.BackColor = resSettings.backColor;			
				actions.calcPaintData = true;
				actions.InvalidateAll = true;
			}
			
			if (!prev.fontAxis.Equals(resSettings.fontAxis))
			{
				actions.FullLayout = true;
			}
		}

		/// <summary>
		/// The toolbar flag is always copied. An update time change is pushed to the view, but the
		/// change event is requested only for an offline host; a toggled showAllCircles asks only
		/// for a chart repaint.
		/// </summary>
		public void ApplyGeneral(GeneralSettings newSettings, SettingsActions actions)
		{
			
			GeneralSettings oldSettings = generalSettings;
			generalSettings = newSettings;

			//General settings
			view.ShowToolbar = newSettings.showToolbar;

			if (view.UpdateTime != newSettings.UpdateTime)
			{
				view.UpdateTime = newSettings.UpdateTime;
				if (view.OfflineHost)
				{
					actions.fireUpdateTimeChanged = true;
				}
			}
			if (oldSettings.showAllCircles != newSettings.showAllCircles)
			{
				actions.invalidateChart = true;
			}

			view.UpdateAdaptPlanesButton();
		}

        public void UpdateHarmonicRatio(double harmonicRatio)
        {
            GeneralSettings generalSettings = this.General.Clone();
            SettingsActions actions = new SettingsActions(false);
            this.ApplyGeneral(generalSettings, actions);
            this.PerformActions(actions);
        }

        public void ShowHarmonicTable(bool bShowHarmonicTable)
        {
            GeneralSettings generalSettings = this.General.Clone();
            SettingsActions actions = new SettingsActions(false);
            this.ApplyGeneral(generalSettings, actions);
            this.PerformActions(actions);
        }
		
		/// <summary>
		/// The order matters: offline paint data is refreshed first and forces a full layout, then
		/// value axes are auto-scaled and laid out, and only then is online paint data recalculated
		/// so it uses the new scales. Repaints and the offline update-time event come last.
		/// </summary>
		public void PerformActions(SettingsActions actions)
		{
			
			if (actions.calcPaintData && view.OfflineHost)
			{
				this.view.UpdateResults(actions);
				actions.FullLayout = true;
			}			
			if (actions.layout)
			{
				foreach (AxisValue value in this.AcManager.ValueAxes)
				{
					value.AutoScale();
				}
				this.layManager.DoLayout();
			}
			if (actions.calcPaintData && !view.OfflineHost)
			{
				CalcPaintData(null);
			}
			if (actions.invalidateAxes)
			{
				foreach (AxisBase bs in this.abManager.Axes)
				{
					bs.Control.Invalidate();
				}
				foreach (AxisValue valueobj in this.acManager.ValueAxes)
				{
					valueobj.Control.Invalidate();
				}
			}
			if (actions.invalidateChart)
			{
				chart.Invalidate();
			}
			if (actions.invalidateMarkers)
			{
				markerManager.InvalidateMarkers();
			}

			if (view.OfflineHost && actions.fireUpdateTimeChanged)
			{
				view.OnUpdateTimeChanged(null, System.EventArgs.Empty);
			}			
		}
		#endregion
		
		#region Properties

		public OrbitView View
		{
			get{ return view; }
		}

		public Chart Chart
		{
			get{ return chart; }
		}

		public GeneralSettings General
		{
			get{ return generalSettings; }
		}

		public ResourceSettings Res
		{
			get{ return resSettings; }
		}

		public ResourceManager ResManager
		{
			get{ return resManager; }
		}

		public LayoutManager LayoutManager
		{
			get{ return layManager; }
		}

		public AcManager AcManager
		{
			get{ return acManager; }
		}
       
        
        public AbManager AbManager
		{
			get{ return abManager; }
		}
            
        public MarkerManager MarkerManager
		{
			get{ return markerManager; }
		}

		public AdditionalLegend AdditionalLegend
		{
			get{ return additionalLegend; }
		}

		public ColorManager ColorManager
		{
			get { return colorManager; }
		}
        
        public bool IsZoomed()
		{
			return AcManager.IsZoomed();
		}


		public global::qualelia.Utility.OverlayWindowManager OlwManager
		{
			get{ return olwManager; }
		}

		public Legend Legend
		{
			get{ return legend; }
		}

        
		
		/// <summary>
		/// While printing, both getter and setter use printBounds, and setting them does nothing
		/// else. On screen, a new value triggers a full layout, paint data recalculation and a
		/// repaint.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				if(this.View.Printing)
				{
					return printBounds;
				}
				return bounds;
			}
			
			set
			{
				if(this.View.Printing)
				{
					printBounds = value;
				}
				else
				{
					bounds = value;
					this.layManager.DoLayout();
					CalcPaintData(null);
					this.Invalidate();
				}
			}
		}
		
		public Rectangle BoundsForChart
		{
			get
			{
				return this.Bounds;
			}
			
		}

		/// <summary>
		/// Height of a horizontal axis from the axis font: text height plus half the width of "]"
		/// plus one, e.g. a 7 x 15 measure gives 15 + 3 + 1 = 19 pixels.
		/// </summary>
		public int HorAxisHeight(Graphics g)
		{
			Size size = g.MeasureString("]", Res.fontAxis).ToSize();
			return size.Height + size.Width / 2 + 1;	// +1 to make sure hl is not clipped
		}

		public void UpdateAxisPositions()
		{
			abManager.UpdatePositions();
			acManager.UpdatePositions();
		}
		
		/// <summary>
		/// When the base axes sit at TopLeft, the value axes take the top and bottom sides and the
		/// base axes the left and right; otherwise the two swap. LeftAxes, RightAxes and BottomAxes
		/// follow the same rule.
		/// </summary>
		public List<Axis> TopAxes
		{
			get
			{
				if (this.layManager.BaseAlign == Alignment.TopLeft)
				{
					return acManager.TopLeftAxes;
				}
				else
				{
					return abManager.TopLeftAxes;
				}
			}
		}

		public List<Axis> LeftAxes
		{
			get
			{
				if (this.layManager.BaseAlign == Alignment.TopLeft)
				{
					return abManager.TopLeftAxes;
				}
				else
				{
					return acManager.TopLeftAxes;
				}
			}
		}

		public List<Axis> RightAxes
		{
			get
			{
				if (this.layManager.BaseAlign == Alignment.TopLeft)
				{
					return abManager.BottomRightAxes;
				}
				else
				{
					return acManager.BottomRightAxes;
				}
			}
		}

		public List<Axis> BottomAxes
		{
			get
			{
				if (this.layManager.BaseAlign == Alignment.TopLeft)
				{
					return acManager.BottomRightAxes;
				}
				else
				{
					return abManager.BottomRightAxes;
				}
			}
		}

		#endregion
		
		#region Activity

		/// <summary>
		/// An axis control is shown only when the view is active and that axis's settings have
		/// ShowAxis set; deactivating hides all of them.
		/// </summary>
		public void OnActiveChanged(bool bActive)
		{
			foreach (AxisValue value in this.AcManager.ValueAxes)
			{
				value.Control.Visible = (bActive && value.CreateSettings().ShowAxis);
			}
			foreach (AxisBase bv in this.AbManager.Axes)
			{
				bv.Control.Visible = (bActive && bv.CreateSettings().ShowAxis);
			}
		}

		
		#endregion
		
		#region Items
	
		/// <summary>
		/// Any curve change while zoomed clears the zoom and forces the full relayout path;
		/// otherwise only the chart is repainted unless the caller asked for a layout.
		/// </summary>
		private void OnCurveChange(bool layReq)
		{
			
			if (IsZoomed())
			{
				layReq = true;
				view.ZoomClear(false);
			}

			
			if (layReq)
			{
                this.layManager.DoLayout();
				this.CalcPaintData(null);
				this.Invalidate();
			}
			else
			{
				this.chart.Invalidate();
			}

			this.legend.Update();
			this.view.UpdateToolbar();
		}

		public void OnCurveAdded(bool layReq)
		{
			view.Active = ViewMustBeActive();
			OnCurveChange(layReq);
		}

		/// <summary>
		/// Only activity and the legend are updated here; there is no relayout or chart repaint as
		/// in OnCurveAdded.
		/// </summary>
		public void OnCurveRemoved(bool layReq)
		{
			view.Active = ViewMustBeActive();
			this.legend.Update(view.CreateGraphics());
		}

		bool ViewMustBeActive()
		{
			return ViewMustBeActive(acManager.Items);
		}

		/// <summary>
		/// The view should be active exactly when at least one item exists; the overload for live
		/// items applies the same count rule.
		/// </summary>
		public static bool ViewMustBeActive(List<IItemSettings> items)
		{
			return items.Count > 0;
		}

		public static bool ViewMustBeActive(List<IItem> items)
		{
			return items.Count > 0;
		}

		
		/// <summary>
		/// A null axis, or any axis that is not a value axis, recalculates every curve item; a
		/// value axis limits the work to the curves assigned to it. Other item types are skipped.
		/// </summary>
		public void CalcPaintData(Axis axis)
		{
			
			AxisValue avv = axis as AxisValue;
			var is_ = new List<ItemCurve>();
			if (avv == null)
			{
				foreach (IItem item in acManager.Items)
				{
					if (item is ItemCurve)
					{
						is_.Add(item as ItemCurve);
					}
				}
			}
			else
			{
				foreach (IItem item in acManager.GetItems(avv))
				{
					if (item is ItemCurve)
					{
						is_.Add(item as ItemCurve);
					}
				}
			}
			
			foreach (ItemCurve curve in is_)
			{
				curve.CalcPaintData();
			}
		}
		
		/// <summary>
		/// Repaints every base and value axis control, the chart and the markers.
		/// </summary>
		public void Invalidate()
		{
			
			foreach (AxisBase bv in this.AbManager.Axes)
			{	
				bv.Control.Invalidate();
			}

			foreach (AxisValue valueobj in this.AcManager.ValueAxes)
			{	
					valueobj.Control.Invalidate();
			}

			this.Chart.Invalidate();
			this.MarkerManager.InvalidateMarkers();
		}
		
		/// <summary>
		/// An align equal to the base alignment repaints the base axes, any other value repaints
		/// the value axes; the chart is repainted in both cases.
		/// </summary>
		public void Invalidate(Alignment align)
		{
			if (this.layManager.BaseAlign == align)
			{
				foreach (AxisBase b in this.AbManager.Axes)
				{	
					b.Control.Invalidate();
				}
			}
			else
			{
				foreach (AxisValue valueobj in this.AcManager.ValueAxes)
				{	
					valueobj.Control.Invalidate();
				}
			}
			this.chart.Invalidate();
		}
		
		#endregion
		
		#region Sync mode
		
		/// <summary>
		/// Setting false goes through UnPause(false), so the layout is not recalculated.
		/// </summary>
		public bool Paused
		{
			get
			{
				return paused;
			}
			set
			{
				if (value)
				{
					Pause();
				}
				else
				{
					UnPause(false);
				}
			}
		}
		
		
		/// <summary>
		/// Pairs curves and flags by index and stops at the shorter list.
		/// </summary>
		private void ProcessNewData(List<ItemCurve> newDataCurves, List<bool> newDataCalc)
		{
			for (int i = 0; i < newDataCurves.Count && i < newDataCalc.Count; i++)
			{
				newDataCurves[i].AddNewData(newDataCalc[i]);
			}
		}
		
		/// <summary>
		/// Feeds every curve that has new data with calculation turned on, whether or not the view
		/// is paused.
		/// </summary>
		public void ProcessAllNewData()
		{
			var curvesWithNewData = this.AcManager.Curves.FindAll(c => c.HasNewData());
			var doCalcs = new List<bool>();
			curvesWithNewData.ForEach(c => doCalcs.Add(true));
			ProcessNewData(curvesWithNewData, doCalcs);
		}

		public void Pause()
		{
			paused = true;
			view.SetPlayPauseButtons(paused);

		}

		/// <summary>
		/// Each curve and XY pair is unpaused only if the view was paused; doReqCalc then adds a
		/// value-side layout, a repaint and paint data recalculation. The flag is cleared and the
		/// buttons updated in every case.
		/// </summary>
		public void UnPause(bool doReqCalc)
		{
			
			if (paused)
			{
				using (Graphics g = view.CreateGraphics())
				{
					
					foreach (ItemCurve curve in acManager.Curves)
					{
						curve.UnPause();
					}
					foreach (IItem item in acManager.Items)
					{
						if (item is ItemXYPair)
						{
							((ItemXYPair)item).UnPause();
						}
					}
					
					
					if (doReqCalc)
					{
						layManager.DoLayout(g, layManager.ValueAlign);
						this.Invalidate(layManager.ValueAlign);
						CalcPaintData(null);
					}
				}
			}
			paused = false;
			view.SetPlayPauseButtons(paused);

			foreach (IItem item in acManager.Items)
			{
				if (item is ItemCurve)
				{
					(item as ItemCurve).UnPause();
				}
			}
		}

		#endregion
		
		#region Advance
				
		/// <summary>
		/// Runs every 75 ms. The newest clearance diameter of the first curve with new data can
		/// push the base axis ticks out of range, and each value axis holding updated items is
		/// auto-scaled. The flags then choose how much layout and repainting to do, from a full
		/// layout down to a chart repaint only.
		/// </summary>
		private void tAdvance_Tick(object sender, System.EventArgs e)
		{
			var curvesWithNewData = acManager.Curves.FindAll(c => c.HasNewData());
			var newXYPairs = new List<ItemXYPair>();
			// Every XY pair item is collected here, whether or not it has new data.
			acManager.Items.FindAll(x => x is ItemXYPair).ForEach(x=>newXYPairs.Add(x as ItemXYPair));
			if (curvesWithNewData.Count > 0 || newXYPairs.Count > 0)
			{
				if (!paused)
				{	
					var doCalcs = new List<bool>();
					var axesWithNewMinMax = new List<AxisValue>();
					bool bOutOfLimitBase = false;
					bool bOutOfLimitValues = false;
					using (Graphics g = View.CreateGraphics())
					{
						
						var curve = curvesWithNewData.Find(x => x != null);
						if(curve != null)
						if(this.abManager.UpdateTicksForOrbit(curve.GetNewestClearanceDiameter()))
							bOutOfLimitBase = true;
						
						
						foreach (AxisValue valueAxis in acManager.ValueAxes)
						{
							var updateItem = acManager.GetItems(valueAxis).Find(x=>curvesWithNewData.Contains<IItem>(x) || newXYPairs.Contains<IItem>(x));
							// An axis counts as changed when DynAutoScale reports a change or an
							// out-of-range value through oorl; a new layout for it also relays the
							// main base axis, so the base side is flagged too.
							if (updateItem != null && (valueAxis.DynAutoScale(out bool oorl) || oorl))
							{
								bOutOfLimitValues = valueAxis.Layout.DoLayout(g) || bOutOfLimitValues || oorl;
								if (this.abManager.MainAxis != null)
								{										
									this.abManager.MainAxis.Layout.DoLayout(g);
									bOutOfLimitBase = true;
								}
								valueAxis.Control.Invalidate();
								axesWithNewMinMax.Add(valueAxis);
								
							}
						}
						// Both sides out of limits give a full layout; one side lays out only its
						// own alignment.
						if (bOutOfLimitValues && bOutOfLimitBase)
						{
							layManager.DoLayout(g);
						}
						else if (bOutOfLimitValues)
						{
							layManager.DoLayout(g, layManager.ValueAlign);
						}
						else if (bOutOfLimitBase)
						{
							layManager.DoLayout(g, layManager.BaseAlign);
						}
					}
					// Out of limits, the curves take their data without calculating and everything
					// is recalculated once. Otherwise curves on rescaled axes skip their own
					// calculation and are redone per axis: with curve A on a rescaled axis and
					// curve B not, the flags are false, true and CalcPaintData runs for A's axis
					// only.
					if (bOutOfLimitValues || bOutOfLimitBase)
					{
						curvesWithNewData.ForEach(c => doCalcs.Add(false));
						ProcessNewData(curvesWithNewData, doCalcs);
						CalcPaintData(null);
					}
					else
					{
						if (axesWithNewMinMax.Count > 0)
						{
							curvesWithNewData.ForEach(c => doCalcs.Add(!axesWithNewMinMax.Contains(acManager.GetValueAxis(c))));
							ProcessNewData(curvesWithNewData, doCalcs);
							foreach (AxisValue valueAxis in axesWithNewMinMax)
							{
								CalcPaintData(valueAxis);
							}
						}
						else
						{
							curvesWithNewData.ForEach(c => doCalcs.Add(true));
							ProcessNewData(curvesWithNewData, doCalcs);
						}
					}
					// Repaints follow the same choice as the layout, falling back to the chart
					// alone when no limit was crossed.
					if (bOutOfLimitValues && bOutOfLimitBase)
					{
						Invalidate();
					}
					else if (bOutOfLimitValues)
					{
						Invalidate(layManager.ValueAlign);
					}
					else if (bOutOfLimitBase)
					{
						Invalidate(layManager.BaseAlign);
					}
					else
					{
						Chart.Invalidate();
					}
				}
			}
		}

		#endregion

		#region Dragging
		
		
		/// <summary>
		/// Needs at least one accepted channel string and an unlocked view; an image drop needs
		/// only the unlocked view.
		/// </summary>
		public bool DragAllowed
		{
			get
			{
				return dragStrings.Count > 0 &&	!view.Locked;
			}
		}

		
		public bool DragImageAllowed
		{
			get
			{
				return !view.Locked;
			}
		}


		
		public string[] DragStrings
		{
			get
			{
				return dragStrings.ToArray();
			}
			set
			{
				dragStrings = new List<string>(value);
			}
		}

        /// <summary>
        /// Gathers ids from both kinds of channel drag object and keeps only those the view's
        /// parser reports as Raw or Calc. Only when neither object supplies an id does it fall back
        /// to a channel id read from the data object, as dragged from the system tree.
        /// </summary>
        private void SetDragStrings(IDataObject dataObject)
        {
            dragStrings.Clear();
            ChannelType ct;
            IChannelIdParser cip = this.view.ChannelParser;
            ChannelDragObject dragObject = (ChannelDragObject)dataObject.GetData(typeof(ChannelDragObject));
            InspectraChannelDragObject inspectraDragObject = (InspectraChannelDragObject)dataObject.GetData(typeof(InspectraChannelDragObject));
            List<string> idList = new List<string>();
            if ((dragObject != null) && (dragObject.Ids != null))
                idList.AddRange(dragObject.Ids);
            if ((inspectraDragObject != null) && (inspectraDragObject.Ids != null))
                idList.AddRange(inspectraDragObject.Ids);

            if (idList.Count > 0)
            {
                foreach (string id in idList)
                {
                    ct = cip.GetChannelType(id);
                    if ((ct == ChannelType.Raw) || (ct == ChannelType.Calc))
                    {
                        dragStrings.Add(id);
                    }
                }
            }
            else
            {
                //For dragging from the system tree
                string inspString = this.view.GetChannelIdFromClipboard(dataObject);
                if (inspString != null)
                {
                    ct = cip.GetChannelType(inspString);
                    if ((ct == ChannelType.Raw) || (ct == ChannelType.Calc))
                    {
                        dragStrings.Add(inspString);
                    }
                }
            }
        }


		/// <summary>
		/// Rebuilds the drag state for each drag event. Only the first dropped file is checked, and
		/// its extension, without the dot, must exactly match one of the listed lowercase names to
		/// become droppedImagePath. The event gets its allowed effect when either a channel or an
		/// image drop is acceptable, and None otherwise.
		/// </summary>
		public void SetDragStrings(DragEventArgs drgevent)
		{
            //Determine type of file dragged over Orbit
            droppedImagePath = string.Empty;
 
            if (this.dragStrings == null)
            {
                this.dragStrings = new List<string>();
            }
            else
            {
                this.dragStrings.Clear();
            }            
            bool dragAllowed = false, dragImageAllowed = false;
            this.SetDragStrings(drgevent.Data);
            if (this.dragStrings.Count > 0)
            {
                dragAllowed = true;
            }
            if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
                FileInfo fInfo = new FileInfo(files[0]);
                string[] imgExtensions = { "jpg", "png", "bmp", "tif", "jpeg" };
                if (imgExtensions.Contains(fInfo.Extension.TrimStart('.')))
                {
                    this.droppedImagePath = fInfo.FullName; 
                }
            }

            if (!string.IsNullOrEmpty(droppedImagePath))
            {
                dragImageAllowed = true;
            }            
			if (this.DragAllowed && dragAllowed || this.DragImageAllowed && dragImageAllowed)
			{
				
				drgevent.Effect = drgevent.AllowedEffect;
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;				
			}
		}

		
		/// <summary>
		/// Walks the copy backwards so removing at i keeps the earlier indexes of dragStrings
		/// aligned with the copy. Only the first Raw id is turned into a curve, and if that
		/// succeeds the Calc ids are not dropped; ids of other types stay in dragStrings. The
		/// toolbar is refreshed on every path.
		/// </summary>
		public void DropCurve(Axis axis)
		{
			try
			{
				dropCurveTimer.Stop();
				if (this.dragStrings.Count == 0)
				{
					return;
				}
                //split between text and channels
                List<string> dropStrings = new List<string>(dragStrings);
                List<string> textChannels = new List<string>();
                List<string> calcAndRaw = new List<string>();
                for (int i = dropStrings.Count - 1; i >= 0; i--)
                {
                    ChannelType ct = PdaId.GetType(dropStrings[i]);
                    if (ct == ChannelType.Raw)
                    {
                        calcAndRaw.Add(this.dragStrings[i]);
                        this.dragStrings.RemoveAt(i);
                        continue;
                    }
                    if (ct == ChannelType.Calc)
                    {
                        textChannels.Add(this.dragStrings[i]);
                        this.dragStrings.RemoveAt(i);
                        continue;
                    }
                }
				if(calcAndRaw.Count>0 && DropCurve(axis, calcAndRaw[0]))
					return;
				if(textChannels.Count>0)
					DropText(textChannels);
			}
			finally
			{
				this.view.UpdateToolbar();
			}
		}

		/// <summary>
		/// Returns false without a channel parser, for an empty id, or when the client info built
		/// for the mode is not valid. If the first item setting is already a curve, that curve is
		/// pointed at the new id and named after the module instead of a second curve being added.
		/// </summary>
		public bool DropCurve(Axis axis, string inspectraString)
		{
			
			if (view.ChannelParser == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(inspectraString))
			{
				return false;
			}

			ManagerSettings newSettings = this.CreateSettings();
			ClientInfo info = null;
			if (view.Mode == OrbitView.ViewMode.Orbit)
			{
				info = new OrbitClientInfo();
			}
			else
			{
				info = new CircleClientInfo();
			}
			acManager.UpdateClientInfo(inspectraString, info);
			if (!info.IsValid)
			{
				return false;
			}
			
			bool bNewValueAxis;
			int valueAxisIndex;
			AxisValueSettings settings = GetValueAxisSettingsOnDrop(newSettings, out bNewValueAxis, out valueAxisIndex);
			if (bNewValueAxis && !newSettings.acSettings.AxisSettingsList.Contains(settings))
			{
				newSettings.acSettings.AxisSettingsList.Add(settings);
			}
			
			bool bNewBaseAxis;
			int baseAxisIndex;
			AxisBaseSettings xAxisSettings = GetBaseAxisSettingsOnDrop(newSettings, out bNewBaseAxis, out baseAxisIndex);
			// The base axis is added only when a new value axis was needed and it is not in the list yet.
			if (bNewValueAxis && !newSettings.abSettings.AxisSettingsList.Contains(xAxisSettings))
			{
				newSettings.abSettings.AxisSettingsList.Add(xAxisSettings);
			}

			CurveSettings curveSettings;
			if (newSettings.acSettings.ItemSettingsList.Count > 0 && newSettings.acSettings.ItemSettingsList[0] is CurveSettings)
			{
				curveSettings = newSettings.acSettings.ItemSettingsList[0] as CurveSettings;
			}
			else
			{
				curveSettings = new CurveSettings(acManager.CreateSettings(), view.Mode);
				newSettings.acSettings.ItemSettingsList.Add(curveSettings);
			}
			curveSettings.SpecificSettings.Id = inspectraString;
			curveSettings.Name = info.ModuleName;
			this.ApplySettings(newSettings);

			return true;
		}

		/// <summary>
		/// Returns the main base axis, or adds one. baseAxisIndex of a new axis is taken from the
		/// value axis list, so the two lists are assumed to run in parallel.
		/// </summary>
		private AxisBaseSettings GetBaseAxisSettingsOnDrop(ManagerSettings managerSettings, out bool bNew, out int baseAxisIndex)
		{
			AxisBaseSettings result;
			for (int i = 0; i < managerSettings.abSettings.AxisSettingsList.Count; i++)
			{
				AxisBaseSettings axisSettings = managerSettings.abSettings.AxisSettingsList[i];
				if (axisSettings.MainAxis)
				{
					bNew = false;
					baseAxisIndex = i;
					return axisSettings;
				}
			}
			result = new AxisBaseSettings(0, view.Mode, true);
			managerSettings.abSettings.AxisSettingsList.Add(result);
			baseAxisIndex = managerSettings.acSettings.AxisSettingsList.Count - 1;
			bNew = true;
			return result;
		}

		/// <summary>
		/// Returns the first value axis marked as main; if there is none, a main axis with the
		/// mode's resource name is appended and its index is the last position.
		/// </summary>
		private AxisValueSettings GetValueAxisSettingsOnDrop(ManagerSettings managerSettings, out bool bNew, out int valueAxisIndex)
		{
			AxisValueSettings result;
			for (int i = 0; i < managerSettings.acSettings.AxisSettingsList.Count; i++)
			{
				AxisValueSettings axisSettings = managerSettings.acSettings.AxisSettingsList[i];
				if (axisSettings.MainAxis)
				{
					bNew = false;
					valueAxisIndex = i;
					return axisSettings;
				}
			}

			result = new AxisValueSettings((view.Mode == OrbitView.ViewMode.Circle) ? Properties.Resources.CircleAxis : Properties.Resources.OrbitAxis, true, view.Mode);
			managerSettings.acSettings.AxisSettingsList.Add(result);
			valueAxisIndex = managerSettings.acSettings.AxisSettingsList.Count - 1;
			bNew = true;
			return result;
		}

		
		/// <summary>
		/// Linear scan over the item settings; an empty list returns false. ValueAxisIsUsed does
		/// the same with YAxis.
		/// </summary>
		public static bool BaseAxisIsUsed(int baseAxisIndex, List<IItemSettings> items)
		{
			foreach (IItemSettings settings in items)
			{
				if (settings.XAxis == baseAxisIndex)
				{
					return true;
				}
			}
			return false;
		}

		public static bool ValueAxisIsUsed(int valueAxisIndex, List<IItemSettings> items)
		{
			foreach (IItemSettings settings in items)
			{
				if (settings.YAxis == valueAxisIndex)
				{
					return true;
				}
			}
			return false;
		}

		
		/// <summary>
		/// Returns 0 when the view has no channel parser.
		/// </summary>
		public int GetChannelDimension(string id)
		{
			IChannelIdParser cip = view.ChannelParser;
			if (cip == null)
			{
				return 0;
			}
			return cip.GetChannelDimension(id);
		}
    
		/// <summary>
		/// An empty path does nothing. The image item is placed at the next free draw position
		/// among the snapshot's items and set to enlarge; droppedImagePath is cleared once it is
		/// applied.
		/// </summary>
		public void DropImage(string path)
		{
            string filePath = path;
			if(string.IsNullOrEmpty(filePath))
				return;
			
			var newSettings = this.CreateSettings();
			var newItem = new ItemImageSettings(0);

			newItem.DrawPosition = AcManager.GetNextDrawPosition(newItem, newSettings.acSettings.ItemSettingsList);
            newItem.PathItemImage = filePath;
			newItem.SizeMode = SizeMode.Enlarge;

			newSettings.acSettings.ItemSettingsList.Add(newItem);
            this.ApplySettings(newSettings);
            this.droppedImagePath = string.Empty;	        
		}
		
		/// <summary>
		/// The constructor argument counts the text items that exist now plus this item's place in
		/// the batch, e.g. two existing text items and three channels give 3, 4 and 5.
		/// </summary>
		public void DropText(List<string> textChannels)
		{
			int j =0;
			var newSettings = this.CreateSettings();
			foreach(var s in textChannels)
			{
				var items = this.AcManager.CreateSettings().ItemSettingsList.FindAll(p => p is ItemTextSettings);
				var newItem = new ItemTextSettings(items.Count + 1 + j);
				newItem.DynamicValue = s;
				newItem.IsDynamic = true;
				newSettings.acSettings.ItemSettingsList.Add(newItem);
				j++;
			}
			this.ApplySettings(newSettings);
		}

		#endregion Dragging

		#region mouse wheel handling

		public IMouseWheelHandler MouseWheelHandler
		{
			get
			{
				return mouseWheelHandler;
			}

			set
			{
				mouseWheelHandler = value;
			}
		}

		public void ProcessMouseWheel(int delta)
		{
			if (mouseWheelHandler != null)
				mouseWheelHandler.HandleMouseWheel(delta);
		}

		#endregion
		#region processing the keys

		
		
		/// <summary>
		/// F3, F4 and F5 run zoom undo, zoom clear and auto-scale all through the view's button
		/// handlers; other keys are ignored.
		/// </summary>
		public void ProcessKeyUpFKeys(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F3:
					this.View.BtnZoomUndoClick(this, System.EventArgs.Empty);
					break;
				case Keys.F4:
					this.View.BtnZoomClearClick(this, System.EventArgs.Empty);
					break;
				case Keys.F5:
					this.View.BtnAutoScaleAllClick(this, System.EventArgs.Empty);
					break;
			}
		}
		
		/// <summary>
		/// Releasing a stepping key resets the ratchet so stepping stops; true tells the caller the
		/// key was handled.
		/// </summary>
		public bool ProcessKeyUp(Keys keys)
		{
			
			switch (keys)
			{
				case Keys.Left : case Keys.Right: case Keys.L : case Keys.R: 
					this.keyStep.Reset();
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// The ratchet Mode values only tell the four step sequences apart. A key press restarts a
		/// sequence only when no sequence is running or a different one is. Pressing shift during
		/// the matching unshifted sequence switches to the shifted mode and changes its step size
		/// in place. Both key groups return true even when no marker is visible.
		/// </summary>
		public bool ProcessKeyDown(Keys keys)
		{
			
			bool shiftDown = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
			int staticStepSize = 3;			
			switch (keys)
			{
			   case Keys.Right: case Keys.R: 
			
					
					if (this.markerManager.Settings.MarkerVisible)
					{
						if (!shiftDown)
						{	
							if(!this.keyStep.timer.Enabled || this.keyStep.Mode != 5 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 5;
								this.keyStep.ResetAndAddHandler(KeyRightWithoutShift, 0);
							}							
						}
						else
						{
							if(this.keyStep.Mode == 5 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 6;
								this.keyStep.ChangeStaticStepSize(staticStepSize, 1);
							}								
							else if(!this.keyStep.timer.Enabled || this.keyStep.Mode != 6 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 6;
								this.keyStep.ResetAndAddHandler(KeyRightWithShift, staticStepSize);
							}
						}
					}
					return true;

			   case Keys.Left : case Keys.L : 
					
					if (this.markerManager.Settings.MarkerVisible)
					{
						if (!shiftDown)
						{
							if(!this.keyStep.timer.Enabled || this.keyStep.Mode != 7 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 7;
								this.keyStep.ResetAndAddHandler(KeyLeftWithoutShift, 0);
							}							
						}
						else
						{
							if(this.keyStep.Mode == 7 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 8;
								this.keyStep.ChangeStaticStepSize(staticStepSize, 1);
							}															
							else if(!this.keyStep.timer.Enabled || this.keyStep.Mode != 8 && this.keyStep.timer.Enabled)
							{
								this.keyStep.Mode = 8;
								this.keyStep.ResetAndAddHandler(KeyLeftWithShift, staticStepSize);
							}
						}
					}
					return true;
			}	
			return false;		
		}
		
		/// <summary>
		/// Holding Ctrl passes 1 instead of 0 as the last argument; the shifted handlers always
		/// pass 0.
		/// </summary>
		public void KeyLeftWithoutShift(int stepsize)
		{
			bool ctrlDown = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
			this.markerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, ctrlDown ? 1 : 0);
		}

		public void KeyLeftWithShift(int stepsize)
		{
			this.markerManager.MoveInteractiveMarkerUpOrDown(false, stepsize, 0);
		}

		public void KeyRightWithoutShift(int stepsize)
		{
			bool ctrlDown = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
			this.markerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, ctrlDown ? 1 : 0);
		}

		public void KeyRightWithShift(int stepsize)
		{
			this.markerManager.MoveInteractiveMarkerUpOrDown(true, stepsize, 0);
		}

		public void StopKeyStepTimers()
		{
			this.keyStep.Reset();
		}
		#endregion key handling

		#region printing

		ResourceSettings resBackup;
		/// <summary>
		/// True backs up the screen resources and changes the live ones with the print settings.
		/// False restores the backup and disposes the print version; false without a backup does
		/// nothing.
		/// </summary>
		public bool UsePrintResources
		{
			set
			{
				if (value)
				{
					resManager.Clear();
					resBackup = resSettings.Clone();
					resSettings.ApplyPrintSettings(printSettings);
					resManager.AllowTransParant = resSettings.allowTransparant;
				}
				else if (resBackup != null)
				{
					resManager.Clear();
					resSettings.Dispose();
					resSettings = resBackup;
					resManager.AllowTransParant = resSettings.allowTransparant;
					resBackup = null;
				}
			}
		}

		/// <summary>
		/// Shared bitmap, created once from the no-channel resource image.
		/// </summary>
		static public Bitmap DefaultImage = new Bitmap(Resources.imgNoChannel);

		/// <summary>
		/// Lays out with the printer graphics, then paints axes on all four sides, the chart and
		/// the legend. The chart is clipped to its client rectangle and translated to its origin,
		/// and the graphics state is restored afterwards. Nothing is painted when the chart has
		/// zero width or height.
		/// </summary>
		public void Print(Graphics gfx, Rectangle rect)
		{
			
			layManager.AdaptOrbitBaseScaleToValueScale();
			layManager.DoLayout(gfx);
			if (chart.Width > 0 && chart.Height > 0)
			{
				
				foreach (Axis axis in TopAxes)
				{
					axis.Layout.Paint(gfx, axis.Control.ClientRectangle);
				}
				foreach (Axis axis2 in LeftAxes)
				{
					axis2.Layout.Paint(gfx, axis2.Control.ClientRectangle);
				}
				foreach (Axis axis3 in RightAxes)
				{
					axis3.Layout.Paint(gfx, axis3.Control.ClientRectangle);
				}
				foreach (Axis axis4 in BottomAxes)
				{
					axis4.Layout.Paint(gfx, axis4.Control.ClientRectangle);
				}
				
				
				legend.Update(gfx);
				CalcPaintData(null);
				GraphicsState save = gfx.Save();
				gfx.SetClip(chart.ClientRectangle);
				gfx.TranslateTransform((float)chart.ClientRectangle.X, (float)chart.ClientRectangle.Y);
				chart.DoPaint(gfx);
				if (legend.Visible)
				{
					legend.DoPaint(gfx, legend.Bounds);
				}
				gfx.Restore(save);
				return;
			}
		}

		#endregion

		#region context menu actions

		/// <summary>
		/// Axes are asked only if at least one axis in that direction can be scaled manually. Each
		/// axis whose ManualScale returns true gets its own layout, followed by a full layout, a
		/// paint data recalculation and a repaint.
		/// </summary>
		public void ManualScale()
		{
			using (Graphics g = view.CreateGraphics())
			{
				if (this.CanManualScale(true, false))
				{
					//hor
					foreach (AxisBase b in this.AbManager.Axes)
					{
						if (b.ManualScale())
						{
							b.Layout.DoLayout(g);
						}
					}
				}
				
				if (this.CanManualScale(false, true))
				{
					//ver
					foreach (AxisValue a in this.AcManager.ValueAxes)
					{
						if (a.ManualScale())
						{
							a.Layout.DoLayout(g);
						}
					}
				}
				
				this.LayoutManager.DoLayout(g);

				//update
				this.CalcPaintData(null);
				this.Invalidate();
			}
		}

		/// <summary>
		/// True as soon as one axis in a requested direction can be scaled manually.
		/// </summary>
		private bool CanManualScale(bool bHor, bool bVer)
		{
			
			if (bVer)
			{
				foreach (AxisValue a in this.AcManager.ValueAxes)
				{
					if (a.CanManualScale())
					{
						return true;
					}
				}
			}
			
			if (bHor)
			{
				foreach (AxisBase bv in this.AbManager.Axes)
				{
					if (bv.CanManualScale())
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Base to value pixel lengths of the main axes, e.g. 400 and 200 give 2.0; it falls back
		/// to 1.0 when a main axis is missing or either length is zero.
		/// </summary>
		public double GetMainAxisScaleRatio()
		{
            AxisBase abMain = this.abManager.MainAxis;
            AxisValue avMain = this.acManager.MainAxis;
			
			if (abMain == null || avMain == null)
			{
				return 1.0;
			}
			int abLen = abMain.Control.PixelRange;
			int avLen = avMain.Control.PixelRange;
			
			if (abLen == 0 || avLen == 0)
			{
				return 1.0;
			}
			return (double) abLen / (double) avLen;
		}
		/// <summary>
		/// Clamps the count to at least 1, so 0 becomes 1, and returns early when that equals the
		/// current plane count; otherwise it applies the changed layout copy and records the needed
		/// actions in a.
		/// </summary>
		public void ChangePlaneCountTo(int newPlaneCount, qualelia.View.Orbit.SettingsActions a)
		{
			LayoutSettings oldLayoutSettings = layManager.CreateSettings();
            if ((newPlaneCount = Math.Max(1, newPlaneCount)) == oldLayoutSettings.planeCount)
            {
                return;
            }
            oldLayoutSettings.planeCount = newPlaneCount;			
			layManager.ApplySettings(oldLayoutSettings, false, a);
		}
		#endregion
	}
}
