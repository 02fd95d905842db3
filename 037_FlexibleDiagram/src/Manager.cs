using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using System.Xml;

using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.ViewInterfaces;
using qualelia.Utility;
using qualelia.Client.Data;

using FlexibleDiagram.DropCurve;
using FlexibleDiagram.Properties;
using cytaRio.Shared;
using cytaRio.Shared.PQU;
using cytaRio.Shared.Gui.Data;
using qualelia.View.Utility.ClampMeter;

namespace FlexibleDiagram
{
	internal class Manager : IDisposable
	{
		private FlexibleDiagramView view;

		GeneralSettings					generalSettings;
		ResourceSettings				resSettings;
		UserInteractionSettings			userInteractionSettings;
		PrintSettings					printSettings;

		private Chart chart;
		qualelia.Utility.OverlayWindowManager olwManager;
		MarkerManager markerManager;
		Legend legend;
		private LayoutManager           layManager;
		ResourceManager                 resManager;
		private AcManager               acManager;
		private AbManager               abManager;

		bool paused = false;

		public static Bitmap DefaultImage = new Bitmap(Resources.imgNoChannel);

		static int DefaultMarkerGridHeight = 80;

		private Timer tAdvance;
		public Timer dropCurveTimer;
		public bool bDropCurve = false;

		private bool bLoadingFromXML = false;

		Rectangle bounds, printBounds;

		#region construction and destruction

		public Manager(FlexibleDiagramView view, bool plrHost, bool bPQUView)
		{
			this.view = view;
			userInteractionSettings = new UserInteractionSettings(FlexibleDiagramViewPlugin.Profiler);
			printSettings = new PrintSettings();

			generalSettings = new GeneralSettings(plrHost, bPQUView);
			resSettings = ResourceSettings.LoadFromRegistry(plrHost, bPQUView);

			view.BackColor = resSettings.backColor;
            view.UpdateTime = generalSettings.UpdateTime;

            chart = new Chart(this);
            chart.Visible = false;
			
            view.Controls.Add(chart);
            olwManager = new OverlayWindowManager(chart);
			olwManager.Visible = true;

			markerManager = new MarkerManager(this);
			
			legend = new Legend(this);

			layManager = new LayoutManager(this);
			resManager = new ResourceManager();

			acManager = new AcManager(this);
			abManager = new AbManager(this);

			MarkerManager.AddInteractiveMarkerOnConstruction(acManager, abManager);
			
			tAdvance = new System.Windows.Forms.Timer();
			tAdvance.Tick += tAdvance_Tick;
			tAdvance.Interval = 75;
			tAdvance.Start();

			dropCurveTimer = new System.Windows.Forms.Timer();
			dropCurveTimer.Interval = 100;
			dropCurveTimer.Tick += OnDropCurveTimerTick;
		}

		/// <summary>
		/// Create a registry section from a given originalSection depending on whether or not plrHost is true
		/// If plrHost is true then prefix the section with _plr
		/// If plrHost is true and we are doing a pqu view then suffix the section with _pqu
		/// </summary>
		/// <param name="originalSection"></param>
		/// <param name="plrHost"></param>
		/// <param name="bPQUView"></param>
		/// <returns></returns>
		public static string GetRegistrySection(string originalSection, bool plrHost, bool bPQUView)
		{
			string section = string.Empty;

			if (plrHost)
			{
				section = "_plr";
				if (bPQUView)
				{
					section += "_" + FlexibleDiagramView.PluginViewTypePQU;
				}
				section += originalSection;
			}
			else
			{
				section = originalSection;
			}
			return section;
		}

		/// <summary>
		/// Checks whether a PQU curve is present
		/// </summary>
		/// <returns></returns>
		public bool PQUPresent
		{
			get
			{
				foreach (var item in acManager.Items)
				{
					ItemCurve curve = item as ItemCurve;
					if (curve != null)
					{
						if (curve.IsPQU)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		public long UpdateTimeTicks //interval at which chart should be updated
		{
			get { return generalSettings.UpdateTime.Ticks; }
		}

		public bool AdvanceWithTimer
		{
			get { return generalSettings.AdvanceWithTimer; }
		}

		public bool HasItems(bool bCountInteractiveMarker)
		{
			if (bCountInteractiveMarker)
			{
				return acManager.Items.Count > 0;
			}

			return acManager.Items.Count > 1;
		}

		void OnDropCurveTimerTick(object sender, EventArgs e)
		{
			if (bDropCurve)
			{
				DropCurve(null);
			}
			bDropCurve = false;
		}

		public void Dispose()
		{
			view.Provider.BeginRemoveReferences();
			acManager.Dispose();
			
			legend.Dispose();
			olwManager.Dispose();
			resSettings.Dispose();
			resManager.Dispose();

			tAdvance.Stop();

            dropCurveTimer.Tick -= OnDropCurveTimerTick;
			dropCurveTimer.Dispose();
			
			tAdvance.Tick -= tAdvance_Tick;
			tAdvance.Dispose();

			if (!chart.IsDisposed)
			{
				chart.Dispose();
			}

			view.Provider.EndRemoveReferences();
		}

		#endregion

		public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
		{
			XmlHelper.AddElement(xmlOut, "version", 2);
			userInteractionSettings.SaveToXml(xmlOut);
			printSettings.SaveToXml(xmlOut);
			resSettings.SaveToXml(xmlOut);
			generalSettings.SaveToXml(xmlOut);
			layManager.SaveToXml(xmlOut);
			markerManager.SaveToXml(xmlOut);

			acManager.SaveToXml(viewHost, xmlOut);
			abManager.SaveToXml(xmlOut);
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

		public void LoadFromXml(IViewHost3 viewHost, XmlNode node)
		{
			// Loads every section into a fresh settings object first and applies it in one pass at
			// the end, so the current state stays intact until ApplySettings runs.
			ManagerSettings loadedSettings = CreateSettings();
            LoadNewXmlSettings(viewHost, node, loadedSettings, view.PlrHost, view.PQUView);

            userInteractionSettings.LoadFromXml(node);

            // ApplySettings clones each section, so the loaded object is not kept by reference.
            ApplySettings(loadedSettings);

			// With no items the view keeps its current active state and no layout pass runs.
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

        private void LoadNewXmlSettings(IViewHost3 viewHost, XmlNode node, ManagerSettings s, bool plrHost, bool bPQUView)
        {
            s.userInteractionSettings = new UserInteractionSettings(FlexibleDiagramViewPlugin.Profiler);
            s.userInteractionSettings.LoadFromXml(node);

            s.printSettings = PrintSettings.LoadFromXml(node);
            s.resourceSettings = ResourceSettings.LoadFromXml(node, resSettings);
            s.generalSettings = GeneralSettings.LoadFromXml(node, plrHost, bPQUView);
            s.layoutSettings = LayoutSettings.LoadFromXml(node, plrHost, bPQUView);
            s.markerSettings = MarkerSettings.LoadFromXml(node);

            s.abSettings = AbManager.LoadFromXml(node);
            s.acSettings = acManager.LoadFromXml(viewHost, node);

            // The interactive marker entries are added before the compatibility flags are handled,
            // so any axis added here also gets flipped.
            MarkerManager.AddInteractiveMarkerOnLoad(s.abSettings, s.acSettings);

            // these settings are saved in LayoutSettings, but needed for other parts of the code
            if (s.layoutSettings.compatFlipBases)
            {
                foreach (AxisBaseSettings axisSettings in s.abSettings.AxisSettingsList)
                {
                    axisSettings.Flipped = true;
                }
            }

            if (s.layoutSettings.compatFlipValues)
            {
                foreach (AxisValueSettings axisSettings in s.acSettings.AxisSettingsList)
                {
                    axisSettings.Flipped = true;
                }
            }
        }
		
		public ManagerSettings CreateSettings()
		{
			ManagerSettings s = new ManagerSettings();
            s.userInteractionSettings = userInteractionSettings.Clone(); 
            s.printSettings				= printSettings.Clone();
			s.resourceSettings			= resSettings.Clone();
			s.generalSettings			= generalSettings.Clone();
			s.layoutSettings			= layManager.CreateSettings();
            s.markerSettings            = markerManager.CreateSettings();

			s.acSettings				= acManager.CreateSettings();
            s.abSettings				= abManager.CreateSettings();

			return s;
		}

		public void ApplySettings(ManagerSettings newSettings)
		{
			SettingsActions actions = new SettingsActions(false);

			// The remove-references bracket wraps the whole rebuild, so channels dropped by the
			// old items and taken again by the new ones are settled only once, at
			// EndRemoveReferences.
			view.Provider.BeginRemoveReferences();

            // Every section is cloned, so the caller may keep editing newSettings without changing
            // the live state.
            this.userInteractionSettings = newSettings.userInteractionSettings.Clone();

            printSettings				= newSettings.printSettings.Clone();
			ApplyResources(newSettings.resourceSettings.Clone(), actions);
			ApplyGeneral(newSettings.generalSettings.Clone(), actions);
			layManager.ApplySettings(newSettings.layoutSettings.Clone(), actions);

            markerManager.ApplySettings(newSettings.markerSettings.Clone(), actions);

			// make the items themselves decide how to arrange themselves. here the itemsettings are sorted
			// according to DrawPosition, so that the drawing order will be that as well
			newSettings.acSettings.ItemSettingsList.Sort(delegate(IItemSettings s1, IItemSettings s2) 
				{ return s1.DrawPosition.CompareTo(s2.DrawPosition); });

            //update entries and tick list as at this point the old selected channels are still there, and ticks
            //need to be updated to it;
            AbManager.UpdateEntriesAndTicks(newSettings.abSettings, newSettings.acSettings, view.Host, view.PQUView);

			// in this method will be recreated the settings for markerManager, chosen one will be
			// made the one used in markermanager (using reference assignment to its member)

			abManager.ApplySettings(newSettings.abSettings, actions);

			// Value axes and items are applied after the base axes, because items refer to base
			// axes by index through XAxis.
			acManager.ApplySettings(newSettings.acSettings, actions);

			legend.ApplySettings(actions);
			
			//updates button states
			view.UpdateToolbar();

			view.Provider.EndRemoveReferences();

			// Deferred actions run only after EndRemoveReferences, so layout and paint data see
			// the finished set of items and references.
			PerformActions(actions);
		}

		private void ApplyResources(ResourceSettings newSettings, SettingsActions actions)
		{
			ResourceSettings oldSettings = resSettings;
			resSettings = newSettings;

			// Cached brushes and pens are dropped only when the colors change, because resManager
			// builds them from these colors.
			if (!oldSettings.ColorsEqual(resSettings))
			{
				resManager.Clear();
				actions.calcPaintData = true;
				actions.InvalidateAll = true;
				view.BackColor = resSettings.backColor;
			}
			
			// A new axis font changes axis sizes, so it needs a full layout and not just a
			// repaint.
			if(!oldSettings.fontAxis.Equals(resSettings.fontAxis))
			{
				actions.FullLayout = true;
			}
		}

		private void ApplyGeneral(GeneralSettings newSettings, SettingsActions actions)
		{
			GeneralSettings oldSettings = generalSettings;
			generalSettings = newSettings;
			view.ShowToolbar = newSettings.showToolbar;
            view.UpdateTime = newSettings.UpdateTime;

			// The trigger channel is always removed and added again, even if ChannelID is
			// unchanged.
			view.RemoveTriggerChannel();
			view.AddTriggerChannel(newSettings.ChannelID);

			if (oldSettings.showGrid != newSettings.showGrid)
			{
				actions.invalidateChart = true;
			}

			// The table ratio matters only while the table is shown, so a ratio change on a hidden
			// table needs no layout.
			if (oldSettings.ShowHarmonicTable != generalSettings.ShowHarmonicTable)
			{
				actions.layout = true;
			}
			else if (generalSettings.ShowHarmonicTable)
			{
				if (oldSettings.HarmonicTableRatio != generalSettings.HarmonicTableRatio)
				{
					actions.layout = true;
				}
			}

			if (oldSettings.ShowPhaseAngles != generalSettings.ShowPhaseAngles ||
				oldSettings.ShowHarmonicTable != generalSettings.ShowHarmonicTable)
			{
			    view.HarmonicGrid.UpdateRowsAndColumns(acManager.Items);
			}

			if (view.PQUView)
			{
				View.UpdateHarmonicTableButton();
			}
		}

		/// <summary>
		/// Updates harmonic table ratio based on the ratio chosen in the slider control
		/// </summary>
		/// <param name="harmonicRatio" />
		public void UpdateHarmonicRatio(double harmonicRatio)
		{
			GeneralSettings newSettings = this.generalSettings.Clone();
			
			newSettings.HarmonicTableRatio = harmonicRatio;
			
			// restrain value
			newSettings.HarmonicTableRatio = Math.Min(newSettings.HarmonicTableRatio, GeneralSettings.MaximumHarmonicTableRatio);
			newSettings.HarmonicTableRatio = Math.Max(newSettings.HarmonicTableRatio, GeneralSettings.MinimumHarmonicTableRatio);

            SettingsActions actions = new SettingsActions(false);

            ApplyGeneral(newSettings, actions);

            PerformActions(actions);
		}

		/// <summary>
		/// Shows or hides the harmonic table
		/// </summary>
		/// <param name="bShowHarmonicTable">boolean that determines whether the harmonic table should be shown or hidden</param>
		public void ShowHarmonicTable(bool bShowHarmonicTable)
		{
			GeneralSettings newSettings = this.General.Clone();
			// Returns early when nothing changes, which avoids a trigger-channel reset and a
			// layout pass.
			if (newSettings.ShowHarmonicTable == bShowHarmonicTable)
			{
				return;
			}

			newSettings.ShowHarmonicTable = bShowHarmonicTable;
			SettingsActions actions = new SettingsActions(false);			
			ApplyGeneral(newSettings, actions);

            PerformActions(actions);
		}

		/// <summary>
		/// The order matters: layout sets the axis sizes, paint data is computed against those
		/// sizes, and marker positions come from both.
		/// </summary>
		public void PerformActions(SettingsActions actions)
		{
			if (actions.layout)
			{
				layManager.DoLayout();
			}

			if (actions.calcPaintData)
			{
				CalcPaintData(null);
			}

			if (actions.invalidateAxes)
			{
				foreach (Axis a in abManager.Axes)
				{
					a.Control.Invalidate();
				}
	
				foreach (Axis a in acManager.ValueAxes)
				{
					a.Control.Invalidate();
				}
			}

			// Markers depend on the layout and on the paint data, so either change moves them.
			if (actions.layout || actions.calcPaintData)
			{
				markerManager.Update();
			}

			if (actions.invalidateChart)
			{
				chart.Invalidate();
			}
		}

		#region property getters

		public FlexibleDiagramView View
		{
			get { return view; }
		}

		public Chart Chart
		{
			get { return chart; }
		}

		public GeneralSettings General
		{
			get { return generalSettings; }
		}

		public ResourceSettings Res
		{
			get { return resSettings; }
		}

		public ResourceManager ResManager
		{
			get { return resManager; }
		}

		public LayoutManager LayoutManager
		{
			get { return layManager; }
		}

		public AcManager      AcManager
		{
			get { return acManager; }
		}

		public AbManager AbManager
		{
			get { return abManager; }
		}

		/// <summary>
		/// Checks whether one of the value axes is zoomed in on
		/// </summary>
		/// <returns></returns>
		public bool IsZoomed()
		{
			return this.AcManager.IsZoomed();
		}

		public qualelia.Utility.OverlayWindowManager OlwManager
		{
			get
			{
				return olwManager;
			}
		}

		public Legend Legend { get { return legend; } }

		public MarkerManager MarkerManager
		{
			get { return markerManager; }
		}

		#endregion

		public Rectangle Bounds
		{
			get
			{
                // While printing, setting Bounds only stores the print rectangle, so the on-screen
                // layout is never rebuilt for the print page.
                return view.Printing ? printBounds : bounds;
            }
			set
			{
				if (view.Printing)
				{
					printBounds = value;
				}
				else
				{
					// On screen, every bounds change runs layout, paint data, marker update and a
					// repaint, in that order.
					bounds = value;
					layManager.DoLayout();
					CalcPaintData(null);
					markerManager.Update();
					Invalidate();
				}
			}
		}

		public Rectangle BoundsForChart
		{
			get
			{
				Rectangle result = Bounds;

				if (markerManager.Enabled == true)
				{
					// The marker grid takes its height from the bottom and the harmonic table
					// takes its width from the right.
					result.Height -= GetMarkerGridHeight();
				}

				if (generalSettings.ShowHarmonicTable == true)
				{
					result.Width -= GetHarmonicTableWidth();
				}

				return result;
			}			
		}

		public Rectangle BoundsForMarkerGrid
		{
			get
			{
				Rectangle result = Bounds;
				if (markerManager.Enabled == true)
				{
					// The grid sits directly under the chart area and is as wide as the full
					// bounds, under the harmonic table too.
					int resHeight = BoundsForChart.Height;

					int height = result.Height - resHeight;
					int width = result.Width;                    
					int top = result.Top + resHeight;

					return new Rectangle(new Point(result.Left, top), new Size(width, height));
				}
				else
				{
					return new Rectangle(0, 0, 0, 0);
				}
			}
		}

		public Rectangle BoundsForHarmonicTable
		{
			get
			{
				if (generalSettings.ShowHarmonicTable == true)
				{
					int width = GetHarmonicTableWidth();
					int left = Bounds.Left + Bounds.Width - width;
					// The harmonic table ends above the marker grid; when markers are off the grid
					// height is 0, so the table fills the full height.
					int height = Bounds.Height - BoundsForMarkerGrid.Height;

					return new Rectangle(new Point(left, Bounds.Top), new Size(width, height)); 
				}
				else
				{
					return new Rectangle(0, 0, 0, 0);
				}
			}
		}

		#region layout for overlaying controls
        public int GetMarkerGridHeight()
        {
            // Capped at half the height, so a short view keeps room for the chart. Example: height
            // 120 gives min(60, 80) = 60.
            return Math.Min(Bounds.Height / 2, DefaultMarkerGridHeight);
        }

        public int GetHarmonicTableWidth()
        {
            // Example: ratio 0.25 and width 800 give a table 200 pixels wide; the cast to int
            // truncates.
            return (int) (generalSettings.HarmonicTableRatio * Bounds.Width);
        }

		#endregion

		public int HorAxisHeight(Graphics g)
		{
            // The height of one measured bracket plus half its width plus 1 makes the horizontal
            // axis band.
            Size fontSize = g.MeasureString("]", Res.fontAxis).ToSize();

			return fontSize.Height + fontSize.Width/2 + 1;
		}

		public void UpdateAxisPositions()
		{
			abManager.UpdatePositions();
			acManager.UpdatePositions();
		}

		public List<Axis> TopAxes
		{
			get
			{
				// With the base axis at the top, base axes take the top and bottom sides and value
				// axes take the left and right; otherwise the roles swap.
				return layManager.BaseAlign == Alignment.Top ? abManager.TopLeftAxes : acManager.TopLeftAxes;
			}
		}

		public List<Axis> LeftAxes
		{
			get
			{
				return layManager.BaseAlign == Alignment.Top ? acManager.TopLeftAxes : abManager.TopLeftAxes;
			}
		}

		public List<Axis> RightAxes
		{
			get
			{
				return layManager.BaseAlign == Alignment.Top ? acManager.BottomRightAxes : abManager.BottomRightAxes;
			}
		}

		public List<Axis> BottomAxes
		{
			get
			{
				return layManager.BaseAlign == Alignment.Top ? abManager.BottomRightAxes : acManager.BottomRightAxes;
			}
		}

		public void OnActiveChanged(bool bActive)
		{
			foreach (AxisValue ac in AcManager.ValueAxes)
			{
				// Axes stay hidden while the view is inactive, even when their settings say they
				// should show.
				ac.Control.Visible = bActive && ac.CreateSettings().ShowAxis;
			}

			foreach (AxisBase baxis in AbManager.Axes)
			{
				baxis.Control.Visible = bActive && baxis.CreateSettings().ShowAxis;
			}

			view.MarkerGrid.Visible = (bActive && markerManager.Enabled);

			view.HarmonicGrid.Visible = (bActive && generalSettings.ShowHarmonicTable);
		}

		private void OnCurveChange(bool layReq)
		{
			// Any curve change while zoomed clears the zoom and forces a full layout, since the
			// zoom range may no longer fit the curves.
			if (IsZoomed())
			{
				layReq = true;
				view.ZoomClear(false);
			}

			if (layReq)
			{
				layManager.DoLayout();
				CalcPaintData(null); 
				markerManager.Update();
				Invalidate();
			}
			else
			{
				chart.Invalidate();
			}
			
			legend.Update();
			
			view.UpdateToolbar();
		}

		public void OnCurveAdded(bool layReq)
		{
			view.Active = ViewMustBeActive();
			OnCurveChange(layReq);
		}

        public void OnCurveRemoved(bool layReq)
        {
			view.Active = ViewMustBeActive();
			// Unlike OnCurveAdded, this runs no layout and no invalidate; it only refreshes the
			// legend.
			legend.Update(view.CreateGraphics()); 
		}

        /// <summary>
        /// The view is active only when some item is more than an interactive marker.
        /// </summary>
        private bool ViewMustBeActive()
        {
            return ViewMustBeActive(acManager.Items);
        }

        public static bool ViewMustBeActive(List<IItemSettings> items)
        {
            // the interactive markers should NOT cause the diagram to appear on the screen,
            // but they should cause the layout engine to run and arrange the axes.
            return items.Find(x => { return !(x is ItemCursorSettings) || !((x as ItemCursorSettings).IsInteractive); }) != null; 
        }

        public static bool ViewMustBeActive(List<IItem> items)
        {
            // the interactive markers should NOT cause the diagram to appear on the screen,
            // but they should cause the layout engine to run and arrange the axes.
            return items.Find(x => { return !(x is ItemCursor) || !((x as ItemCursor).IsInteractive); }) != null;
        }

        public void CalcPaintData(Axis axis)
		{
			AxisValue vaxis = axis as AxisValue;

			List<ItemCurve> curves = new List<ItemCurve>();

			// A null axis, or an axis that is not a value axis, recomputes every curve.
			if (vaxis == null)//no axis specified; all curves
			{
				foreach (IItem i in acManager.Items)
				{
					if (i is ItemCurve)
					{
						curves.Add(i as ItemCurve);
					}
				}
			}
			else //curves associated with this vertical axis:
			{
				foreach (IItem i in acManager.GetItems(vaxis))
				{
					if (i is ItemCurve)
					{
						curves.Add(i as ItemCurve);
					}
				}
			}

			foreach (ItemCurve curve in curves)
			{
				curve.CalcPaintData();
			}
		}

		public void Invalidate()
		{
			foreach (Axis baxis in abManager.Axes)
			{
				baxis.Control.Invalidate();
			}
		
			foreach (Axis vaxis in acManager.ValueAxes)
			{
				vaxis.Control.Invalidate();
			}

			chart.Invalidate();
		}

		public void Invalidate(Alignment align)
		{
			if (layManager.BaseAlign == align)
			{
				foreach (Axis baxis in abManager.Axes)
				{
					baxis.Control.Invalidate();
				}
			}
			else
			{
				foreach (Axis vaxis in acManager.ValueAxes)
				{
					vaxis.Control.Invalidate();
				}
			}

			chart.Invalidate();
		}

		public bool Paused
		{
			get	{ return paused; }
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

		void ProcessNewData(List<ItemCurve> newDataCurves, List<bool> newDataCalc)
		{
			// Stops at the shorter of the two lists, so a missing flag just leaves that curve
			// unprocessed.
			for (int i = 0; i < newDataCurves.Count && i < newDataCalc.Count; ++i)
			{
				newDataCurves[i].AddNewData(newDataCalc[i]);
			}
		}

		public void Pause()
		{
			paused = true;
			view.SetPlayPauseButtons(paused);
		}

		/// <summary>
		/// The curves are unpaused a second time after the flag is cleared.
		/// </summary>
		public void UnPause(bool doReqCalc)
		{
			if (paused)
			{
				using (Graphics g = view.CreateGraphics())
				{
					foreach (ItemCurve c in acManager.Curves)
					{
						c.UnPause();
					}

					//unpause items that might reside in the vertical axis
					foreach (IItem i in acManager.Items)
					{
						ItemXYPair xy = i as ItemXYPair;
						if (xy != null)
						{
							xy.UnPause();
						}
					}

					if (doReqCalc)
					{
						layManager.DoLayout(g, layManager.ValueAlign);
						
						Invalidate(layManager.ValueAlign);
						
						CalcPaintData(null);
					}
				}
			}

			paused = false;
			view.SetPlayPauseButtons(paused);

			foreach (IItem i in acManager.Items)
			{
				ItemCurve curve = i as ItemCurve;
				if (curve != null)
				{
					curve.UnPause();
				}
			}
		}

		void tAdvance_Tick(object sender, EventArgs e)
		{
			// XY pairs are always collected, so whenever the diagram has any XY pair, every tick
			// goes on to the paused check.
			List<ItemCurve> newDataCurves = acManager.Curves.FindAll(c => c.HasNewData());
			List<ItemXYPair> newXYPairs = new List<ItemXYPair>();
			acManager.Items.FindAll(x => x is ItemXYPair).ForEach(x => newXYPairs.Add(x as ItemXYPair));

			// With no new data the tick does nothing, which keeps the 75 ms timer cheap.
			if (newDataCurves.Count == 0 && newXYPairs.Count == 0)
			{
				return;
			}
			
			// While paused, new data stays buffered in the items until UnPause.
			if (!paused)
			{
				List<bool> calcFlags = new List<bool>();
				List<AxisValue> dynAutoAxes = new List<AxisValue>();
				bool valueLay = false;
				// baseLay is never set in this method, so only the branches that need valueLay
				// alone can be taken here.
				bool baseLay = false;
				
				using (Graphics g = view.CreateGraphics())
				{
					foreach (AxisValue vaxis in acManager.ValueAxes)
					{
						if (AcManager.GetItems(vaxis).Find(x => newDataCurves.Contains(x) || newXYPairs.Contains(x)) != null)
						{
							// DynAutoScale returns true when the axis range changed; only then is
							// the axis laid out again, and its curves then need new paint data.
							if (vaxis.DynAutoScale(DateTime.Now.Ticks))
							{
								// A relayout of one value axis can change its size; in that case
								// the other side is laid out again through the base alignment.
								valueLay |= vaxis.Layout.DoLayout(g);
								vaxis.Control.Invalidate();
								dynAutoAxes.Add(vaxis); 
							}
						}
					}

					if (baseLay && valueLay)
					{
						layManager.DoLayout(g);
					}
					else if (baseLay)
					{
						layManager.DoLayout(g, layManager.ValueAlign);
					}
					else if (valueLay)
					{
						layManager.DoLayout(g, layManager.BaseAlign);
					}
				}

				if (baseLay || valueLay)
				{
					// After a relayout every curve takes its data without computing, and
					// CalcPaintData(null) then recomputes them all against the new geometry.
					foreach (ItemCurve c in newDataCurves)
					{
						calcFlags.Add(false);
					}

					ProcessNewData(newDataCurves, calcFlags);
					
					CalcPaintData(null);
				}
				else 
				{
					if (dynAutoAxes.Count > 0)
					{
						foreach (ItemCurve c in newDataCurves)
						{
							// Curves on a rescaled axis skip their own calculation, because
							// CalcPaintData(vaxis) below recomputes them against the new range.
							calcFlags.Add(!dynAutoAxes.Contains(acManager.GetValueAxis(c)));
						}
					}
					else
					{
						foreach (ItemCurve c in newDataCurves)
						{
							calcFlags.Add(true);
						}
					}
					
					ProcessNewData(newDataCurves, calcFlags);

					foreach (AxisValue vaxis in dynAutoAxes)
					{
						CalcPaintData(vaxis);
					}
				}

				if (baseLay && valueLay)
				{
					Invalidate();
				}
				else if (baseLay)
				{
					Invalidate(layManager.ValueAlign);
				}
				else if (valueLay)
				{
					Invalidate(layManager.BaseAlign);
				}
				else
				{
					this.Chart.Invalidate();
				}
			}
		}

        public bool AllowChangeSignals
        {
            get
            {
                // When the view is not locked, signal changes are always allowed; when it is
                // locked, the user settings decide.
                return (!View.Locked || this.userInteractionSettings.AllowChangeSignals);
            }
        }

		/// <summary>
		/// Whether the control allows dragging and if there is a drag string available
		/// </summary>
		public bool DragAllowed
		{
			get
			{
				// dragStrings is null until the first SetDragStrings(DragEventArgs) call.
				return AllowChangeSignals && dragStrings.Count > 0;
			}
		}

		/// <summary>
		/// Whether the control allows dragging of images
		/// </summary>
		public bool DragImageAllowed
		{
			get { return !view.Locked; }
		}

		List<string> dragStrings;

		public string[] DragStrings
		{
			get { return dragStrings.ToArray(); }
			set { dragStrings = new List<string>(value);}
		}
		
		public string droppedImagePath = string.Empty;

		#region drag/drop mechanism for channel ids and images

		//sets the dragstring(s) from the dataobject
		private void SetDragStrings(IDataObject dataObject)
		{
			dragStrings.Clear();

            ChannelType type;
            qualelia.Client.Data.IChannelIdParser parser = view.ChannelParser;
			ChannelDragObject d = (ChannelDragObject)dataObject.GetData(typeof(ChannelDragObject));
			ChannelDragObject d2 = (PQUChannelDragObject)dataObject.GetData(typeof(PQUChannelDragObject));

			// Outside the PQU view, analog, digital, vector, text and PQU channels are accepted.
			// Inside it, analog channels are accepted only when they are PQU signals, along with
			// text and PQU channels.
			if (!view.PQUView)
			{
				if (d != null && d.Ids != null)
				{
					foreach (string s in d.Ids)
					{
						type = parser.GetChannelType(s);
						if (type == ChannelType.ANALOG || type == ChannelType.DIGITAL ||
							type == ChannelType.VECTOR || type == ChannelType.TEXT ||
							type == ChannelType.PQU)
						{
							dragStrings.Add(s);
						}
					}
				}
				else
				{
					// The clipboard id is used only when the data holds no ChannelDragObject with
					// ids.
					string possibleId = view.GetChannelIdFromClipboard(dataObject);
					if (possibleId != null)
					{
						type = parser.GetChannelType(possibleId);
						if (type == ChannelType.ANALOG || type == ChannelType.DIGITAL ||
							type == ChannelType.VECTOR || type == ChannelType.TEXT ||
							type == ChannelType.PQU)
						{
							dragStrings.Add(possibleId);
							return;
						}
					}
				}
			}
			else
			{
				var pquInfoProvider = view.Host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
				if (pquInfoProvider != null)
				{
                    List<string> dragIds = new List<string>();
				    if (d != null && d.Ids != null)
				    {
                        dragIds.AddRange(d.Ids);
				    }
                    if (d2 != null && d2.Ids != null)
                    {
                        dragIds.AddRange(d2.Ids);
                    }

                    if (dragIds.Count > 0)
                    {
                        foreach (string s in dragIds)
                        {
                            type = parser.GetChannelType(s);
                            if ((type == ChannelType.ANALOG && pquInfoProvider.IsPQUSignalId(s)) ||
                                (type == ChannelType.TEXT || type == ChannelType.PQU))
                            {
                                dragStrings.Add(s);
                            }
                        }
                    }
				    else
				    {
						string possibleId = view.GetChannelIdFromClipboard(dataObject);
						if (possibleId != null)
						{
							type = parser.GetChannelType(possibleId);
							if ((type == ChannelType.ANALOG && pquInfoProvider.IsPQUSignalId(possibleId)) ||
								(type == ChannelType.TEXT || type == ChannelType.PQU))
							{
								dragStrings.Add(possibleId);
							}
						}
				    }
				}
			}
		}

		public void SetDragStrings(DragEventArgs drgevent)
		{
			droppedImagePath = string.Empty;

			// The list is created on first use, because DragAllowed and DropCurve depend on it
			// being non-null.
			if (dragStrings == null)
			{
				dragStrings = new List<string>(); ;
			}
			else
			{
				dragStrings.Clear();
			}

			bool positeveDrag = false;
			bool positeveDragImage = false;

			SetDragStrings(drgevent.Data);
			
			//drag item present
			if (dragStrings.Count > 0)
			{
				positeveDrag = true; 
			}

			//if a filedrop then see if this is an image file
			if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
			{
				object o = drgevent.Data.GetData(DataFormats.FileDrop);
				string[] path = (string[])o;
				// Only the first dropped file is checked, and only by its extension.
				FileInfo fileInfo = new FileInfo(path[0]);

				if (new string[] { "jpg", "png", "bmp", "tif", "jpeg" }.Contains(fileInfo.Extension.TrimStart('.').ToLowerInvariant()))
				{
					droppedImagePath = fileInfo.FullName;
				}
			}

			if (!string.IsNullOrEmpty(droppedImagePath))
			{
				positeveDragImage = true; //filedrop with a correct extention detected
			}
			
			// The drop effect follows what the source allows; any other drop is refused.
			if ((DragAllowed && positeveDrag) || (DragImageAllowed && positeveDragImage))
			{
				drgevent.Effect = drgevent.AllowedEffect;
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;
			}
		}

		public void DropCurve(Axis axis)
		{
			try
			{
				// should not be necessary to stop the timer here, but it is a safety measure
				dropCurveTimer.Stop();

				// stop when no string at all from dataprovider when dropping channel/signal
				if (dragStrings.Count == 0)
				{
					return;
				}

				// we are sure there are some strings in the dragStrings

				// split and prune the drag strings, so that we get the different types like vector, text, pqu channels etc
				List<string> vectorStrings = new List<string>();
				List<string> textStrings = new List<string>();
				List<string> pquStrings = new List<string>();
				// SplitDragStrings removes the vector, text and PQU ids from dragStrings, so below
				// that list holds only plain channels.
				SplitDragStrings(ref vectorStrings, ref textStrings, ref pquStrings);

				List<string> pquSignalStrings = acManager.GetPQUSignals(this.dragStrings);

				// try to create a PQU curve
				if (pquStrings.Any() || pquSignalStrings.Any())
				{
					// A successful PQU drop ends the handling here, so any text or vector ids in
					// the same drag are ignored.
					if (DropPQUCurve(axis, pquStrings, this.dragStrings))
					{
						return;
					}
				}

				// maybe we dropped text strings
				if (textStrings.Any())
				{
					DropText(textStrings);
				}

				// check if we are in PQU mode or if PQU support is installed
				if (this.view.PQUView)
				{
					MessageBox.Show(this.view,
						Resources.NoHarmonicsMessage,
						Resources.NoHarmonics,
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);

					return;
				}
				else if (!this.view.Licensed)
				{
					return;
				}

				// do we have vector channels?
				string vectorString = vectorStrings.Any() ? vectorStrings[0] : string.Empty;
				bool vectorStringOK = !string.IsNullOrEmpty(vectorString);

				// check if at least something is left in the list
				if (!vectorStringOK && dragStrings.Count == 0)
				{
					return;
				}

				// std curve processing
				ManagerSettings managerSettings = CreateSettings();
				CurveSettings tempCurveSettings = CurveSettings.LoadFromRegistryWithAvailableName(0, false, managerSettings.acSettings);
				
				tempCurveSettings.DrawPosition = AcManager.GetNextDrawPosition(tempCurveSettings, managerSettings.acSettings.ItemSettingsList);
				tempCurveSettings.ColorIndex = acManager.UnusedCurveColorIndex();
				
				if (vectorStringOK)
				{
					tempCurveSettings.VectorID = vectorString;
				}

				// now find what value axis to use and the x axis to use
				bool bNewValAxis;
				int valueAxisIndex;
				AxisValueSettings valueAxisSettings = GetValueAxisSettingsOnDrop(managerSettings, out bNewValAxis, out valueAxisIndex);

				int baseAxisIndex = 0;
				AxisBaseSettings axisBaseSettings = managerSettings.abSettings.AxisSettingsList[baseAxisIndex];
				if (axisBaseSettings == null)
				{
					return;
				}

				// determine the dimension of the channel (scalar vs vector)
				int channelDimension = vectorStringOK ? this.GetChannelDimension(vectorString) : dragStrings.Count;

				// now create a curve
				tempCurveSettings.YAxis = valueAxisIndex;
				tempCurveSettings.XAxis = baseAxisIndex;

				bool createCurveEntriesSuccessful;

				// More than one channel, or any vector, opens the dialog; a single scalar channel
				// is added directly.
				if (channelDimension > 1 || vectorStringOK) 
				{
					// determine the curve entries for each dropped channel
					if (vectorStringOK)
					{
						CurveEntry[] vectorEntries = this.CreateCurveEntriesForDroppedVector(vectorString, axisBaseSettings);
						if (vectorEntries != null)
						{
							tempCurveSettings.CurveEntries = vectorEntries;
						}
					}
					else
					{
						tempCurveSettings.CurveEntries = this.CreateCurveEntriesForSeveralDroppedObjects(dragStrings, axisBaseSettings);
					}

					// if > 1 channel, show the wizard for editing the curve entries before adding them to the axis.
					// if OK was pressed, managerSettings already includes the new curve. If cancel
					// was pressed the scaling of the axis may have changed. It is still better to leave it as it was
					// created here than to go for the one before "tempCurveSettings" were created. (?)
					FormDropCurve form = new FormDropCurve(managerSettings, tempCurveSettings, this.view.Host, null, vectorStringOK ? new List<string>() : dragStrings, this.view.PQUView);
					form.ShowDialog(this.view.Parent);
					createCurveEntriesSuccessful = form.DialogResult == DialogResult.OK;

					// A new axis is always appended at the end of the list, so when the curve
					// ended up on another axis that last axis is removed.
					if (bNewValAxis && tempCurveSettings.YAxis != managerSettings.acSettings.AxisSettingsList.Count - 1)
					{
						// remove the added new axis
						managerSettings.acSettings.AxisSettingsList.RemoveAt(managerSettings.acSettings.AxisSettingsList.Count - 1);
					}
				}
				else
				{
					// if one scalar channel, use that channel on either OK or Cancel
					tempCurveSettings.CurveEntries = this.CreateCurveEntryForSingleDroppedObject(axisBaseSettings);
					createCurveEntriesSuccessful = true;
					// A single scalar channel is added without a dialog, so it counts as success.
					managerSettings.acSettings.ItemSettingsList.Add(tempCurveSettings);
				}

				// finish the AxisBaseSettings if curve settings were valid
				FinishBaseAxisSettingsOnDrop(managerSettings, tempCurveSettings, ref axisBaseSettings, createCurveEntriesSuccessful);

				FinishValueAxisSettingsOnDrop(managerSettings, valueAxisSettings, bNewValAxis, createCurveEntriesSuccessful);

				// if CreateCurveEntries returned true process new settings
				if (createCurveEntriesSuccessful)
				{
					ApplySettings(managerSettings);
				}
			}
			finally
			{
				view.UpdateToolbar();
			}
		}

		/// <summary>
		/// Splits the drag strings by processing the types of the strings
		/// </summary>
		/// <param name="vectorStrings" />
		/// <param name="textStrings" />
		/// <param name="pquStrings" />
		private void SplitDragStrings(ref List<string> vectorStrings, ref List<string> textStrings, ref List<string> pquStrings)
		{
			// remove and notice vector strings from dragStrings. In case of PQU channel,
			// replace it with actual digital input channels for backwards compatibility.
			List<string> dragStrings = new List<string>(this.dragStrings);
			var parser = this.view.ChannelParser;
			// Walks backwards because entries are removed, and one PQU id may be swapped for
			// several analog ids at the same place.
			for (int i = dragStrings.Count - 1; i >= 0; i--)
			{
				string id = dragStrings[i];
				ChannelType type = ChannelType.UNKNOWN;
				if (parser != null)
				{
					type = parser.GetChannelType(id);
				}
				if (type == ChannelType.VECTOR)
				{
					// The list is indexed by i while this.dragStrings is changed, which is why the
					// local copy is read for the type.
					vectorStrings.Add(this.dragStrings[i]);
					this.dragStrings.RemoveAt(i);
				}
				else if (type == ChannelType.TEXT)
				{
					textStrings.Add(this.dragStrings[i]);
					this.dragStrings.RemoveAt(i);
				}
				else if (type == ChannelType.PQU)
				{
					if (view.PQUView)
					{
						pquStrings.Add(this.dragStrings[i]);
						this.dragStrings.RemoveAt(i);
					}
					else
					{
						var moduleChannelsProvider = this.view.Host.GetService(typeof(IModuleChannelsProvider)) as IModuleChannelsProvider;
						var moduleNumberProvider = this.view.Host.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;
						if (moduleChannelsProvider != null && moduleNumberProvider != null)
						{
							// we are viewing a pqu signal in a normal FlexibleView
							// use the anaoig channels of the module instead
							int moduleNumber = moduleNumberProvider.GetModuleNumber(dragStrings[i]);
							// A negative module number keeps the PQU id in the list unchanged.
							if (moduleNumber >= 0)
							{
								this.dragStrings.RemoveAt(i);
								this.dragStrings.InsertRange(i, moduleChannelsProvider.GetAnalogChannels(moduleNumber, true));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops a PQU signal
		/// </summary>
		/// <param name="axis" />
		/// <param name="pquStrings" />
		public bool DropPQUCurve(Axis axis, List<string> pquStrings, List<string> pquSignalStrings)
		{
			// can only handle this in PQU view
			if (!this.view.PQUView)
			{
				return false;
			}

			// check if the clientdata is valid
			if (this.view.ChannelParser == null)
			{
				return false;
			}

			if (pquStrings.Count == 0 && pquSignalStrings.Count == 0)
			{
				return false;
			}

			// Only the first PQU input id is used; an empty id means the curve is built from
			// signal ids alone.
			var signalInputId = pquStrings.Count > 0 ? pquStrings[0] : string.Empty;

			// we'll need a ItemCurveSettings thing
			ManagerSettings managerSettings = CreateSettings();

			// get all curve settings from the manager settings
			List<IItemSettings> curveSettings = managerSettings.acSettings.ItemSettingsList.FindAll(p => p is CurveSettings);

		    var clientInfo = new PQUClientInfo();
		    acManager.UpdatePQUClientInfoAllInputs(signalInputId, pquSignalStrings, clientInfo);

			// check if  we got a valid result, this operation can still be cancelled.
			if (!clientInfo.IsValid)
			{
				return false;
			}

			// remark: for now, the PQUClientInfo class will give back one valid PQU cytaRio client structure. (Just one?).
			// On the long term, a list with PQUClientInfo's should be returned.
			List<string> pquIOs = new List<string>();
			if (!string.IsNullOrEmpty(signalInputId))
			{
				pquIOs.Add(signalInputId);
			}

			pquIOs.AddRange(pquSignalStrings);

			// manage the axis き the returned binding should always occur in case we have an IdInfo that still should be processed.
			bool bNewValAxis;
			int valueAxisIndex;
			AxisValueSettings valueAxisSettings = this.GetValueAxisSettingsOnDrop(managerSettings, out bNewValAxis, out valueAxisIndex);

			bool bok = false;
			bool needApply = false;

			// Spectrum-related modules get a harmonics curve and an interharmonics curve without a
			// dialog.
			if ((this.acManager.IsPQUSpectrumModule(signalInputId) || this.acManager.IsStandardModule(signalInputId)) && clientInfo.CalcInfo is PQUSpectrumRelatedModuleInfo)
			{
			    var csHarmonics = CreatePQUCurveSettingOnDrop(managerSettings, valueAxisIndex, clientInfo, true);
                var csInterharmonics = CreatePQUCurveSettingOnDrop(managerSettings, valueAxisIndex, clientInfo, false);

                // determine draw positions for spectrum related module infos
			    var managerSettingsCurveSettings = new List<IItemSettings>(managerSettings.acSettings.ItemSettingsList);
                managerSettingsCurveSettings.Add(csHarmonics);

			    csInterharmonics.DrawPosition = AcManager.GetNextDrawPosition(csInterharmonics, managerSettingsCurveSettings);
			    csInterharmonics.ColorIndex = this.AcManager.UnusedCurveColorIndexNotUsing(csHarmonics.ColorIndex);

                var loadCsHarmonics = LoadPQUCurveSettingAfterDrop(csHarmonics, clientInfo, true);
			    var loadCsInterharmonics = LoadPQUCurveSettingAfterDrop(csInterharmonics, clientInfo, false);

                var interactiveMarkerXAxis = AcManager.GetInteractiveMarkerAxisIndex(managerSettings.acSettings);

				// This XAxis is assigned even when the index is negative, unlike the single-curve
				// path.
				csHarmonics.XAxis = interactiveMarkerXAxis;
                csInterharmonics.XAxis = interactiveMarkerXAxis;

			    if (loadCsHarmonics)
			    {
			        managerSettings.acSettings.ItemSettingsList.Add(csHarmonics);
			    }

			    if (loadCsInterharmonics)
			    {
			        managerSettings.acSettings.ItemSettingsList.Add(csInterharmonics);
			    }

			    bool createCurveEntriesSuccessful = loadCsHarmonics || loadCsInterharmonics;

                FinishValueAxisSettingsOnDrop(managerSettings, valueAxisSettings, bNewValAxis, createCurveEntriesSuccessful);

                if (createCurveEntriesSuccessful)
                {
                    needApply = true;
                }

				// bok is true even when neither curve loaded, so the caller stops its drop
				// handling anyway.
				bok = true;

			}
			else
			{
				
				CurveSettings curveSettings2 = CreatePQUCurveSettingOnDrop(managerSettings, valueAxisIndex, clientInfo);

				// show the wizard
				FormDropCurve formDropCurve = new FormDropCurve(managerSettings, curveSettings2, this.view.Host, clientInfo.IdInfo, pquIOs, this.view.PQUView);

				if (formDropCurve.Valid)
				{
					Form form = this.view.FindForm();
					if (form != null)
					{
						formDropCurve.ShowDialog(form);
					}
					else
					{
						formDropCurve.ShowDialog();
					}

					bool createCurveEntriesSuccessful = formDropCurve.DialogResult == DialogResult.OK;

					FinishValueAxisSettingsOnDrop(managerSettings, valueAxisSettings, bNewValAxis, createCurveEntriesSuccessful);

					if (createCurveEntriesSuccessful)
					{                            
						if (bNewValAxis && curveSettings2.YAxis != managerSettings.acSettings.AxisSettingsList.Count - 1)
						{
							// remove the added new axis, as it was not added yet.
							managerSettings.acSettings.AxisSettingsList.RemoveAt(managerSettings.acSettings.AxisSettingsList.Count - 1);
						}
						needApply = true;
					}
					formDropCurve.Dispose();
					bok = true;
				}
				else
				{
					// only binding has to be decided?
					FinishValueAxisSettingsOnDrop(managerSettings, valueAxisSettings, bNewValAxis, false);
					// An invalid dialog returns false, so DropCurve goes on with texts and the
					// PQU-view message.
					return false;
				}
			}

			if (needApply == true)
			{
				// process if needed only
				ApplySettings(managerSettings);
			}

			return bok;
		}

		private CurveSettings CreatePQUCurveSettingOnDrop(ManagerSettings ms, int valueAxisIndex, PQUClientInfo clientInfo)
		{
			// create a new curve settings object, then create the form (it needs one) and finally fill it in, 
			// starting a new curve settings was also an option, but i will leave it as is.
		    CurveSettings curveSettings2 = CurveSettings.LoadFromRegistry(acManager.UnusedCurveColorIndex(), 0, true);

		    curveSettings2.Name = AcManager.GetAvailableName(ms.acSettings, typeof(ItemCurve), true);
			
			curveSettings2.YAxis = valueAxisIndex;

            // The curve gets its PQU id from the module number of the dropped signal.
            curveSettings2.PQUSettings.Id = PdaId.CreatePQUId(clientInfo.IdInfo.ModuleNr);
			
			curveSettings2.BarAutomaticType = BarAutomaticType.PositionRange;
			curveSettings2.CurveStyle = CurveStyle.Bars;
			curveSettings2.BarsStartFromZero = true;            

            curveSettings2.DrawPosition = AcManager.GetNextDrawPosition(curveSettings2, ms.acSettings.ItemSettingsList);
            curveSettings2.ColorIndex = acManager.UnusedCurveColorIndex();

			if (!string.IsNullOrEmpty(clientInfo.IdInfo.Name))
			{
				curveSettings2.Name = clientInfo.IdInfo.Name;
			}

			// A negative index means there is no interactive marker axis, and the default XAxis is
			// kept.
			int interactiveMarkerXAxis = AcManager.GetInteractiveMarkerAxisIndex(ms.acSettings);
			if (interactiveMarkerXAxis >= 0)
			{
				curveSettings2.XAxis = interactiveMarkerXAxis;
			}
			return curveSettings2;
		}

		private CurveSettings CreatePQUCurveSettingOnDrop(ManagerSettings ms, int valueAxisIndex, PQUClientInfo clientInfo, bool bHarmonics)
		{
		    var cs = CreatePQUCurveSettingOnDrop(ms, valueAxisIndex, clientInfo);
			string name = cs.Name;
			
                // With no known input the base name is kept.
                var pqusrmi = clientInfo.IdInfo as PQUSpectrumRelatedModuleInfo;
                if (pqusrmi != null && pqusrmi.Input != PQUAnalogSignalInput.Unknown)
                {
                    var input = EnumUtilityShared.GetStringByEnum(pqusrmi.Input);
                    if (bHarmonics)
                    {
                        name = Resources.Harmonics + " " + input;
                    }
                    else
                    {
                        name = Resources.Interharmonics + " " + input;
                    }
                }
            cs.Name = name;
            return cs;
		}

        private bool LoadPQUCurveSettingAfterDrop(CurveSettings cs, PQUClientInfo clientInfo, bool bHarmonic)
        {
            PQUFunctionHarmonicInfo info = null;
            PQUHarmonicTypeAndFunction fn = PQUHarmonicTypeAndFunction.RmsByHarmonicsEvent;
            // The function defaults to RmsByHarmonicsEvent; LoadHarmonicInfo may replace it
            // through ref.
            if (! AcManager.LoadHarmonicInfo(clientInfo.CalcInfo, new List<string>(), bHarmonic, ref fn, ref info))
            {
                return false;
            }

            if (info == null)
            {
                return false;
            }

			cs.PQUSettings.Harmonics = EnumPQUUtility.IsHarmonic(fn);
			cs.PQUSettings.HarmonicType = EnumPQUUtility.GetHarmonicType(fn);
            cs.PQUSettings.AggregationIntervalType = info.AggregationIntervalType;
            cs.PQUSettings.Input = info.Input;
                    
            if (info != null)
            {
				// Runs up to the smaller of the two counts, so no index passes the end of
				// CurveEntries.
				for (int i = 0; i < Math.Min(ItemCurve.NrHarmonicsPQU, cs.CurveEntries.Length); ++i)
                {
                    // The first argument is true for interharmonics.
                    if (info.IsAvailable(!cs.PQUSettings.Harmonics, false, i))
                    {
                        string signalId = info.GetId(!cs.PQUSettings.Harmonics, false, i);
                        string signalIdPhase = info.GetId(!cs.PQUSettings.Harmonics, true, i);
                        CurveEntryPQU ce = cs.CurveEntries[i] as CurveEntryPQU;
                        if (ce != null)
                        {
                            ce.Enabled = true;
                            ce.SignalId = signalId;
                            ce.SignalIdPhase = signalIdPhase;
                        }
                    }            
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the value axis settings for the dropped objects or the interactive marker
        /// </summary>
        /// <param name="managerSettings" />
        /// <param name="bNew" />
        /// <param name="valueAxisIndex" />
        /// <returns></returns>
        private AxisValueSettings GetValueAxisSettingsOnDrop(ManagerSettings managerSettings, out bool bNew, out int valueAxisIndex)
		{
			AxisValueSettings valueAxisSettings = null;

			// try to find an unused value axis for curve (which is not used for cursor exclusively).
			for (int i = 0; i < managerSettings.acSettings.AxisSettingsList.Count; i++)
			{
				AxisValueSettings s = managerSettings.acSettings.AxisSettingsList[i];
				
				bool used = false;

				for (int j = 0; j < managerSettings.acSettings.ItemSettingsList.Count; j++)
				{
				    IItemSettings ss = managerSettings.acSettings.ItemSettingsList[j];
					// test that we now don't get the cursor.

                    ItemCursorSettings temp = ss as ItemCursorSettings;
                    if (temp == null || ! temp.IsInteractive)
				    {
				        if (ss.YAxis == i)
				        {
				            used = true;
				            break;
				        }
					}
				}

				if (used == false)
				{
					valueAxisSettings = s;
					valueAxisIndex = i;
					bNew = false;
					return valueAxisSettings;
				}
			}

			// create an unused axis name
			int count = managerSettings.acSettings.AxisSettingsList.Count + 1;
			string name = null;
			while (name == null || AxisValueSettings.NameExists(managerSettings.acSettings.AxisSettingsList, name))
			{
				name = AxisValueSettings.CreateName(count);
				count++;
			}

			valueAxisSettings = new AxisValueSettings(name);
			// The new axis is appended, so its index is always the last one in the list.
			managerSettings.acSettings.AxisSettingsList.Add(valueAxisSettings);
			valueAxisIndex = managerSettings.acSettings.AxisSettingsList.Count - 1;
			
			bNew = true;
			return valueAxisSettings;
		}

        /// <summary>
        /// Finishes the base axis settings after drop
        /// </summary>
        /// <param name="managerSettings" />
        /// <param name="curveSettings" />
        /// <param name="axisBaseSettings" />
        /// <param name="createCurveEntriesSuccessful" />
		private void FinishBaseAxisSettingsOnDrop(ManagerSettings managerSettings, CurveSettings curveSettings, 
            ref AxisBaseSettings axisBaseSettings, bool createCurveEntriesSuccessful)
		{
			int baseAxisIndex = managerSettings.abSettings.AxisSettingsList.IndexOf(axisBaseSettings);
			bool bAxisResultUsed = false;
			foreach (IItemSettings i in managerSettings.acSettings.ItemSettingsList)
			{
				if (i.XAxis == baseAxisIndex)
				{
					bAxisResultUsed = true;
					break;
				}
			}

			// Ticks are built only when the drop succeeded and some item uses this base axis.
			if (createCurveEntriesSuccessful && bAxisResultUsed)
			{
				if (curveSettings.IsPQU)
				{
					AbManager.UpdatePQUTicksInMarkerAxis(managerSettings.abSettings, managerSettings.acSettings);
				}
				else
				{
					AbManager.CreateTicksAfterDrop(curveSettings, ref axisBaseSettings);
					// The manual range is set to the span of the new ticks, so all entries stay
					// visible.
					axisBaseSettings.ManualMin = axisBaseSettings.TickList.getMinRelativePosition();
					axisBaseSettings.ManualMax = axisBaseSettings.TickList.getMaxRelativePosition();
				}
			}
		}

        /// <summary>
        /// Finishes the value axis settings on drop if there's a new value axis
        /// If the curve entries were not created successfully yet the axis is globally in use,
        /// then remove it
        /// </summary>
        /// <param name="managerSettings" />
        /// <param name="axisValueSettings" />
        /// <param name="newValueAxis" />
        /// <param name="createCurveEntriesSuccessful" />
        private void FinishValueAxisSettingsOnDrop(ManagerSettings managerSettings, AxisValueSettings axisValueSettings, bool newValueAxis, bool createCurveEntriesSuccessful)
		{
			if (!newValueAxis)
			{
				return;
			}

            // A successful drop keeps the new axis.
            if (createCurveEntriesSuccessful)
			{
			    return;
			}

			int valueAxisIndex = managerSettings.acSettings.AxisSettingsList.IndexOf(axisValueSettings);
			bool axisResultUsed = false;
			foreach (IItemSettings i in managerSettings.acSettings.ItemSettingsList)
			{
				if (i.YAxis == valueAxisIndex)
				{
					axisResultUsed = true;
					break;
				}
			}
        
			// if the curve entries were not created successfully yet the axis is
			// globally in use, then remove it as it is no longer used
			if (!axisResultUsed)
			{
                managerSettings.acSettings.AxisSettingsList.Remove(axisValueSettings);
			}
		}

		public static bool BaseAxisIsUsed(int baseAxisIndex, List<IItemSettings> items)
		{
			foreach (IItemSettings i in items)
			{
				if (i.XAxis == baseAxisIndex)
				{
					return true;
				}
			}

			return false;
		}

		public static bool ValueAxisIsUsed(int valueAxisIndex, List<IItemSettings> items)
		{
			foreach (IItemSettings i in items)
			{
				if (i.YAxis == valueAxisIndex)
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Get the dimension of a channel / vector
        /// </summary>
        /// <param name="id" />
        /// <returns></returns>
        public int GetChannelDimension(string id)
        {
            qualelia.Client.Data.IChannelIdParser parser = view.ChannelParser;
            if (parser == null)
            {
                // A missing parser gives 0, so a vector drop then opens the dialog with no vector
                // entries.
                return 0;
            }

            return parser.GetChannelDimension(id);
        }


        /// <summary>
        /// Create something normal at all time.
        /// </summary>
        /// <param name="ids" />
        /// <param name="axisBaseSettings" />
        /// <returns></returns>
		private CurveEntry[] CreateCurveEntriesForSeveralDroppedObjects(List<string> ids, AxisBaseSettings axisBaseSettings)
		{
			double step = 1;
			double current = 0; // current time

			// create a curveentry for each id, add some 'nicely looking' relative positions to it.
			CurveEntry[] result = new CurveEntry[ids.Count];
			for (int i = 0; i < ids.Count; ++i)
			{
				double x;
				// start at 1, 2, ...	looks nicer, bool type dragging
				if (i < axisBaseSettings.TickList.ticks.Count)
				{
					x = axisBaseSettings.TickList.ticks[i].RelativePosition;
					// A tick at 0 leaves the spacing at its default of 1.
					if (x != 0)
					{
						step = x - current;
					}
				}
				else
				{
					x = current + step;
				}

				// add curve and update current
				current = x;
				result[i] = new CurveEntry(ids[i], x, x.ToString());
			}

			return result;
		}

        /// <summary>
        /// Create a curve entry from the channel.
        /// </summary>
        /// <param name="vectorId" />
        /// <param name="axisBaseSettings" />
        /// <returns></returns>
		private CurveEntry[] CreateCurveEntriesForDroppedVector(string vectorId, AxisBaseSettings axisBaseSettings)
		{
            qualelia.Client.Data.IChannelIdParser parser = view.ChannelParser;
            if (parser == null)
            {
                return null;
            }

			int vectorDimension = parser.GetChannelDimension(vectorId);
			if (vectorDimension < 0)
			{
				return null;
			}

		    // The data provider returns the channel info for the vector id.
		    var channels = view.Host.DataProvider.AddReferences(new string[] { vectorId });
            if (channels.Length != 1 || !(channels[0] is IVectorChannelInfo2))
            {
                return null;
            }

			IVectorChannelInfo2 vectorInfo = channels[0] as IVectorChannelInfo2;
            if (vectorInfo == null)
            {
                return null;
            }
			
			double step = 1;
			double current = 0; // current time

			// create a CurveEntry for each id, add some 'nicely looking' relative positions to it.
			CurveEntry[] result = new CurveEntry[vectorDimension];
			for (int i = 0; i < vectorDimension; ++i)
			{
				double x;
				// start at 1, 2, ...	looks nicer, boolean type dragging
				if (i < axisBaseSettings.TickList.ticks.Count)
				{
					x = axisBaseSettings.TickList.ticks[i].RelativePosition;
					if (x != 0)
					{
						step = x - current;
					}
				}
				else
				{
					x = current + step;
				}

				// add curve and update current
				current = x;
				CurveEntry ce = new CurveEntry(string.Empty, x, x.ToString());
				
				// Extra positions beyond the subchannels get an empty signal id.
				if (i < vectorInfo.SubChannels.Length)
				{
				    var subChannel = vectorInfo.SubChannels[i];
				    ce.SignalId = subChannel != null ? subChannel.Id : null;
				}
				else
				{
					ce.SignalId = string.Empty;
				}

				result[i] = ce;
			}

			return result;
		}

        /// <summary>
        /// Create a curve entry from the dragged channel, which can be based for an already created axis base settings.
        /// </summary>
        /// <param name="axisBaseSettings" />
        /// <returns></returns>
		private CurveEntry[] CreateCurveEntryForSingleDroppedObject(AxisBaseSettings axisBaseSettings)
		{
            // Use default position if available, otherwise just use zero.
            double relpos = axisBaseSettings.TickList.ticks.Count > 0 ? axisBaseSettings.TickList.ticks[0].RelativePosition : 0;
            // Relies on the single remaining drag string, since dimension 1 means exactly one.
            return new CurveEntry[] {new CurveEntry(dragStrings[0], relpos, relpos.ToString())};
		}
		
		public void DropImage(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}

			ManagerSettings managerSettings = CreateSettings();
			ItemImageSettings settings = new ItemImageSettings(0);
			settings.DrawPosition = AcManager.GetNextDrawPosition(settings, managerSettings.acSettings.ItemSettingsList);
			settings.PathItemImage = path;
			settings.SizeMode = SizeMode.Enlarge;
			managerSettings.acSettings.ItemSettingsList.Add(settings);
			ApplySettings(managerSettings);

			// The image path is cleared so the next drag starts without an image.
			droppedImagePath = string.Empty;
		}

        public void DropText(List<string> textChannels)
        {
            int additionalItemTextCounter = 0;
            ManagerSettings managerSettings = CreateSettings();
            foreach (string id in textChannels)
            {
                // Each text is numbered after the current text items; the counter keeps the
                // numbers apart within one drop. Example: 2 existing texts and 3 dropped give 3,
                // 4, 5.
                ItemTextSettings settings = new ItemTextSettings(acManager.CreateSettings().ItemSettingsList.FindAll(p => p is ItemTextSettings).Count + 1 + additionalItemTextCounter);
                settings.DynamicValue = id;
                settings.IsDynamic = true;
                managerSettings.acSettings.ItemSettingsList.Add(settings);
                additionalItemTextCounter++;
            }
            ApplySettings(managerSettings);
        }

        #endregion

        #region mouse wheel for scaling / autoscaling
        IMouseWheelHandler mouseWheelHandler = null;

		public IMouseWheelHandler MouseWheelHandler
		{
			get { return mouseWheelHandler;}
			set { mouseWheelHandler = value;}
		}
		
		public void ProcessMouseWheel(int delta)
		{
			if (mouseWheelHandler != null)
			{
				mouseWheelHandler.HandleMouseWheel(delta);
			}
		}

		#endregion

		#region keyboard shortcuts

		public void ProcessKeyUp(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F3:
					view.BtnZoomUndoClick(this, EventArgs.Empty);
					break;

				case Keys.F4:
					view.BtnZoomClearClick(this, EventArgs.Empty);
					break;

				case Keys.F5:
					view.BtnAutoScaleAllClick(this, EventArgs.Empty);
					break;
			}
		}
		#endregion

		#region print and print preview
		
		public bool UsePrintResources
		{
			set
			{
				if (value)
				{
					resManager.Clear();
					// Screen resources are backed up before print colors replace them, and they
					// are restored when the setter receives false.
					resBackup = resSettings.Clone();
					resSettings.ApplyPrintSettings(printSettings);
					resManager.AllowTransParant = resSettings.allowTransparant;
				}
				else
				{
					// Without a backup the restore does nothing, so a false without an earlier
					// true is harmless.
					if (resBackup != null)
					{
						resManager.Clear();
						resSettings.Dispose();
						resSettings = resBackup;
						resManager.AllowTransParant = resSettings.allowTransparant;
						resBackup = null;
					}
				}
			}
		}

		ResourceSettings resBackup;

		public void Print(Graphics gfx, Rectangle rect)
		{
			Size planeSize = layManager.PlaneSize;
			
			// The layout is rebuilt for the print graphics before painting, so axis sizes match
			// that device.
			layManager.DoLayout(gfx);

			Size planeSize2 = layManager.PlaneSize;
            
			// A chart with zero size is not painted; the grids below still print.
			if (chart.Width > 0 && chart.Height > 0)
			{
				foreach (Axis ax in TopAxes)
				{
					ax.Layout.Paint(gfx, ax.Control.ClientRectangle);
				}
	
				foreach (Axis ax in LeftAxes)
				{
					ax.Layout.Paint(gfx, ax.Control.ClientRectangle);
				}

				foreach (Axis ax in RightAxes)
				{
					ax.Layout.Paint(gfx, ax.Control.ClientRectangle);
				}

				foreach (Axis ax in BottomAxes)
				{
					ax.Layout.Paint(gfx, ax.Control.ClientRectangle);
				}

				legend.Update(gfx);
				
				CalcPaintData(null);

				markerManager.Update(gfx);

				GraphicsState g1 = gfx.Save();
				gfx.SetClip(chart.ClientRectangle);
				// The chart paints from its own origin, so the graphics are moved to the chart's
				// position and clipped to it.
				gfx.TranslateTransform(chart.ClientRectangle.X, chart.ClientRectangle.Y);

				chart.DoPaint(gfx);

				if (legend.Visible)
				{
					legend.DoPaint(gfx, legend.Bounds);
				}

				if (markerManager.Enabled == true && markerManager.UseOverlay == true)
				{
					markerManager.PaintMarkers(gfx);
				}

				gfx.Restore(g1);
			}

			MarkerGrid mg = view.MarkerGrid;			
			if (mg.Visible == true)
			{
				GraphicsState g2 = gfx.Save();
				Rectangle markerRect = BoundsForMarkerGrid;
				// The printing does not scale the whole diagram to fit the page,
				// so shift marker rect to the basic (unscaled) printing rectangle
				markerRect.X += rect.X;
				markerRect.Y += rect.Y;
				mg.Print(gfx, markerRect);
				gfx.Restore(g2);
			}
            
			HarmonicGrid hg = view.HarmonicGrid;
			if (hg.Visible == true)
			{
				GraphicsState g3 = gfx.Save();
				Rectangle harmonicRect = BoundsForHarmonicTable;
                // The printing does not scale the whole diagram to fit the page,
                // so shift marker rect to the basic (unscaled) printing rectangle
				harmonicRect.X += rect.X;
				harmonicRect.Y += rect.Y;
                hg.Print(gfx, harmonicRect);
				gfx.Restore(g3);
			}
		}

		#endregion

		#region manual scaling

		public void ManualScale()
		{
			using (Graphics g = view.CreateGraphics())
			{
				// Value axes are scaled before base axes, and one full layout follows at the end.
				if (CanManualScale(false, true))
				{
					foreach (AxisValue av in AcManager.ValueAxes)
					{
						bool relayout = av.ManualScale();

						// relayout is necessary because the scaling triggers a change in the axis' size when making the 
						// min smaller/the max larger and the autolabeling is on, as then a tick is added at min/the end is made later.
						if (relayout)
						{
							av.Layout.DoLayout(g);
						}
					}
				}

				if (CanManualScale(true, false))
				{
					foreach (AxisBase ab in AbManager.Axes)
					{
						bool relayout = ab.ManualScale();

						// relayout is necessary because the scaling triggers a change in the axis' size when making the 
						// min smaller/the max larger and the autolabeling is on, as then a tick is added at min/the end is made later.
						if (relayout)
						{
							ab.Layout.DoLayout(g);
						}
					}
				}
				
				// The full layout after the per-axis layouts fixes the space between axes whose
				// sizes changed.
				LayoutManager.DoLayout(g);

				CalcPaintData(null);
				this.Invalidate();
			}
		}

		private bool CanManualScale(bool bHor, bool bVer)
		{
			if (bVer)
			{
                foreach (AxisValue av in AcManager.ValueAxes)
				{
					if (av.CanManualScale())
					{
						return true;
					}
				}
			}

			if (bHor)
			{
				foreach (AxisBase a in AbManager.Axes)
				{
					if (a.CanManualScale())
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
}
