using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
	internal class OrbitView : CustomPrintControl, IMultiSourceView, IView, IDisposable, IInnerView, IDisplayResultsView, IViewWithProperties2, IViewWithProperties, IInteractiveView, ILicensedView, IInspectraView, IPrintableOffline, IPrintable
	{
			//view types
		public static string PluginViewTypeNormal = "OrbitView";
		public static string PluginViewTypeCircle = "CircleView";		
		#region construction etc.

		public enum ViewMode
		{
			Orbit,
			Circle,
			Cycle,
			Cross
		}

		//this timer fires after the form has been resized. 
		//This way the performancedata will only be recalcalculated when the for has been resized, not 
			//while the form is being resized.
		private Timer resizeTimer;
		
		private ToolStrip toolbar;
	
		private IViewHost3 host;
		private DelayProvider provider;
		private Manager manager;

		//indicates whether this view is hosted in /PLR or /VDM
		private bool plrHost;
		private bool bOfflineHost;

		private ToolStripButton btnIsometry;
		private ToolStripButton btnAutoColor;
		private ToolStripButton btnAutoScaleAll;
		private ToolStripButton btnZoomUndo;
		private ToolStripButton btnZoomClear;
		private ToolStripButton btnPlay;
		private ToolStripButton btnPause;
		private ToolStripButton btnManualScale;
		private ToolStripButton btnAdaptPlanes;
		private ToolStripItem btnMarkers;

		private bool bLocked;
		private bool bHidden;
		private TimeSpan updateTime;

		private string name = Properties.Resources.OrbitViewNormal;

		public OrbitView(bool plrHost, bool bOfflineHost, ViewMode mode, IViewHost3 host)
		{
			if (host == null)
			{
				// The parameter is typed IViewHost3, so this check only rejects null.
				throw new NotSupportedException("The host does not implement IViewHost3");
			}
			Size = new Size(300, 300);
			AllowDrop = true;

			resizeTimer = new Timer();
			resizeTimer.Interval = 150;
			resizeTimer.Tick += resizeTimer_Tick;

			this.plrHost = plrHost;
			this.bOfflineHost = bOfflineHost;
			Mode = mode;

			toolbar = new ToolStrip();
			InitToolbar();
			Controls.Add(toolbar);

			// Set after Mode, because InitToolbar above already depends on Mode.
			name = mode == ViewMode.Orbit ? Properties.Resources.OrbitViewNormal : Properties.Resources.CircleView;
			this.host = host;
			provider = new DelayProvider(host);
			manager = new Manager(this, plrHost);

			// The toolbar visibility comes from the manager's saved general settings, so the
			// manager must be created before this line.
			toolbar.Visible = manager.General.showToolbar;
			DoLayout();
		}

		public ViewMode Mode
		{
			get;
			set;
		}

        /// <summary>
        /// Gets the delay provider of this view.
        /// </summary>
        /// <value>The provider.</value>
        public DelayProvider Provider
		{
			get { return provider; }
		}
		/// <summary>
		/// Gets a value indicating whether this view's host is a PDA or Reader.
		/// </summary>
		/// <value><c>true</c> if this view's host is a PDA or Reader; otherwise, <c>false</c>.</value>
		public bool PlrHost
		{
			get { return plrHost; }
		}

		public bool OfflineHost
		{
			get { return bOfflineHost; }
		}

		/// <summary>
		/// Gets the manager of this view.
		/// </summary>
		/// <value>The manager.</value>
		public Manager Manager
		{
			get { return manager; }
		}

        /// <summary>
        /// Gets the channel ID from clipboard.
        /// </summary>
        /// <param name="data">Source IDataObject as passed in Drag and Drop events</param>
        /// <returns>Channel id string which was dropped on the view. Empty string if no channel is in the data.</returns>
		public string GetChannelIdFromClipboard(IDataObject data)
        {
            return host.GetChannelIdFromClipboard(data);
        }

        /// <summary>
        /// Gets the IViewHost3 of this view.
        /// </summary>
        /// <value>The plugin host.</value>
        public IViewHost3 Host
		{
			get { return host; }
		}

        public Client.Data.IChannelIdParser ChannelParser 
        {
            get { 
                var var = host.GetService(typeof(Client.Data.IChannelIdParser));
                if (var == null)
                {
                    return null;
                }
                return (Client.Data.IChannelIdParser)var;
            }
        }


		#endregion construction etc.

		long prevRef = -1;
		//needed to find next time for advance with timer
		long lastUsedRef = -1;
		//stores common reference time of inspectra inputs
		long inspectraRefTime = -1;

		#region create toolbar icons
		private void InitToolbar()
		{
			// The toolbar starts disabled; UpdateToolbar enables it once the view has items and
			// interaction is allowed.
			toolbar.Enabled = false;
			toolbar.AutoSize = true;
			toolbar.Dock = DockStyle.None;
			toolbar.Location = new Point(0,0);
			toolbar.GripStyle = ToolStripGripStyle.Hidden;
            toolbar.ImageScalingSize = ResourceSettings.ToolbarImages.ImageSize;
            
            var images = ResourceSettings.ToolbarImages.Images;

			// Autocolor
			btnAutoColor = new ToolStripButton( Properties.Resources.AutoColor,
                images[0],
			new EventHandler(BtnAutoColorClick));
			btnAutoColor.DisplayStyle = ToolStripItemDisplayStyle.Image;

			// Autoscale
			btnAutoScaleAll = new ToolStripButton(Properties.Resources.AutoScaleAll,
                images[1],
			new EventHandler(BtnAutoScaleAllClick));
			btnAutoScaleAll.DisplayStyle = ToolStripItemDisplayStyle.Image;

			// Manualscale
			btnManualScale = new ToolStripButton(Properties.Resources.RestoreManScale,
                images[2],
			new EventHandler(BtnManualScaleClick));
			btnManualScale.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnManualScale.Enabled = false;

			// Zoom undo
			btnZoomUndo = new ToolStripButton(Properties.Resources.ZoomUndo,
                images[3],
			new EventHandler(BtnZoomUndoClick));
			btnZoomUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnZoomUndo.Enabled = false;

			// Zoom clear
			btnZoomClear = new ToolStripButton(Properties.Resources.ZoomClear,
				images[4],
			new EventHandler(BtnZoomClearClick));
            btnZoomClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnZoomClear.Enabled = false;

			// Isometry
			btnIsometry = new ToolStripButton(Properties.Resources.ToggleIsometry,
                images[7],
			new EventHandler(BtnIsometryClick));
			btnIsometry.DisplayStyle = ToolStripItemDisplayStyle.Image;
			
			//markers
			if (Mode == ViewMode.Orbit)
			{
				btnMarkers = new CheckedToolStripSplitButton(Properties.Resources.ToggleMarkers,
                    images[8],
				new EventHandler(btnMarkers_ButtonClick));

				((CheckedToolStripSplitButton)btnMarkers).DropDownItems.Add(
					Properties.Resources.CenterCurrentOnView, null, CenterMarkers).ImageScaling = ToolStripItemImageScaling.None;
			}
			else
			{
				btnMarkers = new ToolStripButton(Properties.Resources.ToggleMarkers,
                    images[8],
				new EventHandler(btnMarkers_ButtonClick));
				((ToolStripButton)btnMarkers).CheckOnClick = true;
			}
				
			btnMarkers.DisplayStyle = ToolStripItemDisplayStyle.Image;
			
			List<ToolStripItem> items = new List<ToolStripItem>();
            if (!OfflineHost)
            {
                // Play
                btnPlay = new ToolStripButton(Properties.Resources.Play,
                    images[5],
                new EventHandler(BtnPlayClick));
                btnPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
                btnPlay.Enabled = false;
                items.Add(btnPlay);

                // Pause
                btnPause = new ToolStripButton(Properties.Resources.Pause,
                    images[6],
                new EventHandler(BtnPauseClick));
                btnPause.DisplayStyle = ToolStripItemDisplayStyle.Image;
                items.Add(btnPause);
            }

			if (OfflineHost)
			{
				btnAdaptPlanes = new ToolStripButton(Properties.Resources.AdaptPlanesString, 
                    Properties.Resources.adaptplanes_withborder,
				new EventHandler(BtnAdaptPlanesClick));
				btnAdaptPlanes.DisplayStyle = ToolStripItemDisplayStyle.Image;
				items.Add(btnAdaptPlanes);
			}

			items.Add(btnAutoColor);
			items.Add(btnAutoScaleAll);
			items.Add(btnManualScale);
			items.Add(btnZoomUndo);
			items.Add(btnZoomClear);
			items.Add(new ToolStripSeparator());
			items.Add(btnIsometry);
			items.Add(btnMarkers);
			toolbar.Items.AddRange(items.ToArray());


			toolbar.Renderer = new SpecialToolStripRenderer();
		}

		#endregion
		
		private void CenterMarkers(object sender, EventArgs e)
		{
			manager.MarkerManager.CenterXYMarkers();
		}

		private void btnMarkers_ButtonClick(object sender, EventArgs e)
		{
			// A click on the drop-down arrow of the split button must not toggle marker
			// visibility.
			var split = sender as ToolStripSplitButton;
			if(split != null && split.DropDownButtonPressed)
				return;
			var newSettings = manager.MarkerManager.CreateSettings();
			newSettings.MarkerVisible = !newSettings.MarkerVisible;
			var actions = new SettingsActions(false);
			manager.MarkerManager.ApplySettings(newSettings, actions);
			manager.PerformActions(actions);
			UpdateMarkerButton();
		}
		public void UpdateMarkerButton()
		{
			if (btnMarkers is ToolStripButton)
				((ToolStripButton) btnMarkers).Checked = manager.MarkerManager.Settings.MarkerVisible;
			else if (btnMarkers is CheckedToolStripSplitButton)
				((CheckedToolStripSplitButton) btnMarkers).Checked = manager.MarkerManager.Settings.MarkerVisible;
		}

		#region icon functionalities

		private void BtnAutoColorClick(object sender, EventArgs e)
		{
			SettingsActions actions=new SettingsActions(false);
			manager.AcManager.AutoColor();
			manager.CalcPaintData(null); //calculate new paint data with new values (the xy axes might have changed).
			manager.Legend.Update();	 //after autoscaling: sometimes the currently active flex curves are of a different type.

			manager.AcManager.ApplySettings(manager.AcManager.CreateSettings(), actions);
			manager.PerformActions(actions);
 
			//repaint chart
			manager.Invalidate();
		}
		
		public void BtnAutoScaleAllClick(object sender, EventArgs e)
		{
			using (Graphics gfx = CreateGraphics())
			{
				foreach (AxisValue av in manager.AcManager.ValueAxes)
				{
					if(av.AutoScale())
						av.Layout.DoLayout(gfx);
				}

				manager.LayoutManager.DoLayout(gfx);
				manager.CalcPaintData(null);//calculate new paint data with new values (the xy axes might have changed).

				//repaint chart
				manager.Invalidate();
			}
		}

		public void BtnManualScaleClick(object sender, EventArgs e)
		{
			btnManualScale.Enabled = false;
			manager.ManualScale();
		}

		public void UpdateBtnManualScale()
		{
			bool btnPushable = false;
			foreach (AxisValue av in manager.AcManager.ValueAxes)
			{
				if (av.CanManualScale())
				{
					btnPushable = true;
					break;
				}
			}
			foreach (AxisBase ab in manager.AbManager.Axes)
			{
				if (ab.CanManualScale())
				{
					btnPushable = true;
					break;
				}
			}
			btnManualScale.Enabled = btnPushable;
		}

		public void BtnZoomUndoClick(object sender, EventArgs e)
		{
			if (manager.IsZoomed())
			{
				foreach (AxisValue av in manager.AcManager.ValueAxes)
					av.ZoomUndo();
				foreach (AxisBase ab in manager.AbManager.Axes)
					ab.ZoomUndo();

				// Once the last zoom step is undone, the main axis goes back to its own scale.
				if (!manager.IsZoomed())
				{
					Manager.AcManager.MainAxis.ResetMainAxisScale();
				}

				btnZoomClear.Enabled = btnZoomUndo.Enabled = manager.IsZoomed();
				using (Graphics gfx = CreateGraphics())
				{
					manager.LayoutManager.DoLayout(gfx);
					
					manager.CalcPaintData(null); //calculate new paintdata with new values (the xy axes might have changed).

					//repaint chart
					manager.Invalidate();
				}
			}

			UpdateBtnManualScale();
		}

		public void UpdateScaleButtons()
		{
			UpdateBtnManualScale();
			btnZoomClear.Enabled = btnZoomUndo.Enabled = manager.IsZoomed();
		}

		public void BtnZoomClearClick(object sender, EventArgs e)
		{
			ZoomClear(true);
		}

		/// <summary>
		/// Going live clears any zoom so that new data is shown at full scale.
		/// </summary>
		private void BtnPlayClick(object sender, EventArgs e)
		{
			manager.Paused = false;

			ZoomClear(true);

			if (btnPlay != null)
				btnPlay.Enabled = false;
			if (btnPause != null)
				btnPause.Enabled = true;
		}

		private void PauseContinue(bool pause)
		{
			// BeginInvoke queues the call and returns without waiting, so the calling thread never
			// blocks on the UI thread.
			if (InvokeRequired) 
			{
				//BeginInvoke is used instead of Invoke!
				BeginInvoke(new Action<bool>(PauseContinue), pause);
				return;
			}

			if (pause)
			{
				BtnPauseClick(null, null);
			}
			else
			{
				BtnPlayClick(null, null);
			}
		}

		private void BtnPauseClick(object sender, EventArgs e)
		{
			manager.Paused = true;
			// btnPlay and btnPause exist only when the host is not offline. The other play/pause
			// helpers check for null for the same reason.
			if (btnPlay != null)
				btnPlay.Enabled = true;
			if (btnPause != null)
				btnPause.Enabled = false;
		}

		private void BtnAdaptPlanesClick(object sender, EventArgs e)
		{
			GeneralSettings newSettings = manager.General.Clone();
			newSettings.adaptPlaneCount = !newSettings.adaptPlaneCount;
			var actions = new SettingsActions(false);
			actions.calcPaintData = true;
			manager.ApplyGeneral(newSettings, actions);
			manager.PerformActions(actions);
			UpdateAdaptPlanesButton();
		}

		public void UpdateAdaptPlanesButton()
		{
			if (btnAdaptPlanes == null)
				return;
			bool adapt = manager.General.adaptPlaneCount;
			btnAdaptPlanes.Checked = adapt;
			if (adapt)
				btnAdaptPlanes.Image = Properties.Resources.adaptplanes_withborder;
			else			
				btnAdaptPlanes.Image = Properties.Resources.adaptplanes_withoutborder;
			btnAdaptPlanes.Invalidate();
		}

		public void DisablePlayPauseButtons()
		{
			if (btnPlay == null || btnPause == null)
				return;
			btnPlay.Enabled = true;
			btnPause.Enabled = false;
		}

		public void SetPlayPauseButtons(bool enablePlay)
		{
			if (btnPlay == null || btnPause == null)
				return;

			if (enablePlay)
			{
				btnPlay.Enabled = true;
				btnPause.Enabled = false;
			}
			else
			{
				btnPlay.Enabled = false;
				btnPause.Enabled = true;
			}
		}
		#endregion isometry

		private void BtnIsometryClick(object sender, EventArgs e)
		{
            LayoutSettings layout = manager.LayoutManager.CreateSettings();
            layout.showPlanes = !layout.showPlanes;
			var actions = new SettingsActions(false);
			actions.calcPaintData = true;
            manager.LayoutManager.ApplySettings(layout, true, actions);
			manager.PerformActions(actions);
            // The button shows as checked when the planes are hidden.
            btnIsometry.Checked = !layout.showPlanes;
		}

        public bool BtnIsometryChecked
        {
            set
            {
                btnIsometry.Checked = value;
            }
        }

		public void ZoomClear(bool update)
		{
			// The undo and clear buttons are disabled even when nothing is zoomed, so they always
			// match the cleared state.
			btnZoomUndo.Enabled = btnZoomClear.Enabled = false;
			if (manager.IsZoomed())
			{
				foreach (AxisValue av in manager.AcManager.ValueAxes)
					av.ZoomClear();
				foreach (AxisBase ab in manager.AbManager.Axes)
					ab.ZoomClear();
				if (update)
				{
					using (Graphics gfx = CreateGraphics())
					{
						manager.AbManager.CalcAxes(gfx);
						manager.LayoutManager.DoLayout(gfx);

						manager.CalcPaintData(null);   //calculate new paintdata with new values (the xy axes might have changed).

						//repaint chart
						manager.Invalidate();
					}
				}
			}

			UpdateBtnManualScale();
			
		}

		public void OnRectZoom()
		{
			UpdateBtnManualScale();
			btnZoomClear.Enabled = btnZoomUndo.Enabled = true;
		}
		#region IView members
        /// <summary>
        /// Will be true when running as PDA7.0 plugin and the toolbar of the plug-in is shown or when running as plugin.
        /// If set to true, this method will do the layout.
        /// </summary>
        /// <value><c>true</c> if [show toolbar]; otherwise, <c>false</c>.</value>
        public bool ShowToolbar
        {
            get
            {
                return toolbar.Visible;
            }
            set
            {
                if (toolbar.Visible != value)
                {
                    manager.General.showToolbar = value;
                    toolbar.Visible = value;
                    DoLayout();
                }
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IView"/> is active.
		/// </summary>
		/// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
		public bool Active
		{
			get
			{
				return manager.Chart.Visible;
			}
			set
			{
				manager.Chart.Visible = value;
				manager.OnActiveChanged(value);
			}
		}
		
		/// <summary>
		/// Gets the control which represents this view.
		/// </summary>
		/// <value>The main control.</value>
		public Control MainControl
		{
			get { return this; }
		}
	

		/// <summary>
		/// Gets the type of the view which must be unique together with the assemblyname (ClientVariableListView,PdaStyleView).
		/// </summary>
		/// <value>The type of the view.</value>
		public string ViewType
		{
			get 
			{
				if (Mode == ViewMode.Orbit)
					return PluginViewTypeNormal;
				else
					return PluginViewTypeCircle;
			}
		}

		/// <summary>
		/// Gets the plugin name.
		/// </summary>
		/// <value>The plugin name.</value>
		public string ViewName
		{
			get 
			{
				return name; 
			}
			set { name = value; }
		}	

		/// <summary>
		/// Gets or sets whether this view may be closed.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		public bool Locked
		{
			get 
			{ 
				return bLocked; 
			}
			set 
			{ 
				bLocked = value;
				UpdateToolbar();
			}
		}

		/// <summary>
		/// Gets or sets whether this view is hidden.
		/// </summary>
		/// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
		public bool Hidden
		{
			get { return bHidden; }
			set
			{
				if (bHidden != value)
				{
					bHidden = value;
					if (!IsDisposed)
					{
						if (!value)
							DoLayout();
						manager.OlwManager.Visible = !value && Active;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IView"/> is in realtime mode.
		/// </summary>
		/// <value><c>true</c> if in realtime mode; otherwise, <c>false</c>.</value>
		public bool Realtime
		{
			get { return !manager.Paused; }
			set
			{
				if (value)
					BtnPlayClick(this, EventArgs.Empty); //PerformClick is not allowed: view may not be active
				else
					BtnPauseClick(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the update time for this view.
		/// </summary>
		/// <value>The update time.</value>
		public TimeSpan UpdateTime
		{
			get { return updateTime; }
			set
			{
				updateTime = value;
			}
		}

		public event EventHandler UpdateTimeChanged;
		internal void OnUpdateTimeChanged(object sender, EventArgs e)
		{
			if (UpdateTimeChanged != null)
				UpdateTimeChanged(null, EventArgs.Empty);
		}

		void ResetAdvanceParameters(bool bResetInspectra)
		{
			prevRef = -1;
			lastUsedRef = -1;
			if (bResetInspectra)
				inspectraRefTime = -1;
			manager.AcManager.ResetAdvanceParameters();
		}

		/// <summary>
		/// Resets the client infos of all curves.
		/// </summary>
		void ResetClientInfos()
		{
			foreach (IItem b in manager.AcManager.Items)
			{
				ItemCurve curve = b as ItemCurve;
				if (curve != null)
					curve.ResetClientInfo();
			}
		}

		/// <summary>
		/// Updates the client infos and channels of all curves.
		/// </summary>
		void UpdateClientInfoAndChannels()
		{
			foreach (IItem b in manager.AcManager.Items)
			{
				ItemCurve curve = b as ItemCurve;
				if (curve != null)
					curve.UpdateClientInfoAndChannels();
			}
			manager.Legend.Update();
		}

		public void AdvanceInspectraTime(long inspectraRefTime)
		{
			this.inspectraRefTime = inspectraRefTime;
		}
		/// <summary>
		/// Advances time to a specific reference
		/// </summary>
		/// <param name="advanceInfos">The advance infos; the first one holds the advance time and the resynchronize flag.</param>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			// Only the first entry is read for the target time and the resync flag; an empty array
			// throws here.
			long timeRef = advanceInfos[0].AdvanceTime;
			// The target is capped at the common reference time of the offline inputs, so the view
			// never runs past them. While that time is still -1 (none sent yet, or reset) the target
			// is used as it is.
			if (inspectraRefTime >= 0)
				timeRef = Math.Min(timeRef, inspectraRefTime);
            //inspectra already handled bTimeResync and doesn't want it a bit later
            if (advanceInfos[0].Resynchronize)
				prevRef = -1;

			// A negative target means there is no valid time yet; the step state is cleared, but
			// the offline reference time is kept so a later call can still use it.
			if (timeRef < 0)
			{
				ResetAdvanceParameters(false);
				return;
			}

			if (manager.AdvanceWithTimer)
			{
                // The entries are copied so that writing each step time into the first entry never
                // changes the caller's array.
                AdvanceInfo[] copy = new AdvanceInfo[advanceInfos.Length];
                for (int i = 0; i < advanceInfos.Length; ++i)
                {
                    copy[i] = new AdvanceInfo(advanceInfos[i]);
                }
                // The first call after a reset jumps straight to the target and uses it as the
                // starting point for later steps.
                if (prevRef < 0)
				{
					copy[0].AdvanceTime = timeRef;
					AdvanceTimeInternal(copy);
                    lastUsedRef = timeRef;
				}
				else
				{
					long reference = prevRef;
					// Steps forward one update interval at a time until the next step would pass
					// the target. For example, with lastUsedRef 1000, an interval of 100 and a
					// target of 1350, it advances to 1100, 1200 and 1300, then stops because 1400
					// is past the target.
					while (reference <= timeRef)
					{
						long next = GetNextForAdvanceWithTimer(lastUsedRef, reference); 
						if (next < 0 || next > timeRef)
							break;
                        copy[0].AdvanceTime = next;
						AdvanceTimeInternal(copy);
                        lastUsedRef = next;
					}
				}
			}
			// Saved even when no step ran, so the next call continues from this target. A resync
			// request clears it to -1, which makes the next call jump straight to its target.
			prevRef = timeRef;
		}
        /// <summary>
        /// Advances time to a specific reference
        /// </summary>
        /// <param name="timeRef">The advance time.</param>
        /// <param name="bTimeResync">if set to <c>true</c> then clear last used time.</param>
        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            AdvanceTime(new AdvanceInfo[] { new AdvanceInfo(timeRef, bTimeResync) });
        }

        /// <summary>
        /// Returns the first point on the grid reference + k * UpdateTimeTicks that lies strictly
        /// after bound, or -1 when bound is not after reference. For example, with reference 1000,
        /// bound 1250 and an interval of 100, it returns 1300. An UpdateTimeTicks of zero throws
        /// DivideByZeroException.
        /// </summary>
        long GetNextForAdvanceWithTimer(long reference, long bound)
		{
			if (bound <= reference)
				return -1;
			// Integer division rounds down, and the +1 below moves the result strictly past bound,
			// even when bound is already on the grid.
			long multiple = (bound - reference) / manager.UpdateTimeTicks;
			return reference + manager.UpdateTimeTicks * (multiple + 1);
		}

		/// <summary>
		/// Value axes advance before the items, so the items advance against axes that are already
		/// moved to the new time.
		/// </summary>
		void AdvanceTimeInternal(AdvanceInfo[] advanceInfos)
		{
			long timeRef = advanceInfos[0].AdvanceTime;
			foreach (AxisValue av in manager.AcManager.ValueAxes)
			{
				av.AdvanceTime(timeRef);
			}
			foreach (IItem w in manager.AcManager.Items)
			{
			    // Items that need a license are skipped while the view is unlicensed, both here
			    // and when offline results are replayed.
			    if (!Licensed && w.LicenseRequired)
			        continue; // alle skippen, die zur Lizensierung gehoeren
				ItemCurve curve = w as ItemCurve;
				if (curve != null)
                {
                    curve.AdvanceTime(advanceInfos);
				}
				else 
					w.AdvanceTime(timeRef);
			}
		}

		#endregion

		#region IDockableWindow Members
		public event EventHandler BeginDrag;

		public event EventHandler EndDrag;
		public void HandleBeginDrag()
		{
			BtnPauseClick(this, EventArgs.Empty);
		}
		public void HandleEndDrag()
		{
			BtnPlayClick(this, EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// Reloads the offline settings.
		/// </summary>
		public void ReloadOfflineSettings()
		{
            OnChannelsUpdated();
		}

		public void OnChannelsUpdated()
        {
	        // first clear paint data
	        manager.AcManager.ClearPaintHistory();
	        manager.MarkerManager.ClearMarkerPainter();
	        ResetAdvanceParameters(true);
	        ResetClientInfos();

	        if (OfflineHost)
	        {
		        var offlineInspectraInputsService = host.GetService(typeof(IOfflineInputs)) as IOfflineInputs;
		        if (offlineInspectraInputsService != null)
			        manager.AcManager.UpdateOfflineInspectraInputs(offlineInspectraInputsService.GetNrOfflineInspectraInputs());
	        }
		    manager.ApplySettings(manager.CreateSettings());
         }

		#region Saving XML (downward compatible upgrade)

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("FlexibleDiagramView");
			manager.SaveToXml(Host, xmlOut);
			xmlOut.WriteEndElement();
		}

		public void LoadFromXml(XmlNode xmlIn)
		{
			// The loading flag is set only around the manager's load, so the client-info refresh
			// and layout afterwards run as normal. If the load throws, the flag stays set.
			manager.LoadingFromXML = true;

			// The indexer returns null when there is no FlexibleDiagramView child element; that
			// null is then passed on to the manager.
			xmlIn = xmlIn["FlexibleDiagramView"];
			manager.LoadFromXml(Host, xmlIn);
			manager.LoadingFromXML = false;

			UpdateClientInfoAndChannels();
			DoLayout();
		}

		public void AddChannel(string id)
        {
            manager.DragStrings = new string[] { id };
            manager.DropCurve(null);
        }

		public void GetChannels(List<string> channels)
		{
			manager.AcManager.GetChannels(channels);
		}
		#endregion

		#region ILockable members

		/// <summary>
		/// Gets or sets a value indicating whether interaction is allowed.
		/// </summary>
		/// <value><c>true</c> if interaction is allowed; otherwise, <c>false</c>.</value>
		public bool AllowInteraction
		{
			get
			{
				// Interaction is allowed unless the view is both locked and interaction has been
				// switched off. UpdateToolbar uses the same rule and also disables the toolbar
				// when the view has no items.
				return bAllowInteraction || !bLocked;
			}
			set
			{
				bAllowInteraction = value;
				UpdateToolbar();
			}
		}

		bool bAllowInteraction = true;

		/// <summary>
		/// Enables or disables the toolbar depending on the remote capabilities of a view.
		/// </summary>
		public void UpdateToolbar()
		{
			if (toolbar == null)
				return;

			if ((!bAllowInteraction && bLocked) || !manager.HasItems())
				toolbar.Enabled = false;
			else
				toolbar.Enabled = true;
		}

		#endregion

		#region Context menu - Properties

		public void OnShowProperties(object sender, EventArgs e)
		{
			// The menu item's Tag holds the axis or item the properties were opened for. Any other
			// sender type causes a NullReferenceException.
			propCaller = (sender as ToolStripMenuItem).Tag;
			ShowProperties(FindForm());
			propCaller = null;
		}

		object propCaller;
		ManagerSettings propSettings;

		public void ShowProperties(IWin32Window parent)
		{
			propSettings = manager.CreateSettings();
			object propCallerSettings = GetPropCallerSettings(propSettings, propCaller);
			GenericViewProperties props = new GenericViewProperties();
			props.Save += new EventHandler(OnApplyProperties);

			FDPropertiesForm dlg = new FDPropertiesForm(this, propCallerSettings, props, propSettings, manager.AcManager);
			dlg.ShowDialog(parent);
			dlg.Dispose();
			props.Save -= new EventHandler(OnApplyProperties);
		}
		public event DynamicPropertiesEventHandler BeforePropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesApplied;

		/// <summary>
		/// The settings entry is found by the caller's position in the live list. This relies on
		/// the settings lists being in the same order as the manager's axes and items. Returns null
		/// when the caller is not found or is of another type.
		/// </summary>
		object GetPropCallerSettings(ManagerSettings ms, object propCaller)
		{
			if (propCaller is AxisBase)
			{
				int pos = manager.AbManager.Axes.IndexOf(propCaller as AxisBase);
				if (pos >= 0 && pos < ms.abSettings.AxisSettingsList.Count)
				{
					return ms.abSettings.AxisSettingsList[pos];
				}
			}
			else if (propCaller is AxisValue)
			{
				int pos = manager.AcManager.ValueAxes.IndexOf(propCaller as AxisValue);
				if (pos >= 0 && pos < ms.acSettings.AxisSettingsList.Count)
				{
					return ms.acSettings.AxisSettingsList[pos];
				}
			}
			else if (propCaller is IItem)
			{
				int pos = manager.AcManager.Items.IndexOf(propCaller as IItem);
				if (pos >= 0 && pos < ms.acSettings.ItemSettingsList.Count)
				{
					return ms.acSettings.ItemSettingsList[pos];
				}
			}
			return null;
		}

		public void CallBeforePropertiesShown()
		{
			if (BeforePropertiesShown != null)
				BeforePropertiesShown(null, this);
		}

		public void CallPropertiesShown(IViewPreferencesNode mainNode)
		{
			if (mainNode == null)
				return;
			if (PropertiesShown != null)
				PropertiesShown(mainNode, this);
		}

		void CallPropertiesApplied()
		{
			if (PropertiesApplied != null)
				PropertiesApplied(null, this);
		}

		void OnApplyProperties(object sender, EventArgs e)
		{
			manager.ApplySettings(propSettings);
			UpdateBtnManualScale();
			CallPropertiesApplied();
		}
		#endregion

        /// <summary>
        /// Gets the small image for this preferences page.
        /// </summary>
        /// <value>The small image.</value>
        public Image Image
		{
			get
			{
				if (Mode == ViewMode.Orbit)
					return Properties.Resources.small;
				return Properties.Resources.cycleplot_16;
			}
		}

        /// <summary>
        /// Gets the view type name. eg. "Xy-Plot"       
        /// </summary>
        /// <value>The name of the view type.</value>
        public string ViewTypeName
        {
            get
            {
                if (Mode == ViewMode.Orbit)
				    return Properties.Resources.OrbitViewNormal;
                return Properties.Resources.CircleView;
            }
        }

		#region IInspectraView members

        /// <summary>
        /// Gets the offline x coordinate of this view.
        ///
        /// This is only valid when running as plugin in the reader.
        /// </summary>
        /// <value>The X.</value>
        public long X
		{
			get
			{
				// -1 means there is no usable sub-result: either there are no results, or the last
				// sub-result is not a repetitive result.
				if (MainResult == null || MainResult.NrSubResults == 0)
					return -1;

				cytaRio.Shared.Inspectra.InspectraRepetitiveResult res = MainResult.LastSubResult as cytaRio.Shared.Inspectra.InspectraRepetitiveResult;

				if (res == null)
					return -1;

				return res.X;
			}
		}

		#endregion

		#region I 'Offline' related members
		OfflineResultCollection results;
		/// <summary>
		/// Gets and sets the results this plugin should display
		/// </summary>
		/// <value></value>
		public OfflineResultCollection Results
        {
			// Setting new results clears the painted history and all step state before the results
			// are replayed, so old results never stay mixed into the plot.
			get { return results; }
            set
            {
                results = value;
				manager.AcManager.ClearPaintHistory();
				manager.MarkerManager.ClearMarkerPainter();
				ResetAdvanceParameters(true);
				ResetClientInfos();
				UpdateClientInfoAndChannels();
                UpdateResults();
             }
        }
		/// <summary>
		/// Gets the result to display as 'offline reader'.
		/// </summary>
		/// <value>The main result.</value>
		public OfflineResult MainResult
		{
			get { return (results == null || results.Count < 1) ? null : results[0]; }
		}

		void UpdateResults()
		{
			SettingsActions actions = new SettingsActions(false);
			actions.InvalidateAll = true;
			UpdateResults(actions);
			manager.PerformActions(actions);
		}

		/// <summary>
		/// Replays every sub-result of the main result into the curves. Axes and the other items
		/// advance only at the last sub-result, to its X value. Does nothing when there is no main
		/// result.
		/// </summary>
		internal void UpdateResults(SettingsActions actions)
		{
			OfflineResult mainResult = MainResult;
			if (mainResult == null)
				return;
			// The plane count follows the number of sub-results but never goes above the layout's
			// maximum. For example, 12 sub-results with a maximum of 8 gives 8 planes.
			if (manager.General.adaptPlaneCount && mainResult.NrSubResults > 0)
				manager.ChangePlaneCountTo(Math.Min(mainResult.NrSubResults, manager.LayoutManager.GetMaxPlanecount()), 
				                           actions);
			
			List<ItemCurve> flexCurves = manager.AcManager.Items.OfType<ItemCurve>().Cast<ItemCurve>().Where(x=> Licensed || !x.LicenseRequired ).ToList();
			// An exact type check is used, so items of classes derived from ItemCurve land in this
			// list and not in the curve list above.
			List<IItem> items = manager.AcManager.Items.Where(y=> y.GetType() != typeof(ItemCurve)).Where(x=> Licensed || !x.LicenseRequired ).ToList(); //get other kind of patterns to update
			object lastSubResult = mainResult.LastSubResult;
			foreach (object o in mainResult)
			{
				cytaRio.Shared.Inspectra.InspectraRepetitiveResult irr = o as cytaRio.Shared.Inspectra.InspectraRepetitiveResult;
				// The cast result irr can be null when a sub-result is of another type, because
				// only o is tested. That null is then passed to the curves.
				if (o == null)
					continue;
				foreach (ItemCurve fci in flexCurves)
				{
					fci.AdvanceTimeOffline(irr);
				}
				if (irr == lastSubResult)
				{
					long reference = irr.X;
					foreach (AxisValue av in manager.AcManager.ValueAxes)
					{
						av.AdvanceTime(reference);
					}
					foreach (IItem w in items)
					{
						w.AdvanceTime(reference);
					}
				}
			}
      // Layout and the base scale are recomputed only when the main curve's ticks actually
      // changed.
      if(manager.AbManager.UpdateTicksForMainCurve())
      {
        manager.LayoutManager.DoLayout();
        manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
      }
			manager.Chart.Update();
		}
		
		internal void RefreshResults()
		{
			manager.AcManager.ClearPaintHistory();
			manager.MarkerManager.ClearMarkerPainter();
			ResetAdvanceParameters(true);
			UpdateResults();
		}

		/// <summary>
		/// Resets the autoscaling of diagram
		/// </summary>
		public void ResetScaling()
		{
			BtnAutoScaleAllClick(null, EventArgs.Empty);
		}
		
		#region printing
		public List<PrintObject> GetPrintableObjects()
        {
           var po = new PrintObject(PrintCommand.Bitmap, Properties.Resources.Graph);
		   return new List<PrintObject>(){po};
        }
		#endregion
		#endregion
		#region control events

		/// <summary>
		/// Each resize restarts the timer, so the relayout below runs once, 150 ms after resizing
		/// stops.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (manager != null)
				resizeTimer.Start();

		}

		private void resizeTimer_Tick(object sender, EventArgs e)
		{
			if (manager != null)
				resizeTimer.Stop();

			// Zoom is dropped without its own redraw, because the auto scale at the end of this
			// handler redraws anyway.
			ZoomClear(false);
			DoLayout();
			// The base scale is adapted after DoLayout has set the new bounds.
			manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
			BtnAutoScaleAllClick(null,EventArgs.Empty);			
		}

		/// <summary>
		/// Recalculates dimensions of the subcontrols.
		/// </summary>
		public void DoLayout()
		{
			// When the toolbar is shown, the chart area starts below it, so the toolbar never
			// covers the plot.
			Rectangle newBounds = ClientRectangle;

			if (toolbar.Visible)	//plugin
			{
				newBounds.Y += toolbar.Height;
				newBounds.Height -= toolbar.Height;
			}
			manager.Bounds = newBounds;
		}

		 #endregion

		protected override void OnPaint(PaintEventArgs e)		
		{
			base.OnPaint(e); //paints the background
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			manager.ProcessMouseWheel(e.Delta);
			base.OnMouseWheel(e);
		}


		#region dragging and dropping of curves to this view
		/// <summary>
		/// Called when drag'n'dropping new curves to the chart.
		/// </summary>
		/// <param name="drgevent">The drgevent.</param>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			manager.SetDragStrings(drgevent);
		}
		/// <summary>
		/// Called when the new curves are droped on the chart.
		/// </summary>
		/// <param name="drgevent">The drgevent.</param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			if (manager.DragAllowed)
			{
				manager.bDropCurve = true;
				manager.dropCurveTimer.Start();
				manager.DropImage(manager.droppedImagePath);
			}
		}

		#endregion
		#region mouse event

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ToolStripMenuItem prop = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.prop, manager.View.OnShowProperties);
				prop.Enabled = !manager.View.Locked;
				ContextMenuStrip menu = new ContextMenuStrip() { Items = { prop } };
				
				// The menu is shown without blocking, so it is disposed once it has closed.
				menu.Closed += (s, a) => BeginInvoke(menu.Dispose);
				menu.Show(PointToScreen(e.Location));
			}
		}

		#endregion

		#region IDisposable members

		protected override void Dispose(bool disposing)
		{
            resizeTimer.Stop();
            resizeTimer.Tick -= resizeTimer_Tick;
            resizeTimer.Dispose();
			// Pausing first stops further data handling before the manager is disposed.
			manager.Paused = true;
			manager.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region CustomPrintControl Members

		public Size PixelSize
        {
            get { return ClientSize; }
        }

		/// <summary>
		/// Pending data is processed first, and the manager switches to print resources and the
		/// print size. PostPrint switches back and restores the screen layout, so both must always
		/// run as a pair.
		/// </summary>
		protected override void PrintTo(Graphics printGfx, Rectangle printRect)
		{
			base.PrintTo(printGfx, printRect);

			manager.ProcessAllNewData();

			manager.UsePrintResources = true;
			manager.Bounds = new Rectangle(System.Drawing.Point.Empty, printRect.Size);
			if (manager.AbManager.UpdateTicksForMainCurve())
			{
				manager.LayoutManager.DoLayout();
				manager.LayoutManager.AdaptOrbitBaseScaleToValueScale();
				manager.Invalidate();
			}

			printGfx.FillRectangle(manager.ResManager.ManagedBrush(manager.Res.backColor, false), printRect);
			manager.Print(printGfx, printRect);
		}

		protected override void PrintTo(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
		{
			PrintTo(printGfx, printRect);
		}

		protected override void PostPrint()
		{
			manager.UsePrintResources = false;
			manager.LayoutManager.DoLayout();
            manager.CalcPaintData(null);
            manager.Legend.Update();
		}
		#endregion CustomPrintControl Members

		#region IMultiSourceView members
		public void RaiseBeginDrag()
		{
			if (BeginDrag != null)
				BeginDrag(this, EventArgs.Empty);
		}

		public void RaiseEndDrag()
		{
			if (EndDrag != null)
				EndDrag(this, EventArgs.Empty);
		}
		#endregion

		#region ILicensedView Members

		public int RequiredLicense
		{
			// 148 is the license this view requires when hosted in /PLR; -1 is returned in every
			// other host.
			get { if (plrHost)
                    return 148;
                else
                    return -1; }
		}
        private bool bLicensed;

		public bool Licensed
		{
			get { return bLicensed; }
			set { bLicensed = value; }
		}

		#endregion

        #region IPrintableOffline Members

        void IPrintableOffline.Print(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
            base.Print(printGfx, printRect, printCommand, printCommandInfo);
        }

        #endregion

        #region IPrintable Members

        void IPrintable.Print(Graphics printGfx, Rectangle printRect)
        {
            base.Print(printGfx, printRect);
        }

        #endregion

        /// <summary>
        /// Key-step timers are stopped when focus leaves the view, since the key-up message may
        /// then never arrive here.
        /// </summary>
        protected override void OnLeave(EventArgs e)
		{
			manager.StopKeyStepTimers();
			base.OnLeave(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			//fetch settings keys
			bool retval = manager.ProcessKeyDown((Keys)(int)msg.WParam);
			if (retval)
				return retval;
			return base.ProcessCmdKey(ref msg, keyData);
		}

	  protected override bool ProcessKeyPreview(ref Message msg)
	  {
	    // On key release, the manager is told about the key and its key-step timers are stopped,
	    // so holding a key down stops repeating once it is let go. The message still passes on to
	    // the base class.
	    if (msg.Msg == 0x101) // WM_KEYUP
	    {
	      manager.ProcessKeyUp((Keys)(int) msg.WParam);
	      manager.StopKeyStepTimers();
	    }
	    return base.ProcessKeyPreview(ref msg);
	  }

    }
}
