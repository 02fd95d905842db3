/*
 * Shows recorded file data as graphs in a WinForms control: a split container holds a channel tree
 * on the left and an embedded graph manager on the right, with an error label docked above both. A
 * FileDataSource loads files and raises loaded, failed, cleared and signal-loaded events; the
 * handlers here move each event to the UI thread and pass the new file info to the tree, the graph
 * manager and the info bar. A FileMonitor looks for files and turns host time advances into a file
 * position, which AdvanceTime converts and clamps into the loaded file's range. Settings come in
 * through ApplyConfiguration and the XML load/save pair, and a boolean channel referenced from the
 * host's data provider can clear the graph on each rising edge. Realtime is kept as a requested
 * value plus a suspend counter, both guarded by a lock on the instance.
 */
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Data;
using qualelia.View.GraphMan.Logging;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    internal class OfflineGraphManager : UserControl, IMultiSourceView, IViewWithProperties2, IInteractiveView, ILicensedView, IPrintable
    {
        /// <summary>
        /// Fetched from the parent host's services in the constructor; the `as` cast leaves it null
        /// when the service is not an IDataProvider2, which AddReferences and RemoveReferences
        /// check for.
        /// </summary>
        private IDataProvider2 dataProvider = null;
        /// <summary>
        /// Channel whose rising edges clear the graph; null unless ClearGraphMode is OnSignal and
        /// the provider found the configured channel.
        /// </summary>
        private IChannelInfo2 clearGraphChannel = null;
        /// <summary>
        /// Last boolean sample seen in the previous advance window, so an edge that falls between
        /// two windows is still detected.
        /// </summary>
        bool lastClearChannelValue = false;
        /// <summary>
        /// Provider time of the previous advance for the clear channel; zero means there is no
        /// previous window yet.
        /// </summary>
        long lastAdvanceTime = 0;
        private FileHost offlineHost;
        private FileDataSource dataSource;
        private Logger logger;
        private OfflineGraphConfig offlineConfig;
        private FileMonitor fileMonitor;
        private FileViewChannelTree tree = null;

        internal const string PluginViewType = "OfflineGraphManager";
        private string viewName;
        private bool bAllowInteraction = true;
        private bool bLocked;
        private bool bHidden;
        private bool bLicensed;
        /// <summary>
        /// Nesting depth of SuspendRealTime calls; while it is above zero the effective realtime
        /// state stays false.
        /// </summary>
        private int counterRT;
        /// <summary>
        /// Effective state that AdvanceTime checks, as opposed to savedRealtime, which is the state
        /// requested through the Realtime property and restored when the counter returns to zero.
        /// </summary>
        private bool bRealtime = true;
        private bool savedRealtime = true;

        private OfflineEmbeddedGraphManager graphMan;
        /// <summary>
        /// True when the shown file was chosen with LoadSampleFile rather than LoadFile.
        /// </summary>
        private bool bSampleFileLoaded;
        private SplitContainer splitter;
        /// <summary>
        /// Tree width in pixels whose sign records collapse: negative means the tree panel is
        /// collapsed and the magnitude is the distance to restore.
        /// </summary>
        private int signalTreeWidth = 220;
        /// <summary>
        /// True while OnApplicationIdle is subscribed, so Dispose only unsubscribes a handler that
        /// is still attached.
        /// </summary>
        private bool bAttachedToIdle = false;
        private ErrorLabel errorLabel;

        public OfflineGraphManager(IViewHost host)
        {
            logger = new Logger(200);
            dataSource = new FileDataSource(logger);
            // The data source is passed to the host wrapper, so it must exist before offlineHost,
            // and offlineHost must exist before the data provider lookup and the graph manager
            // that use it.
            offlineHost = new FileHost(host as IViewHost3, dataSource);
            viewName = qualelia.View.GraphMan.Properties.Resources.OfflineTrendDisplayName;
            offlineConfig = new OfflineGraphConfig();
            fileMonitor = new FileMonitor(this);
            fileMonitor.FileNotFound += OnFileNotFound;
            fileMonitor.FileFound += OnFileFound;
            dataProvider = OfflineHost.ParentHost.GetService(typeof(IDataProvider2)) as IDataProvider2;

            // Set before the splitter copies Size, so the 220 pixel splitter distance below fits
            // inside the 640 pixel width.
            Size = new Size(640, 300);

            splitter = new SplitContainer();
            splitter.Size = Size;
            splitter.Dock = DockStyle.Fill;
            Controls.Add(splitter);

            // WinForms docks controls in reverse z-order and Controls.Add puts the new control
            // last, so the top-docked label takes its strip before the Fill splitter claims the
            // rest.
            CreateErrorLabel();
            // The graph manager goes into Panel2 and reads Panel1Collapsed, so the splitter must
            // already exist.
            CreateGraphManager();
            CreateSignalTree();

            // Subscribed only after the tree and graph manager exist, because every handler uses
            // both.
            dataSource.DatFileLoaded += OnNewDatFileLoaded;
            dataSource.DatFileLoadFailed += OnDatFileLoadFailed;
            dataSource.DatFileCleared += OnDatFileCleared;
            dataSource.SignalLoaded += OnSignalLoaded;

            // Keeps the tree panel's width fixed when the control is resized, so only the graph
            // area grows or shrinks.
            splitter.FixedPanel = FixedPanel.Panel1;
            splitter.SplitterDistance = signalTreeWidth;
            splitter.SplitterMoved += OfflineGraphManager_SplitterMoved;

            UpdateErrorLabelColors();
        }

        internal FileHost OfflineHost => offlineHost;

        internal Logger Logger => logger;

        internal OfflineGraphConfig OfflineConfig => offlineConfig;

        internal FileMonitor FileMonitor => fileMonitor;

        internal FileViewChannelTree Tree => tree;

        #region IView Members

        public Control MainControl => this;

        public string ViewType => PluginViewType;

        public string ViewName
        {
            get => viewName;
            set => viewName = value;
        }

        /// <summary>
        /// Locking stops tree drags, the tree context menu and splitter moves, and also makes
        /// OnToggleSignalTreeClicked ignore clicks.
        /// </summary>
        public bool Locked
        {
            get { return bLocked; }
            set
            {
                bLocked = value;
                tree.AllowDrag = !value;
                tree.SignalTree.AllowContextMenu = !value;
                splitter.IsSplitterFixed = value;
                graphMan.Locked = value;
            }
        }

        public bool Hidden
        {
            get => bHidden;
            set
            {
                bHidden = value;
                graphMan.Hidden = value;
            }
        }

        /// <summary>
        /// The getter returns the requested value, not the effective one; the setter applies it at
        /// once only when no suspension is active, otherwise ResumeRealTime applies it when the
        /// last suspension ends.
        /// </summary>
        public bool Realtime
        {
            get => savedRealtime;
            set
            {
                if (savedRealtime == value)
                    return;

                savedRealtime = value;

                lock (this)
                    if (counterRT == 0)
                        SetActualRealtime(savedRealtime);
            }
        }

        public TimeSpan UpdateTime => graphMan.UpdateTime;

        /// <summary>
        /// Ignored while the effective realtime state is off; a clear-graph edge takes priority and
        /// resets the graph to time zero instead of advancing.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (!bRealtime)
                return;

            if (IsClearGraphNecessary(advanceInfos))
            {
                ClearGraph();
                graphMan.AdvanceTime(0, false);
                return;
            }

            // The monitor returns NaN when it has no position, and the code then shows the end of
            // the file.
            double filePosition = fileMonitor.AdvanceTime(advanceInfos);
            var currentRange = dataSource.CurrentFileInfo.Range;

            long advanceTime;
            if (double.IsNaN(filePosition))
            {
                advanceTime = currentRange.End;
            }
            else if (offlineConfig.LivePositionIsRelative)
            {
                // Relative mode reads the position as a percentage of the file length: 50 on a 10
                // s file gives 50 / 100 * 10 = 5 s, so the time is Begin plus 5e7 in units of 1e7
                // per second.
                filePosition = filePosition / 100.0 * currentRange.Range.TotalSeconds;
                advanceTime = currentRange.Begin + (long)(filePosition * 1e7);
            }
            else
            {
                // Absolute mode reads the position as seconds from time zero, not from the file's
                // Begin.
                advanceTime = (long)(filePosition * 1e7);
            }
            // Clamped so the graph never advances outside the loaded file, e.g. a position past
            // the end lands exactly on End.
            long advanceTimeInRange = Math.Max(currentRange.Begin, Math.Min(currentRange.End, advanceTime));
            graphMan.AdvanceTime(advanceTimeInRange, false);
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        public void HandleBeginDrag() => graphMan.HandleBeginDrag();
        public void HandleEndDrag() => graphMan.HandleEndDrag();

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;
        public void OnChannelsUpdated()
        {
        }

        /// <summary>
        /// Everything goes into one element named after PluginViewType, which LoadFromXml looks up
        /// by the same name.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(PluginViewType);
            XmlHelper.AddElement(xmlOut, "SourceID", dataSource.SourceID);
            XmlHelper.AddElement(xmlOut, "ShowDebugLogMessages", logger.ShowDebugMessages);
            SaveSignalTreeWidth(xmlOut);
            offlineConfig.SaveToXml(xmlOut);
            graphMan.SaveToXml(xmlOut, "EmbeddedGraphManager");
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// With no matching element nothing changes; each value read falls back to its current
        /// setting when absent.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn[PluginViewType];
            if (node == null)
                return;

            dataSource.SourceID = XmlHelper.LoadElementString(node, "SourceID", dataSource.SourceID);
            logger.ShowDebugMessages = XmlHelper.LoadElementBool(node, "ShowDebugLogMessages", logger.ShowDebugMessages);
            LoadSignalTreeWidth(node);
            offlineConfig.LoadFromXml(node);
            graphMan.LoadFromXml(node, "EmbeddedGraphManager");
            // Loading passes false for the sample flag, so ApplyConfiguration resets
            // bSampleFileLoaded and does not reload a sample file here.
            ApplyConfiguration(offlineConfig, true, false);
            ApplyInfoBarConfiguration(offlineConfig.InfoBarConfig);
        }

        public void AddChannel(string id)
        {
        }

        public void GetChannels(System.Collections.Generic.List<string> channels)
        {
            fileMonitor.GetChannels(channels);
        }
        #endregion

        #region IViewWithProperties2 Members
        /// <summary>
        /// The data source, log and info bar pages are added to the dialog through
        /// graphMan_ProvideCustomPropertiesEvent; PropertiesApplied is raised after
        /// ShowPropertiesInternal returns.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            this.graphMan.ShowPropertiesInternal(offlineConfig);

            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(null);
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;
        #endregion

        #region IInteractiveView Members
        public bool AllowInteraction
        {
            // Returns true whenever the view is unlocked, even if interaction was set to false;
            // only a locked view reports the stored flag.
            get => bAllowInteraction || !bLocked;
            set
            {
                bAllowInteraction = value;
                graphMan.AllowInteraction = bAllowInteraction;
            }
        }
        #endregion

        #region ILicensedView Members
        public int RequiredLicense => 148;

        public bool Licensed
        {
            get { return bLicensed; }
            set { bLicensed = value; }
        }
        #endregion

        /// <summary>
        /// The clear channel reference is released before dataProvider is nulled, because
        /// RemoveReferences needs the provider to release it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bAttachedToIdle) Application.Idle -= OnApplicationIdle;

                fileMonitor.Stop(true);

                dataSource.Dispose();

                RemoveReferences();
                dataProvider = null;

                graphMan.InfoBarVisibilityChanged -= OnInfoBarVisibilityChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the first of nested suspensions switches realtime off; each call must be paired
        /// with ResumeRealTime.
        /// </summary>
        private void SuspendRealTime()
        {
            lock (this)
            {
                if (counterRT == 0)
                    SetActualRealtime(false);
                counterRT++;
            }
        }

        private void ResumeRealTime()
        {
            lock (this)
            {
                // Clamping at zero keeps an unpaired resume from driving the counter negative,
                // which would block every later suspension from switching realtime off.
                counterRT--;
                if (counterRT < 0)
                    counterRT = 0;
                if (counterRT == 0)
                    SetActualRealtime(savedRealtime);
            }
        }

        /// <summary>
        /// Keeps the effective flag and the graph manager's realtime state in step.
        /// </summary>
        private void SetActualRealtime(bool bValue)
        {
            bRealtime = bValue;
            graphMan.Realtime = bValue;
        }

        private void CreateGraphManager()
        {
            graphMan = new OfflineEmbeddedGraphManager(offlineHost);
            graphMan.MainControl.Dock = DockStyle.Fill;

            graphMan.ProvideCustomPropertiesEvent += graphMan_ProvideCustomPropertiesEvent;
            graphMan.BeginDrag += OnBeginDrag;
            graphMan.EndDrag += OnEndDrag;
            graphMan.ToggleSignalTreeClicked += OnToggleSignalTreeClicked;
            graphMan.PropertiesApplied += OnGraphManPropertiesApplied;
            graphMan.InfoBarVisibilityChanged += OnInfoBarVisibilityChanged;
            graphMan.ShowSignalTree = !splitter.Panel1Collapsed;

            splitter.Panel2.Controls.Add(graphMan.MainControl);
            graphMan.OnRealtimeChange += graphMan_OnRealtimeChange;

            // The initial default configuration is applied here; LoadFromXml and
            // ApplyConfiguration apply later settings.
            graphMan.ApplyConfiguration(offlineConfig);
            graphMan.ApplyInfoBarConfiguration(offlineConfig.InfoBarConfig);
        }

        private void OnInfoBarVisibilityChanged()
        {
            offlineConfig.InfoBarConfig.InfoBarVisibility = graphMan.InfoBarVisibility;
        }

        /// <summary>
        /// Goes through the Realtime property so the suspend counter is respected, then gives the
        /// monitor the requested value.
        /// </summary>
        private void graphMan_OnRealtimeChange(object sender, bool realtime)
        {
            Realtime = realtime;
            fileMonitor.Realtime = Realtime;
        }

        private void OnGraphManPropertiesApplied(IViewPreferencesNode prefNode, IView view)
        {
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);

            UpdateErrorLabelColors();
        }

        /// <summary>
        /// PropertiesShown is raised with the graph manager's first page before the custom pages
        /// are inserted at index 0, so the data source page and its children appear first in the
        /// dialog.
        /// </summary>
        private void graphMan_ProvideCustomPropertiesEvent(PropertiesForm form, object datasource)
        {
            if (PropertiesShown != null)
            {
                PropertiesShown(form.BaseNodes[0], this);
            }

            // The data source and info bar pages receive a clone of the configuration rather than
            // offlineConfig itself.
            var configCopy = offlineConfig.Clone();

            var dataSourceNode = new ViewPropertiesNode(qualelia.View.GraphMan.Properties.Resources.PropDataSourceName,
                qualelia.View.GraphMan.Properties.Resources.DatasourceImage, typeof(OfflineDataSourcePropertiesControl),
                configCopy, string.Empty, false, new object[] { offlineHost.ParentHost, this });

            var logNode = new ViewPropertiesNode(qualelia.View.GraphMan.Properties.Resources.EventLog,
                qualelia.View.GraphMan.Properties.Resources.EventlogImage,
                typeof(OfflineLogControl),
                null, string.Empty, false, new object[] {this});
            dataSourceNode.Nodes.Add(logNode);

            var infoBarNode = new ViewPropertiesNode(qualelia.View.GraphMan.Properties.Resources.PropInfoBarName,
                qualelia.View.GraphMan.Properties.Resources.text_settings_small, typeof(OfflineInfoBarPropertiesControl),
                configCopy.InfoBarConfig, string.Empty, false, new object[] { offlineHost.ParentHost, this });
            dataSourceNode.Nodes.Add(infoBarNode);

            form.BaseNodes.Insert(0, dataSourceNode);
        }

        private void OnBeginDrag(object sender, EventArgs e)
        {
            if (BeginDrag != null)
                BeginDrag(this, e);
        }

        private void OnEndDrag(object sender, EventArgs e)
        {
            if (EndDrag != null)
                EndDrag(this, e);
        }

        private void CreateSignalTree()
        {
            tree = new FileViewChannelTree(dataSource);
            tree.HideBorder = true;
            tree.Control.Dock = DockStyle.Fill;
            splitter.Panel1.Controls.Add(tree.Control);

            tree.SignalTree.AllowDrop = true;
            tree.SignalTree.DragEnter += SignalTree_DragEnter;
            tree.SignalTree.DragDrop += SignalTree_DragDrop;
            tree.SignalTree.BeforeDragEvent += SignalTree_BeforeDragEvent;
            tree.SignalTree.AfterDragEvent += SignalTree_AfterDragEvent;
            tree.DoubleClick += SignalTree_DoubleClick;

            tree.SignalTree.AddContextMenuItem(new ToolStripSeparator());
            tree.SignalTree.AddContextMenuItem(new ToolStripMenuItem(Properties.Resources.treeHideTree, null, OnToggleSignalTreeClicked));
            tree.SignalTree.AddContextMenuItem(new ToolStripMenuItem(Properties.Resources.treeProperties, null, OnShowProperties));

            tree.Filter = ChannelTreeFilter.Input | ChannelTreeFilter.Analog | ChannelTreeFilter.Bool;
            tree.MultiSelect = true;
            tree.SignalTree.Fill(SignalTreeMode.Modules);
        }

        /// <summary>
        /// Only file drops are accepted, as a copy; other data keeps the default effect and the
        /// drop is refused.
        /// </summary>
        private void SignalTree_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Only the first dropped file is loaded, as a sample file using the current
        /// configuration's options.
        /// </summary>
        private void SignalTree_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (!(e.Data.GetData(DataFormats.FileDrop) is string[] files)
                    || files.Length == 0)
                    return;

                var datPostProcessingOptions = new SignalPostProcessingOptions(offlineConfig);

                LoadSampleFile(files[0], offlineConfig.LengthBased, offlineConfig.FilePassword,
                    datPostProcessingOptions, offlineConfig.TextFileSettings);
            }
        }

        /// <summary>
        /// Begin and end are mirrored: the graph manager is told first when a drag starts and last
        /// when it ends.
        /// </summary>
        private void SignalTree_BeforeDragEvent(object sender, EventArgs e)
        {
            graphMan.HandleBeginDrag();
            OnBeginDrag(this, EventArgs.Empty);
        }

        private void SignalTree_AfterDragEvent(DragDropEffects arg1, object arg2)
        {
            OnEndDrag(this, EventArgs.Empty);
            graphMan.HandleEndDrag();
        }

        /// <summary>
        /// Double-clicking a tree entry adds that channel id to the graph.
        /// </summary>
        private void SignalTree_DoubleClick(IChannelTree sender, string id)
        {
            graphMan.AddChannel(id);
        }

        public bool IsSampleFileLoaded => bSampleFileLoaded;

        /// <summary>
        /// Order matters: the monitor and graph manager get the new configuration first, then the
        /// clear channel reference is updated, and a sample file is reloaded last with the new
        /// options.
        /// </summary>
        public void ApplyConfiguration(OfflineGraphConfig newConfig, bool bLoading, bool bSampleFileIsLoaded)
        {
            offlineConfig = newConfig;
            bSampleFileLoaded = bSampleFileIsLoaded;
            fileMonitor.ApplyConfiguration(offlineConfig, bLoading, bSampleFileIsLoaded);
            graphMan.ApplyConfiguration(offlineConfig);

            // The label is shown only when it already holds a message and the configuration allows
            // load errors to be shown.
            errorLabel.Visible = !string.IsNullOrEmpty(errorLabel.Text) && newConfig.ShowFileLoadError;
            UpdateErrorLabelColors();

            // Releases the referenced clear channel when its id no longer matches the configured
            // one; with no channel referenced, the null id is compared instead.
            if (clearGraphChannel?.Id != offlineConfig.ClearGraphChannelID)
            {
                RemoveReferences();
            }

            if (offlineConfig.ClearGraphMode == ClearGraphMode.OnSignal)
            {
                AddReferences();
            }

            if (bSampleFileLoaded)
            {
                LoadSampleFile(offlineConfig.SampleFilePath, offlineConfig.LengthBased, offlineConfig.FilePassword,
                    new SignalPostProcessingOptions(offlineConfig), offlineConfig.TextFileSettings);
            }
        }

        /// <summary>
        /// The file path is written to the info bar only when it has no message, so an error
        /// message is not overwritten.
        /// </summary>
        public void ApplyInfoBarConfiguration(InfoBarConfig newInfoBarConfig)
        {
            offlineConfig.InfoBarConfig = newInfoBarConfig;

            graphMan.ApplyInfoBarConfiguration(offlineConfig.InfoBarConfig);

            if (graphMan.InfoBarHasMessage)
                return;

            graphMan.SetInfoBarFilePath(dataSource.CurrentFileInfo.FileName);
        }

        /// <summary>
        /// Asks the provider for the single configured channel and keeps the first match; when none
        /// is found, clearGraphChannel is left unchanged.
        /// </summary>
        private void AddReferences()
        {
            if (dataProvider == null)
                return;
            string[] channels = new string[] { offlineConfig.ClearGraphChannelID };
            dataProvider.AddReferencesEx(channels, out IChannelInfo2[] foundChannels);
            if (foundChannels != null && foundChannels.Length >= 1)
                clearGraphChannel = foundChannels[0];
        }

        private void RemoveReferences()
        {
            if (clearGraphChannel != null)
            {
                string[] channels = new string[] { clearGraphChannel.Id };
                dataProvider?.RemoveReferences(channels);
                clearGraphChannel = null;
            }
        }

        /// <summary>
        /// Unlike LoadFile, this stores the path in the configuration and sets the sample flag, so
        /// ApplyConfiguration can reload it and a failure shows a message box.
        /// </summary>
        public void LoadSampleFile(string fileName, bool bLengthBased, string filePassword,
            SignalPostProcessingOptions postProcessingOptions, TextFileSettings textSettings)
        {
            offlineConfig.SampleFilePath = fileName;
            bSampleFileLoaded = true;
            logger.LogFormat(qualelia.Logging.Level.Info, "Loading sample file {0}", fileName);
            dataSource.StartLoadFile(fileName, bLengthBased, filePassword, postProcessingOptions, textSettings);
        }

        /// <summary>
        /// Uses the text file settings of the current configuration rather than taking them as an
        /// argument.
        /// </summary>
        public void LoadFile(string fileName, bool bLengthBased, string filePassword, 
            SignalPostProcessingOptions postProcessingOptions)
        {
            bSampleFileLoaded = false;
            logger.LogFormat(qualelia.Logging.Level.Info, "Loading file {0}", fileName);
            dataSource.StartLoadFile(fileName, bLengthBased, filePassword, postProcessingOptions, 
                offlineConfig.TextFileSettings);
        }

        /// <summary>
        /// May be called off the UI thread; BeginInvoke queues the call on the UI thread and
        /// returns without waiting.
        /// </summary>
        private void OnFileFound(string filePath)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(OnFileFound), filePath);
                return;
            }

            graphMan.SetInfoBarFilePath(filePath);

            errorLabel.Text = string.Empty;
            errorLabel.Visible = false;
        }

        private void OnFileNotFound(string searchPath)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(OnFileNotFound), searchPath);
                return;
            }

            string msg = string.Format(Properties.Resources.FileNotFound, searchPath);
            graphMan.SetInfoBarMessage(msg);

            // ClearGraph hides the error label, so the label text and visibility are set after it
            // to show the not-found message.
            if (offlineConfig.ClearGraphMode == ClearGraphMode.IfFileNotFound)
            {
                ClearGraph();
            }

            errorLabel.Text = msg;
            errorLabel.Visible = offlineConfig.ShowFileLoadError;
        }

        /// <summary>
        /// Marshalled with a blocking Invoke; any exception from the marshalled call is discarded
        /// and the handler returns either way.
        /// </summary>
        private void OnNewDatFileLoaded(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new EventHandler(OnNewDatFileLoaded), sender, e);
                }
                catch (Exception)
                {
                }

                return;
            }

            errorLabel.Visible = false;
            errorLabel.Text = string.Empty;

            // Takes the newest warning logged in the last 3 seconds: with warnings at now minus 1
            // s and now minus 5 s, only the first qualifies.
            var warningMessage = logger.Messages
                .Where(message => message.MessageType == qualelia.Logging.Level.Warning)
                .Where(message => (DateTime.Now - message.Timestamp).TotalSeconds < 3)
                .OrderByDescending(message => message.Timestamp)
                .FirstOrDefault(); ;

            if (warningMessage != null)
            {
                errorLabel.Text = warningMessage.Message;
                errorLabel.Visible = offlineConfig.ShowFileLoadError;
            }

            var fileInfo = dataSource.CurrentFileInfo;
            tree.UpdateConfig(dataSource.CurrentFileInfo.IoConfig, false);
            graphMan.SetInfoBarFilePath(fileInfo.FileName);
            // The range is shown as length-based when the file itself is length-based or
            // post-processing converts it to length.
            graphMan.SetFileRange(fileInfo.Range, fileInfo.LengthBased || fileInfo.PostProcessingOptions.LengthConversion,
                fileInfo.LengthUnit);
            graphMan.OnChannelsUpdated();
            graphMan.ApplyScaleMode();
        }

        /// <summary>
        /// Updates the tree and graph like a loaded file but leaves the error label and info bar
        /// path alone, and does not catch exceptions from Invoke.
        /// </summary>
        private void OnDatFileCleared(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(OnDatFileCleared), sender, e);
                return;
            }

            var fileInfo = dataSource.CurrentFileInfo;
            tree.UpdateConfig(dataSource.CurrentFileInfo.IoConfig, false);
            graphMan.SetFileRange(fileInfo.Range, fileInfo.LengthBased || fileInfo.PostProcessingOptions.LengthConversion,
                fileInfo.LengthUnit);
            graphMan.OnChannelsUpdated();
            graphMan.ApplyScaleMode();
        }

        private void OnDatFileLoadFailed(FileDataSource sender, FileDataInfo fileInfo)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new Action<FileDataSource, FileDataInfo>(OnDatFileLoadFailed), sender, fileInfo);
                }
                catch (Exception)
                {
                }

                return;
            }

            // Without an error object nothing is shown.
            if (fileInfo.Error == null)
                return;

            errorLabel.Text = string.Format(Properties.Resources.ErrorLoadingFile, fileInfo.FileName,
                fileInfo.Error.Message);
            errorLabel.Visible = offlineConfig.ShowFileLoadError;
            graphMan.SetInfoBarMessage(errorLabel.Text);

            // Only an explicitly loaded sample file whose name matches the configured path gets a
            // message box; other failures show only in the label and info bar.
            if (IsSampleFileLoaded && fileInfo.FileName == offlineConfig.SampleFilePath)
            {
                MessageBox.Show(errorLabel.Text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Tells the graph manager new signal data exists over the current file's range.
        /// </summary>
        private void OnSignalLoaded(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new EventHandler(OnSignalLoaded), sender, e);
                }
                catch (Exception)
                {
                }

                return;
            }

            var fileInfo = dataSource.CurrentFileInfo;
            graphMan.OnNewSignalDataAvailable(fileInfo.Range);
        }

        /// <summary>
        /// Returns false without reading data unless the mode is OnSignal and a valid clear channel
        /// is referenced.
        /// </summary>
        private bool IsClearGraphNecessary(AdvanceInfo[] advanceInfos)
        {
            if (offlineConfig.ClearGraphMode != ClearGraphMode.OnSignal)
                return false;

            if (clearGraphChannel is null)
                return false;

            if (!clearGraphChannel.Valid)
                return false;

            // Indexes the advance array by the channel's provider id, so the array must hold an
            // entry for that provider.
            long newAdvanceTime = advanceInfos[clearGraphChannel.ProviderId].AdvanceTime;

            var newRange = new TimeRange(lastAdvanceTime, newAdvanceTime);
            bool hasRisingEdge = false;
            // On the first call lastAdvanceTime is zero, so only the time is recorded and no edge
            // is reported.
            if (lastAdvanceTime != 0)
            {
                var iterator = clearGraphChannel.Data.Read(ref newRange);
                if (iterator != null)
                {
                    hasRisingEdge = HasRisingEdge(iterator);
                }
            }

            lastAdvanceTime = newAdvanceTime;

            return hasRisingEdge;
        }

        /// <summary>
        /// The previous window's last value is the start value: with it false and samples false,
        /// true, true, an edge is found and true is stored; a next window of true, false, true then
        /// finds an edge at the third sample.
        /// </summary>
        private bool HasRisingEdge(IChannelDataIterator iterator)
        {
            bool lastValue = lastClearChannelValue;

            bool hasRisingEdge = false;
            while (!iterator.IsEob())
            {
                if (!lastValue && iterator.CurrentBool)
                {
                    hasRisingEdge = true;
                }

                lastValue = iterator.CurrentBool;
                iterator.Next();
            }

            lastClearChannelValue = lastValue;
            return hasRisingEdge;
        }

        /// <summary>
        /// Unloads both the data source and the monitor and empties the info bar path; the clear
        /// channel's edge state is kept.
        /// </summary>
        private void ClearGraph()
        {
            dataSource.UnloadFile();
            fileMonitor.UnloadFile();
            graphMan.SetInfoBarFilePath(string.Empty);
            errorLabel.Visible = false;
        }

        private void SaveSignalTreeWidth(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "SignalTreeWidth", signalTreeWidth);
        }

        /// <summary>
        /// The sign picks the collapsed state and the magnitude the distance: a saved -220
        /// collapses the tree with 220 kept for when it is shown again.
        /// </summary>
        private void LoadSignalTreeWidth(XmlNode rootNode)
        {
            signalTreeWidth = XmlHelper.LoadElementInt(rootNode, "SignalTreeWidth", signalTreeWidth);
            if (signalTreeWidth > 0)
            {
                splitter.Panel1Collapsed = false;
                splitter.SplitterDistance = Math.Abs(signalTreeWidth);
            }
            else
            {
                splitter.SplitterDistance = Math.Abs(signalTreeWidth);
                splitter.Panel1Collapsed = true;
            }
            graphMan.ShowSignalTree = !splitter.Panel1Collapsed;
            // The distance is set again once on the next idle, so the stored width is applied
            // after the control has been placed and sized.
            bAttachedToIdle = true;
            Application.Idle += OnApplicationIdle;
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            bAttachedToIdle = false;
            Application.Idle -= OnApplicationIdle;
            splitter.SplitterDistance = Math.Abs(signalTreeWidth);
        }

        /// <summary>
        /// Only records moves once the control has a parent, so the distance set during
        /// construction does not overwrite the width.
        /// </summary>
        private void OfflineGraphManager_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (Parent != null)
                signalTreeWidth = splitter.SplitterDistance;
        }

        /// <summary>
        /// Expanding records the splitter's current distance as a positive width; collapsing
        /// negates the width, e.g. 220 becomes -220, which SaveToXml then stores.
        /// </summary>
        private void OnToggleSignalTreeClicked(object sender, EventArgs e)
        {
            if (bLocked)
                return;

            if (splitter.Panel1Collapsed == true)
            {
                splitter.Panel1Collapsed = false;
                signalTreeWidth = splitter.SplitterDistance;
            }
            else
            {
                signalTreeWidth = -signalTreeWidth;
                splitter.Panel1Collapsed = true;
            }

            graphMan.ShowSignalTree = !splitter.Panel1Collapsed;
        }

        private void CreateErrorLabel()
        {
            errorLabel = new ErrorLabel();
            errorLabel.Dock = DockStyle.Top;
            errorLabel.Visible = false;
            Controls.Add(errorLabel);
        }

        /// <summary>
        /// Matches the label to the graph's background and axis colors; it is re-run after property
        /// changes so the label follows the graph.
        /// </summary>
        private void UpdateErrorLabelColors()
        {
            errorLabel.BackColor = graphMan.Config.BackgroundColor;
            errorLabel.ForeColor = graphMan.Config.AxisColor;
        }

        #region IPrintable members
        public Size PixelSize => ClientSize;

        /// <summary>
        /// Prints only when the graph manager's control implements IPrintable; otherwise nothing is
        /// drawn.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            (graphMan.MainControl as IPrintable)?.Print(printGfx, printRect);
        }
        #endregion
    }
}
