/*
 * Shows a main spectrum or cycle graph (Manager) above a scrollable stack of slave graphs
 * (AllSlavesManager) inside a split container, with a toolbar whose buttons act on whichever graph
 * is currently selected. Live data comes in through AdvanceTime and AdvanceInspectraTime; offline
 * data arrives as a Results collection. Both are fed into the main manager's curves and then
 * passed on to the slaves. For online hosts a 250 ms timer polls the host's server-connected
 * service and the curve activity, and runs the connect, disconnect, start and stop handlers under
 * locks it shares with LoadFromXml and OnChannelsUpdated. Selection is kept so that, where
 * possible, exactly one visible graph is selected, and the toolbar state is recomputed from that
 * graph. The properties dialog, XML persistence and the many interface accessors mostly delegate
 * to the main manager's sub-managers (AcManager, AbManager, MarkerManager, ZoneManager,
 * LayoutManager).
 */
namespace qualelia.View.FFT
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Xml;
    using System.Linq;
    using System.Diagnostics;
    using qualelia.Data;
    using qualelia;
    using qualelia.Utility;
    using qualelia.Client;
    using Client.View;
    using qualelia.FFT.Managed;
    using qualelia.View.Utility;
    using qualelia.DAL;
    using System.Globalization;
    using qualelia.View.FFT.LayoutControls;
    using qualelia.View.FFT.Properties;
    using qualelia.Logging;
    using qualelia.Client.Data;
    using cytaRio.Shared.Inspectra;

    public partial class FFTView : CustomPrintControlChild, IMultiSourceView, IView, IInnerView, IDisplayResultsView, IInspectraView, IViewWithProperties2, IViewWithProperties, IObservedFFT, ILicensedOptionsView, IFFTViewBackwards, IMaxMemorySignal
    {
        /// <summary>
        /// ViewType returns this constant when Mode is FFT (or any alias of FFT) and the Cycle
        /// constant otherwise.
        /// </summary>
        public static string PluginViewTypeFFT = "FFTView";
        public static string PluginViewTypeCycle = "CycleView";

        private ToolStrip toolbar;
        /// <summary>
        /// One-shot timer, 350 ms, started by the add-slave buttons. Its Tick handler disables it
        /// again straight away and opens the properties of the slave kind recorded in
        /// slaveTypeToAdd.
        /// </summary>
        private Timer addSlaveTimer;
        /// <summary>
        /// Written by BtnAddSliceSlave, BtnAddScatterSlave and BtnAddConfigDisplaySlave and read
        /// only by addSlaveTimer_Tick. It picks which slave list the tick looks in.
        /// </summary>
        private Type slaveTypeToAdd;
        private DelayProvider provider;
        private IViewHost3 host;
        private bool bPlr;
        /// <summary>
        /// Set once from the constructor argument. When true, the server poll timer is never
        /// started, IsServerConnected and IsServerRunning always report true, and AdvanceTime only
        /// moves markers.
        /// </summary>
        private bool bOffline;
        private Timer checkConnectedToServerTimer;
        /// <summary>
        /// Guards the connected/running transition logic, so the poll tick and OnChannelsUpdated
        /// never run the started/stopped handlers at the same time.
        /// </summary>
        private object checkConnectedToServerLockObject;
        /// <summary>
        /// Last connection state seen by the poll tick. The handlers and events fire only when
        /// ServerConnected() differs from this value, so each change is reported once.
        /// </summary>
        private bool serverConnected;
        private bool serverRunning;
        /// <summary>
        /// True after the pause manager asked for a pause in AdvanceTime, until it asks to resume.
        /// While true, AdvanceInspectraTime only records the time and advances nothing.
        /// </summary>
        private bool wasPaused;
        /// <summary>
        /// Serialises AdvanceInspectraTime, which may be entered concurrently, so prevRefInspectra
        /// is read and written atomically with the advance.
        /// </summary>
        private object lockObjectAdvanceTime;
        private Manager manager;
        private AllSlavesManager allSlavesManager;
        private qualelia.Utility.OverlayWindowManager overlayWindowManager;
        private ManualScrollPanel allSlavesScrollPanel;
        private AllSlavesControl allSlavesControl;
        private FFTViewSplitContainer splitContainer;
        public bool DisposingOrDisposed;
        private bool active;
        private ToolStripButton btnAutoColor;
        private ToolStripButton btnAutoScaleAll;
        private ToolStripButton btnZoomUndo;
        private ToolStripButton btnZoomClear;
        private ToolStripButton btnPlay;
        private ToolStripButton btnPause;
        private ToolStripButton btnManualScale;
        private ToolStripButton btnResetData;
        private ToolStripButton btnAdaptPlanes;
        private ToolStripDropDownButton btnIsometry;
        private CheckedToolStripSplitButton btnMarkers;
        private ToolStripTextBox markerMultiplierTextBox;
        private ToolStripDropDownButton btnSlaves;
        private ToolStripMenuItem menuItemSpectrumGraph;
        private ToolStripMenuItem menuItemSpectrumTable;
        private ToolStripMenuItem menuItemTimeGraph;
        private ToolStripMenuItem menuItemTimeTable;
        private ToolStripMenuItem menuItemShowMainWindow;
        private ToolStripMenuItem menuItemConfigDisplay;
        private ToolStripButton btnOrder;
        private ToolStripMenuItem deletableMenuItem;
        private bool bLocked;
        private bool bHidden;
        private bool bDrag;
        /// <summary>
        /// Records whether the view was playing when a pan/zoom drag began, so HandleEndDrag
        /// resumes playback only in that case and leaves a view the user had paused still paused.
        /// </summary>
        private bool bDragPlay;
        /// <summary>
        /// Held for the whole of LoadFromXml and by the poll tick before it takes the connection
        /// lock. A tick therefore never sees a half-loaded set of curves.
        /// </summary>
        private object loadFromXMLLockObject;
        private ViewPropertiesForm propForm;
        /// <summary>
        /// Settings snapshots taken when the properties dialog opens. They are non-null only while
        /// ShowProperties is running, and OnApplyProperties edits them in place.
        /// </summary>
        private ManagerSettings managerSettingsForProperties;
        private List<SlaveManagerSettingsBase> slaveManagerSettingsForProperties;
        /// <summary>
        /// Cleared by Prop_Save and consumed by OnApplyProperties, which runs one general layout of
        /// the split container when the flag is still set at apply time.
        /// </summary>
        public bool DoGeneralLayoutForProperties;
        private OfflineResultCollection results;
        /// <summary>
        /// Set when Results arrive while the view is paused. RefreshResultsAfterPause then does the
        /// single deferred refresh and clears it.
        /// </summary>
        private bool bRefreshResultAfterPause;
        /// <summary>
        /// Time reference of the normal channels. Reset to -1 on a pause-manager resume so that any
        /// incoming Inspectra time counts as newer.
        /// </summary>
        private long prevRef = -1;
        /// <summary>
        /// Starts at -1 so the first Inspectra time of 0 or more is accepted. Afterwards only
        /// strictly larger times advance anything.
        /// </summary>
        private long prevRefInspectra = -1;
        /// <summary>
        /// Slice/scatter entries, their separators and the two add entries, rebuilt on every
        /// opening of the slaves drop-down. They are tracked here so they can be removed, unhooked
        /// and finally disposed.
        /// </summary>
        private List<ToolStripItem> menuItemsBtnSlavesDynamic = new List<ToolStripItem>();
        private string name = "";
        private TimeSpan updateTime = TimeSpan.FromMilliseconds(50);
        /// <summary>
        /// Never reassigned in this class, so ContourLicensed always reports the initial value.
        /// </summary>
        private bool bContourLicensed = true;
        private bool showGrippers = true;

        /// <summary>
        /// Construction order matters. Mode must be set before InitToolbar, because the toolbar
        /// items depend on it. The manager and slave manager must exist before Active and
        /// SetSelectedGraph are used, since both touch them. The scroll panel is initialised with
        /// the slave manager before the split container receives it, and only then are its events
        /// subscribed.
        /// </summary>
        public FFTView(bool bPlrHost, bool bOfflineHost, ViewMode mode, IViewHost3 h)
        {
            Mode = mode;
            // The default view name is the localized FFT or cycle caption; the host can later
            // replace it through ViewName.
            name = (Mode == ViewMode.FFT ? Resources.FFTview : Resources.CycleView);
            bPlr = bPlrHost;
            bOffline = bOfflineHost;
            host = h;

            // The split container owns the visible layout (it is what MainControl returns). It is
            // also set as the print parent, so printing goes through it rather than through this
            // control.
            splitContainer = new FFTViewSplitContainer(this); 
            SetPrintParent(splitContainer);
            loadFromXMLLockObject = new object();
            overlayWindowManager = new qualelia.Utility.OverlayWindowManager(this);
            AllowDrop = true;

            //create the toolbar
            toolbar = new ToolStrip();
            InitToolbar();
            Controls.Add(toolbar);

            //create the Dataprovider
            provider = new DelayProvider(h);

            manager = new Manager(this, bPlrHost);
            allSlavesScrollPanel = new ManualScrollPanel(splitContainer);
            allSlavesManager = new AllSlavesManager(this, allSlavesScrollPanel, bPlrHost, false);
            // The two axis managers point at each other so that a zoom on the main base axis is
            // mirrored on the spectrum slave and the other way round.
            manager.AbManager.OtherZoomSynchronizationSide = allSlavesManager.SpectrumManager.AbManager;
            allSlavesManager.SpectrumManager.AbManager.OtherZoomSynchronizationSide = manager.AbManager;
            lockObjectAdvanceTime = new object();
            // Polls four times a second. Only online hosts start it, because offline hosts treat
            // the server as always connected and running.
            checkConnectedToServerTimer = new Timer();
            checkConnectedToServerTimer.Tick += CheckDataServer_tick;
            checkConnectedToServerTimer.Interval = 250;
            checkConnectedToServerLockObject = new object();
            if (!OfflineHost)
                checkConnectedToServerTimer.Start();
            // The slave manager learns of connect/disconnect through this view's events.
            // CustomDispose removes these same handlers; delegate equality compares target and
            // method, so new EventHandler instances unsubscribe correctly.
            this.ServerConnectedEvent += new EventHandler(AllSlavesManager.OnServerConnectedEvent);
            this.ServerDisconnectedEvent += new EventHandler(AllSlavesManager.OnServerDisconnectedEvent);
            allSlavesManager.ManagerUpdated(new ManagerUpdatedObject(true), false); //get the parameters right when all slaves are created

            // Starts inactive: the toolbar is disabled, the sub-controls are hidden and the marker
            // manager is reset until the host activates the view.
            Active = false;

            // RaiseBeginDrag and RaiseEndDrag loop back into this view, so any pan/zoom drag
            // pauses live updating for its duration.
            this.BeginDrag += this.HandleBeginDrag;
            this.EndDrag += this.HandleEndDrag;

            SetSelectedGraph(manager);
            UpdateTextboxAndMultiplierInToolbar();

            allSlavesScrollPanel.Init(allSlavesManager);
            allSlavesControl = allSlavesManager.AllSlavesControl;

            splitContainer.Init(allSlavesScrollPanel);

            allSlavesScrollPanel.SubscribeEvents();

            // Stays disabled until a slave is added; see addSlaveTimer_Tick.
            addSlaveTimer = new Timer();
            addSlaveTimer.Tick += addSlaveTimer_Tick;
            addSlaveTimer.Interval = 350;
        }

        public ViewMode Mode { get; set; }

        public void CustomDispose( bool disposing )
        {
            
            if ( disposing )
            {
                // Set first, so that the poll tick and TryToSelectOneGraph, which check this flag,
                // stop working on managers that are about to be disposed. The same flag lets
                // Dispose return early on re-entry.
                DisposingOrDisposed = true;
                this.ServerConnectedEvent -= new EventHandler(AllSlavesManager.OnServerConnectedEvent);
                this.ServerDisconnectedEvent -= new EventHandler(AllSlavesManager.OnServerDisconnectedEvent);
                // The manager is paused before it is disposed, so no further time advances act on
                // it while its resources are torn down.
                manager.Pause();
                manager.Dispose();
                
                allSlavesManager.Dispose();

                // Timers are unhooked, disposed and nulled. The add-slave code checks
                // addSlaveTimer for null, so calls arriving after disposal simply skip the timer.
                if (checkConnectedToServerTimer != null)
                {
                    checkConnectedToServerTimer.Tick -= CheckDataServer_tick;
                    checkConnectedToServerTimer.Dispose();
                    checkConnectedToServerTimer = null;
                }
                if (addSlaveTimer != null)
                {
                    addSlaveTimer.Tick -= addSlaveTimer_Tick;
                    addSlaveTimer.Dispose();
                    addSlaveTimer = null;
                }

                this.overlayWindowManager.Dispose();
            }           
        }

        protected override void Dispose( bool disposing )
        {
            // The split container disposes this view again as its child; Mono's Control.Dispose has
            // no guard against that re-entry, so the second call stops here.
            if ( disposing && DisposingOrDisposed )
                return;
            this.CustomDispose( disposing );
         
            base.Dispose( disposing );

            // Toolbar items are disposed after base.Dispose, followed by the split container's own
            // internal teardown. The overflow drop-down is a separate control, so it is disposed
            // explicitly.
            DisposeAllToolbarItems();
            splitContainer.InternalDispose();
            splitContainer.Dispose();
            if (toolbar.OverflowButton?.DropDown is ToolStripOverflow tso)
                tso.Dispose();
        }

        
        public AllSlavesManager AllSlavesManager
        {
            get { return allSlavesManager; }
        }

        public ToolStrip Toolbar
        {
            get { return toolbar; }
        }

        public Manager Manager
        {
            get { return manager; }
        }

        public qualelia.Utility.OverlayWindowManager OverlayWindowManager
        {
            get { return overlayWindowManager; }
        }

        #region Bool properties

        public bool OfflineHost
        {
            get { return bOffline; }
        }

        public bool Plr
        {
            get { return bPlr; }
        }

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                // Changing Enabled raises toolbar_EnabledChanged, which resynchronises every
                // toolbar button when the view becomes active.
                toolbar.Enabled = value;
                manager.VisualizeSubControls( value );
                // Deactivation clears interactive marker state in the main marker manager;
                // activation leaves it as it is.
                if (!value)
                    manager.MarkerManager.Reset();
                allSlavesManager.Active = value;

                // Selection is repaired only on activation, so an active view always has a visible
                // graph selected when one exists.
                if ( value )
                    TryToSelectOneGraph();

                Invalidate( false );
            }
        }

        /// <summary>
        /// Do reset of all stored result data
        /// </summary>
        public void ResetAllData()
        {
            // Main curve data is cleared first. Then the slaves are told that every main curve
            // changed, so they recompute from the now empty source, and finally the clearing
            // actions are performed on the main manager.
            manager.ResetAllData();
            SettingsActions a = new SettingsActions( true, false );
            this.allSlavesManager.SourcePaintDataUpdated( manager.AcManager.GetAllCurveIds(), false, true, true );
            manager.PerformActions( a );
        }

        /// <summary>
        /// Inform all managers the DataPrepOrder was changed
        /// </summary>
        public void OrderChanged()
        {
            // Round-trips the main manager's settings through CreateSettings/ApplySettings, so
            // every sub-manager re-derives its state from the current data-preparation order.
            ManagerSettings acSettings = manager.CreateSettings();
            manager.ApplySettings( acSettings );
        }

        /// <summary>
        /// Returns an online or offline DataRetriever
        /// </summary>
        public IDataRetriever CreateDataRetriever(qualelia.Client.Data.IChannelInfo info)
        {
            // The retriever kind follows the host mode fixed at construction, not the current
            // connection state.
            if ( OfflineHost )
                return new OfflineDataRetriever( info );
            else
                return new OnlineDataRetriever( info );
        }

        public DelayProvider Provider
        {
            get { return provider; }
        }
        #endregion Bool properties

        public string GetChannelIdFromClipboard( System.Windows.Forms.IDataObject data )
        {
            return host.GetChannelIdFromClipboard( data );
        }

        public qualelia.Client.Data.IChannelIdParser ChannelParser
        {
            // Returns null when the host offers no IChannelIdParser service.
            get { return host.GetService( typeof( IChannelIdParser ) ) as IChannelIdParser; }
        }

        public IViewHost3 ViewHost3
        {
            get { return host; }
        }


       /// <summary>
        /// Creates the toolbar with its buttons and items links
        /// </summary>
        /// 
        private void InitToolbar()
        {
            // The toolbar starts disabled and is enabled only through Active. The image list is
            // indexed by position: 0 auto colour, 1 auto scale, 2 manual scale, 3 zoom undo, 4
            // zoom clear, 5 play, 6 pause, 7 waterfall, 8 markers, 9 reset, 15 slaves, 17 order.
            toolbar.Enabled = false;
            toolbar.AutoSize = true;
            toolbar.Dock = DockStyle.None;
            toolbar.Location = new System.Drawing.Point(0, 0);
            toolbar.GripStyle = ToolStripGripStyle.Hidden;
            toolbar.ImageScalingSize = ResourceSettings.ToolbarImages.ImageSize;
            var images = ResourceSettings.ToolbarImages.Images;

            ToolStripItem tsi;

            btnAutoColor = new ToolStripButton( Resources.AutoColor, images[0], BtnAutoColorClick );
            btnAutoColor.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnAutoScaleAll = new ToolStripButton( Resources.AutoScaleAll, images[1], BtnAutoScaleAllClick );
            btnAutoScaleAll.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnZoomUndo = new ToolStripButton( Resources.ZoomUndo, images[3], BtnZoomUndoClick );
            btnZoomUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Zoom undo, zoom clear and manual scale start disabled; UpdateButtonsZooming and
            // UpdateBtnManualScale enable them once a selected graph permits it.
            btnZoomUndo.Enabled = false;

            btnZoomClear = new ToolStripButton( Resources.ZoomClear, images[4], BtnZoomClearClick );
            btnZoomClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomClear.Enabled = false;

            btnPlay = new ToolStripButton( Resources.Play, images[5], BtnPlayClick );
            btnPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Play starts disabled and pause enabled. UpdatePausePlayButtons later mirrors
            // manager.Paused so that exactly one of the two is enabled.
            btnPlay.Enabled = false;

            btnPause = new ToolStripButton( Resources.Pause, images[6], BtnPauseClick );
            btnPause.DisplayStyle = ToolStripItemDisplayStyle.Image;

            btnAdaptPlanes = new ToolStripButton(Resources.AdaptPlanesString, Resources.adaptplanes, BtnAdaptPlanesClick);
            btnAdaptPlanes.DisplayStyle = ToolStripItemDisplayStyle.Image;

            //Isometry dropdown
            btnIsometry = new ToolStripDropDownButton(Resources.ToggleIsometry, images[7]);
            btnIsometry.DisplayStyle = ToolStripItemDisplayStyle.Image;

            // Each layout entry carries its LayoutMode in Tag. UpdateLayoutModeButtons relies on
            // the order SingleSpectrum, Waterfall, Contour at indexes 0 to 2.
            tsi = new ToolStripMenuItem((Mode == ViewMode.FFT ? Resources.SingleSpectrum : Resources.SingleCurve), Resources.singlespectrum1, new EventHandler(BtnIsometryClick));
            tsi.Tag = LayoutMode.SingleSpectrum;
            btnIsometry.DropDownItems.Add(tsi);
            tsi.ImageScaling = ToolStripItemImageScaling.None;

            tsi = new ToolStripMenuItem(Resources.Waterfall, images[7], new EventHandler(BtnIsometryClick));
            tsi.Tag = LayoutMode.Waterfall;
            btnIsometry.DropDownItems.Add(tsi);
            tsi.ImageScaling = ToolStripItemImageScaling.None;

            tsi = new ToolStripMenuItem(Resources.Contour, Resources.contour1, new EventHandler(BtnIsometryClick));
            tsi.Tag = LayoutMode.Contour;
            btnIsometry.DropDownItems.Add(tsi);
            tsi.ImageScaling = ToolStripItemImageScaling.None;

            // The button half toggles the interactive marker. The arrow half opens a drop-down
            // that UpdateMarkerButton rebuilds on every opening.
            btnMarkers = new CheckedToolStripSplitButton(Resources.ToggleMarkers, images[8], new EventHandler(btnMarkers_ButtonClick));
            btnMarkers.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // This initial entry lives only until the first opening, because UpdateMarkerButton
            // clears the drop-down items before adding its own.
            tsi = btnMarkers.DropDownItems.Add(Resources.AddNewMarker, null, new EventHandler(AddNewMarkerClick));
            tsi.ImageScaling = ToolStripItemImageScaling.None;

                // Toolbutton to restore the vertical manual scale, for all signals, to its stored values
            btnManualScale = new ToolStripButton( Resources.RestoreManVertScale, images[2], BtnManualScaleClick );
            btnManualScale.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnManualScale.Enabled = false;

                // Toolbutton to Reset all data, taken from previous view
            btnResetData = new ToolStripButton( Resources.ResetPaintData, images[9], BtnResetDataClick );
            btnResetData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnResetData.Enabled = true;

            Image image = images[15];
            btnSlaves = new ToolStripDropDownButton(Resources.SlavesAndMainWindow, image);
            btnSlaves.DisplayStyle = ToolStripItemDisplayStyle.Image;

            menuItemShowMainWindow = new ToolStripMenuItem(Resources.ToggleMainWindow, null, new EventHandler(BtnSlavesItemClicked));
            btnSlaves.DropDownItems.Add(menuItemShowMainWindow);
            menuItemShowMainWindow.ImageScaling = ToolStripItemImageScaling.None;

            btnSlaves.DropDownItems.Add(new ToolStripSeparator()); //separator

            menuItemSpectrumGraph = new ToolStripMenuItem((Mode == ViewMode.FFT ? Resources.ShowSpectrumSlaveGraph : Resources.ShowCycleSlaveGraph), null, new EventHandler(BtnSlavesItemClicked));
            btnSlaves.DropDownItems.Add(menuItemSpectrumGraph);
            menuItemSpectrumGraph.ImageScaling = ToolStripItemImageScaling.None;
            menuItemSpectrumTable = new ToolStripMenuItem((Mode == ViewMode.FFT ? Resources.ShowSpectrumSlaveTable : Resources.ShowCycleSlaveTable), null, new EventHandler(BtnSlavesItemClicked));
            btnSlaves.DropDownItems.Add(menuItemSpectrumTable);
            menuItemSpectrumTable.ImageScaling = ToolStripItemImageScaling.None;

            // Time slave and configuration display entries exist only in FFT mode. In cycle mode
            // these fields stay null, which is why later code null-checks them.
            if (Mode == ViewMode.FFT)
            {
                menuItemTimeGraph = new ToolStripMenuItem(Resources.ShowTimeSlaveGraph, null, new EventHandler(BtnSlavesItemClicked));
                btnSlaves.DropDownItems.Add(menuItemTimeGraph);
                menuItemTimeGraph.ImageScaling = ToolStripItemImageScaling.None;
                menuItemTimeTable = new ToolStripMenuItem(Resources.ShowTimeSlaveTable, null, new EventHandler(BtnSlavesItemClicked));
                btnSlaves.DropDownItems.Add(menuItemTimeTable);
                menuItemTimeTable.ImageScaling = ToolStripItemImageScaling.None;
                btnSlaves.DropDownItems.Add(new ToolStripSeparator()); //separator
                menuItemConfigDisplay = new ToolStripMenuItem(Resources.ShowConfigDisplay, null, new EventHandler(BtnSlavesItemClicked));
                btnSlaves.DropDownItems.Add(menuItemConfigDisplay);
                menuItemConfigDisplay.ImageScaling = ToolStripItemImageScaling.None;
                btnSlaves.DropDownItems.Add(new ToolStripSeparator()); //separator
            }

            // Entering the drop-down turns AutoClose off and leaving it turns AutoClose on, so
            // several entries can be toggled in a row while the pointer stays inside.
            btnSlaves.DropDown.MouseLeave += DropDown_MouseLeave;
            btnSlaves.DropDown.MouseEnter += DropDown_MouseEnter;
            btnSlaves.DropDownOpening += btnSlaves_DropDownOpening;

            markerMultiplierTextBox = new ToolStripTextBox();
            markerMultiplierTextBox.ToolTipText = String.Empty;
            markerMultiplierTextBox.KeyUp += keyUp_markerMultiplierTextBox;
            markerMultiplierTextBox.KeyPress += markerMultiplierTextBox_KeyPress;
            markerMultiplierTextBox.LostFocus += markerMultiplierTextBox_LostFocus;

            // The order toggle exists only in FFT mode; btnOrder stays null in cycle mode, and the
            // order handlers return early for that.
            if( Mode == ViewMode.FFT )
            {
                btnOrder = new ToolStripButton( Resources.ToggleOrder, images[17], OrderButtonClicked );
                btnOrder.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }


            // Online hosts get play, pause and reset at the left; offline hosts get the
            // adapt-planes toggle instead. Both then share the common sequence below.
            if ( !OfflineHost )
                toolbar.Items.AddRange( new ToolStripItem[] { btnPlay,
                                                         btnPause,
                                                         new ToolStripSeparator(),
                                                         btnResetData,
                                                         new ToolStripSeparator()} );
            else
                toolbar.Items.AddRange(new ToolStripItem[] { btnAdaptPlanes, 
                                                            new ToolStripSeparator() } );

            toolbar.Items.AddRange( new ToolStripItem[] {btnAutoColor,
                                                         new ToolStripSeparator(),
                                                         btnAutoScaleAll,
                                                         btnManualScale,
                                                         btnZoomUndo,
                                                         btnZoomClear,
                                                         new ToolStripSeparator(),
                                                         btnIsometry,
                                                         new ToolStripSeparator(),
                                                         btnSlaves,
                                                         new ToolStripSeparator(),
                                                         btnMarkers,
                                                         markerMultiplierTextBox} );
            // The order toggle is appended last, after its own separator, only when it was
            // created.
            if ( btnOrder != null )
                toolbar.Items.AddRange( new ToolStripItem[] { new ToolStripSeparator(),
                                                         btnOrder } );

            btnMarkers.DropDownOpening += ButtonMarkersOpening;
            toolbar.Renderer = new SpecialToolStripRenderer();
            markerMultiplierTextBox.Size = new Size( 65, markerMultiplierTextBox.Size.Height );
            // Subscribed last, so that none of the setup above triggers the button refresh before
            // every item exists.
            toolbar.EnabledChanged += toolbar_EnabledChanged;
        }

        private void DisposeAllToolbarItems()
        {
            btnAutoColor?.Dispose();
            btnAutoScaleAll.Dispose();
            btnZoomUndo?.Dispose();
            btnZoomClear?.Dispose();
            btnPlay?.Dispose();
            btnPause?.Dispose();
            btnManualScale?.Dispose();
            btnResetData?.Dispose();
            btnAdaptPlanes?.Dispose();
            btnIsometry?.Dispose();
            btnMarkers?.Dispose();
            markerMultiplierTextBox?.Dispose();
            btnSlaves?.Dispose();
            menuItemSpectrumGraph?.Dispose();
            menuItemSpectrumTable?.Dispose();
            menuItemTimeGraph?.Dispose();
            menuItemTimeTable?.Dispose();
            menuItemShowMainWindow?.Dispose();
            menuItemConfigDisplay?.Dispose();
            btnOrder?.Dispose();
            foreach (ToolStripItem item in menuItemsBtnSlavesDynamic)
                item?.Dispose();
        }
        
        private void toolbar_EnabledChanged(object sender, EventArgs e)
        {
            // Button states are refreshed only when the toolbar is enabled; disabling it leaves
            // them unchanged.
            if (toolbar.Enabled)
            {
                UpdateAdaptPlanesButton();
                UpdateBtnManualScale();
                UpdateButtonsZoomClearAndManualScale();
                UpdateIsometricButton();
                UpdateMarkerButton();
                UpdatePausePlayButtons();
                UpdateTextboxAndMultiplierInToolbar();
            }
        }

        /// <summary>
        /// Rebuilds the dynamic part of the slaves drop-down, and only in FFT mode. Example: with
        /// two slices and no scatter slaves it adds two slice entries, one separator and the two
        /// add entries, so the dynamic list then holds five items.
        /// </summary>
        private void UpdateDynamicMenuItems()
        {
            if (Mode != ViewMode.FFT)
                return;

            ToolStripMenuItem newItem;

            // Old entries lose their paint and mouse handlers before they are removed, so the
            // delete-icon drawing does not keep running on detached items.
            foreach (ToolStripItem item in menuItemsBtnSlavesDynamic)
            {
                if (btnSlaves.DropDownItems.Contains(item))
                {
                    if (item.Tag is SliceManager || item.Tag is ScatterManager || item.Tag is ConfigDisplayManager)
                    {
                        item.Paint -= menuItemSliceOrScatterGraph_Paint;
                        item.MouseMove -= menuItemSliceOrScatterGraph_MouseMove;
                        item.MouseLeave -= menuItemSliceOrScatterGraph_MouseLeave;
                    }
                    btnSlaves.DropDownItems.Remove(item);
                }
            }
            menuItemsBtnSlavesDynamic.Clear();

            // Each slice entry carries its SliceManager in Tag. The click handler uses that to
            // tell a toggle or delete apart from the add entries, whose Tag is a Type.
            foreach (SliceManager slice in allSlavesManager.SliceManagers)
            {
                newItem = new ToolStripMenuItem(Resources.ShowSliceSlaveGraph + ": " + slice.GetMarkerDescription(), null, new EventHandler(BtnSlavesItemClicked));
                newItem.ImageScaling = ToolStripItemImageScaling.None;
                newItem.Tag = slice;
                btnSlaves.DropDownItems.Add(newItem);
                menuItemsBtnSlavesDynamic.Add(newItem);

                newItem.Paint += menuItemSliceOrScatterGraph_Paint;
                newItem.MouseMove += menuItemSliceOrScatterGraph_MouseMove;
                newItem.MouseLeave += menuItemSliceOrScatterGraph_MouseLeave;
            }
            // A separator is added only when at least one slice exists, so an empty section leaves
            // no stray divider.
            if (allSlavesManager.SliceManagers.Count > 0)
            {
                var separator = new ToolStripSeparator();
                btnSlaves.DropDownItems.Add(separator); //separator
                menuItemsBtnSlavesDynamic.Add(separator);
            }

            foreach (ScatterManager scat in allSlavesManager.ScatterManagers)
            {
                newItem = new ToolStripMenuItem(Resources.ShowMarkerSpectrumSlaveGraph + ": " + scat.GetMarkerDescription(), null, new EventHandler(BtnSlavesItemClicked));
                newItem.ImageScaling = ToolStripItemImageScaling.None;
                newItem.Tag = scat;
                btnSlaves.DropDownItems.Add(newItem);
                menuItemsBtnSlavesDynamic.Add(newItem);

                newItem.Paint += menuItemSliceOrScatterGraph_Paint;
                newItem.MouseMove += menuItemSliceOrScatterGraph_MouseMove;
                newItem.MouseLeave += menuItemSliceOrScatterGraph_MouseLeave;
            }
            if (allSlavesManager.ScatterManagers.Count > 0)
            {
                var separator = new ToolStripSeparator();
                btnSlaves.DropDownItems.Add(separator); //separator
                menuItemsBtnSlavesDynamic.Add(separator);
            }

            // The add entries carry the manager Type in Tag and are disabled while the main
            // manager is locked.
            newItem = new ToolStripMenuItem(Resources.AddSliceSlave, null, new EventHandler(BtnSlavesItemClicked));
            newItem.Tag = typeof(SliceManager);
            newItem.Enabled = !manager.IsLocked();
            btnSlaves.DropDownItems.Add(newItem);
            menuItemsBtnSlavesDynamic.Add(newItem);

            newItem = new ToolStripMenuItem(Resources.AddMarkerSpectrumSlave, null, new EventHandler(BtnSlavesItemClicked));
            newItem.Tag = typeof(ScatterManager);
            newItem.Enabled = !manager.IsLocked();
            btnSlaves.DropDownItems.Add(newItem);
            menuItemsBtnSlavesDynamic.Add(newItem);
        }

        private void menuItemSliceOrScatterGraph_MouseLeave(object sender, EventArgs e)
        {
            // Leaving any entry clears the hover target, so no delete highlight remains after the
            // pointer leaves.
            deletableMenuItem = null;
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
                return;
            tsmi.Invalidate();
        }

        private void menuItemSliceOrScatterGraph_MouseMove(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem objectSender = sender as ToolStripMenuItem;
            if (objectSender == null)
                return;
            // Entries narrower than 40 px get no delete hotspot at all.
            if (objectSender.Bounds.Width < 40) // menu is too small
                return;
            // The hotspot is 20 by 19 px, 3 px in from the right edge and 1 px from the top, in
            // item coordinates. Example: at width 200 it spans x from 177 to 196.
            int left = objectSender.Bounds.Width - 20 - 3;
            int top = 1;
            Rectangle r = new Rectangle(new Point(left, top), new Size(20, 19));
            ToolStripMenuItem newDeletableMenuItem = r.Contains(e.Location) ? objectSender : null;
            if (newDeletableMenuItem != deletableMenuItem)
            {
                deletableMenuItem = newDeletableMenuItem;
                objectSender.Invalidate();
            }
        }

        private void menuItemSliceOrScatterGraph_Paint(object sender, PaintEventArgs e)
        {
            // Uses the clip rectangle width with the same 40 px limit as the hover test, so narrow
            // repaints draw no icon.
            if (e.ClipRectangle.Width < 40) // menu is too small
                return;

            ToolStripMenuItem objectSender = sender as ToolStripMenuItem;
            if (objectSender == null)
                return;
            // The icon box is computed the same way as in MouseMove but from the clip rectangle,
            // so the drawn box and the hover hotspot line up.
            int left = e.ClipRectangle.Right - 20 - 3;
            int top = e.ClipRectangle.Top + 1;
            Rectangle r = new Rectangle(new Point(left, top), new Size(20, 19));
            // Every dynamic slice or scatter entry shows the remove icon; the hovered one also
            // gets a light fill and a blue border.
            if (deletableMenuItem == objectSender)
            {
                Color brightBlue = Color.FromArgb(196, 225, 255);
                e.Graphics.FillRectangle(new SolidBrush(brightBlue), r);
                r = new Rectangle(new Point(left, top), new Size(20, 19));
                Color paleBlue = Color.FromArgb(51, 153, 255);
                e.Graphics.DrawRectangle(new Pen(paleBlue), r);
            }
            // The icon is drawn 1 px inside the box, so it does not cover the hover border.
            Rectangle spaceForIconToShowNicer = r;
            spaceForIconToShowNicer.Inflate(-1, -1);

            e.Graphics.DrawImage(Resources.remove_small_nocolors, spaceForIconToShowNicer);
        }
        
        private void btnSlaves_DropDownOpening(object sender, EventArgs e)
        {
            // The entries are rebuilt before their checked states are set, because the check pass
            // walks the freshly created dynamic list.
            UpdateDynamicMenuItems();
            SetToolstripMenuItemsCheckedState();
        }

        private void DropDown_MouseLeave(object sender, EventArgs e)
        {
            // Restores normal closing once the pointer leaves the drop-down.
            btnSlaves.DropDown.AutoClose = true;
        }

        private void DropDown_MouseEnter(object sender, EventArgs e)
        {
            btnSlaves.DropDown.AutoClose = false;
        }

        private void BtnSlavesItemClicked(object obj, EventArgs args)
        {
            // Fixed entries are matched by reference. Dynamic entries are decoded from their Tag:
            // a Type means add a slave, and a manager means toggle or delete it.
            ToolStripMenuItem item = obj as ToolStripMenuItem;
            if (item == menuItemSpectrumGraph)
                BtnShowSpectrumSlaveGraphClick();
            else if (item == menuItemSpectrumTable)
                BtnShowSpectrumSlaveTableClick();
            else if (item == menuItemTimeGraph)
                BtnShowTimeSlaveGraphClick();
            else if (item == menuItemTimeTable)
                BtnShowTimeSlaveTableClick();
            else if (item == menuItemShowMainWindow)
                BtnShowHideMainWindowClick();
            else if (item == menuItemConfigDisplay)
                BtnShowHideConfigDisplayClick();
            else if (menuItemsBtnSlavesDynamic.Contains(item))
            {
                // The add paths return at once; the add methods have already closed the drop-down,
                // so the check and invalidate pass below is skipped.
                if (item.Tag as Type == typeof(SliceManager))
                {
                    BtnAddSliceSlave();
                    return;
                }
                else if (item.Tag as Type == typeof(ScatterManager))
                {
                    BtnAddScatterSlave();
                    return;
                }
                else if (item.Tag as Type == typeof(ConfigDisplayManager))
                {
                    BtnAddConfigDisplaySlave();
                    return;
                }
                else    
                {
                    // is delete button pressed?
                    Rectangle itemRect = item.Bounds;
                    // A click counts as delete when the pointer, in drop-down client coordinates,
                    // is to the right of a point 24 px before the item's right edge. Example: item
                    // right 202 gives 178, so a click at x 190 deletes and a click at x 100
                    // toggles visibility.
                    int X_deleteButton = itemRect.Right - 24;
                    if (X_deleteButton > item.Bounds.Left
                        && X_deleteButton < btnSlaves.DropDown.PointToClient(Cursor.Position).X)
                    {
                        if (item.Tag is SlaveGraphManager)
                            allSlavesManager.RemoveSlave(item.Tag as SlaveGraphManager);
                        UpdateDynamicMenuItems();
                    }
                    else if (item.Tag is SliceManager)
                        BtnShowSliceSlaveGraphClick(item.Tag as SliceManager);
                    else if (item.Tag is ScatterManager)
                        BtnShowScatterSlaveGraphClick(item.Tag as ScatterManager);
                }
            }
            // The drop-down stays open after a toggle, and every entry is repainted with its new
            // checked state.
            btnSlaves.DropDown.AutoClose = false;
            SetToolstripMenuItemsCheckedState();
            menuItemSpectrumGraph.Invalidate();
            menuItemSpectrumTable.Invalidate();
            if (menuItemTimeGraph != null)
                menuItemTimeGraph.Invalidate();
            if (menuItemTimeTable != null)
                menuItemTimeTable.Invalidate();
            if (menuItemConfigDisplay != null)
                menuItemConfigDisplay.Invalidate();
            foreach (ToolStripItem tsi in menuItemsBtnSlavesDynamic)
                tsi.Invalidate();
            menuItemShowMainWindow.Invalidate();
        }

        private void SetToolstripMenuItemsCheckedState()
        {
            // The main window entry is checked while the main graph is shown; the slave entries
            // mirror their managers' active state.
            menuItemShowMainWindow.Checked = !manager.LayoutManager.MainWindowInvisible;
            menuItemSpectrumGraph.Checked = allSlavesManager.SpectrumSlaveGraphIsActive();
            menuItemSpectrumTable.Checked = allSlavesManager.SpectrumSlaveTableIsActive();
            if (menuItemTimeGraph != null)
                menuItemTimeGraph.Checked = allSlavesManager.TimeSlaveGraphIsActive();
            if (menuItemTimeTable != null)
                menuItemTimeTable.Checked = allSlavesManager.TimeSlaveTableIsActive();
            if (menuItemConfigDisplay != null)
                menuItemConfigDisplay.Checked = allSlavesManager.ConfigDisplaySlaveIsActive();
            foreach (ToolStripItem item in menuItemsBtnSlavesDynamic)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    SliceManager slice = item.Tag as SliceManager;
                    ScatterManager scat = item.Tag as ScatterManager;
                    if (slice != null)
                        menuItem.Checked = slice.Active;
                    else
                        if (scat != null)
                        menuItem.Checked = scat.Active;
                }
            }
        }

        /// <summary>
        /// Dropdown opening event for the 'Marker' button
        /// </summary>
        public void ButtonMarkersOpening( object sender, EventArgs e )
        {
            UpdateMarkerButton();
        }

        public void UpdateMarkerButton()
        {
            // The drop-down is cleared and rebuilt each time, so its entries always refer to the
            // graph selected at opening time.
            btnMarkers.DropDownItems.Clear();
            manager.MarkerManager.CreateSettings();

            IGraphManager selected = GetSelectedIManager() as IGraphManager;

            // The marker button is hidden unless the selected graph supports an interactive
            // marker; with no graph selected the drop-down stays empty.
            this.btnMarkers.Visible = (selected != null && selected.IsInteractiveMarkerSupported());

            // With no selection the method returns before it touches btnMarkers.Checked, so the
            // check mark keeps its previous value.
            if ( selected == null )
                return;
            var a = btnMarkers.DropDownItems.Add(Resources.CenterCurrentOnView, null, CenterCurrentOnViewClick);
            a.ImageScaling = ToolStripItemImageScaling.None;
            a.Tag = selected;
            var b = btnMarkers.DropDownItems.Add(Resources.ConfigureMarkers, null, ConfigureMarkersClick);
            b.ImageScaling = ToolStripItemImageScaling.None;
            b.Tag = manager.MarkerManager;
            b.Enabled = !manager.IsLocked();
            // The main graph and the spectrum slave share the main MarkerManager. The time slave
            // and each slice have their own marker manager, so the check mark is read from the
            // manager that owns the selected graph.
            if (((selected == manager) || selected == allSlavesManager.SpectrumManager))
                btnMarkers.Checked = manager.MarkerManager.InteractiveMarkerEnabledAndActive;
            else if (selected == allSlavesManager.TimeManager)
            {
                btnMarkers.Checked = allSlavesManager.TimeManager.MarkerManager.Enabled;
            }
            else if (selected is SliceManager)
                //Slices
            {
                btnMarkers.Checked = (selected as SliceManager).MarkerManager.Enabled;
            }
        }

        /// <summary>
        /// Toggle visibility of the toolbar
        /// </summary>
        public void SwitchToolbarVisibility()
        {
            // Goes through the ShowToolbar setter, so the change is stored in the general settings
            // and a full layout runs.
            ShowToolbar = !ShowToolbar;
        }

        /// <summary>
        /// Event handler for the click event of the 'Automatic Color' button
        /// </summary>
        private void BtnAutoColorClick( object sender, EventArgs e )
        {
            manager.AutoColor();
        }

        /// <summary>
        /// Selects all channels for automatic scaling
        /// </summary>
        public void BtnAutoScaleAllClick( object sender, EventArgs e )
        {
            // Acts only on the selected graph; nothing happens when no graph manager is selected.
            var m = GetSelectedIManager() as IGraphManager;
            if ( m != null )
                m.AutoScale( true, false, true, false );
        }

        /// <summary>
        /// Event handler for the 'Manual Vertical Scale' toolbutton
        /// Brings all channels to their stored manual vertical scales
        /// </summary>
        public void BtnManualScaleClick(object sender, EventArgs e)
        {
            var m = GetSelectedIManager() as IGraphManager;
            if ( m != null )
                m.ManualScale( true, true, true );
        }

        /// <summary>
        /// Disables the Manual Vertical Scale Button
        /// </summary>
        public void DisableButtonManualScale()
        {
            btnManualScale.Enabled = false;
        }

        /// <summary>
        /// Clears all PaintData stored in the curves
        /// </summary>
        public void BtnResetDataClick( object sender, EventArgs e )
        {
            this.ResetAllData();
        }

        public void BtnShowSpectrumSlaveGraphClick( bool applying )
        {
            // Toggle: an active graph is hidden, then the main window is forced visible if nothing
            // else would remain, and selection is repaired. An inactive graph is shown and
            // selected.
            if ( allSlavesManager.SpectrumSlaveGraphIsActive() )
            {
                allSlavesManager.HideSpectrumSlaveGraph();
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                // applying is true when called while properties are being applied; it is passed on
                // negated as the last show argument.
                allSlavesManager.ShowSpectrumSlaveGraph( false, false, !applying );
                SetSelectedGraph( manager.View.allSlavesManager.SpectrumManager );
            }
        }

        public void BtnShowSpectrumSlaveGraphClick()
        {
            BtnShowSpectrumSlaveGraphClick( false );
        }

        public void BtnShowSpectrumSlaveTableClick()
        {
            if ( allSlavesManager.SpectrumSlaveTableIsActive() )
            {
                allSlavesManager.HideSpectrumSlaveTable();
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                allSlavesManager.ShowSpectrumSlaveTable( false, false, true );
                SetSelectedGraph( allSlavesManager.SpectrumManager );
            }
        }

        public void BtnShowTimeSlaveGraphClick()
        {
            if ( allSlavesManager.TimeSlaveGraphIsActive() )
            {
                allSlavesManager.HideTimeSlaveGraph();
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                allSlavesManager.ShowTimeSlaveGraph( false, false, true );
                SetSelectedGraph( allSlavesManager.TimeManager );
            }
        }

        public void BtnShowTimeSlaveTableClick()
        {
            if ( allSlavesManager.TimeSlaveTableIsActive() )
            {
                allSlavesManager.HideTimeSlaveTable();
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                allSlavesManager.ShowTimeSlaveTable( false, false, true );
                SetSelectedGraph( allSlavesManager.TimeManager );
            }
        }

        public void BtnAddSliceSlave()
        {
            // AutoClose is turned back on first, because hovering the drop-down had turned it off;
            // otherwise HideDropDown would not close it.
            btnSlaves.DropDown.AutoClose = true;
            btnSlaves.HideDropDown();

            // After adding, the slave panel scrolls to the bottom and the whole view is laid out
            // and repainted before the properties timer is started.
            allSlavesManager.AddSliceSlave( null, 0 );
            if ( allSlavesScrollPanel != null )
                allSlavesScrollPanel.ScrollToBottom();
            DoLayout();
            FullInvalidate();

            // The timer is enabled before slaveTypeToAdd is set. A WinForms timer ticks through
            // the UI message loop, so the tick cannot run between these two lines.
            if (addSlaveTimer != null)
                addSlaveTimer.Enabled = true;
            slaveTypeToAdd = typeof( SliceManager );
        }

        public void BtnAddScatterSlave()
        {
            btnSlaves.DropDown.AutoClose = true;
            btnSlaves.HideDropDown();

            allSlavesManager.AddScatterSlave( null, 0 );
            if( allSlavesScrollPanel != null)
                allSlavesScrollPanel.ScrollToBottom();
            DoLayout();
            FullInvalidate();

            if ( addSlaveTimer != null )
                addSlaveTimer.Enabled = true;
            slaveTypeToAdd = typeof( ScatterManager );

        }

        public void BtnAddConfigDisplaySlave()
        {
            btnSlaves.DropDown.AutoClose = true;
            btnSlaves.HideDropDown();

            // Only one configuration display can exist, so a second add request just closes the
            // menu and starts no timer.
            if (allSlavesManager.ConfigDisplaySlaveIsActive())
                return;

            allSlavesManager.ShowConfigDisplaySlave(true, true, false);
            if (allSlavesScrollPanel != null)
                allSlavesScrollPanel.ScrollToBottom();
            DoLayout();
            FullInvalidate();

            if (addSlaveTimer != null)
                addSlaveTimer.Enabled = true;
            slaveTypeToAdd = typeof(ConfigDisplayManager);
        }

        private void addSlaveTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first makes it fire once per add, even if opening the properties
            // dialog below takes long.
            if (addSlaveTimer != null)
                addSlaveTimer.Enabled = false;

            // Opens the properties of the most recently added slave, which is taken to be the last
            // in its list. Example: after a third slice is added, the count is 3 and index 2 is
            // used. An empty list does nothing.
            if (slaveTypeToAdd == typeof(SliceManager))
            {
                int count = allSlavesManager.SliceManagers.Count;
                if (count == 0)
                    return;
                allSlavesManager.SliceManagers[count - 1].OnShowProperties(null, new EventArgs());
            }
            else
                if (slaveTypeToAdd == typeof(ScatterManager))
            {
                int count = allSlavesManager.ScatterManagers.Count;
                if (count == 0)
                    return;
                allSlavesManager.ScatterManagers[count - 1].OnShowProperties(null, new EventArgs());
            }
            else
                if (slaveTypeToAdd == typeof(ConfigDisplayManager))
            {
                if (allSlavesManager.ConfigDisplayManager != null)
                    allSlavesManager.ConfigDisplayManager.OnShowProperties(null, new EventArgs());
            }
        }

        public void BtnShowSliceSlaveGraphClick( SliceManager sliceManager )
        {
            if ( sliceManager == null )
                return;
            // Same toggle pattern as the fixed slave entries; a null manager is ignored.
            if ( sliceManager.Active )
            {
                allSlavesManager.HideSliceSlave( sliceManager, false, false );
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                allSlavesManager.ShowSliceSlave( sliceManager, false, false, true );
                SetSelectedGraph( sliceManager );
            }
        }

        public void BtnShowScatterSlaveGraphClick( ScatterManager scatterManager )
        {
            if ( scatterManager == null )
                return;
            if ( scatterManager.Active )
            {
                allSlavesManager.HideScatterSlave( scatterManager, false, false );
                BeSureAtLeastSomethingIsVisualized();
                TryToSelectOneGraph();
            }
            else
            {
                allSlavesManager.ShowScatterSlave( scatterManager, false, false, true );
                SetSelectedGraph( scatterManager );
            }
        }

        public void OrderButtonClicked(object sender, EventArgs eventArgs)
        {
            if (btnOrder == null)
                return;

            // Without a synchronization curve there is nothing to switch, so the click is ignored.
            if (manager.AcManager.GetSynchronizationCurve() == null)
                return;

            ManagerSettings settings = manager.CreateSettings();
            AcSettings acSettings = settings.acSettings;
            // Only the synchronization curve's settings decide the new mode; other curves merely
            // copy it.
            FFTCurveSettings curveSettings = acSettings.curveSettingsList.Find(x => x.CurveId == acSettings.SynchronizationCurveId) as FFTCurveSettings;
            
            if ( curveSettings != null)
            {
                InspectraOrderMode mode = curveSettings.OrderMode;
                // Time signal becomes order mode when the curve's order mode is TimeInOrder and
                // RPM mode otherwise. Any non-time mode switches back to plain time signal.
                if (curveSettings.CalcSettings.InputMode == FFTInputMode.TimeSignal)
                {
                    if (mode == InspectraOrderMode.TimeInOrder)
                        curveSettings.CalcSettings.InputMode = FFTInputMode.TimeSignalOrder;
                    else
                        curveSettings.CalcSettings.InputMode = FFTInputMode.TimeSignalRPM;
                }
                else
                {
                    curveSettings.CalcSettings.InputMode = FFTInputMode.TimeSignal;
                }
                // Every curve gets the same input mode, so main and secondary curves are never
                // computed in different domains.
                for (int i = 0; i < acSettings.curveSettingsList.Count; i++)
                {
                    (acSettings.curveSettingsList[i] as FFTCurveSettings).CalcSettings.InputMode = curveSettings.CalcSettings.InputMode;
                }

                manager.ApplySettings(settings);
                // The button shows checked for either order or RPM mode.
                btnOrder.Checked = curveSettings.CalcSettings.InputMode != FFTInputMode.TimeSignal;
            }
        }

        public void UpdateToolbarDependingOnSelection()
        {
            UpdateButtonsZoomClearAndManualScale();
            UpdateMarkerButton();
            UpdateTextboxAndMultiplierInToolbar();
        }

        public void UpdatePausePlayButtons()
        {
            // Play and pause are kept mutually exclusive, both following manager.Paused.
            this.btnPause.Enabled = !manager.Paused;
            this.btnPlay.Enabled = manager.Paused;
        }

        public void UpdateBtnManualScale()
        {
            IGraphManager m = GetSelectedIManager() as IGraphManager;
            btnManualScale.Enabled = (m != null && m.CanDoManualScale(true, true, true) );
        }

        /// <summary>
        /// Event handler for the 'Undo zoom' button
        /// </summary>
        public void BtnZoomUndoClick( object sender, EventArgs e )
        {
            IGraphManager m = GetSelectedIManager() as IGraphManager;
            if ( m != null )
                m.ZoomUndo();
        }

        public void BtnZoomClearClick( object sender, EventArgs e )
        {
            var gr = GetSelectedIManager() as IGraphManager;
            if ( gr != null )
                gr.ZoomClear( true );
        }

        private void BtnPlayClick( object sender, EventArgs e )
        {
            // Marker overlay drawing is off while playing and turned on by BtnPauseClick when
            // paused.
            manager.UnPause( true );
            manager.MarkerManager.UseOverlay = false;
            this.btnPlay.Enabled = false;
            this.btnPause.Enabled = true;
        }

        private void PauseContinue( bool pause )
        {
            // AdvanceTime can arrive on a non-UI thread. The request is posted with BeginInvoke,
            // so it returns before the buttons change.
            if (InvokeRequired)
                BeginInvoke(new Action<bool>(PauseContinue), pause);
            else
            {
                if (pause)
                    BtnPauseClick(null, null);
                else
                    BtnPlayClick(null, null);
            }
        }

        private void BtnPauseClick( object sender, EventArgs e )
        {
            // Also used by drag handling, by the Realtime setter and by pause-manager triggers, so
            // the button states always follow the actual pause state.
            manager.Pause();
            manager.MarkerManager.UseOverlay = true;
            this.btnPlay.Enabled = true;
            this.btnPause.Enabled = false;
        }

        private void BtnAdaptPlanesClick(object sender, EventArgs e)
        {
            // A clone of the general settings is toggled and applied through ApplyGeneral, so the
            // manager handles the change as a settings update rather than as an in-place edit.
            GeneralSettings newGeneral = manager.General.Clone();
            newGeneral.adaptPlaneCount = !newGeneral.adaptPlaneCount;
            SettingsActions actions = new SettingsActions(false, false);
            manager.ApplyGeneral(newGeneral, actions);
            UpdateAdaptPlanesButton();
        }

        private void AddNewMarkerClick( object sender, EventArgs e )
        {
            manager.OnShowProperties( sender, e );
        }

        private void CenterCurrentOnViewClick(object sender, EventArgs e)
        {
            IGraphManager selected = GetSelectedIManager() as IGraphManager;
            if (selected != null)
            {
                // With a null sender, btnMarkers_ButtonClick passes its sender checks and switches
                // the marker on before it is centred.
                if (!selected.GetInteractiveMarkerActiveAndEnabled())
                    btnMarkers_ButtonClick(null, null);
                selected.CenterInteractiveMarker();
                UpdateTextboxAndMultiplierInToolbar();
            }
        }

        private void ConfigureMarkersClick( object sender, EventArgs e )
        {
            manager.OnShowProperties( sender, e );
        }
        
        public void EnableMarkersInTimeManagerClick(object sender, EventArgs e)
        {
            allSlavesManager.TimeManager.MarkerManager.Enabled = !allSlavesManager.TimeManager.MarkerManager.Enabled;
        }

        public void UpdateAdaptPlanesButton()
        {
            // Besides the check state, the icon switches between a bordered and an unbordered
            // version.
            bool adaptPlanes = manager.General.adaptPlaneCount;
            this.btnAdaptPlanes.Checked = adaptPlanes;
            if (adaptPlanes)
                this.btnAdaptPlanes.Image = Resources.adaptplanes;
            else
                this.btnAdaptPlanes.Image = Resources.adaptplaneswithoutborders;
            btnAdaptPlanes.Invalidate();
        }

        public void UpdateTextboxAndMultiplierInToolbar()
        {
            if (markerMultiplierTextBox == null)
                return;
            // Decision table: the text box is shown only when the selected graph supports an
            // interactive marker and that marker is active. The marker button is hidden for graphs
            // without marker support.
            IManagerWithMarkers mgrWithMarkers = GetSelectedIManager() as IManagerWithMarkers;

            if (mgrWithMarkers != null)
            {
                ChangeMarkerMultiplierTextBox();
                // When the selected manager is not a marker manager, the marker button's
                // visibility and check state are left untouched here.
                if (mgrWithMarkers.IsInteractiveMarkerSupported())
                {
                    btnMarkers.Visible = true;
                    if (mgrWithMarkers.GetInteractiveMarkerActiveAndEnabled())
                    {
                        this.markerMultiplierTextBox.Visible = true;
                        this.btnMarkers.Checked = true;
                    }
                    else
                    {
                        this.markerMultiplierTextBox.Visible = false;
                        this.btnMarkers.Checked = false;
                        
                    }                    
                }
                else
                {
                    this.btnMarkers.Checked = false;
                    this.btnMarkers.Visible = false;

                    this.markerMultiplierTextBox.Visible = false;
                }
            }
            else
            {
                this.markerMultiplierTextBox.Visible = false;
            }
            
            // The box stays enabled for any marker-capable selection, even while it is hidden.
            markerMultiplierTextBox.Enabled = mgrWithMarkers != null;
        }

        public void UpdateOrderButton()
        {
            if (btnOrder == null)
                return;

            // With no synchronization curve the button is unchecked and its enabled state is left
            // as it was.
            Curve curve = manager.AcManager.GetSynchronizationCurve();
            if (curve == null)
            {
                btnOrder.Checked = false;
                return;
            }
            // Checked is assigned only when it differs, so an unchanged state causes no repaint.
            bool orderButtonState = curve.InputMode != FFTInputMode.TimeSignal;
            if (btnOrder.Checked != orderButtonState)
                btnOrder.Checked = orderButtonState;

            Curve curveSynch = manager.AcManager.GetSynchronizationCurve();
            if (curveSynch != null)
            {
                // Order switching is disabled for Inspectra curves, whose input mode comes from
                // the server calculation.
                btnOrder.Enabled = !curveSynch.IsInspectraCurve;
            }
        }

        public void ChangeMarkerMultiplierTextBox()
        {
            IGraphManager gm = GetSelectedIManager() as IGraphManager;
            if ( gm == null )
                return;

            // The text shows the selected graph's marker multiplier, but the tooltip unit always
            // comes from the main manager's tick axis.
            markerMultiplierTextBox.Text = MarkerMultiplierToString( gm.GetInteractiveMarkerMultiplier() );
            // A slave selection therefore still shows the main graph's unit in the tooltip.
            var unit = manager.AbManager.TickAxisUnit;
            markerMultiplierTextBox.ToolTipText = unit;
        }
        
        /// <summary>
        /// Event handler for the  'Toggle Marker Button'-button
        /// </summary>
        private void btnMarkers_ButtonClick( object sender, EventArgs e )
        {
            // A null sender means an internal call and is accepted. Any sender that is not a split
            // button is ignored, and so is a click on the arrow half.
            ToolStripSplitButton sb = sender as ToolStripSplitButton;
            if ( sb == null && sender != null )
                return;
            if ( sb != null && sb.DropDownButtonPressed )
                return;

            IManager imanagerSelected = GetSelectedIManager();
            if (imanagerSelected == null)
                return;

            // Main graph and spectrum slave share the main marker manager, so toggling goes
            // through a settings snapshot whose enabled and active flags are flipped together.
            if (imanagerSelected == manager || imanagerSelected == allSlavesManager.SpectrumManager)
            {
                // Example: a marker that is off gives InteractiveMarkerEnabled false in the
                // snapshot. After the flip both flags are true, and that is what gets applied.
                MarkerSettings temp = manager.MarkerManager.CreateSettings();
                temp.InteractiveMarkerEnabled = !temp.InteractiveMarkerEnabled;
                temp.InteractiveMarkerDefinition.Active = temp.InteractiveMarkerEnabled;

                SettingsActions actions = new SettingsActions(false, false);
                ManagerUpdatedObject upd = new ManagerUpdatedObject(false);
                manager.MarkerManager.ApplySettings(temp, actions, upd);
                // The collected actions are performed on the main manager, and the update object
                // is then passed to the slaves so they redraw their marker-dependent content.
                manager.PerformActions(actions);
                manager.View.allSlavesManager.ManagerUpdated(upd);

                btnMarkers.Checked = temp.InteractiveMarkerEnabled;
            }
            else
            {
                // Any other selection, slices included, toggles the time slave's marker manager.
                AllSlavesManager.TimeManager.MarkerManager.Enabled = !AllSlavesManager.TimeManager.MarkerManager.Enabled;
                UpdateToolbarDependingOnSelection();
            }
            UpdateTextboxAndMultiplierInToolbar();
        }

        /// <summary>
        /// Event handler for the KeyUp Event of the TextBox of the ToolbarStrip
        /// </summary>
        private void keyUp_markerMultiplierTextBox( object sender, KeyEventArgs args )
        {
            // Only Return commits; other keys leave the typed text in place.
            IManagerWithMarkers mgrWithMarkers = GetSelectedIManager() as IManagerWithMarkers;
            if ( mgrWithMarkers == null )
                return;

            if ( args.KeyCode == Keys.Return )
            {
                args.Handled = true;
                double value;
                // Parsed with the current culture and float style, and negative values are
                // rejected. Example: "12,5" under a comma-decimal culture gives 12.5, while "-3"
                // is refused and the box is restored to the current multiplier.
                if ( double.TryParse( markerMultiplierTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value ) 
                    && value >= 0 )
                {
                    // Main and spectrum slave move the shared main marker, the time slave moves
                    // its own, and any other selection moves nothing.
                    if (mgrWithMarkers == allSlavesManager.SpectrumManager || mgrWithMarkers == manager)
                        manager.MarkerManager.MoveInteractiveMarker(value, true);
                    else if (mgrWithMarkers == allSlavesManager.TimeManager)
                        allSlavesManager.TimeManager.MarkerManager.MoveInteractiveMarker(value, true);
                    // The text is rewritten from the stored value, so the box shows the value that
                    // was actually applied, in four-decimal form.
                    ChangeMarkerMultiplierTextBox();
                    this.manager.View.AllSlavesManager.FrequencyMarkerMoved( false );
                    
                    toolbar.Focus(); // there is a rest of highlight color in the text box, hardly visible, this helps to remove it
                }
                else
                    ChangeMarkerMultiplierTextBox();
            }
        }

        /// <summary>
        /// Event handler for the markerMultiplierTextbox;
        /// prevents user input of actual enter keypresses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void markerMultiplierTextBox_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Keys.Enter has value 13, the carriage return. The bitwise test marks that key press
            // handled, so Enter never reaches the box text; the commit happens in the KeyUp
            // handler.
            if ( ( e.KeyChar & (char)Keys.Enter ) == (char)Keys.Enter )
                e.Handled = true;
        }

        /// <summary>
        /// Event handler for the LostFocus-Event of the Toolbarstrip
        /// </summary>
        private void markerMultiplierTextBox_LostFocus( object sender, EventArgs e )
        {
            // Losing focus discards text that was not committed and shows the stored multiplier
            // again.
            IManagerWithMarkers mgrWithMarkers = GetSelectedIManager() as IManagerWithMarkers;
            if ( mgrWithMarkers == null )
                return;
            markerMultiplierTextBox.Text = MarkerMultiplierToString( mgrWithMarkers.GetInteractiveMarkerMultiplier() );
        }

        private string MarkerMultiplierToString( double value )
        {
            // Four fixed decimals in the current culture. Example: 3.14159 becomes "3.1416".
            return value.ToString( "f4" );
        }

        private void BtnShowHideMainWindowClick()
        {
            LayoutManager lm = manager.LayoutManager;
            // Passing the current invisible flag as show toggles it: a hidden main window is
            // shown, a shown one is hidden.
            ShowHideMainWindow(lm.MainWindowInvisible, false);
            if (!lm.MainWindowInvisible)
                SetSelectedGraph(manager);
        }

        private void BtnShowHideConfigDisplayClick()
        {
            if (allSlavesManager.ConfigDisplaySlaveIsActive())
                allSlavesManager.HideConfigDisplaySlave(false, false);
            else
                allSlavesManager.ShowConfigDisplaySlave(false, false, true);
        }


        public void ShowHideMainWindow(bool show, bool applying = false)
        {
            // Showing or hiding the main window also updates the layout button, the left margins,
            // the zoom, the selected record, the slaves and the selection, in that order.
            LayoutManager lm = manager.LayoutManager;
            if (show && lm.MainWindowInvisible)
                manager.AcManager.ResetValueScales(); // when making things visible again, the autoscale should become OFF
            // Set before the layout and zoom steps below, because they read MainWindowInvisible.
            lm.MainWindowInvisible = !show;
            UpdateIsometricButton();
            ResetLeftWidth(false);

            if (!lm.MainWindowInvisible)
                manager.ZoomClear(true); // to prevent strange appearance of highlighted screen area
            // Dynamic autoscale axes restart from a -1 to 1 range when the main window reappears,
            // so their stale extremes are dropped.
            if (!lm.MainWindowInvisible)
                foreach(AxisValue av in manager.AcManager.ValueAxes)
                {
                    var avs = av.CreateSettings();
                    if (avs.scalingMode == ScalingMode.DynAuto || avs.scalingMode == ScalingMode.DynAutoInc)
                    {
                        avs.min = -1; avs.max = 1;
                        av.ApplySettings(avs, new SettingsActions(false, false), true);
                    }
                }
            if (lm.MainWindowInvisible)
            {
                // A hidden main window selects the newest plane. Example: with 10 planes the
                // selected record becomes 9, and the slaves follow through FrequencyMarkerMoved.
                manager.AcManager.SelectedRecord = manager.LayoutManager.PlaneCountSetting - 1;
                manager.View.allSlavesManager.FrequencyMarkerMoved(false);
            }
            // Hiding the main window while no slave is active shows the spectrum slave graph, so
            // the view never goes blank.
            if (lm.MainWindowInvisible && !allSlavesManager.SomeSlaveIsActive())
                BtnShowSpectrumSlaveGraphClick(applying);

            // Axes are positioned before the layout passes, and selection is repaired last on the
            // final visibility.
            manager.UpdateAxisPositions();
            manager.View.DoLayout();
            manager.View.DoLayoutAllManagers();

            TryToSelectOneGraph();
        }

        private void BtnIsometryClick( object sender, EventArgs e )
        {
            // The layout mode comes from the Tag set in InitToolbar.
            var layoutMode = (LayoutMode)( sender as ToolStripMenuItem ).Tag;

            FullInvalidate();
            ChangeIsometry( layoutMode );
        }

        public void ChangeIsometry( LayoutMode newLayoutMode )
        {
            // Choosing the current mode again is a no-op, so it causes no layout change or
            // reselection.
            if (manager.LayoutManager.LayoutMode == newLayoutMode)
                return;

            UpdateLayoutModeButtons(newLayoutMode);
            manager.LayoutManager.ChangeLayoutMode(newLayoutMode, false);
            SetSelectedGraph( manager );
        }

        public void UpdateIsometricButton()
        {
            // Enabled only while the main window is shown, and then only offline or when more than
            // one plane is set. Example: an online view with one plane keeps the layout button
            // disabled.
            btnIsometry.Enabled = !manager.LayoutManager.MainWindowInvisible && (OfflineHost || manager.LayoutManager.PlaneCountSetting > 1);
            UpdateLayoutModeButtons(manager.LayoutManager.LayoutMode);
        }

        /// <summary>
        /// Checks the entry whose Tag matches and shows that mode's icon on the drop-down button;
        /// the entries are read by position 0 to 2.
        /// </summary>
        private void UpdateLayoutModeButtons(LayoutMode layoutMode)
        {
            ((btnIsometry.DropDownItems[0] as ToolStripMenuItem)).Checked = (layoutMode == (LayoutMode)(btnIsometry.DropDownItems[0] as ToolStripMenuItem).Tag);
            ((btnIsometry.DropDownItems[1] as ToolStripMenuItem)).Checked = (layoutMode == (LayoutMode)(btnIsometry.DropDownItems[1] as ToolStripMenuItem).Tag);
            ((btnIsometry.DropDownItems[2] as ToolStripMenuItem)).Checked = (layoutMode == (LayoutMode)(btnIsometry.DropDownItems[2] as ToolStripMenuItem).Tag);
            if (layoutMode == LayoutMode.SingleSpectrum)
                btnIsometry.Image = Resources.singlespectrum1;
            else if (layoutMode == LayoutMode.Waterfall)
                btnIsometry.Image = ResourceSettings.ToolbarImages.Images[7];
            else if (layoutMode == LayoutMode.Contour)
                btnIsometry.Image = Resources.contour1;
        }

        public void UpdateButtonsZoomClearAndManualScale()
        {
            UpdateButtonsZooming();
            UpdateBtnManualScale();
        }
        public void UpdateButtonsZooming()
        {
            IManager im = GetSelectedIManager();
            if (im == null)
                return;
            var gm = im as IGraphManager;
            if (gm == null)
                return;

            // Undo needs an existing zoom. Clear is also possible when a manual scale or an
            // autoscale can be applied, even without zoom.
            bool bZoomed = gm.IsZoomed();
            this.btnZoomUndo.Enabled = bZoomed;

            bZoomed |= gm.CanDoManualScale(false, false, true);
            bZoomed |= gm.AbManager.CanDoAutoscale();
            this.btnZoomClear.Enabled = bZoomed;
        }

        /// <summary>
        /// Toggles the toolbar on/off
        /// </summary>
        public void ShowToolbarMethod(bool showToolbar, SettingsActions actions)
        {
            // Only a real change writes the general setting and requests a full layout of main and
            // slaves. The caller must perform the actions, as the ShowToolbar setter does.
            if (toolbar.Visible != showToolbar)
            {
                manager.General.showToolbar = showToolbar;
                toolbar.Visible = showToolbar;
                actions.SetFullLayoutMainAndSlaves();
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the toolbar
        /// </summary>
        public bool ShowToolbar
        {
            get { return toolbar.Visible; }
            set
            {
                // Wraps ShowToolbarMethod with its own actions object and performs it immediately.
                if (toolbar.Visible != value)
                {
                    SettingsActions actions = new SettingsActions(false, false);
                    ShowToolbarMethod(value, actions);
                    manager.PerformActions(actions);
                }
            }
        }

        /// <summary>
        /// Get all the curvesettings from the view and convert them to profile and inputs settings
        /// used for the observermanager
        /// </summary>
        /// <returns>list of converted profile and inputs settings</returns>
        public List<SpectrumProfileAndInputs> GetProfileAndInputs(out SpectrumProfileAndInputs mainProfileAndInputs)
        {
            // Both directions of the observer-manager conversion live in
            // OfflineBackwardsCompatibility and work on the main manager.
            return OfflineBackwardsCompatibility.GetProfileAndInputs(manager, out mainProfileAndInputs);
        }

        /// <summary>
        /// Update the curveids order and add not existing ones used by the observermanager
        /// </summary>
        /// <param name="profileAndInputs">Converted profile and inputs</param>
        public void UpdateProfileAndInputs( List<SpectrumProfileAndInputs> profileAndInputs )
        {
            OfflineBackwardsCompatibility.UpdateProfileAndInputs(manager, profileAndInputs);
        }

        #region IView Members

        /// <summary>
        /// Property to return the main control of the view
        /// </summary>
        public Control MainControl
        {
            // The host embeds the split container, not this control; the split container owns the
            // graphs and the slave panel.
            get { return splitContainer; }
        }

        /// <summary>
        /// Viewtype
        /// </summary>
        public string ViewType
        {
            // Any alias of FFT maps to the FFT type string.
            get { return Mode == ViewMode.FFT ? PluginViewTypeFFT : PluginViewTypeCycle; }
        }

        /// <summary>
        /// Viewname
        /// </summary>
        public string ViewName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Property so that the host can lock the view
        /// </summary>
        public bool Locked
        {
            get { return bLocked; }
            set { bLocked = value; }
        }

        public bool AllowChangeSignals
        {
            get { return manager.AllowChangeSignals; }
        }

        /// <summary>
        /// Sets a boolean in this class that the host can use to determine visibility
        /// </summary>
        public bool Hidden
        {
            get { return bHidden; }
            set
            {
                // Becoming visible always repairs selection, even when the hidden state does not
                // change.
                if (!value)
                    TryToSelectOneGraph();
                if ( bHidden != value )
                {
                    bHidden = value;
                    if ( !IsDisposed )
                    {
                        if ( !value )
                            DoLayout();
                        // The overlay window shows only for a visible, active view whose main
                        // window is shown; the slaves follow the hidden state.
                        manager.OlwManager.Visible = !value && Active && !manager.LayoutManager.MainWindowInvisible;
                        allSlavesManager.Hidden = value;
                    }
                }
            }
        }
        #endregion IView Members

        #region IOfflineView Members

        /// <summary>
        /// Sets a boolean in this class that the host can use to determine whether realtime is on or off
        /// </summary>
        public bool Realtime
        {
            get { return !manager.Paused; }
            set
            {
                // Routed through the button handlers, so the button states and the marker overlay
                // follow.
                if ( value ) BtnPlayClick( this, EventArgs.Empty );
                else BtnPauseClick( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Gets or sets the Update Time
        /// </summary>
        public TimeSpan UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        /// <summary>
        /// Resets the entire graph
        /// </summary>
        public void ResetCurves()
        {
            // Each curve is moved back to time -1 and its paint data cleared before one clearing
            // action pass redraws.
            foreach ( Curve c in manager.AcManager.Curves )
            {
                c.AdvanceTime( -1 );
                c.ClearPaintData();
            }
            manager.PerformActions( new SettingsActions( true, false ) );
        }

        public void AdvanceInspectraTime(long inspectraRefTime)
        {
            lock (lockObjectAdvanceTime)
            {
                // Non-increasing times are ignored. Example: with the previous time at 1000, a
                // call with 900 returns at once, while 1200 advances and stores 1200.
                if (prevRefInspectra >= inspectraRefTime)
                    return;
                TimeRange tr = new TimeRange(prevRefInspectra, inspectraRefTime);
                // While the pause manager holds a pause nothing moves, but the new time is still
                // stored, so advancing resumes from there after the pause.
                if (!wasPaused)
                {
                    // Inspectra and normal channels are synced now (in the inspecta data server)
                    if (inspectraRefTime >= prevRef)
                    { 
                        manager.ZoneManager.AdvanceTime(inspectraRefTime);
                        manager.AbManager.AdvanceTime(inspectraRefTime);
                    }
                    manager.ZoneManager.AdvanceTime(inspectraRefTime);
                    manager.AbManager.AdvanceTime(inspectraRefTime);
                    // for autoscaling of value axes
                    foreach (Curve c in manager.AcManager.Curves)
                        if (c.IsInspectraCurve)
                            c.AdvanceTime(inspectraRefTime);
                }
                // Stored inside the lock, so concurrent callers compare against the latest
                // accepted time.
                prevRefInspectra = inspectraRefTime;
            }
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Markers advance for both host kinds; everything else below applies only to online
            // hosts.
            manager.MarkerManager.AdvanceTime(advanceInfos);

            // Offline hosts get their data through Results, so their time is not advanced here.
            if (!OfflineHost)
            {
                // The pause manager decides from the advance info whether to pause or resume. A
                // resume counts only after a pause it triggered itself.
                PauseResult pr = manager.PauseManager.AdvanceTime(advanceInfos);
                if (pr == PauseResult.Pause)
                {
                    PauseContinue(true);
                    wasPaused = true;
                }
                else if ((pr == PauseResult.Resume) && wasPaused)
                {
                    // Resuming after a triggered pause throws away everything drawn before: the
                    // curves are reset, the slaves recompute and the main graph repaints.
                    PauseContinue(false);
                    wasPaused = false;
                    this.prevRef = -1;      // we reset prevRef to -1, to be able to draw again,
                                            // makes old data obsolete, so now we have no old data
                    ResetCurves();
                    this.allSlavesManager.SourcePaintDataUpdated(manager.AcManager.GetAllCurveIds(), false, true, true);
                    manager.Invalidate();
                }

                // disalbe time syncing while the view is paused
                if (IsPaused())
                    return;

                // Zones, base axis, value axes and the spectrum slave's value axes advance before
                // the curves, and only while the view is not paused.
                manager.ZoneManager.AdvanceTime(advanceInfos);
                manager.AbManager.AdvanceTime(advanceInfos);
                manager.AcManager.AdvanceAxes(advanceInfos);
                allSlavesManager.SpectrumManager.AcManager.AdvanceAxes(advanceInfos);

                foreach (Curve c in manager.AcManager.Curves)
                    if (!c.IsInspectraCurve && c.IsActive())
                        c.AdvanceTimeNoInspectra(advanceInfos); // we had to do this because of new non fixed time length of Inspectra PaintData            
            }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            // Wraps a single reference time into the array form.
            AdvanceTime(new AdvanceInfo[] { new AdvanceInfo(timeRef, bTimeResync) });
        }

        public event System.EventHandler UpdateTimeChanged;

        internal void OnUpdateTimeChanged(object sender, EventArgs e)
        {
            // Raised with a null sender.
            if (UpdateTimeChanged != null)
                UpdateTimeChanged(null, EventArgs.Empty);
        }

        public void SetMaxDataMemoryPerSignal(int nrMegabytes)
        {
            // The limit is written straight into the general settings without an apply pass.
            if (manager.General.maxDataMemoryMegabytes == nrMegabytes)
                return;
            manager.General.maxDataMemoryMegabytes = nrMegabytes;
        }

        public int GetMaxDataMemoryPerSignal()
        {
            return manager.General.maxDataMemoryMegabytes;
        }

        /// <summary>
        /// Event, raised when the user initiated a pan/zoom action
        /// </summary>
        public event System.EventHandler BeginDrag;

        /// <summary>
        /// Event, raised when the user finsihed a pan/zoom action
        /// </summary>
        public event System.EventHandler EndDrag;

        /// <summary>
        /// Returns true if the user is currently doing a pan/zoom action
        /// </summary>
        public bool Dragging
        {
            get { return bDrag; }
        }

        /// <summary>
        /// Begin a pan/zoom action
        /// </summary>
        public void HandleBeginDrag()
        {
            // The play state is recorded before pausing, because BtnPauseClick changes
            // manager.Paused.
            bDrag = true;
            bDragPlay = !manager.Paused;
            this.BtnPauseClick( this, EventArgs.Empty );
        }

        /// <summary>
        /// EventHandler for the Begin Drag event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleBeginDrag( object sender, EventArgs e )
        {
            this.HandleBeginDrag();
        }

        /// <summary>
        /// Ends the pan/zoom action
        /// </summary>
        public void HandleEndDrag()
        {
            // Playback resumes only if the view was playing when the drag began.
            if ( bDragPlay )
                this.BtnPlayClick( this, EventArgs.Empty );

            bDragPlay = false;
            bDrag = false;
        }
        
        /// <summary>
        /// EventHandler for the EndDrag Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleEndDrag( object sender, EventArgs e )
        {
            this.HandleEndDrag();
        }

        /// <summary>
        /// Fires the beginDrag event
        /// </summary>
        public void RaiseBeginDrag()
        {
            if ( BeginDrag != null )
                BeginDrag( this, EventArgs.Empty );
        }

        /// <summary>
        /// Fires the EndDrag event
        /// </summary>
        public void RaiseEndDrag()
        {
            if ( EndDrag != null )
                EndDrag( this, EventArgs.Empty );
        }
        /// <summary>
        /// Reloads the offline signal & sync settings
        /// </summary>
        public void ReloadOfflineSettings()
        {
            OnChannelsUpdated();
        }


        /// <summary>
        /// This function gets called by the client when he thinks the curves should be reloaded
        /// </summary>
        public void OnChannelsUpdated()
        {
            lock (checkConnectedToServerLockObject)
            {
                // Re-runs the started or stopped handling under the connection lock without
                // changing serverRunning, so the next poll tick still sees its own last state.
                if (ServerIsRunning())
                {
                    OnServerStartedRunning();
                }
                else
                {
                    OnServerStoppedRunning();
                }
            }
        }
        #endregion IOfflineView Members

        #region ISavable Members

        /// <summary>
        /// Saves the current view settings to the xmlwriter
        /// </summary>
        /// <param name="xmlOut">XmlTextWriter to save the settings  to</param>
        public void SaveToXml( XmlTextWriter xmlOut )
        {
            try
            {
                // Writes an FFTView element holding the main window height, then the main
                // manager's and the slaves' settings. Exceptions are logged at debug level and not
                // rethrown.
                xmlOut.WriteStartElement( "FFTView" );
                XmlHelper.AddElement( xmlOut, "MainWindowHeight", splitContainer.MainWindowHeight );
                manager.SaveToXml( xmlOut );
                allSlavesManager.SaveToXml( xmlOut );
                xmlOut.WriteEndElement();
            }
            catch ( Exception exc )
            {
                qualeliaLogger.DebugFormat( "Exception : " + exc.StackTrace );
            }
        }

        /// <summary>
        /// Loads the view settings from the xmlnode
        /// </summary>
        /// <param name="xmlIn">XmlNode to load the settings from</param>
        public void LoadFromXml( System.Xml.XmlNode xmlIn )
        {
            lock (loadFromXMLLockObject)
            {
                try
                {
                    // Curves are cleared before anything is read, so a load never merges into the
                    // previous curve set.
                    manager.AcManager.Clear();
                    xmlIn = xmlIn[ "FFTView" ];
                    // A missing height reads as 0. In that case the split container sizes the main
                    // window on its first resize instead.
                    int iMainWindowHeight = XmlHelper.LoadElementInt(xmlIn, "MainWindowHeight", 0);
                    splitContainer.LoadMainWindowHeight(iMainWindowHeight);
                    if (splitContainer.MainWindowHeight == 0)
                        splitContainer.InitMainWindowHeightOnFirstResize();
                    // The main manager loads before the slaves, and the slaves' active state is
                    // then taken from the main manager.
                    manager.LoadFromXml( xmlIn );
                    allSlavesManager.LoadFromXml( xmlIn );
                    allSlavesManager.Active = manager.IsActive();
                    DoLayout();                    
                }
                catch ( Exception exc )
                {
                    qualeliaLogger.DebugFormat( "Exception : " + exc.StackTrace );
                }
            }
            // Selection and the layout button are updated outside the lock, after the load or
            // after a logged failure.
            SetSelectedGraph(manager);
            UpdateIsometricButton();
        }
        #endregion //ISavable Members

        #region IChannelCollectionView Members

        public void AddChannel( string id )
        {
            // Adding a channel reuses the drop path with the id as a one-element drag string.
            manager.DragStrings = new string[] { id};

            List<ICurve> curves = manager.DropCurve(null, false, false );
            // Offline hosts also tell the slaves about each new curve.
            if ( OfflineHost )
                curves.ForEach( x => AllSlavesManager.CurveDropped( x.GetCurveId() ) );
        }

        #endregion IChannelCollectionView Members

        #region IViewWithChannels Members

        public void GetChannels( List<string> channels )
        {
            // Appends the channels of each main sub-manager and of the spectrum slave's curves to
            // the caller's list.
            manager.AcManager.GetChannels( channels );
            manager.ZoneManager.GetChannels( channels );
            manager.AbManager.GetChannels( channels );
            manager.MarkerManager.GetChannels( channels );
            manager.PauseManager.GetChannels( channels );
            if ( allSlavesManager?.SpectrumManager?.AcManager != null )
                allSlavesManager.SpectrumManager.AcManager.GetChannels( channels );
        }

        #endregion IViewWithChannels Members

        public void OnShowProperties(object sender, EventArgs e)
        {
            // Always opens the main manager's properties, with a null caller.
            manager.OnShowProperties(null, null);
        }


        public void ShowProperties(IWin32Window parent, object propCaller)
        {
            // Falls back to the containing form as the dialog owner.
            if (parent == null)
                parent = this.FindForm();

            // BeforePropertiesShown is raised with a null sender and this view as the argument.
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            var prefs = new qualelia.View.Utility.GenericViewProperties();
            prefs.Save += this.Prop_Save;
            IViewPreferencesNode prefNode = null;
            // Main settings are gathered first because the slaves receive them. The prefNode set
            // along the way picks the page that opens first.
            managerSettingsForProperties = manager.GetProperties(prefs, null, propCaller, ref prefNode);
            slaveManagerSettingsForProperties = allSlavesManager.GetProperties(prefs, null, propCaller, managerSettingsForProperties, ref prefNode);

            // Modal at 1024 by 768. OnApplyProperties handles every Save until the dialog closes.
            propForm = new ViewPropertiesForm( prefs );

            propForm.Size = new Size( 1024, 768 );
            if ( prefNode != null )
                propForm.SelectNode( prefNode );
            prefs.Save += OnApplyProperties;
            // Blocks until the dialog closes; afterwards the handlers are unhooked and the
            // snapshots released, so the apply logic cannot run on stale state.
            propForm.ShowDialog( parent );
            propForm.Dispose();
            propForm = null;
            prefs.Save -= OnApplyProperties;
            prefs.Save -= this.Prop_Save;
            manager.StopGettingProperties(prefs);
            allSlavesManager.StopGettingProperties(prefs);
            managerSettingsForProperties = null;
            slaveManagerSettingsForProperties = null;
        }

        private void Prop_Save(object sender, EventArgs e)
        {
            // Clears the pending general-layout request at save time.
            DoGeneralLayoutForProperties = false;
        }

        public void BlockPropertiesForm()
        {
            // Has an effect only while the dialog is open; otherwise propForm is null.
            if ( propForm != null )
                propForm.EnableOrDisableAllApplying( false );
        }

        public void UnBlockPropertiesForm()
        {
            if ( propForm != null )
                propForm.EnableOrDisableAllApplying( true );
        }

        public void OnApplyProperties(object sender, EventArgs e)
        {
            // If no slave is set visible, the main window is forced visible in the pending
            // settings, so the applied result always shows at least one graph.
            bool foundVisibleSlaveManager = false;
            if (slaveManagerSettingsForProperties != null)
            {
                foreach (SlaveManagerSettingsBase slaveMgrSett in slaveManagerSettingsForProperties)
                    if (slaveMgrSett.generalSettings.Visible)
                    {
                        foundVisibleSlaveManager = true;
                        break;
                    }
            }
            if (!foundVisibleSlaveManager)
            {
                if (managerSettingsForProperties != null)
                    managerSettingsForProperties.layoutSettings.mainWindowInvisible = false;
            }

            // A requested general layout runs once and the flag is cleared.
            if (DoGeneralLayoutForProperties)
            {
                DoGeneralLayoutForProperties = false;
                DoLayout();
            }

            // PropertiesApplied is raised with a null sender, and OptionLicensesChanged follows on
            // every apply.
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);

            OptionLicensesChanged?.Invoke(this, new EventArgs());
        }

        public void ShowProperties(IWin32Window parent)
        {
            ShowProperties(parent, null);
        }

        internal void OnPropertiesShown( IViewPreferencesNode prefNode )
        {
            if ( PropertiesShown != null )
                PropertiesShown( prefNode, this );
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        #region IDisplayResultsView Members

        public Image Image
        {
            get { return Mode == ViewMode.FFT ? Resources.fft_small : Resources.inCycleView_small; }
        }

        public string ViewTypeName
        {
            get { return Mode == ViewMode.FFT ? Resources.FFTview : Resources.CycleView ; }
        }

        public OfflineResultCollection Results
        {
            get { return results; }
            set
            {
                // Results are processed at once unless the view is paused; then they are processed
                // once by RefreshResultsAfterPause.
                results = value;
                if (!IsPaused())
                    RefreshResults();
                else
                    bRefreshResultAfterPause = true;
            }
        }

        internal void RefreshResultsAfterPause()
        {
            // Refreshes only when results arrived during the pause, and clears the flag first.
            if (bRefreshResultAfterPause)
            {
                bRefreshResultAfterPause = false;
                RefreshResults();
            }
        }

        /// <summary>
        /// Recalculate and update offline results
        /// </summary>
        /// <param name="a"></param>
        internal void UpdateResults(SettingsActions a)
        {
            // Without results nothing changes, and the clear flags in the actions stay set.
            if (results == null)
                return;

            // A clear request wipes main paint history, advance state and slave data before the
            // new results are fed in.
            if (a.clearAllDataOffline || a.clearAllData)
            {
                manager.AcManager.ClearPaintHistory();
                manager.AcManager.ResetAdvanceParameters();
                manager.AbManager.ResetAdvanceParameters();
                allSlavesManager.Reset();
            }
            // adapt number of planes latest when the new results are calculated. After all, we need to know nr of "results"
            if (manager.General.adaptPlaneCount)
            {
                // With adaptive planes, the plane count follows the largest subresult count,
                // capped at the layout's maximum. Example: counts 3, null and 7 with a maximum of
                // 5 give 5 planes.
                int maxNrSubresults = -1;
                for (int i = 0; i < this.results.Count; i++)
                    if (this.results[i] != null)
                        maxNrSubresults = Math.Max(maxNrSubresults, this.results[i].NrSubResults);
                if (maxNrSubresults > 0)
                    manager.ChangePlaneCountTo(Math.Min(maxNrSubresults, manager.LayoutManager.GetMaxPlanecount()), a);
            }
            long advanceInspectraTime = -1;
            // Each non-null result feeds all its subresults into the Inspectra curve with the same
            // id. Results without a matching curve are skipped.
            for (int i = 0; i < this.results.Count; i++)
            {
                if (this.results[i] != null)
                {
                    Curve c = manager.AcManager.Curves.Find( y => y.IsInspectraCurve && ( y.InspectraId == results[ i ].Id ) );
                    if ( c != null )
                    {
                        OfflineResult r = results[i];
                        if (r != null && r.NrSubResults != 0)
                        {
                            foreach (InspectraResult res in r)
                                c.AdvanceTimeOffline(res);
                            // The latest time is the maximum X over the last subresult of every
                            // fed result; it stays -1 when nothing was fed.
                            advanceInspectraTime = Math.Max((r.LastSubResult as InspectraResult).X, advanceInspectraTime);
                        }
                    }
                }
            }
            // Value and factor axes advance only when at least one result was fed.
            if (advanceInspectraTime >= 0)
            {
                foreach (AxisValue av in manager.AcManager.ValueAxes)
                    av.Advance(advanceInspectraTime);
                foreach (AxisFactor af in manager.AbManager.FactorAxes)
                    af.AdvanceTime(advanceInspectraTime);
            }
            // Clear flags are consumed here, so PerformActions does not clear the freshly fed data
            // again.
            a.clearAllData = false;
            a.clearAllDataOffline = false;
            manager.ForceAdvanceTick();

        }

        private void UpdateResults()
        {
            // Feeds the current results without clearing existing paint data.
            SettingsActions a = new SettingsActions(false, false);
            a.InvalidateAll = true;
            UpdateResults(a);
            manager.PerformActions(a);
        }

        internal void RefreshResults()
        {
            // Clears offline paint data first and then feeds all results again.
            SettingsActions a = new SettingsActions(false, false);
            a.InvalidateAll = true;
            a.clearAllDataOffline = true;
            UpdateResults(a);
            manager.PerformActions(a);
        }

        #endregion IDisplayResultsView Members

        #region IInspectraView Members

        public long X
        {
            get { return -1; /* do not synchronize view1x with the Inspectra cross curser, because there are usually multiple cursor in FFTView ! */ }
        }

        #endregion IInspectraView Members

        /// <summary>
        /// Resets the scaling of the axes of the curves and the value axes back to their 
        /// default scaling settings
        /// </summary>
        public void ResetScaling()
        {
        }

        /// <summary>
        /// Redraws the plots and all the controls relative to the dynamicly determined layout
        /// </summary>
        public void DoLayout()
        {
            // Lays out the whole view through the split container.
            splitContainer.DoGeneralLayout();
        }

        /// <summary>
        /// We use this function to layout the mainWindow before printing.
        /// </summary>
        public void DoLayoutMainwindow()
        {
            try
            {
                // The main graph gets the client area minus the toolbar, when shown. Example: 800
                // by 600 with a 25 px toolbar gives y 25 and height 575.
                Rectangle clientWindowFFTView = base.ClientRectangle;
                if (this.toolbar.Visible)
                {
                    clientWindowFFTView.Y += toolbar.Height;
                    clientWindowFFTView.Height -= toolbar.Height;
                }
                manager.Bounds = clientWindowFFTView;
            }
            catch (Exception ) { }
        }
        #region Drag 'n Drop

        protected override void OnDragEnter( System.Windows.Forms.DragEventArgs drgevent )
        {
            // Drag events are forwarded to the main manager's legend drop logic after the base
            // handling.
            base.OnDragEnter( drgevent );
            manager.OnDragEnterFromLegend( drgevent );
        }

        protected override void OnDragDrop( System.Windows.Forms.DragEventArgs drgevent )
        {
            base.OnDragDrop( drgevent );
            manager.OnDragDropFromLegend( drgevent, null );
        }

        protected override void OnDragOver( System.Windows.Forms.DragEventArgs drgEvent )
        {
            base.OnDragOver( drgEvent );

            manager.OnDragOverFromLegend( drgEvent );
        }

        #endregion

        #region Mouse Events

        protected override void OnMouseUp( System.Windows.Forms.MouseEventArgs e )
        {
            base.OnMouseUp( e );
            // Right-click opens a new one-item properties menu at the pointer.
            if ( e.Button == System.Windows.Forms.MouseButtons.Right )
            {
                // Online views always offer the menu; offline views only while enabled.
                if ( OfflineHost == false || Enabled )
                {
                    ToolStripMenuItem properties = new ToolStripMenuItem( Resources.Properties + "...", Resources.prop, manager.OnShowProperties );
                    properties.Enabled = !manager.View.Locked;
                    // Tag names the preferences page of the graph under the pointer; the entry is
                    // disabled while the view is locked.
                    properties.Tag = allSlavesManager.GetItemToSelectInPreferences(e.Location);
                    ContextMenuStrip context = new ContextMenuStrip();
                    context.Items.Add( properties );
                    context.Show( this.PointToScreen( e.Location ) );
                }
            }
        }

        protected override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )  // if we call OnMouseDown, we need to call basis OnMouseDown, because otherwise above Events do not get triggered (f.e. DragEngter, DragDrop, DragOver)
        {
            base.OnMouseDown( e );
            this.MouseClickMethod( e.X, e.Y );
        }

        public IManager MouseClickMethod( int x, int y )
        {
            IManager manager;
            Point p = new Point( x, y );
            // The local manager variable hides the field, so the main graph is reached through
            // this.manager.
            Rectangle r = this.manager.Bounds;
            // Only the vertical extent of the main graph is tested; anything outside it is mapped
            // to scroll-panel coordinates and looked up among the slaves.
            if ( r.Y <= p.Y && r.Bottom >= p.Y )
            {
                manager = this.manager;
            }
            else
            {
                // Converted through screen coordinates, because the scroll panel's content can be
                // scrolled.
                Point mousePosFromScrollContentControl = splitContainer.ScrollPanel.PointToClient(splitContainer.PointToScreen(p));
                manager = allSlavesManager.GetGraphAtMousePosition(mousePosFromScrollContentControl);
            }
            // A hit is selected only if it is visible and not collapsed, but it is returned in
            // every case.
            if (manager != null && !manager.IsCollapsed() && manager.IsVisible())
            {
                SetSelectedGraph(manager);
            }
            return manager;
        }

        public PrintSettings GetPrintSettings()
        {
            return manager.PrintSettings;
        }

        public CustomPrintControl GetMainPrintControl()
        {
            return splitContainer;
        }

        public Size PixelSize
        {
            get { return ClientSize; }
        }

        #endregion

        protected override void PrintTo( Graphics printGfx, Rectangle mainWindowPrintRect )
        {
            base.PrintTo( printGfx, mainWindowPrintRect );

            // The main graph is laid out into the print rectangle and printed there.
            manager.Bounds = mainWindowPrintRect;
            manager.Print( printGfx );
        }

        protected override void PostPrint()
        {
            base.PostPrint();
            // After printing, paint data, legend and markers are recomputed for the screen.
            manager.CalcPaintData(null, false);
            manager.Legend.Update();
            manager.MarkerManager.Update();
        }

        #region IFFTView members

        public FFTInputMode InputMode
        {
            get
            {
                return manager.MainInputMode;
            }
        }

        public bool HasObservers()
        {
            // True when either observer event has a subscriber.
            return NewResult != null || MarkersChanged != null;
        }

        public event ObserverResult NewResult;

        public void FireObserverResult(ObserverData data)
        {
            if ( NewResult != null )
                NewResult( data );
        }

        public event EventHandler MarkersChanged;

        public void FireMarkersChanged()
        {
            if ( MarkersChanged != null )
                MarkersChanged( this, EventArgs.Empty );
        }

        public List<string> SpectrumIds
        {
            get
            {
                // Data ids in curve order, one per main curve.
                var curves = manager.AcManager.Curves;
                var result = new List<string>( curves.Count );
                foreach ( var curve in curves )
                    result.Add( curve.DataId );
                return result;
            }
        }

        public List<ObserverMarker> Markers
        {
            get
            {
                return manager.MarkerManager.ObserverMarkers;
            }
        }

        #endregion IFFTView member

        #region IFFTViewBackwards member

        public string RetrieveInfoFromInspectraId( string inspectraId, out bool orderEnable )
        {
            // The host must provide an IInspectraInfoProvider. Spectrum information gives the
            // input channel and its order flag, cycle information gives the channel with the flag
            // false, and anything else gives null.
            var fftInfo = ( host.GetService( typeof( IInspectraInfoProvider ) ) as IInspectraInfoProvider ).GetInspectraInfo( inspectraId ) as CalculationInformation;
            if ( fftInfo == null )
            {
                orderEnable = false;
                return null;
            }

            var fsInfo = fftInfo as SpectrumCalculationInformation;
            if ( fsInfo != null )
            {
                orderEnable = fsInfo.CalculationProperties.OrderEnable;
                return fftInfo.InputChannel;
            }

            var ctcInfo = fftInfo as CycleCalculationInformation;
            if ( ctcInfo != null )
            {
                orderEnable = false;
                return fftInfo.InputChannel;
            }

            orderEnable = false;
            return null;
        }

        #endregion


        #region IServerConnectedControl Members

        /// <summary>
        /// Returns true if the server is connected to the view
        /// </summary>
        public bool IsServerConnected
        {
            get
            {
                // Offline hosts always report connected; online hosts report the last value polled
                // by the tick.
                if (OfflineHost)
                    return true;
                return serverConnected;
            }
        }

        /// <summary>
        /// Returns true if the server is running
        /// </summary>
        public bool IsServerRunning
        {
            get
            {
                if (OfflineHost)
                    return true;
                return serverRunning;
            }
        }

        #endregion

        /// <summary>
        /// Checks if the server is running
        /// </summary>
        /// <returns></returns>
        public bool ServerIsRunning()
        {
            if (OfflineHost)
                return true;

            // For online hosts, running means at least one main curve is active; no separate
            // server query is made.
            return manager.AcManager.AtLeastOneCurveIsActive();
        }

        /// <summary>
        /// Checks if the server is connected
        /// </summary>
        /// <returns></returns>
        public bool ServerConnected()
        {
            // Reports false when the host has no IServerConnectedProvider.
            IServerConnectedProvider prov = host.GetService(typeof(IServerConnectedProvider)) as IServerConnectedProvider;
            return prov != null && prov.IsServerConnected();
        }

        private void CheckDataServer_tick(object sender, EventArgs e)
        {
            // Lock order is the load lock, then the connection lock. OnChannelsUpdated takes only
            // the inner lock, so the two cannot deadlock each other.
            lock (loadFromXMLLockObject)
            {
                if (DisposingOrDisposed)
                    return;
                lock (checkConnectedToServerLockObject)
                {
                    // Each transition fires once: the internal handler updates the main graph,
                    // then the event informs the slaves.
                    if (!ServerConnected() && serverConnected)
                    {
                        serverConnected = false;
                        OnServerDisconnected(this, null);
                        if (ServerDisconnectedEvent != null)
                            ServerDisconnectedEvent(this, null);
                    }
                    else if (ServerConnected() && !serverConnected)
                    {
                        serverConnected = true;
                        OnServerConnected(this, null);
                        if (ServerConnectedEvent != null)
                            ServerConnectedEvent(this, null);
                    }
                    // The running state is polled the same way; starting runs the full
                    // resynchronisation and stopping only updates curves and legend.
                    if (!ServerIsRunning() && serverRunning)
                    {
                        serverRunning = false;
                        OnServerStoppedRunning();
                    }
                    else if (ServerIsRunning() && !serverRunning)
                    {
                        serverRunning = true;
                        OnServerStartedRunning();
                    }
                }                
            }
        }

        public event EventHandler ServerConnectedEvent;
        public event EventHandler ServerDisconnectedEvent;

        /// <summary>
        /// Called by the checkDataServer_tick-timer to update the view when the server gets disconnected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnServerDisconnected( object sender, EventArgs args )
        {
            manager.Legend.Update();
        }

        /// <summary>
        /// Called by the checkDataServer_tick-timer to update the view when the server gets connected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnServerConnected( object sender, EventArgs args )
        {
            // The main input mode is compared before and after resynchronisation. Example:
            // TimeSignal before and TimeSignalOrder after differ, so an online view performs one
            // clearing action pass.
            bool inspectraChange = manager.MainInputMode != FFTInputMode.TimeSignal;

            manager.Legend.Update();
            manager.AcManager.OnServerConnected( host );
            manager.ZoneManager.UpdateBandZones( false );
            manager.MarkerManager.SyncMarkersWithServer();

            bool nowIsInspectraChange = manager.MainInputMode != FFTInputMode.TimeSignal;

            if ( !OfflineHost && inspectraChange != nowIsInspectraChange )
                manager.PerformActions( new SettingsActions( true, false ) );
        }


        private void OnServerStartedRunning()
        {
            if ( OfflineHost )
            {
                // Offline hosts first take the number of Inspectra inputs from the host, when that
                // service exists.
                var offlineInputs = host.GetService( typeof( IOfflineInputs ) ) as IOfflineInputs;
                if ( offlineInputs != null )
                    // select not zero based inspectra pipes
                    manager.AcManager.UpdateOfflineInspectraInputs( offlineInputs.GetNrOfflineInspectraInputs() );
            }

            manager.ZoneManager.UpdateBandZones( false );

            manager.AcManager.OnServerStartedRunning( host );
            // Paint data and calculator buffers are cleared before the settings round-trip, so
            // curves restart from empty buffers.
            manager.AcManager.ResetPaintData();
            foreach ( Curve c in manager.AcManager.Curves )
                c.ClearCalculatorBuffers();
            // Re-applying the main settings makes every sub-manager rebuild against the running
            // server; marker, zone and factor buffers are reset afterwards.
            manager.ApplySettings( manager.CreateSettings() );
            SettingsActions a = new SettingsActions( true, false );

            manager.Legend.Update();
            manager.ZoneManager.UpdateBandZones( false );
            manager.MarkerManager.ResetBuffers();
            manager.ZoneManager.ResetBuffers();
            manager.AbManager.ResetFactorBuffers();
            manager.MarkerManager.SyncMarkersWithServer();
            // Only online views perform the clearing actions here; offline views redraw through
            // their results.
            if ( !OfflineHost )
                manager.PerformActions( a );
        }

        private void OnServerStoppedRunning()
        {
            // Stopping passes the host to the curves and refreshes the legend only; data is kept.
            manager.AcManager.OnServerStoppedRunning( host );
            manager.Legend.Update();
        }

        public int[] GetOptionLicenses()
        {
            return new int[0];
        }

        public void SetOptionLicenseValues(byte[] values)
        {
        }

        public event EventHandler OptionLicensesChanged;

        public bool ContourLicensed
        {
            // Reports bContourLicensed, which nothing in this class changes.
            get { return bContourLicensed; }
        }

        public BandsAndEventsSettings GetBandsAndEventsSettings()
        {
            return manager.AcManager.BandsAndEventsSettings;
        }

        public List<int> GetCandidateEventNumbersForShowingLimits( Guid curveId, InspectraAnalogSignalFunction bf )
        {
            List<int> candidateEvents = new List<int>();

            // An unknown curve gives an empty list, never null.
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c == null )
                return candidateEvents;
            // NO_BAND_CURVE means use the curve's own band function.
            if ( bf == InspectraAnalogSignalFunction.NO_BAND_CURVE )
                bf = c.BandCurveFunction;

            return c.GetEventNumbersForShowingLimitCurves( bf );
        }

        public bool BandIsVisible( Guid curveId, int bandNumber )
        {
            // False when the curve is unknown, has no FFT settings or lacks the band.
            FFTCurveSettings fftCurveSettings = GetCurveSettings( curveId ) as FFTCurveSettings;
            if ( fftCurveSettings == null )
                return false;
            
            ViewBandMetadata bandMetadata = fftCurveSettings.BandMetadata.Find(x => x.BandNumber == bandNumber);
            return bandMetadata != null && bandMetadata.ShowBand;
        }

        public void VisualizeBand( Guid curveId, bool visible, int bandNumber )
        {
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c == null )
                return;
            c.VisualizeBand( visible, bandNumber );
        }

        public void VisualizeBands(Guid curveId, bool visible, List<int> bandNumbers)
        {
            var curve = manager.AcManager.GetCurveWithCurveId(curveId);
            if (curve == null)
                return;
            curve.VisualizeBands(visible, bandNumbers);
        }

        public bool BandIsCollapsed( Guid curveId, int bandNumber )
        {
            CurveSettings s = GetCurveSettings( curveId );
            if ( s == null )
                return false;
            // Same lookup as BandIsVisible but for the collapsed flag; any missing piece gives
            // false.
            ViewBandMetadata b = s.BandMetadata.Find( x => x.BandNumber == bandNumber );
            return b != null && b.ShowCollapsed;
        }

        public void CollapseBand( Guid curveId, bool collapse, int bandNumber )
        {
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c == null )
                return;
            c.CollapseBand( collapse, bandNumber );
        }

        public ViewBandMetadata GetSpectrumBandMetadata( Guid curveId, int bandNumber )
        {
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c == null )
                return null;
            return c.GetBandMetadata( bandNumber );
        }

        public List<ViewBandMetadata> GetSpectrumBandMetadata( Guid curveId )
        {
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c == null )
                return null;
            return c.GetBandMetadata(  );
        }

        public void UpdateSpectrumBandMetadata( Guid curveId, ViewBandMetadata spectrumBandMetadata )
        {
            // The curve must exist; its lookup result is used without a null check.
            this.manager.AcManager.GetCurveWithCurveId( curveId ).UpdateSpectrumBandMetadata( spectrumBandMetadata );
        }

        public bool IsShowBands()
        {
            return manager.AcManager.IsShowBands();
        }

        public bool IsEnableCollapsedBands()
        {
            return manager.AcManager.IsEnableCollapsedBands();
        }

        public void UpdateShowBands(bool bShow)
        {
            manager.AcManager.UpdateShowBands(bShow);
        }

        public void UpdateEnableCollapsedBands(bool bShow)
        {
            manager.AcManager.UpdateEnableCollapsedBands(bShow);
        }

        public Guid GetInteractiveMarkerId()
        {
            return manager.MarkerManager.InteractiveMarkerId;
        }

        public List<MarkerValue> GetMarkerValues( Guid markerGuid, int harmonicNumber, List<Guid> curveGuids, int recordNumber)
        {
            // Marker values are read from the main marker manager for the given harmonic, curves
            // and record.
            return manager.MarkerManager.GetSpectrumMarkerValues(markerGuid, harmonicNumber, curveGuids, recordNumber);
        }

        public string GetTickAxisUnit()
        {
            return manager.AbManager.TickAxisUnit;
        }

        public FillStyle GetFillStyle( Guid curveId )
        {
            // Unknown curves give FillStyle.None here and CurveStyle.Curve in GetCurveStyle.
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c != null )
                return c.FillStyle;
            return FillStyle.None;
        }

        public CurveStyle GetCurveStyle( Guid curveId )
        {
            Curve c = manager.AcManager.GetCurveWithCurveId( curveId );
            if ( c != null )
                return c.CurveStyle;
            return CurveStyle.Curve;
        }

        public void GetSliceData( Guid curveId, Guid markerId, int harmonicMultiplier, 
            out List<MarkerValue> markerValues )
        {
            markerValues = manager.MarkerManager.GetSpectrumMarkerValues(curveId, markerId, harmonicMultiplier);
        }

        

        public bool GetSlaveCollapsingSupported()
        {
            return true;
        }

        public bool IsDraggingDragLine()
        {
            // True while any drag line is being dragged, whether in the slave manager, the split
            // container or a single slave.
            return allSlavesManager.draggingDragLine || splitContainer.IsDraggingDragLine() || allSlavesManager.SomeSlaveIsDragging();
        }

        public bool ContainsMouseCursor()
        {
            return splitContainer.ContainsMouseCursor();
        }

        public string GetMarkerTooltip(Guid markerId)
        {
            return manager.MarkerManager.GetMarkerTooltip(markerId);
        }

        public int GetInspectraModuleNumber( string inspectraId )
        {
            // The host must provide an IModuleNumberProvider.
            return ( manager.View.ViewHost3.GetService( typeof( IModuleNumberProvider ) ) as IModuleNumberProvider ).GetModuleNumber( inspectraId );
        }

        public bool CanRotateLabelOfInteractiveMarker() { return manager.MarkerManager.CanRotateLabelOfInteractiveMarker(); }
        public bool CanDoMarkersInSidebands() { return manager.MarkerManager.CanDoMarkersInSidebands(); }
        public void DoMarkersInSidebands() { manager.MarkerManager.DoMarkersInSidebands(); }
        public void AdvanceInteractiveLabelState() { manager.MarkerManager.AdvanceInteractiveLabelState(); }
        public void ChangeMarkerCollapsedState(Guid markerId) { manager.MarkerManager.ChangeMarkerCollapsedState(markerId); }
        public void ChangeMarkerEnabledState(Guid markerId, bool enable) { manager.MarkerManager.ChangeMarkerEnabledState(markerId, enable); }
        public List<Guid> GetHighlightedMarkers() { return manager.MarkerManager.GetHighlightedMarkers(); }
        public void ChangeHighlightedMarkers(List<Guid> markerIds) { manager.MarkerManager.ReplaceMarkersToHighlight(markerIds); }
        public void EnableColorZone(Guid curveGuid, int bandNumber, bool enabled) { manager.ZoneManager.EnableColorZone(curveGuid, bandNumber, enabled); }
        public void EnableColorZonesIfBandsEnabled(Guid curveGuid) { manager.ZoneManager.EnableColorZonesIfBandsEnabled(curveGuid); }
        public void RemoveAllColorBands(Guid curveGuid) { manager.ZoneManager.RemoveAllColorBands(curveGuid); }
        public List<Guid> GetStaticSidebandMarkerIds() { return manager.MarkerManager.GetStaticSidebandMarkerIds(); }
        public List<Guid> GetStaticMarkerIds() { return manager.MarkerManager.GetStaticMarkerIds();}
        public void MarkerSidebandOffsetChanged(Guid id, double sidebandOffset) { manager.MarkerManager.MarkerSidebandOffsetChanged(id, sidebandOffset); }
        public CurveData GetSelectedSynchronizedCurveData() { return manager.GetSelectedSynchronizedCurveData(); }
        public CurveData GetSynchronizedCurveData() { return manager.GetSynchronizedCurveData(); }
        public double GetMainManagerInteractiveMarkerMultiplier() { return manager.MarkerManager.GetTickValueOfInteractiveMarker(); }
        public void RemoveInvalidDragIds(List<string> ids) { manager.RemoveInvalidDragIds(ids); }
        public List<Guid> AddCurvesWithIds(String[] ids)
        {
            // Curves are added through the drop path; null results are skipped, so the list can be
            // shorter than ids.
            manager.SetDragStrings( ids );
            List<ICurve> result = manager.DropCurve( null, false, false);
            List<Guid> guids = new List<Guid>();
            foreach (ICurve ic in result)
                if (ic != null)
                    guids.Add(ic.GetCurveId());
            return guids;
        }

        public void Pause()
        {
            manager.Pause();
        }
        public void UnPause()
        {
            manager.UnPause(false);
        }
        public bool IsPaused()
        {
            return manager.Paused;
        }
        public bool CanShowSpectrumMarkers()
        {
            return manager.MarkerManager.CanShowMarker();
        }

        public Color GetColorOfBand(Guid curveId, int bandNumber, out bool ok) 
        { 
            return manager.ZoneManager.GetColorOfBand(curveId, bandNumber, out ok); 
        } 

        public void FullInvalidate()
        {
            // Repaints the split container with its children, then the slaves and the main graph.
            this.splitContainer.Invalidate(true);
            this.AllSlavesManager.Invalidate();
            manager.Invalidate();
        }

        public void Invalidate(HashSet<IGraphManager> managersToInvalidate)
        {
            // A null set is ignored.
            if (managersToInvalidate == null)
                return;
            foreach (IGraphManager mgr in managersToInvalidate)
                mgr.Invalidate();
        }

        /// <summary>
        /// Set for the duration of printing. GetLeftWidthOfOtherManagers then returns an empty map,
        /// so each graph aligns only by itself.
        /// </summary>
        bool bBlockLeftWidth = false;
        public void DisableLeftWidthBeforePrinting()
        {
            // Margins are reset before the block is set, so printing starts from fresh widths.
            ResetLeftWidth(false);
            bBlockLeftWidth = true;
        }
        public void ReEnableLeftWidthAfterPrinting()
        {
            bBlockLeftWidth = false;
        }

        public void ResetLeftWidth()
        {
            ResetLeftWidth(true);
        }

        public void ResetLeftWidth(bool doLayoutAllManagers)
        {
            manager.LayoutManager.ResetLeftWidth(true);
            if (allSlavesManager != null)
                allSlavesManager.ResetLeftWidth(true);
            if (doLayoutAllManagers)
                DoLayoutAllManagers();
        }

        public void ClearLeftWidth()
        {
            manager.LayoutManager.ResetLeftWidth(false);
            if (allSlavesManager != null)
                allSlavesManager.ResetLeftWidth(false);
        }

        public Dictionary<IGraphManager, int> GetLeftWidthOfOtherManagers(IGraphManager man)
        {
            Dictionary<IGraphManager, int> dict = new Dictionary<qualelia.View.FFT.IGraphManager, int>();

            // Returns an empty map while printing is in progress.
            if (bBlockLeftWidth) // eg printing to png file
                return dict;

            // The asking manager is left out, and so is a hidden main graph; the slaves add their
            // own entries.
            if (!Object.ReferenceEquals(manager, man) && !manager.LayoutManager.MainWindowInvisible)
                dict.Add(manager, manager.LayoutManager.GetTotalLeftWidthInLastLayout());
            Dictionary<IGraphManager, int> dictSlaves = allSlavesManager.GetLeftWidthOfOtherManagers(man);
            foreach (IGraphManager im in dictSlaves.Keys)
                dict.Add(im, dictSlaves[im]);
            return dict;
        }

        #region IZoneControl Members

        public qualelia.Utility.OverlayWindowManager GetOverlayWindowManager()
        {
            return this.overlayWindowManager;
        }

        #endregion

        public ResultInformation GetFFTInformation(int recordNumber, Guid curveId, InspectraAnalogSignalFunction bandFunction)
        {
            // Null is returned when the curve, the record data or the value axis is missing.
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            if (c == null)
                return null;
            CurveData cd = c.GetCurveData(recordNumber);
            if (cd == null)
                return null;
            Axis valueAxis = manager.AcManager.GetValueAxis(c);
            if (valueAxis == null)
                return null;
            // NO_BAND_CURVE falls back to the curve's own band function, as in
            // GetCandidateEventNumbersForShowingLimits.
            if (bandFunction == InspectraAnalogSignalFunction.NO_BAND_CURVE)
                bandFunction = c.BandCurveFunction;

            ResultInformation resultInformation = new ResultInformation();
            resultInformation.BandInformations = cd.BandInformations;
            resultInformation.CombinationInformations = cd.CombinationInformations; // this returns the real combinations (unaliased)
            // The list constructor makes a new list, so the caller can change it without touching
            // the curve data's list.
            resultInformation.TimeInformations = new List<qualelia.FFT.Managed.TimeInformation>(cd.TimeInformations);
            resultInformation.DataDelta = c.DeltaBase;
            // Values are computed for the requested band function with the curve's difference,
            // event and limit settings.
            resultInformation.DataValues = cd.GetData(manager.BandSpectrum, bandFunction, c.BandFunctionDifferenceConfig, c.EventMode, c.TeachReferenceForLimits);

            return resultInformation;
        }

        public List<Guid> GetCurveIds()
        {
            List<Guid> curveGuids = new List<Guid>();
            // Ids in curve order.
            List<Curve> curves = manager.AcManager.Curves;
            for (int i = 0; i < curves.Count; i++)
            {
                Guid id = curves[i].GetCurveId();
                curveGuids.Add(id);
            }
            return curveGuids;
        }

        public List<CurveMetadata> GetCurvesMetadata()
        {
            return this.manager.AcManager.GetCurvesMetadata();
        }

        public CurveSettings GetCurveSettings(Guid id)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(id);
            if (c == null)
                return null;
            // Null for an unknown curve; otherwise freshly created settings.
            return c.CreateSettings();
        }

        public bool HasCurveWithId(Guid id)
        {
            return manager.AcManager.GetCurveWithCurveId(id) != null;
        }

        public void GetBaseExtremesOfSelectedPlane(out double min, out double max, ScaleType baseScaleType)
        {
            manager.AbManager.GetMinAndMax(out min, out max, baseScaleType, true);
        }

        public double GetTickAxisMaximum(int selectedRecord)
        {
            return manager.MarkerManager.GetTickAxisMaximum(selectedRecord);
        }

        public AbSettings GetAbSettings()
        {
            return manager.AbManager.CreateSettingsWithAxesSettings();
        }

        public List<ScaleDouble> GetZoomStackAb()
        {
            return manager.AbManager.GetZoomStack();
        }

        public int GetSelectedRecord()
        {
            return manager.AcManager.SelectedRecord;
        }

        public int GetPlaneCountSetting()
        {
            return manager.LayoutManager.PlaneCountSetting;
        }

        public bool IsLocked()
        {
            return Locked;
        }

        public bool IsActive()
        {
            return Active;
        }

        #region IGraphManagerControl Members

        public FFTView GetView()
        {
            return this;
        }

        public System.Windows.Forms.Control.ControlCollection GetControls()
        {
            return this.Controls;
        }

        public string GetViewName()
        {
            return name;
        }

        public void ChangeBackColor(Color backColor)
        {
            this.BackColor = backColor;
            splitContainer.BackColor = backColor;
        }

        public string GetStringToShow(string channelId)
        {
            string txt = (host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser).GetDisplayName(channelId);
            return txt == null ? "" : txt;
        }

        public bool HideMarkerDots
        {
            get { return manager.MarkerManager.HideMarkerDots; }
        }
        #endregion
        public void MainPaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool resetDynamicScaleSliders = true)
        {
            this.AllSlavesManager.SourcePaintDataUpdated(ids, doNotInvalidate, calcPaintData, resetDynamicScaleSliders);
        }


        public void ManagerUpdated(ManagerUpdatedObject updatedObject)
        {
            this.AllSlavesManager.ManagerUpdated(updatedObject);
        }

        public qualelia.FFT.Managed.FFTInputMode GetInputMode()
        {
            return this.InputMode;
        }

        public double GetStartLength(Guid curveGuid)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(curveGuid);
            // Returns 0 for an unknown curve or one without FFT settings, as GetNumberOfSamples
            // returns -1.
            if (c == null || c.FFTSettings == null)
                return 0;
            return c.FFTSettings.CalcSettings.ResLength;
        }

        public double GetCurveDeltaBase(Guid id)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(id);
            if (c == null)
                return -1;
            return c.DeltaBase;
        }

        public double GetCurveMaxBase(Guid id)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(id);
            if (c == null)
                return -1;
            return c.MaxFreq;
        }

        public int GetColorIndex(Guid curveId)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            if (c != null)
                return c.ColorIndex;
            return -1;
        }

        public int GetAxisColorIndexOfFirstCurve()
        {
            // Returns -1 when there are no curves; otherwise the colour index of the first curve's
            // value axis.
            if (manager.AcManager.Curves.Count > 0)
                return manager.AcManager.GetValueAxis(manager.AcManager.Curves[0]).ColorIndex;
            else
                return -1;
        }

        public ZoneManagerSettings GetZoneManagerSettings()
        {
            return manager.ZoneManager.CreateSettings();
        }

        public MarkerSettings GetMarkerSettings()
        {
            return manager.MarkerManager.CreateSettings();
        }

        public GeneralSettings GetGeneralSettings()
        {
            // A clone, so callers cannot change the live general settings.
            return manager.General.Clone();
        }

        public ResourceSettings GetResourceSettings()
        {
            return manager.GetResourceSettings();
        }

        public ZoneData[] GetCurrentZones_Y(Guid curveId)
        {
            // Zones are read for the currently selected record.
            return manager.ZoneManager.GetCurrentYData(curveId, manager.AcManager.SelectedRecord);
        }

        public ZoneData[] GetCurrentZones_X(Guid curveId)
        {
            return manager.ZoneManager.GetCurrentXData(curveId, manager.AcManager.SelectedRecord);
        }

        /// <summary>
        /// Depth counter for nested calls. Only the outermost DoLayoutAllManagers recalculates
        /// paint data.
        /// </summary>
        int counterDoLayoutAllManagers = 0;
        public void DoLayoutAllManagers()
        {
            // Example: when a slave layout calls back in, the inner call leaves the counter at 1
            // and skips the recalculation. The outer call brings it to 0 and calculates once.
            counterDoLayoutAllManagers++;

            manager.LayoutManager.DoLayout(new HashSet<IGraphManager>());
            allSlavesManager.DoLayoutAllLayoutManagers();

            counterDoLayoutAllManagers--;
            // Slaves recalculate before the main graph.
            if (counterDoLayoutAllManagers == 0)
            {
                allSlavesManager.CalcPaintDataInSlaves();
                manager.CalcPaintData(null, false);
            }
        }

        public int GetNumberOfSamples(Guid curveId)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            if (c == null || c.FFTSettings == null)
                return -1;
            return c.FFTSettings.CalcSettings.ResData;
        }

        public int GetDataTimeBase(Guid curveId)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            if (c == null)
                return 0;
            return c.Settings.TbData;
        }

        public void GetInfoForTimeSlave(Guid curveId, out double delta, out double max)
        {
            // An unknown curve yields -1 for both outputs.
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            if (c == null)
            {
                delta = -1;
                max = -1;
                return;
            }
            c.GetInfoForTimeSlave(out delta, out max);
        }

        public string GetTimeUnitForSlave()
        {
            return manager.AcManager.GetTimeUnitForSlave();
        }

        public double GetMarkerTickValue(Guid markerId, int recordNumber)
        {
            bool ok;
            // Extreme sentinel values become NaN, and a failed lookup also returns NaN.
            double val = manager.MarkerManager.GetTickFreq(markerId, out ok, recordNumber);
            if (val == double.MaxValue || val == double.MinValue)
                val = double.NaN;
            if (!ok)
                return double.NaN;
            return val;
        }

        public double GetSidebandUnitFactor(Guid id)
        {
            return manager.MarkerManager.GetFrontSidebandUnitFactor(id);
        }
        
        public double GetSidebandOffset(Guid markerId, int recordNumber)
        {
            bool ok;
            // Sentinels become NaN, but a failed lookup returns -1, unlike GetMarkerTickValue.
            // Example: ok false gives -1, while ok true with double.MaxValue gives NaN.
            double val = manager.MarkerManager.GetSidebandOffset(markerId, out ok, recordNumber);
            if (val == double.MaxValue || val == double.MinValue)
                val = double.NaN;
            if (!ok)
                return -1;
            return val;
        }


        public int GetNumberOfNotHiddenRecords()
        {
            return manager.AcManager.GetNbOfNotHiddenRecordsWithData();
        }

        public int GetNbOfRecordsWithData(Guid curveGuid)
        {
            return manager.AcManager.GetNbOfRecordsWithData(curveGuid);
        }

        public void FrequencyMarkerMoved(double tickValue)
        {
            // Only slices and scatter slaves that follow the interactive marker recompute.
            manager.MarkerManager.MoveInteractiveMarker(tickValue, true);
            foreach (SliceManager mgr in allSlavesManager.SliceManagers)
                if (mgr.SliceMarkerIsInteractive)
                    mgr.SourcePaintDataUpdated(mgr.AcManager.GetAllCurveIds(), false, true, true);
            foreach (ScatterManager mgr in allSlavesManager.ScatterManagers)
                if (mgr.ScatterMarkerIsInteractive)
                    mgr.SourcePaintDataUpdated(mgr.AcManager.GetAllCurveIds(), false, true, true);
        }

        public void FrequencyMarkerMoved(Guid id, double tickValue)
        {
            // Interactive markers take the path above. A static marker move recomputes every
            // slice, but no scatter slave.
            if (manager.MarkerManager.IsInteractiveMarker(id))
            {
                FrequencyMarkerMoved(tickValue);
            }
            else
            {
                manager.MarkerManager.MoveStaticMarker(tickValue, id);
                foreach (SliceManager mgr in allSlavesManager.SliceManagers)
                    mgr.SourcePaintDataUpdated(mgr.AcManager.GetAllCurveIds(), false, true, true);
            }
        }

        public void RecordMoved(int recordNumber, SlaveGraphManager sourceSlaveManager)
        {
            // An unchanged record causes no updates.
            if (manager.AcManager.SelectedRecord == recordNumber)
                return;
            manager.AcManager.ChangeSelectedRecord(recordNumber, sourceSlaveManager); // this syncs the slices and the interactive marker
            // The slave that caused the move is skipped; the rest resync and the main graph
            // repaints.
            foreach (SliceManager mgr in allSlavesManager.SliceManagers)
                if (mgr != sourceSlaveManager)
                    mgr.SelectedRecordChanged();
            manager.Invalidate();
        }

        public bool DisposedOrDisposing()
        {
            return DisposingOrDisposed;
        }

        public void GetZoom(Guid curveId, out double minBase, out double maxBase, out double minVert, out double maxVert)
        {
            // The curve must exist and have a value axis; the base range comes from the shared
            // base axis.
            minBase = manager.AbManager.BaseAxis.CurrentScale.Min;
            maxBase = manager.AbManager.BaseAxis.CurrentScale.Max;
            var curv = manager.AcManager.GetCurveWithCurveId(curveId);
            minVert = manager.AcManager.GetValueAxis(curv).CurrentScale.Min;
            maxVert = manager.AcManager.GetValueAxis(curv).CurrentScale.Max;
        }

        public void GetPrecisions(out int xPrecision, out int yPrecision, Guid curveId)
        {
            Curve c = manager.AcManager.GetCurveWithCurveId(curveId);
            manager.MarkerManager.GetPrecisions(out xPrecision, out yPrecision, c);
        }

        public CalculationInformation GetCalculationInformation(string inspectraId)
        {
            CalculationInformation ci = GetCalculationInformation( inspectraId, ViewHost3);
            // Information is returned only when its kind matches the mode: spectrum for FFT and
            // cycle for Cycle; otherwise null.
            if (Mode == ViewMode.FFT && ci is SpectrumCalculationInformation)
                return ci;
            if (Mode == ViewMode.Cycle && ci is CycleCalculationInformation)
                return ci;
            return null;
        }

        public static CalculationInformation GetCalculationInformation(string inspectraId, IViewHost3 viewHost3)
        {
            // The host must provide an IInspectraInfoProvider.
            return (viewHost3.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider).GetInspectraInfo(inspectraId) as CalculationInformation;
        }

        public bool IsAlreadyDisposed()
        {
            return IsDisposed;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        public bool GetShowGrippers()
        {
            return showGrippers;
        }

        public IManager GetSelectedIManager()
        {
            // The main graph takes precedence; otherwise the slave manager reports its selection,
            // which may be null.
            if (manager.IsSelected())
                return manager;
            return allSlavesManager.GetSelectedIManager();
        }

        public void SetNoSelectedGraph()
        {
            // Clears the selection everywhere and refreshes the toolbar.
            manager.SetSelected(false);
            allSlavesManager.SetSelectedGraph(null);
            UpdateToolbarDependingOnSelection();
        }

        public bool SetSelectedGraph(IManager graph)
        {
            // Null, collapsed or invisible graphs clear the selection and return false.
            if (graph == null || graph.IsCollapsed() || !graph.IsVisible())
            {
                SetNoSelectedGraph();
                return false;
            }
            // The main graph's flag is set only when the main graph is the target. The slave
            // manager is always told, so only one graph stays selected.
            if (Object.ReferenceEquals(graph, manager))
                graph.SetSelected(true);
            else
                manager.SetSelected(false);
            allSlavesManager.SetSelectedGraph(graph);
            UpdateToolbarDependingOnSelection();
            return true;
        }

        public int GetNumberOfVisibleIGraphsSelected()
        {
            int i = 0;
            // The main graph counts only while selected and shown.
            if (manager.IsSelected() && !manager.LayoutManager.MainWindowInvisible)
                i++;
            i += manager.View.allSlavesManager.GetNumberOfVisibleIGraphsSelected(); 
            return i;
        }

        public void BeSureAtLeastSomethingIsVisualized()
        {
            // If the main graph is hidden and no slave is shown either, the main window is toggled
            // back on.
            if (manager.IsVisible())
                return;
            if (!allSlavesManager.SomethingIsVisualized())
                BtnShowHideMainWindowClick();
        }

        public void TryToSelectOneGraph()
        {
            if (manager == null || allSlavesManager == null)
                return;
            // Does nothing during disposal.
            if (DisposingOrDisposed)
                return;
            if (!TryToSelectOneGraphInternal())
                SetSelectedGraph(null);
        }

        private bool TryToSelectOneGraphInternal()
        {
            // is selected manager visible?
            if (manager == null || allSlavesManager == null)
                return false;
            // Invisible graphs are deselected first, so the count below considers only visible
            // ones.
            if (!manager.IsVisible())
                manager.SetSelected(false);
            // Exactly one visible selection is kept as it is.
            allSlavesManager.DeselectInvisibleIGraphs();
            // easiest way to find out if there is one selected IGraph: count how many are selected
            if (GetNumberOfVisibleIGraphsSelected() == 1)
                return true; // we are done
            // Otherwise the main graph is chosen when shown, then the first visible slave. If
            // neither works, TryToSelectOneGraph clears the selection.
            if (!manager.LayoutManager.MainWindowInvisible)
                return SetSelectedGraph(manager); // make the main graph selected
            return allSlavesManager.SetSelectedFirstVisibleIGraphOnly();
        }

        #region unit conversion

        public string GetMainAdvanceSignalUnit()
        {
            // An empty string is returned when there is no synchronization curve.
            Curve mainCurve = manager.AcManager.GetSynchronizationCurve();
            if (mainCurve == null)
                return String.Empty;
            return mainCurve.GetAdvanceSignalUnit();
        }
        public string GetCorrectScaledBaseUnit(ScaleType baseScaleType)
        {
            return AbManager.GetCorrectScaledBaseUnit(Mode, manager.AcManager.CreateSettings(), GetMainAdvanceSignalUnit(), baseScaleType);
        }

        public AcSettings GetAcSettings()
        {
            return this.manager.AcManager.CreateSettings();
        }

        #endregion

        /// <summary>
        /// FFT and Cycle are the only distinct values; every other name equals FFT. Example: Mode =
        /// ViewMode.Spectrum makes ViewType return "FFTView" and builds the FFT-only toolbar items.
        /// </summary>
        public enum ViewMode
        {
            FFT = 0,
            Cycle = 1,
            Spectrum = FFT,
            Main = FFT,
            Classic = FFT,
            Normal = FFT,
            SingleCurve = FFT,
        }
    }
}
