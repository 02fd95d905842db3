/*
 * Decides which data file the offline graph manager loads, and when it loads it.
 * ApplyConfiguration picks the source of file paths. In Technostring mode it is a wildcard scanner
 * fed by a text channel's value; otherwise it is a FileSystemWatcher on one file or a directory,
 * plus a thread-pool search for the newest matching file and a FileAccessChecker thread that waits
 * until a changed file can be opened. Each source passes paths to MarkFileForLoading, which sets
 * the shared fileToLoad. LoadNewFile then hands that file to the manager, either from AdvanceTime
 * or, when no trigger, mirror or live-position channel is referenced, from a one-shot 100 ms
 * WinForms timer. LoadNewFile gates each load by a trigger edge and by the update time.
 * ApplyConfiguration must run before AdvanceTime, because LoadNewFile reads config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.View.GraphMan.Utility;
using qualelia.View.GraphMan.Data;

using Timer = System.Windows.Forms.Timer;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Paths arrive on several threads (watcher, thread pool, checker thread, UI) and all meet in
    /// fileToLoad.
    /// </summary>
    class FileMonitor
    {
        public delegate void FileFoundEvent(string filePath);
        public delegate void FileNotFoundEvent(string searchPath);

        public FileMonitor(OfflineGraphManager manager)
        {
            this.manager = manager;
            // Creating the manager's control gives it a window handle, which BeginInvoke in
            // StartAdvanceTimer needs when MarkFileForLoading runs on a worker thread.
            this.manager.CreateControl();
            config = null;
            fileToLoad = null;
            loadedFile = null;
            // -1 makes the first trigger search in GetTriggerTimestamp start one second before its
            // reference time.
            prevTimeRef = -1;
            prevLoadTime = 0;

            advanceTimer = new Timer();
            advanceTimer.Tick += new EventHandler(advanceTimer_Tick);
            advanceTimer.Interval = 100;
            // The timer stays off until MarkFileForLoading enables it, and each tick switches it
            // off again.
            advanceTimer.Enabled = false;

            // When Realtime is false, LoadNewFile still applies all its checks but does not hand
            // the file to the manager.
            Realtime = true;
        }

		/// <summary>
		/// Event to subscribe to when you need to know that the file has been found on a wildcard search (technostring)
		/// </summary>
		public event FileFoundEvent FileFound;
		/// <summary>
		/// Event to subscribe to when you need to know that the monitor did not find a file
		/// </summary>
		public event FileNotFoundEvent FileNotFound;

        /// <summary>
        /// Rebuilds the monitor for a new configuration. It tears down the old watcher, checker,
        /// scanner and search, references the channels the new configuration needs, starts the new
        /// file source, and only then drops the old channel references.
        /// </summary>
        public void ApplyConfiguration(OfflineGraphConfig newConfig, bool bLoading, bool bSampleFileIsLoaded)
        {
			// force update
			prevTimeRef = -1;

			// determine if we need to load a file just by inspecting the input
			bool bLoadLast = false;
			// On the first call there is no previous configuration, so nothing is compared and no
			// reload is requested.
			if (config != null)
			{
				// An identical configuration returns here and leaves the scanner, watcher and
				// channel references running; only prevTimeRef has been reset.
				if (config.IsSame(newConfig))
					return;

				// We stop the scanner here because we need to stop it before we make any changes to the monitor that could depend on its
				// state, i.e. before we go into monitor directory mode we stop the scanner which was maybe using a pattern from technostring mode
                StopScanner();

				if (!bSampleFileIsLoaded)
                {
                    if (config.FileSourceMode != newConfig.FileSourceMode)
                    {
                        bLoading = true;
                    }
                    else if (config.FileSourceMode == FileSourceMode.MonitorDirectory &&
                        (config.DirectoryToMonitor != newConfig.DirectoryToMonitor ||
                        config.MonitorSubDirs != newConfig.MonitorSubDirs))
                    {
                        //we need to change the filesystemwatcher here so do the full action, the file watcher gets restarted in the rest of the function
                        bLoading = true;
                    }
                    else if (config.MirrorMode != newConfig.MirrorMode || config.LengthBased != newConfig.LengthBased ||
                        config.SignalType != newConfig.SignalType)
                    {
                        // If only the mirror mode, length-based flag or signal type changed, the
                        // same source stays valid, so the file already loaded is marked to load
                        // again.
                        bLoadLast = true;
                    }
                }
			}
			
            // Stored before the channel references and watcher below are built, because those
            // steps read this field.
            config = newConfig.Clone();
			
			// The search thread for the newest file is stopped before fileToLoad is set or
			// cleared, so a late result from the old search is not kept.
			StopLookingForYoungestFiles();

			// reload last file if necessary, this is quite sketchy but seems to work, you just set the file to load to the last loaded file
			if (bLoadLast)
				MarkFileForLoading(loadedFile, false);	
			else
				fileToLoad = null;

            // The provider may be null; AddSignalReference then returns null, so no channels are
            // referenced and each AdvanceInfo lookup is skipped.
            IDataProvider2 provider = manager.OfflineHost.ParentHost.GetService(typeof(IDataProvider2)) as IDataProvider2; 
			List<string> previousChannels = new List<string>();
			// The old IDs are collected now, while the fields still hold the old channels, because
			// the fields are cleared just below.
			GetChannels(previousChannels);
			// Passing false keeps the old references and the advance timer; only the file sources
			// are shut down.
			Stop(false);
			triggerChannel = null;
			technoChannel = null;
			mirrorChannel = null;
			livePosChannel = null;

			// request new channel references if needed
            if(config.UpdateOnTrigger)
				triggerChannel = AddSignalReference(config.TriggerChannelID, provider);
            if(config.MirrorMode == SignalMirrorMode.OnSignal)
				mirrorChannel = AddSignalReference(config.MirrorChannelID, provider);
            // The live-position channel is referenced only when its ID differs from
            // Util.InvalidId.
            if (config.LivePositionID != Util.InvalidId)
                livePosChannel = AddSignalReference(config.LivePositionID, provider);

            switch (config.FileSourceMode)
            {
                case FileSourceMode.Technostring:
                    technoChannel = AddSignalReference(config.TechnostringID, provider);

                    // start wildcard and technostring analysis
                    StartScanner();

                    break;
                default:
                    // The checker is created before the watcher and the search, because both call
                    // it.
                    fileChecker = new FileAccessChecker(this);
                    string dir = config.DirectoryToMonitor;
                    try
                    {
                        fsWatcher = new FileSystemWatcher();
                        // Only last-write changes raise Changed, so the monitor reacts to files
                        // being written.
                        fsWatcher.NotifyFilter = NotifyFilters.LastWrite;
                        if (config.FileSourceMode == FileSourceMode.MonitorFile)
                        {
                            dir = Path.GetDirectoryName(config.FileToMonitor);
                            fsWatcher.Path = dir;
                            fsWatcher.Filter = Path.GetFileName(config.FileToMonitor);
                            fsWatcher.IncludeSubdirectories = false;
                            // In MonitorFile mode the file is marked at once, and any running
                            // newest-file search is stopped.
                            MarkFileForLoading(config.FileToMonitor, true);
                        }
                        else
                        {
                            fsWatcher.Path = config.DirectoryToMonitor;
                            // For example, FileExtension "dat" gives the filter "*.dat".
                            fsWatcher.Filter = "*." + config.FileExtension;
                            fsWatcher.IncludeSubdirectories = config.MonitorSubDirs;
                            // A directory watcher only reports later changes, so a background
                            // search picks the newest file that already exists.
                            StartLookingForYoungestFile(config);
                        }
                        fsWatcher.Changed += OnFsWatcherChanged;
                        fsWatcher.EnableRaisingEvents = true;
                    }
                    catch (Exception ex)
                    {
                        // Setting Path to a directory that does not exist throws; the error is
                        // logged and the watcher raises no events.
                        manager.Logger.Log(Level.Exception, string.Format(Properties.Resources.FileWatcherCreateFailed, dir, ex.Message));
                    }

                    break;
            }

			// Old references are removed only after the new ones have been added.
			if ((previousChannels.Count != 0) && (provider != null))
                provider.RemoveReferences(previousChannels.ToArray());

			// Resetting to 0 means the update-time check in LoadNewFile compares the next load
			// time against zero.
			prevLoadTime = 0;
        }

		/// <summary>
		/// Returns the first channel info that AddReferencesEx gives back for the single ID, or
		/// null when there is no provider or no info.
		/// </summary>
		private IChannelInfo2 AddSignalReference(string id, IDataProvider2 dataProvider)
		{
			if (dataProvider == null)
				return null;

            IChannelInfo2[] infos;
            dataProvider.AddReferencesEx(new string[] { id }, out infos);
			if (infos == null || infos.Length < 1)
				return null;
			else
				return infos[0];
		}

        /// <summary>
        /// Get all signal references in this object
        /// </summary>
        /// <param name="channels">The list to add the channels to</param>
        public void GetChannels(List<string> channels)
        {
            // The list is not cleared first. IDs are appended only for channels that are
            // referenced, in the order techno, trigger, mirror, live position.
            if (technoChannel != null)
                channels.Add(technoChannel.Id);
            if (triggerChannel != null)
                channels.Add(triggerChannel.Id);
            if (mirrorChannel != null)
                channels.Add(mirrorChannel.Id);
            if (livePosChannel != null)
                channels.Add(livePosChannel.Id);
        }

        public bool Realtime { get; set; }

		/// <summary>
		/// Stop the monitor
		/// </summary>
		/// <param name="bRemoveReferences">remove all signal references</param>
        public void Stop(bool bRemoveReferences)
        {
			StopLookingForYoungestFiles();

            StopScanner();

            if (fsWatcher != null)
            {
                try
                {
                    fsWatcher.EnableRaisingEvents = false;
                    // A new delegate instance still unsubscribes, because delegates compare equal
                    // when their target and method match.
                    fsWatcher.Changed -= new FileSystemEventHandler(OnFsWatcherChanged);
                    fsWatcher.Dispose();
                }
                catch (Exception e)
                {
                    qualeliaLogger.DebugFormat("OfflineGraphManager: Error stopping filesystem watcher {0}", e);
                }
                fsWatcher = null;
            }

            if (fileChecker != null)
            {
                fileChecker.Close();
                fileChecker = null;
            }

            // remove all signal references
            if (bRemoveReferences)
            {
                // References are removed here through the host's DataProvider property, not the
                // IDataProvider2 service used in ApplyConfiguration.
                IDataProvider provider = manager.OfflineHost.ParentHost.DataProvider;
                List<string> channels = new List<string>();
                GetChannels(channels);
                if ((channels.Count != 0) && (provider != null))
                    provider.RemoveReferences(channels.ToArray());
				triggerChannel = null;
				technoChannel = null;
				mirrorChannel = null;
				livePosChannel = null;

                // Release the timer if we are shutting down
                if (advanceTimer != null)
                {
                    advanceTimer.Enabled = false;
                    advanceTimer.Tick -= new EventHandler(advanceTimer_Tick);
                    advanceTimer.Dispose();
                    advanceTimer = null;
                }
            }
        }

        /// <summary>
        /// advanceInfos is indexed by each channel's ProviderId. The method returns the
        /// live-position value at that provider's advance time, or NaN when there is no such
        /// channel or no data.
        /// </summary>
        public double AdvanceTime(AdvanceInfo[] advanceInfos)
        {
			//For strings we do our own advance time

			// get string value
			ITextChannelInfo technoStringInfo = technoChannel as ITextChannelInfo;
			if (technoStringInfo != null)
			{
                ITextChannelData data = technoStringInfo.GetTextData();
				if (data != null)
				{
					// Surrounding whitespace is trimmed. A null value still reaches the scanner.
					string val = data.GetValue(advanceInfos[technoChannel.ProviderId].AdvanceTime);
					if (val != null)
						val = val.Trim();

					// pass to scanner
					if (wildCardEnabledPathScanner != null)
						wildCardEnabledPathScanner.SetTextChannelValue(val);
				}
			}

			// load a new file, if necessary
			LoadNewFile(fileToLoad, advanceInfos, false);
			
			// return the live position (or its invalid value)
			double dLivepos = double.NaN;
			if (livePosChannel != null)
            {
                IChannelData ChData = livePosChannel.Data;
                if (ChData != null)
                    dLivepos = ChData.GetDouble(advanceInfos[livePosChannel.ProviderId].AdvanceTime);
            }
			return dLivepos;
        }

		/// <summary>
		/// Returns true when the file passes all checks. The reference time comes from the first
		/// valid channel in the order trigger, mirror, techno, live position. With no valid channel
		/// or null advanceInfos (the timer path) it is the current UTC time in ticks.
		/// </summary>
		private bool LoadNewFile(string loadFile, AdvanceInfo[] advanceInfos, bool bForce)
        {
			// use the trigger or live position as a reference for the file time
			// if no channels are used use the current time
			long timestamp = -1;
			if (advanceInfos != null)
            {
				if (triggerChannel != null && triggerChannel.Valid)
					timestamp = advanceInfos[triggerChannel.ProviderId].AdvanceTime;
				else if (mirrorChannel != null && mirrorChannel.Valid)
					timestamp = advanceInfos[mirrorChannel.ProviderId].AdvanceTime;
				else if (technoChannel != null && technoChannel.Valid)
					timestamp = advanceInfos[technoChannel.ProviderId].AdvanceTime;
				else if (livePosChannel != null && livePosChannel.Valid)
					timestamp = advanceInfos[livePosChannel.ProviderId].AdvanceTime;
			}

            if (timestamp == -1)
                timestamp = DateTime.UtcNow.Ticks;
            else if (timestamp == AdvanceInfo.InvalidStamp)
                return false;

			// don't continue if there is no file to load
			if (string.IsNullOrEmpty(loadFile))
            {
				// Even with nothing to load, the trigger window moves forward, so edges seen while
				// idle do not load a file that arrives later.
				prevTimeRef = timestamp;
				return false;
			}

			long loadTime = timestamp;

            // get load timestamp
            if (triggerChannel != null)
            {
                // With a trigger, the load time becomes the time of the latest rising edge in the
                // window since the last call, or -1 when there is none.
                loadTime = GetTriggerTimestamp(timestamp);
				
				// The reference time is clamped into the DateTime range because the DateTime
				// constructor throws for ticks outside it.
				qualeliaLogger.DebugFormat("Load file timestamp = {0} and time ref = {1}", loadTime <= 0 ? "none" : new DateTime(loadTime).ToString("HH:mm:ss.fff"), new DateTime(Math.Min(DateTime.MaxValue.Ticks, Math.Max(DateTime.MinValue.Ticks, timestamp))).ToString("HH:mm:ss.fff"));
            }

			// A negative value means the trigger search found no edge, so the file stays pending
			// for a later advance.
			if (loadTime < 0)
			{
				manager.Logger.Log(Level.Debug, "Waiting for file trigger");
				return false;
			}

			// check update time
			if (!bForce && Math.Abs(loadTime - prevLoadTime) < config.FileUpdateTime.Ticks)
			{
				manager.Logger.Log(Level.Debug, "Waiting for file update time");
				return false;
			}

			// get mirror signal
			bool bMirror = config.MirrorMode == SignalMirrorMode.Always;
			if (mirrorChannel != null)
				bMirror = GetMirror(loadTime, loadTime == timestamp);

			var dataOptions = new SignalPostProcessingOptions(config);
			dataOptions.Mirror = bMirror;

            // Clearing fileToLoad stops the same file loading again on the next advance, and
            // loadedFile is what the scanner compares new paths against.
            if (Realtime)
            {
                advanceTimer.Enabled = false;
                fileToLoad = null;
                loadedFile = loadFile;
                prevLoadTime = loadTime;
                manager.LoadFile(loadFile, config.LengthBased, config.FilePassword, dataOptions);
            }

            // True is returned even when Realtime is false and nothing was handed to the manager.
            return true;
        }

		/// <summary>
		/// Once this is cleared, the next FileFound from the scanner for the same path marks the
		/// file for loading again instead of raising FileFound.
		/// </summary>
		public void UnloadFile()
		{
			loadedFile = null;
		}
		
        /// <summary>
        /// Scans the boolean trigger data between prevTimeRef and timeRef for rising edges.
        /// bTriggerArmed is set by a false sample and persists between calls; a true sample while
        /// armed records its time and disarms. For example, false@1, true@2, true@3, false@4,
        /// true@5 returns 5. A signal that is already true never counts until it has gone false.
        /// The method returns -1 when no edge is found.
        /// </summary>
        private long GetTriggerTimestamp(long timeRef)
        {
            // fix for this timeRef as timeRef of last time... this is because SetData doesnt reset the badata from the MetaModel so any number smaller then timeref that comes in returns nonsense
            if (prevTimeRef == -1)
                prevTimeRef = timeRef - 10000000; // one second safety from timeref

            try
            {
                IChannelData chdata = triggerChannel.Data;
                if (chdata == null)
                    return -1;
                TimeRange range = new TimeRange(prevTimeRef, timeRef);
                IChannelDataIterator iterator = chdata.Read(ref range);
                if (iterator != null)
                {
                    long time = -1;
                    while (!iterator.IsEob())
                    {
                        if (bTriggerArmed)
                        {
                            if (iterator.CurrentBool)
                            {
                                time = iterator.CurrentX;
                                bTriggerArmed = false;
                            }
                        }
                        else
                        {
                            if (!iterator.CurrentBool)
                                bTriggerArmed = true;
                        }
                        iterator.Next();
                    }
                    return time;
                }

                return -1;
            }
            finally
            {
                // Runs even on the early returns, so the next window always starts at this call's
                // reference time.
                prevTimeRef = timeRef;
            }
        }

        /// <summary>
        /// Mirrors only when the mirror signal at the given time is a number other than zero; NaN
        /// or missing data means no mirroring.
        /// </summary>
        private bool GetMirror(long timestamp, bool bTimeAtEnd)
        {
            IChannelData chdata = mirrorChannel.Data;
            if (chdata == null)
                return false;

			// correct for "end aligned" time
			if (bTimeAtEnd)
				timestamp -= chdata.Timebase;

			double phi = chdata.GetDouble(timestamp);

			return !double.IsNaN(phi) && (phi != 0.0);
        }

        /// <summary>
        /// Runs on a thread-pool thread. A file that can already be opened is marked at once.
        /// Otherwise the checker thread polls it until writing ends. A change to the path the
        /// checker already follows is ignored, and any exception is swallowed.
        /// </summary>
        private void OnFsWatcherChanged(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Deleted)
                return;
            if (fileChecker == null)
                return;
            try
            {
                if (fileChecker.CurrentFileToCheck != e.FullPath)
                {
                    if (fileChecker.CheckIfFileCanBeLoaded(e.FullPath))
                    {
						MarkFileForLoading(e.FullPath, true);
                    }
                    else
                    {
                        fileChecker.StartChecking(e.FullPath);

						manager.Logger.LogFormat(Level.Debug, "Change detected on file {0} but it is still being written to so don't load", e.FullPath);
					 }
                }
            }
            catch (Exception)
            {
            }
        }

        // Operations of looking for youngest files and applying file operation to find and load newest file


        private void StartLookingForYoungestFile(OfflineGraphConfig config)
        {
            //make sure search is over (if still not finished abort what happends, and restart search)
            if (Interlocked.CompareExchange(ref lookingInProgress, 1, 0) == 1)
            {
                StopLookingForYoungestFiles();
                lookingAbort = 0;
                lookingInProgress = 1;
            }
            //start search
            lookingAbort = 0;
            // The config is passed as the work item state, so the search reads the configuration
            // it was started for.
            ThreadPool.QueueUserWorkItem(LookForYoungestFiles, config);
        }

        /// <summary>
        /// Asks the search to abort, then polls every 10 ms, up to 100 times (about 1 s), for the
        /// worker to clear lookingInProgress. It returns after the timeout even if the worker is
        /// still running.
        /// </summary>
        private void StopLookingForYoungestFiles()
        {
            lookingAbort = 1;
            int i = 0;
            while (lookingInProgress == 1 && i < 100)
            {
                Thread.Sleep(10);
                ++i;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Errors such as a missing directory end the search
        /// silently, and lookingInProgress is cleared on every path out.
        /// </summary>
        private void LookForYoungestFiles(Object state)
        {
            try
            {
                OfflineGraphConfig config = state as OfflineGraphConfig;
                DateTime youngestTime = DateTime.MinValue;
                string youngestFile = null;
                LookInDir(config.DirectoryToMonitor, config.MonitorSubDirs, "*." + config.FileExtension, ref youngestTime, ref youngestFile);
                if (lookingAbort == 0 && youngestTime > DateTime.MinValue)
                {
					// false is needed: true would make MarkFileForLoading wait for
					// lookingInProgress, which this thread clears only after it returns.
					MarkFileForLoading(youngestFile, false);
                }
            }
            catch (Exception)
            {

            }
            lookingInProgress = 0;
        }

        /// <summary>
        /// A depth-first walk. A file replaces the current pick only when it is strictly newer and
        /// can be opened, and the abort flag is checked after each file and subdirectory. For
        /// example, a.dat written 10:00 and b.dat 10:05 (b locked) leaves a.dat as the pick.
        /// </summary>
        private void LookInDir(string dir, bool bIncludeSubDirs, string filter, ref DateTime youngestTime, ref string youngestFile)
        {
            foreach (string file in Directory.EnumerateFiles(dir, filter))
            {
                if ((File.GetLastWriteTimeUtc(file) > youngestTime) && fileChecker.CheckIfFileCanBeLoaded(file))
                {
                    youngestTime = File.GetLastWriteTimeUtc(file);
                    youngestFile = file;
                }
                if (lookingAbort == 1)
                    return;
            }
            if (bIncludeSubDirs)
            {
                foreach (string subdir in Directory.EnumerateDirectories(dir))
                {
                    LookInDir(subdir, bIncludeSubDirs, filter, ref youngestTime, ref youngestFile);
                    if (lookingAbort == 1)
                        return;
                }
            }
        }

        /// <summary>
        /// A null name only clears the pending file. Otherwise the checker's current target is
        /// cleared so it stops polling, and the name becomes the pending file.
        /// </summary>
        private void MarkFileForLoading(string fileName, bool bStopLookingForYoungestFiles)
        {
            if (fileName == null)
            {
                fileToLoad = null;
                return;
            }
            if (bStopLookingForYoungestFiles && lookingInProgress == 1)             
            {
                StopLookingForYoungestFiles();
            }
            if (fileChecker != null)
                fileChecker.StopChecking();
            fileToLoad = fileName;

            // With none of these channels there is no signal time to wait for, so the timer loads
            // the file directly.
            if (livePosChannel == null && triggerChannel == null && mirrorChannel == null)
            {
                StartAdvanceTimer();
            }
        }

        /// <summary>
        /// A WinForms timer must be enabled on its UI thread, so calls from worker threads are
        /// re-posted through the manager.
        /// </summary>
        private void StartAdvanceTimer()
        {
            if (manager.InvokeRequired)
            {
                manager.BeginInvoke(new MethodInvoker(StartAdvanceTimer));
                return;
            }
            if (advanceTimer != null)
                advanceTimer.Enabled = true;
        }

        /// <summary>
        /// A one-shot tick. LoadNewFile runs with null advanceInfos, so it uses the current UTC
        /// time, and with bForce so the update time is skipped.
        /// </summary>
        void advanceTimer_Tick(object sender, EventArgs e)
        {
            if (advanceTimer == null)
                return;

            advanceTimer.Enabled = false;

            // don't continue if there is no file to load
            if (string.IsNullOrEmpty(fileToLoad))
                return;

			qualeliaLogger.DebugFormat("Offline trend: Calling advancetime from timer to load file");
            LoadNewFile(fileToLoad, null, true);
        }


		private void StartScanner()
		{
            StopScanner();

			// The scanner is built from config.Pattern and is fed values through
			// SetTextChannelValue in AdvanceTime.
			wildCardEnabledPathScanner = new WildcardEnabledPathScanner(config.Pattern);
			wildCardEnabledPathScanner.FileFound += new Scanner.FileFoundEvent(wildcardEnabledPathScanner_FileFound);
			wildCardEnabledPathScanner.FileNotFound += new Scanner.FileNotFoundEvent(wildcardEnabledPathScanner_FileNotFound);
			wildCardEnabledPathScanner.Start();
		}

		private void wildcardEnabledPathScanner_FileFound(string fileName)
		{
			// A new path is marked for loading. The path already loaded is instead reported to
			// FileFound subscribers. The log line is written only when the path is not already
			// pending.
			if (fileName != loadedFile)
			{
                if (fileToLoad != fileName)
                    manager.Logger.LogFormat(Level.Debug, "Submitting file {0} for load", fileName);
				MarkFileForLoading(fileName, true);
				return;
			}

			if (FileFound != null)
				FileFound(fileName);
		}

		private void wildcardEnabledPathScanner_FileNotFound(string searchPath)
		{
			manager.Logger.LogFormat(Level.Info, Properties.Resources.FileNotFound, searchPath);
			if (FileNotFound != null)
				FileNotFound(searchPath);
		}

		/// <summary>
		/// Stops the scanner for technostring based loads.
		/// </summary>
		private void StopScanner()
		{
			// stop wildcard and technostring analysis
			if (wildCardEnabledPathScanner != null)
			{
				// The handlers are removed after Stop, so this monitor no longer handles that
				// scanner's events.
				wildCardEnabledPathScanner.Stop();
				wildCardEnabledPathScanner.FileNotFound -= wildcardEnabledPathScanner_FileNotFound;
				wildCardEnabledPathScanner.FileFound -= wildcardEnabledPathScanner_FileFound;
			}
		}

        #region class FileAccessChecker

        /// <summary>
        /// Owns one background thread that polls a single target path every 50 ms until the file
        /// can be opened, then marks it on the monitor. newFileName is written by callers and read
        /// by the thread.
        /// </summary>
        internal class FileAccessChecker
        {
            private FileMonitor monitor;

            private Thread thread;
            private AutoResetEvent waitEvent;
            private string newFileName;
            private bool bStop;

            public FileAccessChecker(FileMonitor monitor)
            {
                this.monitor = monitor;
            }

            public string CurrentFileToCheck
            {
                get { return newFileName; }
            }

            /// <summary>
            /// Does nothing if the thread was never started or is already stopping. Setting the
            /// event wakes the thread's wait, and Join gives it up to 1 s to exit.
            /// </summary>
            public void Close()
            {
                if ((thread == null) || bStop)
                    return;
                try
                {
                    bStop = true;
                    waitEvent.Set();
                    thread.Join(1000);
                    waitEvent.Dispose();
                    waitEvent = null;
                    thread = null;
                }
                catch (Exception ex)
                {
                    qualeliaLogger.DebugFormat("Error when stopping file checker: {0}", ex.ToString());
                }
            }

            /// <summary>
            /// Later calls only replace the target; the thread is created once and keeps running
            /// until Close.
            /// </summary>
            public void StartChecking(string fileName)
            {
                newFileName = fileName;
                if (thread != null)
                    return;

                waitEvent = new AutoResetEvent(false);
                bStop = false;

                thread = new Thread(new ThreadStart(Run));
                thread.Name = "File monitoring thread for offline trend";
                thread.Priority = ThreadPriority.BelowNormal;
                thread.Start();
            }

            public void StopChecking()
            {
                newFileName = null;
            }

            /// <summary>
            /// A .dat file (extension compared case-insensitively) that has the Offline attribute
            /// is rejected without opening it. Otherwise the file counts as loadable when it opens
            /// for reading with FileShare.Read, which fails while another process holds it open for
            /// writing. Any failure returns false, and only errors outside the open are logged.
            /// </summary>
            public bool CheckIfFileCanBeLoaded(string fileName)
            {
                try
                {
                    //LOG 5804: may be offline files manager will skip offline files, so there is no endless loop 
                    //with attempt to open 'offline' file
                    if (string.Compare(Path.GetExtension(fileName), ".dat", true) == 0)
                    {
                        FileAttributes attrib = File.GetAttributes(fileName);
                        if ((attrib & FileAttributes.Offline) == FileAttributes.Offline)
                        {
                            return false;
                        }
                    }

                    try
                    {
                        File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read).Close();
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception e)
                {
                    monitor.manager.Logger.LogFormat(Level.Exception, "Failed to check file {0}: {1}", fileName, e.Message);
                }

                return false;
            }

            /// <summary>
            /// Returns false for null, for a missing file or when the check throws; the last two
            /// cases are logged.
            /// </summary>
            private bool CheckIfFileExists(string fileName)
            {
                try
                {
                    if (fileName == null)
                        return false;
                    bool bResult = File.Exists(fileName);
                    if (!bResult)
                    {
                        monitor.manager.Logger.LogFormat(Level.Exception, "File {0} no longer exists", fileName);
                        return false;
                    }
                    return true;
                }
                catch (Exception e)
                {
                    monitor.manager.Logger.LogFormat(Level.Exception, "Failed to check file {0}: {1}", fileName, e.Message);
                    return false;
                }
            }

            /// <summary>
            /// fileName is the path being polled, and newFileName is the requested target. When the
            /// target changes while another file is being polled, the old file keeps priority for
            /// more than 20 further failed checks (over 1 s at 50 ms) before the thread switches.
            /// If the old file loads first, the switch happens at once.
            /// </summary>
            private void Run()
            {
                string fileName = null;

                int waitCount = 0;
                bool bConsiderFileReady = false;
                while (!bStop)
                {
                    // The event is set only by Close, so this acts as a 50 ms sleep that Close can
                    // cut short.
                    waitEvent.WaitOne(50);
                    if (bStop)
                        break;

                    if (fileName != newFileName)
                    {
                        if ((newFileName == null) || (fileName == null))
                            fileName = newFileName;
                        else if (!bConsiderFileReady)
                        {
                            bConsiderFileReady = true;
                            waitCount = 0;
                        }
                        else if (waitCount > 20)
                        {
                            bConsiderFileReady = false;
                            fileName = newFileName;
                        }
                    }

                    if (fileName != null)
                    {
                        if (!CheckIfFileExists(fileName))
                        {
                            // A vanished file that is still the requested target is also cleared
                            // there, so the loop does not go back to it.
                            if (fileName == newFileName)
                                StopChecking();
                            fileName = null;
                        }
                        else
                        {
                            if (CheckIfFileCanBeLoaded(fileName))
                            {
                                monitor.MarkFileForLoading(fileName, true);
                                fileName = null;
                            }
                            else waitCount++;
                        }
                    }
                }
            }
        }
        #endregion

        #region Fields

        private OfflineGraphManager manager;

		private OfflineGraphConfig config;
		private IChannelInfo2 triggerChannel;
		private IChannelInfo2 technoChannel;
		private IChannelInfo2 mirrorChannel;
		private IChannelInfo2 livePosChannel;

		/// <summary>
		/// The pending path, written by several threads and consumed by LoadNewFile.
		/// </summary>
		private string fileToLoad;
		/// <summary>
		/// The path last handed to the manager.
		/// </summary>
		private string loadedFile;

		private FileSystemWatcher fsWatcher;
        private FileAccessChecker fileChecker;
        /// <summary>
        /// 1 while a newest-file search runs; it is an int so that Interlocked can claim it.
        /// </summary>
        private int lookingInProgress;
        /// <summary>
        /// 1 asks the running search to stop at its next check.
        /// </summary>
        private int lookingAbort;

        /// <summary>
        /// The end of the last trigger search window in ticks; -1 means none yet.
        /// </summary>
        private long prevTimeRef;
		/// <summary>
		/// The load time, in ticks, of the last file handed to the manager.
		/// </summary>
		private long prevLoadTime;
        /// <summary>
        /// True after a false trigger sample, so that the next true sample counts as a rising edge.
        /// </summary>
        private bool bTriggerArmed;

		private Timer advanceTimer;
		private WildcardEnabledPathScanner wildCardEnabledPathScanner;

        #endregion
	}
}
