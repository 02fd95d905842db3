/*
 * Hosts a set of trend graphs that share one x axis inside a Windows Forms control, and drives
 * them from periodic AdvanceTime calls. The Graph objects in Graphs are stacked in a scroll panel;
 * layout runs DoLayout, then InternalLayout, then CalculateRequiredHeight and two layout phases
 * per graph, and repeats while DetermineXAxisPosition moves the axis strip to another graph. Real
 * time is tracked twice: savedRealtime holds the requested state and bRealTime the actual one, and
 * SuspendRealTime/ResumeRealTime nest a lock-protected counter so that layout, dragging, splitter
 * moves and dialogs pause advancing and then restore the request. The same control also builds the
 * toolbar and context menus, resizes graphs by mouse, accepts drag and drop, keeps two grid
 * markers feeding the legends and the marker grid, saves and loads its state as versioned XML, and
 * prints with temporary print-colour GDI resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Properties;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Manager for all graphs in recorder.
    /// </summary>
    public class GraphManager : CustomPrintControl, IMultiSourceView, IView, IControlView, IViewWithProperties2, IViewWithProperties, IInteractiveView
    {
        #region Constants
        /// <summary>
        /// Height reserved for the first hidden graph.
        /// </summary>
        private const int HEIGHT_1eHIDDEN = 1;
        /// <summary>
        /// Height reserved for each following hidden graph.
        /// </summary>
        private const int HEIGHT_neHIDDEN = 7;
        #endregion

        #region Data members
        /// <summary>
        /// View type.
        /// </summary>
        public const string PluginViewType = "TrendGraph";
        /// <summary>
        /// Determines source of data
        /// </summary>
        protected int graphManProvider = 0;
        /// <summary>
        /// Created gdi resources for graphmanager
        /// </summary>
        public GdiResources Gdi = null;
        /// <summary>
        /// Xaxis.
        /// </summary>
        private XAxis xAxis = null;
        /// <summary>
        /// Collection of graph pointers.
        /// </summary>
        public System.Collections.Generic.List<Graph> Graphs = null;
        /// <summary>
        /// Configuration of graphman.
        /// </summary>
        protected PrefGraphMan graphManConfig;
        /// <summary>
        /// Printing preferences.
        /// </summary>
        protected PrefPrint printConfig;
        /// <summary>
        /// Determines wherescontrol is used in plr mode.
        /// </summary>
        internal bool PlrMode = false;
        /// <summary>
        /// Set only by the protected constructor. When true, StartIdleTimer returns without
        /// starting the timer, and OnShowPopup leaves out the signal bars item.
        /// </summary>
        internal bool AnalyzerMode = false;
        /// <summary>
        /// View host
        /// </summary>
        private IViewHost3 viewHost = null;
        /// <summary>
        /// Data provider
        /// </summary>
        protected IDelayedDataProvider2 dataProvider = null;
        #endregion

        #region Dispose
        /// <summary>
        /// Value indicating whether an object is disposed.
        /// </summary>
        protected bool bDisposed = false;

        /// <summary>
        /// Visibility mode that is actually in force. It is copied from
        /// graphManConfig.MarkerGridVisibility, but DoLayout overrides it with Never when no
        /// channel supports GetValue. Realtime, DoLayout, UpdateToolBarButtons and OnShowPopup read
        /// this copy, not the config value.
        /// </summary>
        private MarkerGridVisibility markerGridVisibility;

        /// <summary>
        /// Built in the constructor around the marker grid. Its format string is set only when
        /// LegendFormat is Custom and is null otherwise; the constructor, the Config setter,
        /// OnLegendFormat and LoadFromXml reapply that rule.
        /// </summary>
        protected GraphLegendTextGenerator customLegend;

        /// <summary>
        /// A text generator that can format a custom legend and tooltip.
        /// </summary>
        public GraphLegendTextGenerator CustomLegend => customLegend;

        /// <summary>
        /// Its format string is set only when UseCustomTooltip is on. When the X2 marker moves, the
        /// legends are updated only if this generator or CustomLegend reports IsValid.
        /// </summary>
        protected GraphLegendTextGenerator customLegendTooltip;

        /// <summary>
        /// A text generator for the custom tooltip text.
        /// </summary>
        public GraphLegendTextGenerator CustomLegendTooltip => customLegendTooltip;

        #endregion

        #region Properties
        /// <summary>
        /// Configuration of graphman.
        /// </summary>
        public PrefGraphMan Config
        {
            get { return graphManConfig; }
            // Replaces the whole configuration and rebuilds everything that depends on it. The
            // steps run inside a SuspendRealTime/ResumeRealTime pair, so AdvanceTime does not move
            // the axis while resources and layout are half rebuilt.
            set
            {
                SuspendRealTime();

                graphManConfig = value;
                markerGridVisibility = this.graphManConfig.MarkerGridVisibility;

                // GDI resources are rebuilt before DoLayout because layout measures
                // Gdi.axisFontSize, and graph contents must refresh their cached GDI objects after
                // the rebuild.
                using (Graphics gfx = this.CreateGraphics())
                {
                    this.Gdi.CreateResources(graphManConfig, gfx, true);
                }
                this.CustomLegend.SetFormatString(graphManConfig.LegendFormat == LegendFormat.Custom ? graphManConfig.CustomLegendString : null);
                this.CustomLegendTooltip.SetFormatString(graphManConfig.UseCustomTooltip ? graphManConfig.CustomTooltipString : null);

                DoLayout();

                foreach (Graph g in Graphs)
                {
                    g.content.UpdateGdiResources();
                }

                // DoLayout above runs InternalLayout, which calls LayoutMarker and creates
                // gridMarkers[0] before it is read here. Legends are reset only while the X1
                // marker is hidden; a visible marker drives them through OnMarkerPositionChanged
                // instead.
                if (!this.gridMarkers[0].Visible)
                {
                    // The -2 and -1 sentinel pixel values pass unchanged through
                    // UpdateLegends(int, bool): -2 for the value-showing formats (NamesAndValues,
                    // Custom) and -1 for names only, the same choice the LegendFormat setter
                    // makes.
                    UpdateLegends(graphManConfig.LegendFormat == LegendFormat.NamesAndValues || graphManConfig.LegendFormat == LegendFormat.Custom ? -2 : -1, false); //update the legend
                }
                InvalidateLegends();

                OnLayoutTypeChanged(); //update toolbar buttons

                // Brings the idle timer in line with the new MaxIdleTime. A value of zero stops a
                // running timer, and a positive value starts a stopped one. Nothing happens if the
                // timer was never created, that is, if real time was never left since
                // construction.
                if (idleTimer != null)
                {
                    if (idleTimer.Enabled && this.graphManConfig.MaxIdleTime.TotalSeconds == 0.0)
                    {
                        StopIdleTimer();
                    }
                    if (!idleTimer.Enabled && this.graphManConfig.MaxIdleTime.TotalSeconds > 0.0)
                    {
                        StartIdleTimer();
                    }
                }

                ResumeRealTime();
            }
        }

        /// <summary>
        /// PLR mode reads the PLR preference set. The constructor stores a Clone() of the result,
        /// so later edits through Config are made on the manager's own object and not on the global
        /// preferences.
        /// </summary>
        protected virtual PrefGraphMan GetPreferences()
        {
            return PlrMode ? Preferences.PlrGraphMan : Preferences.GraphMan;
        }

        /// <summary>
        /// Property providing access to the <see cref="graphManProvider"/>.
        /// </summary>
        public int ProviderId
        {
            get { return this.graphManProvider; }
            // Once the provider id holds -2 or -3, later assignments are silently dropped and the
            // id stays fixed. The constructor writes the field directly, so an instance can start
            // with either value.
            set
            {
                if (this.graphManProvider == -2 ||
                    this.graphManProvider == -3)
                {
                    return;
                }

                this.graphManProvider = value;
            }
        }

        /// <summary>
        /// Return the data provider type.
        /// </summary>
        public DataProviderType ProviderType
        {
            // Maps the provider id to flags: 0 gives Recorder, 1 gives HdServer, -1 gives both,
            // and every other value, including -2 and -3, gives None. UpdateChannelTreeProviders
            // pushes this value into a channel tree.
            get
            {
                var provider = DataProviderType.None;
                switch (this.ProviderId)
                {
                    case 0:
                        provider = DataProviderType.Recorder;
                        break;
                    case 1:
                        provider = DataProviderType.HdServer;
                        break;
                    case -1:
                        provider = DataProviderType.Recorder | DataProviderType.HdServer;
                        break;
                }
                return provider;
            }
        }

        /// <summary>
        /// Helper method to update the channel providers dynamically.
        /// </summary>
        public void UpdateChannelTreeProviders(IChannelTree channelTree)
        {
            // A null tree is ignored. Only trees that also implement IChannelTree2 accept the
            // provider flags; other trees are left unchanged.
            if (channelTree == null) return;

            var channelTree2 = channelTree as IChannelTree2;
            if (channelTree2 != null) channelTree2.Providers = ProviderType;
        }

        /// <summary>
        /// User interaction settings.
        /// </summary>
        public UserInteractionSettings UserInteractionSettings { get; set; }

        /// <summary>
        /// Printing preferences.
        /// </summary>
        public PrefPrint PrintConfig
        {
            get { return printConfig; }
            set { printConfig = value; }
        }

        /// <summary>
        /// Occurs when the x axis is changed.
        /// </summary>
        public event EventHandler XAxisChanged;
        /// <summary>
        /// Xaxis.
        /// </summary>
        public XAxis XAxis
        {
            get { return xAxis; }
            // Raises XAxisChanged on every assignment, even when the same axis or null is
            // assigned. The constructor assigns null, and CreateGraph and LoadFromXml assign real
            // axes.
            set
            {
                xAxis = value;
                XAxisChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Defines in what order the graphs are layed out.
        /// </summary>
        public LayoutType LayoutType
        {
            get { return graphManConfig.LayoutType; }
            // Writes the layout type into the configuration, lays out again, and then raises
            // LayoutTypeChanged, so listeners see the new arrangement and not the old one.
            set
            {
                graphManConfig.LayoutType = value;
                DoLayout();
                OnLayoutTypeChanged();
            }
        }

        /// <summary>
        /// Indicates whether the layout is horizontal.
        /// </summary>
        public bool IsLayoutHorizontal
        {
            // Depends on the numeric order of LayoutType: values 0 and 1 count as horizontal,
            // where InternalLayout stacks graphs downward and each height runs along Y, and values
            // from 2 up count as vertical, where graphs are placed side by side along X.
            get { return (int)LayoutType <= 1; }
        }

        /// <summary>
        /// Indicates whether the layout is vertical.
        /// </summary>
        public bool IsLayoutVertical
        {
            get { return (int)LayoutType >= 2; }
        }

        /// <summary>
        /// Returns the size for the grip.
        /// </summary>
        public int HeaderSize
        {
            get
            {
                // The 15 pixel grip header applies only on screen. While Printing is true it
                // returns 0, so printouts never reserve gripper space.
                if (Config.ShowGripper && !Printing)
                {
                    return 15;
                }
                else
                {
                    return 0;
                }
            }
        }

        public event EventHandler LayoutTypeChanged;

        /// <summary>
        /// Signals that the layout type was changed.
        /// </summary>
        protected virtual void OnLayoutTypeChanged()
        {
            // Raised by the Config and LayoutType setters so toolbar buttons can follow the
            // current orientation.
            if (LayoutTypeChanged != null)
            {
                LayoutTypeChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rendering mode.
        /// </summary>
        public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
        {
            get { return graphManConfig.DrawMode; }
            set
            {
                // Stores the mode in the configuration and repaints all child controls. SaveToXml
                // keeps it only as a flag that is true for HighQuality, and LoadFromXml turns
                // false back into HighSpeed.
                graphManConfig.DrawMode = value;
                Invalidate(true);
            }
        }

        /// <summary>
        /// View host.
        /// </summary>
        public IViewHost3 ViewHost
        {
            get { return viewHost; }
        }

        /// <summary>
        /// Data provider.
        /// </summary>
        internal IDelayedDataProvider2 DataProvider
        {
            get { return dataProvider; }
        }

        /// <summary>
        /// Initializes a new instance of the GraphManager class.
        /// </summary>
        /// <param name="bPlrMode">Determines wherescontrol is used in plr mode.</param>
        public GraphManager(bool bPlrMode, int mode, IViewHost3 viewHost)
            : this(bPlrMode, false, mode, viewHost)
        {
        }

        /// <summary>
        /// If true is shown in real time
        /// </summary>
        protected bool bRealTime = true;
        /// <summary>
        /// Saved mode when real time is disabled because we are doing sometinhg else
        /// </summary>
        protected bool savedRealtime = true;
        /// <summary>
        /// Value indicating whether realtime must be enabled.
        /// </summary>
        protected bool bRealTimeEnabled = true;
        /// <summary>
        /// Value indicating whether configuring must be enabled.
        /// </summary>
        protected bool preferencesAccessible = true;

        /// <summary>
        /// Value indicating whether grid markers are allowed.
        /// </summary>
        protected bool bAllowGridMarkers = true;
        /// <summary>
        /// Value indicating whether the grid markers are visible for the first time.
        /// </summary>
        protected bool bGridMarkersFirstTimeVisible = true;

        protected bool bManualMarkerGridVisible = false;

        /// <summary>
        /// Grid markers, must contain at least 1 element.
        /// </summary>
        internal Marker[] gridMarkers = new Marker[2];

        /// <summary>
        /// Collection of custom markers.
        /// </summary>
        protected System.Collections.Generic.List<Marker> customMarkers = new System.Collections.Generic.List<Marker>();
        #endregion

        /// <summary>
        /// Twinpanel containing scrollpanel and marker panel.
        /// </summary>
        protected GraphManagerPanel mainPanel;

        /// <summary>
        /// Panel on top containing all the graphs.
        /// </summary>
        protected CustomSplitContainer splitContainer;
        /// <summary>
        /// Panel containing all actual graph control.
        /// </summary>
        private ManualScrollPanel scrollPanel;
        /// <summary>
        /// Panel on bottom containing grid markers and values.
        /// </summary>
        protected MarkerGrid markerGrid;

        /// <summary>
        /// Initializes a new instance of the GraphManager class.
        /// </summary>
        protected GraphManager(bool bPlrMode, bool bAnalyzerMode, int mode, IViewHost3 viewHost)
        {
            // The construction order matters. The panel and the graph list exist before anything
            // touches them. XAxis starts as null, so CreateGraph makes the default axis lazily.
            // The configuration is cloned before GDI resources are created, because
            // CreateResources and InitializeToolbar read it.
            this.mainPanel = new GraphManagerPanel();

            this.PlrMode = bPlrMode;
            this.AnalyzerMode = bAnalyzerMode;
            this.graphManProvider = mode;
            this.viewHost = viewHost;
            // Each manager gets its own GraphManDataProvider for the view host. Dispose,
            // DeleteAllChannels and LoadFromXml bracket channel removal with its
            // BeginRemoveReferences/EndRemoveReferences pair.
            this.dataProvider = new GraphManDataProvider(viewHost);

            this.Graphs = new System.Collections.Generic.List<Graph>();
            this.XAxis = null;

            this.viewName = global::qualelia.View.Properties.Resources.Recorder;
            this.graphManConfig = this.GetPreferences().Clone();
            this.UserInteractionSettings = new UserInteractionSettings(Util.Profiler);
            this.printConfig = Preferences.Print.Clone();
            this.markerGridVisibility = this.graphManConfig.MarkerGridVisibility;

            //create Gdi stuff
            this.Gdi = new GdiResources();
            // A temporary Graphics for the control is needed because font metrics and resources
            // depend on the device. The same pattern appears in the Config setter, DoLayout,
            // LoadFromXml and RestoreResources.
            using (Graphics gfx = this.CreateGraphics())
            {
                this.Gdi.CreateResources(this.graphManConfig, gfx, true);
            }

            this.AllowDrop = true;
            // With UserPaint and AllPaintingInWmPaint the control draws everything itself,
            // including OnPaintBackground, which fills the clip rectangle with the configured
            // background brush. Double buffering is turned off explicitly.
            this.SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, false);

            // Runs before the split container exists; UpdateToolBarButtons and
            // SetXAxisZoomButtonsVisible check for a null splitContainer for this reason. The
            // toolbar is added to mainPanel later, by the first DoLayout.
            this.InitializeToolbar();
            this.CreateTooltip();

            this.overlayManager = new OverlayWindowManager(this);

            // The scroll panel and the marker grid both take the manager itself, so they are
            // created after the configuration and GDI resources they may read. The marker grid
            // gets an initial size of 640 by 120 before it goes into the split container.
            this.scrollPanel = new ManualScrollPanel(this);
            this.markerGrid = new MarkerGrid(this);
            this.markerGrid.Size = new System.Drawing.Size(640, 120);

            // Both legend text generators wrap the marker grid, so they are created after it.
            // Their format strings follow the same rules as in the Config setter.
            this.customLegend = new GraphLegendTextGenerator(this.markerGrid);
            this.customLegendTooltip = new GraphLegendTextGenerator(this.markerGrid);
            this.CustomLegend.SetFormatString(graphManConfig.LegendFormat == LegendFormat.Custom ? graphManConfig.CustomLegendString : null);
            this.CustomLegendTooltip.SetFormatString(graphManConfig.UseCustomTooltip ? graphManConfig.CustomTooltipString : null);

            // The scroll panel with the graphs sits on top and the marker grid below. The bottom
            // starts shown only for the Always mode; DoLayout decides later for the other modes.
            // Dragging the splitter suspends real time until the drag ends.
            this.splitContainer = new CustomSplitContainer(this.scrollPanel, this.markerGrid);
            this.splitContainer.ShowBottom = this.markerGridVisibility == MarkerGridVisibility.Always;
            this.splitContainer.BeginDrag += this.splitContainer_BeginDrag;
            this.splitContainer.EndDrag += this.splitContainer_EndDrag;
            this.splitContainer.Manager = this;
            this.mainPanel.Size = this.splitContainer.Size;
            this.mainPanel.Controls.Add(this.splitContainer);
            this.splitContainer.Dock = DockStyle.Fill;

            // The scroll panel subscribes to events only after the split container and manager
            // wiring are complete.
            scrollPanel.SubscribeEvents();

            // Only PLR mode lays out immediately. Other modes wait for the first DoLayout
            // triggered by channel updates, XML loading or adding channels.
            if (bPlrMode)
            {
                DoLayout();
            }
        }
        /// <summary>
        /// Releases all resources used by this <see cref="GraphManager"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The bDisposed guard makes a second Dispose do nothing. Graph removal, marker
            // disposal and control teardown are bracketed by the data provider's
            // BeginRemoveReferences/EndRemoveReferences, and layout is suspended so removing
            // graphs does not trigger relayouts.
            if (disposing && !this.bDisposed)
            {
                qualeliaLogger.Log(Level.Debug, "Disposing graphManager " + this.Name);
                this.SuspendLayout();
                this.dataProvider.BeginRemoveReferences();
                foreach (var graph in this.Graphs)
                {
                    graph.OnRemove(true);
                }
                this.Graphs.Clear();
                for (int i = 0; i < this.gridMarkers.Length; i++)
                {
                    if (this.gridMarkers[i] != null)
                    {
                        // Grid marker slots are nulled after disposal, so code that checks
                        // gridMarkers[0] for null (ShowGridMarkers, LayoutMarker,
                        // PositionGridMarkers) treats the manager as having no markers.
                        this.gridMarkers[i].Dispose();
                        this.gridMarkers[i] = null;
                    }
                }
                foreach (Marker m in customMarkers)
                {
                    m.Dispose();
                }
                customMarkers.Clear();

                if (toolBar != null)
                {
                    toolBar.Dispose();
                    toolBar = null;
                }

                if (overlayManager != null)
                {
                    overlayManager.Dispose();
                    overlayManager = null;
                }

                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }

                if (contextMenu != null)
                {
                    contextMenu.Dispose();
                    contextMenu = null;
                }

                this.dataProvider.EndRemoveReferences();
                this.ResumeLayout(false);

                // The idle timer is stopped before disposal so no Tick arrives afterwards.
                // idleTimer_Tick also checks bDisposed.
                StopIdleTimer();
                if (idleTimer != null)
                {
                    idleTimer.Dispose();
                    idleTimer = null;
                }

                // bDisposed is set before the main panel is disposed. InternalLayout, the Hidden
                // setter and idleTimer_Tick check it and ignore calls that arrive later.
                bDisposed = true;
                this.mainPanel.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Value indicating whether realtime must be enabled.
        /// </summary>
        public bool RealTimeEnabled
        {
            get { return bRealTimeEnabled; }
            set
            {
                // Does nothing when the value is unchanged. Disabling hides the start/stop buttons
                // and forces bRealTime off but keeps savedRealtime, so Realtime still reports the
                // requested mode. Re-enabling does not restore bRealTime by itself; that waits for
                // the next ResumeRealTime reaching zero or a change to Realtime.
                if (this.bRealTimeEnabled == value)
                    return;
                this.bRealTimeEnabled = value;
                EnableRealTimeGUIElements(this.bRealTimeEnabled);
                if (!bRealTimeEnabled)
                {
                    this.bRealTime = false;
                }
            }
        }

        private void EnableRealTimeGUIElements(bool enable)
        {
            this.btStartRealtime.Visible = enable;
            this.btStopRealtime.Visible = enable;
        }

        /// <summary>
        /// Is fired when <see cref="Realtime"/> has changed.
        /// </summary>
        public event EventHandler<bool> OnRealtimeChange;

        /// <summary>
        /// Value indicating whether the manager is realtime.
        /// </summary>
        public virtual bool Realtime
        {
            // Returns the requested mode (savedRealtime), not bRealTime, which can be false while
            // a suspension is active or while real time is disabled.
            get { return savedRealtime; }
            set
            {
                // The request is stored first. It becomes the actual state only when no
                // SuspendRealTime is outstanding (counterRT is 0); otherwise the last
                // ResumeRealTime applies it.
                if (savedRealtime == value)
                    return;

                savedRealtime = value;
                lock (this)
                {
                    if (counterRT == 0)
                    {
                        this.SetActualRealTime(this.savedRealtime);
                    }
                }

                // Evaluates the visibility rule for the marker grid and, after ShowGridMarkers,
                // compares it with the split container's actual bottom state. The difference is
                // passed to OnChanged, so a full layout runs only when the two disagree.
                bool wasVisible;
                if (markerGridVisibility == MarkerGridVisibility.Always ||
                    (markerGridVisibility == MarkerGridVisibility.WhenPaused && !this.Realtime) ||
                    (markerGridVisibility == MarkerGridVisibility.Manual && this.bManualMarkerGridVisible))
                    wasVisible = true;
                else
                    wasVisible = false;

                // Grid markers are shown exactly when not in real time; both markers get the same
                // flag.
                this.ShowGridMarkers(!this.Realtime, !this.Realtime, false);

                bool changed = !(wasVisible == IsMarkerGridVisible);

                // Branches on the actual state bRealTime. When live, the view zooms fully out and
                // the idle timer stops. Otherwise the idle timer starts, so idleTimer_Tick can
                // switch back to live after MaxIdleTime of user inactivity.
                if (bRealTime)
                {
                    ZoomOutAll();
                    StopIdleTimer();
                }
                else
                {
                    StartIdleTimer();
                }

                // Every channel ref receives the requested mode. DoLayout repeats this so channels
                // added later get the same state.
                UpdateChannelsRealTimeState();
                if (this.Config.LegendStyle == LegendStyle.Invisible)
                {
                    LayoutLegends();
                }
                Invalidate(true);

                OnChanged(changed);

                // The event argument is the new requested state, savedRealtime, not bRealTime.
                OnRealtimeChange?.Invoke(this, savedRealtime);
            }
        }

        /// <summary>
        /// The update time of the view.
        /// </summary>
        public TimeSpan UpdateTime
        {
            get { return Config.UpdateTime; }
        }

        /// <summary>
        /// Suspends the real time. It uses an internal counter to prevent nested enables.
        /// </summary>
        public void SuspendRealTime()
        {
            // Must be paired with ResumeRealTime. Only the first nested call (counter going from 0
            // to 1) turns actual real time off. Example: the Config setter suspends (1), its
            // DoLayout suspends again (2), the DoLayout resume gives 1 and stays paused, and the
            // Config resume gives 0 and restores savedRealtime.
            lock (this)
            {
                if (counterRT == 0)
                {
                    this.SetActualRealTime(false);
                }
                counterRT++;
            }
        }
        /// <summary>
        /// Resumes the real time. It uses an internal counter to prevent nested enables.
        /// </summary>
        public void ResumeRealTime()
        {
            lock (this)
            {
                // An unmatched call is clamped at zero and only reapplies savedRealtime, so an
                // extra resume cannot leave a negative count that would swallow a later
                // suspension.
                counterRT--;
                if (counterRT < 0)
                {
                    counterRT = 0;
                }
                if (counterRT == 0)
                {
                    this.SetActualRealTime(this.savedRealtime);
                }
            }
        }

        /// <summary>
        /// Virtual hook that sets the actual running state. While RealTimeEnabled is false the
        /// request is ignored and bRealTime stays false.
        /// </summary>
        protected virtual void SetActualRealTime(bool realTime)
        {
            if (this.bRealTimeEnabled)
            {
                bRealTime = realTime;
            }
        }

        /// <summary>
        /// Indicates whether a relayout needs to be done after updating the channels.
        /// (This could be necessary due to dynamic visibility)
        /// </summary>
        public bool RelayoutNeeded
        {
            get { return relayoutNeeded; }
            set { relayoutNeeded = value; }
        }
        /// <summary>
        /// Nesting depth of SuspendRealTime calls. It is changed and read under lock(this) in the
        /// suspend, resume and Realtime code. The LegendStyle getter also reads it, to show
        /// invisible legends as transparent while suspended.
        /// </summary>
        int counterRT = 0;

        /// <summary>
        /// Walks every graph, Y axis and channel ref and pushes savedRealtime, the requested mode,
        /// to each channel ref.
        /// </summary>
        protected void UpdateChannelsRealTimeState()
        {
            foreach (Graph graph in this.Graphs)
            {
                foreach (YAxis yAxis in graph.yAxises)
                {
                    foreach (ChannelRef channel in yAxis.channelRefs)
                    {
                        channel.SetRealTime(savedRealtime);
                    }
                }
            }
        }
        /// <summary>
        /// The timeRef at which the value legends were last refreshed by AdvanceLegend. It starts
        /// at 0.
        /// </summary>
        long prevLegendRef = 0;

        /// <summary>
        /// Advances the time for legend if needed
        /// </summary>
        /// <param name="timeRef">millisecond x axis pos</param>
        protected void AdvanceLegend(long timeRef)
        {
            // Only the value-showing formats refresh on time advance. A refresh happens when
            // timeRef moved more than 5000000 units from the last refresh, in either direction.
            // Example: prev 0 and timeRef 3000000 are skipped; timeRef 6000000 refreshes and
            // stores 6000000.
            if (this.LegendFormat == LegendFormat.NamesAndValues || this.LegendFormat == LegendFormat.Custom)
            {
                if (Math.Abs(timeRef - prevLegendRef) > 5000000) //5 seconds
                {
                    UpdateLegends(-2, false);
                    prevLegendRef = timeRef;
                }
            }
        }

        /// <summary>
        /// Advances the time for the marker grid if needed
        /// </summary>
        /// <param name="timeRef">millisecond ref for x axis</param>
        protected void AdvanceMarkerGrid(long timeRef)
        {
            // The grid is refreshed only while its bottom panel is shown; timeRef is not used for
            // this refresh.
            if (this.IsMarkerGridVisible)
                this.markerGrid.UpdateRealtimeData();
        }

        /// <summary>
        /// Advances the Xaxis position if neccesary and calculates required zooms/scaling for auto scale channels.
        /// </summary>
        /// <param name="timeRef">The millisecond xaxis position.</param>
        /// <param name="bResync">Indicates whether next data update must resynchronize</param>
        public virtual void AdvanceTime(long timeRef, bool bResync)
        {
            // Dynamic visibility is evaluated on every call, even when paused. Everything after
            // the guard runs only when actually live, with an axis that has a positive pixel
            // range. Subscribers to BeforeXAxisAdvanceTime see the upcoming time before the axis
            // moves.
            HandleDynamicVisibility();

            if (!this.bRealTime || this.XAxis == null || this.XAxis.PixelRange <= 0)
            {
                return;
            }

            if (timeRef == long.MaxValue) //don't change position of openend file
                return;

            OnBeforeXAxisAdvanceTime(timeRef);

            this.XAxis.AdvanceTime(timeRef);

            // A pending relayout, for example after ShowPropertiesInternal set the flag, is done
            // right after the axis advances.
            if (RelayoutNeeded)
            {
                DoLayout();
            }

            // While Hidden, the axis still advances, but legend and marker grid refreshes are
            // skipped.
            if (Hidden)
                return;

            AdvanceLegend(timeRef);
            AdvanceMarkerGrid(timeRef);
        }

        /// <summary>
        /// Evaluates the dynamic visibility.
        /// </summary>
        protected void HandleDynamicVisibility()
        {
            // For each graph on the shared axis, a channel with dynamic visibility reads its
            // control value at the last available sample (AvailableTimeRange.End minus TimebaseL).
            // Exactly 1 makes it visible, any other number hides it, and NaN leaves it as it is.
            // Example: 1.0 shows it, 0.5 or 0 hides it.
            if (this.XAxis == null) return;

            foreach (Graph g in this.XAxis.graphs)
            {
                bool bLayoutNeeded = false;
                foreach (YAxis yAxis in g.yAxises)
                {
                    foreach (ChannelRef channel in yAxis.channelRefs)
                    {
                        if (channel.IsUsingDynamicVisibility)
                        {
                            IChannelData data = channel.GetDynamicVisibilityData();
                            if (data != null)
                            {
                                double val = data.GetDouble(data.AvailableTimeRange.End - data.TimebaseL);
                                if (!double.IsNaN(val))
                                {
                                    bool newVal = val == 1;
                                    if (channel.IsVisible != newVal)
                                    {
                                        channel.IsVisible = newVal;
                                        bLayoutNeeded = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Only graphs where some channel's visibility changed are refreshed: content,
                // legend, and the marker grid data of the graph's manager.
                if (bLayoutNeeded)
                {
                    g.content.Refresh();
                    g.legend.Invalidate(true);
                    g.manager.MarkerGrid.UpdateAllData(true);
                }
            }
        }

        /// <summary>
        /// Advance time for the graphmanager (with dataprovider for multi provider support)
        /// </summary>
        public virtual void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // advanceInfos is indexed by provider id. A negative id (including -1, both providers)
            // or an index beyond the array leaves the view unchanged. Example: ProviderId 1 with
            // two entries uses advanceInfos[1]; with one entry it returns.
            if (this.ProviderId < 0 || this.ProviderId >= advanceInfos.Length)
                return;
            var advInf = advanceInfos[this.ProviderId];
            this.AdvanceTime(advInf.AdvanceTime, advInf.Resynchronize);
        }

        /// <summary>
        /// Signaled just before the xaxis advances its time
        /// </summary>
        internal event TimeAdvanceHandler BeforeXAxisAdvanceTime;
        /// <summary>
        /// Called just before the xaxis advances its time.
        /// </summary>
        /// <param name="timeRef">The upcoming advance time.</param>
        public void OnBeforeXAxisAdvanceTime(long timeRef)
        {
            // Invoked by AdvanceTime just before XAxis.AdvanceTime, with the time the axis is
            // about to move to.
            BeforeXAxisAdvanceTime?.Invoke(timeRef);
        }

        /// <summary>
        /// Signaled at the xaxis range at update time before non equidistant channels are evaluated
        /// </summary>
        internal event TimeAdvanceHandler UpdateNonEquiDistantChannels;
        /// <summary>
        /// Called at xaxis calculate range to allow non equidistant channel refs to prepare data.
        /// </summary>
        /// <param name="timeRef">Start time of the range that will be evaluated of non equidistant channels.</param>
        public void OnUpdateNonEquiDistantChannels(long timeRef)
        {
            // Lets non-equidistant channel refs prepare data for the range starting at timeRef
            // before the axis evaluates them.
            UpdateNonEquiDistantChannels?.Invoke(timeRef);
        }

        /// <summary>
        /// Each graph's channel refs are gathered into a fresh list and told to drop their
        /// calculated data; the raw channel references stay in place.
        /// </summary>
        public void ClearCalculatedData()
        {
            foreach (Graph g in Graphs)
            {
                List<ChannelRef> channels = new List<ChannelRef>();
                g.GetAllChannelRefs(channels);
                channels.ForEach(c => c.ClearCalculatedData());
            }
        }

        #region ViewInterface

        /// <summary>
        /// Indicates whether a relayout is needed.
        /// </summary>
        internal bool relayoutNeeded = false;

        /// <summary>
        /// Indicates whether a layout is currently performed.
        /// </summary>
        protected bool bDoingLayout = false;

        /// <summary>
        /// Called when the channels were updated.
        /// </summary>
        public virtual void OnChannelsUpdated()
        {
            // A channel change can alter signal counts and marker grid visibility, so a full
            // layout runs first and the legends are laid out again afterwards.
            DoLayout();
            LayoutLegends();
        }

        /// <summary>
        /// Forces a new layout for the display.
        /// </summary>
        public virtual void DoLayout()
        {
            // The bDoingLayout flag makes nested calls (from handlers fired during layout) return
            // at once. The whole layout runs between SuspendRealTime and ResumeRealTime, so time
            // advance cannot interleave with half-placed graphs.
            if (bDoingLayout)
                return;
            bDoingLayout = true;
            SuspendRealTime();
            // Determine whether the marker grid should be visible.
            if (this.GetSignalCount() == 0)
                this.markerGridVisibility = MarkerGridVisibility.Never;
            else
                this.markerGridVisibility = this.graphManConfig.MarkerGridVisibility;

            bool bShowGridMarkers;
            // The same visibility rule as in the Realtime setter: Always, WhenPaused while not
            // live, or Manual while the user toggled the grid on.
            if (this.markerGridVisibility == MarkerGridVisibility.Always ||
                (this.markerGridVisibility == MarkerGridVisibility.WhenPaused && !this.Realtime) ||
                (this.markerGridVisibility == MarkerGridVisibility.Manual && this.bManualMarkerGridVisible))
                bShowGridMarkers = true;
            else
                bShowGridMarkers = false;

            // When the bottom panel's visibility flips, the grid first selects the current
            // channel, and marker visibility is forced through ShowGridMarkers even if the marker
            // flags look unchanged. Otherwise ShowGridMarkers returns early when nothing differs.
            if (splitContainer.ShowBottom != bShowGridMarkers)
            {
                splitContainer.ShowBottom = bShowGridMarkers;
                if (bShowGridMarkers)
                {
                    markerGrid.SelectChannel(selectedChannel);
                }

                ShowGridMarkers(!this.Realtime, !this.Realtime, true);
            }
            else
                ShowGridMarkers(!this.Realtime, !this.Realtime, false);

            // The marker grid rebuilds its signal rows only while shown.
            if (bShowGridMarkers == true)
                markerGrid.UpdateSignals(selectedChannel);

            SetXAxisZoomButtonsVisible();

            // On the first layout the toolbar is not yet parented; it is added to mainPanel and
            // docked on top then. Its visibility follows ShowToolbar on every layout.
            toolBar.SuspendLayout();
            toolBar.Visible = graphManConfig.ShowToolbar;
            if (toolBar.Parent == null)
            {
                mainPanel.Controls.Add(toolBar);
                toolBar.Dock = DockStyle.Top;
            }
            toolBar.ResumeLayout(false);

            // The scroll panel is laid out before InternalLayout, which reads the scroll panel's
            // size in DetermineXAxisPosition.
            this.scrollPanel.DoLayout();

            using (Graphics gfx = this.CreateGraphics())
            {
                InternalLayout(gfx);
            }

            // After graph layout, markers are moved to the left and right edges if
            // AnchorMarkersOnLeftRightPosition is set.
            PositionGridMarkers();

            UpdateChannelsRealTimeState();
            this.UpdateToolBarButtons();
            Invalidate(true);
            this.ResumeRealTime();
            bDoingLayout = false;
        }

        /// <summary>
        /// Gets the amount of signals shown.
        /// </summary>
        /// <returns></returns>
        private int GetSignalCount()
        {
            // Counts only channel refs that support GetValue across all graphs. A count of zero
            // makes DoLayout force the marker grid to Never, since there would be no values to
            // show.
            int cnt = 0;
            foreach (Graph graph in this.Graphs)
            {
                foreach (YAxis yAxis in graph.yAxises)
                {
                    foreach (ChannelRef channel in yAxis.channelRefs)
                    {
                        if (channel.GetValueIsSupported)
                            cnt++;
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Convenience overload that drops the height for non-forced graphs.
        /// </summary>
        public virtual Size GetRequiredSize(Size availableSize)
        {
            int heightNonForcedGraph;
            return GetRequiredSize(availableSize, out heightNonForcedGraph);
        }

        /// <summary>
        /// Gets the required size needed to display.
        /// </summary>
        /// <param name="availableSize">Size which can be used.</param>
        public virtual Size GetRequiredSize(Size availableSize, out int heightNonForcedGraph)
        {
            // The layout's stacking extent is returned as height for horizontal layouts and as
            // width for vertical ones. Example: 800 by 600 available with 700 needed gives 800 by
            // 700 horizontally and 700 by 600 vertically.
            Rectangle rectGraph;
            int heightNeeded = CalculateRequiredHeight(availableSize, out heightNonForcedGraph, out rectGraph);

            if (IsLayoutHorizontal)
                return new Size(availableSize.Width, heightNeeded);

            return new Size(heightNeeded, availableSize.Height);
        }

        /// <summary>
        /// Calculates the required height to show all graphs. Also calculates the recangle available for non forced graphs.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <param name="heightNonForcedGraph">returns the height for non forced graph (minimum 5 lines)</param>
        /// <param name="rectGraph">returns the rectangle for non forced graph sizes (max space to show the graphs)</param>
        /// <returns>Required size to show all graphs</returns>
        protected virtual int CalculateRequiredHeight(Size availableSize, out int heightNonForcedGraph, out Rectangle rectGraph)
        {
            // Walks the graphs in stacking order, reversed for vertical layouts. Forced graphs add
            // their fixed size, and the others are counted to share the rest. Only the last
            // visible graph keeps ShowXAxis, so exactly one axis strip is counted. Hidden graphs
            // take thin gaps. The free extent is split among unforced graphs, each getting at
            // least five axis font heights.
            Size xAxisFontSize = Gdi.axisFontSize.ToSize();
            int heightNeeded = 0, numberOfShownGraphs = 0;
            Graph lastShownGraph = null;
            int heightShownGraph = 1;

            for (int i = 0; i < Graphs.Count; i++)
            {
                Graph g = IsLayoutHorizontal ? Graphs[i] : Graphs[Graphs.Count - 1 - i];

                if (g.Visible)
                {
                    if (g.forcedHeight > 0)
                    {
                        heightNeeded += g.forcedHeight;
                    }
                    else
                    {
                        numberOfShownGraphs++;
                    }
                    // When a later visible graph appears, the earlier one gives up its axis strip
                    // and its font height is taken back out of the total.
                    if (lastShownGraph != null)
                    {
                        lastShownGraph.ShowXAxis = false; //au cas ou
                        heightNeeded -= xAxisFontSize.Height;
                    }
                    g.ShowXAxis = true;
                    heightNeeded += xAxisFontSize.Height;

                    // The next hidden graph after a visible one costs HEIGHT_1eHIDDEN, which is
                    // also the initial value. Each further hidden graph in a row costs
                    // HEIGHT_neHIDDEN.
                    heightShownGraph = HEIGHT_1eHIDDEN;
                    lastShownGraph = g;
                }
                else
                {
                    g.ShowXAxis = false;
                    heightNeeded += heightShownGraph;
                    heightShownGraph = HEIGHT_neHIDDEN;
                }
            }
            rectGraph = new Rectangle(0, 0, availableSize.Width, availableSize.Height);

            heightNonForcedGraph = 0;
            if (numberOfShownGraphs > 0)
            {
                // Example with font height 12 and 600 available: A visible and unforced, B hidden,
                // C visible and forced at 100. A: count 1, needed 12. B: needed 13. C: needed 113,
                // A's axis removed (101), C's axis added (113). Share (600-113)/1 = 487, above the
                // minimum 60, so needed becomes 600.
                heightNonForcedGraph = ((IsLayoutHorizontal ? rectGraph.Height : rectGraph.Width) - heightNeeded) / numberOfShownGraphs;
                heightNonForcedGraph = Math.Max(heightNonForcedGraph, 5 * xAxisFontSize.Height);
                //min height is 5 times the height of the font developed for the axes
            }

            // The returned total includes the shares of the unforced graphs, so it can exceed the
            // available size when the five-font-height minimum applies.
            heightNeeded += (numberOfShownGraphs) * heightNonForcedGraph;
            return heightNeeded;
        }

        /// <summary>
        /// Real time stays suspended while the splitter between graphs and marker grid is dragged;
        /// EndDrag resumes it.
        /// </summary>
        private void splitContainer_BeginDrag(object sender, EventArgs e)
        {
            SuspendRealTime();
        }

        private void splitContainer_EndDrag(object sender, EventArgs e)
        {
            ResumeRealTime();
        }

        /// <summary>
        /// Reflects the split container's bottom panel, the actual on-screen state, not the
        /// configured visibility mode.
        /// </summary>
        public bool IsMarkerGridVisible
        {
            get { return this.splitContainer.ShowBottom; }
        }

        /// <summary>
        /// Zoom buttons are shown only when the axis implements IZoomButtonAxis with its options
        /// enabled, using the set that matches the orientation. Picker buttons appear only for
        /// TimeAxis or HdLengthAxis. Visible flags are changed only when they differ, inside one
        /// Suspend/ResumeLayout pair, to avoid a relayout per flag.
        /// </summary>
        internal void SetXAxisZoomButtonsVisible()
        {
            if (splitContainer == null)
                return;
            if ((this.XAxis as IZoomButtonAxis)?.ZoomButtonOptions.Enabled ?? false)
            {
                this.splitContainer.ShowPickerButtons = this.XAxis is TimeAxis || this.XAxis is HdLengthAxis;
                if (IsLayoutHorizontal)
                {
                    if (!splitContainer.HorizontalButtons.Visible || splitContainer.VerticalButtons.Visible)
                    {
                        splitContainer.SuspendLayout();
                        splitContainer.VerticalButtons.Visible = false;
                        splitContainer.HorizontalButtons.Visible = true;
                        splitContainer.ResumeLayout();
                    }
                }
                else
                {
                    if (splitContainer.HorizontalButtons.Visible || !splitContainer.VerticalButtons.Visible)
                    {
                        splitContainer.SuspendLayout();
                        splitContainer.HorizontalButtons.Visible = false;
                        splitContainer.VerticalButtons.Visible = true;
                        splitContainer.ResumeLayout();
                    }
                }
            }
            else
            {
                if (splitContainer.HorizontalButtons.Visible || splitContainer.VerticalButtons.Visible)
                {
                    splitContainer.SuspendLayout();
                    splitContainer.HorizontalButtons.Visible = false;
                    splitContainer.VerticalButtons.Visible = false;
                    splitContainer.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Places the zoom buttons of the current orientation into the given rectangle. Nothing
        /// happens when the buttons are not enabled on an IZoomButtonAxis.
        /// </summary>
        internal void LayoutXAxisZoomButtons(Rectangle rectangle)
        {
            if (splitContainer == null || !(this.XAxis is IZoomButtonAxis))
                return;
            if (!(this.XAxis as IZoomButtonAxis).ZoomButtonOptions.Enabled)
                return;
            if (IsLayoutHorizontal)
            {
                splitContainer.HorizontalButtons.LayoutButtons(rectangle);
            }
            else
            {
                splitContainer.VerticalButtons.LayoutButtons(rectangle);
            }
        }

        #endregion

        #region Layout
        /// <summary>
        /// Arranges the graphs inside the rectangle of a lanrilio.
        /// </summary>
        /// <param name="gfx">graphics object for drawing the axes.</param>
        protected virtual void InternalLayout(Graphics gfx)
        {
            // bIgnoreLayout blocks both re-entry and WinForms OnLayout while graphs are
            // positioned. CalculateRequiredHeight sets ShowXAxis flags and the share for unforced
            // graphs first. Phase 1 places each graph and collects the widest y-axis and colour
            // bar, and phase 2 applies those widths to every graph so plot areas line up.
            if (this.bIgnoreLayout)
                return;
            if (this.bDisposed) //dispose called but we received an invalidate afterwards
                return;
            this.bIgnoreLayout = true;

            int heightAllForcedGraphs;
            Rectangle rectGraph;
            CalculateRequiredHeight(ClientSize, out heightAllForcedGraphs, out rectGraph);

            Graph graphWithXAxis = null;
            bool restartLayout;
            do
            {
                Rectangle rect = rectGraph;

                Size xAxisFontSize = Gdi.axisFontSize.ToSize();
                int yAxisMaxWidth = 0;
                int colorMaxWidth = 0;

                foreach (Graph g in Graphs)
                {
                    int height = g.forcedHeight > 0 ? g.forcedHeight : heightAllForcedGraphs;
                    if (IsLayoutHorizontal)
                    {
                        // Horizontal: each graph takes its height, and the axis strip, if this
                        // graph shows it, sits directly below. Vertical: the strip is placed
                        // before the graph along X and the graph's extent runs along the width.
                        rect.Height = height;

                        // Layout graph and possibly x axis.
                        yAxisMaxWidth = Math.Max(yAxisMaxWidth, g.OnLayoutPhase1(gfx, rect, xAxisFontSize, ref colorMaxWidth));
                        rect.Offset(0, height);

                        if (g.ShowXAxis)
                        {
                            graphWithXAxis = g;
                            rect.Offset(0, xAxisFontSize.Height);
                        }
                    }
                    else
                    {
                        if (g.ShowXAxis)
                        {
                            graphWithXAxis = g;
                            rect.Offset(xAxisFontSize.Height, 0); // Make room for x axis.
                        }

                        rect.Width = height;

                        // Layout graph and possibly x axis.
                        yAxisMaxWidth = Math.Max(yAxisMaxWidth, g.OnLayoutPhase1(gfx, rect, xAxisFontSize, ref colorMaxWidth));
                        rect.Offset(height, 0);
                    }
                }
                // With signal bars turned off, the colour bar width is forced to zero for phase 2,
                // whatever phase 1 measured.
                if (!Config.ShowSignalBars)
                {
                    colorMaxWidth = 0;
                }
                foreach (Graph g in Graphs)
                {
                    g.OnLayoutPhase2(gfx, yAxisMaxWidth, xAxisFontSize, colorMaxWidth);
                }

                //do a relayout if the x axis should appear on an other graph
                restartLayout = DetermineXAxisPosition(ref graphWithXAxis);

            } while (restartLayout);

            // The x axis is laid out once, inside the strip and plot area of the graph that ended
            // up showing it, after the loop has settled on that graph.
            if (graphWithXAxis != null)
            {
                this.XAxis.OnLayout(gfx, graphWithXAxis.rectXAxis, graphWithXAxis.rectInner);
            }

            foreach (Graph g in Graphs)
            {
                g.OnEndLayout();
            }

            // LayoutMarker creates the two grid markers on the first layout and repositions all
            // markers against the new geometry. The RelayoutNeeded flag is then cleared.
            LayoutMarker();

            this.RelayoutNeeded = false;
            this.bIgnoreLayout = false;
        }

        protected bool DetermineXAxisPosition(ref Graph graphWithXAxis)
        {
            // Runs only when AlwaysShowXAxis is set, not while printing, and with at least one
            // graph. -Top and -Left are used as the scroll offset, the same convention as
            // IsRectangleVisible.
            if (Printing || Graphs.Count == 0 || !this.Config.AlwaysShowXAxis)
                return false;

            Size xAxisFontSize = Gdi.axisFontSize.ToSize();

            graphWithXAxis = null;
            if (IsLayoutHorizontal)
            {
                // Picks the lowest graph whose inner bottom plus 1.25 font heights still fits in
                // view. Example with font 16 (delta 20) and visible bottom 400: inner bottoms 150,
                // 330 and 500 give 170 and 350, which fit, and 520, which does not, so the axis
                // moves to the second graph. A graph already showing the axis extends the limit by
                // one font height.
                int bottomVisible = -Top + this.scrollPanel.Height;
                int deltaBottomForShowingXAxis = xAxisFontSize.Height * 5 / 4;
                int expandXAxisHeight = xAxisFontSize.Height;

                foreach (Graph g in Graphs)
                {
                    if (g.rectInner.Bottom + deltaBottomForShowingXAxis > bottomVisible)
                        break;
                    graphWithXAxis = g;
                    if (g.ShowXAxis)
                        bottomVisible += expandXAxisHeight;
                }
                // When even the first graph does not fit, the axis stays on the last graph, like
                // the default layout.
                if (graphWithXAxis == null)
                    graphWithXAxis = Graphs[Graphs.Count - 1];
            }
            else
            {
                // Mirror case for vertical layouts: graphs are scanned from the end, and a graph
                // qualifies while its left edge, less 1.25 font heights, is not left of the
                // visible offset. With no match the first graph gets the axis.
                int rightVisible = -Left;
                int deltaLeftForShowingXAxis = xAxisFontSize.Height * 5 / 4;
                int expandXAxisWidth = xAxisFontSize.Height;

                for (int i = Graphs.Count - 1; i >= 0; i--)
                {
                    Graph g = Graphs[i];
                    if (g.rectInner.Left - deltaLeftForShowingXAxis < rightVisible)
                        break;
                    graphWithXAxis = g;
                    if (g.ShowXAxis)
                        rightVisible -= expandXAxisWidth;
                }
                if (graphWithXAxis == null)
                    graphWithXAxis = Graphs[0];
            }

            // Reports whether any ShowXAxis flag changed. InternalLayout repeats its layout loop
            // on true, and OnScroll triggers a DoLayout.
            bool bLayoutNeeded = false;
            foreach (Graph g in Graphs)
            {
                bool newShowXAxis = g == graphWithXAxis;
                if (newShowXAxis != g.ShowXAxis)
                {
                    g.ShowXAxis = newShowXAxis;
                    bLayoutNeeded = true;
                }
            }
            return bLayoutNeeded;
        }

        /// <summary>
        /// Every graph with a legend re-lays it out and repaints it without repainting children.
        /// </summary>
        protected void LayoutLegends()
        {
            foreach (Graph g in Graphs)
            {
                if (g.legend != null)
                {
                    g.LayoutLegend();
                    g.legend.Invalidate(false);
                }
            }
        }

        bool bIgnoreLayout = false;

        /// <summary>
        /// WinForms layout requests are ignored while InternalLayout or UpdateToolBarButtons hold
        /// bIgnoreLayout, so changes made inside them do not start nested layouts.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (bIgnoreLayout)
                return;
            base.OnLayout(levent);
        }

        /// <summary>
        /// Scrolling moves focus to the manager and may move the always-visible x axis to another
        /// graph, which needs a full layout. Inside DoLayout only the overlay windows are
        /// repositioned, so scroll events from layout do not recurse.
        /// </summary>
        public void OnScroll()
        {
            if (!bDoingLayout)
            {
                if (!this.Focused)
                    this.Focus();
                Graph graphWithXAxis = null;
                if (this.DetermineXAxisPosition(ref graphWithXAxis))
                {
                    this.DoLayout();
                }
            }
            this.overlayManager?.UpdatePosition();
        }

        /// <summary>
        /// Finds the first graph whose bottom, or its axis strip bottom, lies beyond the visible
        /// area, and returns the scroll position that aligns that edge with the view's bottom.
        /// Example: visible height 400 at scroll 0, bottom 520 without axis gives 120. int.MaxValue
        /// means all graphs are already visible.
        /// </summary>
        public int GetScrollPosForNextGraph(Size visibleSize)
        {
            if (IsLayoutHorizontal)
            {
                int bottomVisible = -Top + visibleSize.Height;
                Graph g = null;
                foreach (Graph graph in Graphs)
                {
                    if (graph.rectAll.Bottom > bottomVisible)
                    {
                        g = graph;
                        break;
                    }
                    if (graph.ShowXAxis && graph.rectXAxis.Bottom > bottomVisible)
                    {
                        g = graph;
                        break;
                    }
                }
                if (g == null)
                    return int.MaxValue;
                if (g.ShowXAxis)
                    return g.rectXAxis.Bottom - visibleSize.Height;
                return g.rectAll.Bottom - visibleSize.Height;
            }
            else
            {
                int rightVisible = -Left + visibleSize.Width;
                Graph g = null;
                foreach (Graph graph in Graphs)
                {
                    if (graph.rectAll.Right > rightVisible)
                    {
                        g = graph;
                        break;
                    }
                }
                if (g == null)
                    return int.MaxValue;
                return g.rectAll.Right - visibleSize.Width;
            }
        }

        /// <summary>
        /// Scans backwards for the last graph starting above the visible top (or left edge) and
        /// returns its start, which is the axis strip's left edge for a vertical graph showing the
        /// axis. int.MaxValue means nothing lies before the view.
        /// </summary>
        public int GetScrollPosForPreviousGraph()
        {
            if (IsLayoutHorizontal)
            {
                int topVisible = -Top;
                Graph g = null;
                int i;
                for (i = Graphs.Count - 1; i >= 0; i--)
                {
                    Graph graph = Graphs[i];
                    if (graph.rectAll.Top < topVisible)
                    {
                        g = graph;
                        break;
                    }
                }
                if (g == null)
                    return int.MaxValue;
                return g.rectAll.Top;
            }
            else
            {
                int leftVisible = -Left;
                Graph g = null;
                for (int i = Graphs.Count - 1; i >= 0; i--)
                {
                    Graph graph = Graphs[i];
                    if (graph.rectAll.Left < leftVisible)
                    {
                        g = graph;
                        break;
                    }
                    if (graph.ShowXAxis && graph.rectXAxis.Left < leftVisible)
                    {
                        g = graph;
                        break;
                    }
                }
                if (g == null)
                    return int.MaxValue;
                if (g.ShowXAxis)
                    return g.rectXAxis.Left;
                return g.rectAll.Left;
            }
        }

        /// <summary>
        /// Gets the graph under a certain point in client coordinates (coordinates in the scrollview).
        /// </summary>
        /// <param name="x">X position (in client coordinates).</param>
        /// <param name="y">Y position (in client coordinates).</param>
        /// <returns>Graph under this position.</returns>
        public Graph GraphFromPoint(int x, int y)
        {
            // The first graph in list order wins. The axis strip counts only for the graph
            // currently showing it, and points in the gaps for hidden graphs return null.
            foreach (Graph g in Graphs)
            {
                if (g.rectAll.Contains(x, y) ||
                    (g.ShowXAxis && g.rectXAxis.Contains(x, y)))
                {
                    return g;
                }
            }
            return null;
        }

        #endregion

        #region Adding Graphs

        /// <summary>
        /// Removes a graph.
        /// </summary>
        /// <param name="graph">Graph to remove.</param>
        /// <param name="bDisposeChannels">Indicates whether channel refs should be disposed.</param>
        public void RemoveGraph(Graph graph, bool bDisposeChannels)
        {
            // If the selected channel lives on the graph being removed, selection moves to the
            // next graph, or to the previous one when the last graph is removed, before the list
            // changes. Example: [A, B, C] removing C selects B, and removing A selects B. A lone
            // graph clears the selection.
            int index = Graphs.IndexOf(graph);
            if (index >= 0)
            {
                if (selectedChannel?.yAxis != null && selectedChannel.yAxis.Graph == graph)
                {
                    //reselect
                    int newIndex = index;
                    if (newIndex == this.Graphs.Count - 1)
                        newIndex--;
                    else
                        newIndex++;
                    if (newIndex >= 0)
                    {
                        SelectGraph(this.Graphs[newIndex]);
                    }
                    else
                    {
                        SetSelectedChannel(null, null);
                    }
                }
                this.Graphs.RemoveAt(index);
            }
            // OnRemove runs even if the graph was not in the list. Changed is raised only when the
            // list becomes empty.
            graph.OnRemove(bDisposeChannels);
            if (this.Graphs.Count == 0)
            {
                OnChanged();
            }
        }

        /// <summary>
        /// In PLR mode the x axis is length-based or time-based, per the PLR x-axis preferences,
        /// starting from the configured default range and then given the full PLR configuration.
        /// Otherwise a scrolling TimeAxis or a FixedTimeAxis is built from the global time axis
        /// range.
        /// </summary>
        public virtual XAxis CreateDefaultXAxis(GraphType graphType)
        {
            if (PlrMode)
            {
                PlrXAxis axis;
                if (Preferences.PlrXAxis.Mode == PlrXAxisMode.Length)
                    axis = new PlrLengthAxis(this, new SegmentedScaleLength(Preferences.PlrXAxis.LengthRange.DefaultValue));
                else
                    axis = new PlrXAxis(this, new SegmentedScaleTime(TimeSpan.FromSeconds(Preferences.PlrXAxis.TimeRange.DefaultValue)));
                axis.ApplyConfiguration(Preferences.PlrXAxis);
                return axis;
            }
            else
            {
                if (Preferences.TimeAxis.Scrolling)
                    return new TimeAxis(this, new ScaleTime(Preferences.TimeAxis.Range, this));
                else
                    return new FixedTimeAxis(this, new ScaleTime(Preferences.TimeAxis.Range, this));
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="Graph"/> and <see cref="XAxis"/>.
        /// </summary>
        /// <param name="graphType">Type of the graph.</param>
        /// <param name="position">Position of the graph. -1 for default.</param>
        public Graph CreateGraph(GraphType graphType, int position)
        {
            // The shared x axis is created on the first graph. Every later graph is constructed
            // with the same XAxis instance, so zooming and scrolling apply to all graphs together.
            if (this.XAxis == null)
            {
                this.XAxis = CreateDefaultXAxis(graphType);
            }

            // YT and YL become ordinary graphs; T2D and L2D become Graph2D, which takes no graph
            // type. Any other GraphType throws.
            switch (graphType)
            {
                case GraphType.YT:
                case GraphType.YL:
                    return new Graph(this, this.XAxis, graphType, position);
                case GraphType.T2D:
                case GraphType.L2D:
                    return new Graph2D(this, this.XAxis, position);
                default:
                    throw new Exception("Unknown graph type");
            }
        }

        /// <summary>
        /// The visible scroll area is taken as the scroll panel size at offset (-Left, -Top); the
        /// rectangle is visible if it overlaps that area at all.
        /// </summary>
        internal bool IsRectangleVisible(Rectangle rect)
        {
            Rectangle scrollRect = new Rectangle(-Left, -Top, this.scrollPanel.Width, this.scrollPanel.Height);
            return rect.IntersectsWith(scrollRect);
        }
        #endregion

        #region Selection Handling
        /// <summary>
        /// The selected channel.
        /// </summary>
        protected ChannelRef selectedChannel;

        /// <summary>
        /// Gets the only selected graph.
        /// </summary>
        public Graph SelectedGraph
        {
            // Returns the first graph flagged Selected in list order, or null. SelectGraph and
            // SetSelectedChannel keep at most one flag set.
            get
            {
                foreach (Graph graph in this.Graphs)
                {
                    if (graph.Selected)
                    {
                        return graph;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Selects a graph. This will remove the selection on all other graphs.
        /// </summary>
        /// <param name="graph">The graph to select.</param>
        public void SelectGraph(Graph graph)
        {
            // Already-selected graphs are left alone. Otherwise all flags are cleared, and the
            // first valid channel, or failing that the first channel, becomes the selected
            // channel. A graph without channels becomes selected but leaves selectedChannel
            // unchanged. Passing this as setter skips the re-marking and scrolling in
            // SetSelectedChannel.
            if (graph.Selected)
                return;
            foreach (Graph g in this.Graphs)
            {
                g.Selected = false;
            }
            graph.Selected = true;

            ChannelRef channel = null;

            foreach (YAxis yAxis in graph.yAxises)
            {
                foreach (ChannelRef channelRef in yAxis.channelRefs)
                {
                    if (channelRef.Valid)
                    {
                        //prefer valid channels
                        SetSelectedChannel(channelRef, this);
                        return;
                    }
                    if (channel == null)
                    {
                        channel = channelRef;
                    }
                }
            }
            if (channel != null)
            {
                SetSelectedChannel(channel, this);
            }
        }

        /// <summary>
        /// Returns the selected channel.
        /// </summary>
        public ChannelRef SelectedChannel { get { return selectedChannel; } }

        /// <summary>
        /// Sets the selected channel.
        /// </summary>
        /// <param name="channel">The channel to select.</param>
        /// <param name="setter">Object that initiates the change</param>
        public void SetSelectedChannel(ChannelRef channel, object setter)
        {
            // Channels whose Y axis is missing or belongs to another manager are rejected. A
            // change from anywhere except this manager re-marks the owning graph and scrolls it
            // into view. A null channel from outside clears all graph selection.
            if (channel == selectedChannel)
                return;

            if (channel != null)
            {
                if (channel.yAxis == null || channel.yAxis.Manager != this)
                    return;
            }

            if (setter != this)
            {

                selectedChannel = channel;
                foreach (Graph g in this.Graphs)
                    g.Selected = false;
                if (selectedChannel?.yAxis != null)
                {
                    Graph graph = selectedChannel.yAxis.Graph;
                    graph.Selected = true;
                    scrollPanel.ScrollIntoView(graph.content);
                }
            }
            // A change coming from the marker grid is not sent back to the grid, which avoids a
            // selection loop; selectedChannel was already stored in the block above.
            if (setter == markerGrid)
                return;
            selectedChannel = channel;
            markerGrid.SelectChannel(selectedChannel);
        }
        #endregion

        #region Gui stuff

        /// <summary>
        /// Paints the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The whole background is this brush over the clip rectangle; the base implementation
            // is not called, and an empty clip paints nothing.
            if (e.ClipRectangle.IsEmpty) return;
            e.Graphics.FillRectangle(Gdi.brushBackground, e.ClipRectangle);
        }
        /// <summary>
        /// Information about sizing of graphs.
        /// </summary>
        protected Graph sizingGraph;
        /// <summary>
        /// Control for visualisation of sizing of graphs.
        /// </summary>
        protected qualelia.View.GraphMan.Common.LineControl lineControl;
        /// <summary>
        /// Handles mouse wheel and passes it from graph.
        /// </summary>
        protected qualelia.View.GraphMan.Common.IMouseWheelHandler mouseWheelHandler;


        /// <summary>
        /// Handles the mouse move event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Three states: not sizing shows a split cursor over any graph's GraphSizeRect; sizing
            // with the left button held moves the guide line; sizing without the button, for
            // example after a release the control did not see, cancels the sizing and disposes the
            // line.
            if (sizingGraph == null)
            {
                //not sizing
                Point pt = new Point(e.X, e.Y);
                Graph graphSel = null;
                foreach (Graph graph in Graphs)
                {
                    if (graph.GraphSizeRect.Contains(pt))
                    {
                        graphSel = graph;
                        break;
                    }
                }
                if (graphSel != null)
                {
                    if (IsLayoutHorizontal)
                    {
                        Cursor = Cursors.HSplit;
                    }
                    else
                    {
                        Cursor = Cursors.VSplit;
                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                }
            }
            else if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                //sizing
                if (IsLayoutHorizontal)
                {
                    // The guide line is drawn one pixel above the pointer for horizontal layouts
                    // and one pixel right of it for vertical ones.
                    lineControl.MoveToY(e.Y - 1);
                }
                else
                {
                    lineControl.MoveToX(e.X + 1);
                }
            }
            else
            {
                //sizing state without a pressed button, reset it
                if (lineControl != null)
                {
                    sizingGraph = null;
                    lineControl.Dispose();
                    lineControl = null;
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Handles the mouse down event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The control takes focus first, so keyboard shortcuts work after any click. Sizing
            // starts only with the left button on an unlocked manager; other clicks just go to the
            // base handler.
            Focus();

            if (e.Button != MouseButtons.Left || bLocked)
            {
                base.OnMouseDown(e);
                return;
            }
            //check graphs

            Point pt = new Point(e.X, e.Y);
            foreach (Graph graph in Graphs)
            {
                if (graph.GraphSizeRect.Contains(pt))
                {
                    sizingGraph = graph;
                    break;
                }
            }

            if (sizingGraph != null)
            {
                // The guide line is 2 pixels thick at the pointer and may move across the whole
                // control along the stacking direction, bounded by the graph's own span in the
                // other direction. Mouse capture keeps move and up events coming when the pointer
                // leaves the control.
                this.lineControl = new LineControl();
                Rectangle lineBound = sizingGraph.GraphSizeRect;
                if (IsLayoutHorizontal)
                {
                    lineBound.Width -= 2;
                    lineBound.Height = 2;
                    lineBound.Y = pt.Y - 2;
                    lineControl.Create(this,
                        new Rectangle(lineBound.X, 0, lineBound.Width, this.Height - 1)
                        , lineBound);
                }
                else
                {
                    lineBound.Height -= 2;
                    lineBound.Width = 2;
                    lineBound.X = pt.X + 2;
                    lineControl.Create(this,
                        new Rectangle(0, lineBound.Y, this.Width - 1, lineBound.Height)
                        , lineBound);
                }

                this.Capture = true;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Handles the mouse up event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.bAllowInteraction)
            {
                if (sizingGraph != null)
                {
                    if (IsLayoutHorizontal)
                    {
                        // The new fixed size is the distance from the graph's start to the pointer
                        // plus 5, and never below five axis font heights. Example with font height
                        // 12 and top 100: Y 300 gives max(205, 60) = 205; Y 120 gives 60.
                        sizingGraph.forcedHeight = Math.Max(e.Y - sizingGraph.rectAll.Top + 5, (int)(5f * Gdi.axisFontSize.Height));
                    }
                    else
                    {
                        sizingGraph.forcedHeight = Math.Max(e.X - sizingGraph.rectAll.Left + 5, (int)(5f * Gdi.axisFontSize.Height));
                    }

                    lineControl.Dispose();
                    lineControl = null;
                    this.Capture = false;
                    // After sizing, a full layout applies the forced size, and the resized graph
                    // is scrolled back into view.
                    this.DoLayout();
                    //to make sure the newly created graph is visible;
                    this.scrollPanel.ScrollIntoView(sizingGraph.content);
                    sizingGraph = null;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click opens the context menu with the manager as sender, so only general
                // items appear, without graph or axis items.
                OnShowPopup(this, PointToScreen(new Point(e.X, e.Y)));
            }
            base.OnMouseUp(e);
        }

        public qualelia.View.GraphMan.Common.IMouseWheelHandler MouseWheelHandler
        {
            get { return this.mouseWheelHandler; }
            set { this.mouseWheelHandler = value; }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A locked manager without extra interaction rights lets the base handle the wheel.
            // Otherwise an installed handler, set through MouseWheelHandler, takes precedence over
            // the default.
            if (this.bLocked && !this.bAllowInteraction)
            {
                base.OnMouseWheel(e);
                return;
            }
            if (mouseWheelHandler != null)
            {
                mouseWheelHandler.HandleMouseWheel(e);
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }

        #endregion

        #region Drag and drop
        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        /// <summary>
        /// The manager's own handling (suspending real time) runs before external subscribers are
        /// told. Every OnBeginDrag must be followed by OnEndDrag to resume.
        /// </summary>
        public void OnBeginDrag()
        {
            HandleBeginDrag();
            BeginDrag?.Invoke(this, EventArgs.Empty);
        }
        public void OnEndDrag()
        {
            HandleEndDrag();
            EndDrag?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The drag image is cached once when a drag enters, so OnDragOver can redraw it for each
        /// modifier combination.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            CacheDragImage(drgevent);
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            RestoreDragImage();
        }

        /// <summary>
        /// SetDragImage(Default) must run before original is disposed, because SetDragImage returns
        /// early once original is null. Disposing and nulling original lets the next drag cache a
        /// fresh image.
        /// </summary>
        public void RestoreDragImage()
        {
            SetDragImage(DropTarget.Default);
            if (original != null)
            {
                original.Dispose(); original = null;
            }
        }

        /// <summary>
        /// Drag image of dragging item
        /// </summary>
        DragImage dragImg = null;
        /// <summary>
        /// Original image of dragging item
        /// </summary>
        Bitmap original = null;
        /// <summary>
        /// Number of items dragged
        /// </summary>
        int nodeCount = 0;
        /// <summary>
        /// Current image of dragging item
        /// </summary>
        DropTarget currentTarget = DropTarget.SeparateGraphs;

        /// <summary>
        /// A non-null original means this drag is already cached. currentTarget is reset to Default
        /// so the first OnDragOver sees a changed target and redraws. nodeCount comes from the
        /// dragged data.
        /// </summary>
        public void CacheDragImage(DragEventArgs drgevent)
        {
            if (original != null)
                return;
            dragImg = GraphManDragObject.GetDragImage(drgevent.Data, out nodeCount);
            if (dragImg == null)
                return;
            this.currentTarget = DropTarget.Default;
            original = dragImg.CurrentImage as Bitmap;
        }

        /// <summary>
        /// Width of tree area
        /// </summary>
        const int treeWidth = 16;
        /// <summary>
        /// Width of left and right margin
        /// </summary>
        const int treeMargin = 3;

        /// <summary>
        /// Sets the new image of dragging item by doing the paint on it
        /// </summary>
        public void SetDragImage(DropTarget newTarget)
        {
            // Redraws only when the target changes, with at least two dragged nodes and a cached
            // image. Rows shorter than 10 pixels fall back to two rows. Example: 40 pixels tall
            // with 5 nodes gives 8 pixels, so rows become 20 pixels and nodeCount becomes 2 for
            // the rest of the drag.
            if (currentTarget == newTarget || nodeCount < 2 || dragImg == null || original == null)
                return;

            currentTarget = newTarget;
            Bitmap img;
            int nodeHeight = original.Height / nodeCount;
            if (nodeHeight < 10) // nodeheight must be at least 10
            {
                nodeHeight = original.Height / 2;
                nodeCount = 2;
            }

            switch (newTarget)
            {
                case DropTarget.Default:
                    img = original.Clone() as Bitmap;
                    break;

                case DropTarget.SeparateGraphs:
                    // The new bitmap adds a 16 pixel strip on the left, with its width capped at
                    // 255. The original is copied to the right of the strip, and the strip is
                    // filled with the highlight colour before the symbol is drawn on it.
                    img = new Bitmap(Math.Min(255, qualelia.View.GraphMan.GraphManager.treeWidth + original.Width), original.Height);
                    using (Graphics gfx = Graphics.FromImage(img))
                    {
                        gfx.DrawImageUnscaled(original, qualelia.View.GraphMan.GraphManager.treeWidth, 0);

                        gfx.FillRectangle(SystemBrushes.Highlight, 0, 0, qualelia.View.GraphMan.GraphManager.treeWidth, original.Height);

                        // First rectangle
                        gfx.DrawRectangle(Gdi.penDragImage, 4, 4, 10, 7);

                        // Second rectangle
                        gfx.DrawRectangle(Gdi.penDragImage, 2, 2, 10, 7);

                        // Fill second rectangle
                        gfx.FillRectangle(SystemBrushes.Highlight, 3, 3, 9, 6);
                    }
                    break;

                case DropTarget.SingleYAxis:
                    img = new Bitmap(Math.Min(255, qualelia.View.GraphMan.GraphManager.treeWidth + original.Width), original.Height);
                    using (Graphics gfx = Graphics.FromImage(img))
                    {
                        gfx.DrawImageUnscaled(original, qualelia.View.GraphMan.GraphManager.treeWidth, 0);

                        // Fill area for tree
                        gfx.FillRectangle(SystemBrushes.Highlight, 0, 0, qualelia.View.GraphMan.GraphManager.treeWidth, original.Height);

                        // Draw tree
                        int yL = nodeHeight / 2 + 1;
                        gfx.DrawLine(Gdi.penDragImage, 3, yL, 13, yL); // Root
                        yL += nodeHeight;
                        for (int i = 1; i < nodeCount; i++)
                        {
                            gfx.DrawLine(Gdi.penDragImage, 8, yL, 13, yL); // Node
                            yL += nodeHeight;
                        }

                        gfx.DrawLine(Gdi.penDragImage, 8, yL - nodeCount * nodeHeight, 8, yL - nodeHeight); // Stem
                    }
                    break;

                case DropTarget.MultiYAxes:
                    img = new Bitmap(Math.Min(255, qualelia.View.GraphMan.GraphManager.treeWidth + original.Width), original.Height);
                    using (Graphics gfx = Graphics.FromImage(img))
                    {
                        gfx.DrawImageUnscaled(original, qualelia.View.GraphMan.GraphManager.treeWidth, 0);

                        // Fill area for tree
                        gfx.FillRectangle(SystemBrushes.Highlight, 0, 0, qualelia.View.GraphMan.GraphManager.treeWidth, original.Height);

                        // Draw tree
                        int yL = nodeHeight / 2 + 1;
                        for (int i = 0; i < nodeCount; i++)
                        {
                            gfx.DrawLine(Gdi.penDragImage, 3, yL, 13, yL); // Nodes
                            yL += nodeHeight;
                        }
                    }
                    break;

                default:
                    img = original.Clone() as Bitmap;
                    break;
            }

            dragImg.SetNewImage(img);
        }

        /// <summary>
        /// For supported data, the drag image follows the modifier keys, and the drop effect
        /// accepts whatever the source allows. When the dragged object is a Graph, the graph under
        /// the pointer is also framed.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Determine context
            if (GraphManDragObject.IsDragObjectSupported(drgevent.Data, this))
            {
                if ((drgevent.KeyState & 4) == 4)
                {
                    // SHIFT
                    SetDragImage(DropTarget.SingleYAxis);
                }
                else if ((drgevent.KeyState & 8) == 8)
                {
                    // CTRL
                    SetDragImage(DropTarget.MultiYAxes);
                }
                else
                {
                    // No modifier
                    SetDragImage(DropTarget.SeparateGraphs);
                }
                drgevent.Effect = drgevent.AllowedEffect;
                if (drgevent.Data.GetDataPresent("qualelia.View.GraphMan.GraphManDragObject")
                    && ((GraphManDragObject)drgevent.Data.GetData("qualelia.View.GraphMan.GraphManDragObject")).DragObject is Graph)
                {
                    //deal with it
                    OnGraphDragOver(drgevent);
                }
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Drag coordinates arrive in screen space and are converted to client space. Only the
        /// graph under the pointer keeps its frame; every other graph's frame is cleared.
        /// </summary>
        public void OnGraphDragOver(DragEventArgs drgevent)
        {
            Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
            var newTarget = GraphFromPoint(pt.X, pt.Y);
            if (newTarget != null)
            {
                newTarget.ShowFrame = true;
            }
            foreach (Graph g in this.Graphs)
            {
                if (g != newTarget)
                {
                    g.ShowFrame = false;
                }
            }
        }

        /// <summary>
        /// Lets another control forward a drag event so it runs through this manager's own drag
        /// logic.
        /// </summary>
        internal void OnExternalDragOver(DragEventArgs drgevent)
        {
            OnDragOver(drgevent);
        }

        /// <summary>
        /// Clears any frame left from a graph drag when the pointer leaves the manager.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            foreach (Graph g in Graphs)
            {
                g.ShowFrame = false;
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The dragged object is rebuilt for this view host and provider id. Its drop runs with
        /// layout suspended, and then one DoLayout places everything. The drag image is restored
        /// even when nothing could be extracted.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            GraphManDragObject graphManDragObject = GraphManDragObject.ExtractDragObjectFromClipboard(drgevent.Data, ViewHost, ProviderId);

            if (graphManDragObject != null)
            {
                SuspendLayout();

                graphManDragObject.DragObject.OnDrop(this, 0, new Point(drgevent.X, drgevent.Y));
                ResumeLayout(false);
                DoLayout();
            }
            RestoreDragImage();
        }

        internal void OnExternalDragDrop(DragEventArgs drgevent)
        {
            OnDragDrop(drgevent);
        }

        /// <summary>
        /// Returns the index at which a dropped graph would be inserted: the first graph whose
        /// inner bottom (or right edge) is at or past the point, or Graphs.Count to append.
        /// Example: bottoms 100 and 250 give 1 for y 120 and 2 for y 300.
        /// </summary>
        public int GetGraphIndexFromPoint(int x, int y)
        {
            if (IsLayoutHorizontal)
            {
                for (int i = 0; i < Graphs.Count; i++)
                {
                    if (Graphs[i].rectInner.Bottom >= y)
                        return i;
                }
            }
            else
            {
                for (int i = 0; i < Graphs.Count; i++)
                {
                    if (Graphs[i].rectInner.Right >= x)
                        return i;
                }
            }

            return Graphs.Count;
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when this instance becomes changed.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Notifies that this instance has been changed.
        /// </summary>
        public void OnChanged()
        {
            OnChanged(false);
        }

        /// <summary>
        /// Notifies that this instance has been changed.
        /// </summary>
        /// <param name="bDoLayout">Value indicating whether to do a layout for the child controls.</param>
        public void OnChanged(bool bDoLayout)
        {
            // Subscribers are notified before the optional full layout; without a layout only the
            // toolbar buttons are refreshed.
            Changed?.Invoke(this, EventArgs.Empty);

            if (bDoLayout)
            {
                DoLayout();
            }
            else
            {
                this.UpdateToolBarButtons();
            }
        }

        #endregion

        #region Popup and context menus

        /// <summary>
        /// Menu shown when right clicked.
        /// </summary>
        protected ContextMenuStrip contextMenu;
        /// <summary>
        /// Value indicating whether the properties are currently shown.
        /// </summary>
        private bool bPropertiesShown = false;

        /// <summary>
        /// Occurs when the manager wants to show a popup menu
        /// </summary>
        /// <param name="sender">Object where the request was initialized.</param>
        /// <param name="screenPt">Screen position in screen coordinates</param>
        public void OnShowPopup(object sender, Point screenPt)
        {
            // The menu instance is reused and cleared on every call. Items depend on the sender's
            // type (marker grid, graph, Y axis, x axis or the manager), and every item's Tag holds
            // the sender so the handler knows what to act on.
            if (contextMenu == null)
            {
                contextMenu = new ContextMenuStrip();
            }

            contextMenu.Items.Clear();

            if (sender is MarkerGrid && !this.bLocked)
            {
                this.markerGrid.AddCommandsToContextMenu(contextMenu);
            }

            // The live mode item appears only when interaction is allowed and real time is
            // enabled, checked according to the requested mode.
            if (AllowInteraction && this.bRealTimeEnabled)
            {
                if (contextMenu.Items.Count > 0)
                {
                    contextMenu.Items.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(Resources.Recorder_LiveMode, null, new EventHandler(OnRealtime));
                menuItem.Tag = sender;
                menuItem.Checked = this.Realtime;
                menuItem.ShortcutKeys = Keys.F6;
                contextMenu.Items.Add(menuItem);
            }

            ToolStripMenuItem mi;

            // Zoom-out items appear only when relevant; while interaction is disallowed they are
            // shown but disabled.
            if (IsZoomed)
            {
                mi = new ToolStripMenuItem(Resources.Recorder_ZoomOut, null, new EventHandler(OnZoomOut));
                mi.Tag = sender;
                mi.ShortcutKeys = Keys.F3;
                mi.Enabled = AllowInteraction;
                contextMenu.Items.Add(mi);
            }
            if (CanZoomOutAll())
            {
                mi = new ToolStripMenuItem(Resources.Recorder_ZoomOutAll, null, new EventHandler(OnZoomOutAll));
                mi.Tag = sender;
                mi.ShortcutKeys = Keys.F4;
                mi.Enabled = AllowInteraction;
                contextMenu.Items.Add(mi);
            }

            Graph graph = sender as Graph;
            if (graph != null)
            {
                //autoscale graph
                mi = new ToolStripMenuItem(Resources.Recorder_AutoScale, null, new EventHandler(OnAutoScaleMenu));
                mi.Tag = sender;
                mi.ShortcutKeys = Keys.F5;
                mi.Enabled = AllowInteraction;
                contextMenu.Items.Add(mi);

                mi = new ToolStripMenuItem(Resources.Recorder_AutoColor_Descr, null, new EventHandler(OnAutoColorMenu));
                mi.Tag = sender;
                contextMenu.Items.Add(mi);
                mi.Enabled = AllowInteraction;

                // Structural edits (removing the graph, fixing its height, equal spacing,
                // conversion) are offered only on an unlocked manager.
                if (!bLocked)
                {
                    //remove graph
                    mi = new ToolStripMenuItem(Resources.Recorder_RemoveGraph, null, new EventHandler(OnRemoveMenu));
                    mi.Tag = sender;
                    contextMenu.Items.Add(mi);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    //change fixed graph height
                    mi = new ToolStripMenuItem(Resources.Recorder_FixedGraphHeight, null, new EventHandler(OnFixedGraphHeightMenu));
                    mi.Tag = sender;
                    mi.Checked = graph.forcedHeight != 0;
                    contextMenu.Items.Add(mi);

                    //space graphs equally
                    mi = new ToolStripMenuItem(Resources.Recorder_SpaceGraphsEqually, null, new EventHandler(OnSpaceGraphsEquallyMenu));
                    mi.Tag = sender;
                    contextMenu.Items.Add(mi);

                    //convert to traversing
                    if (this.PlrMode && !(sender is Graph2D))
                    {
                        // Conversion to a traversing vector is offered only in PLR mode, for
                        // non-2D graphs with exactly two channels, which become the position and
                        // value channels.
                        var channels = new System.Collections.Generic.List<ChannelRef>();
                        graph.GetAllChannelRefs(channels);
                        if (channels.Count == 2)
                        {
                            contextMenu.Items.Add(new ToolStripSeparator());
                            mi = new ToolStripMenuItem(Resources.Recorder_ConvertToTraversingVector, null, new EventHandler(OnConvertToTraversingVector));
                            mi.Tag = sender;
                            contextMenu.Items.Add(mi);
                        }
                    }
                }
            }
            else
            {
                YAxis yAxis = sender as YAxis;

                if (yAxis != null)
                {
                    // Scale items require a Y axis that allows scale changes while Y axes are not
                    // disabled. Restore-manual appears only when the axis is not auto scaled and
                    // its zoom differs from the manual scale.
                    if (yAxis.AllowScaleChanges && !Config.DisableYAxes)
                    {
                        //autoscale Y axis
                        mi = new ToolStripMenuItem(Resources.Recorder_AutoScale, null, new EventHandler(OnAutoScaleMenu));
                        mi.Tag = sender;
                        mi.ShortcutKeys = Keys.F5;
                        mi.Enabled = AllowInteraction;
                        contextMenu.Items.Add(mi);

                        if (!yAxis.AutoScaled && !yAxis.ManualScale.IsEqualRange(yAxis.Zoomed))
                        {
                            mi = new ToolStripMenuItem(Resources.Recorder_RestoreManual_Descr, null, new EventHandler(OnRestoreManualScaleMenu));
                            mi.Tag = sender;
                            mi.Enabled = AllowInteraction;
                            contextMenu.Items.Add(mi);

                        }
                    }

                    // Colour axes can never be removed through this menu.
                    if (!bLocked && yAxis.AxisType != AxisType.Color)
                    {
                        //remove axis
                        mi = new ToolStripMenuItem(Resources.Recorder_RemoveYAxis, null, new EventHandler(OnRemoveMenu));
                        mi.Tag = sender;
                        contextMenu.Items.Add(mi);
                    }
                }
                else
                {
                    XAxis xAxis = sender as XAxis;
                    if (xAxis != null)
                    {
                        if (sender is TimeAxis || sender is PlrXAxis)
                        {
                            // The fixed-axis item is checked when the axis does not scroll; PLR
                            // length axes never get this item.
                            if (!(sender is PlrLengthAxis) && !bLocked)
                            {
                                ToolStripMenuItem menuItem = new ToolStripMenuItem(Resources.Recorder_FixedAxis, null, new EventHandler(OnChangeAxisType));
                                menuItem.Tag = sender;

                                if (sender is FixedTimeAxis
                                    || (sender is PlrXAxis && !((PlrXAxis)sender).Config.Scrolling))
                                    menuItem.Checked = true;

                                contextMenu.Items.Add(menuItem);
                            }
                        }
                        // Restore-manual on the x axis appears whenever that axis reports a manual
                        // scale.
                        if (xAxis.IsManualScaled)
                        {
                            mi = new ToolStripMenuItem(Resources.Recorder_RestoreManual_Descr, null, new EventHandler(OnRestoreManualScaleMenu));
                            mi.Tag = sender;
                            mi.Enabled = AllowInteraction;
                            contextMenu.Items.Add(mi);
                        }
                        TimeAxis axis = sender as TimeAxis;
                        if (axis != null)
                        {
                            mi = new ToolStripMenuItem(Resources.Recorder_ShowDate, null, new EventHandler(OnShowDate));
                            mi.Tag = sender;
                            mi.Checked = axis.ShowDate;
                            mi.Enabled = !bLocked;
                            contextMenu.Items.Add(mi);
                        }
                    }
                }
            }

            // The general group is separated from the sender-specific items above. multiItems
            // records whether anything was actually added after that separator.
            if (this.AllowInteraction)
            {
                if (contextMenu.Items.Count > 0)
                {
                    contextMenu.Items.Add(new ToolStripSeparator());
                }

                bool multiItems = false;
                if (!bLocked)
                {
                    //Show Toolbar
                    mi = new ToolStripMenuItem(Resources.Recorder_ShowToolbar, null, new EventHandler(OnShowToolbar));
                    mi.Checked = graphManConfig.ShowToolbar;
                    mi.Tag = sender;
                    contextMenu.Items.Add(mi);

                    // Legend
                    mi = new ToolStripMenuItem(Resources.Legend);
                    ToolStripMenuItem miSub;
                    miSub = new ToolStripMenuItem(Resources.Recorder_OnlyNames, null, new EventHandler(OnLegendFormat));
                    miSub.Checked = LegendFormat == LegendFormat.Names;
                    miSub.Tag = LegendFormat.Names;
                    mi.DropDownItems.Add(miSub);
                    miSub = new ToolStripMenuItem(Resources.Recorder_NamesAndValues, null, new EventHandler(OnLegendFormat));
                    miSub.Checked = LegendFormat == LegendFormat.NamesAndValues;
                    miSub.Tag = LegendFormat.NamesAndValues;
                    mi.DropDownItems.Add(miSub);
                    miSub = new ToolStripMenuItem(Resources.Recorder_Custom, null, new EventHandler(OnLegendFormat));
                    miSub.Checked = LegendFormat == LegendFormat.Custom;
                    miSub.Tag = LegendFormat.Custom;
                    mi.DropDownItems.Add(miSub);

                    contextMenu.Items.Add(mi);

                    //Show signal bars
                    if (!AnalyzerMode)
                    {
                        mi = new ToolStripMenuItem(Resources.Recorder_ShowSignalBars, null, new EventHandler(OnShowSignalBars));
                        mi.Checked = Config.ShowSignalBars;
                        mi.Tag = sender;
                        contextMenu.Items.Add(mi);
                    }

                    //show/hide x axis buttons
                    if (XAxis is TimeAxis)
                    {
                        var axis = XAxis as TimeAxis;
                        mi = new ToolStripMenuItem(Resources.Recorder_ShowXButtons, null, new EventHandler(OnShowXAxisButtons));
                        mi.Tag = axis;
                        mi.Checked = axis.ZoomButtonOptions.Enabled;
                        contextMenu.Items.Add(mi);
                    }
                    multiItems = true;
                }

                // In Manual marker-grid mode the toggle item is offered even on a locked manager.
                if (this.markerGridVisibility == MarkerGridVisibility.Manual)
                {
                    //show/hide grid markers
                    mi = new ToolStripMenuItem(Resources.Recorder_ShowMarkerGrid, null, new EventHandler(OnManualMarkerGridChange));
                    mi.Checked = this.bManualMarkerGridVisible;
                    mi.Tag = sender;
                    contextMenu.Items.Add(mi);
                    multiItems = true;
                }

                if (!bLocked)
                {
                    if (multiItems)
                        contextMenu.Items.Add(new ToolStripSeparator());
                    //to separate this from the previous group
                    mi = new ToolStripMenuItem(Resources.Recorder_Properties, null, new EventHandler(OnShowProperties));
                    mi.Tag = sender;
                    contextMenu.Items.Add(mi);
                    multiItems = true;
                }
                // If nothing followed the separator added for the general group, that trailing
                // separator is removed again.
                if (!multiItems)
                {
                    contextMenu.Items.RemoveAt(contextMenu.Items.Count - 1);
                }
            }

            // Subclasses can edit the finished menu through this hook; an empty menu is never
            // shown.
            CustomizeContextMenu(sender, contextMenu);
            if (contextMenu.Items.Count > 0)
                contextMenu.Show(screenPt);
        }

        /// <summary>
        /// customize contextmenu before showing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="contextMenu"></param>
        protected virtual void CustomizeContextMenu(object sender, ContextMenuStrip contextMenu) { }
        #endregion

        #region Properties

        /// <summary>
        /// Applies the properties.
        /// </summary>
        public void ApplyProperties()
        {
            // Raised with a null sender and the manager as argument, the same shape as
            // BeforePropertiesShown.
            PropertiesApplied?.Invoke(null, this);
        }

        /// <summary>
        /// Shows the properties of a certain graph/yAxis.
        /// </summary>
        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowPropertiesInternal(sender);
        }

        /// <summary>
        /// Shows the properties of a certain GraphManager/graph/yAxis/xAxis.
        /// </summary>
        /// <param name="sender">GraphManager/graph/yAxis/xAxis</param>
        /// <returns>true if pressed OK, false in all other cases</returns>
        public bool ShowPropertiesInternal(object sender)
        {
            // Real time is suspended during the modal dialog. bPropertiesShown makes the
            // LegendStyle getter report the configured style, not the transparent override used
            // while suspended. A menu item sender is replaced by its Tag, the object to edit.
            bool ret = false;
            SuspendRealTime();

            bPropertiesShown = true;
            BeforePropertiesShown?.Invoke(null, this);

            try
            {
                ToolStripMenuItem mi = sender as ToolStripMenuItem;
                using (PropertiesForm frm = new PropertiesForm(preferencesAccessible) { Height = 600 })
                {
                    frm.LoadDatasource(this, mi != null ? mi.Tag : sender);
                    ret = (frm.ShowDialog(this) == DialogResult.OK);
                }
                DoLayout();
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat("{0}", e);
            }
            bPropertiesShown = false;

            // Static visibility is applied before resuming, and RelayoutNeeded makes the next live
            // AdvanceTime run DoLayout.
            HandleStaticVisibility();
            ResumeRealTime();
            RelayoutNeeded = true;

            return ret;
        }

        /// <summary>
        /// Only channels without dynamic visibility are touched: the special Util.VisibleId and
        /// Util.InvisibleId force the flag, and any other id leaves it as it is.
        /// </summary>
        protected void HandleStaticVisibility()
        {
            if (this.XAxis == null)
                return;
            foreach (Graph g in this.XAxis.graphs)
            {
                foreach (YAxis yAxis in g.yAxises)
                {
                    foreach (ChannelRef channel in yAxis.channelRefs)
                    {
                        if (channel.IsUsingDynamicVisibility == false)
                        {
                            if (channel.DynamicVisibilityId == Util.VisibleId)
                                channel.IsVisible = true;
                            else if (channel.DynamicVisibilityId == Util.InvisibleId)
                                channel.IsVisible = false;
                        }
                    }
                }
            }
        }

        public event Action<PropertiesForm, object> ProvideCustomPropertiesEvent;

        internal void OnProvideCustomPropertiesEvent(PropertiesForm form, object dataSource)
        {
            // PropertiesShown receives the form's first base node, and then custom providers may
            // add their own pages for the same data source.
            PropertiesShown?.Invoke(form.BaseNodes[0], this);
            ProvideCustomPropertiesEvent?.Invoke(form, dataSource);
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// Shows/Hides the toolbar.
        /// </summary>
        protected void OnShowToolbar(object sender, EventArgs e)
        {
            // The item's Checked value still shows the old state when the handler runs, so
            // negating it toggles the setting.
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            graphManConfig.ShowToolbar = !mi.Checked;
            DoLayout();
        }
        /// <summary>
        /// Change legend format
        /// </summary>
        protected void OnLegendFormat(object sender, EventArgs e)
        {
            // Tag carries the LegendFormat chosen. The setter refreshes legends when the X1 marker
            // is hidden, and only the legend generator is re-pointed here; the tooltip generator
            // keeps its format.
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            LegendFormat = (LegendFormat)mi.Tag;
            this.CustomLegend.SetFormatString(this.LegendFormat == LegendFormat.Custom ? graphManConfig.CustomLegendString : null);
            DoLayout();
            InvalidateLegends();
        }
        /// <summary>
        /// Shows/Hides the signal bars.
        /// </summary>
        protected void OnShowSignalBars(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            // Toggled by negating the item's old state. InternalLayout then drops the colour bar
            // width when bars are off.
            graphManConfig.ShowSignalBars = !mi.Checked;
            DoLayout();
        }
        /// <summary>
        /// Autoscales the data of a certain graph or yaxis.
        /// </summary>
        protected void OnAutoScaleMenu(object sender, EventArgs e)
        {
            // Tag is either a graph, which is auto scaled whole, or a Y axis, which is auto scaled
            // only while Y axes are not disabled.
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            Graph graph = mi.Tag as Graph;
            if (graph != null)
            {
                graph.AutoScale();
            }
            else
            {
                YAxis yAxis = mi.Tag as YAxis;
                if (yAxis != null && !Config.DisableYAxes)
                {
                    yAxis.AutoScale();
                }
            }
        }

        /// <summary>
        /// auto color channels of graph
        /// </summary>
        protected void OnAutoColorMenu(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            Graph graph = mi.Tag as Graph;
            if (graph != null)
            {
                graph.AutoColorChannels();
                Invalidate(true);
            }
        }

        /// <summary>
        /// Removes a graph or a yaxis.
        /// </summary>
        protected void OnRemoveMenu(object sender, EventArgs e)
        {
            // Removing a whole graph also disposes its channels; a Y axis is removed from its
            // graph with the same flag. Either way a layout follows.
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            Graph graph = mi.Tag as Graph;

            if (graph != null)
            {
                RemoveGraph(graph, true);
                DoLayout();

            }
            else
            {
                YAxis yAxis = mi.Tag as YAxis;
                if (yAxis != null)
                {
                    yAxis.Graph.RemoveYAxis(yAxis, true);
                    DoLayout();
                }
            }
        }

        /// <summary>
        /// Change fixed height of a graph.
        /// </summary>
        protected void OnFixedGraphHeightMenu(object sender, EventArgs e)
        {
            // Toggles fixed size: fixing captures the current rectAll height, and since nothing
            // moves no layout is needed; unfixing sets 0 and relays out so the graph shares the
            // free space again.
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            Graph graph = mi.Tag as Graph;
            if (graph != null)
            {
                if (graph.forcedHeight != 0)
                {
                    graph.forcedHeight = 0;
                    DoLayout();
                }
                else
                {
                    graph.forcedHeight = graph.rectAll.Height;
                }
            }
        }

        /// <summary>
        /// Space graphs equally
        /// </summary>
        protected void OnSpaceGraphsEquallyMenu(object sender, EventArgs e)
        {
            AutoSizeAllGraphs();
        }

        /// <summary>
        /// Restores manual scale.
        /// </summary>
        protected void OnRestoreManualScaleMenu(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            YAxis yAxis = mi.Tag as YAxis;
            if (yAxis != null)
            {
                yAxis.RestoreManualScale();
            }
            else
            {
                XAxis xAxis = mi.Tag as XAxis;
                if (xAxis != null)
                    xAxis.RestoreManualScale();
            }
        }

        /// <summary>
        /// The item was checked when the axis was fixed, so passing Checked as the scrolling flag
        /// switches a fixed axis to scrolling and a scrolling one to fixed.
        /// </summary>
        protected void OnChangeAxisType(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            bool scrolling = mi.Checked;
            TimeAxis axis = mi.Tag as TimeAxis;
            if (axis != null)
            {
                TimeAxis.SetScrollingMode(axis, scrolling);
                DoLayout();
            }
            else
            {
                PlrXAxis plrXAxis = mi.Tag as PlrXAxis;
                if (plrXAxis != null)
                {
                    plrXAxis.Config.Scrolling = scrolling;
                    DoLayout();
                }
            }
        }

        /// <summary>
        /// show or hide the x axis buttons
        /// </summary>
        protected void OnShowXAxisButtons(object sender, EventArgs e)
        {
            // Toggles the zoom buttons on the time axis; DoLayout then shows or hides them through
            // SetXAxisZoomButtonsVisible.
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            var axis = mi.Tag as TimeAxis;
            if (axis != null)
            {
                bool bShow = !mi.Checked;
                axis.ZoomButtonOptions.Enabled = bShow;
                DoLayout();
            }
        }

        /// <summary>
        /// Toggles the date display on the time axis, taking the negated checked state as the new
        /// value, and lays out because the axis label size can change.
        /// </summary>
        protected void OnShowDate(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            TimeAxis axis = mi.Tag as TimeAxis;
            if (axis != null)
            {
                bool show = !mi.Checked;
                axis.ShowDate = show;
                DoLayout();
            }
        }

        /// <summary>
        /// The first channel becomes the position channel and the second the value channel of a new
        /// 2D graph at the same index. The channel ref type depends on the manager and the axis: HD
        /// time, PLR length or plain time.
        /// </summary>
        protected void OnConvertToTraversingVector(object sender, EventArgs e)
        {
            Graph graph = (sender as ToolStripMenuItem).Tag as Graph;
            var channels = new System.Collections.Generic.List<ChannelRef>(2);
            graph.GetAllChannelRefs(channels);
            int index = Graphs.IndexOf(graph);

            Graph2D g2D = new Graph2D(this, graph.xAxis, index);
            qualelia.View.GraphMan.Traverse.ITraverseVectorChannelRef vcRef = null;
            if (this is HdGraphManager)
            {
                if (this.xAxis is TimeAxis)
                    vcRef = new qualelia.View.GraphMan.Traverse.HdTraverseVectorChannelRefTime(
                        qualelia.View.GraphMan.Traverse.HdTraverseVectorChannelRefTime.CreateCompatibleId(channels[0].Id),
                        viewHost);
            }
            else if (this.xAxis is PlrLengthAxis)
                vcRef = new qualelia.View.GraphMan.Traverse.LengthBased.TraverseVectorChannelRefLength(
                    qualelia.View.GraphMan.Traverse.LengthBased.TraverseVectorChannelRefLength.CreateCompatibleId(channels[0].Id),
                    viewHost);
            else
                vcRef = new qualelia.View.GraphMan.Traverse.TimeBased.TraverseVectorChannelRefTime(
                    qualelia.View.GraphMan.Traverse.TimeBased.TraverseVectorChannelRefTime.CreateCompatibleId(channels[0].Id),
                    viewHost);

            var config = new qualelia.View.GraphMan.Traverse.TraverseVectorConfig();

            config.PositionChannelId = channels[0].Id;
            config.ValueChannelId = channels[1].Id;
            vcRef.ApplyConfiguration(config);
            g2D.yAxises[0].AddChannel(vcRef as ChannelRef, -1);
            // The old graph leaves the list without being disposed, so the properties dialog shows
            // only the new graph. OK releases the old graph with its channels; cancel puts it back
            // at its index and removes the new graph instead.
            Graphs.Remove(graph);
            DoLayout();
            if (ShowPropertiesInternal(g2D))
            {
                graph.OnRemove(true);
            }
            else
            {
                Graphs.Insert(index, graph);
                RemoveGraph(g2D, true);
                DoLayout();
            }
        }
        #endregion Menu Events

        /// <summary>
        /// Clearing every forced height lets CalculateRequiredHeight split the space equally among
        /// all visible graphs.
        /// </summary>
        public void AutoSizeAllGraphs()
        {
            foreach (Graph g in Graphs)
            {
                g.forcedHeight = 0;
            }
            DoLayout();
        }

        #region Controlling

        /// <summary>
        /// After recolouring all channels, the marker grid refreshes its colour cells so they match
        /// the graphs.
        /// </summary>
        public void AutoColorChannels()
        {
            foreach (Graph graph in Graphs)
            {
                graph.AutoColorChannels();
            }
            Invalidate(true);
            this.markerGrid.UpdateColors();
        }

        /// <summary>
        /// Value indicating whether the view is shown.
        /// </summary>
        protected bool hidden = false;

        /// <summary>
        /// Hides the recorder.
        /// </summary>
        public bool Hidden
        {
            // Ignored after disposal or when unchanged. Overlay windows follow the flag, and
            // AdvanceTime skips legend and marker grid refreshes while hidden.
            get { return this.hidden; }
            set
            {
                if (this.bDisposed) return;
                if (value == hidden)
                    return;
                this.hidden = value;
                if (overlayManager != null)
                {
                    overlayManager.Visible = !hidden;
                }
            }
        }

        /// <summary>
        /// Adds a channel to the graphmanager depending on current modifier keys
        /// </summary>
        /// <param name="id"></param>
        public virtual void AddChannel(string id)
        {
            // Outside PLR mode, status channels are never added. In ModifierBased mode Ctrl adds a
            // new Y axis on the selected graph, Shift adds to the selected graph's current axis,
            // and no modifier makes a new graph; Ctrl wins when both are held.
            if (!this.PlrMode)
            {
                var parser = GraphManViewPlugin.GetChannelIdParser(ViewHost);
                if (parser != null && parser.GetChannelType(id) == qualelia.Client.Data.ChannelType.Status)
                    return;
            }

            AddChannelMode mode = Preferences.Advanced.AddChannelMode;
            if (mode == AddChannelMode.NewYAxis || (mode == AddChannelMode.ModifierBased && (Control.ModifierKeys & Keys.Control) == Keys.Control))
            {
                // New axis 
                AddChannel(id, false, true);
            }
            else if (mode == AddChannelMode.SingleYAxis || (mode == AddChannelMode.ModifierBased && (Control.ModifierKeys & Keys.Shift) == Keys.Shift))
            {
                // New chunk 
                ChannelRef channel = ChannelRef.CreateChannelRef(id, this.ViewHost, ProviderId);
                AddToSelectedGraph(channel, false, true);
                SetSelectedChannel(channel, null);
            }
            else
            {
                // New Graph
                AddChannel(id, true, true);
            }
        }

        /// <summary>
        /// Adds a channel to the graphmanager.
        /// </summary>
        /// <param name="id">channel address</param>
        /// <param name="newGraph">Determines whether the channel should be added to a new graph.</param>
        /// <param name="newYAxis">Determines whether the channel should appear on a seperate yAxis.</param>
        public void AddChannel(string id, bool newGraph, bool newYAxis)
        {
            // The channel ref is created for this view host and the manager's provider id before
            // placement.
            ChannelRef channel = ChannelRef.CreateChannelRef(id, this.ViewHost, ProviderId);

            AddChannel(channel, newGraph, newYAxis);
        }

        /// <summary>
        /// Adds a channel to the graphmanager.
        /// </summary>
        /// <param name="channel">Channel ref</param>
        /// <param name="newGraph">Determines whether the channel should be added to a new graph.</param>
        /// <param name="newYAxis">Determines whether the channel should appear on a seperate yAxis.</param>
        public void AddChannel(ChannelRef channel, bool newGraph, bool newYAxis, bool bDoLayout = true)
        {
            // Vector channels always get their own graph, and digital channels never get their own
            // Y axis. The channel is selected only when layout runs; batch callers passing false
            // handle layout and selection themselves.
            if (channel is VectorChannelRef) newGraph = true;
            if (!newGraph)
            {
                AddToSelectedGraph(channel, !channel.Digital & newYAxis, bDoLayout);
            }
            else
            {
                AddNewGraph(channel, bDoLayout);
            }
            if (bDoLayout)
            {
                SetSelectedChannel(channel, null);
            }
        }

        /// <summary>
        /// Graphs are cleared without disposing channels, then each returned channel is disposed
        /// between the data provider's BeginRemoveReferences and EndRemoveReferences; LoadFromXml
        /// uses the same sequence.
        /// </summary>
        void IControlView.DeleteAllChannels()
        {
            var channels = ClearAllGraphs();
            DataProvider.BeginRemoveReferences();
            foreach (var channel in channels)
                channel.Dispose();
            DataProvider.EndRemoveReferences();
        }

        /// <summary>
        /// Collects every channel ref before releasing the graphs without disposing channels, and
        /// returns the refs so the caller decides about disposal.
        /// </summary>
        public List<ChannelRef> ClearAllGraphs()
        {
            SuspendLayout();
            var channels = new List<ChannelRef>();
            foreach (var graph in this.Graphs)
            {
                graph.GetAllChannelRefs(channels);
                graph.OnRemove(false);
            }
            this.Graphs.Clear();
            ResumeLayout(false);
            return channels;
        }

        /// <summary>
        /// Adds a new graph.
        /// </summary>
        public void AddNewGraph(ChannelRef channel, bool bDoLayout = true)
        {
            // Real time is suspended while the graph is built. Vector refs get a 2D graph (L2D for
            // HD length ids) whose colour axis is auto scaled after adding. Others get a YT or YL
            // graph with a Y axis sized to the channel's min and max over the x range; the 100 and
            // 100 defaults remain when the channel is null.
            SuspendRealTime();
            if (bDoLayout)
            {
                this.SuspendLayout();
            }
            Graph graph;
            if (channel is VectorChannelRef)
            {
                GraphType type2D = GraphType.T2D;
                if (channel is HdChannelRef && HdChannelTypeEnum.IsLength(HdId.GetType(channel.Id)))
                    type2D = GraphType.L2D;
                var g2D = CreateGraph(type2D, -1) as Graph2D;
                g2D.yAxises[0].AddChannel(channel, -1);
                g2D.ColorAxis.AutoScale();

                graph = g2D;
            }
            else
            {
                GraphType type = GraphType.YT;
                if (channel is HdChannelRef && HdChannelTypeEnum.IsLength(HdId.GetType(channel.Id)))
                    type = GraphType.YL;
                graph = CreateGraph(type, -1);
                double min = 100, max = 100;
                channel?.GetMinMax(xAxis.Range, true, out min, out max);
                YAxis newAxis = new YAxis(graph, new ScaleDouble(min, max));
                if (channel != null)
                {
                    newAxis.AddChannel(channel, -1);
                }
            }
            if (bDoLayout)
            {
                this.ResumeLayout(false);
                DoLayout();
                // Horizontal layouts scroll to the last entry of XAxis.controls, vertical layouts
                // to the new graph's content.
                if (IsLayoutHorizontal)
                    this.scrollPanel.ScrollIntoView(this.XAxis.controls[this.XAxis.controls.Count - 1]);
                else
                    this.scrollPanel.ScrollIntoView(graph.content);
            }
            ResumeRealTime();
        }

        /// <summary>
        /// Adds a channel to the selected graph. Only works if there is a valid selection.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="newYAxis">Determines whether the channel should appear on a seperate yAxis.</param>
        public void AddToSelectedGraph(Object data, bool newYAxis, bool bDoLayout = true)
        {
            // Without graphs, or for vector refs, this falls back to AddNewGraph. The target is
            // the selected channel's graph, else the selected graph, else the last graph.
            ChannelRef channel = data as ChannelRef;
            if (this.Graphs.Count == 0 || channel is VectorChannelRef)
            {
                AddNewGraph(channel, bDoLayout);
                return;
            }
            SuspendRealTime();
            if (bDoLayout)
            {
                this.SuspendLayout();
            }
            Graph g = SelectedGraph;
            if (selectedChannel?.yAxis != null)
            {
                g = selectedChannel.yAxis.Graph;
            }
            if (g == null)
            {
                g = this.Graphs[this.Graphs.Count - 1];
            }
            YAxis yAxis = null;

            // A requested new axis for an analog channel replaces a sole empty axis, reuses a sole
            // axis holding only digital channels, or else is created from the channel's min and
            // max. Digital channels always go to the first axis; otherwise the selected channel's
            // axis or the last axis is used.
            if (newYAxis && !channel.Digital)
            {
                if (g.yAxises.Count == 1)
                {
                    YAxis current = g.yAxises[0];
                    if (current.channelRefs.Count == 0)
                    {
                        g.RemoveYAxis(current, true, false);
                        if (bDoLayout)
                        {
                            this.ResumeLayout(true);
                        }
                    }
                    else if (current.NrAnalog == 0 && current.NrDigital != 0)
                    {
                        yAxis = current;
                    }
                }
                if (yAxis == null)
                {
                    double min, max;
                    channel.GetMinMax(g.xAxis.Range, true, out min, out max);
                    yAxis = new YAxis(g, new ScaleDouble(min, max));
                }
            }
            else if (channel.Digital)
            {
                yAxis = g.yAxises[0];
            }
            else
            {
                if (selectedChannel != null)
                {
                    yAxis = selectedChannel.yAxis;
                }
                else
                {
                    yAxis = g.yAxises[g.yAxises.Count - 1];
                }
            }

            yAxis.AddChannel(channel, -1);
            if (bDoLayout)
            {
                this.ResumeLayout(false);

                DoLayout();
                scrollPanel.ScrollIntoView(g.content);
            }
            ResumeRealTime();
        }

        /// <summary>
        /// While suspended, the LegendStyle getter shows invisible legends as transparent, so they
        /// are laid out again at the start and end of a drag to match.
        /// </summary>
        public void HandleBeginDrag()
        {
            SuspendRealTime();
            if (this.Config.LegendStyle == LegendStyle.Invisible)
            {
                LayoutLegends();
            }
        }

        public void HandleEndDrag()
        {
            ResumeRealTime();
            if (this.Config.LegendStyle == LegendStyle.Invisible)
            {
                LayoutLegends();
            }
        }

        /// <summary>
        /// Puts all channels in a list.
        /// </summary>
        public virtual void GetChannels(List<string> channels)
        {
            // Appends the ids of every graph's channels, then any channels the x axis itself
            // references.
            foreach (Graph graph in this.Graphs)
            {
                graph.GetAllChannels(channels);
            }
            this.XAxis?.GetAllChannels(channels);
        }
        #endregion

        #region Zooming

        /// <summary>
        /// Indicates whether the graphs are zoomed. (If one is zoomed, all are zoomed.)
        /// </summary>
        public virtual bool IsZoomed
        {
            // True as soon as any one graph reports a zoom.
            get
            {
                foreach (Graph g in this.Graphs)
                {
                    if (g.IsZoomed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Decides whether zoom-out-all is offered in the toolbar and menu; by default it is the
        /// same as IsZoomed.
        /// </summary>
        protected virtual bool CanZoomOutAll()
        {
            return IsZoomed;
        }

        /// <summary>
        /// Zooms out only one level.
        /// </summary>
        public void ZoomOutOneLevel()
        {
            // Each x axis is zoomed out only when it differs from the previous graph's axis, so
            // the shared axis steps back once and not once per graph. Then each graph steps its
            // own zoom back, and markers are re-anchored if configured.
            XAxis axis = null;
            foreach (Graph graph in this.Graphs)
            {
                if (graph.xAxis != axis)
                {
                    axis = graph.xAxis;
                    axis.ZoomOut();
                }
                graph.ZoomOut();
            }
            PositionGridMarkers();
        }

        /// <summary>
        /// Zooms out all the way.
        /// </summary>
        public virtual void ZoomOutAll()
        {
            // Every graph zooms out fully, and the markers are re-anchored, as after a one-level
            // zoom.
            foreach (Graph graph in this.Graphs)
            {
                graph.ZoomOutAll();
            }
            PositionGridMarkers();
        }

        /// <summary>
        /// Applies the global scale mode.
        /// </summary>
        public void ApplyScaleMode()
        {
            // Every graph applies the global scale mode; a layout follows only if something set
            // RelayoutNeeded.
            foreach (Graph graph in this.Graphs)
            {
                graph.ApplyScaleMode();
            }
            if (RelayoutNeeded)
            {
                DoLayout();
            }
        }

        /// <summary>
        /// Autoscales all.
        /// </summary>
        public void AutoScaleAll()
        {
            foreach (Graph g in this.Graphs)
            {
                g.AutoScale();
            }
            DoLayout();
        }

        /// <summary>
        /// Restores the manual scale.
        /// </summary>
        public void RestoreManualScale()
        {
            // Requires an existing XAxis, since it is used without a check after the graphs
            // restore their own scales. IsManualScaled has the same precondition.
            foreach (Graph g in this.Graphs)
            {
                g.RestoreManualScale();
            }
            this.XAxis.RestoreManualScale();
        }

        /// <summary>
        /// Returns true if any of the graphs is manual scaled
        /// </summary>
        public bool IsManualScaled
        {
            get
            {
                foreach (Graph g in this.Graphs)
                {
                    if (g.IsManualScaled)
                        return true;
                }
                if (this.XAxis.IsManualScaled)
                    return true;
                return false;
            }
        }
        #endregion

        #region Locking
        /// <summary>
        /// Value indicating whether the control is currently locked.
        /// </summary>
        protected bool bLocked = false;

        /// <summary>
        /// Property providing access to the locked state.
        /// </summary>
        public bool Locked
        {
            // Locking refreshes the toolbar and passes the combined AllowInteraction value to the
            // marker grid, so grid editing follows the lock.
            get { return this.bLocked; }
            set
            {
                if (this.bLocked == value) return;
                this.bLocked = value;

                UpdateToolBarButtons();
                if (this.markerGrid != null)
                {
                    this.markerGrid.SetAllowInteraction(this.AllowInteraction);
                }
            }
        }
        #endregion

        #region Xml loading and saving

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            SaveToXml(xmlOut, "Recorder");
        }

        /// <summary>
        /// Saves the recorder to xml.
        /// </summary>
        /// <param name="xmlOut">XML writer.</param>
        public void SaveToXml(XmlTextWriter xmlOut, string rootElement)
        {
            // Writes format version 8. Element names must match LoadFromXml, which branches on
            // versions below 4, 5 and 6. ShowValuesInLegend is written beside LegendFormat because
            // the loader falls back to it when LegendFormat is absent.
            xmlOut.WriteStartElement(rootElement);

            xmlOut.WriteAttributeString("Name", this.ViewName);
            xmlOut.WriteAttributeString("Version", "8");

            XmlHelper.AddElement(xmlOut, "Orientation", (int)this.LayoutType);
            XmlHelper.AddElement(xmlOut, "Smoothing", this.SmoothingMode == SmoothingMode.HighQuality);
            XmlHelper.AddElement(xmlOut, "Realtime", this.Realtime);
            XmlHelper.AddElement(xmlOut, "LegendFormat", (int)graphManConfig.LegendFormat);
            XmlHelper.AddElement(xmlOut, "ShowValuesInLegend", graphManConfig.LegendFormat == LegendFormat.NamesAndValues);
            XmlHelper.AddElement(xmlOut, "UseCustomTooltip", this.graphManConfig.UseCustomTooltip);
            XmlHelper.AddElement(xmlOut, "CustomLegendString", graphManConfig.CustomLegendString);
            XmlHelper.AddElement(xmlOut, "CustomTooltipString", graphManConfig.CustomTooltipString);
            XmlHelper.AddElement(xmlOut, "LegendStyle", (int)this.graphManConfig.LegendStyle);
            XmlHelper.AddElement(xmlOut, "LegendOpacity", this.graphManConfig.LegendOpacity);
            XmlHelper.AddElement(xmlOut, "UseFixedLegendColorForDigitals", this.graphManConfig.UseFixedLegendColorForDigitals);
            XmlHelper.AddElement(xmlOut, "LegendColorForDigitals", this.graphManConfig.LegendColorForDigitals);
            XmlHelper.AddElement(xmlOut, "UpdateTime", Config.UpdateTime.TotalMilliseconds);
            XmlHelper.AddElement(xmlOut, "MaxIdleTime", this.graphManConfig.MaxIdleTime.TotalSeconds);
            XmlHelper.AddElement(xmlOut, "ShowSignalBars", this.graphManConfig.ShowSignalBars);
            XmlHelper.AddElement(xmlOut, "ShowDigitalOnTop", this.graphManConfig.ShowDigitalOnTop);
            XmlHelper.AddElement(xmlOut, "ShowToolbar", this.graphManConfig.ShowToolbar);
            XmlHelper.AddElement(xmlOut, "ShowGridLines", this.graphManConfig.ShowGridLines);
            XmlHelper.AddElement(xmlOut, "ShowGripper", this.graphManConfig.ShowGripper);
            XmlHelper.AddElement(xmlOut, "ShowYAxis", this.graphManConfig.ShowYAxis);
            XmlHelper.AddElement(xmlOut, "ShowColorAxis", this.graphManConfig.ShowColorAxis);
            XmlHelper.AddElement(xmlOut, "MarkerGridVisibility", (int)graphManConfig.MarkerGridVisibility);
            XmlHelper.AddElement(xmlOut, "ManualMarkerGridVisible", this.bManualMarkerGridVisible);
            this.markerGrid.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "AttachMarkersToXAxis", graphManConfig.AttachMarkersToXAxis);
            XmlHelper.AddElement(xmlOut, "AnchorMarkersOnLeftRightPosition", graphManConfig.AnchorMarkersOnLeftRightPosition);
            XmlHelper.AddElement(xmlOut, "ShowVisibleIcons", graphManConfig.ShowVisibleIcons);
            XmlHelper.AddElement(xmlOut, "AllowTextOverlap", graphManConfig.AllowTextOverlap);
            XmlHelper.AddElement(xmlOut, "DisableYAxes", graphManConfig.DisableYAxes);
            // -1 marks that no last time is stored; a real axis position is written only when
            // SetLastKnownTime is on and an axis exists.
            XmlHelper.AddElement(xmlOut, "LastKnownTime", this.graphManConfig.SetLastKnownTime && XAxis != null ? XAxis.LastPosition : -1);
            XmlHelper.AddElement(xmlOut, "AlwaysShowXAxis", this.graphManConfig.AlwaysShowXAxis);

            xmlOut.WriteStartElement("GDI");

            XmlHelper.AddElement(xmlOut, "BackgroundColor", this.graphManConfig.BackgroundColor);
            XmlHelper.AddElement(xmlOut, "GraphColor", ColorBlendConverter.ConvertToString(graphManConfig.BackColor));
            XmlHelper.AddElement(xmlOut, "GridColor", this.graphManConfig.GridColor);
            XmlHelper.AddElement(xmlOut, "MinorGridColor", this.graphManConfig.MinorGridColor);
            XmlHelper.AddElement(xmlOut, "AxisColor", this.graphManConfig.AxisColor);
            // Signal colours are written as numbered elements SignalColor_0 and onward, one per
            // configured colour.
            for (int i = 0; i < Config.NrSignalColors; i++)
            {
                XmlHelper.AddElement(xmlOut, "SignalColor_" + i.ToString(), this.graphManConfig.SignalColors[i]);
            }
            XmlHelper.AddElement(xmlOut, "AxisFont", this.graphManConfig.AxisFont);
            XmlHelper.AddElement(xmlOut, "LegendFont", this.graphManConfig.LegendFont);
            XmlHelper.AddElement(xmlOut, "TextFont", this.graphManConfig.TextFont);

            xmlOut.WriteEndElement();//GDI

            UserInteractionSettings.SaveToXml(xmlOut);
            printConfig.SaveToXml(xmlOut);

            // The axis is nested in its own XAxis element, which the loader for version 6 and
            // later expects as a direct child.
            if (this.XAxis != null)
            {
                xmlOut.WriteStartElement("XAxis");
                this.XAxis.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteStartElement("Graphs");
            // The Count attribute precedes one element per graph in list order, which is also the
            // stacking order restored on load.
            xmlOut.WriteAttributeString("Count", Graphs.Count.ToString());
            foreach (Graph graph in Graphs)
            {
                graph.SaveToXml(xmlOut);
            }

            xmlOut.WriteEndElement();//Graphs

            xmlOut.WriteEndElement();//Recorder
        }

        /// <summary>
        /// Loads the recorder from xml.
        /// </summary>
        public void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            LoadFromXml(xmlIn, "Recorder");
        }

        /// <summary>
        /// Loads the recorder from xml.
        /// </summary>
        public void LoadFromXml(System.Xml.XmlNode xmlIn, string rootElement)
        {
            // Clear out all the existing graph selections,
            var oldChannels = ClearAllGraphs();
            // Existing graphs are cleared and their channels disposed before anything is read, so
            // even a missing root element leaves the manager empty.
            DataProvider.BeginRemoveReferences();
            foreach (var channel in oldChannels)
                channel.Dispose();
            DataProvider.EndRemoveReferences();

            System.Xml.XmlNode recorder = xmlIn[rootElement];
            if (recorder == null)
            {
                return;
            }
            string newViewName = recorder.Attributes["Name"].Value;
            // An empty name keeps the current view name.
            if (newViewName.Length > 0)
            {
                ViewName = newViewName;
            }

            //Version
            int version = 1;
            // Files without a Version attribute are treated as version 1.
            string v1 = recorder.Attributes["Version"]?.Value;
            if (v1 != null)
            {
                version = int.Parse(v1);
            }

            string layoutType = XmlHelper.LoadElementString(recorder, "Orientation", version < 4 ? "RightToLeft" : "0");
            // Before version 4 the orientation was stored as an enum name (default RightToLeft),
            // later as its integer value (default 0).
            if (version < 4)
            {
                Config.LayoutType = (LayoutType)Enum.Parse(typeof(LayoutType), layoutType);
            }
            else
            {
                Config.LayoutType = (LayoutType)int.Parse(layoutType);
            }

            Config.ShowDigitalOnTop = XmlHelper.LoadElementBool(recorder, "ShowDigitalOnTop", false);
            Config.DrawMode = XmlHelper.LoadElementBool(recorder, "Smoothing", false) ? SmoothingMode.HighQuality : SmoothingMode.HighSpeed;

            Config.UseCustomTooltip = XmlHelper.LoadElementBool(recorder, "UseCustomTooltip", Config.UseCustomTooltip);
            Config.CustomLegendString = XmlHelper.LoadElementString(recorder, "CustomLegendString", Config.CustomLegendString);
            Config.CustomTooltipString = XmlHelper.LoadElementString(recorder, "CustomTooltipString", Config.CustomTooltipString);
            Config.LegendStyle = (LegendStyle)XmlHelper.LoadElementInt(recorder, "LegendStyle", (int)Config.LegendStyle);
            Config.LegendOpacity = XmlHelper.LoadElementInt(recorder, "LegendOpacity", Config.LegendOpacity);
            Config.UseFixedLegendColorForDigitals = XmlHelper.LoadElementBool(recorder, "UseFixedLegendColorForDigitals", Config.UseFixedLegendColorForDigitals);
            Config.LegendColorForDigitals = XmlHelper.LoadElementColor(recorder, "LegendColorForDigitals", Config.LegendColorForDigitals);
            // UpdateTime falls back to the global preference, not to the current config.
            // ShowColorAxis falls back to the ShowYAxis value when it is absent.
            Config.UpdateTime = TimeSpan.FromMilliseconds(XmlHelper.LoadElementDouble(recorder, "UpdateTime", Preferences.GraphMan.UpdateTime.TotalMilliseconds));
            Config.MaxIdleTime = TimeSpan.FromSeconds(XmlHelper.LoadElementDouble(recorder, "MaxIdleTime", Config.MaxIdleTime.TotalSeconds));
            Config.ShowSignalBars = XmlHelper.LoadElementBool(recorder, "ShowSignalBars", Config.ShowSignalBars);
            Config.ShowToolbar = XmlHelper.LoadElementBool(recorder, "ShowToolbar", Config.ShowToolbar);
            Config.ShowGridLines = XmlHelper.LoadElementBool(recorder, "ShowGridLines", Config.ShowGridLines);
            Config.ShowGripper = XmlHelper.LoadElementBool(recorder, "ShowGripper", Config.ShowGripper);
            Config.ShowYAxis = XmlHelper.LoadElementBool(recorder, "ShowYAxis", Config.ShowYAxis);
            Config.ShowColorAxis = XmlHelper.LoadElementBool(recorder, "ShowColorAxis", Config.ShowYAxis);
            Config.MarkerGridVisibility = (MarkerGridVisibility)XmlHelper.LoadElementInt(recorder, "MarkerGridVisibility", (int)Config.MarkerGridVisibility);
            this.bManualMarkerGridVisible = XmlHelper.LoadElementBool(recorder, "ManualMarkerGridVisible", this.bManualMarkerGridVisible);
            // The marker grid reads its own elements from the same root node.
            this.markerGrid.LoadFromXml(recorder);
            Config.AttachMarkersToXAxis = XmlHelper.LoadElementBool(recorder, "AttachMarkersToXAxis", Config.AttachMarkersToXAxis);
            Config.AnchorMarkersOnLeftRightPosition = XmlHelper.LoadElementBool(recorder, "AnchorMarkersOnLeftRightPosition", Config.AnchorMarkersOnLeftRightPosition);
            Config.ShowVisibleIcons = XmlHelper.LoadElementBool(recorder, "ShowVisibleIcons", Config.ShowVisibleIcons);
            Config.AllowTextOverlap = XmlHelper.LoadElementBool(recorder, "AllowTextOverlap", Config.AllowTextOverlap);
            Config.DisableYAxes = XmlHelper.LoadElementBool(recorder, "DisableYAxes", Config.DisableYAxes);
            long lastTime = XmlHelper.LoadElementInt64(recorder, "LastKnownTime", -1);
            // Any stored value other than -1 turns SetLastKnownTime on, so saving the view again
            // keeps the time.
            Config.SetLastKnownTime = lastTime > -1;
            Config.AlwaysShowXAxis = XmlHelper.LoadElementBool(recorder, "AlwaysShowXAxis", Config.AlwaysShowXAxis);

            //GDI objects
            System.Xml.XmlNode GDI = recorder["GDI"];
            Config.BackgroundColor = XmlHelper.LoadElementColor(GDI, "BackgroundColor", Config.BackgroundColor);
            Config.BackColor = ColorBlendConverter.ConvertFromString(XmlHelper.LoadElementString(GDI, "GraphColor"));
            Config.GridColor = XmlHelper.LoadElementColor(GDI, "GridColor", Config.GridColor);
            // The minor grid colour defaults to the grid colour at alpha 150 when absent.
            Config.MinorGridColor = XmlHelper.LoadElementColor(GDI, "MinorGridColor", Color.FromArgb(150, Config.GridColor));
            Config.AxisColor = XmlHelper.LoadElementColor(GDI, "AxisColor", Config.AxisColor);
            for (int i = 0; i < Preferences.GraphMan.NrSignalColors; i++)
            {
                Config.SignalColors[i] = XmlHelper.LoadElementColor(GDI, "SignalColor_" + i.ToString(), Config.SignalColors[i]);
            }

            FontConverter fontConvert = new FontConverter();
            // Before version 5 the axis and legend fonts were FontConverter strings; later
            // versions use the helper with defaults and also carry TextFont.
            if (version < 5)
            {
                Config.AxisFont = (System.Drawing.Font)fontConvert.ConvertFromString(XmlHelper.LoadElementString(GDI, "AxisFont"));
                Config.LegendFont = (System.Drawing.Font)fontConvert.ConvertFromString(XmlHelper.LoadElementString(GDI, "LegendFont"));
            }
            else
            {
                Config.AxisFont = XmlHelper.LoadElementFont(GDI, "AxisFont", Config.AxisFont);
                Config.LegendFont = XmlHelper.LoadElementFont(GDI, "LegendFont", Config.LegendFont);
                Config.TextFont = XmlHelper.LoadElementFont(GDI, "TextFont", Config.TextFont);
            }

            UserInteractionSettings.LoadFromXml(recorder);
            printConfig.LoadFromXml(recorder);

            // Load xaxis
            System.Xml.XmlNode xAxis;
            // Before version 6 the XAxis element could sit at any depth, so any descendant is
            // accepted; later it must be a direct child.
            if (version < 6)
            {
                xAxis = recorder.SelectSingleNode("descendant::XAxis");
            }
            else
            {
                xAxis = recorder["XAxis"];
            }
            if (xAxis != null)
            {
                this.XAxis = Axis.LoadFromXml(xAxis, this, null, version) as XAxis;
            }

            // Load graphs.
            System.Xml.XmlNodeList graphNodes = recorder.SelectSingleNode("Graphs").ChildNodes;
            // Each child of Graphs is handed to Graph.LoadFromXml with this manager, in file
            // order.
            foreach (System.Xml.XmlNode graphNode in graphNodes)
            {
                Graph.LoadFromXml(this, graphNode, version);
            }

            //GDI creation
            using (Graphics gfx = this.CreateGraphics())
            {
                this.Gdi.CreateResources(this.graphManConfig, gfx, true);
            }

            // When LegendFormat is absent (-1), the ShowValuesInLegend element is read as an int
            // with default 1 and cast to LegendFormat.
            int legendFormat = XmlHelper.LoadElementInt(recorder, "LegendFormat", -1);
            Config.LegendFormat = (LegendFormat)(legendFormat == -1 ?
                XmlHelper.LoadElementInt(recorder, "ShowValuesInLegend", 1) :
                legendFormat);
            this.CustomLegend.SetFormatString(this.graphManConfig.LegendFormat == LegendFormat.Custom ? graphManConfig.CustomLegendString : null);
            this.CustomLegendTooltip.SetFormatString(graphManConfig.UseCustomTooltip ? graphManConfig.CustomTooltipString : null);

            DoLayout();

            // Set last time in commander
            if (Config.SetLastKnownTime)
            {
                // Without ICommandableView, a zoom-button axis is paused and its zoomed time scale
                // re-referenced to the saved ticks. Otherwise a TimeStampCommand is issued at the
                // saved local time minus half the zoomed range, centring it. Example: with a 10
                // minute range the command targets 5 minutes earlier.
                ICommandableView commandable = this as ICommandableView;
                if (commandable == null)
                {
                    IZoomButtonAxis axis = this.XAxis as IZoomButtonAxis;
                    if (axis == null)
                        return;
                    var scale = axis.ZoomedTimeScale;
                    if (scale == null) return;
                    this.Realtime = false;
                    scale.SetReferenceLocalTime(this, new DateTime(lastTime));
                    axis.ZoomedTimeScale = scale;
                }
                else
                {
                    ScaleTime scale = this.XAxis.ZoomedScale.Clone() as ScaleTime;
                    if (scale == null)
                        return;
                    DateTime loadAtUtcTime = new DateTime(lastTime).ToLocalTime();
                    var timeSpan = scale.Range.Range;
                    commandable.ExecuteCommand(new TimeStampCommand(loadAtUtcTime - new TimeSpan(timeSpan.Ticks / 2)));
                }
            }
        }

        /// <summary>
        /// Base hook that recognises no custom axes; subclasses can override it to build their own
        /// axis types.
        /// </summary>
        public virtual Axis LoadCustomAxis(XmlNode axisNode, int axisType, Graph graph, int version)
        {
            return null;
        }

        #endregion

        #region Toolbar
        /// <summary>
        /// Toolbar of the recorder.
        /// </summary>
        protected ToolStrip toolBar;
        /// <summary>
        /// Created in InitializeToolbar; UpdateToolBarButtons sets their enabled state, and
        /// EnableRealTimeGUIElements shows or hides the start and stop buttons.
        /// </summary>
        protected ToolStripButton btStartRealtime;
        protected ToolStripButton btStopRealtime;
        protected ToolStripButton btAutoColor;
        protected ToolStripButton btAutoScale;
        protected ToolStripButton btRestoreManualScale;
        protected ToolStripButton btZoomOut;
        protected ToolStripButton btZoomOutAll;
        protected ToolStripDropDownButton btOrientation;
        protected ToolStripButton btLegend;
        protected ToolStripButton btMarkerGrid;
        protected ToolStripButton btZoomBetweenMarkers;

        /// <summary>
        /// Initializes the toolbar for the recorder.
        /// </summary>
        protected virtual void InitializeToolbar()
        {
            // The toolbar is built undocked and without a parent; the first DoLayout docks it at
            // the top of mainPanel. Button images come from the shared large and small toolbar
            // image lists by index.
            this.toolBar = new ToolStrip();
            this.toolBar.Dock = DockStyle.None;
            this.toolBar.Location = new Point(0, 0);

            this.toolBar.ImageScalingSize = GdiResources.LargeToolbar.ImageSize;
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.AutoSize = true;

            this.toolBar.Visible = Config.ShowToolbar;
            this.toolBar.SizeChanged += new EventHandler(this.toolBar_SizeChanged);
            this.toolBar.Click += this.toolBar_Click;
            this.toolBar.MouseUp += this.toolBar_MouseUp;

            this.btStartRealtime = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_StartRealtime_Descr, GdiResources.LargeToolbar.Images[8], new EventHandler(this.OnStartRealtime));
            this.btStartRealtime.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btStopRealtime = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_StopRealtime_Descr, GdiResources.LargeToolbar.Images[9], new EventHandler(this.OnStopRealtime));
            this.btStopRealtime.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btAutoColor = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_AutoColor_Descr, GdiResources.LargeToolbar.Images[0], new EventHandler(this.OnAutoColor));
            this.btAutoColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btAutoScale = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_AutoScale_Descr, GdiResources.LargeToolbar.Images[1], new EventHandler(this.OnAutoScale));
            this.btAutoScale.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btZoomBetweenMarkers = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_ZoomBetweenMarkers, Resources.ZoomBetweenMarkers, new EventHandler(this.OnZoomBetweenMarkers));
            this.btZoomBetweenMarkers.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btRestoreManualScale = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_RestoreManual_Descr, GdiResources.LargeToolbar.Images[10], new EventHandler(this.OnRestoreManualScale));
            this.btRestoreManualScale.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btZoomOut = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_ZoomOut_Descr, GdiResources.LargeToolbar.Images[2], new EventHandler(this.OnZoomOut));
            this.btZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btZoomOutAll = (ToolStripButton)this.toolBar.Items.Add(Resources.Recorder_ZoomOutAll_Descr, GdiResources.LargeToolbar.Images[3], new EventHandler(this.OnZoomOutAll));
            this.btZoomOutAll.DisplayStyle = ToolStripItemDisplayStyle.Image;

            // The legend button image index is the LegendStyle value plus 22; OnLegendStyleChange
            // and UpdateToolBarButtons use the same offset.
            this.btLegend = new ToolStripButton(Resources.Recorder_Legend_Descr, GdiResources.LargeToolbar.Images[((int)Config.LegendStyle) + 22], new EventHandler(this.OnLegendStyleChange));
            this.btLegend.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBar.Items.Add(this.btLegend);
            this.btMarkerGrid = new ToolStripButton(Resources.Recorder_MarkerGrid_Descr, GdiResources.LargeToolbar.Images[26], new EventHandler(this.OnManualMarkerGridChange));
            this.btMarkerGrid.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBar.Items.Add(this.btMarkerGrid);
            // The orientation image index is the LayoutType value plus 4. Each dropdown item
            // carries its LayoutType in Tag for OnOrientationChange.
            this.btOrientation = new ToolStripDropDownButton(Resources.Recorder_Orientation_Descr, GdiResources.LargeToolbar.Images[((int)LayoutType) + 4]);
            this.btOrientation.DisplayStyle = ToolStripItemDisplayStyle.Image;
            ToolStripItem tt;
            tt = this.btOrientation.DropDownItems.Add(Resources.Recorder_LR, GdiResources.SmallToolbar.Images[0], new EventHandler(this.OnOrientationChange));
            tt.ImageScaling = ToolStripItemImageScaling.None;
            tt.Tag = LayoutType.LeftToRight;
            tt = this.btOrientation.DropDownItems.Add(Resources.Recorder_RL, GdiResources.SmallToolbar.Images[1], new EventHandler(this.OnOrientationChange));
            tt.Tag = LayoutType.RightToLeft;
            tt.ImageScaling = ToolStripItemImageScaling.None;
            tt = this.btOrientation.DropDownItems.Add(Resources.Recorder_TB, GdiResources.SmallToolbar.Images[2], new EventHandler(this.OnOrientationChange));
            tt.Tag = LayoutType.TopToBottom;
            tt.ImageScaling = ToolStripItemImageScaling.None;
            tt = this.btOrientation.DropDownItems.Add(Resources.Recorder_BT, GdiResources.SmallToolbar.Images[3], new EventHandler(this.OnOrientationChange));
            tt.Tag = LayoutType.BottomToTop;
            tt.ImageScaling = ToolStripItemImageScaling.None;
            this.toolBar.Items.Add(this.btOrientation);

            UpdateToolBarButtons();
        }

        /// <summary>
        /// Clicking the toolbar moves focus to the manager, like clicking inside it.
        /// </summary>
        private void toolBar_Click(object sender, EventArgs e)
        {
            if (!this.Focused)
                this.Focus();
        }

        private void toolBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Right clicks on the toolbar open the manager's general menu unless it is locked
            // without extra interaction rights.
            if (this.bLocked && !this.bAllowInteraction) { return; }
            if (e.Button == MouseButtons.Right)
            {
                OnShowPopup(this, toolBar.PointToScreen(new Point(e.X, e.Y)));
            }
        }

        private void toolBar_SizeChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Toggles on the requested mode, Realtime, through the same handlers as the toolbar
        /// buttons.
        /// </summary>
        internal void OnRealtime(object sender, EventArgs e)
        {
            if (Realtime)
            {
                OnStopRealtime(sender, e);
            }
            else
            {
                OnStartRealtime(sender, e);
            }
        }

        private void OnStartRealtime(object sender, EventArgs e)
        {
            //switch to real time
            UpdateLegends(1, 0, 0.0, false);
            Realtime = true;
        }

        private void OnStopRealtime(object sender, EventArgs e)
        {
            //switch to  manual
            Realtime = false;
            PositionGridMarkers();
        }

        private void OnAutoColor(object sender, EventArgs e)
        {
            AutoColorChannels();
        }

        private void OnZoomOut(object sender, EventArgs e)
        {
            ZoomOutOneLevel();
        }

        private void OnZoomOutAll(object sender, EventArgs e)
        {
            ZoomOutAll();
        }

        private void OnAutoScale(object sender, EventArgs e)
        {
            AutoScaleAll();
        }

        private void OnZoomBetweenMarkers(object sender, EventArgs e)
        {
            // Requires both grid markers, which LayoutMarker creates. Marker a is the one with the
            // earlier timestamp, and equal pixel positions give nothing to zoom.
            if (Graphs.Count == 0)
                return;

            Marker a, b;
            if (this.gridMarkers[0].Timestamp < this.gridMarkers[1].Timestamp)
            {
                a = this.gridMarkers[0];
                b = this.gridMarkers[1];
            }
            else
            {
                a = this.gridMarkers[1];
                b = this.gridMarkers[0];
            }

            if (a.xPixel == b.xPixel)
                return;


            // Marker pixels are turned into a zoom rectangle in the first graph's coordinates. The
            // origin is the inner rectangle's start less half the marker size; which marker starts
            // the range depends on the direction. When the markers already sit at the two ends of
            // the plot area, no zoom is done.
            Graph graph = this.Graphs[0];

            Rectangle rect;
            switch (LayoutType)
            {
                case LayoutType.LeftToRight:
                    {
                        int x = graph.rectInner.Left - a.MarkerBounds.Width / 2;
                        if (b.xPixel == graph.rectInner.Left && a.xPixel == graph.rectInner.Width + x)
                        {
                            //no zooming possible, we are already zoomed between this markers
                            return;
                        }
                        rect = new Rectangle(b.xPixel - x, graph.rectInner.Y,
                                             a.xPixel - b.xPixel, graph.rectInner.Height);
                    }
                    break;
                case LayoutType.RightToLeft:
                    {
                        int x = graph.rectInner.Left - a.MarkerBounds.Width / 2;
                        if (a.xPixel == graph.rectInner.Left && b.xPixel == graph.rectInner.Width + x)
                        {
                            //no zooming possible, we are already zoomed between this markers
                            return;
                        }
                        rect = new Rectangle(a.xPixel - x, graph.rectInner.Y,
                                             b.xPixel - a.xPixel, graph.rectInner.Height);
                    }
                    break;
                case LayoutType.TopToBottom:
                    {
                        int y = graph.rectInner.Top - a.MarkerBounds.Height / 2;
                        if (b.xPixel == graph.rectInner.Top && a.xPixel == graph.rectInner.Height + y)
                        {
                            //no zooming possible, we are already zoomed between this markers
                            return;
                        }
                        rect = new Rectangle(graph.rectInner.X, b.xPixel - y,
                                             graph.rectInner.Width, a.xPixel - b.xPixel);
                    }
                    break;
                case LayoutType.BottomToTop:
                    {
                        int y = graph.rectInner.Top - a.MarkerBounds.Height / 2;
                        if (a.xPixel == graph.rectInner.Top && b.xPixel == graph.rectInner.Height + y)
                        {
                            //no zooming possible, we are already zoomed between this markers
                            return;
                        }
                        rect = new Rectangle(graph.rectInner.X, a.xPixel - y,
                                             graph.rectInner.Width, b.xPixel - a.xPixel);
                    }
                    break;
                default:
                    return;
            }

            // Zooming the first graph moves the shared x axis for all graphs, and then every graph
            // is auto scaled to the new range.
            graph.ZoomIn(rect);
            AutoScaleAll();
        }

        private void OnRestoreManualScale(object sender, EventArgs e)
        {
            RestoreManualScale();
        }

        /// <summary>
        /// The chosen LayoutType comes from the item's Tag, and the dropdown image is updated with
        /// the same +4 offset.
        /// </summary>
        private void OnOrientationChange(object sender, EventArgs e)
        {
            ToolStripItem mnu = sender as ToolStripItem;
            if (mnu != null)
            {
                LayoutType = (LayoutType)mnu.Tag;
                btOrientation.Image = GdiResources.LargeToolbar.Images[((int)LayoutType) + 4];
            }
        }

        private void OnLegendStyleChange(object sender, EventArgs e)
        {
            // The style cycles from Transparent to Opaque, then to Invisible, then back to
            // Transparent; any other value restarts at Transparent.
            switch (Config.LegendStyle)
            {
                case LegendStyle.Transparent:
                    Config.LegendStyle = LegendStyle.Opaque;
                    break;
                case LegendStyle.Opaque:
                    Config.LegendStyle = LegendStyle.Invisible;
                    break;
                default:
                    Config.LegendStyle = LegendStyle.Transparent;
                    break;
            }
            btLegend.Image = GdiResources.LargeToolbar.Images[((int)Config.LegendStyle) + 22];
            DoLayout();
            InvalidateLegends();
        }

        private void OnManualMarkerGridChange(object sender, EventArgs e)
        {
            // The manual flag only matters in Manual mode, where DoLayout's visibility rule reads
            // it.
            this.bManualMarkerGridVisible = !this.bManualMarkerGridVisible;
            this.DoLayout();
        }

        /// <summary>
        /// Updates the toolbar buttons.
        /// </summary>
        public virtual void UpdateToolBarButtons()
        {
            // The marker grid button is visible only in Manual mode, and its image (27 or 26)
            // reflects the manual flag. A locked manager without extra rights disables the whole
            // toolbar and zoom buttons and returns.
            this.btMarkerGrid.Visible = (this.markerGridVisibility == MarkerGridVisibility.Manual);
            this.btMarkerGrid.Image = GdiResources.LargeToolbar.Images[this.bManualMarkerGridVisible ? 27 : 26];
            if (this.bLocked && !this.bAllowInteraction)
            {
                toolBar.Enabled = false;
                if (this.splitContainer != null)
                {
                    this.splitContainer.HorizontalButtons.Enabled = false;
                    this.splitContainer.VerticalButtons.Enabled = false;
                }
                return;
            }

            // bIgnoreLayout is held while buttons change, so the enable and image changes do not
            // trigger WinForms relayouts of the manager.
            this.bIgnoreLayout = true;
            if (toolBar != null)
            {
                toolBar.Enabled = true;
                if (this.splitContainer != null)
                {
                    this.splitContainer.HorizontalButtons.Enabled = true;
                    this.splitContainer.VerticalButtons.Enabled = true;
                }
                // With no graphs, every action button is disabled, but the orientation and legend
                // images are still refreshed.
                if (Graphs.Count > 0)
                {
                    btStartRealtime.Enabled = !Realtime;
                    btStopRealtime.Enabled = Realtime;
                    btAutoColor.Enabled = true;
                    btAutoScale.Enabled = true;
                    btZoomOut.Enabled = IsZoomed;
                    btZoomOutAll.Enabled = CanZoomOutAll();
                    btRestoreManualScale.Enabled = IsManualScaled;
                    this.btZoomBetweenMarkers.Enabled = !this.Realtime;
                    btOrientation.Enabled = !bLocked;
                    btOrientation.Image = GdiResources.LargeToolbar.Images[((int)this.LayoutType) + 4];
                    this.btLegend.Enabled = !this.bLocked;
                    this.btLegend.Image = GdiResources.LargeToolbar.Images[((int)this.Config.LegendStyle) + 22];
                }
                else
                {
                    btStartRealtime.Enabled = false;
                    btStopRealtime.Enabled = false;
                    btAutoColor.Enabled = false;
                    btAutoScale.Enabled = false;
                    btZoomOut.Enabled = false;
                    btZoomOutAll.Enabled = false;
                    btRestoreManualScale.Enabled = false;
                    this.btZoomBetweenMarkers.Enabled = false;
                    btOrientation.Enabled = false;
                    btOrientation.Image = GdiResources.LargeToolbar.Images[((int)this.LayoutType) + 4];
                    this.btLegend.Enabled = false;
                    this.btLegend.Image = GdiResources.LargeToolbar.Images[((int)this.Config.LegendStyle) + 22];
                }
            }
            this.bIgnoreLayout = false;
        }
        #endregion

        #region Markers

        /// <summary>
        /// Forces the legend to update at the next marker position change.
        /// </summary>
        public bool ForceUpdateLegend;

        /// <summary>
        /// Indicates whether grid markers are allowed
        /// </summary>
        public bool AllowGridMarkers
        {
            get { return this.bAllowGridMarkers; }
            set { this.bAllowGridMarkers = value; }
        }

        /// <summary>
        /// Gets the visible marker under the given point.
        /// </summary>
        /// <param name="p">Point in client coordinates.</param>
        /// <returns>Returns the first marker under the given point.</returns>
        public Marker GetMarker(Point p, GraphContent content)
        {
            // Grid markers are checked before custom markers, so a grid marker wins where both
            // overlap; only visible markers count.
            foreach (Marker m in this.gridMarkers)
            {
                if (m == null) continue;
                if (m.Visible && m.IsOnMarker(p, content))
                    return m;
            }
            foreach (Marker m in customMarkers)
            {
                if (m == null) continue;
                if (m.Visible && m.IsOnMarker(p, content))
                    return m;
            }
            return null;
        }

        /// <summary>
        /// Is used to retrieve the marker that has to move in while dragging another (if the grid markers are coupled)
        /// </summary>
        /// <param name="dragMarker"></param>
        /// <returns></returns>
        public Marker GetCoupledMarker(Marker dragMarker)
        {
            // Returns the first visible grid marker other than the dragged one; with two grid
            // markers this is simply the other marker.
            foreach (Marker m in gridMarkers)
            {
                if (m != null && m.Visible && m != dragMarker)
                    return m;
            }
            return null;
        }

        /// <summary>
        /// Shows or hides the grid markers.
        /// </summary>
        protected void ShowGridMarkers(bool bFirstVisible, bool bNextVisible, bool bForce)
        {
            // With grid markers disallowed all are hidden. Markers follow pixels while live, on
            // PLR length axes, or when AttachMarkersToXAxis is off; otherwise they follow axis
            // positions. Unless forced, nothing happens when the first marker already matches.
            if (!AllowGridMarkers)
                bFirstVisible = false;
            if (this.gridMarkers[0] == null)
                return;

            bool bPixelBound = true;
            if (!Realtime && !(this.XAxis is PlrLengthAxis) && this.Config.AttachMarkersToXAxis)
                bPixelBound = false;

            if (!bForce && this.gridMarkers[0].Visible == bFirstVisible && this.gridMarkers[0].PixelBound == bPixelBound)
                return;

            // The first time markers appear they are placed at a quarter and three quarters of the
            // width (or height). Example: width 800 gives 200 and 600.
            if (bFirstVisible && bGridMarkersFirstTimeVisible)
            {
                bGridMarkersFirstTimeVisible = false;
                this.gridMarkers[0].xPixel = IsLayoutHorizontal ? this.Width / 4 : this.Height / 4;
                if (this.gridMarkers.Length > 1)
                {
                    this.gridMarkers[1].xPixel = IsLayoutHorizontal ? 3 * this.Width / 4 : 3 * this.Height / 4;
                }
            }

            for (int i = 0; i < this.gridMarkers.Length; i++)
            {
                Marker m = this.gridMarkers[i];
                // The second marker needs both flags, while the first needs only bFirstVisible.
                // Hiding X1 resets the legends to the no-marker state with -1.
                m.Visible = (i == 0 ? bFirstVisible : bFirstVisible & bNextVisible);
                m.UpdatePosition(true);
                m.PixelBound = bPixelBound;

                if (m.Name == "X1" && !m.Visible)
                {
                    UpdateLegends(-1, false);
                }
            }

            markerGrid.UpdateAllData(false);
        }

        /// <summary>
        /// Position the grid markers on the left and right positions
        /// </summary>
        public void PositionGridMarkers()
        {
            // Only when AnchorMarkersOnLeftRightPosition is set: X1 goes to pixel 0 and X2 to the
            // full width (or height), and the grid data is refreshed.
            if (!this.Config.AnchorMarkersOnLeftRightPosition)
                return;
            if (this.gridMarkers.Length > 0 && this.gridMarkers[0] != null)
            {
                this.gridMarkers[0].xPixel = 0;
                this.gridMarkers[0].UpdatePosition(true);
            }
            if (this.gridMarkers.Length > 1 && this.gridMarkers[1] != null)
            {
                this.gridMarkers[1].xPixel = IsLayoutHorizontal ? this.Width : this.Height;
                this.gridMarkers[1].UpdatePosition(true);
            }
            markerGrid.UpdateAllData(false);
        }

        /// <summary>
        /// Creates and positions the markers.
        /// </summary>
        protected void LayoutMarker()
        {
            // X1 and X2 are created on the first layout, visible only when not live and allowed,
            // and subscribe to position changes. Afterwards every layout repositions all grid and
            // custom markers against the new geometry.
            if (gridMarkers[0] == null)
            {
                bool bVisibility = (!Realtime && this.AllowGridMarkers);
                Marker mX1 = new Marker(this, "X1");
                mX1.CustomCursor = GdiResources.cursors[7];
                mX1.PositionChanged += OnMarkerPositionChanged;
                mX1.Visible = bVisibility;
                gridMarkers[0] = mX1;

                Marker mX2 = new Marker(this, "X2");
                mX2.CustomCursor = GdiResources.cursors[8];
                mX2.PositionChanged += OnMarkerPositionChanged;
                mX2.Visible = bVisibility;
                gridMarkers[1] = mX2;

            }
            foreach (Marker m in gridMarkers)
            {
                m.UpdatePosition(true);
            }

            foreach (Marker m in customMarkers)
            {
                m.UpdatePosition(true);
            }

        }

        /// <summary>
        /// X1 drives legend slot 0 and consumes the one-shot ForceUpdateLegend flag. X2 updates
        /// slot 1 only when a custom legend or tooltip generator can show it. The marker grid
        /// receives the marker's index in gridMarkers.
        /// </summary>
        private void OnMarkerPositionChanged(Marker marker, int xPixel, long timestamp, double scalePos, bool bInteractive)
        {
            if (marker.Name == "X1")
            {
                UpdateLegends(0, timestamp, scalePos, ForceUpdateLegend);
                ForceUpdateLegend = false;
            }
            else if (marker.Name == "X2")
            {
                if (CustomLegend.IsValid || CustomLegendTooltip.IsValid)
                {
                    UpdateLegends(1, timestamp, scalePos, ForceUpdateLegend);
                }
            }

            if (this.IsMarkerGridVisible)
            {
                markerGrid.UpdateMarkerData(Array.IndexOf(gridMarkers, marker), timestamp, scalePos);
            }
        }

        /// <summary>
        /// Negative pixels (the -1 and -2 sentinels) pass through unchanged. Other values are
        /// shifted from manager coordinates into the first graph's content coordinates before
        /// conversion to time and scale position.
        /// </summary>
        public void UpdateLegends(int xPixel, bool force)
        {
            if (this.LegendStyle == LegendStyle.Invisible)
                return;
            if (xAxis == null)
                return;
            if (xPixel >= 0 && Graphs.Count > 0)
            {
                if (IsLayoutHorizontal)
                    xPixel -= Graphs[0].content.Left;
                else
                    xPixel -= Graphs[0].content.Top;
            }

            long time;
            double pos;
            xAxis.PixelToScalePosition(xPixel, out time, out pos);
            UpdateLegends(0, time, pos, force);
        }

        /// <summary>
        /// Updates legends for tooltips for markers.
        /// </summary>
        /// <param name="markerIndex"></param>
        /// <param name="timestamp"></param>
        /// <param name="scalePos"></param>
        /// <param name="force"></param>
        protected void UpdateLegends(int markerIndex, long timestamp, double scalePos, bool force)
        {
            // Skipped while the effective style is Invisible; each graph's legend gets the marker
            // slot, time and position.
            if (this.LegendStyle == LegendStyle.Invisible)
                return;

            foreach (Graph graph in this.Graphs)
            {
                if (graph.legend != null)
                {
                    graph.legend.UpdateLegend(markerIndex, timestamp, scalePos, force);
                }
            }
        }

        /// <summary>
        /// Only visible markers are refreshed, and with false instead of the true passed by layout
        /// and zoom code.
        /// </summary>
        public void RefreshMarkers()
        {
            foreach (Marker marker in this.gridMarkers)
            {
                if (marker != null && marker.Visible)
                {
                    marker.UpdatePosition(false);
                }
            }
            foreach (Marker m in customMarkers)
            {
                if (m != null && m.Visible)
                {
                    m.UpdatePosition(false);
                }
            }
        }
        #endregion

        #region Legends
        /// <summary>
        /// Stores the format and, only while the X1 marker exists but is hidden, resets legends to
        /// names (-1) or values (-2). The legend generator's format string is not changed here;
        /// OnLegendFormat and Config do that.
        /// </summary>
        public LegendFormat LegendFormat
        {
            get { return graphManConfig.LegendFormat; }
            set
            {
                graphManConfig.LegendFormat = value;
                Marker marker = gridMarkers[0];
                if (marker != null && !marker.Visible)
                {
                    if (value == LegendFormat.Names)
                    {
                        UpdateLegends(-1, false);
                    }
                    else if (value == LegendFormat.NamesAndValues || value == LegendFormat.Custom)
                    {
                        UpdateLegends(-2, false);
                    }
                }
            }
        }

        public LegendStyle LegendStyle
        {
            get
            {
                // counterRT is above zero whenever any SuspendRealTime is outstanding, such as
                // during a layout, a drag or a splitter move; the properties dialog is excluded so
                // it shows the real style.
                if (this.Config.LegendStyle == LegendStyle.Invisible
                    && this.counterRT > 0
                    && !this.bPropertiesShown) //always show transparent legends while dragging or resizing
                {
                    return LegendStyle.Transparent;
                }
                return this.Config.LegendStyle;

            }
        }

        /// <summary>
        /// The bottom panel containing the markers and grid.
        /// </summary>
        public MarkerGrid MarkerGrid
        {
            get { return this.markerGrid; }

        }


        #endregion

        #region CustomMarkers
        /// <summary>
        /// Names are not checked for uniqueness; GetCustomMarker returns the first marker with a
        /// matching name. Removal and Dispose both dispose custom markers.
        /// </summary>
        public Marker AddCustomMarker(string name)
        {
            Marker marker = new Marker(this, name);
            customMarkers.Add(marker);
            return marker;
        }

        public Marker GetCustomMarker(string name)
        {
            return customMarkers.Find(m => m.Name == name);
        }

        public void RemoveCustomMarker(Marker customMarker)
        {
            customMarkers.Remove(customMarker);
            customMarker.Dispose();
        }
        #endregion

        #region Grapmanager OverlayManager

        /// <summary>
        /// Manager of the overlay windows.
        /// </summary>
        protected OverlayWindowManager overlayManager;

        /// <summary>
        /// Delegates to the overlay manager, which is created in the constructor and set to null on
        /// disposal.
        /// </summary>
        public OverlayWindow CreateOverlayWindow(Rectangle overlayRect, PaintEventHandler paintHandler, int zLevel = 0)
        {
            return overlayManager.CreateOverlayWindow(overlayRect, paintHandler, zLevel);
        }

        #endregion

        #region RubberBandManager

        /// <summary>
        /// The band colour contrasts with the first gradient colour (white on black, black
        /// otherwise), is passed through PrintHelper.EnsureVisibility, and is drawn 2 pixels wide
        /// on the overlay manager.
        /// </summary>
        public qualelia.Utility.RubberBand CreateRubberBand(Rectangle bounds, Point origin)
        {
            Color backColor = this.Config.BackColor.Colors[0];
            Color color = backColor.ToArgb() == Color.Black.ToArgb() ? Color.White : Color.Black;
            Color transColour = PrintHelper.EnsureVisibility(color, backColor);
            return new qualelia.Utility.RubberBand(overlayManager, bounds, origin, transColour, 2);
        }

        #endregion

        /// <summary>
        /// Updates the always visible legends if neccesary 
        /// </summary>
        protected void InvalidateLegends()
        {
            // Repaints each graph's legend without repainting its children; graphs without a
            // legend are skipped.
            foreach (Graph graph in Graphs)
            {
                graph.legend?.Invalidate(false);
            }
        }

        #region IdleTimer
        /// <summary>
        /// Timer that switches back to real time after being idle.
        /// </summary>
        private System.Windows.Forms.Timer idleTimer;

        /// <summary>
        /// Starts the idle timer
        /// </summary>
        private void StartIdleTimer()
        {
            // A MaxIdleTime of zero and analyzer mode both disable the idle return to live. The
            // timer is created lazily on first use and checks once per second.
            if (this.graphManConfig.MaxIdleTime.TotalSeconds == 0) return;
            if (AnalyzerMode) return;
            if (idleTimer == null)
            {
                idleTimer = new System.Windows.Forms.Timer();
                idleTimer.Interval = 1000; //one second
                idleTimer.Tick += new EventHandler(idleTimer_Tick);
            }
            idleTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the idle timer
        /// </summary>
        private void StopIdleTimer()
        {
            if (idleTimer != null)
            {
                idleTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Each tick compares the idle seconds from IdleTimer.GetIdleSeconds with MaxIdleTime and
        /// requests real time when exceeded. Example: with 30 seconds configured, a tick at 31 idle
        /// seconds switches to live, and the Realtime setter then stops the timer.
        /// </summary>
        void idleTimer_Tick(object sender, EventArgs e)
        {
            if (bDisposed) return;
            if (IdleTimer.GetIdleSeconds() > this.graphManConfig.MaxIdleTime.TotalSeconds)
            {
                Realtime = true;
            }
        }
        #endregion

        #region View stuff

        /// <summary>
        /// Hosts embed mainPanel, which holds the toolbar and split container, not the manager
        /// control itself.
        /// </summary>
        public Control MainControl
        {
            get { return mainPanel; }
        }

        private string viewName;
        public string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                viewName = value;
            }
        }

        public virtual string ViewType
        {
            get
            {
                return PluginViewType;
            }
        }

        public bool CanClose
        {
            get { return true; }
        }

        public SortedDictionary<string, EventHandler> ContextMenuEntries
        {
            get { return null; }
        }
        /// <summary>
        /// Play is only changed, and only reported as true, while a graph is selected.
        /// </summary>
        public void GraphSetPlay(bool play)
        {
            if (this.SelectedGraph != null)
                this.Realtime = play;
        }
        public bool GraphGetPlay()
        {
            return this.SelectedGraph != null && this.Realtime;
        }
        public void GraphAutoColor()
        {
            AutoColorChannels();
        }
        public void GraphAutoScale()
        {
            AutoScaleAll();
        }
        public void GraphZoomOut(bool all)
        {
            if (all)
                ZoomOutAll();
            else
                ZoomOutOneLevel();
        }

        /// <summary>
        /// Reassigning Config to itself runs the full Config setter, which rebuilds GDI, layout,
        /// legends and the idle timer.
        /// </summary>
        public bool ShowToolbar
        {
            set { Config.ShowToolbar = value; Config = Config; }
        }

        /// <summary>
        /// The parent window is not used; the dialog opens for the manager itself as data source.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            OnShowProperties(this, EventArgs.Empty);
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        private ToolTip toolTip;
        public ToolTip ToolTip { get { return toolTip; } }
        /// <summary>
        /// The tooltip shows immediately, without fading or animation.
        /// </summary>
        protected void CreateTooltip()
        {
            toolTip = new ToolTip();
            toolTip.InitialDelay = 0;
            toolTip.AutoPopDelay = 0;
            toolTip.UseFading = false;
            toolTip.UseAnimation = false;
        }

        public bool AllowInteraction
        {
            // Always true when unlocked; when locked it depends on bAllowInteraction. The setter
            // refreshes the toolbar and the marker grid.
            get { return bAllowInteraction || !bLocked; }
            set { bAllowInteraction = value; UpdateToolBarButtons(); this.markerGrid?.SetAllowInteraction(this.AllowInteraction); }
        }

        private bool bAllowInteraction = true;

        public bool AllowChangeSignals
        {
            // An unlocked manager always allows signal changes; a locked one needs both
            // interaction rights and the user setting.
            get { return !Locked || (bAllowInteraction && UserInteractionSettings.AllowChangeSignals); }
        }
        #endregion

        #region printing
        /// <summary>
        /// Ratio between printed and screen size along the stacking direction, set by PrintTo and
        /// exposed as PrintScale.
        /// </summary>
        private float scaleFactor;
        public float PrintScale { get { return scaleFactor; } }

        /// <summary>
        /// Empty print rectangles are ignored. Forced graph sizes are multiplied by scaleFactor for
        /// the print layout and restored at the end; example: 200 at factor 1.5 prints as 300.
        /// Background, graphs, grid markers and the x axis are drawn in that order.
        /// </summary>
        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            if (printRect.Height <= 0 || printRect.Width <= 0)
                return;
            CreatePrintResources(printGfx);
            Bounds = printRect;
            scaleFactor = IsLayoutHorizontal ? (float)Height / (float)((Control)this).Height : (float)Width / (float)((Control)this).Width;

            var savedHeights = ScaleFixedHeights(scaleFactor);

            InternalLayout(printGfx);
            printGfx.FillRectangle(Gdi.brushBackground, printRect);
            foreach (var graph in this.Graphs)
            {
                graph.Print(printGfx);
            }
            for (int i = 0; i < gridMarkers.Length; ++i)
            {
                if (gridMarkers[i] != null)
                {
                    // Draw the marker
                    gridMarkers[i].Print(printGfx);
                }
            }
            if (this.XAxis != null)
            {
                this.XAxis.Print(printGfx);
            }

            RestoreFixedHeights(savedHeights);
        }

        /// <summary>
        /// After printing, the screen GDI resources are rebuilt and a layout restores screen
        /// geometry.
        /// </summary>
        protected override void PostPrint()
        {
            base.PostPrint();
            RestoreResources();
            DoLayout();
        }

        /// <summary>
        /// Works on a clone of Config, so the screen settings stay untouched. The chart colour
        /// fills both stops of a two-stop blend, giving a solid fill, and every signal colour is
        /// adjusted to stay visible on it. Graph contents then pick up the print resources.
        /// </summary>
        private void CreatePrintResources(Graphics printGfx)
        {
            PrefGraphMan prefPrint = Config.Clone();
            prefPrint.BackgroundColor = this.printConfig.BackColor;
            prefPrint.BackColor = new ColorBlend(2);
            prefPrint.BackColor.Colors[0] = this.printConfig.ChartColor;
            prefPrint.BackColor.Colors[1] = this.printConfig.ChartColor;
            prefPrint.BackColor.Positions[0] = 0f;
            prefPrint.BackColor.Positions[1] = 1f;
            prefPrint.AxisColor = printConfig.AxisColor;
            prefPrint.GridColor = printConfig.GridLinesColor;
            prefPrint.MinorGridColor = printConfig.MinorGridLinesColor;
            for (int i = 0; i < prefPrint.SignalColors.Length; i++)
            {
                prefPrint.SignalColors[i] = PrintHelper.EnsureVisibility(prefPrint.SignalColors[i],
                    printConfig.ChartColor);
            }
            Gdi.CreateResources(prefPrint, printGfx, printConfig.AllowTransparent);

            foreach (Graph g in Graphs)
            {
                g.content.UpdateGdiResources();
            }
        }

        /// <summary>
        /// Rebuilds screen resources from Config with transparency allowed and lets each graph
        /// content refresh its cached GDI objects.
        /// </summary>
        private void RestoreResources()
        {
            using (Graphics gfx = this.CreateGraphics())
            {
                Gdi.CreateResources(Config, gfx, true);
            }
            foreach (Graph g in Graphs)
            {
                g.content.UpdateGdiResources();
            }
        }

        /// <summary>
        /// Saves every graph's forced size, zeros included, in list order so RestoreFixedHeights
        /// can restore by index. The graph list must not change between the two calls.
        /// </summary>
        private List<int> ScaleFixedHeights(float scaleFactor)
        {
            List<int> fixedHeights = new List<int>(Graphs.Count);
            foreach (var g in Graphs)
            {
                fixedHeights.Add(g.forcedHeight);
                if (g.forcedHeight > 0)
                    g.forcedHeight = (int)(g.forcedHeight * scaleFactor);
            }
            return fixedHeights;
        }

        private void RestoreFixedHeights(List<int> savedHeights)
        {
            for (int i = 0; i < savedHeights.Count; i++)
                Graphs[i].forcedHeight = savedHeights[i];
        }

        #endregion

        /// <summary>
        /// Show or hide wait icon for time axis zoom buttons
        /// </summary>
        public void SetWaitIndicator(bool wait, bool force)
        {
            // The same guards as LayoutXAxisZoomButtons: only an IZoomButtonAxis with buttons
            // enabled shows the wait icon, on the button set of the current orientation.
            if (splitContainer == null || !(this.XAxis is IZoomButtonAxis))
                return;
            if (!(this.XAxis as IZoomButtonAxis).ZoomButtonOptions.Enabled)
                return;

            if (IsLayoutHorizontal)
            {
                splitContainer.HorizontalButtons.SetWaitIndicator(wait, force);
            }
            else
            {
                splitContainer.VerticalButtons.SetWaitIndicator(wait, force);
            }
        }

        /// <summary>
        /// Shared invariant number format, independent of the user's culture.
        /// </summary>
        public static System.Globalization.NumberFormatInfo NI = System.Globalization.NumberFormatInfo.InvariantInfo;
    }
}
