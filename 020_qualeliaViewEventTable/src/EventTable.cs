/*
 * Shows events from event stores in a DevExpress grid that runs in one of three modes, live,
 * paused or query, and lets users acknowledge, comment, filter, group and send row commands to
 * other views. Live data is kept per store: a one-second timer registers event subsets with the
 * reader and asks for the span between the newest received stamp and the reader's advance stamp.
 * Response routes every reply into ordered sets that are capped at MaxRows or at the query cap.
 * Pausing freezes the deque the grid is bound to while new events go on into a copy, and going
 * live rebinds to that copy. Reader callbacks may arrive off the GUI thread, so handlers marshal
 * with BeginInvoke, and grid refreshes are either immediate or coalesced by a one-second timer.
 * Settings drive columns, colors, grouping, acknowledge and command rules, and are applied as a
 * clone at start-up, after the properties dialog and after an XML load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.View.EventTable.Properties;
using qualelia.View.Utility;
using Wintellect.PowerCollections;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// Kept out of the designer toolbox; the usable constructor needs a view host, which the
    /// designer cannot supply.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    class EventTable : UserControl,IView, IViewWithProperties2, ICommandingView, IInteractiveView
    {
        #region Variables

        //service providers en reader
        private IViewHost3 host;
        /// <summary>
        /// Reader service taken from the host in the constructor. Subsets, requests, acknowledges
        /// and blobs all go through its EventManager, and its four events feed the live data.
        /// </summary>
        private IHdReader hdReader;

        //settings
        EventTableSettings settings;

        //data structures
        private Deque<EventReaderData> pauseDataList;
        /// <summary>
        /// Together with pauseDataList, this holds the state frozen by GoPause: the list is the
        /// deque the grid was showing, and the set is a clone of liveDataSet used to find rows for
        /// acknowledge updates. GoLive and GoQuery set both to null.
        /// </summary>
        private OrderedSet<EventReaderData> pauseDataSet;
        /// <summary>
        /// Scratch list refilled by each live response with only the events that were new to
        /// liveDataSet; auto-trigger rules are matched against it.
        /// </summary>
        private List<EventReaderData> liveCmdList;
        /// <summary>
        /// Live events in insertion order and the grid's data source in Live mode; liveDataSet
        /// holds the same items ordered, so that duplicates are rejected and the oldest entries can
        /// be trimmed to MaxRows.
        /// </summary>
        private Deque<EventReaderData> liveDataList;
        private OrderedSet<EventReaderData> liveDataSet;
        /// <summary>
        /// Live state per store, keyed by store name. UpdateLiveSubsets replaces the dictionary,
        /// and the timers, reader callbacks and Response read it.
        /// </summary>
        private Dictionary<string, LiveStoreData> liveData;
        /// <summary>
        /// Request id of the resync query sent after the signal list changed, or -1. While it is
        /// set, Response drops every other live reply as stale.
        /// </summary>
        private int signalsUpdatedId;
        /// <summary>
        /// Row cap of the query set. It starts at MaxQueryRows and grows by MaxQueryRows each time
        /// the More link fetches older events.
        /// </summary>
        private int queryMaxCount;
        /// <summary>
        /// Events received for the running query, counted before duplicates and overflow are
        /// discarded; numerator of the progress bar.
        /// </summary>
        private int queryResultCount;
        /// <summary>
        /// Denominator of the progress bar: MaxQueryRows times the number of sub-queries, e.g. 1000
        /// rows and 3 sub-queries give 3000.
        /// </summary>
        private int queryMaxResultCount;
        /// <summary>
        /// Id of the query request still receiving data, -1 once its final reply arrived or it was
        /// cancelled. Several handlers treat a value of 0 or more as a running query.
        /// </summary>
        private int queryRequestId;
        /// <summary>
        /// Query picker that takes the place of the comboTemp placeholder in the toolbar.
        /// </summary>
        private EventQueryEdit comboQuery;
        /// <summary>
        /// Clone of the last query sent, with its variables resolved; the More link narrows its
        /// range and sends it again.
        /// </summary>
        private MultiEventQuery queryExecuted;
        /// <summary>
        /// Query results in insertion order and the grid source in Query mode; queryDataSet mirrors
        /// them in order for duplicate checks and trimming.
        /// </summary>
        private Deque<EventReaderData> queryDataList;
        private OrderedSet<EventReaderData> queryDataSet;
        /// <summary>
        /// When true, the focused row gets highlight colors and a click in the ack column
        /// acknowledges all selected rows. It is false in Live mode and while a query is still
        /// running.
        /// </summary>
        private bool showFocusedRow;

        //information about sorted columns (for group summaries)
        private GridColumn sortedColumn;
        /// <summary>
        /// Column and direction that the current group summary sort was built for, so StartSorting
        /// rebuilds it only when one of them changes.
        /// </summary>
        private ColumnSortOrder sortedColumnOrder;

        //ack comment form and set
        private FormAckComment formAckComment;
        /// <summary>
        /// Predefined ack comments from settings, shared with FormAckComment. A comment found here
        /// is sent with a leading backslash-space marker by UpdateAckComment.
        /// </summary>
        private HashSet<string> setAckComments;

        //row command timer
        private string doubleClickGroup;
        /// <summary>
        /// Rows the last row command acted on; RowStyle highlights them until rowCommandTimer
        /// clears the list.
        /// </summary>
        private List<EventReaderData> rowCommandData;
        /// <summary>
        /// One-shot timer, 750 ms, that ends the highlight of rowCommandData and doubleClickGroup.
        /// </summary>
        private System.Windows.Forms.Timer rowCommandTimer;

        //time update timer
        private System.Windows.Forms.Timer advanceTimer;

        //grid refresh timer
        private System.Windows.Forms.Timer refreshTimer;

        //auto command timer and datastructures
        private System.Windows.Forms.Timer autoCommandTimer;
        /// <summary>
        /// Pending auto command per command-rule index, holding the newest matching live event;
        /// autoCommandTimer sends and clears them.
        /// </summary>
        private Dictionary<int, EventRowCommand> dictAutoCommands;
        /// <summary>
        /// Scratch list that the auto command tick fills from dictAutoCommands to send the commands
        /// in stamp order.
        /// </summary>
        private List<KeyValuePair<int, EventRowCommand>> listAutoCommands;

        //temporary pause state
        private bool tempPaused;
        /// <summary>
        /// Columns whose editor, opened in Live mode, pauses the table until the editor closes.
        /// Field columns named FileName are added when they are created.
        /// </summary>
        private List<GridColumn> tempPauseColumns;

        //add columns
        private Dictionary<string, GridColumn> fieldColumns;

        //word wrap formatting
        private static StringFormat formatWordWrap;

        //local ids
        public static string PluginViewType = "EventTable";
        /// <summary>
        /// Value returned and set through ViewName; defaults to the localized table name.
        /// </summary>
        private string name = Resources.EventTable;
        /// <summary>
        /// Server host seen at the last channel update; when it differs, OnChannelsUpdated reloads
        /// all live data.
        /// </summary>
        private string prevServerHost = string.Empty;
        /// <summary>
        /// Prefix put before every view id that row and auto commands are sent to, and returned as
        /// ParentGUIDPrefix.
        /// </summary>
        private string parentPath = string.Empty;

        //locked/hidden
        bool locked;
        /// <summary>
        /// Locked disables the toolbar unless interaction is allowed; Hidden is only stored and
        /// returned.
        /// </summary>
        bool hidden;

        //last variable queries
        private static Deque<MultiEventQuery> lastVariableMeqs = new Deque<MultiEventQuery>();

        //temporarily ignore edit of combobox editor
        bool ignoreTriggerEdit;

        //to handle group double click
        bool ignoreGroupDoubleClick;

        //to handle grid sorting
        bool ignoreSort;

        //left or right button upped
        MouseButtons lastButtonUp;
        /// <summary>
        /// Comment of the focused row when the comment editor gained focus. Leave restores it
        /// unless a commit set it back to null first.
        /// </summary>
        string resetAckComment;

        //ignore column filter change
        private bool ignoreFilter;

        //tooltips
        GridColumn toolTipLastColumn;
        /// <summary>
        /// Tooltip cache: the last cell, its info and whether the default info was null, so the
        /// handler reuses one ToolTipControlInfo while the mouse stays on a cell.
        /// </summary>
        int toolTipLastRowHandle = -1;
        ToolTipControlInfo toolTipLastInfo;
        bool toolTipLastDefaultWasNull = true;

        //rememberd interactison settings:
        bool bAllowInteraction = true;

        //rememberd expanded group rows
        Dictionary<string, bool> autoExpandOld = new Dictionary<string, bool>();
        /// <summary>
        /// Expanded state per group display text. autoExpandOld holds the remembered states;
        /// ApplyGrouping fills autoExpandNew and then swaps the two, so groups no longer present
        /// are forgotten.
        /// </summary>
        Dictionary<string, bool> autoExpandNew = new Dictionary<string, bool>();

        //used in add fieldcolumns
        List<string> tempFields = new List<string>();

        //properties
        EventTableSettings propSettings;

        //drag and drop
        private bool wasLive;
        /// <summary>
        /// Event ids of the current drag or AddChannel call. The list is reused, and SetDragStrings
        /// fills it with event-type ids only.
        /// </summary>
        private List<string> dragIds;

        #endregion

        #region (Designer) Controls

        //tooltips
        private DevExpress.Utils.ToolTipController toolTipController;
        private System.ComponentModel.IContainer components;
        private StatusStrip statusbar;
        private System.Windows.Forms.ToolStrip toolbar;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnPause;
        private System.Windows.Forms.ToolStripSeparator sep1;
        private System.Windows.Forms.ToolStripButton btnQueryConfig;
        private System.Windows.Forms.ToolStripComboBox comboTemp;
        private System.Windows.Forms.ToolStripButton btnQuery;
        private System.Windows.Forms.ToolStripSeparator sep2;
        private System.Windows.Forms.ToolStripButton btnAckAll;
        private GridControl gridControl;
        private GridView gridView;
        private ToolStripStatusLabel lblStatus;
        private ToolStripProgressBar pbStatus;
        private ToolStripStatusLabel linkMore;
        private GridColumn colPriority;
        private GridColumn colEvent;
        private GridColumn colTrigger;
        private GridColumn colMessage;
        private GridColumn colAck;
        private RepositoryItemTextEdit textEdit;
        private RepositoryItemCheckEdit checkEdit;
        private GridColumn colComment1;
        private GridColumn colComment2;
        private GridColumn colStore;
        private GridColumn colStamp;
        private RepositoryItemImageComboBox triggerEdit;
        private ToolStripStatusLabel lblStatusCount;
        private ToolStripStatusLabel lblStatusSep;
        private ToolStripStatusLabel lblStatusFilter;
        private GridColumn colFolder;
        private RepositoryItemTextEdit stampEdit;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private GridColumn colGroup;
        private System.Windows.Forms.ImageList imagesTrigger;
        private GridColumn colAckComment;
        private GridColumn colAckStamp;
        private GridColumn colUserOs;
        private GridColumn colUserHd;
        private GridColumn colUserClient;
        private RepositoryItemComboBox ackCommentEdit;
        private RepositoryItemButtonEdit noteFileEdit;
        private GridColumn colAnnotation;
        private GridColumn colAttachment;
        /// <summary>
        /// Designer layout: builds the toolbar, the status bar and the grid, binds columns to
        /// EventReaderData properties or to unbound string fields, sets ack check values 0, 1 and
        /// 2, and wires grid and editor events to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualelia.View.EventTable.EventTable));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.statusbar = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbStatus = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatusFilter = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusSep = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.linkMore = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolbar = new System.Windows.Forms.ToolStrip();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnPause = new System.Windows.Forms.ToolStripButton();
            this.sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnQueryConfig = new System.Windows.Forms.ToolStripButton();
            this.comboTemp = new System.Windows.Forms.ToolStripComboBox();
            this.btnQuery = new System.Windows.Forms.ToolStripButton();
            this.sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnAckAll = new System.Windows.Forms.ToolStripButton();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colStore = new DevExpress.XtraGrid.Columns.GridColumn();
            this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEvent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stampEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPriority = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTrigger = new DevExpress.XtraGrid.Columns.GridColumn();
            this.triggerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imagesTrigger = new System.Windows.Forms.ImageList();
            this.colAck = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colAckComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ackCommentEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colAckStamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserOs = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserHd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserClient = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAnnotation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAttachment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.noteFileEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.statusbar.SuspendLayout();
            this.toolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.triggerEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ackCommentEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noteFileEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // statusbar
            // 
            this.statusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.pbStatus,
            this.lblStatusFilter,
            this.lblStatusSep,
            this.lblStatusCount,
            this.linkMore});
            resources.ApplyResources(this.statusbar, "statusbar");
            this.statusbar.Name = "statusbar";
            this.statusbar.ShowItemToolTips = true;
            this.statusbar.SizingGrip = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // pbStatus
            // 
            this.pbStatus.Name = "pbStatus";
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // lblStatusFilter
            // 
            this.lblStatusFilter.Image = global::qualelia.View.EventTable.Properties.Resources.img_filter;
            this.lblStatusFilter.Name = "lblStatusFilter";
            resources.ApplyResources(this.lblStatusFilter, "lblStatusFilter");
            this.lblStatusFilter.Click += new System.EventHandler(this.lblStatusFilter_Click);
            this.lblStatusFilter.MouseEnter += new System.EventHandler(this.lblStatusFilter_MouseEnter);
            this.lblStatusFilter.MouseLeave += new System.EventHandler(this.lblStatusFilter_MouseLeave);
            // 
            // lblStatusSep
            // 
            this.lblStatusSep.Name = "lblStatusSep";
            resources.ApplyResources(this.lblStatusSep, "lblStatusSep");
            this.lblStatusSep.Spring = true;
            // 
            // lblStatusCount
            // 
            resources.ApplyResources(this.lblStatusCount, "lblStatusCount");
            this.lblStatusCount.Image = global::qualelia.View.EventTable.Properties.Resources.img_row;
            this.lblStatusCount.Name = "lblStatusCount";
            // 
            // linkMore
            // 
            this.linkMore.IsLink = true;
            this.linkMore.LinkColor = System.Drawing.Color.Blue;
            this.linkMore.Name = "linkMore";
            this.linkMore.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            resources.ApplyResources(this.linkMore, "linkMore");
            this.linkMore.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkMore.Click += new System.EventHandler(this.linkMore_Click);
            // 
            // toolbar
            // 
            this.toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPlay,
            this.btnPause,
            this.sep1,
            this.btnQueryConfig,
            this.comboTemp,
            this.btnQuery,
            this.sep2,
            this.btnCopy,
            this.btnAckAll});
            resources.ApplyResources(this.toolbar, "toolbar");
            this.toolbar.Name = "toolbar";
            this.toolbar.Resize += new System.EventHandler(this.toolbar_Resize);
            // 
            // btnPlay
            // 
            this.btnPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlay.Image = global::qualelia.View.EventTable.Properties.Resources.img_play;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnPause
            // 
            this.btnPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPause.Image = global::qualelia.View.EventTable.Properties.Resources.img_pause;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // sep1
            // 
            this.sep1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sep1.Name = "sep1";
            resources.ApplyResources(this.sep1, "sep1");
            // 
            // btnQueryConfig
            // 
            this.btnQueryConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnQueryConfig.Image = global::qualelia.View.EventTable.Properties.Resources.img_wrench;
            resources.ApplyResources(this.btnQueryConfig, "btnQueryConfig");
            this.btnQueryConfig.Name = "btnQueryConfig";
            this.btnQueryConfig.Click += new System.EventHandler(this.btnQueryConfig_Click);
            // 
            // comboTemp
            // 
            this.comboTemp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboTemp, "comboTemp");
            this.comboTemp.Name = "comboTemp";
            // 
            // btnQuery
            // 
            this.btnQuery.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnQuery.Image = global::qualelia.View.EventTable.Properties.Resources.img_run;
            resources.ApplyResources(this.btnQuery, "btnQuery");
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // sep2
            // 
            this.sep2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sep2.Name = "sep2";
            resources.ApplyResources(this.sep2, "sep2");
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = global::qualelia.View.EventTable.Properties.Resources.img_copy;
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnAckAll
            // 
            this.btnAckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAckAll.Image = global::qualelia.View.EventTable.Properties.Resources.img_ok;
            resources.ApplyResources(this.btnAckAll, "btnAckAll");
            this.btnAckAll.Name = "btnAckAll";
            this.btnAckAll.Click += new System.EventHandler(this.btnAckAll_Click);
            // 
            // gridControl
            // 
            this.gridControl.AllowDrop = true;
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.textEdit,
            this.checkEdit,
            this.triggerEdit,
            this.stampEdit,
            this.ackCommentEdit,
            this.noteFileEdit});
            this.gridControl.ToolTipController = this.toolTipController;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.GridDragDrop);
            this.gridControl.DragOver += new System.Windows.Forms.DragEventHandler(this.GridDragOver);
            // 
            // gridView
            // 
            this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colStore,
            this.colFolder,
            this.colEvent,
            this.colStamp,
            this.colMessage,
            this.colPriority,
            this.colTrigger,
            this.colAck,
            this.colAckComment,
            this.colAckStamp,
            this.colUserOs,
            this.colUserHd,
            this.colUserClient,
            this.colComment1,
            this.colComment2,
            this.colAnnotation,
            this.colAttachment,
            this.colGroup});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.LevelIndent = 0;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowGroupExpandAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.gridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsDetail.AllowZoomDetail = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsDetail.ShowDetailTabs = false;
            this.gridView.OptionsDetail.SmartDetailExpand = false;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView.OptionsFilter.AllowFilterEditor = false;
            this.gridView.OptionsFilter.AllowMRUFilterList = false;
            this.gridView.OptionsHint.ShowCellHints = false;
            this.gridView.OptionsHint.ShowColumnHeaderHints = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView.OptionsNavigation.UseTabKey = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsSelection.UseIndicatorForSelection = false;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colStamp, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colGroup, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridView.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(this.gridView_DragObjectDrop);
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
            this.gridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_CustomRowCellEdit);
            this.gridView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridView_CalcRowHeight);
            this.gridView.GroupRowExpanded += new DevExpress.XtraGrid.Views.Base.RowEventHandler(this.gridView_GroupCollapsedExpanded);
            this.gridView.GroupRowCollapsed += new DevExpress.XtraGrid.Views.Base.RowEventHandler(this.gridView_GroupCollapsedExpanded);
            this.gridView.GroupRowCollapsing += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridView_GroupCollapsingExpanding);
            this.gridView.GroupRowExpanding += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridView_GroupCollapsingExpanding);
            this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            this.gridView.HiddenEditor += new System.EventHandler(this.gridView_HiddenEditor);
            this.gridView.ShownEditor += new System.EventHandler(this.gridView_ShownEditor);
            this.gridView.StartSorting += new System.EventHandler(this.gridView_StartSorting);
            this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.ColumnFilterChanged += new System.EventHandler(this.gridView_ColumnFilterChanged);
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            this.gridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.gridView_CustomRowFilter);
            this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseUp);
            this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            // 
            // colStore
            // 
            resources.ApplyResources(this.colStore, "colStore");
            this.colStore.ColumnEdit = this.textEdit;
            this.colStore.FieldName = "Store";
            this.colStore.Name = "colStore";
            this.colStore.OptionsColumn.AllowEdit = false;
            this.colStore.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // textEdit
            // 
            this.textEdit.Name = "textEdit";
            // 
            // colFolder
            // 
            resources.ApplyResources(this.colFolder, "colFolder");
            this.colFolder.ColumnEdit = this.textEdit;
            this.colFolder.FieldName = "Folder";
            this.colFolder.Name = "colFolder";
            this.colFolder.OptionsColumn.AllowEdit = false;
            this.colFolder.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colEvent
            // 
            resources.ApplyResources(this.colEvent, "colEvent");
            this.colEvent.ColumnEdit = this.textEdit;
            this.colEvent.FieldName = "Name";
            this.colEvent.Name = "colEvent";
            this.colEvent.OptionsColumn.AllowEdit = false;
            this.colEvent.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colStamp
            // 
            resources.ApplyResources(this.colStamp, "colStamp");
            this.colStamp.ColumnEdit = this.stampEdit;
            this.colStamp.FieldName = "Stamp";
            this.colStamp.Name = "colStamp";
            this.colStamp.OptionsColumn.AllowEdit = false;
            this.colStamp.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.colStamp.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // stampEdit
            // 
            this.stampEdit.Name = "stampEdit";
            this.stampEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.stampEdit_CustomDisplayText);
            // 
            // colMessage
            // 
            resources.ApplyResources(this.colMessage, "colMessage");
            this.colMessage.ColumnEdit = this.textEdit;
            this.colMessage.FieldName = "Message";
            this.colMessage.Name = "colMessage";
            this.colMessage.OptionsColumn.AllowEdit = false;
            this.colMessage.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colPriority
            // 
            resources.ApplyResources(this.colPriority, "colPriority");
            this.colPriority.ColumnEdit = this.textEdit;
            this.colPriority.FieldName = "Priority";
            this.colPriority.Name = "colPriority";
            this.colPriority.OptionsColumn.AllowEdit = false;
            this.colPriority.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colTrigger
            // 
            resources.ApplyResources(this.colTrigger, "colTrigger");
            this.colTrigger.ColumnEdit = this.triggerEdit;
            this.colTrigger.FieldName = "Trigger";
            this.colTrigger.Name = "colTrigger";
            this.colTrigger.OptionsColumn.AllowEdit = false;
            this.colTrigger.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // triggerEdit
            // 
            this.triggerEdit.AutoComplete = false;
            this.triggerEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("triggerEdit.Buttons"))))});
            resources.ApplyResources(this.triggerEdit, "triggerEdit");
            this.triggerEdit.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("triggerEdit.Items"), resources.GetObject("triggerEdit.Items1"), ((int)(resources.GetObject("triggerEdit.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("triggerEdit.Items3"), resources.GetObject("triggerEdit.Items4"), ((int)(resources.GetObject("triggerEdit.Items5"))))});
            this.triggerEdit.LargeImages = this.imagesTrigger;
            this.triggerEdit.Name = "triggerEdit";
            this.triggerEdit.SmallImages = this.imagesTrigger;
            this.triggerEdit.SelectedIndexChanged += new System.EventHandler(this.triggerEdit_SelectedIndexChanged);
            // 
            // imagesTrigger
            // 
            this.imagesTrigger.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesTrigger.ImageStream"));
            this.imagesTrigger.TransparentColor = System.Drawing.Color.Transparent;
            this.imagesTrigger.Images.SetKeyName(0, "img_incoming.png");
            this.imagesTrigger.Images.SetKeyName(1, "img_outgoing.png");
            // 
            // colAck
            // 
            resources.ApplyResources(this.colAck, "colAck");
            this.colAck.ColumnEdit = this.checkEdit;
            this.colAck.FieldName = "AckState";
            this.colAck.Name = "colAck";
            this.colAck.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // checkEdit
            // 
            this.checkEdit.AllowGrayed = true;
            this.checkEdit.Name = "checkEdit";
            this.checkEdit.ValueChecked = 2;
            this.checkEdit.ValueGrayed = 1;
            this.checkEdit.ValueUnchecked = 0;
            this.checkEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.checkEdit_EditValueChanging);
            // 
            // colAckComment
            // 
            resources.ApplyResources(this.colAckComment, "colAckComment");
            this.colAckComment.ColumnEdit = this.ackCommentEdit;
            this.colAckComment.FieldName = "AckComment";
            this.colAckComment.Name = "colAckComment";
            this.colAckComment.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // ackCommentEdit
            // 
            this.ackCommentEdit.AutoComplete = false;
            resources.ApplyResources(this.ackCommentEdit, "ackCommentEdit");
            this.ackCommentEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ackCommentEdit.Buttons"))))});
            this.ackCommentEdit.Name = "ackCommentEdit";
            this.ackCommentEdit.PopupSizeable = true;
            this.ackCommentEdit.SelectedValueChanged += new System.EventHandler(this.ackCommentEdit_SelectedValueChanged);
            this.ackCommentEdit.Enter += new System.EventHandler(this.ackCommentEdit_Enter);
            this.ackCommentEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ackCommentEdit_KeyDown);
            this.ackCommentEdit.Leave += new System.EventHandler(this.ackCommentEdit_Leave);
            // 
            // colAckStamp
            // 
            resources.ApplyResources(this.colAckStamp, "colAckStamp");
            this.colAckStamp.ColumnEdit = this.stampEdit;
            this.colAckStamp.FieldName = "AckStamp";
            this.colAckStamp.Name = "colAckStamp";
            this.colAckStamp.OptionsColumn.AllowEdit = false;
            this.colAckStamp.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.colAckStamp.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colUserOs
            // 
            resources.ApplyResources(this.colUserOs, "colUserOs");
            this.colUserOs.ColumnEdit = this.textEdit;
            this.colUserOs.FieldName = "UserOs";
            this.colUserOs.Name = "colUserOs";
            this.colUserOs.OptionsColumn.AllowEdit = false;
            this.colUserOs.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colUserHd
            // 
            resources.ApplyResources(this.colUserHd, "colUserHd");
            this.colUserHd.ColumnEdit = this.textEdit;
            this.colUserHd.FieldName = "UserHd";
            this.colUserHd.Name = "colUserHd";
            this.colUserHd.OptionsColumn.AllowEdit = false;
            this.colUserHd.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colUserClient
            // 
            resources.ApplyResources(this.colUserClient, "colUserClient");
            this.colUserClient.ColumnEdit = this.textEdit;
            this.colUserClient.FieldName = "UserClient";
            this.colUserClient.Name = "colUserClient";
            this.colUserClient.OptionsColumn.AllowEdit = false;
            this.colUserClient.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colComment1
            // 
            resources.ApplyResources(this.colComment1, "colComment1");
            this.colComment1.ColumnEdit = this.textEdit;
            this.colComment1.FieldName = "Comment1";
            this.colComment1.Name = "colComment1";
            this.colComment1.OptionsColumn.AllowEdit = false;
            this.colComment1.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colComment2
            // 
            resources.ApplyResources(this.colComment2, "colComment2");
            this.colComment2.ColumnEdit = this.textEdit;
            this.colComment2.FieldName = "Comment2";
            this.colComment2.Name = "colComment2";
            this.colComment2.OptionsColumn.AllowEdit = false;
            this.colComment2.OptionsFilter.ImmediateUpdateAutoFilter = false;
            // 
            // colAnnotation
            // 
            resources.ApplyResources(this.colAnnotation, "colAnnotation");
            this.colAnnotation.FieldName = "NoteComment";
            this.colAnnotation.Name = "colAnnotation";
            this.colAnnotation.OptionsColumn.AllowEdit = false;
            this.colAnnotation.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colAttachment
            // 
            resources.ApplyResources(this.colAttachment, "colAttachment");
            this.colAttachment.FieldName = "NoteFile";
            this.colAttachment.Name = "colAttachment";
            this.colAttachment.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colGroup
            // 
            resources.ApplyResources(this.colGroup, "colGroup");
            this.colGroup.FieldName = "colGroup";
            this.colGroup.Name = "colGroup";
            this.colGroup.OptionsColumn.AllowEdit = false;
            this.colGroup.OptionsFilter.ImmediateUpdateAutoFilter = false;
            this.colGroup.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // noteFileEdit
            // 
            resources.ApplyResources(this.noteFileEdit, "noteFileEdit");
            this.noteFileEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("noteFileEdit.Buttons"))), resources.GetString("noteFileEdit.Buttons1"), ((int)(resources.GetObject("noteFileEdit.Buttons2"))), ((bool)(resources.GetObject("noteFileEdit.Buttons3"))), ((bool)(resources.GetObject("noteFileEdit.Buttons4"))), ((bool)(resources.GetObject("noteFileEdit.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("noteFileEdit.Buttons6"))), global::qualelia.View.EventTable.Properties.Resources.img_arrow_download, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("noteFileEdit.Buttons7"), resources.GetObject("noteFileEdit.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("noteFileEdit.Buttons9"))), ((bool)(resources.GetObject("noteFileEdit.Buttons10"))))});
            this.noteFileEdit.Name = "noteFileEdit";
            this.noteFileEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.noteFileEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.noteFileEdit_ButtonClick);
            // 
            // toolTipController
            // 
            this.toolTipController.InitialDelay = 1;
            this.toolTipController.ReshowDelay = 1;
            this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            // 
            // EventTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.statusbar);
            this.Name = "EventTable";
            this.Load += new System.EventHandler(this.OnLoad);
            this.statusbar.ResumeLayout(false);
            this.statusbar.PerformLayout();
            this.toolbar.ResumeLayout(false);
            this.toolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.triggerEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ackCommentEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noteFileEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor and Disposer

        /// <summary>
        /// Builds the shared format for the Stamp and Message cells drawn in
        /// gridView_CustomDrawCell: vertically centered, left aligned and untrimmed, so long text
        /// wraps inside the cell instead of being cut off.
        /// </summary>
        static EventTable()
        {
            //set formats
            formatWordWrap = new StringFormat(StringFormatFlags.FitBlackBox);
            formatWordWrap.LineAlignment = StringAlignment.Center;
            formatWordWrap.Alignment = StringAlignment.Near;
            formatWordWrap.Trimming = StringTrimming.None;
        }

        /// <summary>
        /// Builds only the controls; host, reader, settings and data structures stay unset, so this
        /// instance cannot serve as a view.
        /// </summary>
        private EventTable()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Order matters. Controls come first, then registry settings, data structures, timers, the
        /// reader service, the query combo and ApplySettings. A handle is created next, and the
        /// reader events are hooked last, so callbacks only arrive once all state exists.
        /// </summary>
        public EventTable(IViewHost3 host, HostType hostType)
        {
            //keep host
            this.host = host;

            //create controls etc.
            InitializeComponent();

            //load settings
            settings = EventTableSettings.LoadFromRegistry();

            //initialize data structures
            pauseDataSet = null;
            pauseDataList = null;
            liveCmdList = new List<EventReaderData>();
            liveDataList = new Deque<EventReaderData>();
            liveDataSet = new OrderedSet<EventReaderData>();
            liveData = new Dictionary<string, LiveStoreData>();
            signalsUpdatedId = -1;
            queryRequestId = -1;
            queryExecuted = null;
            queryResultCount = 0;
            // Both caps start at MaxQueryRows; GoQuery resets them again, and the More link raises
            // them.
            queryMaxCount = settings.MaxQueryRows;
            queryMaxResultCount = settings.MaxQueryRows;
            queryDataList = new Deque<EventReaderData>();
            queryDataSet = new OrderedSet<EventReaderData>();
            sortedColumn = null;
            sortedColumnOrder = ColumnSortOrder.None;
            doubleClickGroup = null;
            rowCommandData = new List<EventReaderData>();
            dictAutoCommands = new Dictionary<int, EventRowCommand>();
            listAutoCommands = new List<KeyValuePair<int, EventRowCommand>>();
            fieldColumns=new Dictionary<string,GridColumn>();
            // Editing an ack comment or an attachment from Live mode switches to Pause first, so
            // the row set under the editor stays fixed while new events arrive.
            tempPauseColumns = new List<GridColumn> { colAckComment, colAttachment };

            //create advance timer
            advanceTimer = new System.Windows.Forms.Timer();
            // Runs for the control's whole life. Every second it registers missing subsets and
            // requests unprocessed live ranges.
            advanceTimer.Tick += OnAdvanceTimerTick;
            advanceTimer.Interval = 1000;
            advanceTimer.Enabled = true;

            //create refresh timer
            refreshTimer = new System.Windows.Forms.Timer();
            // Starts disabled. RefreshGrid(false) enables it, so any number of responses within
            // one second lead to a single RefreshData.
            refreshTimer.Tick += OnRefreshTimerTick;
            refreshTimer.Interval = 1000;
            refreshTimer.Enabled = false;

            //create row command timer
            rowCommandTimer = new System.Windows.Forms.Timer();
            rowCommandTimer.Tick += OnRowCommandTimerTick;
            // A command highlight lasts 750 ms from the last command.
            rowCommandTimer.Interval = 750;
            rowCommandTimer.Enabled = false;

            //create auto command timer
            autoCommandTimer = new System.Windows.Forms.Timer();
            autoCommandTimer.Tick += OnAutoCommandTimerTick;
            // Auto commands are sent 750 ms after the first one of a burst is queued, so later
            // events within that window replace earlier ones per rule.
            autoCommandTimer.Interval = 750;
            autoCommandTimer.Enabled = false;

            //create ack comment form and set
            setAckComments = new HashSet<string>();
            // The dialog and the inline comment editor share the same comment set; ApplySettings
            // rebuilds both when settings change.
            formAckComment = new FormAckComment(ackCommentEdit, setAckComments);

            //get reader service
            hdReader = host.GetService(typeof(IHdReader)) as IHdReader;
            // Without a reader the table cannot work, so construction fails.
            if (hdReader == null)
                throw new NotSupportedException("View host doesn't provide HD reader service");

            //create and install query combo
            comboQuery = new EventQueryEdit(hdReader.EventManager);
            // Puts the custom query editor into the toolbar at the placeholder's index; after the
            // insert the placeholder sits at idxTemp + 1 and is removed, keeping its tooltip and
            // enabled state.
            ToolStripControlHost hostQuery = new ToolStripControlHost(comboQuery);
            int idxTemp = toolbar.Items.IndexOf(comboTemp);
            toolbar.Items.Insert(idxTemp, hostQuery);
            toolbar.Items.RemoveAt(idxTemp + 1);
            hostQuery.ToolTipText = comboTemp.ToolTipText;
            hostQuery.Enabled = comboTemp.Enabled;
            hostQuery.AutoSize = false;
            comboTemp.Dispose();

            //apply settings
            ApplySettings(settings, true);

            //create handle
            this.CreateControl();

            //connect events to reader
            hdReader.Advance += hdReader_Advance;
            // Hooked only now, after all structures and settings are in place.
            hdReader.Acknowledged += hdReader_Acknowledged;
            hdReader.SignalsUpdated += hdReader_SignalsUpdated;
            hdReader.SignalDataUpdated += hdReader_SignalDataUpdated;
        }

        /// <summary>
        /// On first load, sizes the query combo to the toolbar and enters Live mode, which binds
        /// the grid to the live list.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            //initialize the edit control
            toolbar_Resize(this, EventArgs.Empty);

            //initialize from settings
            GoLive();
        }

        /// <summary>
        /// Stops every timer, unhooks the reader events, removes registered subsets and cancels
        /// live and query requests before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            //stop all timers
            advanceTimer.Stop();
            advanceTimer.Dispose();
            refreshTimer.Stop();
            refreshTimer.Dispose();
            rowCommandTimer.Stop();
            rowCommandTimer.Dispose();
            autoCommandTimer.Stop();
            autoCommandTimer.Dispose();

            //unload form ack and set
            formAckComment.Dispose();

            hdReader.SignalsUpdated -= hdReader_SignalsUpdated;
            hdReader.Advance -= hdReader_Advance;
            hdReader.Acknowledged -= hdReader_Acknowledged;
            hdReader.SignalDataUpdated -= hdReader_SignalDataUpdated;

            //delete all live subsets
            foreach (LiveStoreData storeData in liveData.Values)
            {
                // Only ids of 0 or more are real subsets or requests: -1 means none, and -2 marks
                // a subset whose registration is still pending.
                if (storeData.SubsetId >= 0)
                {
                    hdReader.EventManager.RemoveSubset(storeData.SubsetId);
                }
                if (storeData.RequestId >= 0)
                {
                    hdReader.EventManager.CancelRequest(storeData.RequestId);
                }
            }
            liveData.Clear();

            //cancel query if necessary
            if (queryRequestId >= 0)
            {
                hdReader.EventManager.CancelRequest(queryRequestId);
                queryRequestId = -1;
            }

            //clean data structures
            liveDataSet.Clear();
            liveDataList.Clear();
            queryDataSet.Clear();
            queryDataList.Clear();

            //dispose the edit control
            comboQuery.Dispose();

            //dispose the base control
            base.Dispose(disposing);
        }

        #endregion

        #region IView Members

        public System.Windows.Forms.Control MainControl
        {
            get { return this; }
        }
        public string ViewType
        {
            get { return PluginViewType; }
        }
        public string ViewName
        {
            get { return name; }
            set { name=value; }
        }

        public bool Locked
        {
            get { return locked; }
            set
            {
                locked = value;
                toolbar.Enabled = bAllowInteraction || !locked;
            }
        }
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }
        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// Live is the only realtime mode. Setting false calls GoPause, which does nothing unless
        /// the table is live.
        /// </summary>
        public bool Realtime
        {
            get { return settings.Mode == PlayMode.Live; }
            set
            {
                if (value)
                    GoLive();
                else
                    GoPause();
            }
        }
        /// <summary>
        /// Forces every store subset to be re-registered, then reloads live data only when the
        /// reader's server host changed since the last call.
        /// </summary>
        public void OnChannelsUpdated()
        {
            //check if subscribe is necessary
            UpdateLiveSubsets(true);

            //check if channels must be refreshed
            if (prevServerHost == hdReader.ServerHost)
                return;

            //update data
            prevServerHost = hdReader.ServerHost;
            RefreshLive();
        }

        /// <summary>
        /// Adds one id as if it were dropped on the grid; ignored when signal changes are not
        /// allowed.
        /// </summary>
        public void AddChannel(string id)
        {
            //no change signals
            if (!AllowChangeSignals) return;

            //add to droplist and perform it
            if (dragIds == null)
                dragIds = new List<string>();
            else
                dragIds.Clear();
            // PerformDrop reads dragIds, so the single id goes through the same path as a drag and
            // drop.
            dragIds.Add(id);

            PerformDrop();
        }

        public void GetChannels(List<string> channels)
        {
            //not implemented
        }

        public string ParentGUIDPrefix
        {
            get { return parentPath; }
            set { parentPath = value; }
        }

        /// <summary>
        /// Interaction counts as allowed when the flag is set or the view is unlocked; the toolbar
        /// follows the same rule.
        /// </summary>
        public bool AllowInteraction
        {
            get { return bAllowInteraction || !locked; }
            set
            {
                bAllowInteraction = value;
                toolbar.Enabled = bAllowInteraction || !locked;
            }
        }

        /// <summary>
        /// An unlocked view always accepts signal changes; a locked one only when interaction is
        /// allowed and its user interaction settings permit changing signals.
        /// </summary>
        public bool AllowChangeSignals
        {
            get
            {
                if (!Locked || (bAllowInteraction && settings.UserInteractionSettings.AllowChangeSignals))
                    return true;
                return false;
            }
        }

        #endregion

        #region Toolbar Actions

        /// <summary>
        /// Pause works only from Live, Play from Pause or Query, and Copy needs a non-live mode
        /// plus a focused data row; group and filter rows have negative handles.
        /// </summary>
        private void UpdateToolbar()
        {
            toolbar.SuspendLayout();

            btnPause.Enabled = settings.Mode == PlayMode.Live;
            btnPlay.Enabled = settings.Mode == PlayMode.Pause || settings.Mode == PlayMode.Query;
            btnCopy.Enabled = (settings.Mode == PlayMode.Pause || settings.Mode == PlayMode.Query) &&
                gridView.FocusedRowHandle >= 0;

            toolbar.ResumeLayout();
        }

        /// <summary>
        /// Gives the query combo the toolbar width minus 200, clamped to 75..400: a 500-pixel
        /// toolbar gives 300, 900 gives 400, 250 gives 75.
        /// </summary>
        private void toolbar_Resize(object sender, EventArgs e)
        {
            if (comboQuery != null)
                comboQuery.Width = Math.Max(75, Math.Min(400, toolbar.Width - 200));
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            GoLive();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            GoPause();
        }

        /// <summary>
        /// Returns true when the caller should try again. Result 0 means the connection failed, and
        /// the user is asked whether to retry. Result 1 means the queries changed elsewhere; if the
        /// user confirms, they are sent again with force, and that call's answer is returned. Any
        /// other result ends the loop.
        /// </summary>
        private bool SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force=false)
		{
			int result = hdReader.EventManager.SetQueries(oldQueries, newQueries, force);

            //connection failed
            if (result == 0)
                return MessageBox.Show(this, Resources.ErrorQueriesSet, Resources.ErrorCaptionConnect, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;

            //changes due to external edit: return if user answered yes
            else if (result == 1)
                return MessageBox.Show(this, Resources.ErrorQueriesOutdated, Resources.ErrorCaptionOutdate, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes &&
                    SetQueries(oldQueries, newQueries, true);

            return false;
		}

        /// <summary>
        /// Refuses to open without a connection and names host and port in the error when known.
        /// After the dialog, the new query list is sent against the list read before it opened, so
        /// edits made elsewhere meanwhile are detected.
        /// </summary>
        private void btnQueryConfig_Click(object sender, EventArgs e)
        {
            if (!hdReader.IsConnected())
            {
                string err = Resources.ErrorQueriesGet;
                if (!string.IsNullOrEmpty(hdReader.ServerHost))
                    err += " (" + hdReader.ServerHost + ":" + hdReader.ServerPort.ToString() + ")";
                MessageBox.Show(this, err, Resources.ErrorCaptionConnect, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            List<MultiEventQuery> oldQueries = hdReader.EventManager.GetQueries();
            using (FormQueryConfig form = new FormQueryConfig(hdReader))
            {
                form.SelectedQuery = comboQuery.SelectedQuery;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    List<MultiEventQuery> newQueries = form.GetQueries();
                    bool retry = true;
                    // Repeats while SetQueries asks for a retry; see its return rule.
                    while (retry)
                        retry = SetQueries(oldQueries, newQueries);

                    // The combo follows the query selected in the dialog even if storing failed.
                    comboQuery.SelectedQuery = form.SelectedQuery;
                }
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            GoQuery();
        }

        /// <summary>
        /// Copies the selected rows through the grid's own clipboard export.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            gridView.CopyToClipboard();
        }

        #endregion

        #region Toolbar Status Actions

        /// <summary>
        /// Resets the status bar for the current mode. When connected, query mode shows a zeroed
        /// progress bar, the executing text and count 0, and other modes hide all three; when
        /// disconnected, it shows the connection error with an icon. Skipped before a handle exists
        /// or after disposal.
        /// </summary>
        private void InitStatus()
        {
            if (!statusbar.IsHandleCreated || statusbar.IsDisposed)
                return;

            statusbar.SuspendLayout();

            if (hdReader.IsConnected())
            {
                if (settings.Mode == PlayMode.Query)
                {
                    pbStatus.Value = 0;
                    pbStatus.Visible = true;
                    lblStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    lblStatus.Text = Resources.QueryExecuting;
                    lblStatus.Visible = true;
                    lblStatusCount.Text = "0";
                    lblStatusCount.Visible = true;
                }
                else
                {
                    pbStatus.Visible = false;
                    lblStatus.Visible = false;
                    lblStatusCount.Visible = false;
                }
            }
            else
            {
                pbStatus.Visible = false;
                lblStatusCount.Visible = false;
                lblStatus.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                lblStatus.Text = Resources.ErrorCaptionConnect;
                lblStatus.Image = Resources.img_error;
                lblStatus.Visible = true;
            }
            linkMore.Visible = false;
            statusbar.ResumeLayout();
        }

        /// <summary>
        /// Shows an error text with its icon and hides count, progress and the More link. An empty
        /// message leaves the bar unchanged; calls from other threads are posted to the GUI thread.
        /// </summary>
        private void SetStatus(string msgError)
        {
            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), msgError);
                return;
            }

            if (!statusbar.IsHandleCreated || statusbar.IsDisposed)
                return;

            if (string.IsNullOrEmpty(msgError))
                return;

            statusbar.SuspendLayout();
            lblStatus.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            lblStatus.Image = Resources.img_error;
            lblStatus.Text = msgError;
            lblStatus.Visible = true;
            lblStatusCount.Visible = false;
            pbStatus.Visible = false;
            linkMore.Visible = false;
            statusbar.ResumeLayout();
        }

        /// <summary>
        /// Updates the query status. showProgress covers the progress bar and executing text,
        /// showMore the More link and showCount the row count; calls from other threads are posted.
        /// </summary>
        private void SetStatus(bool showProgress, bool showMore, bool showCount)
        {
            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool, bool, bool>(SetStatus), showProgress, showMore, showCount);
                return;
            }

            if (!statusbar.IsHandleCreated || statusbar.IsDisposed)
                return;

            statusbar.SuspendLayout();
            // Example: 1000 rows per sub-query, 2 sub-queries and 500 events received give
            // 500*100/2000 = 25, clamped to the bar's minimum and maximum.
            pbStatus.Value = Math.Max(pbStatus.Minimum, Math.Min(pbStatus.Maximum, queryResultCount * 100 / queryMaxResultCount));
            lblStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
            lblStatus.Text = Resources.QueryExecuting;
            lblStatusCount.Text = "" + queryDataList.Count;
            lblStatusCount.Visible = showCount;
            lblStatus.Visible = showProgress;
            pbStatus.Visible = showProgress;
            linkMore.Visible = showMore;
            lblStatusSep.Visible = false; lblStatusSep.Visible = true;
            statusbar.ResumeLayout();
        }

        /// <summary>
        /// Fetches older events for the finished query. It acts only when no request is running, a
        /// query was executed and the set is full at queryMaxCount, which suggests more rows exist
        /// before the oldest one kept.
        /// </summary>
        private void linkMore_Click(object sender, EventArgs e)
        {
            //ignore if query is still executing
            if (queryRequestId < 0 && queryExecuted != null && queryDataSet.Count == queryMaxCount)
            {
                //determine new range based on current
                long upperTicks = queryDataSet.GetFirst().UtcTicks - 1;
                long lowerTicks;
                QueryRange oldRange = queryExecuted.Range;
                // The lower bound keeps the old query's bound: the infinite start, the fixed start
                // of a from-to range, or, for a span, the last element's ticks minus the span.
                if (oldRange.Infinite)
                    lowerTicks = TimeRangeUtc.Infinite.StartTicks;
                else if (oldRange.FromTo)
                    lowerTicks = oldRange.Range.StartTicks;
                else
                    lowerTicks = queryDataSet.GetLast().UtcTicks - oldRange.Span.Ticks;
                QueryRange newRange = new QueryRange(true, false,
                    new TimeRangeUtc(lowerTicks, upperTicks),
                    oldRange.Unit, TimeSpan.Zero);
                // If the bounds cross, nothing is sent, but the link is still hidden below.
                if (newRange.Range.IsValid())
                {
                    //set new range
                    queryExecuted.Range = newRange;

                    //start new query request
                    queryMaxCount += settings.MaxQueryRows;
                    queryMaxResultCount += settings.MaxQueryRows * queryExecuted.Queries.Count;
                    queryRequestId = hdReader.EventManager.AddQueryRequest(queryExecuted, settings.MaxQueryRows);
                    hdReader.EventManager.SendRequest(queryRequestId, Response);
                }
                
                //update toolbar
                statusbar.Cursor = Cursors.Default;
                linkMore.Visible = false;
            }
        }

        /// <summary>
        /// While hovered, the filter icon turns into a remove-filter icon to show that a click
        /// clears the filters.
        /// </summary>
        private void lblStatusFilter_MouseEnter(object sender, EventArgs e)
        {
            lblStatusFilter.Image = Resources.img_filter_remove;
        }
        private void lblStatusFilter_MouseLeave(object sender, EventArgs e)
        {
            lblStatusFilter.Image = Resources.img_filter;
        }
        /// <summary>
        /// Clears every column filter by giving it a Like condition with a null value, hides the
        /// filter indicator and refilters the grid.
        /// </summary>
        private void lblStatusFilter_Click(object sender, EventArgs e)
        {
            lblStatusFilter.Visible = false;
            lblStatusFilter.Image = Resources.img_filter;

            //update columns
            foreach (GridColumn col in gridView.Columns)
            {
                // Suppresses gridView_ColumnFilterChanged, which would otherwise rewrite this
                // filter again.
                ignoreFilter = true;
                col.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Value,
                    null, new FunctionOperator("Like", new OperandProperty(col.FieldName), new OperandValue(null)), string.Empty);
                ignoreFilter = false;
            }

            //update grid
            gridView.RefreshData();
        }
        #endregion

        #region File Actions

        /// <summary>
        /// Switches to Live mode and binds the grid to liveDataList, which kept collecting while
        /// paused or querying.
        /// </summary>
        void GoLive()
        {
            //reset autocommand, because we're resyncing
            if (settings.Mode == PlayMode.Query)
                autoExpandOld.Clear();

            //update data structures
            pauseDataSet = null;
            pauseDataList = null;
            // The paused snapshot is dropped; the live deque already holds everything received
            // meanwhile.
            gridControl.DataSource = liveDataList;
            if (settings.AutoClearFilter)
                gridView.ClearColumnsFilter();

            //auto add fieldColumns
            if (settings.Mode!=PlayMode.Live)
                AutoFieldColumns();

            //update settings
            settings.Mode = PlayMode.Live;

            //update toolbar
            InitStatus();
            gridView.ClearSelection();
            gridView.FocusedColumn = null;
            // Live mode uses single selection and no focus highlight, with focus parked on the
            // first row.
            gridView.FocusedRowHandle = 0;
            gridView.OptionsSelection.MultiSelect = false;
            showFocusedRow = false;
            RefreshGrid(true);
            // Restores remembered expanded states for the live groups, or applies the
            // AutoExpandGroups default.
            ApplyGrouping();
            UpdateToolbar();
        }

        /// <summary>
        /// Forgets all live events and makes every store reload from the start. ReceiveTime goes to
        /// the minimum and AdvanceTime to the maximum, the value meaning no advance seen yet, so
        /// the advance timer waits for the next reader advance and then requests everything up to
        /// it.
        /// </summary>
        void RefreshLive()
        {
            //clear live data
            liveDataList.Clear();
            liveDataSet.Clear();

            //clear grid columns
            if (settings.Mode == PlayMode.Live)
            {
                // The grid shows the live list only in Live mode; otherwise the bound list is left
                // alone.
                AutoFieldColumns();
                RefreshGrid(true);
            }

            //refresh even if not live: empty store to forget previous events
            foreach (LiveStoreData storeData in liveData.Values)
            {
                if (storeData.RequestId >= 0)
                {
                    hdReader.EventManager.CancelRequest(storeData.RequestId);
                    storeData.RequestId = -1;
                }
                storeData.ReceiveTime = DateTime.MinValue.Ticks;
                storeData.AdvanceTime = DateTime.MaxValue.Ticks;
            }
        }

        /// <summary>
        /// Freezes the current live view. Does nothing unless the table is live.
        /// </summary>
        void GoPause()
        {
            //ignore if not live
            if (settings.Mode != PlayMode.Live)
                return;

            //change mode
            settings.Mode = PlayMode.Pause;

            //update toolbar
            InitStatus();

            //create new set
            pauseDataSet = liveDataSet.Clone();
            pauseDataList = liveDataList;
            liveDataList = liveDataList.Clone();

            //update grid control
            gridView.ClearSelection();
            gridView.FocusedColumn = null;
            gridView.OptionsSelection.MultiSelect = true;
            // With grouping, -1 is the first group row handle; without it, focus goes to the first
            // data row. Multi-select and the focus highlight become active.
            gridView.FocusedRowHandle = settings.UseGrouping ? -1 : 0;
            showFocusedRow = true;
            RefreshGrid(true);

            //update settings
            UpdateToolbar();
        }

        /// <summary>
        /// Runs the query selected in the combo. It resets the query structures and binds the grid
        /// to the empty query list first, so the grid is cleared even when validation stops the
        /// query.
        /// </summary>
        void GoQuery()
        {
            //change mode
            settings.Mode = PlayMode.Query;

            //update toolbar
            InitStatus();

            //create query data structures
            pauseDataSet=null;
            pauseDataList=null;
            // Caps return to a single batch, undoing increases from earlier More clicks.
            queryDataList.Clear();
            queryDataSet.Clear();
            queryResultCount = 0;

            //set empty data, until response arrives
            queryMaxCount = settings.MaxQueryRows;
            queryMaxResultCount = settings.MaxQueryRows;
            gridControl.DataSource=queryDataList;

            //clear grid columns
            ClearFieldColumns();

            //clear filter
            if (settings.AutoClearFilter)
                gridView.ClearColumnsFilter();

            //cancel running query
			if (queryRequestId >= 0)
			{
				// Any running query is cancelled, so replies for the old id no longer match
				// queryRequestId in Response.
				hdReader.EventManager.CancelRequest(queryRequestId);
				queryRequestId=-1;
			}

			//get selected query
			bool proceed = true;
            // Works on a clone so resolving variables never changes the query held by the combo.
            MultiEventQuery executeQuery = comboQuery.SelectedQuery == null ? null : comboQuery.SelectedQuery.Clone();
            if (executeQuery == null)
            {
                SetStatus(Resources.NoQuerySelection);
                proceed = false;
            }
            else if (executeQuery.Queries == null || executeQuery.Queries.Count == 0)
            {
                SetStatus(Resources.EmptyQuerySelection);
                proceed = false;
            }
            else if (executeQuery.Range.IsVariable() || executeQuery.ContainsVariables())
            {
                //show form for variable input
                bool variableRange = executeQuery.Range.IsVariable();
                if (variableRange)
                {
                    //find possible duplicate
                    MultiEventQuery prev = lastVariableMeqs.Find((MultiEventQuery q) => { return q.Equals(executeQuery, false); });
                    if (prev != null)
                        executeQuery = prev;
                }

                using (FormVariables form = new FormVariables(executeQuery, variableRange, this.hdReader))
                {
                    form.StartPosition=FormStartPosition.CenterScreen;

                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        //store last variable query
                        lastVariableMeqs.AddToFront(executeQuery);
                        if (lastVariableMeqs.Count > 50)
                            lastVariableMeqs.RemoveFromBack();

                        //clone data to keep original query intact
                        executeQuery = executeQuery.Clone();

                        //resolve variables
                        executeQuery.ResolveVariables();
                    }
                    else
                    {
                        SetStatus(Resources.NoQueryInput);
                        proceed = false;
                    }
                }
            }

            //check if valid range
            if (proceed && executeQuery.Range.FromTo && !executeQuery.Range.Range.IsValid())
            {
                SetStatus(Resources.InvalidQueryRange);
                proceed = false;
            }

            //update grid
            	gridView.ClearSelection();
                gridView.OptionsSelection.MultiSelect = true;
                gridView.FocusedRowHandle = settings.UseGrouping ? -1 : 0;
                showFocusedRow = false;
                RefreshGrid(true);
                UpdateToolbar();

            //continue query if not aborted
            if (proceed)
            {
                //create and send query request
                queryRequestId = hdReader.EventManager.AddQueryRequest(executeQuery, queryMaxCount);
                queryResultCount = 0;
				queryMaxResultCount=settings.MaxQueryRows*executeQuery.Queries.Count;
                queryDataList.Clear();
                queryDataSet.Clear();
                hdReader.EventManager.SendRequest(queryRequestId, Response);
                // Keeps a resolved copy for the More link.
                queryExecuted = executeQuery.Clone();
            }
        }

        /// <summary>
        /// Runs on the GUI thread after the reader's signal list changed. Outside Live mode, live
        /// data is reset to reload later. In Query mode a query without variables is run again. In
        /// Live mode one query over all stores that have advanced replaces the live list once its
        /// reply arrives.
        /// </summary>
        private void hdReader_SignalsUpdated()
        {
            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action(hdReader_SignalsUpdated));
                return;
            }

            //refresh LIVE data if not live
            if (settings.Mode != PlayMode.Live)
            {
                // Same reset as RefreshLive, without touching field columns or the grid, because
                // the grid is not showing live data.
                liveDataList.Clear();
                liveDataSet.Clear();
                foreach (LiveStoreData storeData in liveData.Values)
                {
                    if (storeData.RequestId >= 0)
                    {
                        hdReader.EventManager.CancelRequest(storeData.RequestId);
                        storeData.RequestId = -1;
                    }
                    storeData.ReceiveTime = DateTime.MinValue.Ticks;
                    storeData.AdvanceTime = DateTime.MaxValue.Ticks;
                }
            }

            //reset queries if in playback mode
            if (settings.Mode == PlayMode.Query)
            {
                MultiEventQuery query = comboQuery.SelectedQuery;
                // Queries with variables are not re-run, because that would open the variables
                // dialog unasked.
                if (query != null && !query.Range.IsVariable() && !query.ContainsVariables())
                    GoQuery();
            }

            //send query for new live stamp
            else if (settings.Mode == PlayMode.Live)
            {
                //create query for all subsets
                EventQuery oneExpression = new EventQuery();
                oneExpression.Events = new EventQuery.MultiEventExpression();
                MultiEventQuery meq = new MultiEventQuery(string.Empty, string.Empty);
                meq.Queries.Add(oneExpression);
                long maxStamp = DateTime.MinValue.Ticks;

                //add subset id for all event stores with non-empty subsets
                foreach (var kvp in liveData)
                {
                    LiveStoreData storeData = kvp.Value;

                    //delete existing requests
                    if (storeData.RequestId >= 0)
                    {
                        hdReader.EventManager.CancelRequest(storeData.RequestId);
                        storeData.RequestId = -1;
                    }

                    // Stores that never received an advance are left out of the query; the largest
                    // advance stamp becomes the query's upper bound.
                    if (storeData.AdvanceTime != DateTime.MaxValue.Ticks)
                    {
                        if (maxStamp < storeData.AdvanceTime)
                            maxStamp = storeData.AdvanceTime;

                        List<string> ids=null;
                        if (storeData.Subset.EventIds == null)
                        {
                            // A subset without an id list covers the whole store, written as the
                            // wildcard id.
                            ids = new List<string>(1) { "[*]" };
                        }
                        else
                        {
                            ids = new List<string>(storeData.Subset.EventIds);
                        }
                        oneExpression.Events.IdsPerStore[kvp.Key] = ids;
                    }
                }

                //Execute query if not empty
                if (maxStamp > DateTime.MinValue.Ticks)
                {
                    //specify range
                    TimeRangeUtc timerange = new TimeRangeUtc(0, maxStamp);
                    // The range runs from tick 0 up to the largest advance stamp.
                    meq.Range = new QueryRange(true, false,
                        timerange, QueryRange.RangeUnit.Scans,
                        TimeSpan.Zero);

                    //create request
                    int requestId = hdReader.EventManager.AddQueryRequest(meq, settings.MaxRows);
                    // The id is added to RequestIds of every queried store, so Response feeds the
                    // reply into each of them.
                    foreach (LiveStoreData storeData in liveData.Values)
                    {
                        if (storeData.AdvanceTime != DateTime.MaxValue.Ticks)
                        {
                            storeData.RequestIds.Add(requestId);
                        }
                    }
                    // Marks this as the resync request: Response clears the live list when it
                    // arrives and drops other live replies until then.
                    signalsUpdatedId = requestId;

                    //send request
                    hdReader.EventManager.SendRequest(requestId, Response);
                }
                else
                    RefreshLive();
            }
        }

        #endregion

        #region AckComment

        /// <summary>
        /// Remembers the focused row's comment, with null turned into an empty string, so Leave can
        /// undo an uncommitted edit.
        /// </summary>
        void ackCommentEdit_Enter(object sender, EventArgs e)
        {
            //store reset acknowledge comment to be able to restore if needed
            resetAckComment = null;
            if (gridView.FocusedRowHandle >= 0)
            {
                //get event data
                IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
                if (datalist == null) return;
                int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
                if (index >= 0 && index < datalist.Count)
                    resetAckComment = datalist[index].AckComment ?? string.Empty;
            }
        }
        /// <summary>
        /// Resets the highlight color set by the ack check handler, then puts back the remembered
        /// comment if no commit happened. KeyDown and SelectedValueChanged set resetAckComment to
        /// null when they commit.
        /// </summary>
        void ackCommentEdit_Leave(object sender, EventArgs e)
        {
            ackCommentEdit.Appearance.BackColor = SystemColors.Window;

            if (gridView.FocusedRowHandle < 0)
                return;
            if (resetAckComment == null)
                return;

            //get event data
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (datalist == null) return;
            int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            if (index >= 0 && index < datalist.Count)
            {
                //change ack state
                datalist[index].AckComment = resetAckComment;

                //update grid
                gridView.RefreshRow(gridView.FocusedRowHandle);
            }
        }
        /// <summary>
        /// Sends an acknowledge that carries only this row and the new comment. Returns the
        /// reader's result, and the callers use it to decide whether to keep the edit.
        /// </summary>
        bool UpdateAckComment(EventReaderData data, string text)
        {
            //create request
            EventAckRequest request = CreateAckRequest();
            request.Add(data);

            //add select time if already acknowledged
            if (data.AckState == 2)
            {
                request.AckStamp = data.AckUtcTicks;
                request.UserOs = data.UserOs;
                request.UserHd = data.UserHd;
                request.UserClient = data.UserClient;
            }

            //set comment text
            request.RawComment = string.Empty;
            if (setAckComments.Contains(text))
                request.RawComment = "\\ ";
            request.RawComment += text.Replace("\\","\\\\");

            return hdReader.EventManager.Acknowledge(request);
        }
        /// <summary>
        /// Enter commits the typed comment unless the dialog is open or the dropdown is showing.
        /// Success sets AckState 1, which the check column shows as grayed; failure restores the
        /// old comment.
        /// </summary>
        void ackCommentEdit_KeyDown(object sender, KeyEventArgs e)
        {
            //if ackform is visible, return
            if (formAckComment.Visible)
                return;

            //return if sender isnt combo edit
            ComboBoxEdit edit = sender as ComboBoxEdit;
            if (edit == null)
                return;

            //if popup is open, let value be selected
            if (edit.IsPopupOpen)
                return;

            //return if not pressed
            if (e.KeyCode != Keys.Return)
                return;

            if (gridView.FocusedRowHandle < 0)
                return;

            //get event data
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (datalist == null) return;

            int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            // The focused handle is mapped to a data-source index and checked against the list
            // bounds before use.
            if (index >= 0 && index < datalist.Count)
            {
                //update the item
                if (UpdateAckComment(datalist[index], edit.Text)) datalist[index].AckState = 1;
                else datalist[index].AckComment = resetAckComment;
            }

            //close editor
            e.Handled = true;
            // Clearing the remembered comment before closing the editor keeps Leave from undoing
            // the commit.
            resetAckComment = null;
            gridView.CloseEditor();

            //update view for updated state
            gridView.RefreshRow(gridView.FocusedRowHandle);
        }

        /// <summary>
        /// Choosing a dropdown entry commits it like Enter does. Ignored while FormAckComment is
        /// visible, since that form uses the same comment editor.
        /// </summary>
        void ackCommentEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            //if ackform is visible, return
            if (formAckComment.Visible)
                return;

            if (gridView.FocusedRowHandle < 0)
                return;

            //get event data
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (datalist == null) return;

            //get editor
            ComboBoxEdit edit = sender as ComboBoxEdit;

            //update the item
            int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            // Unlike KeyDown, the index is used without a bounds check.
            if (UpdateAckComment(datalist[index], edit.Text)) 
                datalist[index].AckState = 1;
            else 
                datalist[index].AckComment = resetAckComment ?? string.Empty;

            //close editor
            resetAckComment = null;
            gridView.CloseEditor();

            //update view for updated state
            gridView.RefreshRow(gridView.FocusedRowHandle);
        }

        /// <summary>
        /// Update the acknowledge comment
        /// </summary>
        /// <param name="response"></param>
        void hdReader_Acknowledged(EventAckResponse response)
        {
            // Empty replies are ignored before any thread switch.
            if (response == null || response.Items == null || response.Items.Length==0) return;

            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action<EventAckResponse>(hdReader_Acknowledged), response);
                return;
            }

            //create predicate for acknowledge
            EventAckItem delItem = new EventAckItem();
            // The predicate reads delItem each time it is called, so reassigning delItem in the
            // loops below retargets it to each acknowledged item: same store, event id and stamp.
            Predicate<EventReaderData> pred = (EventReaderData data) =>
                {
                    return data.Store == response.StoreName && data.Id == delItem.EventId && data.UtcTicks == delItem.Stamp;
                };

            //update live data
            foreach (EventAckItem item in response.Items)
            {
                delItem = item;
                // The live set is always updated, because its rows reappear when the table goes
                // live.
                foreach (EventReaderData data in liveDataSet.FindAll(pred))
                {
                    //update time and comment
                    data.AckUtcTicks = response.AckStamp;
                    data.AckComment = response.AckComment;
                    data.UserHd = response.UserHd;
                    data.UserOs = response.UserOs;
                    data.UserClient = response.UserClient;
                }
            }

            //update query data
            if (settings.Mode == PlayMode.Query)
                foreach (EventAckItem item in response.Items)
                {
                    // The query set is updated only in Query mode and the pause set only in Pause
                    // mode; outside Pause mode pauseDataSet is null.
                    delItem = item;
                    foreach (EventReaderData data in queryDataSet.FindAll(pred))
                    {
                        //update time and comment
                        data.AckUtcTicks = response.AckStamp;
                        data.AckComment = response.AckComment;
                        data.UserHd = response.UserHd;
                        data.UserOs = response.UserOs;
                        data.UserClient = response.UserClient;
                    }
                }

            //update pause data
            if (settings.Mode == PlayMode.Pause) 
                foreach (EventAckItem item in response.Items)
                {
                    delItem = item;
                    foreach (EventReaderData data in pauseDataSet.FindAll(pred))
                    {
                        //update time and comment
                        data.AckUtcTicks = response.AckStamp;
                        data.AckComment = response.AckComment;
                        data.UserHd = response.UserHd;
                        data.UserOs = response.UserOs;
                        data.UserClient = response.UserClient;
                    }
                }

            //GUI update
            gridView.RefreshData();
        }
        #endregion

        #region Annotations
        /// <summary>
        /// The download button of the note file editor saves the focused note's blob to a file
        /// chosen by the user, then opens Explorer with the file selected. Only button index 0
        /// acts.
        /// </summary>
        private void noteFileEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            //get event data
            EventReaderData data = null;
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
            if (datalist != null && index >= 0 && index < datalist.Count)
                data = datalist[index];
            if (data == null) return;

            //check button index
            if (e.Button.Index != 0) return;

            //choose file destination
            string fn = null;
            using (SaveFileDialog dlgSave = new SaveFileDialog())
            {
                string filename = data.GetTextValue("FileName") ?? string.Empty;
                // The last save directory is kept in the plugin profile under AnnotationDir and
                // used as the dialog's starting folder.
                string dir = EventTablePlugin.Profiler.ReadProfileString(string.Empty, "AnnotationDir", string.Empty);
                dlgSave.Filter = "All Files(*.*) | *.*";
                dlgSave.DefaultExt = Path.GetExtension(filename);
                // When the stored file name has an extension, a filter for it is put in front of
                // the all-files filter.
                if (dlgSave.DefaultExt.Length > 0)
                {
                    dlgSave.AddExtension = true;
                    dlgSave.Filter = dlgSave.DefaultExt + " files (*." + dlgSave.DefaultExt + ")|*." + dlgSave.DefaultExt
                                            + "|" + dlgSave.Filter;
                    dlgSave.FilterIndex = 0;
                }
                dlgSave.FileName = Path.Combine(dir, filename);
                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                {
                    fn = dlgSave.FileName;
                    EventTablePlugin.Profiler.WriteProfileString(string.Empty, "AnnotationDir", Path.GetDirectoryName(fn));
                }
            }
            if (string.IsNullOrEmpty(fn)) return;

            //load data and show  
            bool ok = false;
            // The file is created or truncated before the blob is read; on failure an error box is
            // shown.
            using (FileStream stream = new FileStream(fn, FileMode.Create, FileAccess.Write, FileShare.None))
                ok = hdReader?.EventManager?.GetBlob(data, "FileData", "FileName", stream) == true;
            if (ok)
            {
                //show file in explorer
                string args = string.Format("/select, \"{0}\"", fn);
                Process.Start("explorer.exe", args);
            }
            else MessageBox.Show(this, Resources.ErrorCreateFile,Resources.ErrorOccurred,MessageBoxButtons.OK,MessageBoxIcon.Error);
        }
        #endregion

        #region GridView Events
        /// <summary>
        /// A click in the ack column acknowledges at once instead of only focusing the cell, but
        /// only on the filter row or on an already selected row.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            //initiate dragdrop of value cells, start cell edit otherwise
            GridHitInfo info = gridView.CalcHitInfo(e.Location);
            if (info.InRowCell && info.Column==colAck)
            {
                //check if we're clicking on an editable check row
                if ((info.RowHandle == GridControl.AutoFilterRowHandle ||
                    Array.IndexOf<int>(gridView.GetSelectedRows(), info.RowHandle) >= 0))
                {
                    //show editor
                    gridView.FocusedRowHandle = info.RowHandle;
                    gridView.FocusedColumn = info.Column;
                    gridView.ShowEditor();
                    CheckEdit edit = gridView.ActiveEditor as CheckEdit;
                    // Without a check editor, the click keeps its default behavior.
                    if (edit == null)
                        return;

                    //mouse event is handled
                    DXMouseEventArgs.GetMouseArgs(e).Handled = true;

                    //single click on filter row changes to next state
                    if (info.RowHandle == GridControl.AutoFilterRowHandle)
                    {
                        // On the filter row each click steps the CheckState enum Unchecked,
                        // Checked, Indeterminate and back to Unchecked; the resulting edit value
                        // becomes the ack filter.
                        edit.CheckState = (CheckState)(((int)edit.CheckState + 1) % 3);
                        gridView.CloseEditor();
                        return;
                    }
                    //single click else checks the item
                    else edit.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Remembers the released button for gridView_DoubleClick and shows the context menu on
        /// right-click. It offers column visibility (disabled when locked), expand and collapse all
        /// when grouping, and properties.
        /// </summary>
        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            //handle right mouse buttons
            lastButtonUp = e.Button;
            if (e.Button != MouseButtons.Right)
                return;

            //context menu availble
            ContextMenuStrip strip = new ContextMenuStrip();

            //column visibility
            ToolStripMenuItem colMenu = new ToolStripMenuItem(Resources.Columns);colMenu.Enabled = !locked;
            // The columns dropdown stays open after a click so several columns can be toggled in
            // turn.
            colMenu.DropDown.Closing += OnColumnsMenuClosing;
            strip.Items.Add(colMenu);
            // The grouping column is internal and never offered.
            foreach (GridColumn col in gridView.Columns)
                if (col != colGroup)
                {
                    ToolStripMenuItem subItem = new ToolStripMenuItem(col.Caption);
                    subItem.Tag = col;
                    subItem.Checked = col.Visible;
                    subItem.Click+=new EventHandler(gridView_ColumnVisibilityChanged);
                    colMenu.DropDownItems.Add(subItem);
                }
            strip.Items.Add(new ToolStripSeparator());

            //expand all, collapse all
            if (settings.UseGrouping)
            {
                // Expand and collapse follow AllowInteraction rather than the locked flag.
                colMenu = new ToolStripMenuItem(Resources.ExpandAll,
                    Resources.img_expand, (obj, arg) => { gridView.ExpandAllGroups(); });
                colMenu.Enabled = AllowInteraction;
                strip.Items.Add(colMenu);
                colMenu = new ToolStripMenuItem(Resources.CollapseAll,
                    Resources.img_collapse, (obj, arg) => { gridView.CollapseAllGroups(); });
                colMenu.Enabled = AllowInteraction;
                strip.Items.Add(colMenu);
                strip.Items.Add(new ToolStripSeparator());
            }

            //properties
            colMenu = new ToolStripMenuItem(Resources.Properties + "...", Resources.img_properties, OnShowProperties);
            colMenu.Enabled = !locked;
            strip.Items.Add(colMenu);

            //show context menu
            strip.Show(gridControl, e.Location);
        }
        /// <summary>
        /// Cancels closing only when the close was caused by clicking an item.
        /// </summary>
        private void OnColumnsMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Toggles one column and keeps settings.VisibleColumns in step: a shown column is appended
        /// with its width, and a hidden one is removed by field name.
        /// </summary>
        private void gridView_ColumnVisibilityChanged(object sender, EventArgs e)
        {
            //update item
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            GridColumn col = (item?.Tag as GridColumn);
            if (col == null) return;
            col.Visible = !col.Visible; 
            item.Checked = col.Visible;
            if (col.Visible)
                settings.VisibleColumns.Add(new KeyValuePair<string, int>(col.FieldName,col.Width));
            else
                settings.VisibleColumns.RemoveAll((KeyValuePair<string, int> kvp) => { return kvp.Key == col.FieldName; });
        }

        /// <summary>
        /// Invalidate the rows where the colored cell need to be changed, and trigger the commands
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Both the previous and the new row are repainted so the focus highlight moves.
            gridView.InvalidateRow(e.PrevFocusedRowHandle);
            gridView.InvalidateRow(e.FocusedRowHandle);
            // Selection triggers commands only when CommandOnSelect is set and the table is not
            // live.
            if (settings.Mode != PlayMode.Live && settings.CommandOnSelect)
                TryRowCommand(e.FocusedRowHandle);
            UpdateToolbar();
        }

        /// <summary>
        /// Applies the correct style
        /// </summary>
        private void gridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            //style default
            if (e.RowHandle >= 0)
            {
                //find event
                EventReaderData data = null;
                // Row handles map to data-source indices. Group and filter rows have negative
                // handles and are handled in the branches below.
                IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
                int index = gridView.GetDataSourceRowIndex(e.RowHandle);
                if (datalist != null && index >= 0 && index < datalist.Count)
                    data = datalist[index];
                if (data == null) return;

                //find matching color from colorrule
                bool found = false;
                // The first color rule that applies wins, and the loop stops there.
                foreach (ColorRule rule in settings.ColorRules)
                {
                    if (rule.AppliesTo(data))
                    {
                        e.Appearance.Font = settings.GetFont(rule.Bold, rule.Italic);
                        e.Appearance.BackColor = rule.BackColor;
                        e.Appearance.ForeColor = rule.ForeColor;
                        found = true;
                        break;
                    }
                }
                if (!found && data.Signal != null)
                {
                    //find styling from client, if styling is enabled
                    int[] style;
                    // Without a rule, the signal's own style is used. A missing UseStyle entry
                    // counts as enabled; Style holds bold, italic, fore ARGB and back ARGB.
                    style = data.Signal.GetInfoInts("UseStyle");

                    //defaults to yes when not exists
                    if (style == null || style[0] == 1)
                    {
                        style = data.Signal.GetInfoInts("Style");
                        if (style != null)
                        {
                            // A Style array that is too short or malformed is ignored, leaving the
                            // default look.
                            try
                            {
                                //styling is specified, some of it may be changed by the user
                                e.Appearance.Font = settings.GetFont(style[0] == 1, style[1] == 1);
                                e.Appearance.ForeColor = Color.FromArgb(style[2]);
                                e.Appearance.BackColor = Color.FromArgb(style[3]);
                            }
                            catch 
                            {
                            }
                        }
                    }
                }

                //check if selected
                if (showFocusedRow && e.RowHandle == gridView.FocusedRowHandle)
                {
                    // Applied after the color rules, so the focus highlight and then the command
                    // highlight override them.
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                }

                //command acted on row
                if (rowCommandData.Contains(data))
                {
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = Color.Black;
                }
            }

            //group rows
            else if (gridView.IsGroupRow(e.RowHandle))
            {
                //check if selected
                if (showFocusedRow && e.RowHandle == gridView.FocusedRowHandle)
                {
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                }

                //command acted on group
                if (doubleClickGroup == gridView.GetGroupRowDisplayText(e.RowHandle))
                {
                    // Groups are matched by display text, as stored by TryRowCommand.
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = Color.Black;
                }
            }

            //filter row
            else if (e.RowHandle == GridControl.AutoFilterRowHandle)
            {
                // The filter row turns light green while any column filter is active.
                e.Appearance.BackColor = lblStatusFilter.Visible ? Color.LightGreen : SystemColors.Window;
            }
        }

        /// <summary>
        /// Draw wordwrap columns
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Filter row cells are painted by hand, because filters are stored as raw values
            // inside Like conditions.
            if (e.RowHandle == GridControl.AutoFilterRowHandle)
            {
                //custom handling of trigger column
                if (e.Column == colTrigger)
                {
                    e.Handled = true;
                    if (e.Column.FilterInfo.Value == null) return;
                    // A filter value of 1 shows the incoming image, any other value the outgoing
                    // one; no value leaves the cell blank.
                    Image img = ((int)e.Column.FilterInfo.Value) == 1 ? Resources.img_incoming : Resources.img_outgoing;
                    e.Appearance.DrawBackground(e.Cache, e.Bounds);
                    // The image is centered and clipped: a 16-pixel image in a 40x20 cell is drawn
                    // at X+12, Y+2.
                    e.Graphics.DrawImageUnscaledAndClipped(img,
                        new Rectangle(e.Bounds.X + (e.Bounds.Width - img.Width) / 2, e.Bounds.Y + (e.Bounds.Height - img.Height) / 2,
                            Math.Min(e.Bounds.Width, img.Width), Math.Min(e.Bounds.Height, img.Height)));
                }

                //custom handling of text filters
                else if (e.Column.ColumnEdit is RepositoryItemTextEdit)
                {
                    e.Handled = true;
                    string filter = e.Column.FilterInfo.Value as string;
                    e.Appearance.DrawBackground(e.Cache, e.Bounds);
                    e.Appearance.DrawString(e.Cache, filter ?? string.Empty, Rectangle.Inflate(e.Bounds, -2, 0));
                }

                //custom handling of ack filter
                else if (e.Column.ColumnEdit is RepositoryItemCheckEdit)
                {
                    e.Handled = true;
                    e.Appearance.DrawBackground(e.Cache, e.Bounds);
                    // The ack filter is drawn with a fresh check view info holding the filter
                    // value, so it shows the same three states as the rows.
                    CheckEditViewInfo viewInfo = checkEdit.CreateViewInfo() as CheckEditViewInfo;
                    if (viewInfo == null) return;
                    viewInfo.Bounds = e.Bounds;
                    viewInfo.CalcViewInfo(e.Graphics);
                    viewInfo.EditValue = e.Column.FilterInfo.Value;
                    viewInfo.Painter.Draw(new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(viewInfo, e.Cache, e.Bounds));
                }
            }
            else if (e.Column == colStamp || e.Column == colMessage)
            {
                //handled properly when using autoheight/fit, draw ourselves otherwise
                e.Handled = true;
                // Stamp and message cells are drawn with the wrapping format so their text fits
                // the height computed in gridView_CalcRowHeight.
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                e.Graphics.DrawString(e.DisplayText,
                    e.Appearance.Font, e.Cache.GetSolidBrush(e.Appearance.ForeColor),
                    e.Bounds, formatWordWrap);
            }
        }
        /// <summary>
        /// Data rows whose event is a note with a stored file name get the download button editor
        /// in the attachment column and in a FileName field column, if one exists.
        /// </summary>
        private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.RowHandle < 0) return;

            //set note file repository item, if necessary
            GridColumn colFileName;
            if (e.Column == colAttachment ||
                (fieldColumns.TryGetValue("Field_FileName", out colFileName) &&
                e.Column == colFileName))
            {
                //find event
                EventReaderData data = null;
                IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
                int index = gridView.GetDataSourceRowIndex(e.RowHandle);
                if (datalist != null && index >= 0 && index < datalist.Count)
                    data = datalist[index];
                if (data != null && data.IsNote() && 
                    !string.IsNullOrEmpty(data.GetTextValue("FileName")))
                    e.RepositoryItem = noteFileEdit;
            }
        }
        /// <summary>
        /// Decides whether an editor may open. Comment and attachment editors opened in Live mode
        /// pause first. Ack comments need AllowAck. File editors need a note with a file name, and
        /// during a running query no pausing-column editor opens.
        /// </summary>
        private void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridColumn colFileName;
            //check for temporary live/pause switch
            bool tempGo = false;
            GridColumn col = gridView.FocusedColumn;
            if (tempPauseColumns.Contains(col))
            {
                // In Live mode the editor is cancelled now and reopened after pausing; see the end
                // of this method.
                if (settings.Mode == PlayMode.Live)
                {
                    tempGo = true;
                }
                else if (settings.Mode == PlayMode.Query && queryRequestId >=0)
                {
                    //wait for query to complete, don't allow acknowledge now
                    gridView.FocusedColumn = null;
                    // The query list is still changing, so acknowledging is refused until the
                    // final reply.
                    e.Cancel = true;
                    return;
                }
            }
                //acknowledge comment edit is disabled, if acknowledge is disabled
            if ((col == colAckComment) && !settings.AllowAck)
            {
                // Clearing the focused column keeps the grid from retrying the editor on the same
                // cell.
                gridView.FocusedColumn = null;
                e.Cancel = true;
                return;
            }
             //check for open before showing of editor
            else if (col == colAttachment || (fieldColumns.TryGetValue("Field_FileName", out colFileName) && col ==colFileName))
            {
                //find event
                EventReaderData data = null;
                IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
                int index = gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle);
                if (datalist != null && index >= 0 && index < datalist.Count)
                    data = datalist[index];
                // Rows without a downloadable file never show the button editor.
                if (data == null || !data.IsNote() || string.IsNullOrEmpty(data.GetTextValue("FileName")))
                {
                    gridView.FocusedColumn = null;
                    e.Cancel = true;
                    return;
                }
            }

            //adjust mode
            if (!tempGo) return;
            // The current open is cancelled. The posted action pauses, restores column, scroll
            // position and focus, and opens the editor again; tempPaused makes
            // gridView_HiddenEditor return to Live afterwards.
            e.Cancel = true;
            int rowTop = gridView.TopRowIndex, rowFocus = gridView.FocusedRowHandle;
            this.BeginInvoke(new Action(() =>
            {
                GoPause();
                tempPaused = true;
                gridView.FocusedColumn = col;
                gridView.TopRowIndex = rowTop;
                gridView.FocusedRowHandle = rowFocus;
                gridView.ShowEditor();
            }
                ));
        }
        /// <summary>
        /// On the filter row, the editor starts from the column's raw filter value; the flag keeps
        /// triggerEdit_SelectedIndexChanged from closing the editor during this setup.
        /// </summary>
        private void gridView_ShownEditor(object sender, EventArgs e)
        {
            if (gridView.FocusedRowHandle != GridControl.AutoFilterRowHandle)
                return;

            //initialize trigger edit
            ignoreTriggerEdit = true;
            gridView.ActiveEditor.EditValue = gridView.FocusedColumn.FilterInfo.Value;
            ignoreTriggerEdit = false;
        }
        /// <summary>
        /// Undoes a temporary pause once the editor closes. It remembers the event shown at the
        /// top, goes live, and scrolls so that event is at the top again if it is in the live list.
        /// </summary>
        private void gridView_HiddenEditor(object sender, EventArgs e)
        {
            //undo temp pause
            if (!tempPaused) return;

            //save the top event
            EventReaderData topEvent = null;
            int topRow = gridView.TopRowIndex;
            int topEventIndex = gridView.GetDataSourceRowIndex(topRow);
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (topEventIndex >= 0 && topEventIndex < datalist.Count)
                topEvent = datalist[topEventIndex];

            //reset mode
            GoLive();
            tempPaused = false;

            //scroll to topevent row
            if (topEvent == null) return;
            // GoLive rebound the data source, so the event is looked up again in the new list.
            datalist = gridView.DataSource as IList<EventReaderData>;
            topEventIndex = datalist.IndexOf(topEvent);
            if (topEventIndex >= 0 && topEventIndex < datalist.Count)
            {
                topRow = gridView.GetRowHandle(topEventIndex);
                gridView.TopRowIndex = topRow;
            }
        }

        /// <summary>
        /// Picking a trigger in the filter row closes the editor at once so the filter applies
        /// without another click.
        /// </summary>
        private void triggerEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gridView.FocusedColumn == colTrigger && gridView.FocusedRowHandle == GridControl.AutoFilterRowHandle &&
                !ignoreTriggerEdit)
            {
                //close editor
                gridView.CloseEditor();
            }
        }
        /// <summary>
        /// After a column drag, the visible columns and widths are stored again in their current
        /// order.
        /// </summary>
        private void gridView_DragObjectDrop(object sender, DragObjectDropEventArgs e)
        {
            //update visible columns
            settings.VisibleColumns.Clear();
            foreach (GridColumn col in gridView.Columns)
                if (col.Visible)
                    settings.VisibleColumns.Add(new KeyValuePair<string, int>(col.FieldName,col.Width));
        }
        /// <summary>
        /// A row is as tall as the larger of the default height and the wrapped height of its stamp
        /// and message text at the column width minus 3 pixels. Negative handles keep the default.
        /// </summary>
        private void gridView_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            if (e.RowHandle < 0) return;
            //calculate rowheigth ourselves
            using (Graphics g = gridControl.CreateGraphics())
            {
                //returns minimum height of stamp and message
                string stamp;
                int res = e.RowHeight;
                if (colStamp.Visible)
                {
                    stamp = gridView.GetRowCellDisplayText(e.RowHandle, colStamp);
                    res = Math.Max(res, Size.Ceiling(g.MeasureString(stamp, gridView.Appearance.Row.Font, colStamp.VisibleWidth - 3)).Height);
                }
                if (colMessage.Visible)
                {
                    stamp = gridView.GetRowCellDisplayText(e.RowHandle, colMessage);
                    res = Math.Max(res, Size.Ceiling(g.MeasureString(stamp, gridView.Appearance.Row.Font, colMessage.VisibleWidth - 3)).Height);
                }
                e.RowHeight = res;
            }
        }
        /// <summary>
        /// Null values and times whose universal ticks are 1 or less show as empty, so unset stamps
        /// such as an ack stamp of a row not yet acknowledged stay blank.
        /// </summary>
        private void stampEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            //show nothing for zero time
            if (e.Value == null)
            {
                e.DisplayText = string.Empty;
                return;
            }
            if (e.Value is DateTime)
            {
                DateTime time = (DateTime)e.Value;
                time = time.ToUniversalTime();
                if (time.Ticks <= 1)
                {
                    e.DisplayText = string.Empty;
                    return;
                }
            }
        }

        /// <summary>
        /// Fills an unbound cell from the event's named field. A text value wins, otherwise a float
        /// that is not NaN is formatted, otherwise the cell is empty.
        /// </summary>
        private void SetFieldValue(string columnFieldName, CustomColumnDataEventArgs e)
        {
            e.Value = string.Empty;
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (datalist == null) return;
            if (e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < datalist.Count)
            {
                float dummy;
                string s; byte[] n;
                datalist[e.ListSourceRowIndex].GetFieldValue(columnFieldName, out s, out dummy, out n);
                if (s != null) e.Value = s;
                else if (!float.IsNaN(dummy)) e.Value = dummy.ToString();
            }
        }
        /// <summary>
        /// Serves the unbound columns: the grouping column from settings.GroupField while grouping,
        /// attachment and annotation from the note fields, and field columns from their names.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            //custom grouping column
            if (settings.UseGrouping && !string.IsNullOrEmpty(settings.GroupField) && e.Column == colGroup)
                SetFieldValue(settings.GroupField, e);

            //custom note columns
            if (e.Column == colAttachment)
                SetFieldValue("FileName", e);
            if (e.Column == colAnnotation)
                SetFieldValue("Comment", e);

            //custom field columns
            GridColumn col;
            // Field columns are named Field_ plus the field, so removing the first 6 characters
            // gives the field: Field_FileName reads FileName.
            if (fieldColumns.TryGetValue(e.Column.FieldName, out col) && e.Column==col)
                SetFieldValue(col.FieldName.Remove(0, 6), e);
        }
        #endregion

        #region Command

        /// <summary>
        /// Builds the command sent to other views for one event. It copies the event's identity,
        /// texts, values and states, then adds time spans and trend signals from the signal's info
        /// when present.
        /// </summary>
        private EventRowCommand CreateCommand(EventReaderData data)
        {
            EventRowCommand cmd = new EventRowCommand();
            cmd.Server = data.Server;
            cmd.Store = data.Store;
            cmd.Id = data.Id;
            cmd.Folder = data.Folder;
            cmd.Name = data.Text.Name;
            cmd.Comment1 = data.Text.Comment1;
            cmd.Comment2 = data.Text.Comment2;
            cmd.Stamp = data.Stamp;
            cmd.Message = data.Message;
            cmd.Ack = data.Ack; cmd.TriggerIn = data.TriggerIn;
            cmd.TriggerOut = data.TriggerOut; cmd.Priority = data.Priority;
            cmd.Texts = data.GetTexts(); cmd.Floats = data.GetFloats();
            if (data.Signal != null)
            {
                //get info from client custom settings
                string[] useTime = data.Signal.GetInfoStrings("UseTimeSpanX");

                //defaults to yes when not exists
                if (useTime == null || useTime[0] == "1")
                {
                    useTime = data.Signal.GetInfoStrings("TimeSpanX");
                    if (useTime != null)
                    {
                        // Spans are stored as millisecond strings and parsed with the invariant
                        // culture.
                        cmd.PreSpanX = TimeSpan.FromMilliseconds(double.Parse(useTime[0],System.Globalization.CultureInfo.InvariantCulture));
                        cmd.PostSpanX=TimeSpan.FromMilliseconds(double.Parse(useTime[1],System.Globalization.CultureInfo.InvariantCulture));
                        useTime = data.Signal.GetInfoStrings("TimeSpanXUnit");
                        // With time span unit 3, the pre span becomes the event's duration in
                        // ticks, or 1 second when the duration is 0.
                        if (useTime != null && useTime[0] == "3")
                        {
                            if (data.Duration == 0)
                                cmd.PreSpanX = TimeSpan.FromSeconds(1);
                            else
                                cmd.PreSpanX = new TimeSpan(data.Duration);
                        }
                    }
                }
                // A missing UseTrendSignals entry counts as enabled, like UseTimeSpanX above.
                useTime = data.Signal.GetInfoStrings("UseTrendSignals");

                //defaults to yes when not exists
                if (useTime == null || useTime[0] == "1")
                {
                    useTime = data.Signal.GetInfoStrings("TrendSignal");
                    int[] intCfg = data.Signal.GetInfoInts("TrendGraph");
                    int[] yAxisIdx = data.Signal.GetInfoInts("TrendYAxis");
                    string[] yAxisCfg = data.Signal.GetInfoStrings("TrendYConfig");
                    
                    //get smallest length from lists
                    if (useTime != null && intCfg != null && yAxisIdx != null)
                    {
                        // Only as many trend signals as the shortest of the three lists: lengths
                        // 3, 2 and 4 give 2 entries.
                        int length = Math.Min(Math.Min(useTime.Length, intCfg.Length), yAxisIdx.Length);
                        cmd.TrendSignals = new List<EventRowCommand.TrendSignal>(length);

                        //fill the list
                        for (int i = 0; i < length; i++)
                        {
                            EventRowCommand.TrendSignal config = new EventRowCommand.TrendSignal();
                            config.SignalId = useTime[i];
                            config.GraphIndex = intCfg[i];
                            config.YAxisIndex = yAxisIdx[i];
                            // The Y axis config list is optional and may be shorter; missing
                            // entries become null.
                            config.YAxisConfig = yAxisCfg != null && i < yAxisCfg.Length ? yAxisCfg[i] : null;
                            cmd.TrendSignals.Add(config);
                        }
                    }
                }
            }

            return cmd;
        }

        /// <summary>
        /// Ends the command highlight and repaints the grid.
        /// </summary>
        private void OnRowCommandTimerTick(object sender, EventArgs e)
        {
            rowCommandData.Clear();
            doubleClickGroup = null;
            rowCommandTimer.Stop();
            RefreshGrid(true);
        }

        /// <summary>
        /// Runs the row command for a data row or for every child of a group row. The rows are
        /// highlighted for 750 ms, and commands go either to all views for the first row or by
        /// command rules.
        /// </summary>
        private void TryRowCommand(int rowHandle)
        {
            rowCommandData.Clear(); doubleClickGroup = null;
            //get selected event
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if(datalist!=null)
            {
                if (rowHandle >= 0)
                {
                    int subIdx = gridView.GetDataSourceRowIndex(rowHandle);
                    if (subIdx >=0 && subIdx < datalist.Count)
                        rowCommandData.Add(datalist[subIdx]); 
                }
                //group double click
                else if (gridView.IsGroupRow(rowHandle))
                {
                    // A group double click also expands or collapses the group; this flag cancels
                    // that one change in gridView_GroupCollapsingExpanding.
                    ignoreGroupDoubleClick = true;
                    doubleClickGroup = gridView.GetGroupRowDisplayText(rowHandle);
                    int subCount = gridView.GetChildRowCount(rowHandle), subId, subIdx;
                    for (int subH = 0; subH < subCount; ++subH)
                    {
                        subId = gridView.GetChildRowHandle(rowHandle, subH);
                        subIdx = gridView.GetDataSourceRowIndex(subId);
                        if (subIdx >= 0 && subIdx < datalist.Count) rowCommandData.Add(datalist[subIdx]);
                    }
                }
            }

            //trigger command event if double clicked on an event
            IViewCommander commander = host.GetService(typeof(IViewCommander)) as IViewCommander;
            if (commander != null && rowCommandData.Count>0)
            {
                //color row for a small time
                rowCommandTimer.Start();
                RefreshGrid(true);

                //update command rules
                UpdateCommandRuleViewIds(commander);

                //command to all views for the first row
                if (settings.CommandAll)
                {
                    // CommandAll sends one command, for the first collected row, to every view.
                    EventRowCommand cmd = CreateCommand(rowCommandData[0]);
                    commander.SendCommand(cmd);
                }
                //command all visible rules
                else
                {
                    // Each row uses only its first matching rule. uniqueTargets ensures a view
                    // receives one command per call, so with a group the earliest row reaching a
                    // view wins.
                    List<string> list=new List<string>();
                    HashSet<string> uniqueTargets=new HashSet<string>();
                    foreach (EventReaderData data in rowCommandData)
                        foreach (CommandRule rule in settings.CommandRules)
                            if (rule.AppliesTo(data))
                            {
                                list.Clear();
                                foreach(string curId in rule.ViewIds)
                                {
                                    string pathId=parentPath+curId;
                                    if(uniqueTargets.Add(pathId))
                                        list.Add(pathId);
                                }
                                if (list.Count > 0)
                                {
                                    EventRowCommand cmd = CreateCommand(data);
                                    commander.SendCommand(cmd, list, parentPath+rule.FocusViewId);
                                }
                                // Stops at the first matching rule, even when all its targets were
                                // already used.
                                break;
                            }
                }
            }
        }

        /// <summary>
        /// Passes each rule's view ids through a view tree of the parent container, filtered to
        /// views accepting stamp commands, and keeps the ids the tree reports as checked. Stops
        /// when no container or tree is available.
        /// </summary>
        private void UpdateCommandRuleViewIds(IViewCommander commander)
        {
            //find tree o view ids
            IViewContainer container = commander.GetParentContainer(this);
            if (container == null) return;
            foreach (CommandRule rule in settings.CommandRules)
            {
                IViewTree tree = commander.CreateViewTree(container);
                if (tree == null) return;
                tree.MultiSelect = false;
                tree.ShowCheckboxes = true;
                tree.UseCommandTypeFilter = true;
                tree.CommandTypeFilter = ViewCommandType.Stamp;
                tree.CheckedViewIds = rule.ViewIds;
                rule.ViewIds = tree.CheckedViewIds.ToList();
            }
        }

        /// <summary>
        /// Only a left-button double click inside a row runs a row command; the button comes from
        /// the last MouseUp.
        /// </summary>
        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            //check if doubleclick is with left button
            if (lastButtonUp != MouseButtons.Left)
                return;

            //get mouse point
            GridHitInfo info = gridView.CalcHitInfo(gridControl.PointToClient(Cursor.Position));
            if (!info.InRow) return;

            //track row command
            TryRowCommand(info.RowHandle);
        }
        #endregion

        #region AckActions

        /// <summary>
        /// Fills the users of an ack request: machine and OS user always, server and user names
        /// only when the host provides user info.
        /// </summary>
        private EventAckRequest CreateAckRequest()
        {
            //create request
            EventAckRequest request = new EventAckRequest();

            //username
            request.UserOs = Environment.MachineName + "/" + Environment.UserName;
            IUserInfoProvider service = host.GetService(typeof(IUserInfoProvider)) as IUserInfoProvider;
            if (service == null) return request;
            request.UserHd = service.CurrentServerHd + "/" + service.CurrentUserHd.Name;
            request.UserClient = service.CurrentServerPda + "/" + service.CurrentUserPda.Name;

            return request;
        }

        /// <summary>
        /// Clears the ack comment dialog and centers it over the table: an 800x600 table and a
        /// 400x300 dialog give an offset of 200,150 from the table's screen position.
        /// </summary>
        private DialogResult ShowFormAckComment()
        {
            formAckComment.Clear();
            Point basePos = PointToScreen(Location);
            Size sizeDiff = this.Size - formAckComment.Size;
            sizeDiff = new Size(sizeDiff.Width / 2, sizeDiff.Height / 2);
            formAckComment.Location = basePos + sizeDiff;
            return formAckComment.ShowDialog(this);
        }

        /// <summary>
        /// Acknowledges every row left after filtering that is not yet acknowledged (state 0 or 1).
        /// When a comment is required, cancelling the dialog aborts. Rows in state 0 become 1 if
        /// the reader accepts.
        /// </summary>
        private void btnAckAll_Click(object sender, EventArgs args)
        {
            if (gridView.DataRowCount == 0) return;

            //create request
            EventAckRequest request = CreateAckRequest();
            List<EventReaderData> ackItems = new List<EventReaderData>();

            //get comment
            if (settings.ForceAckComment)
                if (ShowFormAckComment() == DialogResult.OK)
                    request.RawComment = formAckComment.RawComment;
                else
                    return;

            //add visible items
            for (int iter = 0; iter < gridView.DataRowCount; ++iter)
            {
                // Indices below DataRowCount are visible data row handles, so GetRow returns the
                // event directly.
                EventReaderData data = (EventReaderData)gridView.GetRow(iter);
                if (data.AckState <= 1)
                {
                    request.Add(data);
                    ackItems.Add(data);
                }
            }
            if (request.ItemCount == 0) return;

            //acknowledge
            if (hdReader.EventManager.Acknowledge(request) != true) return;

            //update items
            foreach (EventReaderData ackData in ackItems)
                if (ackData.AckState == 0)
                    ackData.AckState = 1;
            // State 1 appears as grayed in the check column; state 2 is set elsewhere.
            RefreshGrid(true);
        }

        /// <summary>
        /// Turns a click on the ack check box into an acknowledge request instead of a plain value
        /// change. The change is always cancelled here, except on the filter row, where the value
        /// is the filter.
        /// </summary>
        private void checkEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (gridView.FocusedRowHandle == GridControl.AutoFilterRowHandle)
                return;

            //cancel edit change
            e.Cancel = true;
            // The value change is cancelled; the row's state is only changed below, after the
            // reader accepts.
            gridView.CloseEditor();

            //check if datarow
            if (gridView.FocusedRowHandle < 0)
                return;

            //datasource must be event list
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            // Only values 0 or 1 proceed; an old value above CheckState.Checked, i.e. 2, is
            // already acknowledged and cannot be unchecked.
            if (datalist==null) return;

            //ignore unchecking
            if ((int)e.OldValue > (int)CheckState.Checked) return;

            //create request
            EventAckRequest request = CreateAckRequest();
            // With the focus highlight active (Pause or finished Query), all selected rows are
            // acknowledged; in Live mode only the focused row.
            List<EventReaderData> ackItems = new List<EventReaderData>();

            //get selected rows
            int[] selectedRows = showFocusedRow ? gridView.GetSelectedRows() : 
                new int[] { gridView.FocusedRowHandle };

            //add visible items to request
            foreach (int curRow in selectedRows)
            {
                // Rows already acknowledged or outside the list are left out of the request.
                int datasourceIndex = gridView.GetDataSourceRowIndex(curRow);
                if (datasourceIndex >= 0 && datasourceIndex < datalist.Count &&
                    datalist[datasourceIndex].AckState <= 1)
                {
                    request.Add(datalist[datasourceIndex]);
                    ackItems.Add(datalist[datasourceIndex]);
                }
            }

            //get comment
            if (settings.ForceAckComment)
            {
                //show edit control for single row requests
                if (selectedRows.Length==1 && colAckComment.Visible &&
                    ( 
                    settings.Mode == PlayMode.Pause || 
                    (settings.Mode == PlayMode.Query && queryRequestId < 0)
                    ))
                {
                    // For a single row in Pause or a finished Query, with the comment column
                    // visible, the inline comment editor opens in tomato color instead of the
                    // dialog. The acknowledge is then sent by the comment editor's commit, not
                    // here.
                    ackCommentEdit.Appearance.BackColor = Color.Tomato;
                    gridView.FocusedColumn = colAckComment;
                    gridView.ShowEditor();
                    return;
                }
                else if (ShowFormAckComment() == DialogResult.OK)
                    request.RawComment = formAckComment.RawComment;
                else
                    return;
            }

            //acknowledge
            if (hdReader.EventManager.Acknowledge(request) != true) return;

            //update items, send refresh message for all visible rows
            foreach (EventReaderData ackData in ackItems)
            {
                //update datastorage
                if (ackData.AckState == 0)
                    ackData.AckState = 1;

                //send updaterow message for all visible rows
                int datasourceIndex = datalist.IndexOf(ackData);
                // Only the rows that changed are refreshed; rows filtered out have no valid handle
                // and are skipped.
                if (datasourceIndex >= 0)
                {
                    int rowHandle = gridView.GetRowHandle(datasourceIndex);
                    if (rowHandle >= 0)
                        gridView.RefreshRow(rowHandle);
                }
            }
        }
        #endregion

        #region GroupActions

        /// <summary>
        /// Rewrites every column filter as a Like condition on the raw value, so display and
        /// filtering can be done by the custom handlers, and shows the filter indicator when any
        /// value is non-empty.
        /// </summary>
        private void gridView_ColumnFilterChanged(object sender, EventArgs e)
        {
            if (ignoreFilter) return;
            bool filtered = false;

            //iter all columns
            foreach (GridColumn col in gridView.Columns)
            {
                //update filter: remove any like evaluator from filter
                ignoreFilter = true;
                object newValue = col.FilterInfo.Value;
                // A filter counts as active only when its value has non-empty text.
                if (newValue != null && !string.IsNullOrEmpty(newValue.ToString()))
                    filtered = true;
                // The flag is set around each assignment because setting FilterInfo raises this
                // event again.
                col.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Value,
                    newValue, new FunctionOperator("Like", new OperandProperty(col.FieldName), new OperandValue(newValue)),
                    newValue == null ? string.Empty : newValue.ToString());
                ignoreFilter = false;
            }

            //update toolbar filter count
            lblStatusFilter.Visible = filtered;

            //update filter layout
            gridView.InvalidateRow(GridControl.AutoFilterRowHandle);
        }

        /// <summary>
        /// Custom row filter: a row is visible if it contains the filter text of every filtered column
        /// </summary>
        private void gridView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // A row stays visible only when every non-empty column filter is found in it,
            // case-insensitively; the first mismatch hides it.
            e.Handled = true;
            e.Visible = true;
            //datasource must be event list
            IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
            if (datalist== null) return;
            if (e.ListSourceRow >= 0 && e.ListSourceRow < datalist.Count)
            {
                //get event
                string filtertext;
                EventReaderData data = datalist[e.ListSourceRow];

                //apply filter
                foreach (GridColumn col in gridView.Columns)
                {
                    if (col.FilterInfo?.Value != null)
                    {
                        filtertext = col.FilterInfo.Value.ToString();
                        if (!string.IsNullOrEmpty(filtertext))
                        {
                            switch (col.FieldName)
                            {
                                case "Trigger":
                                    // Trigger filters match the text of the trigger value.
                                    e.Visible = data.Trigger.ToString().IndexOf(filtertext, StringComparison.CurrentCultureIgnoreCase) >= 0;
                                    break;
                                case "AckState":
                                    // Ack filters must match exactly: a checked filter cell holds
                                    // 2 and shows only rows in state 2.
                                    e.Visible = data.AckState.ToString() == filtertext;
                                    break;
                                case "AckStamp":
                                    // Stamps are matched against the same format the grid
                                    // displays, so typing a displayed time fragment works.
                                    e.Visible = data.AckStamp.ToString(stampEdit.DisplayFormat.FormatString).IndexOf(filtertext, StringComparison.CurrentCultureIgnoreCase) >= 0;
                                    break;
                                case "Stamp":
                                    e.Visible = data.Stamp.ToString(stampEdit.DisplayFormat.FormatString).IndexOf(filtertext, StringComparison.CurrentCultureIgnoreCase) >= 0;
                                    break;
                                default:
                                    // Other columns match their display text, including unbound
                                    // and field columns.
                                    e.Visible = gridView.GetRowCellDisplayText(gridView.GetRowHandle(e.ListSourceRow), col).
                                        IndexOf(filtertext, StringComparison.CurrentCultureIgnoreCase) >= 0;
                                    break;
                            }
                            if (!e.Visible)
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disable double click events on groups, if we use the command view again
        /// </summary>
        private void gridView_GroupCollapsingExpanding(object sender, RowAllowEventArgs e)
        {
            // Cancels one expand or collapse right after a group command, then clears the flag.
            if (!ignoreGroupDoubleClick) return;
            e.Allow=false;
            ignoreGroupDoubleClick = false;
        }
        /// <summary>
        /// Drops the group summary used to sort groups and forgets which column it was built for.
        /// </summary>
        private void ClearGroupSummarySorting()
        {
            sortedColumn = null;
            sortedColumnOrder = ColumnSortOrder.None;
            gridView.GroupSummary.Clear();
            gridView.GroupSummarySortInfo.Clear();
        }
        /// <summary>
        /// While grouping, sorting by a column also sorts the groups: a Min summary for ascending
        /// or a Max summary for descending is added on the first sorted column and used to order
        /// groups. Sorting stamps descending, for example, puts the group with the newest event
        /// first.
        /// </summary>
        private void gridView_StartSorting(object sender, EventArgs e)
        {
            if (ignoreSort) return;
            // RefreshDataSource below can start sorting again; the flag stops that re-entry.
            ignoreSort = true;
            //add group summary if a column is sorted as well
            if (settings.UseGrouping)
            {
                //no sorted columns: remove group summary sorting
                if (gridView.SortedColumns.Count == 0)
                {
                    if (sortedColumn != null)
                    {
                        ClearGroupSummarySorting();
                    }
                }
                else if (sortedColumn == null || sortedColumn != gridView.SortedColumns[0] ||
                    sortedColumnOrder != gridView.SortedColumns[0].SortOrder)
                {
                    ClearGroupSummarySorting();
                    sortedColumn = gridView.SortedColumns[0];
                    sortedColumnOrder = sortedColumn.SortOrder;

                    //determine GridSummaryItemType (min of ascending, max of descending)
                    DevExpress.Data.SummaryItemType summaryType = DevExpress.Data.SummaryItemType.None;
                    if (sortedColumnOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                        summaryType = DevExpress.Data.SummaryItemType.Min;
                    else if (sortedColumnOrder == DevExpress.Data.ColumnSortOrder.Descending)
                        summaryType = DevExpress.Data.SummaryItemType.Max;
                    GridSummaryItem item = gridView.GroupSummary.Add(
                        summaryType,
                        sortedColumn.FieldName, null, string.Empty);
                    // Groups of the grouping column are ordered by the summary in the same
                    // direction as the column.
                    gridView.GroupSummarySortInfo.Add(item, sortedColumnOrder, colGroup);
                    gridControl.RefreshDataSource();
                }
            }
            else
            {
                if (sortedColumn != null)
                    ClearGroupSummarySorting();
            }
            ignoreSort = false;
        }
        /// <summary>
        /// Records expand states by group display text. A notice without a row handle covers all
        /// groups, so every group row, numbered -1 downward, is read again.
        /// </summary>
        private void gridView_GroupCollapsedExpanded(object sender, RowEventArgs e)
        {
            //on group refresh, remember group state
            if (e.RowHandle == GridControl.InvalidRowHandle)
            {
                autoExpandOld.Clear();
                string groupName;
                for (int rowHandle = -1; gridView.IsValidRowHandle(rowHandle); rowHandle--)
                {
                    groupName = gridView.GetGroupRowDisplayText(rowHandle);
                    autoExpandOld[groupName] = gridView.GetRowExpanded(rowHandle);
                }
                return;
            }

            //event collapse/expand, update dictionary
            string eventGroup = gridView.GetGroupRowDisplayText(e.RowHandle);
            autoExpandOld[eventGroup] = gridView.GetRowExpanded(e.RowHandle);
        }

        /// <summary>
        /// Applies the remembered expand state to each group, or AutoExpandGroups for groups not
        /// seen before. Group handles run -1, -2 and so on while valid.
        /// </summary>
        private void ApplyGrouping()
        {
            autoExpandNew.Clear();

            //iter all groups
            bool expand;
            for (int rowHandle = -1; gridView.IsValidRowHandle(rowHandle); rowHandle--)
            {
                //expand or collapse
                string groupName = gridView.GetGroupRowDisplayText(rowHandle);
                if (!autoExpandOld.TryGetValue(groupName, out expand))
                    expand = settings.AutoExpandGroups;
                if (expand)
                    gridView.ExpandGroupRow(rowHandle);
                else
                    gridView.CollapseGroupRow(rowHandle);

                //add to new list
                autoExpandNew[groupName] = expand;
            }

            //swap dictionaries
            Dictionary<string, bool> swapper = autoExpandOld;
            // Only groups present now are kept for next time.
            autoExpandOld = autoExpandNew;
            autoExpandNew = swapper;
        }
        #endregion

        #region DevEx Show ToolTips

        /// <summary>
        /// Registered only when dates are hidden. The stamp cell then gets a tooltip with the
        /// event's short date, and other cells keep the default text. The last tooltip is cached so
        /// the same object is returned while the mouse stays on a cell.
        /// </summary>
        private void OnToolTipControllerGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            //return if not in grid control
            if (e.SelectedControl != gridControl)
                return;

            //return if not in row
            GridView view = gridControl.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;
            GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (!hitInfo.InRowCell)
                return;

            //cache if new cell
            bool sameCell = toolTipLastRowHandle == hitInfo.RowHandle && toolTipLastColumn == hitInfo.Column;
            if (!sameCell || toolTipLastDefaultWasNull != (e.Info == null))
            {
                toolTipLastColumn = hitInfo.Column;
                toolTipLastRowHandle = hitInfo.RowHandle;
                toolTipLastDefaultWasNull = e.Info==null;

                //custom format for stamp
                string toolTip = e.Info != null ? e.Info.Text : null;
                if (hitInfo.Column.FieldName == "Stamp")
                {
                    EventReaderData data = view.GetRow(hitInfo.RowHandle) as EventReaderData;
                    toolTip = data == null ? string.Empty : data.Stamp.ToShortDateString();
                }

                //set new info
                if (!sameCell || toolTipLastInfo == null || toolTipLastInfo.Text != toolTip)
                    toolTipLastInfo = new ToolTipControlInfo(
                        new GridToolTipInfo(
                            view,
                        new CellToolTipInfo(
                                    hitInfo.RowHandle,
                                    hitInfo.Column,
                                    "Text"
                                )
                            ),
                        toolTip ?? string.Empty
                    );
            }

            //return if null
            if (toolTipLastInfo != null)
                e.Info = toolTipLastInfo;
        }
        #endregion

        #region FieldColumns

        /// <summary>
        /// Field columns are removed only in automatic field mode, unless forced.
        /// </summary>
        private void ClearFieldColumns(bool force = false)
        {
            if (force || (settings.UseColumnFields && settings.AutoColumnsFields))
            { 
                foreach (GridColumn col in fieldColumns.Values)
                    gridView.Columns.Remove(col);
                fieldColumns.Clear();
            }
        }

        /// <summary>
        /// Adds a field column
        /// </summary>
        /// <param name="subId">sub id of the event or field</param>
        /// <param name="fieldName">fieldname</param>
        /// <param name="visible">visible/hidden column</param>
        private GridColumn AddFieldColumn(string subId, string fieldName, bool visible)
        {
            // Returns the existing column for the field or creates an unbound, read-only text
            // column named Field_ plus the field name.
            GridColumn result;

            //find if already exists
            if (!fieldColumns.TryGetValue("Field_" + fieldName, out result))
            {
                result = new GridColumn();
                result.OptionsColumn.AllowEdit = false;
                result.OptionsColumn.ImmediateUpdateRowPosition = DefaultBoolean.False;
                result.UnboundType = DevExpress.Data.UnboundColumnType.String;
                result.ColumnEdit = textEdit;
                result.FieldName = "Field_" + fieldName;
                // FileName columns stay editable for the download button and pause Live mode while
                // edited, like the attachment column.
                if (fieldName == "FileName")
                {
                    tempPauseColumns.Add(result);
                    result.OptionsColumn.AllowEdit = true;
                }
                // Sub ids starting with [0: get a localized caption looked up by column name,
                // falling back to the field name; other fields use their name.
                if (subId.StartsWith("[0:"))
                    //General fields are natively available in Resources- file
                    try
                    {
                        result.Caption = Resources.ResourceManager.GetString(result.FieldName) ?? fieldName;
                    }
                    catch
                    {
                        result.Caption = fieldName;
                    }
                else
                    //thresholds are userspecific, no translation available
                    result.Caption = fieldName;
                result.Visible = visible;
                gridView.Columns.Add(result);
                fieldColumns.Add(result.FieldName, result);
            }
            return result;
        }

        /// <summary>
        /// Adds/removes the fields of an event to the field columns, the number of events using a column is kept in col.Tag
        /// </summary>
        /// <param name="data">event, whose fields are processed</param>
        /// <param name="add">add or remove</param>
        /// <param name="force">force adding fields, otherwise only done when auto field columns are enabled</param>
        private void AdjustFieldColumns(EventReaderData data, bool add, bool force = false)
        {
           //maintenance from GUI-thread
            if (this.InvokeRequired)
            {
                // Can be called from reader threads; the work is posted to the GUI thread.
                BeginInvoke(new MethodInvoker(() =>
                      {
                          AdjustFieldColumns(data,add,force);
                      }));
                return;
            }
            
            // Each column's Tag counts the rows using its field: two events with field Temp give a
            // count of 2, and removing one leaves 1. At 0 the column is removed.
            if (force || (settings.UseColumnFields && settings.AutoColumnsFields))
            {
                tempFields.Clear();
                // Collects the field names of this event into the shared scratch list.
                data.AddFieldNames(tempFields, true, true, false);
                GridColumn col;
                foreach (var f in tempFields)
                {
                    if (add)
                    {
                        if (fieldColumns.TryGetValue("Field_" + f, out col))
                            col.Tag = (int)col.Tag +1;
                        else
                        {
                            col = AddFieldColumn(data.Id,f, true);
                            col.Tag =  1;
                        }
                    }
                    else
                        //field is sure to exist
                       if (fieldColumns.TryGetValue("Field_" + f, out col))
                        {
                            col.Tag=(int)col.Tag-1;
                            if((int)col.Tag<=0)
                            {
                                gridView.Columns.Remove(col);
                                fieldColumns.Remove(col.FieldName);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Refresh the Field Columns, if anything is changed, from GUI thread
        /// </summary>
        private void AutoFieldColumns()
        {
            //maintenance from GUI-thread
            if (this.InvokeRequired)
            {
                // Posted to the GUI thread when called from elsewhere.
                BeginInvoke(new MethodInvoker(() =>
                {
                        AutoFieldColumns();
                }));
                return;
            }

            //remove all field fieldColumns: if there are still live columns, they're added again
            ClearFieldColumns();
            if (settings.UseColumnFields && settings.AutoColumnsFields)
            {
                IList<EventReaderData> datalist = gridView.DataSource as IList<EventReaderData>;
                if (datalist != null)
                    foreach (EventReaderData data in datalist)
                        AdjustFieldColumns(data, true, true);
            }
        }
        #endregion

        #region LiveUpdates
        /// <summary>
        /// sets liveData to a new dictionary, preseving existing data
        /// </summary>
        /// <param name="force">always change</param>
        /// <returns>true if changed</returns>
        private bool UpdateLiveSubsets(bool force)
        {
            //determine new subsets and query id's
            Dictionary<string, List<string>> newEvents = new Dictionary<string, List<string>>();
            // FullLiveSubset subscribes every store with a null id list, meaning the whole store;
            // otherwise LiveIds are grouped by store into sub-id lists.
            if (settings.FullLiveSubset)
                foreach (string store in hdReader.EventManager.GetStoreNames())
                    newEvents.Add(store, null);
            else
                foreach (string hdId in settings.LiveIds)
                {
                    string store = HdId.GetStoreName(hdId);
                    string sub = HdId.GetSubId(hdId);
                    List<string> subList;
                    if (!newEvents.TryGetValue(store, out subList))
                    {
                        subList = new List<string>();
                        newEvents.Add(store, subList);
                    }
                    subList.Add(sub);
                }

            //create data
            Dictionary<string, LiveStoreData> newData = new Dictionary<string, LiveStoreData>();
            // Changed is true when the store count differs, a store is new, or a subset was
            // rebuilt.
            bool changed = liveData.Count != newEvents.Count; LiveStoreData oldData; EventStoreSubset newSubset;
            foreach (var kvp in newEvents)
            {
                //reuse existing
                newSubset = new EventStoreSubset(kvp.Key, kvp.Value);
                // Existing store data is kept, so receive and advance times survive when the
                // subset is unchanged.
                liveData.TryGetValue(kvp.Key, out oldData);

                //create new data block
                if (oldData == null)
                {
                    changed = true;
                    oldData = new LiveStoreData(newSubset);
                }

                //cancel and remove old subset, if changed or forced
                if (force || !oldData.Subset.Equals(newSubset))
                {
                    // A rebuilt subset cancels its request and is set to -1, so the advance timer
                    // registers it again.
                    hdReader.EventManager.CancelRequest(oldData.RequestId);
                    oldData.RequestId = -1;
                    hdReader.EventManager.RemoveSubset(oldData.SubsetId);
                    oldData.Subset = newSubset;
                    oldData.SubsetId = -1;
                    changed = true;
                }

                //add to new list
                newData.Add(kvp.Key, oldData);
            }

            //set data
            liveData = newData;
            // Stores no longer subscribed are simply left out of the new dictionary.
            return changed;
        }

        /// <summary>
        /// Returns the update time for advance messages
        /// </summary>
        public TimeSpan UpdateTime
        {
            // One minute is returned as the update interval.
            get
            {
                //ask for new updates each x minutes
                return TimeSpan.FromMinutes(1);
            }
        }
        public void AdvanceTime(long timeRef, bool bTimeResync) { }
        /// <summary>
        /// Stores the reader's advance stamp per store; the two lists are paired by index and read
        /// up to the shorter one.
        /// </summary>
        private void hdReader_Advance(IList<string> storeNames, IList<long> stamps)
        {
            //update stamp
            LiveStoreData storeData;
            for (int iter = 0; iter < storeNames.Count && iter < stamps.Count; iter++)
                if (liveData.TryGetValue(storeNames[iter], out storeData))
                    storeData.AdvanceTime = stamps[iter];
        }
        /// <summary>
        /// Stores the id of a newly added subset, replacing the -2 pending marker set by the
        /// advance timer.
        /// </summary>
        private void OnNewSubsetId(string storeName, int newSubsetId)
        {
            LiveStoreData storeData;
            //this callback does not have to be in the GUI thread
            if (liveData.TryGetValue(storeName, out storeData))
                storeData.SubsetId = newSubsetId;
        }

        /// <summary>
        /// Every second while connected, each store moves forward. A store without a subset
        /// registers one, and a registered store without a running request asks for the range
        /// between its receive time and the last advance.
        /// </summary>
        private void OnAdvanceTimerTick(object sender, EventArgs e)
        {
            //no subscribe/unsubscribe if disconnected
            if (!hdReader.IsConnected()) return;

            //ask for update if needed
            foreach (LiveStoreData storeData in liveData.Values)
            {
                //Add subset if needed
                if (storeData.SubsetId == -1)
                {
                    //-2 means adding
                    if (storeData.Subset.EventIds == null || storeData.Subset.EventIds.Count > 0)
                    {
                        // -2 marks the registration as pending, so it is not sent twice. An empty
                        // id list is never registered.
                        storeData.SubsetId = -2;
                        hdReader.EventManager.AddSubset(storeData.Subset, OnNewSubsetId);
                    }
                }

                //Launch new query if needed
                else if (storeData.SubsetId >= 0 && storeData.RequestId == -1)
                {
                    //determine unprocessed interval
                    TimeRangeUtc unprocessed = TimeRangeUtc.Invalid;
                    // Example: receive time 100 and advance 250 request 100..250. A receive time
                    // after the advance is pulled back to it, so the next advance asks for that
                    // span again. An advance of the maximum value means none arrived yet.
                    if (storeData.AdvanceTime != DateTime.MaxValue.Ticks)
                    {
                        if (storeData.ReceiveTime < storeData.AdvanceTime)
                            unprocessed = new TimeRangeUtc(storeData.ReceiveTime, storeData.AdvanceTime);
                        else if (storeData.ReceiveTime > storeData.AdvanceTime)
                        {
                            //correct wrong timestamps by resending them.
                            storeData.ReceiveTime = storeData.AdvanceTime;
                        }
                    }

                    if (unprocessed.IsValid())
                    {
                        //add request and send if non-empty
                        storeData.RequestId = hdReader.EventManager.AddLiveRequest(storeData.SubsetId, unprocessed, settings.MaxRows);
                        // Replies to a range starting at the infinite lower bound do not fire auto
                        // commands.
                        storeData.AllowAutoCommands = unprocessed.StartTicks != TimeRangeUtc.Infinite.StartTicks;
                        hdReader.EventManager.SendRequest(storeData.RequestId, Response);
                    }
                }
            }
        }

        /// <summary>
        /// When a subscribed signal's data changes, requests that event again up to the store's
        /// last advance, so rows of that signal are fetched anew. Stores without an advance are
        /// skipped.
        /// </summary>
        private void hdReader_SignalDataUpdated(string id)
        {
            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(hdReader_SignalDataUpdated), id);
                return;
            }

            //check if event exists and requests are empty
            LiveStoreData storeData;
            string storeName=HdId.GetStoreName(id);
            // A store subscribed with a null id list accepts every event id.
            if (liveData.TryGetValue(storeName, out storeData))
            {
                //check if subscribed to event
                if (storeData.Subset.EventIds!=null && !storeData.Subset.EventIds.Contains(HdId.GetSubId(id)))
                    return;

                //launch a query incase there is an alarm with the same values now
                if (storeData.AdvanceTime != DateTime.MaxValue.Ticks)
                {
                    //create query for the new event
                    MultiEventQuery query = new MultiEventQuery(string.Empty, string.Empty);

                    //create range until current advance
                    TimeRangeUtc timerange = new TimeRangeUtc(0, storeData.AdvanceTime);
                    // The range runs from tick 0 to the store's advance stamp, for this single
                    // event.
                    query.Range = new QueryRange(true, false,
                        timerange, QueryRange.RangeUnit.Scans,
                        TimeSpan.Zero);
                    EventQuery oneExpression = new EventQuery();
                    oneExpression.Event.StoreName = HdId.GetStoreName(id);
                    oneExpression.Event.Id = HdId.GetSubId(id);
                    query.Queries.Add(oneExpression);

                    //create request
                    int requestId = hdReader.EventManager.AddQueryRequest(query, settings.MaxRows);
                    // Tracked in RequestIds so Response routes the reply to this store.
                    storeData.RequestIds.Add(requestId);

                    //send request
                    hdReader.EventManager.SendRequest(requestId, Response);
                }
            }
        }
        #endregion

        #region DataBinding

        /// <summary>
        /// Deferred refresh set up by RefreshGrid(false); it runs once and switches itself off.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            try
            {
                refreshTimer.Enabled = false;
                gridView.RefreshData();
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Refresh the gridview
        /// </summary>
        /// <param name="immediate">refresh immediately or async</param>
        public void RefreshGrid(bool immediate)
        {
            // Immediate refresh also cancels a pending deferred one. Exceptions from RefreshData
            // are swallowed in both paths.
            if (immediate)
            {
				//clean timer and refresh immediately
                try
                {
                    refreshTimer.Enabled = false;
                    gridView.RefreshData();
                }
                catch
                {
					//do nothing
                }
            }
            else
            {
				//trigger timer
				refreshTimer.Enabled = true;
            }
        }
        #endregion

        #region AutoCommand
        /// <summary>
        /// Sends the queued auto commands and clears them. With CommandAll only the one with the
        /// newest stamp is sent, to all views; otherwise each rule's command goes to its own views
        /// with the parent prefix.
        /// </summary>
        private void OnAutoCommandTimerTick(object sender, EventArgs e)
        {
            autoCommandTimer.Enabled = false;
            IViewCommander commander = host.GetService(typeof(IViewCommander)) as IViewCommander;
            if (commander != null)
            {
                //fetch auto commands
                foreach (var kvp in dictAutoCommands)
                {
                    listAutoCommands.Add(kvp);
                }
                // Sorting by stamp puts the newest command last.
                listAutoCommands.Sort((x, y) => { return x.Value.Stamp.CompareTo(y.Value.Stamp); });

                try
                {
                    if (settings.CommandAll)
                    {
                        var cmd = listAutoCommands[listAutoCommands.Count-1];
                        commander.SendCommand(cmd.Value);
                    }
                    else
                    {
                        //command all visible rules
                        foreach (var cmd in listAutoCommands)
                        {
                            // dictAutoCommands is keyed by rule index, so the index selects the
                            // rule's targets and focus view.
                            List<string> ids = new List<string>(settings.CommandRules[cmd.Key].ViewIds);
                            for (int i = 0; i < ids.Count; i++)
                            {
                                ids[i] = parentPath + ids[i];
                            }
                            commander.SendCommand(cmd.Value, ids, parentPath + settings.CommandRules[cmd.Key].FocusViewId);
                        }
                    }
                }
                catch
                { }
            }
            // Queued commands are dropped even when no commander is available or sending failed.
            listAutoCommands.Clear();
            dictAutoCommands.Clear();
        }
        #endregion

        #region ResponseHandle

        /// <summary>
        /// Removes first elements of the ordered set, and the same items from the list, until
        /// MaxRows remain; field column counts drop only when the live list is shown.
        /// </summary>
        private void CheckLiveCount()
        {
            while (liveDataSet.Count > settings.MaxRows)
            {
                EventReaderData data = liveDataSet.RemoveFirst();
                liveDataList.Remove(data);
                if (settings.Mode == PlayMode.Live)
                    AdjustFieldColumns(data, false, false);
            }
        }

        /// <summary>
        /// Same trimming for the query set against queryMaxCount.
        /// </summary>
        private void CheckQueryCount()
        {
            while (queryDataSet.Count > queryMaxCount)
            {
                EventReaderData data = queryDataSet.RemoveFirst();
                queryDataList.Remove(data);
                if (settings.Mode == PlayMode.Query)
                    AdjustFieldColumns(data, false, false);
            }
        }

		/// <summary>
		/// Handle the response, return whether or not the live data has changed
		/// </summary>
        private bool QueryResponse(EventResponse response)
        {
            // Adds query results while there is room or the event orders after the current first
            // element, skips duplicates, trims to the cap and updates the status. Returns true
            // when the shown query list changed.
            bool refresh = false;

            if (response.Events != null)
            {
                //insert the new ones, and add a about to a sorted list
                foreach (EventReaderData data in response.Events)
                {
					//add beginning of the list
                    if (queryDataSet.Count < queryMaxCount ||
                        queryDataSet.GetFirst().CompareTo(data) < 0)
                    {
                        //remove end if count is larger than max, and add to the beginning of a sorted list
                        if (queryDataSet.TryAdd(data))
                        {
                            // Field columns and refresh matter only while the query list is bound
                            // to the grid.
                            queryDataList.Add(data);
                            if (settings.Mode == PlayMode.Query)
                            {
                                refresh = true;
                                AdjustFieldColumns(data, true, false);
                            }
                        }
                    }
                }
                // Trimming runs once after the whole batch, so the set may exceed the cap briefly.
                CheckQueryCount();

                //update toolbar stats if in query mode
                if (settings.Mode == PlayMode.Query)
                {
                    queryResultCount+=response.Events.Count;
                    // Progress shows until the final reply; the More link appears when the final
                    // reply leaves the list exactly at the cap.
                    SetStatus(!response.Final, response.Final && queryDataList.Count == queryMaxCount,true);
                }
            }

            //remove request from execution list
            if (response.Final)
            {
                // A final reply ends the query, which enables the focus highlight and the ack
                // rules for finished queries.
                queryRequestId = -1;
                if (settings.Mode == PlayMode.Query)
                    showFocusedRow = true;
            }

            return refresh;
        }

        /// <summary>
        /// Adds live events new to liveDataSet, moves the store's receive time to the newest event,
        /// trims to MaxRows and, in Live mode, queues auto commands. Returns true when the shown
        /// live list changed.
        /// </summary>
        private bool LiveResponse(LiveStoreData storeData, EventResponse response)
        {
            bool refresh = false;
            if (response.Events == null) return refresh;

            //insert new results
            liveCmdList.Clear();
            // Receive time only moves forward, to the largest stamp received.
            long newReceiveTime = storeData.ReceiveTime;
            foreach (EventReaderData data in response.Events)
            {
                //add data
                if (liveDataSet.TryAdd(data))
                {
                    //add to command list
                    liveCmdList.Add(data);
                    liveDataList.Add(data);
                    newReceiveTime = Math.Max(newReceiveTime, data.UtcTicks);
                    if (settings.Mode == PlayMode.Live)
                    {
                        //grid needs to refresh
                        refresh = true;
                        AdjustFieldColumns(data, true, false);
                    }
                }
            }
            // Trimming also runs when paused, since liveDataList is then a copy not bound to the
            // grid.
            CheckLiveCount();

            //update receive time
            storeData.ReceiveTime = newReceiveTime;

            //remaining code is executed live only
            if (settings.Mode != PlayMode.Live) return refresh;
            // Hides progress, count and More, because live mode shows no query status.
            SetStatus(false, false, false);

            //check if command needs to be executed
            if (storeData.AllowAutoCommands)
            {
                //find matching commandRule
                EventRowCommand cmd;bool addedCommand=false;
                List<CommandRule> rules = settings.CommandRules;
                for (int iterRule = 0; iterRule < rules.Count; iterRule++)
                {
                    // Only rules marked AutoTrigger are checked, each against the new events in
                    // arrival order.
                    if (!rules[iterRule].AutoTrigger)
                        continue;
                    foreach (EventReaderData data in liveCmdList)
                        if (rules[iterRule].AppliesTo(data))
                        {
                            // Only the first new event matching a rule is considered: if a queued
                            // command for that rule is at least as new, nothing changes; otherwise
                            // that event replaces it.
                            dictAutoCommands.TryGetValue(iterRule, out cmd);
                            if (cmd != null && cmd.Stamp >= data.Stamp)
                                break;

                            //add or change the command
                            dictAutoCommands[iterRule] = CreateCommand(data);
                            addedCommand = true;
                            break;
                        }
                }
                if (addedCommand)
                {
                    RestartAutoCommandTimer();
                }
            }
            return refresh;
        }

        /// <summary>
        /// Starts the auto command timer unless it already runs, so a burst is sent 750 ms after
        /// its first command. Posted to the GUI thread when needed.
        /// </summary>
        private void RestartAutoCommandTimer()
        {
            if(autoCommandTimer.Enabled)
                return;

            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(
                    () =>
                    {
                        RestartAutoCommandTimer();
                    }
                    ));
                return;
            }

            autoCommandTimer.Enabled = true;
        }
        /// <summary>
        /// Callback for every query and live request. It decides from the request id whether the
        /// reply belongs to the running query, the resync after a signal change, or a store's live
        /// or extra requests, updates the matching data, then hands the refresh decision to
        /// UpdateGrid.
        /// </summary>
        private void Response(EventResponse response)
        {
            if (response == null) return;
            // The body runs inside a lock on queryDataSet, so concurrent calls of this callback
            // update the sets one at a time.
            bool refresh = false, clear = false;
            //check if response from query or live, update respective data
            lock (queryDataSet)
            {
                //update query
                if (queryRequestId == response.RequestId)
                {
                    refresh = QueryResponse(response);
                }

                //update live
                else
                {
                    //clear data and adjust timestamps
                    if (response.RequestId == signalsUpdatedId)
                    {
                        // The first reply to the resync request clears the live list and ends the
                        // resync, so its later parts are handled normally. Until that reply
                        // arrives, other live replies are dropped and their ids removed from
                        // RequestIds.
                        signalsUpdatedId = -1;
                        liveDataList.Clear();
                        liveDataSet.Clear();
                        clear = true;
                    }
                    else if (signalsUpdatedId > -1)
                    {
                        //remove from old blocks
                        foreach (LiveStoreData storeData in liveData.Values)
                            storeData.RequestIds.Remove(response.RequestId);
                        //return when resets: stale requests
                        return;
                    }

                    //update live with current block
                    foreach (LiveStoreData storeData in liveData.Values)
                    {
                        // A reply can match a store's main request or one of its extra requests;
                        // the final part releases the id.
                        if (storeData.RequestId == response.RequestId ||
                            storeData.RequestIds.Contains(response.RequestId))
                        {
                            refresh = LiveResponse(storeData, response);
                            if (response.Final)
                            {
                                if (storeData.RequestId == response.RequestId)
                                    storeData.RequestId = -1;
                                else
                                    storeData.RequestIds.Remove(response.RequestId);
                            }
                        }
                    }
                }

                //show errors
                if (!string.IsNullOrEmpty(response.Error))
                    SetStatus(response.Error);

                // Errors in a reply are shown before the grid update.
                UpdateGrid(response, refresh, clear);
            }
        }
        /// <summary>
        /// Runs on the GUI thread. A cleared live list removes automatic field columns, and the
        /// grid refreshes immediately on clear or on a final reply, otherwise through the timer.
        /// Grouping and focus are redone only when rows were added.
        /// </summary>
        private void UpdateGrid(EventResponse response, bool refresh, bool clear)
        {
            //check if source is GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action<EventResponse, bool, bool>(UpdateGrid),
                    response, refresh, clear);
                return;
            }

            //refresh grid if necessary
            if (refresh || clear)
            {
                //clear datasource
                if (clear)
                {
                    ClearFieldColumns();
                }

                RefreshGrid(clear || response.Final);
                //on refresh only: update grouping and focus
                if (!refresh) return;
                ApplyGrouping();
                // If focus was lost, for example after the data was emptied, it returns to the
                // first group or row, repainted when highlighted.
                if (gridView.FocusedRowHandle < 0 && !gridView.IsGroupRow(gridView.FocusedRowHandle) && 
                    !gridView.IsFilterRow(gridView.FocusedRowHandle))
                {
                    int rowFocus = (settings.UseGrouping ? -1 : 0);
                    gridView.FocusedRowHandle = rowFocus;
                    if (showFocusedRow)
                        gridView.InvalidateRow(rowFocus);
                }
            }
        }
        #endregion

        #region Dialog

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(this);
        }

        /// <summary>
        /// Edits a clone of the settings in the properties dialog; pages are built on demand by the
        /// factories, and Save applies the clone through OnApplyProperties.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            //create settings copy
            this.propSettings = settings.Clone();

            //create node and properties
            GenericViewProperties properties = new GenericViewProperties();
            // The general page is the root; PropertiesShown lets listeners add their own nodes
            // under it.
            IViewPreferencesNode rootNode = properties.AddNode(
                Resources.EventTable, Resources.img_table_small, null,
                    () => 
                    {
                        return new ControlGeneral(propSettings, hdReader, false);
                    }, false);
            if (PropertiesShown != null)
                PropertiesShown(rootNode, this);

            properties.AddNode(Resources.Columns,
                Resources.img_columns, rootNode,
                () => 
                {
                    return new ControlColumns(propSettings, hdReader, false);
                }, false);
            properties.AddNode(Resources.Commands,
                Resources.img_cogs, rootNode,
                () => 
                {
                    return new ControlCommands(propSettings, host, false, ParentGUIDPrefix);
                }, false);
            properties.AddNode(Resources.Visuals,
                Resources.img_palette, rootNode,
                () => 
                {
                    return new ControlVisuals(propSettings, hdReader, false);
                }, false);
            rootNode.Nodes.Add(new UserInteractionPropertiesNode(propSettings.UserInteractionSettings));

            //handle save
            properties.Save += OnApplyProperties;

            //show form
            using (ViewPropertiesForm form = 
                new ViewPropertiesForm(properties) { Height = 640 })
            {
                form.ShowDialog(parent);
            }

            //release node and settings
            properties.Save -= OnApplyProperties;
            // The clone is dropped when the dialog closes, whether or not it was saved.
            propSettings = null;
        }

        /// <summary>
        /// ApplySettings clones again, so later edits in the still open dialog do not change the
        /// live settings until the next Save.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings(this.propSettings, false);

            //raise after apply
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        /// <summary>
        /// Makes a clone of newSettings the current settings and brings the table in line. It sets
        /// the stamp format and date tooltip, trims data to changed caps, rebuilds live subsets,
        /// ack controls, grouping and field columns, then sets column visibility, fonts and colors.
        /// </summary>
        private void ApplySettings(EventTableSettings newSettings, bool setColumnOrder)
        {
            int prevMaxRows = settings.MaxRows, prevMaxQueryRows = settings.MaxQueryRows;
            bool prevExpandState = settings.AutoExpandGroups;
            settings = newSettings.Clone();
            bool changedLiveIds = false;

            //update stamp formats
            string fmtStamp = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern +
                " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

            //toggle show tooltip for small time text
            toolTipController.GetActiveObjectInfo -= OnToolTipControllerGetActiveObjectInfo;
            // Hiding the date removes it from the format and turns on the date tooltip; the
            // handler is removed first so it is never added twice.
            if (!settings.ShowDate)
            {
                fmtStamp = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                toolTipController.GetActiveObjectInfo += OnToolTipControllerGetActiveObjectInfo;
            }

            // Example: dd/MM/yyyy HH:mm:ss with short year and milliseconds becomes dd/MM/yy
            // HH:mm:ss.fff; the milliseconds go right after the first :ss.
            if (settings.ShowShortYear)
                fmtStamp = fmtStamp.Replace("yyyy", "yy");
            if (settings.ShowMilliseconds)
            {
                int idx = fmtStamp.IndexOf(":ss");
                if (idx >= 0)
                    fmtStamp = fmtStamp.Insert(idx + 3, ".fff");
            }
            stampEdit.DisplayFormat.FormatString = fmtStamp;
            stampEdit.DisplayFormat.FormatType = FormatType.Custom;

            //remove superfluous events if necessary
            if (prevMaxRows != settings.MaxRows || prevMaxQueryRows != settings.MaxQueryRows)
            {
                //clean datastructures
                if (liveDataSet.Count > settings.MaxRows)
                {
                    // Keeps the elements from index Count - MaxRows - 1 to the end; with 120
                    // events and 100 rows that is index 19 onward. The list is rebuilt from the
                    // set and rebound in Live mode.
                    liveDataSet = new OrderedSet<EventReaderData>(
                        liveDataSet.RangeFrom(liveDataSet[liveDataSet.Count - settings.MaxRows - 1], true));
                    liveDataList = new Deque<EventReaderData>(liveDataSet);
                    if (settings.Mode == PlayMode.Live)
                        gridControl.DataSource = liveDataList;
                }

                // The query cap returns to one batch, dropping increases from the More link.
                queryMaxCount = settings.MaxQueryRows;
                if (queryDataSet.Count > queryMaxCount)
                {
                    queryDataSet = new OrderedSet<EventReaderData>(
                        queryDataSet.RangeFrom(queryDataSet[queryDataSet.Count - queryMaxCount - 1], true));
                    queryDataList = new Deque<EventReaderData>(queryDataSet);
                    if (settings.Mode == PlayMode.Query)
                        gridControl.DataSource = queryDataList;
                }

                //update grid and hints
                RefreshGrid(true);
                gridView.VertScrollVisibility = ScrollVisibility.Auto;
                // When the cap leaves room, e.g. 100 live rows under a new cap of 200, live data
                // is reloaded to fill it.
                if (liveDataList.Count < settings.MaxRows)
                    changedLiveIds = true;
            }

            //update maximum rows
            if (UpdateLiveSubsets(false))
                changedLiveIds = true;
            // A changed subscription or cap reloads all live stores.
            if (changedLiveIds)
                RefreshLive();

            //update ackall button and edit
            btnAckAll.Enabled = settings.AllowAck;
            // The ack column is editable only with AllowAck; text input in the comment editor
            // follows AllowAckTextInput.
            colAck.OptionsColumn.AllowEdit = settings.AllowAck; 
            ackCommentEdit.TextEditStyle = settings.AllowAckTextInput ? 
                TextEditStyles.Standard : TextEditStyles.DisableTextEditor;

            //update set autocomment
            setAckComments.Clear();
            ackCommentEdit.Items.Clear();
            // The predefined comments fill both the shared set and the dropdown.
            foreach (string comment in settings.AckComments)
            {
                setAckComments.Add(comment);
                ackCommentEdit.Items.Add(comment);
            }

            //delete and add form ack comment
            formAckComment.Dispose();
            // The comment dialog is rebuilt with the refreshed comment editor and set.
            formAckComment = new FormAckComment(ackCommentEdit, setAckComments);

            //update grid layout
            gridView.BeginUpdate();
            // The stamp column is never grouped; the grouping column is grouped at level 0 only
            // while grouping is on.
            colStamp.GroupIndex = -1;
            colGroup.GroupIndex = settings.UseGrouping ? 0 : -1;
            // Changing the default expand state applies it to all groups at once.
            if (prevExpandState != settings.AutoExpandGroups)
            { if (settings.AutoExpandGroups) gridView.ExpandAllGroups(); else gridView.CollapseAllGroups(); }

            //update field columns
            foreach (GridColumn col in fieldColumns.Values)
                gridView.Columns.Remove(col);
            fieldColumns.Clear();

            // Automatic field columns come from the shown rows; otherwise fixed columns come from
            // settings, using ids whose sub id contains a backslash, added hidden.
            if (settings.UseColumnFields)
            { 
                //by event data
                if (settings.AutoColumnsFields)
                    AutoFieldColumns();
                
                //from settings
                else foreach (string fieldId in settings.ColumnFieldIds)
                    {
                        string subId = HdId.GetSubId(fieldId);
                        if (subId.LastIndexOf('\\') >= 0)
                            AddFieldColumn(subId, HdId.GetEventFieldName(fieldId), false);
                    }
            }

            //update visible columns and fonts
            if (setColumnOrder)
            {
                // Hides every column, then shows the saved ones in saved order and width. Field
                // columns still hidden are appended with width 60.
                int idx = 0;
                foreach (GridColumn col in gridView.Columns)
                    col.Visible = false;
                for (int iter = 0; iter < settings.VisibleColumns.Count; iter++)
                    foreach (GridColumn col in gridView.Columns)
                        if (col.FieldName == settings.VisibleColumns[iter].Key)
                        {
                            col.Width = settings.VisibleColumns[iter].Value;
                            col.VisibleIndex =  idx++;
                            break;
                        }

                //add field fieldColumns
                foreach (GridColumn col in fieldColumns.Values)
                    if (!col.Visible)
                    {
                        col.Width = 60;
                        col.VisibleIndex = idx++;
                    }
            }
            else
            {
                // Without column order, visibility follows the saved field names, and all field
                // columns are shown.
                foreach (GridColumn col in gridView.Columns)
                    col.Visible = settings.VisibleColumns.Exists(
                        (KeyValuePair<string,int> kvp)=>{return kvp.Key==col.FieldName;});
                foreach (GridColumn col in fieldColumns.Values)
                    col.Visible = true;
            }
            gridView.Appearance.Row.Font=settings.Font;
            gridView.Appearance.Row.BackColor=settings.BackColor;
            gridView.Appearance.Row.ForeColor=settings.ForeColor;
            gridView.Appearance.Empty.Font = settings.Font;
            gridView.Appearance.Empty.BackColor = settings.BackColor;
            gridView.Appearance.Empty.ForeColor = settings.ForeColor;
            gridView.Appearance.VertLine.BackColor = settings.GridColor;
            gridView.Appearance.HorzLine.BackColor = settings.GridColor;
            gridView.EndUpdate();
        }
        #endregion

        #region Drag&Drop
        /// <summary>
        /// Looks up the host's channel id parser on each access; null when the host has none.
        /// </summary>
        private IChannelIdParser ChannelIdParser
        {
            get { return host.GetService(typeof(IChannelIdParser)) as IChannelIdParser; }
        }
        /// <summary>
        /// Called before and after drag drop, pause EventTable on start drag as return to live on end drag
        /// </summary>
        public void HandleBeginDrag()
        {
            // A drag that starts while live pauses the table and remembers that it was live.
            wasLive = false;
            if (settings.Mode != PlayMode.Live)
                return;
            wasLive = true;
            GoPause();
        }
        /// <summary>
        /// Returns to Live only when the drag paused it.
        /// </summary>
        public void HandleEndDrag()
        {
            if (wasLive)
                GoLive();
        }

        /// <summary>
        /// Collects the event ids of a drag into dragIds, from a channel drag object or else from
        /// the clipboard format understood by the host. Nothing is collected when signal changes
        /// are not allowed.
        /// </summary>
        private void SetDragStrings(IDataObject dataObject)
        {
            if (dragIds == null)
                dragIds = new List<string>();
            else
                dragIds.Clear();

            //no drops when not allowed
            if (!AllowChangeSignals) return;

            //parse channel drag
            ChannelDragObject channelDrag = (ChannelDragObject)dataObject.GetData(typeof(ChannelDragObject));

            // Only ids of event type are kept; other channel types are ignored.
            if (channelDrag != null && channelDrag.Ids?.Length > 0)
            {
                string[] ids = channelDrag.Ids;
                foreach (string id in ids)
                    if (HdId.GetType(id)==HdChannelType.hdceEvent)
                        dragIds.Add(id);
            }
            else
            {
                //Drag&Drop from clipboard
                string id = (host as IViewHost).GetChannelIdFromClipboard(dataObject);
                // The host parses a single channel id from other data formats.
                if (id != null)
                {
                    if (HdId.GetType(id) == HdChannelType.hdceEvent)
                        dragIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Ids are parsed again on every drag-over, and the drop is allowed only when at least one
        /// event id was found.
        /// </summary>
        private void GridDragOver(object sender, DragEventArgs e)
        {
            //call functions if  pda object is dragged onto the dataGrid
            SetDragStrings(e.Data);

            //allow if drag items match
            if (AllowChangeSignals && dragIds.Count > 0) e.Effect = e.AllowedEffect;
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Adds dropped ids to the live subscription and returns to Live mode. Nothing happens with
        /// an empty list or when every store is fully subscribed.
        /// </summary>
        private void PerformDrop()
        {
            if (dragIds.Count<=0)
                return;
            if (!settings.FullLiveSubset)
            {
                //update data
                bool changed = false;
                foreach (string id in dragIds)
                    if (!settings.LiveIds.Contains(id))
                    {
                        changed = true;
                        settings.LiveIds.Add(id);
                    }
                if (changed)
                {
                    // Only new ids rebuild the subsets and reload live data.
                    UpdateLiveSubsets(true);
                    RefreshLive();
                }

                //return to live
                if (settings.Mode != PlayMode.Live)
                    GoLive();
            }
        }
        private void GridDragDrop(object sender, DragEventArgs e)
        {
            PerformDrop();
        }

        /// <summary>
        /// Handlers added here are not stored, so these events never reach subscribers; dragging is
        /// handled through HandleBeginDrag and HandleEndDrag.
        /// </summary>
        public event EventHandler BeginDrag
        {
            add
            {
                //don't use the limited begin and end drag mechanism, control it completely
            }
            remove
            {
            }
        }

        public event EventHandler EndDrag
        {
            add
            {
            }
            remove
            {
            }
        }
        #endregion

        #region Save and Load
        /// <summary>
        /// Writes an EventTable element with the settings and, when one is selected, the query.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("EventTable");

            //add visible and invisible columns
            List<KeyValuePair<string, int>> visibleCols = new List<KeyValuePair<string, int>>();
            // The grid's current visible columns and widths replace the stored list before the
            // settings are written.
            foreach (GridColumn col in gridView.VisibleColumns)
                visibleCols.Add(new KeyValuePair<string, int>(col.FieldName,col.Width));
            settings.VisibleColumns = visibleCols;
            settings.SaveToXml(xmlOut);

            //save query
            if (comboQuery.SelectedQuery != null)
                comboQuery.SelectedQuery.SaveToXml(xmlOut, true);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Reads the settings from the EventTable child, applies them with saved column order,
        /// loads the query and, in Query mode, runs it when it has no variables.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            xmlIn = xmlIn["EventTable"];
            //create new settings from xml
            EventTableSettings newSettings = EventTableSettings.LoadFromXml(xmlIn);
            ApplySettings(newSettings, true);

            //load query
            xmlIn = xmlIn["MultiQuery"];
            // The query element is looked up under the EventTable element.
            if (xmlIn != null)
                comboQuery.SelectedQuery = MultiEventQuery.LoadFromXml(xmlIn, false);

            //execute query if in playback mode
            if (newSettings.Mode == PlayMode.Query)
            {
                // Queries with variables are not run on load, because that would open the
                // variables dialog.
                MultiEventQuery query = comboQuery.SelectedQuery;
                if (query != null && !query.Range.IsVariable() && !query.ContainsVariables())
                    GoQuery();
            }
        }
        #endregion 

        #region LiveStoreData
        /// <summary>
        /// Live subset and request state of one event store
        /// </summary>
        private class LiveStoreData
        {
            /// <summary>
            /// Extra request ids whose replies also belong to this store: signal-change resyncs and
            /// signal data queries.
            /// </summary>
            public List<int> RequestIds;
            /// <summary>
            /// Whether replies to this store's live request may queue auto commands.
            /// </summary>
            public bool AllowAutoCommands;
            /// <summary>
            /// Id of the store's running live request, -1 when none; blocks new live requests from
            /// the advance timer.
            /// </summary>
            public int RequestId;
            /// <summary>
            /// Reader subset id: -1 not registered, -2 registration pending, 0 or more registered.
            /// </summary>
            public int SubsetId;
            public EventStoreSubset Subset;
            /// <summary>
            /// Ticks of the newest event received; start of the next requested range.
            /// </summary>
            public long ReceiveTime;
            /// <summary>
            /// Last advance stamp from the reader; the maximum value means none received yet.
            /// </summary>
            public long AdvanceTime;

            /// <summary>
            /// New store data starts unregistered, without requests or auto commands, with the
            /// minimum receive time and no advance.
            /// </summary>
            public LiveStoreData(EventStoreSubset subset)
            {
                RequestId = -1;
                RequestIds = new List<int>();
                SubsetId = -1;
                Subset = subset;
                AllowAutoCommands = false;
                ReceiveTime = DateTime.MinValue.Ticks;
                AdvanceTime = DateTime.MaxValue.Ticks;
            }
        }
        #endregion
    }
}
