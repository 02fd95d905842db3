/*
 * Hosts a configurable diagram as a plugin view: a toolbar whose buttons drive zoom, scaling,
 * coloring, marker, play/pause and table actions on a Manager that owns the axes, items and
 * drawing, plus two hidden grids. The host pushes new data positions through AdvanceTime. The view
 * then advances either in fixed steps taken from the wall clock or, when a trigger channel is set,
 * once per rising edge found on that channel. Property dialogs, XML load/save and most toolbar
 * toggles work through CreateSettings/ApplySettings round trips on the manager. Layout is redone
 * after resizes (through a timer), after printing, and whenever the toolbar is shown or hidden.
 */
using qualelia.Logging;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.View.Utility;

using System;
using System.Xml;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    internal class FlexibleDiagramView : CustomPrintControl, IMultiSourceView, IViewWithProperties2, IInteractiveView, IPrintable, ILicensedView
    {
        /// <summary>
        /// ViewType returns one of these two strings, chosen by bPQU.
        /// </summary>
        static public string PluginViewTypeNormal = "FlexibleDiagramView";
        static public string PluginViewTypePQU = "FlexibleDiagramViewPQU";


        #region private fields
        /// <summary>
        /// Delays layout after resizing: OnResize starts it, and each tick stops it and lays out
        /// once, so a burst of resizes is coalesced.
        /// </summary>
        Timer resizeTimer = null;

        // toolStrip
        ToolStrip toolbar = null;
        ToolStripButton btnIsometry = null;
        ToolStripButton btnMarker = null;
        ToolStripButton btnAutoColor = null;
        ToolStripButton btnAutoScaleAll = null;
        ToolStripButton btnManualScale = null;
        ToolStripButton btnZoomUndo = null;
        ToolStripButton btnZoomClear = null;
        ToolStripButton btnPlay = null;
        ToolStripButton btnPause = null;
        ToolStripButton btnHarmonicTable = null;
        /// <summary>
        /// Both grids are child controls created hidden; AdvanceTimeInternal refreshes their values
        /// only while they are visible.
        /// </summary>
        MarkerGrid markerGrid = null;
        HarmonicGrid harmonicGrid = null;

        // stuff for the view
        IViewHost3 host = null; // the host

        DelayProvider provider = null; // for handling delayed access to data

        Manager manager = null;	// the thing that does the drawing

        bool bLocked = false;
        bool bHidden = false;

        string name = Properties.Resources.FlexibleDiagramViewNormal;

        /// <summary>
        /// Only stored and returned through UpdateTime here; timer-driven stepping uses
        /// manager.UpdateTimeTicks instead.
        /// </summary>
        TimeSpan updateTime = TimeSpan.MaxValue;

        bool plrHost = false;
        bool bPQU = false;

        /// <summary>
        /// Together with lastUsedRef and bLastTriggerVal this is returned to its start state by
        /// ResetAdvanceParameters; -1 means there is no previous call to continue from.
        /// </summary>
        long prevRef = -1; // Previous reference (timestamp) is used for playback while displaying
        long lastUsedRef = -1;	// Last reference used for triggering
        bool bLastTriggerVal; // Last trigger value. Used for displaying wave trains.

        /// <summary>
        /// Non-null only while OnShowProperties runs, so ShowProperties can preselect the settings
        /// of the object that was clicked.
        /// </summary>
        object propCaller = null;	// used for calling properties

        /// <summary>
        /// Snapshot taken when the dialog opens; OnApplyProperties applies this same instance, so
        /// only changes written into it take effect.
        /// </summary>
        ManagerSettings propSettings = null;	// store the prop settings
        bool bAllowInteraction = true;

        /// <summary>
        /// Items whose LicenseRequired is true are advanced only while this is set.
        /// </summary>
        bool bLicensed = false;

        // Channel to be used for triggering
        IChannelInfo2 triggerChannel = null;
        #endregion
        
        #region constructor
        /// <summary>
        /// Throws NotSupportedException when host is null. Call order matters: flags before the
        /// toolbar, toolbar before the name, manager before the grids and layout.
        /// </summary>
        public FlexibleDiagramView(bool plrHost, bool bPQU, IViewHost3 host)
        {
            if (host == null)
                throw new NotSupportedException("The host does not implement IViewHost3");

            // Setting Size can raise OnResize before manager exists, which is why OnResize checks
            // manager for null.
            Size = new Size(300, 300);
            AllowDrop = true;
            resizeTimer = new System.Windows.Forms.Timer();
            resizeTimer.Interval = 150;
            resizeTimer.Tick += new EventHandler(resizeTimer_Tick);

            // bPQU must be assigned before InitToolbar and UpdateNameBasedOnPQU, since both read
            // it.
            this.plrHost = plrHost;
            this.bPQU = bPQU;

            // create the toolstrip etc.
            toolbar = new ToolStrip();
            InitToolbar();
            Controls.Add(toolbar);
            UpdateNameBasedOnPQU();

            this.host = host;
            provider = new DelayProvider(host);

            // create the Diagram
            manager = new Manager(this, plrHost, bPQU);

            triggerChannel = null;
            // The grids get the manager so they can read its data; they start hidden and are added
            // as child controls.
            markerGrid = new MarkerGrid(manager);
            markerGrid.Visible = false;
            Controls.Add(markerGrid);

            harmonicGrid = new HarmonicGrid(manager);
            harmonicGrid.Visible = false;
            Controls.Add(harmonicGrid);

            // do layout
            DoLayout();
        }
        #endregion

        #region Properties
        public qualelia.View.Utility.DelayProvider Provider
        {
            get { return provider; }
        }

        public bool PlrHost
        {
            get { return plrHost; }
        }

        public Manager Manager
        {
            get { return manager; }
        }

        public string GetChannelIdFromClipboard(IDataObject data)
        {
            return host.GetChannelIdFromClipboard(data);
        }

        public IViewHost3 Host
        {
            get { return host; }
        }

        public IChannelIdParser ChannelParser
        {
            // Returns null when the host offers no IChannelIdParser service, because of the
            // as-cast.
            get { return host.GetService(typeof(IChannelIdParser)) as IChannelIdParser; }
        }

        public MarkerGrid MarkerGrid
        {
            get { return markerGrid; }
        }

        public HarmonicGrid HarmonicGrid
        {
            get { return harmonicGrid; }
        }
        #endregion

        #region GUI
        /// <summary>
        /// create and initialize the toolStrip
        /// </summary>
        private void InitToolbar()
        {
            // The toolbar starts disabled; UpdateToolbar enables it once the manager has items and
            // interaction is allowed.
            toolbar.Enabled = false;
            toolbar.AutoSize = true;
            toolbar.Dock = DockStyle.None;
            toolbar.Location = new System.Drawing.Point(0, 0);
            toolbar.GripStyle = ToolStripGripStyle.Hidden;
            toolbar.ImageScalingSize = ResourceSettings.ToolbarImages.ImageSize;

            // Images are taken by position: 0 to 8 for the common buttons, 9 for the harmonic
            // table button.
            System.Windows.Forms.ImageList.ImageCollection imgList = ResourceSettings.ToolbarImages.Images;

            btnAutoColor = new ToolStripButton(Properties.Resources.AutoColor, imgList[0], new EventHandler(BtnAutoColorClick));
            btnAutoColor.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnAutoScaleAll = new ToolStripButton(Properties.Resources.AutoScaleAll, imgList[1], new EventHandler(BtnAutoScaleAllClick));
            btnAutoScaleAll.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnManualScale = new ToolStripButton(Properties.Resources.RestoreManScale, imgList[2], new EventHandler(BtnManualScaleClick));
            btnManualScale.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Manual scale, zoom undo, zoom clear and play start disabled; UpdateBtnManualScale,
            // OnRectZoom, ZoomClear and the play/pause handlers set them later.
            btnManualScale.Enabled = false;

            btnZoomUndo = new ToolStripButton(Properties.Resources.ZoomUndo, imgList[3], new EventHandler(BtnZoomUndoClick));
            btnZoomUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomUndo.Enabled = false;

            btnZoomClear = new ToolStripButton(Properties.Resources.ZoomClear, imgList[4], new EventHandler(BtnZoomClearClick));
            btnZoomClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomClear.Enabled = false;

            btnPlay = new ToolStripButton(Properties.Resources.Play, imgList[5], new EventHandler(BtnPlayClick));
            btnPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPlay.Enabled = false;

            btnPause = new ToolStripButton(Properties.Resources.Pause, imgList[6], new EventHandler(BtnPauseClick));
            btnPause.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnIsometry = new ToolStripButton(Properties.Resources.ToggleIsometry, imgList[7], new EventHandler(BtnIsometryClick));
            btnIsometry.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnMarker = new ToolStripButton(Properties.Resources.ShowMarker, imgList[8], new EventHandler(BtnMarkerClick));
            btnMarker.DisplayStyle = ToolStripItemDisplayStyle.Image;

            // Visual order: play/pause, coloring and scaling, zoom, a separator, then isometry and
            // marker.
            toolbar.Items.AddRange(new ToolStripItem[] {
                btnPlay, btnPause,
                btnAutoColor, btnAutoScaleAll, btnManualScale,
                btnZoomUndo, btnZoomClear,
                new ToolStripSeparator(),
                btnIsometry, btnMarker});

            // btnHarmonicTable exists only in PQU mode and stays null otherwise;
            // BtnHarmonicTableClick and UpdateHarmonicTableButton use it directly.
            if (bPQU)
            {
                btnHarmonicTable = new ToolStripButton(Properties.Resources.SpectrumTable, imgList[9], new EventHandler(BtnHarmonicTableClick));
                btnHarmonicTable.DisplayStyle = ToolStripItemDisplayStyle.Image;
                toolbar.Items.Add(btnHarmonicTable);
            }
        }

        /// <summary>
        /// Recolors the items, recomputes paint data and the legend, then pushes the new colors
        /// through the AcManager settings path so the follow-up actions run before the repaint.
        /// </summary>
        private void BtnAutoColorClick(object sender, EventArgs e)
        {
            manager.AcManager.AutoColor();
            manager.CalcPaintData(null);
            manager.Legend.Update();

            // The SettingsActions object collects the follow-up work that ApplySettings asks for;
            // PerformActions then carries it out.
            SettingsActions settingsActions = new SettingsActions(false);
            manager.AcManager.ApplySettings(manager.AcManager.CreateSettings(), settingsActions);
            manager.PerformActions(settingsActions);
            manager.Invalidate();
        }

        /// <summary>
        /// Only value axes whose AutoScale returns true get their own layout redone; after that the
        /// whole diagram is laid out, recomputed and repainted. The Graphics is disposed by the
        /// using block.
        /// </summary>
        public void BtnAutoScaleAllClick(object sender, EventArgs e)
        {
            using (Graphics graphics = CreateGraphics())
            {

                foreach (AxisValue axis in manager.AcManager.ValueAxes)
                {
                    if (axis.AutoScale())
                        axis.Layout.DoLayout(graphics);
                }

                manager.LayoutManager.DoLayout(graphics);
                manager.CalcPaintData(null);
                manager.Invalidate();
            }
        }

        /// <summary>
        /// The button is disabled at once; UpdateBtnManualScale enables it again when any axis can
        /// go back to manual scale.
        /// </summary>
        public void BtnManualScaleClick(object sender, EventArgs e)
        {
            btnManualScale.Enabled = false;
            manager.ManualScale();
        }

        /// <summary>
        /// Enabled if any value axis or any base axis reports CanManualScale; each break leaves
        /// only its own loop.
        /// </summary>
        public void UpdateBtnManualScale()
        {
            bool bEnable = false;
            foreach (AxisValue axis in manager.AcManager.ValueAxes)
            {
                if (axis.CanManualScale())
                {
                    bEnable = true;
                    break;
                }
            }

            foreach (AxisBase axis in manager.AbManager.Axes)
            {
                if (axis.CanManualScale())
                {
                    bEnable = true;
                    break;
                }
            }
            btnManualScale.Enabled = bEnable;
        }

        /// <summary>
        /// Undoes one zoom step on every value and base axis. Undo and clear stay enabled only
        /// while the manager still reports a zoom. When nothing is zoomed, only the manual-scale
        /// button is refreshed.
        /// </summary>
        public void BtnZoomUndoClick(object sender, EventArgs e)
        {
            if (manager.IsZoomed())
            {
                foreach (AxisValue axis in manager.AcManager.ValueAxes)
                    axis.ZoomUndo();
                foreach (AxisBase axis in manager.AbManager.Axes)
                    axis.ZoomUndo();

                // update buttons
                btnZoomClear.Enabled = btnZoomUndo.Enabled = manager.IsZoomed();
                // Layout must run before CalcPaintData so the paint data matches the restored axis
                // ranges.
                using (Graphics graphics = CreateGraphics())
                {
                    manager.LayoutManager.DoLayout(graphics);
                    manager.CalcPaintData(null);
                    manager.Invalidate();
                }
            }
            UpdateBtnManualScale();
        }

        public void BtnZoomClearClick(object sender, EventArgs e)
        {
            ZoomClear(true);
        }

        /// <summary>
        /// Resuming live display always clears any zoom and redraws, then swaps which of play and
        /// pause is enabled.
        /// </summary>
        private void BtnPlayClick(object sender, EventArgs e)
        {
            manager.Paused = false;

            // clear zoom too
            ZoomClear(true);

            btnPlay.Enabled = false;
            btnPause.Enabled = true;
        }

        /// <summary>
        /// Can be called from a non-UI thread; BeginInvoke queues the same call on the control's
        /// thread, where it runs the pause or play handler.
        /// </summary>
        private void PauseContinue(bool pause)
        {
            if (this.InvokeRequired)	// We need to invoke because the call comes from a different thread and we are going to update controls.
            {
                BeginInvoke(new Action<bool>(PauseContinue), pause);
            }
            else
            {
                if (pause)
                    BtnPauseClick(null, null);
                else
                    BtnPlayClick(null, null);
            }
        }

        private void BtnPauseClick(object sender, EventArgs e)
        {
            manager.Paused = true;

            btnPlay.Enabled = true;
            btnPause.Enabled = false;
        }

        /// <summary>
        /// Sets the same button state as pausing but leaves manager.Paused unchanged.
        /// </summary>
        public void DisablePlayPauseButtons()
        {
            btnPlay.Enabled = true;
            btnPause.Enabled = false;
        }

        /// <summary>
        /// Changes only the button states; the manager's paused flag is left as it is.
        /// </summary>
        public void SetPlayPauseButtons(bool enablePlay)
        {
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

        /// <summary>
        /// Toggles the plane display. Axis positions are updated before layout, and layout before
        /// paint data, then the chart is repainted.
        /// </summary>
        private void BtnIsometryClick(object sender, EventArgs e)
        {
            LayoutManager lm = manager.LayoutManager;

            lm.ShowPlanes = !lm.ShowPlanes;
            btnIsometry.Checked = lm.ShowPlanes;

            manager.UpdateAxisPositions();
            lm.DoLayout();
            manager.CalcPaintData(null);
            manager.Invalidate();
        }

        /// <summary>
        /// The button is toggled first; its new checked state becomes the Enabled flag of a fresh
        /// marker settings copy, which is applied through the settings path.
        /// </summary>
        private void BtnMarkerClick(object sender, EventArgs e)
        {
            btnMarker.Checked = !btnMarker.Checked;
            MarkerSettings markerSettings = manager.MarkerManager.CreateSettings();
            markerSettings.Enabled = btnMarker.Checked;
            SettingsActions settingsActions = new SettingsActions(false);
            manager.MarkerManager.ApplySettings(markerSettings, settingsActions);
            manager.PerformActions(settingsActions);
        }

        private void BtnHarmonicTableClick(object sender, EventArgs e)
        {
            btnHarmonicTable.Checked = !btnHarmonicTable.Checked;
            manager.ShowHarmonicTable(btnHarmonicTable.Checked);
        }

        /// <summary>
        /// Syncs the button with manager state after settings were changed elsewhere, for example
        /// by the properties dialog.
        /// </summary>
        public void UpdateHarmonicTableButton()
        {
            btnHarmonicTable.Checked = manager.General.ShowHarmonicTable;
        }

        /// <summary>
        /// Keeps the marker button in step with the marker manager after settings were applied
        /// elsewhere.
        /// </summary>
        public void UpdateMarkerButton()
        {
            btnMarker.Checked = manager.MarkerManager.Enabled;
        }

        public bool BtnIsometryChecked
        {
            set { btnIsometry.Checked = value; }
        }

        /// <summary>
        /// Undo and clear are disabled first in every case. When zoomed, every axis is reset; with
        /// update true the base axes are recalculated before layout, paint data and repaint. With
        /// update false that work is left to the caller.
        /// </summary>
        public void ZoomClear(bool update)
        {
            btnZoomUndo.Enabled = btnZoomClear.Enabled = false;
            if (manager.IsZoomed())
            {
                // zoom clear
                foreach (AxisValue axis in manager.AcManager.ValueAxes)
                    axis.ZoomClear();
                foreach (AxisBase axis in manager.AbManager.Axes)
                    axis.ZoomClear();

                if (update)
                {
                    using (Graphics gfx = CreateGraphics())
                    {
                        manager.AbManager.CalcAxes(gfx);
                        manager.LayoutManager.DoLayout(gfx);
                        manager.CalcPaintData(null);
                        manager.Invalidate();
                    }
                }
            }
            UpdateBtnManualScale();
        }

        /// <summary>
        /// Called after a rectangle zoom: both zoom buttons become enabled and manual scale is
        /// rechecked.
        /// </summary>
        public void OnRectZoom()
        {
            UpdateBtnManualScale();

            btnZoomClear.Enabled = btnZoomUndo.Enabled = true;
        }

        /// <summary>
        /// The choice is also recorded in manager.General. Layout is redone because DoLayout
        /// reserves the toolbar height only while it is visible.
        /// </summary>
        public bool ShowToolbar
        {
            get { return toolbar.Visible; }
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
        /// Active is the visibility of the manager's chart; the setter also notifies the manager.
        /// </summary>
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
        #endregion

        #region IView Members

        public Control MainControl
        {
            get { return this; }
        }

        public string ViewType
        {
            get {
                if (bPQU)
                    return PluginViewTypePQU;
                else
                    return PluginViewTypeNormal;
            }
        }

        public bool PQUView
        {
            get { return bPQU; }
        }

        public string ViewName
        {
            get { return name; }
            set { name = value; }
        }

        private void UpdateNameBasedOnPQU()
        {
            if (bPQU)
                name = Properties.Resources.FlexibleDiagramViewPQU;
            else
                name = Properties.Resources.FlexibleDiagramViewNormal;

        }

            /// <summary>
        /// locked view / no interaction
        /// </summary>
        public bool Locked
        {
            // The setter refreshes the toolbar's enabled state, which depends on both Locked and
            // AllowInteraction.
            get { return bLocked; }
            set
            {
                bLocked = value;
                UpdateToolbar();
            }
        }

        /// <summary>
        /// hidden view
        /// </summary>
        public bool Hidden
        {
            // Acts only on an actual change and not after disposal. Showing the view again redoes
            // layout; the OlwManager is visible only when the view is not hidden and is active.
            get { return bHidden; }
            set
            {
                if (bHidden != value)
                {
                    bHidden = value;
                    if (!this.IsDisposed)
                    {
                        if (!value)
                            DoLayout();
                        manager.OlwManager.Visible = !value && Active;
                    }
                }
            }
        }

        /// <summary>
        /// True means not paused. The setter goes through the button handlers, so the toolbar state
        /// follows and switching to realtime also clears any zoom.
        /// </summary>
        public bool Realtime
        {
            get
            {
                return !manager.Paused;
            }
            set
            {
                if (value)
                    BtnPlayClick(this, EventArgs.Empty);
                else
                    BtnPauseClick(this, EventArgs.Empty);
            }
        }

        public TimeSpan UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        /// <summary>
        /// Forgets the previous reference, last trigger position and trigger level, and lets the
        /// value axes and items reset their own advance state.
        /// </summary>
        private void ResetAdvanceParameters()
        {
            prevRef = -1;
            lastUsedRef = -1;
            bLastTriggerVal = false;

            manager.AcManager.ResetAdvanceParameters();
        }

        /// <summary>
        /// Only ItemCurve items carry PQU client info; other items are skipped.
        /// </summary>
        private void ResetPQUClientInfos()
        {
            foreach (IItem item in manager.AcManager.Items)
            {
                ItemCurve curve = item as ItemCurve;
                if (curve != null)
                curve.RemovePQUClientInfo();
            }
        }

        /// <summary>
        /// Called after loading settings so each curve rebinds its channels, then the legend shows
        /// the result.
        /// </summary>
        private void RefreshPQUClientInfos()
        {
            // Update client info for PQU curves.
            foreach (IItem item in manager.AcManager.Items)
            {
                ItemCurve curve = item as ItemCurve;
                if (curve != null)
                    curve.UpdateChannels();
            }

            manager.Legend.Update();
        }

        /// <summary>
        /// Timer mode uses UtcNow ticks. Example: step 1,000,000, lastUsedRef 10,000,000, prevRef
        /// 10,500,000, now 12,300,000: GetNext gives 11,000,000, which is at most now, so the items
        /// advance once and lastUsedRef becomes 11,000,000. The next GetNext sees bound equal to
        /// reference and returns -1, so each call advances at most once. Trigger mode scans the
        /// trigger channel instead.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (manager.AdvanceWithTimer)
            {
                // Advance the diagram using a timer.

                // Advance the diagram in stamps of UpdateTime (if there is only one displayed diagram).
                long reference;
                System.DateTime dt = System.DateTime.UtcNow;
                reference = dt.Ticks;

                // we have to advance the update interval here
                if (prevRef < 0)	// initial struggle
                    lastUsedRef = reference;
                else
                {
                    long dummy = prevRef;

                    while (dummy <= reference)
                    {
                        dummy = GetNextForAdvanceWithTimer(lastUsedRef, dummy);
                        if (dummy < 0 || dummy > reference)
                            break;
                        AdvanceTimeInternal(advanceInfos);
                        lastUsedRef = dummy;
                    }
                }

                prevRef = reference;
            }
            else
            {
                // Without a trigger channel nothing advances in trigger mode.
                if (triggerChannel == null)
                    return;

                // Advance the diagram using the trigger.

                // Analyze the data. However, the data available may be limited till current x (since it is during acquisition).
                // Search for rising edges.
                // Only continue from current x if resync is true.
                if (advanceInfos[triggerChannel.ProviderId].Resynchronize)
                    prevRef = -1;

                // advanceInfos is indexed by provider id, so the trigger channel's own provider
                // supplies the reference.
                long reference = advanceInfos[triggerChannel.ProviderId].AdvanceTime;

                // An invalid stamp resets all advance state, so the next valid call only records
                // its reference and does not scan.
                if (reference == AdvanceInfo.InvalidStamp)
                {
                    ResetAdvanceParameters();
                    return;
                }

                // The scan needs a previous reference; the first call after a reset or a resync
                // only stores prevRef below.
                if (prevRef >= 0 && triggerChannel.Data != null)
                {
                    TimeRange timeRange = new TimeRange(prevRef, reference);
                    // Read can narrow timeRange to the data actually present, so an empty range
                    // means nothing to scan yet.
                    IChannelDataIterator iter = triggerChannel.Data.Read(ref timeRange);
                    if (iter != null && timeRange.IsEmpty == false)
                    {
                        while (!iter.IsEob())
                        {
                            // Check for rising edge with min time since last trigger of 50 ms (200 samples at 4 kHz).
                            // Sample time 50 ms: Maximum passive time until the next sample is determined.

                            long curX = iter.CurrentX;
                            // Any nonzero sample counts as high.
                            bool bCurTriggerVal = (iter.CurrentDouble == 0.0 ? false : true);
                            // An edge counts only when at least 50000 x units have passed since
                            // the last used trigger. The level is still stored below for every
                            // sample, so an edge inside that gap is used up and does not fire
                            // later.
                            if (curX - lastUsedRef >= 50000)
                            {
                                if (bLastTriggerVal == false && bCurTriggerVal == true)
                                {
                                    // Adapt advanceInfos.
                                    AdvanceInfo[] advanceInfosAdapted = new AdvanceInfo[advanceInfos.Length];
                                    for (int i = 0; i < advanceInfosAdapted.Length; ++i)
                                    {
                                        advanceInfosAdapted[i] = new AdvanceInfo(advanceInfos[i]);
                                        // Each provider's time is shifted back by (reference -
                                        // curX). Example: reference 1,000,000, edge at 940,000,
                                        // another provider at 1,000,200, giving 940,200; relative
                                        // offsets between providers are kept.
                                        advanceInfosAdapted[i].AdvanceTime = advanceInfos[i].AdvanceTime - reference + curX;
                                    }

                                    AdvanceTimeInternal(advanceInfosAdapted);
                                    lastUsedRef = curX;
                                }
                            }
                            bLastTriggerVal = bCurTriggerVal;

                            iter.Next();
                        }
                    }
                }
                prevRef = reference;
            }
        }

        /// <summary>
        /// Does nothing; the array overload above does all advancing.
        /// </summary>
        public void AdvanceTime(long timeRef, Boolean bTimeResync)
        {
        }

        /// <summary>
        /// Returns the next grid point strictly after bound on a grid that starts at reference.
        /// Example: reference 0, step 100, bound 250: interval 2, result 300; bound 300 gives 400.
        /// Returns -1 when bound is not after reference.
        /// </summary>
        private long GetNextForAdvanceWithTimer(long reference, long bound)
        {
            if (bound <= reference)
                return -1;

            long interval = (bound - reference) / manager.UpdateTimeTicks;

            return reference + manager.UpdateTimeTicks * (interval + 1);
        }

        /// <summary>
        /// Value axes advance before items, so items see updated axes; the grids refresh last.
        /// </summary>
        private void AdvanceTimeInternal(AdvanceInfo[] advanceInfos)
        {
            foreach (AxisValue axis in manager.AcManager.ValueAxes)
                axis.AdvanceTime(advanceInfos);

            foreach (IItem item in manager.AcManager.Items)
            {
                if (Licensed || !item.LicenseRequired)
                    item.AdvanceTime(advanceInfos);
            }

            if (markerGrid.Visible)
                markerGrid.UpdateValues();

            if (harmonicGrid.Visible)
                harmonicGrid.UpdateValues();
        }

        /// <summary>
        /// Raised through RaiseBeginDrag and RaiseEndDrag at the end of the class.
        /// </summary>
        public event EventHandler BeginDrag, EndDrag;


        /// <summary>
        /// Pauses while dragging; HandleEndDrag resumes through the play handler, which also clears
        /// zoom.
        /// </summary>
        public void HandleBeginDrag()
        {
            BtnPauseClick(this, EventArgs.Empty);
        }

        public void HandleEndDrag()
        {
            BtnPlayClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears stored paint history and advance state and drops PQU client info, then reapplies
        /// the manager's own current settings to rebuild against the new channels.
        /// </summary>
        public void OnChannelsUpdated()
        {
            manager.AcManager.ClearPaintHistory();

            ResetAdvanceParameters();
            ResetPQUClientInfos();
            manager.ApplySettings(manager.CreateSettings());
        }

        /// <summary>
        /// The manager's output is wrapped in a FlexibleDiagramView element; LoadFromXml steps into
        /// the same element name.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("FlexibleDiagramView");

            manager.SaveToXml(host, xmlOut);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// LoadingFromXML is true only while the manager loads. The trigger channel is then set up
        /// or removed according to the loaded AdvanceWithTimer flag before PQU curves are refreshed
        /// and layout is redone.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            // we're loading
            manager.LoadingFromXML = true;

            // navigate!
            xmlIn = xmlIn["FlexibleDiagramView"];
            manager.LoadFromXml(host, xmlIn);

            if (manager.General.AdvanceWithTimer)
                RemoveTriggerChannel();
            else
                AddTriggerChannel(manager.General.ChannelID);

            manager.LoadingFromXML = false;

            RefreshPQUClientInfos();

            // done loading
            DoLayout();
        }

        /// <summary>
        /// Adds a channel by acting as if that single id had been dropped on the diagram.
        /// </summary>
        public void AddChannel(string id)
        {
            // Set drag strings first.
            manager.DragStrings = new string[] { id };

            // Insert dragged strings (use current x coordinate).
            manager.DropCurve(null);
        }

        /// <summary>
        /// Appends the curve channels, then the trigger channel id when one is configured;
        /// duplicates are not filtered.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            manager.AcManager.GetChannels(channels);

            if (string.IsNullOrEmpty(manager.General.ChannelID) == false)
                channels.Add(manager.General.ChannelID);
        }

        /// <summary>
        /// True unless the view is both locked and disallows interaction, the same rule
        /// UpdateToolbar applies.
        /// </summary>
        public bool AllowInteraction
        {
            get { return bAllowInteraction || !bLocked; }
            set
            {
                bAllowInteraction = value;
                UpdateToolbar();
            }
        }

        /// <summary>
        /// Returns early when the toolbar is not created yet. The toolbar is enabled only when
        /// interaction is allowed and the manager has items.
        /// </summary>
        public void UpdateToolbar()
        {
            if (toolbar == null)
                return;
            if ((!bAllowInteraction && bLocked) || !manager.HasItems(false))
                toolbar.Enabled = false;
            else
                toolbar.Enabled = true;
        }
        /// <summary>
        /// The sender must be a ToolStripMenuItem whose Tag holds the clicked object. ShowDialog is
        /// modal, so propCaller is cleared only after the dialog closes.
        /// </summary>
        public void OnShowProperties(object sender, EventArgs e)
        {
            propCaller = (sender as ToolStripMenuItem).Tag;
            this.ShowProperties(this.FindForm());
            propCaller = null;
        }
        /// <summary>
        /// Takes a fresh settings snapshot and picks the part that belongs to the clicked object,
        /// then opens the modal form. The Save handler is removed afterwards; a new delegate for
        /// the same method and target compares equal, so the removal works.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            propSettings = manager.CreateSettings();
            object callerSettings = GetPropCallerSettings(propSettings, propCaller);

            GenericViewProperties props = new GenericViewProperties();
            props.Save += new EventHandler(OnApplyProperties);
            string title = string.Empty;
            if (bPQU)
                title = Properties.Resources.FlexibleDiagramViewPQU;
            else
                title = Properties.Resources.FlexibleDiagramViewNormal;

            FDPropertiesForm form = new FDPropertiesForm(this, callerSettings, props, propSettings, title, host, Licensed, bPQU);
            form.ShowDialog(parent);

            form.Dispose();
            props.Save -= new EventHandler(OnApplyProperties);
        }

        /// <summary>
        /// Maps the clicked object to its settings by position, which assumes the settings lists
        /// follow the same order as the manager's lists. Out-of-range indexes, unmatched objects
        /// and other types give null.
        /// </summary>
        private object GetPropCallerSettings(ManagerSettings ms, object propCaller)
        {
            if (propCaller is AxisBase)
            {
                int i = manager.AbManager.Axes.IndexOf(propCaller as AxisBase);
                if (i >= 0 && i < ms.abSettings.AxisSettingsList.Count)
                    return ms.abSettings.AxisSettingsList[i];
            }
            else if (propCaller is AxisValue)
            {
                int i = manager.AcManager.ValueAxes.IndexOf(propCaller as AxisValue);
                if (i >= 0 && i < ms.acSettings.AxisSettingsList.Count)
                    return ms.acSettings.AxisSettingsList[i];
            }
            else if (propCaller is IItem)
            {
                int i = manager.AcManager.Items.IndexOf(propCaller as IItem);
                if (i >= 0 && i < ms.acSettings.ItemSettingsList.Count)
                    return ms.acSettings.ItemSettingsList[i];
            }
            return null;
        }

        public void CallBeforePropertiesShown()
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);
        }

        /// <summary>
        /// PropertiesShown is raised only with a non-null preferences node.
        /// </summary>
        public void CallPropertiesShown(IViewPreferencesNode mainNode)
        {
            if (mainNode == null)
                return;
            if (PropertiesShown != null)
                PropertiesShown(mainNode, this);
        }

        private void CallPropertiesApplied()
        {
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        /// <summary>
        /// Applies the dialog-edited snapshot, rechecks manual scale and lets subscribers know.
        /// </summary>
        void OnApplyProperties(object sender, EventArgs e)
        {
            manager.ApplySettings(propSettings);

            UpdateBtnManualScale();

            CallPropertiesApplied();
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown, PropertiesShown, PropertiesApplied;

        #endregion

        #region Layout and drawing
        /// <summary>
        /// Starting an already running WinForms timer does not restart it, so at most one layout
        /// follows each 150 ms tick.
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
            DoLayout();
        }

        /// <summary>
        /// The manager gets the client area minus a visible toolbar at the top. Example: client
        /// 300x300 with a 25-pixel toolbar gives bounds at y 25, size 300x275.
        /// </summary>
        public void DoLayout()
        {
            Rectangle bounds = ClientRectangle;
            if (toolbar.Visible)
            {
                bounds.Y += toolbar.Height;
                bounds.Height -= toolbar.Height;
            }
            manager.Bounds = bounds;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        #endregion

        #region Mouse and Drag event handlers
        /// <summary>
        /// The wheel delta goes to the manager before the base handling.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            manager.ProcessMouseWheel(e.Delta);
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// The manager inspects the dragged data and keeps what it can use; DragAllowed is read on
        /// drop.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            manager.SetDragStrings(drgevent);
        }

        /// <summary>
        /// The curve is not inserted here: a flag is set and the manager's drop timer is started,
        /// while a dropped image path is handed on directly.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (manager.DragAllowed == false)
            {
                return; // Incompatible objects dragged.
            }

            manager.bDropCurve = true;
            manager.dropCurveTimer.Start();
            manager.DropImage(manager.droppedImagePath);

            return;	// Handled drag drop.
        }

        /// <summary>
        /// Builds a new one-item context menu on each right click, disabled while locked. The
        /// item's Tag is not set, so OnShowProperties passes a null caller and no part of the
        /// settings is preselected.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ToolStripMenuItem prop = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.prop, manager.View.OnShowProperties);
                prop.Enabled = !manager.View.Locked;
                ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
                menu.Items.AddRange(new ToolStripItem[] { prop });
                menu.Show(PointToScreen(e.Location));
            }
        }

        #endregion

        #region Realeasing Resources
        /// <summary>
        /// The timer is stopped and detached first, then the trigger channel reference is released
        /// and updates are paused before the manager is disposed. This runs whatever the value of
        /// disposing is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            resizeTimer.Stop();
            resizeTimer.Tick -= new EventHandler(resizeTimer_Tick);
            resizeTimer.Dispose();

            // Typically, a trigger channel is still referenced, so always remove it.
            RemoveTriggerChannel();

            manager.Paused = true; // don't update anymore

            manager.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region printing
        public Size PixelSize
        {
            get { return ClientSize; }
        }

        /// <summary>
        /// Switches the manager to print resources and to bounds at the origin sized to the print
        /// area, fills the background, then lets the manager draw.
        /// </summary>
        protected override void PrintTo(System.Drawing.Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            // modify printing behaviour of the Manager class
            manager.UsePrintResources = true;

            manager.Bounds = new Rectangle(Point.Empty, printRect.Size);

            // fill background with backcolor and let manager print for remaining portions
            printGfx.FillRectangle(manager.ResManager.ManagedBrush(manager.Res.backColor, false), printRect);
            manager.Print(printGfx, printRect);
            
        }

        /// <summary>
        /// Undoes PrintTo: screen resources again, bounds from the client area, then layout, paint
        /// data and legend are rebuilt.
        /// </summary>
        protected override void PostPrint()
        {
            manager.UsePrintResources = false;

            DoLayout();
            manager.LayoutManager.DoLayout();
            manager.CalcPaintData(null);
            manager.Legend.Update();
        }
        #endregion

        #region ILicensedView Members

        /// <summary>
        /// Returns -1 when not hosted with plrHost.
        /// </summary>
        public int RequiredLicense
        {
            get { return (plrHost) ? 148 : -1; }
        }

        public bool Licensed
        {
            get { return bLicensed; }
            set { bLicensed = value; }
        }

        #endregion

        #region Trigger channel handling

        /// <summary>
        /// Does nothing if the same id is already the trigger. Any other trigger is removed first,
        /// which also resets advance state. Without an IDataProvider2 service the view is left with
        /// no trigger channel; otherwise the first returned channel info is used.
        /// </summary>
        public void AddTriggerChannel(string id)
        {
            if (triggerChannel != null && triggerChannel.Id == id)
                return;

            if (triggerChannel != null)
                RemoveTriggerChannel();

            IDataProvider2 iDataProvider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (iDataProvider == null)
                return;

            IChannelInfo2[] channelInfos = null;
            iDataProvider.AddReferencesEx(new string[] { id }, out channelInfos);
            if (channelInfos != null && channelInfos.Length > 0)
                triggerChannel = channelInfos[0];
        }

        /// <summary>
        /// Releases the host's reference to the channel and resets advance state so the next
        /// trigger starts fresh.
        /// </summary>
        public void RemoveTriggerChannel()
        {
            if (triggerChannel == null)
                return;

            host.DataProvider.RemoveReferences(new string[] { triggerChannel.Id });
            triggerChannel = null;

            ResetAdvanceParameters();
        }
        #endregion

        /// <summary>
        /// Invoked by the diagram code to tell host subscribers that a drag from this view started.
        /// </summary>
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
    }
}
