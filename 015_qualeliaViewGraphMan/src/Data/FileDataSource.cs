/*
 * Owns one opened data file: it gives itself a unique source ID, loads the file or single channels
 * on a dedicated background thread, and hands the results back to the GUI thread through the
 * SynchronizationContext captured at construction. StartLoadFile and LoadSignalData queue commands
 * under commandLock and signal waitEvent; Run takes one command per wake-up, reads through a
 * CDatFileReader for ".dat" files or a TextFileReader otherwise, and posts a result. The posted
 * handlers commit the channel updates, replace CurrentFileInfo, raise the events and wake the
 * thread again if more commands are queued. The constructor must run on the GUI thread, and
 * Dispose stops the thread and closes the reader.
 */
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.DatFile;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.GraphMan.Logging;
using cytaRio.Shared.Gui.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace qualelia.View.GraphMan.Data
{
	internal class FileDataSource
	{
		/// <summary>
		/// Shared counter that numbers instances as "file0:", "file1:" and so on; the SourceID
		/// setter moves it past any number assigned from outside.
		/// </summary>
		private static int FileSourceIdGenerator = 0;

		private string sourceID;

		public FileDataStore DataStore;

		public FileChannelIdParser ChannelIdParser;

		/// <summary>
		/// Translates Relative time to Absolute time
		/// </summary>
		public FileTimeSynchronizer TimeSynchronizer;

		/// <summary>
		/// Describes the file the GUI currently shows; it is replaced only on the GUI thread in
		/// OnFileLoaded, while the load thread works on its own FileDataInfo.
		/// </summary>
		public FileDataInfo CurrentFileInfo;

		private SynchronizationContext guiThread;

		private Logger logger;

		// -----------------------------------------------------------
		// load thread

		private object commandLock;
		private Queue<LoadCommand> commandQueue;
		private Thread loadThread;
		private AutoResetEvent waitEvent;
		private bool bStop;
		/// <summary>
		/// Reader of the last successful load, kept open so later single-channel loads can read
		/// from it; it is owned and closed by the load thread.
		/// </summary>
		private IPdaDatFileReader fileReader;
		/// <summary>
		/// Info matching fileReader, set on the load thread before the GUI commit, so channel loads
		/// use the new file's settings even before CurrentFileInfo is replaced.
		/// </summary>
		private FileDataInfo readerInfo;

		// -----------------------------------------------------------
		// contructor
		public FileDataSource(Logger logger)
		{
			this.logger = logger;
			this.sourceID = "file" + (FileSourceIdGenerator++) + ":";
			ChannelIdParser = new FileChannelIdParser(SourceID, this);
			DataStore = new FileDataStore(this, logger);
			TimeSynchronizer = new FileTimeSynchronizer();
			CurrentFileInfo = new FileDataInfo(String.Empty);

			// All results are posted to this context, so the instance must be created on the GUI
			// thread.
			guiThread = SynchronizationContext.Current;

			commandLock = new object();
			commandQueue = new Queue<LoadCommand>();
			waitEvent = new AutoResetEvent(false);
			loadThread = new Thread(Run);
			loadThread.Name = "File load thread for " + sourceID;
			// A background thread does not keep the process alive if Dispose is never called.
			loadThread.IsBackground = true;
			loadThread.Start();
		}

		public string SourceID
		{
			get { return sourceID; }
			set
			{
				sourceID = value;
				ChannelIdParser.SourceID = value;
				// Keeps generated IDs from colliding with assigned ones: setting "file7:" while
				// the counter is 3 takes the text between "file" and ":", parses 7 and moves the
				// counter to 8.
				if (sourceID.StartsWith("file") && sourceID.EndsWith(":"))
				{
					int nr;
					if (Int32.TryParse(sourceID.Substring(4, sourceID.Length - 5), out nr) && nr >= FileSourceIdGenerator)
					{
						FileSourceIdGenerator = nr + 1;
					}
				}
			}
		}



		// -----------------------------------------------------------
		// public methods

		/// <summary>
		/// Fires when a dat file is loaded (fires on GUI thread)
		/// </summary>
		public event FileIoConfigChangedHandler IoConfigChanged;

		/// <summary>
		/// Fires when a dat file is loaded (fires on GUI thread)
		/// </summary>
		public event EventHandler DatFileLoaded;

		/// <summary>
		/// Fires when a dat file is cleared (fires on GUI thread)
		/// </summary>
		public event EventHandler DatFileCleared;

		/// <summary>
		/// Fires when a dat file failed to load (fires on GUI thread)
		/// </summary>
		public event Action<FileDataSource,FileDataInfo> DatFileLoadFailed;

		/// <summary>
		/// Fires when a vector signal is loaded (fires on GUI thread)
		/// </summary>
		public event EventHandler SignalLoaded;

		/// <summary>
		/// Call when application is shutting down
		/// </summary>
		public void Dispose()
		{
			if (bStop) return;
			// The load thread checks this flag between steps of a file load and at the top of its
			// loop; setting the event wakes it so it can exit and close the reader.
			bStop = true;
			waitEvent.Set();
			// Waits at most five seconds for the thread to finish.
			loadThread.Join(5000);
			loadThread = null;
			waitEvent.Dispose();
			waitEvent = null;
			guiThread = null;
		}

		/// <summary>
		/// Start loading a file in the background
		/// </summary>
		public void StartLoadFile(String fileName, bool bLengthBased, String filePassword,
			SignalPostProcessingOptions postProcessingOptions, TextFileSettings textFileSettings)
		{
			lock (commandLock)
			{
				LoadCommand cmd = new LoadCommand(fileName, bLengthBased, filePassword, postProcessingOptions, textFileSettings);
				// A new file request replaces every pending command. A file command is therefore
				// always alone in the queue, which LoadSignalData relies on when it checks only
				// the head.
				commandQueue.Clear();
				commandQueue.Enqueue(cmd);
			}
			waitEvent.Set();
		}

		/// <summary>
		/// Start loading a signal in the background
		/// </summary>
		public void LoadSignalData(CFileChannelInfo signal)
		{
			lock (commandLock)
			{
				// A file command can only sit at the head, because the queue is cleared when it is
				// added.
				if (commandQueue.Count > 0 && !commandQueue.Peek().IsChannelLoad)
					return; // there is already a file load command queued. Drop the channel load command
				LoadCommand cmd = new LoadCommand(signal);
				commandQueue.Enqueue(cmd);
			}
			waitEvent.Set();
		}

		/// <summary>
		/// Is this instance stopping (because of IDisposable)
		/// </summary>
		public bool IsStopping
		{
			get
			{
				return bStop;
			}
		}

		// -----------------------------------------------------------
		// load thread
		private void Run()
		{
			try
			{
				while (!bStop)
				{
					LoadCommand cmd = null;
					lock (commandLock)
					{
						// Only one command is taken per wake-up. Because the AutoResetEvent merges
						// repeated Sets, the GUI-side handlers set it again when commands remain.
						if (commandQueue.Count > 0)
							cmd = commandQueue.Dequeue();
					}
					if (cmd != null)
					{
						if (cmd.IsChannelLoad)
							LoadSignal(cmd.Channel);
						else
							LoadFile(cmd);
					}
					waitEvent.WaitOne();
				}
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Exception in file load thread: {0}", e.ToString());
			}

			// Runs after the loop ends or an exception escapes it, so the open reader is closed
			// when the thread stops.
			if (fileReader != null) fileReader.Close();
			fileReader = null;
		}

		/// <summary>
		/// Load the file
		/// </summary>
		private void LoadFile(LoadCommand cmd)
		{
			IPdaDatFileReader reader = null;
			string fileName = cmd.FileName;
			Boolean isLengthBased = cmd.LengthBased;
			bool bMirror = cmd.PostProcessingOptions.Mirror;
			FileDataInfo newInfo = new FileDataInfo(fileName);

			List<CFileChannelInfo.CFileChannelUpdate> updates = null;
			try
			{
				// The extension check is case-insensitive; any other extension is read as text
				// with the command's settings.
				if (fileName.ToLower().EndsWith(".dat"))
					reader = new CDatFileReader(true, true, true, !isLengthBased, isLengthBased, false);
				else
					reader = new TextFileReader(cmd.TextFileSettings);

				newInfo.LengthBased = isLengthBased;
				newInfo.PostProcessingOptions = cmd.PostProcessingOptions;

				reader.Open(fileName, null, null, cmd.FilePassword);
				if (bStop) return;
				newInfo.IoConfig = reader.GetConfig() as CFileIoConfig;
				if (CurrentFileInfo != null)
					newInfo.IoConfigChanged = HasIoConfigurationChanged(CurrentFileInfo.IoConfig, newInfo.IoConfig);
				else
					newInfo.IoConfigChanged = true; // CurrentFileInfo is null the first time file is loaded
				if (bStop) return;

				TimeRange tr = GetFileRange(reader, newInfo.IoConfig, isLengthBased, cmd.PostProcessingOptions);
				newInfo.RelativeStartTime = tr.Begin;

				qualelia.Client.Data.TimeRange limits = new qualelia.Client.Data.TimeRange(tr.Begin, tr.End);
				// The file range from GetFileRange is passed by reference and may be adjusted
				// while all signals are loaded; the returned updates are only committed on the GUI
				// thread.
				updates = DataStore.LoadAllSignalData(newInfo.IoConfig, newInfo.IoConfigChanged, reader, ref limits, cmd.PostProcessingOptions, isLengthBased, this);
				if (limits.IsEmpty)
					limits.End = limits.Begin + TimeSpan.TicksPerSecond; // range should never be empty
				newInfo.Range = new qualelia.Client.Data.TimeRange(limits.Begin, limits.End);

				string unit = reader.ReadInfoField(null, "$QDR_UnitOfLength");
				if (!String.IsNullOrEmpty(unit)) newInfo.LengthUnit = unit;

				// The previous reader is closed only after the new file loaded, so a failed load
				// leaves the old reader usable for channel loads.
				if (fileReader != null) fileReader.Close();
				fileReader = reader;
				readerInfo = newInfo;
				if (bStop) return;
				guiThread.Post(OnFileLoaded, new Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>>(newInfo, updates));
			}
			catch (Exception e)
			{
				// On failure only the new reader is closed. The FileDataInfo is posted with its
				// Error set, so the GUI thread raises DatFileLoadFailed; errors while posting are
				// ignored.
				if (reader != null)
					reader.Close();

				try
				{
					newInfo.Error = e;
					guiThread.Post(OnFileLoaded, new Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>>(newInfo, updates));
				}
				catch (Exception) { }
			}
		}

		private void OnFileLoaded(object state)
		{
			try
			{
				Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>> data = state as Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>>;
				FileDataInfo newInfo = data.Item1;
				if (newInfo == null)
					return;

				// A failed load leaves CurrentFileInfo and the committed data unchanged.
				if (newInfo.Error != null)
				{
					logger.LogFormat(Level.Exception, "Failed to load file {0}: {1}", newInfo.FileName, newInfo.Error.Message);
					qualeliaLogger.DebugFormat("OfflineTrend: {0}", newInfo.Error);
					if (DatFileLoadFailed != null)
						DatFileLoadFailed(this, newInfo);
					return;
				}

				// commit the datastore changes
				CurrentFileInfo = newInfo;
				TimeSynchronizer.SetFileStartTime(newInfo.RelativeStartTime);
				List<CFileChannelInfo.CFileChannelUpdate> updates = data.Item2;
				if (updates != null)
				{
					foreach (CFileChannelInfo.CFileChannelUpdate u in updates)
						u.Commit();
				}

				if (IoConfigChanged != null)
					IoConfigChanged(newInfo.IoConfig, !newInfo.IoConfigChanged);
				if (DatFileLoaded != null)
					DatFileLoaded(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Failed in OnFileLoaded: {0}", e.ToString());
			}
			finally
			{
				// Re-arms the load thread when commands were queued while this load was being
				// handled.
				if (!bStop)
				{
					if (commandQueue.Count > 0)
					{
						// the user has requested another file
						waitEvent.Set();
					}
				}
			}
		}

		/// <summary>
		/// Clears the currently loaded file
		/// </summary>
		public void UnloadFile()
		{
			// Nothing to clear when no configuration is loaded. This runs on the caller's thread
			// and resets CurrentFileInfo in place, keeping its start time.
			if (CurrentFileInfo.IoConfig == null) return;

			CurrentFileInfo.FileName = null;
			CurrentFileInfo.IoConfig = null;
			CurrentFileInfo.IoConfigChanged = false;
			CurrentFileInfo.Range = new qualelia.Client.Data.TimeRange(0, 0);
			List<CFileChannelInfo.CFileChannelUpdate> updates = DataStore.UnloadAllSignalData();

			Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>> data = new Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>>(CurrentFileInfo, updates);
			// The update commits and events are posted to the GUI thread, the same path as a load.
			guiThread.Post(OnFileUnloaded, data);
		}

		private void OnFileUnloaded(object state)
		{
			try
			{
				Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>> data = state as Tuple<FileDataInfo, List<CFileChannelInfo.CFileChannelUpdate>>;
				if (data != null)
				{
					(FileDataInfo newInfo, List<CFileChannelInfo.CFileChannelUpdate> updates) = data;
					if (newInfo != null && updates != null)
					{
						TimeSynchronizer.SetFileStartTime(newInfo.RelativeStartTime);
						foreach (CFileChannelInfo.CFileChannelUpdate u in updates)
							u.Commit();

						if (IoConfigChanged != null)
							IoConfigChanged(newInfo.IoConfig, !newInfo.IoConfigChanged);
						if (DatFileCleared != null)
							DatFileCleared(this, EventArgs.Empty);
					}
				}
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Failed in OnFileUnloaded: {0}", e.ToString());
			}
			finally
			{
				if (!bStop)
				{
					if (commandQueue.Count > 0)
					{
						// the user has requested another file
						waitEvent.Set();
					}
				}
			}
		}

		private TimeRange GetFileRange(IPdaDatFileReader reader, CFileIoConfig ioconfig, bool bLengthBased, SignalPostProcessingOptions postProc)
		{
			// Starts as an empty range at zero, which is returned unchanged when there is no
			// configuration, no usable signal or an exception occurs.
			TimeRange timerange = new TimeRange(0, TimeSpan.Zero);
			if (ioconfig == null)
				return timerange;

			try
			{
				if (postProc.LengthConversion)
				{
					// The configured length channel ID is resolved through the parser into the
					// file's own signal ID and a display ID used in the error message.
					postProc.LengthFileChannelId = DataStore.IdParser.ParseToFileSignalId(postProc.LengthChannelId);
					postProc.LengthDisplayChannelId = DataStore.IdParser.ParseToSignalId(postProc.LengthChannelId);

					// convert lengths to timebase
					FileDataProcessor processor = new FileDataProcessor(postProc, logger);
					ReadSignal<double> src = new ReadSignal<double>();
					src.Data = reader.ReadDoubleSignal(postProc.LengthFileChannelId, bLengthBased, out src.TimeBase, out src.XOffset);
					if (src.Data == null)
						throw new Exception(String.Format("Unable to load length data from {0}", postProc.LengthDisplayChannelId));
					postProc.CachedLengths = processor.GenerateLengths(src);
					if (postProc.CachedLengths.Data.Length > 0)
					{
						timerange.Begin = postProc.CachedLengths.XOffset;
						// The end is the last generated length taken as seconds; for example
						// XOffset 0 and a last value of 2.5 give End = 25,000,000 ticks.
						timerange.End = postProc.CachedLengths.XOffset + (long)(postProc.CachedLengths.Data[postProc.CachedLengths.Data.Length-1] * TimeSpan.TicksPerSecond);
					}
				}
				else
				{
					CFileSignal fileSig = null;
					// Modules are scanned in order, taking the first analog signal that is not
					// text or, failing that, the first digital signal as the reference for the
					// time range.
					foreach (CModule mod in ioconfig.Modules)
					{
						if (mod.Analog.Length > 0)
						{
							fileSig = mod.Analog[0] as CFileSignal;
							if (fileSig != null && fileSig.DataType != DataType.Text)
								break; // Text Signal cannot be used for time range
						}
						if (mod.Digital.Length > 0)
						{
							fileSig = mod.Digital[0] as CFileSignal;
							if (fileSig != null)
								break;
						}
					}

					if (fileSig == null) return timerange;

					long timebase;
					long xOffset;
					if (fileSig.DataType == DataType.Double)
					{
						double[] data = reader.ReadDoubleSignal(fileSig.FileSignalId, bLengthBased, out timebase, out xOffset);
						if (data != null && data.Length > 0)
						{
							timerange.Begin = xOffset;
							// Sample count times timebase gives the span; for example 1000 samples
							// at 10,000 ticks give End = xOffset + 10,000,000 (one second).
							timerange.End = xOffset + data.Length * timebase;
						}
					}
					else
					{
						float[] data = reader.ReadSignal(fileSig.FileSignalId, bLengthBased, out timebase, out xOffset);
						if (data != null && data.Length > 0)
						{
							timerange.Begin = xOffset;
							timerange.End = xOffset + data.Length * timebase;
						}
					}
				}
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Failed to determine file range of {0}: {1}", ioconfig.FileName, e.Message);
			}

			return timerange;
		}

		private void LoadSignal(CFileChannelInfo signal)
		{
			try
			{
				// Prefers the info of the file opened on this thread, falling back to the GUI's
				// CurrentFileInfo when no file has been loaded here.
				FileDataInfo info = readerInfo ?? CurrentFileInfo;
				qualelia.Client.Data.TimeRange rng = info.Range;
				List<CFileChannelInfo.CFileChannelUpdate> updates = DataStore.LoadSignalData(info.IoConfig, fileReader, ref rng, info.PostProcessingOptions, info.LengthBased, signal);
				// The range may be widened by the channel load and is written back to the same
				// info object.
				info.Range = rng;
				guiThread.Post(OnSignalLoaded, updates);
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Failed in LoadSignal: {0}", e.ToString());
			}
		}

		private void OnSignalLoaded(object state)
		{
			try
			{
				List<CFileChannelInfo.CFileChannelUpdate> updates = state as List<CFileChannelInfo.CFileChannelUpdate>;
				if (updates != null)
				{
					foreach (CFileChannelInfo.CFileChannelUpdate u in updates)
						u.Commit();
				}

				if (SignalLoaded != null)
					SignalLoaded(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				logger.LogFormat(Level.Debug, "Failed in OnSignalLoaded: {0}", e.ToString());
			}
			finally
			{
				if (!bStop)
				{
					if (commandQueue.Count > 0)
					{
						// the user has requested another signal
						waitEvent.Set();
					}
				}
			}
		}

		/// <summary>
		/// Comparison is positional: the same modules, info fields or groups in a different order
		/// count as a change.
		/// </summary>
		private bool HasIoConfigurationChanged(CFileIoConfig oldConfig, CFileIoConfig newConfig)
		{
			if (oldConfig == null || newConfig == null)
				return true;
			if (oldConfig.Modules.Length != newConfig.Modules.Length)
				return true;
			for (int i = 0; i < oldConfig.Modules.Length; ++i)
			{
				if (HasModuleChanged(oldConfig.Modules[i], newConfig.Modules[i]))
					return true;
			}
			if (oldConfig.InfoFields.Count != newConfig.InfoFields.Count)
				return true;
			for (int i=0; i < oldConfig.InfoFields.Count; ++i)
			{
				if (oldConfig.InfoFields[i] != newConfig.InfoFields[i])
					return true;
			}
			if (oldConfig.Groups.Length != newConfig.Groups.Length)
				return true;
			for (int i = 0; i < oldConfig.Groups.Length; ++i)
			{
				if (HasGroupChanged(oldConfig.Groups[i], newConfig.Groups[i]))
					return true;
			}

			return false;
		}

		private bool HasModuleChanged(CModule oldMod, CModule newMod)
		{
			if (oldMod.Name != newMod.Name || oldMod.ModuleNr != newMod.ModuleNr 
				|| oldMod.Analog.Length != newMod.Analog.Length || oldMod.Digital.Length != newMod.Digital.Length)
				return true;
			for (int i = 0; i < oldMod.Analog.Length; ++i)
			{
				if (HasSignalChanged(oldMod.Analog[i] as CFileSignal, newMod.Analog[i] as CFileSignal))
					return true;
			}
			for (int i = 0; i < oldMod.Digital.Length; ++i)
			{
				if (HasSignalChanged(oldMod.Digital[i] as CFileSignal, newMod.Digital[i] as CFileSignal))
					return true;
			}

			return false;
		}

		private bool HasSignalChanged(CFileSignal oldSig, CFileSignal newSig)
		{
			if (oldSig.Name != newSig.Name || oldSig.Id != newSig.Id || oldSig.FileSignalId != newSig.FileSignalId
				|| oldSig.Unit != newSig.Unit || oldSig.Timebase != newSig.Timebase
				|| oldSig.Comment1 != newSig.Comment1 || oldSig.Comment2 != newSig.Comment2)
				return true;
			// Signal info fields count as unchanged if both refer to the same list or hold equal
			// entries in the same order; a list on one side only counts as a change.
			if (!ReferenceEquals(oldSig.InfoFields, newSig.InfoFields))
			{
				if (oldSig.InfoFields != null && newSig.InfoFields != null && oldSig.InfoFields.Count == newSig.InfoFields.Count)
				{
					for (int i = 0; i < oldSig.InfoFields.Count; ++i)
					{
						if (oldSig.InfoFields[i] != newSig.InfoFields[i])
							return true;
					}
				}
				else
					return true;
			}
			return false;
		}

		private bool HasGroupChanged(CGroup oldGroup, CGroup newGroup)
		{
			if (oldGroup.Name != newGroup.Name || oldGroup.Vector != newGroup.Vector || oldGroup.Signals.Length != newGroup.Signals.Length)
				return true;
			for (int i = 0; i < oldGroup.Signals.Length; ++i)
			{
				SignalId? id1 = oldGroup.Signals[i]?.Id;
				SignalId? id2 = newGroup.Signals[i]?.Id;
				// Null signals are equal only to null signals; otherwise their IDs are compared.
				if (id1.HasValue != id2.HasValue || (id1.HasValue && (id1.GetValueOrDefault() != id2.GetValueOrDefault())))
					return true;
			}
			return false;
		}

		/// <summary>
		/// One queued request: either a whole-file load with its options, or, when Channel is set,
		/// a single-channel load that uses the reader and settings of the last file.
		/// </summary>
		internal class LoadCommand
		{
			public LoadCommand(String fileName, bool bLengthBased, String filePassword,
				SignalPostProcessingOptions postProcessingOptions, TextFileSettings settings)
			{
				this.FileName = fileName;
				this.LengthBased = bLengthBased;
				this.FilePassword = filePassword;
				this.PostProcessingOptions = postProcessingOptions;
				this.TextFileSettings = settings;
				this.Channel = null;
			}
			public LoadCommand(CFileChannelInfo channel)
			{
				this.Channel = channel;
			}
			public bool IsChannelLoad
			{
				get { return Channel != null; }
			}

			public String FileName;
			public String FilePassword;
			public Boolean LengthBased;
			public SignalPostProcessingOptions PostProcessingOptions;
			public TextFileSettings TextFileSettings;
			public CFileChannelInfo Channel;
		}
	}
}
