/*
 * Keeps the channels requested from one server (plain signals, vector groups, text strings and
 * inspectra modules) as reference-counted objects, and keeps the server's data providers' request
 * lists in step with the channels in use. Channel ids come in through ibabn and leave through
 * ibabo; ibafg.bde sorts each id into a per-type get-or-create or release helper, and channels
 * that changed are then sent to the providers in one batch call per provider. Server events drive
 * the provider lifecycle: connecting or starting creates providers and re-resolves every known
 * channel against the current I/O configuration, while disconnecting or stopping deletes them and
 * marks channels invalid. ProcessIoData takes an I/O message with its timestamps and keeps the
 * sample-to-system time offset in step, while inspectra data is stored directly in the matching
 * channel. Wherever signalLock and inspectraLock are held together, signalLock is taken first;
 * requestSets and inspectraModuleIds are locked on themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using qualelia;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.Logging;

using cytaRio.Shared.Inspectra;
using cytaRio.Shared.PQU;
using cytaRio.Shared.Wago;
using cytaRio.Shared.Gui.Data;
using TimeRange = qualelia.TimeRange;

namespace cytaRio
{
	/// <summary>
	/// Channel store bound to a single ibaau server, which may be null; it holds the data,
	/// inspectra, calculation-information and PQU providers it opens on that server.
	/// </summary>
	class ibafi : ibaef
	{
		#region Variables
		protected ibaau server;

		/// <summary>
		/// Ticks added to a sample time to get system time (see SampleToSystem); recalculated only
		/// in ProcessIoData, where it is truncated to whole milliseconds, e.g. 123,456,789 ticks
		/// becomes 123,450,000.
		/// </summary>
		protected long sampleOffset;

		/// <summary>
		/// Age in milliseconds an inspectra event must reach before DelayedDataTime reports it; set
		/// to 400 by the static constructor and shared by all instances.
		/// </summary>
		protected static long dataDelayMs;

		protected long reservedTicks;

		/// <summary>
		/// Signal channels created by GetOrCreateSignalChannel and removed when their count in aew
		/// reaches zero; changed under signalLock.
		/// </summary>
		protected List<ibaea> signals;

		/// <summary>
		/// Text channels by id; created on first use and set back to null when the last one is
		/// released, so null means there are none.
		/// </summary>
		protected Dictionary<string, ibaep> textChannels;

		/// <summary>
		/// Inspectra channels, searched linearly by Id and guarded by inspectraLock.
		/// </summary>
		protected List<ibafc> inspectraChannels;

		/// <summary>
		/// Vector channels by id, each with its own count in ibab.
		/// </summary>
		protected Dictionary<string, ibafv> vectorChannels;

		/// <summary>
		/// Request sets, appended whenever the data provider's channel list changes, newest last;
		/// ProcessIoData drops older ones. Guarded by locking the list itself.
		/// </summary>
		protected List<ibafk> requestSets;

		/// <summary>
		/// Module ids whose inspectra requests the provider accepted; locked on itself, so
		/// GetChannelStatistics can read it without inspectraLock.
		/// </summary>
		protected List<int> inspectraModuleIds;

		protected ReaderWriterLock rwLock;

		protected IIoDataProvider dataProvider;

		/// <summary>
		/// Set once a connection to the inspectra provider has been tried, so AddInspectraRequests
		/// connects at most once; cleared by the disconnect methods and by ConnectToDataServer when
		/// no provider exists.
		/// </summary>
		protected bool inspectraConnectAttempted;

		protected IInspectraDataProvider inspectraDataProvider;

		/// <summary>
		/// Same one-time connection guard for the calculation-information provider used by
		/// GetCalculationInformation.
		/// </summary>
		protected bool calcInfoConnectAttempted;

		protected IInspectraCalculationInformationProvider calcInfoProvider;

		/// <summary>
		/// Same one-time connection guard for the PQU provider used by the PQU and Wago getters.
		/// </summary>
		protected bool pquConnectAttempted;

		protected IPQUInformationProvider pquInfoProvider;

		/// <summary>
		/// Guards signals, vectorChannels and textChannels; taken before inspectraLock wherever
		/// both are needed.
		/// </summary>
		protected object signalLock;

		protected object inspectraLock;

		/// <summary>
		/// Receive time (UTC ticks) of each inspectra data event, added together with dataTimes
		/// under timeLock, so the same index describes the same event in both buffers.
		/// </summary>
		private RingBuffer<long> receiveTimes;

		/// <summary>
		/// Data time of each inspectra event: one past the largest x value among its submessages.
		/// </summary>
		private RingBuffer<long> dataTimes;

		private object timeLock;

		/// <summary>
		/// 200 ms update interval passed to CreateIoDataProvider and held in afi until a provider
		/// reports its own.
		/// </summary>
		private static readonly TimeSpan defaultUpdateTime;

		/// <summary>
		/// One dispatcher shared by every instance; created by the static constructor and disposed
		/// only through ShutdownDispatcher.
		/// </summary>
		private static ibafl dataDispatcher;

		/// <summary>
		/// Backing delegate for OnDataServerConnected, replaced with compare-exchange in the
		/// accessors.
		/// </summary>
		private EventHandler serverConnectedHandler;

		/// <summary>
		/// Channel id lists held under a key by RegisterPendingRemoval until ExecutePendingRemoval
		/// releases them.
		/// </summary>
		private Dictionary<string, string[]> pendingRemovals;
		#endregion

		#region Public Methods
		/// <summary>
		/// A null server gives no configuration, leaves afj at 0 and subscribes no events.
		/// Subscription comes last, so every collection and lock exists before a server event can
		/// reach a handler.
		/// </summary>
		public ibafi(ibaau server)
			: base(0)
		{
			this.signalLock = new object();
			this.inspectraLock = new object();
			this.server = server;
			this.signals = new List<ibaea>();
			this.inspectraChannels = new List<ibafc>();
			this.vectorChannels = new Dictionary<string, ibafv>();
			this.rwLock = new ReaderWriterLock();
			this.requestSets = new List<ibafk>(4);
			this.inspectraModuleIds = new List<int>();
			this.dataProvider = null;
			this.pendingRemovals = new Dictionary<string, string[]>();
			this.afm = 1.25;
			this.afi = defaultUpdateTime;
			// afj starts as the configuration's minimum timebase, or 0 without a server or
			// configuration; HandleIoConfigChanged and HandleServerStart refresh it later.
			CIoConfig ioConfig = (server == null) ? null : server.IoManager.IoConfiguration;
			this.afj = ((ioConfig != null) ? ioConfig.GetMinimumTimebase() : 0);
			this.inspectraConnectAttempted = false;
			this.calcInfoConnectAttempted = false;
			this.pquConnectAttempted = false;
			// Both time buffers are created with the same size, so their indices stay aligned.
			this.receiveTimes = new RingBuffer<long>(12);
			this.dataTimes = new RingBuffer<long>(12);
			this.timeLock = new object();
			this.SubscribeServerEvents();
		}

		/// <summary>
		/// Time of last new frame / new scan event
		/// </summary>
		public long LatestDataTime
		{
			// Scans the stored slots up to the most recent index and keeps the largest data time;
			// the result starts at 0, so it stays 0 when no stored data time is positive.
			get
			{
				long result = 0L;
				lock (this.timeLock)
				{
					for (int i = 0; i <= this.receiveTimes.GetMostRecentIndex(); i++)
					{
						if (this.dataTimes.Get(i) > result)
						{
							result = this.dataTimes.Get(i);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Same scan as LatestDataTime, but it only counts events received before now minus
		/// dataDelayMs. With the 400 ms default, an event received 300 ms ago is skipped and one
		/// received 500 ms ago counts.
		/// </summary>
		public long DelayedDataTime
		{
			get
			{
				long ticks = DateTime.UtcNow.Ticks;
				// dataDelayMs * 10000 converts milliseconds to 100-ns ticks: 400 ms gives a cutoff
				// 4,000,000 ticks before now.
				long num = ticks - ibafi.dataDelayMs * 10000L;
				long result = 0L;
				lock (this.timeLock)
				{
					for (int i = 0; i <= this.receiveTimes.GetMostRecentIndex(); i++)
					{
						if (this.receiveTimes.Get(i) < num && this.dataTimes.Get(i) > result)
						{
							result = this.dataTimes.Get(i);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Releases every provider first, then detaches from the server events; the shared
		/// dispatcher stays alive until ShutdownDispatcher.
		/// </summary>
		public override void Dispose()
		{
			this.DisconnectFromServer();
			this.UnsubscribeServerEvents();
		}

		/// <summary>
		/// Runs once before the type is first used: sets the shared defaults, creates the
		/// dispatcher every instance uses and calls its ibaa.
		/// </summary>
		static ibafi()
		{
			defaultUpdateTime = TimeSpan.FromMilliseconds(200.0);
			dataDelayMs = 400L;
			dataDispatcher = new ibafl();
			dataDispatcher.ibaa();
		}

		/// <summary>
		/// Disposes the dispatcher that every instance shares, so it affects all of them at once.
		/// </summary>
		public static void ShutdownDispatcher()
		{
			dataDispatcher.Dispose();
		}

		public static void TriggerDispatcher()
		{
			dataDispatcher.ibac();
		}
		#endregion

		#region Datastore with channels from multiple servers
		/// <summary>
		/// aff becomes true only when at least one signal exists and the server is present,
		/// connected and running; refreshed when a signal is added and when ibabo leaves no
		/// signals.
		/// </summary>
		public override void ibabm()
		{
			this.aff = (this.signals.Count > 0 && this.server != null && this.server.Connected && this.server.IsRunning());
		}

		/// <summary>
		/// True only when the id parses as a SignalId and that id is digital; a malformed id gives
		/// false.
		/// </summary>
		public override bool ibabp(string id)
		{
			bool flag = false;
			SignalId signalId = SignalId.Parse(id, out flag);
			return flag && signalId.Digital;
		}

		public bool HasInspectraChannels()
		{
			bool result;
			lock (this.inspectraLock)
			{
				result = (this.inspectraChannels.Count > 0);
			}
			return result;
		}

		/// <summary>
		/// Returns one entry per requested id, in the same order; ids that match no branch stay
		/// null. Each helper either counts one more use of an existing channel or creates it. New
		/// channels that are ready for data collect in list or list2 and go to the providers in one
		/// call after the loop.
		/// </summary>
		public override IChannelInfo2[] ibabn(string[] channelIds)
		{
			SignalId signalId = default(SignalId);
			IChannelInfo2[] array = new IChannelInfo2[channelIds.Length];
			lock (this.signalLock)
			{
				lock (this.inspectraLock)
				{
					List<ibaea> list = null;
					List<ibafc> list2 = null;
					
					// this.server must not be null here; a null configuration only leaves new
					// channels unregistered with the providers.
					CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
					
					for (int i = 0; i < channelIds.Length; i++)
					{
						string text = channelIds[i];
						ChannelType channelType = ibafg.bde(text);
						// A Textstring id that is not a technostring falls through to the signal
						// branch below.
						if (channelType == ChannelType.Textstring && PdaId.IsTechnostring(text))
						{
							array[i] = this.GetOrCreateTextChannel(text);
						}
						else
						{
                            if (channelType == ChannelType.Inspectra)
                            {
                                array[i] = this.GetOrCreateInspectraChannel(text, ioConfig, ref list2);
                            }
						    else if (channelType == ChannelType.Vector)
						    {
							    // Vector channels share list with plain signals, because
							    // ibafv.ibaa may append ibaea channels to it, and they are then
							    // requested together with the plain signals.
							    array[i] = this.GetOrCreateVectorChannel(text, ioConfig, ref list);
						    }
						    else if (PdaId.ParseSignalId(text, out signalId))
						    {
							    array[i] = this.GetOrCreateSignalChannel(text, signalId, ioConfig, ref list);
						    }
                        }
					}
					// false keeps the request sets and module ids already registered and adds the
					// new channels on top.
					if (list != null)
					{
						this.AddSignalRequests(list, false);
					}
					if (list2 != null)
					{
						this.AddInspectraRequests(list2, false);
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Registers the channels' module ids with the inspectra provider and connects to it on
		/// first use. A channel whose request comes back valid gets its expected results per second
		/// in ibaa, its module id recorded, its buffer adapted and Valid set; an invalid one is
		/// marked invalid. An empty list returns before connecting or clearing, and if the call
		/// throws or returns false no channel changes.
		/// </summary>
		private void AddInspectraRequests(List<ibafc> channels, bool clearExisting)
		{
			if (channels.Count == 0)
			{
				return;
			}
			// The attempted flag makes this a one-time try; a failed connection is not tried again
			// until a disconnect or ConnectToDataServer clears the flag.
			if (!this.inspectraConnectAttempted)
			{
				this.ConnectToInspectraDataServer();
			}
			if (this.inspectraDataProvider == null)
			{
				return;
			}
			lock (this.inspectraModuleIds)
			{
				if (clearExisting)
				{
					// clearExisting is used after a reconnect, when the provider's request list
					// starts from scratch.
					this.inspectraModuleIds.Clear();
				}
				InspectraDataRequest[] array = new InspectraDataRequest[channels.Count];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = new InspectraDataRequest(channels[i].getModuleId());
				}
				bool flag = false;
				try
				{
					flag = this.inspectraDataProvider.AddInspectraRequests(ref array);
				}
				catch (Exception ex)
				{
					qualeliaLogger.DebugFormat("Error Adding inspectra channels to inspectra dataProvider : {0} at\r\n{1}", ex.Message, ex.StackTrace);
				}
				// Results are matched back by index, so array keeps the order of channels.
				if (flag)
				{
					for (int j = 0; j < array.Length; j++)
					{
						ibafc ibafc = channels[j];
						if (!array[j].valid)
						{
							ibafc.Valid = false;
						}
						else
						{
							ibafc.ibaa = array[j].ExpectedResultsPerSecond;
							this.inspectraModuleIds.Add(ibafc.getModuleId());
							ibafc.setInvalidAndAdaptBuffer(true);
						    ibafc.Valid = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers channels with the data provider and copies each request's valid flag onto its
		/// channel. When at least one is valid, a new ibafk is appended, built from the number
		/// AddChannels returned and the whole signals list. Nothing happens with an empty list or
		/// without a provider; clearExisting drops older request sets first.
		/// </summary>
		private void AddSignalRequests(List<ibaea> channels, bool clearExisting)
		{
			if (channels.Count == 0 || this.dataProvider == null)
			{
				return;
			}
			lock (this.requestSets)
			{
				if (clearExisting)
				{
					this.requestSets.Clear();
				}
				SignalRequest[] array = new SignalRequest[channels.Count];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = new SignalRequest(channels[i].ibaa);
				}
				// Stays 0 if AddChannels throws; the valid flags are still read from array
				// afterwards.
				int num = 0;
				try
				{
					num = this.dataProvider.AddChannels(ref array);
				}
				catch (Exception ex)
				{
					qualeliaLogger.DebugFormat("Error Adding channels to dataProvider : {0} at\r\n{1}", ex.Message, ex.StackTrace);
				}
				bool flag = false;
				for (int j = 0; j < array.Length; j++)
				{
					ibaea ibaea = channels[j];
					if (!array[j].valid)
					{
						ibaea.Valid = false;
					}
					else
					{
						flag = true;
						ibaea.Valid = true;
					}
				}
				if (flag)
				{
					ibafk ibafk = new ibafk(num, this.signals);
					this.requestSets.Add(ibafk);
				}
			}
		}

		/// <summary>
		/// Linear search by exact Id match; null when absent.
		/// </summary>
		private ibafc FindInspectraChannel(string id)
		{
			foreach (ibafc ibafc in this.inspectraChannels)
			{
				if (ibafc.Id.Equals(id))
				{
					return ibafc;
				}
			}
			return null;
		}

		/// <summary>
		/// For an existing channel, one more use is counted only when afd.ibab is set. A new
		/// channel's id must parse, or an ArgumentException leaves ibabn. The channel is stored at
		/// once but queued for a provider request only when the configuration has a module with its
		/// number and an inspectra type.
		/// </summary>
		private IChannelInfo2 GetOrCreateInspectraChannel(string id, CIoConfig ioConfig, ref List<ibafc> newChannels)
		{
			ibafc ibafc = this.FindInspectraChannel(id);
			if (ibafc != null)
			{
				if (this.afd.ibab)
				{
					ibafc.ibab++;
				}
				return ibafc;
			}
			int inspectraModuleId;
			bool flag = PdaId.ParseInspectraId(id, out inspectraModuleId);
			if (!flag)
			{
				throw new ArgumentException("Invalid Inspectra Channel id");
			}
			ibafc ibafc2 = new ibafc(inspectraModuleId);
			this.inspectraChannels.Add(ibafc2);
			if (ioConfig == null)
			{
				return ibafc2;
			}
			if (!this.IsInspectraModule(inspectraModuleId, ioConfig.Modules))
			{
				return ibafc2;
			}
			// Prepared before the request; AddInspectraRequests sets it to true for channels the
			// provider accepts.
			ibafc2.setInvalidAndAdaptBuffer(false);
			if (newChannels == null)
			{
				newChannels = new List<ibafc>();
			}
			newChannels.Add(ibafc2);
			return ibafc2;
		}

		/// <summary>
		/// Same get-or-create pattern for plain signals. A new signal is always stored; it is
		/// queued for a request only when the configuration knows it, it is valid and a data
		/// provider exists. A known signal that fails either check is attached through ibaa, and an
		/// unknown one is returned with neither call.
		/// </summary>
		internal IChannelInfo2 GetOrCreateSignalChannel(string id, SignalId signalId, CIoConfig ioConfig, ref List<ibaea> newSignals)
		{
			ibaea ibaea = this.FindSignalChannel(signalId);
			if (ibaea != null)
			{
				if (this.afd.ibab)
				{
					ibaea.aew++;
				}
				return ibaea;
			}
			ibaea ibaea2 = new ibaea(signalId, id);
			this.signals.Add(ibaea2);
			// Adding the first signal can turn aff true.
			this.ibabm();
			if (ioConfig == null)
			{
				return ibaea2;
			}
			CSignal csignal = ioConfig.Search(signalId);
			if (csignal == null)
			{
				return ibaea2;
			}
			if (!csignal.Valid || this.dataProvider == null)
			{
				ibaea2.ibaa(csignal);
				return ibaea2;
			}
			ibaea2.ibab(csignal);
			if (newSignals == null)
			{
				newSignals = new List<ibaea>();
			}
			newSignals.Add(ibaea2);
			return ibaea2;
		}

		/// <summary>
		/// A new vector is stored before ibafv.ibaa resolves it against the configuration; that
		/// call may append to newSignals for the batch request in ibabn, and the removed-signal
		/// list it may fill is not passed on.
		/// </summary>
		private IChannelInfo2 GetOrCreateVectorChannel(string id, CIoConfig ioConfig, ref List<ibaea> newSignals)
		{
			ibafv ibafv;
			if (this.vectorChannels.TryGetValue(id, out ibafv))
			{
				if (this.afd.ibab)
				{
					ibafv.ibab++;
				}
				return ibafv;
			}
			ibafv ibafv2 = new ibafv(id);
			this.vectorChannels.Add(id, ibafv2);
			List<SignalId> removedSignals = null;
			ibafv2.ibaa(ioConfig, this, ref newSignals, ref removedSignals);
			return ibafv2;
		}

		/// <summary>
		/// Text channels are never sent to a provider; they exist only here, with their uses
		/// counted in ibaa.
		/// </summary>
		internal IChannelInfo2 GetOrCreateTextChannel(string id)
		{
			ibaep ibaep;
			if (this.textChannels != null && this.textChannels.TryGetValue(id, out ibaep))
			{
				if (this.afd.ibab)
				{
					ibaep.ibaa++;
				}
				return ibaep;
			}
			ibaep = new ibaep(id);
			if (this.textChannels == null)
			{
				this.textChannels = new Dictionary<string, ibaep>();
			}
			this.textChannels.Add(id, ibaep);
			return ibaep;
		}

		/// <summary>
		/// Counterpart of ibabn: each id is released through its type's helper, which counts one
		/// use less and forgets the channel at zero. Released signals, including those of vectors,
		/// gather in list and released inspectra channels in list2; each list is then removed from
		/// its provider in one call. Releasing an id that is not registered does nothing.
		/// </summary>
		public override void ibabo(string[] channelIds)
		{
			lock (this.signalLock)
			{
				lock (this.inspectraLock)
				{
					List<SignalId> list = null;
					List<ibafc> list2 = null;
					for (int i = 0; i < channelIds.Length; i++)
					{
						string text = channelIds[i];
						ChannelType channelType = ibafg.bde(text);
						if (channelType == ChannelType.Textstring && PdaId.IsTechnostring(text))
						{
							this.ReleaseTextChannel(text);
						}
						else if (channelType == ChannelType.Vector)
						{
							this.ReleaseVectorChannel(text, ref list);
						}
						else if (channelType == ChannelType.Inspectra)
						{
							this.ReleaseInspectraChannel(text, ref list2);
							
						} else
						{
							SignalId signalId = default(SignalId);
							if (PdaId.ParseSignalId(text, out signalId))
							{
								this.ReleaseSignalChannel(signalId, ref list);
							}
						}
					}
					// Module ids leave inspectraModuleIds before the provider call, under the lock
					// GetChannelStatistics reads with.
					if (list2 != null && list2.Count > 0 && this.inspectraDataProvider != null)
					{
						lock (this.inspectraModuleIds)
						{
							InspectraDataRequest[] array = new InspectraDataRequest[list2.Count];
							for (int j = 0; j < array.Length; j++)
							{
								int moduleId = list2[j].getModuleId();
								array[j] = new InspectraDataRequest(moduleId);
								this.inspectraModuleIds.Remove(moduleId);
							}
							this.inspectraDataProvider.RemoveInspectraRequests(array);

						}
					}
					if (list != null && list.Count > 0 && this.dataProvider != null)
					{
						lock (this.requestSets)
						{
							SignalRequest[] array2 = new SignalRequest[list.Count];
							for (int k = 0; k < array2.Length; k++)
							{
								array2[k] = new SignalRequest(list[k]);
							}
							// The number RemoveChannels returns is compared with the newest
							// request set; if they match, no new set is needed and the method
							// returns, which also releases every lock taken above.
							int num = this.dataProvider.RemoveChannels(array2);
							if (this.requestSets.Count != 0)
							{
								ibafk ibafk = this.requestSets[this.requestSets.Count - 1];
								int num2 = ibafk.ibaa;
								if (num2 == num)
								{
									return;
								}
							}
							// When signals remain, a new set is appended from that number and the
							// remaining signals; when none remain, ibabm refreshes aff instead.
							if (this.signals.Count > 0)
							{
								ibafk ibafk2 = new ibafk(num, this.signals);
								this.requestSets.Add(ibafk2);
							}
							else
							{
								this.ibabm();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing unless afd.ibab is set, the same condition under which
		/// GetOrCreateInspectraChannel counts uses. At zero the channel is dropped, and it is
		/// handed back for removal from the provider only if it is still valid. A count below zero
		/// throws.
		/// </summary>
		internal void ReleaseInspectraChannel(string id, ref List<ibafc> removedChannels)
		{
			if (!this.afd.ibab)
			{
				return;
			}
			ibafc ibafc = this.FindInspectraChannel(id);
			if (ibafc == null)
			{
				return;
			}
			ibafc.ibab--;
			if (ibafc.ibab < 0)
			{
				throw new Exception("Help, ref count is negative");
			}
			qualeliaLogger.DebugFormat("REFCOUNT REMOVED: refcount = " + ibafc.ibab.ToString());
			if (ibafc.ibab == 0)
			{
				this.inspectraChannels.Remove(ibafc);
				if (ibafc.Valid)
				{
					if (removedChannels == null)
					{
						removedChannels = new List<ibafc>();
					}
					removedChannels.Add(ibafc);
				}
			}
		}

		/// <summary>
		/// Same rule for signals: only a valid signal whose count reaches zero is reported, by
		/// SignalId, for removal from the data provider; an invalid one is dropped locally.
		/// </summary>
		internal void ReleaseSignalChannel(SignalId signalId, ref List<SignalId> removedSignals)
		{
			if (!this.afd.ibab)
			{
				return;
			}
			ibaea ibaea = this.FindSignalChannel(signalId);
			if (ibaea == null)
			{
				return;
			}
			ibaea.aew--;
			if (ibaea.aew < 0)
			{
				throw new Exception("Remove signal reference: refcount becomes negative!!!");
			}
			if (ibaea.aew == 0)
			{
				this.signals.Remove(ibaea);
				if (ibaea.Valid)
				{
					if (removedSignals == null)
					{
						removedSignals = new List<SignalId>();
					}
					removedSignals.Add(signalId);
				}
			}
		}

		/// <summary>
		/// At zero the vector is forgotten and ibafv.ibaa runs with a null configuration, which may
		/// add its signals to removedSignals for the batch removal in ibabo.
		/// </summary>
		private void ReleaseVectorChannel(string id, ref List<SignalId> removedSignals)
		{
			if (!this.afd.ibab)
			{
				return;
			}
			ibafv ibafv;
			if (!this.vectorChannels.TryGetValue(id, out ibafv))
			{
				return;
			}
			ibafv.ibab--;
			if (ibafv.ibab == 0)
			{
				this.vectorChannels.Remove(id);
				List<ibaea> list = null;
				ibafv.ibaa(null, this, ref list, ref removedSignals);
			}
		}

		/// <summary>
		/// A count of zero or below removes the text channel; emptying the dictionary sets it back
		/// to null, and GetOrCreateTextChannel recreates it on demand.
		/// </summary>
		private void ReleaseTextChannel(string id)
		{
			if (!this.afd.ibab)
			{
				return;
			}
			ibaep ibaep;
			if (this.textChannels != null && this.textChannels.TryGetValue(id, out ibaep))
			{
				ibaep.ibaa--;
				if (ibaep.ibaa <= 0)
				{
					this.textChannels.Remove(id);
					if (this.textChannels.Count == 0)
					{
						this.textChannels = null;
					}
				}
			}
		}
		#endregion

		#region ioconfig interface
		/// <summary>
		/// Null without a server or a loaded configuration; otherwise the configuration's own
		/// search decides.
		/// </summary>
		public CSignal FindSignal(string id)
		{
			CIoConfig ioConfig = (this.server != null) ? this.server.IoManager.IoConfiguration : null;
			if (ioConfig == null)
			{
				return null;
			}
			return ioConfig.Search(id);
		}

		public CSignal FindSignal(SignalId signalId)
		{
			CIoConfig ioConfig = (this.server != null) ? this.server.IoManager.IoConfiguration : null;
			if (ioConfig == null)
			{
				return null;
			}
			return ioConfig.Search(signalId);
		}

		/// <summary>
		/// First group whose name matches exactly, or null. A null Groups array makes Array.Find
		/// throw ArgumentNullException, which is caught, so the result stays null.
		/// </summary>
		public CGroup FindGroup(string groupName)
		{
			CGroup result = null;
			if (this.server != null && this.server.IoManager != null && this.server.IoManager.IoConfiguration != null)
			{
				CGroup[] groups = this.server.IoManager.IoConfiguration.Groups;
				try
				{
					result = Array.Find<CGroup>(groups, (CGroup item) => item.Name == groupName);
				}
				catch (ArgumentNullException)
				{
				}
			}
			return result;
		}

		/// <summary>
		/// First module with this number, or null when there is none or no configuration.
		/// </summary>
		public CModule FindModule(int moduleNr)
		{
			CIoConfig ioConfig = (this.server != null) ? this.server.IoManager.IoConfiguration : null;
			if (ioConfig != null)
			{
				CModule[] modules = ioConfig.Modules;
				for (int i = 0; i < modules.Length; i++)
				{
					CModule cmodule = modules[i];
					if (cmodule.ModuleNr == moduleNr)
					{
						return cmodule;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 0 for an unknown group or one without a signal array.
		/// </summary>
		public int GetGroupSignalCount(string groupName)
		{
			CGroup cgroup = this.FindGroup(groupName);
			if (cgroup == null || cgroup.Signals == null)
			{
				return 0;
			}
			return cgroup.Signals.Length;
		}

		/// <summary>
		/// Linear search by SignalId; the first match wins.
		/// </summary>
		protected ibaea FindSignalChannel(SignalId signalId)
		{
			foreach (ibaea ibaea in this.signals)
			{
				if (ibaea.ibaa == signalId)
				{
					return ibaea;
				}
			}
			return null;
		}
		#endregion

		#region new for importing csv datastore files
		/// <summary>
		/// Builds a detached channel object for an id without storing it, counting uses or
		/// contacting a provider; every failure returns null. Inspectra ids need a module whose
		/// type is exactly 181, which is narrower than the list in IsInspectraModule. Vector ids
		/// need an existing group. Other ids become a signal channel when configured, or a text
		/// channel when they are technostrings.
		/// </summary>
		public IChannel CreateChannel(string id)
		{
			switch (ibafg.bde(id))
			{
				case ChannelType.Invalid:
					return null;
				case ChannelType.Inspectra:
					{
						// -1 marks an id that did not yield a module number.
						int num = -1;
						PdaId.ParseInspectraId(id, out num);
						if (num == -1)
						{
							return null;
						}
						CModule cmodule = this.FindModule(num);
						if (cmodule == null || cmodule.ModuleType != 181)
						{
							return null;
						}
						return new ibafc(num);
					}
				case ChannelType.Vector:
					{
						string text;
						if (PdaId.ParseVectorId(id, out text))
						{
							CGroup cgroup = this.FindGroup(text);
							if (cgroup != null)
							{
								return new ibafw(cgroup);
							}
						}
						return null;
					}
				default:
					{
						SignalId signalId = default(SignalId);
						if (PdaId.ParseSignalId(id, out signalId))
						{
							CSignal csignal = this.FindSignal(signalId);
							if (csignal != null)
							{
								return Channel.Create(csignal);
							}
						}
						else if (PdaId.IsTechnostring(id))
						{
							return new ibaep(id);
						}
						return null;
					}
			}
		}
		#endregion

		#region Time Sync
		/// <summary>
		/// sampleOffset maps sample time to system time by addition and back by subtraction: with
		/// an offset of 5,000,000 ticks, system time 5,000,100 maps to sample time 100.
		/// </summary>
		public override TimeRange SystemToSample(TimeRange a)
		{
			return new TimeRange(a.Begin - this.sampleOffset, a.End - this.sampleOffset);
		}

		public override long SystemToSample(long a)
		{
			return a - this.sampleOffset;
		}

		public override TimeRange SampleToSystem(TimeRange a)
		{
			return new TimeRange(a.Begin + this.sampleOffset, a.End + this.sampleOffset);
		}

		public override long SampleToSystem(long a)
		{
			return a + this.sampleOffset;
		}
		#endregion

		#region Event
		/// <summary>
		/// Compare-exchange loop: if another thread replaced the delegate between the read and the
		/// swap, the loop retries with the new value, so concurrent subscriptions are not lost.
		/// </summary>
		public event EventHandler OnDataServerConnected
		{
			add
			{
				EventHandler eventHandler = this.serverConnectedHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.serverConnectedHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.serverConnectedHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.serverConnectedHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// In this class it is raised only from ProcessIoData after a time resynchronization.
		/// </summary>
		protected void RaiseDataServerConnected()
		{
			if (this.serverConnectedHandler != null)
			{
				serverConnectedHandler(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Internal stuff for this class
		public ibaau Server
		{
			get
			{
				return this.server;
			}
		}

		/// <summary>
		/// Each handler added here is removed by UnsubscribeServerEvents with an equal delegate, so
		/// the two lists must change together.
		/// </summary>
		private void SubscribeServerEvents()
		{
			if (this.server == null)
			{
				return;
			}
			this.server.ConnectionChanged += new ibaan(this.OnServerConnected);
			this.server.AfterDisconnect += new ibaan(this.OnServerDisconnected);
			this.server.OnPdaIoConfigChanged += new IoConfigChangedHandler(this.OnIoConfigChanged);
			this.server.OnPdaServerStarted += new ServerInitiatedEventHandler(this.OnServerStarted);
			this.server.OnPdaServerStopped += new ServerInitiatedEventHandler(this.OnServerStopped);
		}

		private void UnsubscribeServerEvents()
		{
			if (this.server == null)
			{
				return;
			}
			this.server.ConnectionChanged -= new ibaan(this.OnServerConnected);
			this.server.AfterDisconnect -= new ibaan(this.OnServerDisconnected);
			this.server.OnPdaIoConfigChanged -= new IoConfigChangedHandler(this.OnIoConfigChanged);
			this.server.OnPdaServerStarted -= new ServerInitiatedEventHandler(this.OnServerStarted);
			this.server.OnPdaServerStopped -= new ServerInitiatedEventHandler(this.OnServerStopped);
		}

		/// <summary>
		/// ConnectionChanged always leads to a full connect attempt; the event arguments are not
		/// read.
		/// </summary>
		private void OnServerConnected(object sender, ibaam e)
		{
			this.ConnectToServer();
		}

		private void OnServerDisconnected(object sender, ibaam e)
		{
			this.DisconnectFromServer();
		}

		private void OnIoConfigChanged(string source, string detail, CIoConfig ioConfig)
		{
			this.HandleIoConfigChanged(ioConfig);
		}

		/// <summary>
		/// The configuration change is handled before the providers reconnect, so buffers and afj
		/// are refreshed first.
		/// </summary>
		private void OnServerStarted(string source, string detail)
		{
			this.HandleIoConfigChanged(this.server.IoManager.IoConfiguration);
			this.HandleServerStart();
		}

		private void OnServerStopped(string source, string detail)
		{
			this.HandleServerStop();
		}

		/// <summary>
		/// A data provider is created only when the server is both connected and running; otherwise
		/// ConnectToDataServer only refreshes the signal configuration. OutOfMemoryException is
		/// rethrown; any other failure is logged and leaves the data, inspectra and calculation
		/// providers null.
		/// </summary>
		private void ConnectToServer()
		{
			try
			{
				bool flag = this.server.Connected && this.server.IsRunning();
				this.ConnectToDataServer(flag);
				this.UpdateInspectraChannelsOnConnect();
			}
			catch (Exception ex)
			{
				if (ex is OutOfMemoryException)
				{
					throw;
				}
				string m = string.Format("Error connecting to server {0} : {1}", this.server.ServerName, ex.Message);
				qualeliaLogger.Log(Level.Exception, m);
				this.dataProvider = null;
				this.inspectraDataProvider = null;
				this.calcInfoProvider = null;
			}
		}

		/// <summary>
		/// Tears down the four providers in order. On an exception every provider reference and
		/// attempted flag is cleared, so the next request connects again.
		/// </summary>
		private void DisconnectFromServer()
		{
			try
			{
				this.DisconnectFromDataServer();
				this.DisconnectFromInspectraDataServer();
				this.DisconnectFromCalculationInfoProvider();
				this.DisconnectFromPquInfoProvider();
			}
			catch (Exception ex)
			{
				string m = string.Format("Error disconnecting from server {0} : {1}", this.server.ServerName, ex.Message);
				qualeliaLogger.Log(Level.Exception, m);
				this.dataProvider = null;
				this.inspectraDataProvider = null;
				this.inspectraConnectAttempted = false;
				this.calcInfoProvider = null;
				this.calcInfoConnectAttempted = false;
				this.pquInfoProvider = null;
				this.pquConnectAttempted = false;
			}
		}

		/// <summary>
		/// Signals whose Data is an ibafo have its ibaa called, afj is refreshed from the new
		/// configuration and every inspectra buffer is cleared. The two locks are taken one after
		/// the other, not nested.
		/// </summary>
		private void HandleIoConfigChanged(CIoConfig ioConfig)
		{
			qualeliaLogger.Log(Level.Debug, "data store : server ioconfig changed event");
			lock (this.signalLock)
			{
				foreach (ibaea ibaea in this.signals)
				{
					ibafo ibafo = ibaea.Data as ibafo;
					if (ibafo != null)
					{
						ibafo.ibaa();
					}
				}
				this.afj = ((ioConfig != null) ? ioConfig.GetMinimumTimebase() : 0);
			}
			lock (this.inspectraLock)
			{
				foreach (ibafc ibafc in this.inspectraChannels)
				{
					ibafc.clearBuffer();
				}
			}
		}

		/// <summary>
		/// Reconnects the data provider as running, re-registers the inspectra channels, then
		/// refreshes afj from the current configuration.
		/// </summary>
		private void HandleServerStart()
		{
			qualeliaLogger.Log(Level.Debug, "datastore : server start event");
			this.ConnectToDataServer(true);
			this.UpdateInspectraChannelsOnConnect();
			CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
			this.afj = ((ioConfig != null) ? ioConfig.GetMinimumTimebase() : 0);
		}

		/// <summary>
		/// Only the data and inspectra providers are dropped; the calculation and PQU providers
		/// stay.
		/// </summary>
		private void HandleServerStop()
		{
			qualeliaLogger.Log(Level.Debug, "datastore : server stop event");
			this.DisconnectFromInspectraDataServer();
			this.DisconnectFromDataServer();
		}

		/// <summary>
		/// Clearing the attempted flags of absent providers lets their lazy connectors try again. A
		/// data provider is created only when the server is connected, none exists and running is
		/// true; afi takes its update time, which must be positive, then all known channels are
		/// registered again. Any failure except OutOfMemoryException is logged, drops the provider
		/// and marks every signal invalid.
		/// </summary>
		private void ConnectToDataServer(bool running)
		{
			try
			{
				qualeliaLogger.DebugFormat("Connect to data server");
				if (this.inspectraDataProvider == null)
				{
					this.inspectraConnectAttempted = false;
				}
				if (this.calcInfoProvider == null)
				{
					this.calcInfoConnectAttempted = false;
				}
				if (this.pquInfoProvider == null)
				{
					this.pquConnectAttempted = false;
				}
				if (this.server.Connected)
				{
					if (this.dataProvider == null)
					{
						if (running)
						{
							this.dataProvider = this.server.IoManager.CreateIoDataProvider(ibafi.defaultUpdateTime);
							if (this.dataProvider == null)
							{
								string text = "Datastore : Connect to data server : dataprovider is null!!!!!";
								qualeliaLogger.DebugFormat(text);
								throw new Exception(text);
							}
							qualeliaLogger.DebugFormat("Datastore : Created data provider");
							this.afi = this.dataProvider.UpdateTime;
							if (this.afi.Ticks <= 0L)
							{
								throw new Exception(String.Format("Received invalid update time: {0}", this.afi));
							}
							// Attached only once the provider exists and afi is valid;
							// DisconnectFromDataServer detaches it.
							this.server.OnPdaIoData += new NewIoDataEventHandler(this.OnNewIoData);
							this.AddChannelsOnConnect();
						}
						else
						{
							qualeliaLogger.DebugFormat("UpdateChannelsOnConnect");
							this.UpdateChannelsOnConnect();
						}
					}
					else
					{
						qualeliaLogger.DebugFormat("ConnectToDataServer with dataProvider != null");
					}
				}
			}
			catch (Exception ex)
			{
				if (ex is OutOfMemoryException)
				{
					throw;
				}
				string m = string.Format("Error connecting to dataProvider of server {0} : {1}", this.server.ServerName, ex.Message);
				qualeliaLogger.Log(Level.Exception, m);
				this.dataProvider = null;
				this.InvalidateSignals();
			}
		}

		/// <summary>
		/// The attempt is marked first, so even a skipped or failed try is not repeated until the
		/// flag is cleared. With a running server the provider is created and the data handler
		/// attached; with a stopped server only the inspectra buffers are adapted. Errors leave the
		/// provider null and every inspectra channel invalid.
		/// </summary>
		private void ConnectToInspectraDataServer()
		{
			this.inspectraConnectAttempted = true;
			if (this.server != null && this.server.tg)
			{
				try
				{
					if (this.server.Connected && this.inspectraDataProvider == null)
					{
						if (this.server.IsRunning())
						{
							this.inspectraDataProvider = this.server.IoManager.CreateInspectraDataProvider();
							if (this.inspectraDataProvider == null)
							{
								qualeliaLogger.Log(Level.Debug, "Data store : Connect to inspectra data server : inspectra data provider is null!!!!!");
							}
							this.server.OnPdaInspectraData += new NewInspectraDataEventHandler(this.OnNewInspectraData);
						}
						else
						{
							this.AdaptInspectraBuffers();
						}
					}
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to inspectra dataProvider of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
					this.inspectraDataProvider = null;
					this.InvalidateInspectraChannels();
				}
			}
		}

        /// <summary>
        /// One-time lazy connect like the inspectra one, but with no running check; an error is
        /// logged and leaves the provider null.
        /// </summary>
        private void ConnectToCalculationInfoProvider()
		{
			this.calcInfoConnectAttempted = true;
			if (this.server != null && this.server.tg)
			{
				try
				{
					if (this.server.Connected && this.calcInfoProvider == null)
					{
						this.calcInfoProvider = this.server.IoManager.CreateInspectraCalculationInformationProvider();
						if (this.calcInfoProvider == null)
						{
							qualeliaLogger.Log(Level.Debug, "Data store : Connect to inspectra calculation information server : inspectra calculation provider is null!!!!!");
						}
					}
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to inspectra calculation information of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
					this.calcInfoProvider = null;
				}
			}
		}

		/// <summary>
		/// Same lazy pattern for the PQU provider, under its own server condition.
		/// </summary>
		private void ConnectToPquInfoProvider()
		{
			this.pquConnectAttempted = true;
			if (this.server != null && this.server.ti)
			{
				try
				{
					if (this.server.Connected && this.pquInfoProvider == null)
					{
						this.pquInfoProvider = this.server.IoManager.CreatePQUInformationProvider();
						if (this.pquInfoProvider == null)
						{
							qualeliaLogger.Log(Level.Debug, "Data store : Connect to pqu/wago info server : pqu info provider is null!");
						}
					}
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to pqu/wago info provider of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
					this.pquInfoProvider = null;
				}
			}
		}

		/// <summary>
		/// The handler is detached before the provider is deleted, and deletion is asked of the
		/// server only while it is connected. The provider is dropped and signals invalidated
		/// whether or not an error occurs.
		/// </summary>
		private void DisconnectFromDataServer()
		{
			try
			{
				qualeliaLogger.DebugFormat("disconnect from data server");
				this.server.OnPdaIoData -= new NewIoDataEventHandler(this.OnNewIoData);
				if (this.server.Connected)
				{
					this.server.IoManager.DeleteIoDataProvider();
				}
				this.dataProvider = null;
				this.InvalidateSignals();
			}
			catch (Exception ex)
			{
				string m = string.Format("Error connecting to dataProvider of server {0} : {1}", this.server.ServerName, ex.Message);
				qualeliaLogger.Log(Level.Exception, m);
				this.dataProvider = null;
				this.InvalidateSignals();
			}
		}

		/// <summary>
		/// Talks to the server only when a provider exists, but always ends with no provider and
		/// the attempted flag cleared, so the next AddInspectraRequests connects again.
		/// </summary>
		private void DisconnectFromInspectraDataServer()
		{
			if (this.inspectraDataProvider != null && this.server != null)
			{
				try
				{
					this.server.OnPdaInspectraData -= new NewInspectraDataEventHandler(this.OnNewInspectraData);
					if (this.server.Connected)
					{
						this.server.IoManager.DeleteInspectraDataProvider();
					}
					this.inspectraDataProvider = null;
					this.InvalidateInspectraChannels();
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to inspectra dataProvider of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
					this.inspectraDataProvider = null;
					this.InvalidateInspectraChannels();
				}
			}
			this.inspectraDataProvider = null;
			this.inspectraConnectAttempted = false;
		}

		/// <summary>
		/// Asks the server to delete the calculation provider only while one exists and the server
		/// is connected; errors are logged, and the reference and attempted flag are cleared in
		/// every case.
		/// </summary>
		private void DisconnectFromCalculationInfoProvider()
		{
			if (this.calcInfoProvider != null && this.server != null)
			{
				try
				{
					if (this.server.Connected)
					{
						this.server.IoManager.DeleteInspectraCalculationInformationProvider();
					}
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to inspectra calculation information provider of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
				}
			}
			this.calcInfoProvider = null;
			this.calcInfoConnectAttempted = false;
		}

		/// <summary>
		/// Same ending for the PQU provider: errors are logged and the reference and attempted flag
		/// are always cleared.
		/// </summary>
		private void DisconnectFromPquInfoProvider()
		{
			if (this.pquInfoProvider != null && this.server != null)
			{
				try
				{
					if (this.server.Connected)
					{
						this.server.IoManager.DeletePQUInformationProvider();
					}
				}
				catch (Exception ex)
				{
					string m = string.Format("Error connecting to pqu information provider of server {0} : {1}", this.server.ServerName, ex.Message);
					qualeliaLogger.Log(Level.Exception, m);
				}
			}
			this.pquInfoProvider = null;
			this.pquConnectAttempted = false;
		}

		/// <summary>
		/// Resets every inspectra channel's buffer state to false, then re-requests only channels
		/// on a known inspectra module, with clearExisting true. With no channels it returns early
		/// and inspectraModuleIds keeps its content; when no channel is eligible,
		/// AddInspectraRequests also returns before clearing.
		/// </summary>
		private void UpdateInspectraChannelsOnConnect()
		{
			lock (this.inspectraLock)
			{
				CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
				if (this.inspectraChannels.Count == 0)
				{
					return;
				}
				List<ibafc> list = new List<ibafc>();
				foreach (ibafc ibafc in this.inspectraChannels)
				{
					if (ioConfig == null)
					{
						ibafc.setInvalidAndAdaptBuffer(false);
					}
					else
					{
						int moduleId = ibafc.getModuleId();
						bool flag = this.IsInspectraModule(moduleId, ioConfig.Modules);
						if (!flag)
						{
							ibafc.setInvalidAndAdaptBuffer(false);
						}
						else
						{
							ibafc.setInvalidAndAdaptBuffer(false);
							list.Add(ibafc);
						}
					}
				}
				this.AddInspectraRequests(list, true);
			}
		}

		/// <summary>
		/// True when any module has this number and one of the seven listed type codes; a matching
		/// number with another type does not end the search.
		/// </summary>
		private bool IsInspectraModule(int moduleNr, CModule[] modules)
		{
			foreach (CModule cmodule in modules)
			{
				if (cmodule.ModuleNr == moduleNr && (cmodule.ModuleType == 181 || cmodule.ModuleType == 230 || cmodule.ModuleType == 305 || cmodule.ModuleType == 330 || cmodule.ModuleType == 344 || cmodule.ModuleType == 369 || cmodule.ModuleType == 347))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Runs after a new data provider exists. Every vector channel is first re-resolved against
		/// the configuration, then each signal is attached to its current CSignal; the valid ones
		/// are requested again with clearExisting true, which replaces all old request sets.
		/// Signals missing from the configuration get ibaa(null).
		/// </summary>
		private void AddChannelsOnConnect()
		{
			qualeliaLogger.DebugFormat("Add channels : count = {0}", this.signals.Count);
			lock (this.signalLock)
			{
				CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
				List<ibaea> m = null;
				List<SignalId> x = null;
				foreach (ibafv ibafv in this.vectorChannels.Values)
				{
					ibafv.ibaa(ioConfig, this, ref m, ref x);
				}
				// Vectors are re-resolved even when no plain signal exists.
				if (this.signals.Count == 0)
				{
					return;
				}
				List<ibaea> list = new List<ibaea>();
				foreach (ibaea ibaea in this.signals)
				{
					if (ioConfig == null)
					{
						ibaea.ibaa(null);
					}
					else
					{
						SignalId signalId = ibaea.ibaa;
						CSignal csignal = ioConfig.Search(signalId);
						if (csignal == null)
						{
							ibaea.ibaa(null);
						}
						else if (!csignal.Valid || this.dataProvider == null)
						{
							ibaea.ibaa(csignal);
						}
						else
						{
							ibaea.ibab(csignal);
							list.Add(ibaea);
						}
					}
				}
				this.AddSignalRequests(list, true);
			}
		}

        private void InvalidateInspectraChannels()
		{
			lock (this.inspectraLock)
			{
				foreach (ibafc ibafc in this.inspectraChannels)
				{
					ibafc.Valid = false;
				}
			}
		}

		private void InvalidateSignals()
		{
			lock (this.signalLock)
			{
				foreach (ibaea ibaea in this.signals)
				{
					ibaea.Valid = false;
				}
			}
		}

		/// <summary>
		/// Used while the server is not running: channels on a known inspectra module get
		/// setInvalidAndAdaptBuffer(true), all others false, and no provider request is made.
		/// </summary>
		private void AdaptInspectraBuffers()
		{
			lock (this.inspectraLock)
			{
				CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
				foreach (ibafc ibafc in this.inspectraChannels)
				{
					if (ioConfig == null)
					{
						ibafc.setInvalidAndAdaptBuffer(false);
					}
					else
					{
						int moduleId = ibafc.getModuleId();
						bool flag = this.IsInspectraModule(moduleId, ioConfig.Modules);
						if (!flag)
						{
							ibafc.setInvalidAndAdaptBuffer(false);
						}
						else
						{
							ibafc.setInvalidAndAdaptBuffer(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// For a connected server that is not running: attaches each signal to its current CSignal,
		/// or to null, and sends no request.
		/// </summary>
		private void UpdateChannelsOnConnect()
		{
			lock (this.signalLock)
			{
				CIoConfig ioConfig = this.server.IoManager.IoConfiguration;
				foreach (ibaea ibaea in this.signals)
				{
					if (ioConfig == null)
					{
						ibaea.ibaa(null);
					}
					else
					{
						SignalId signalId = ibaea.ibaa;
						CSignal csignal = ioConfig.Search(signalId);
						if (csignal == null)
						{
							ibaea.ibaa(null);
						}
						else
						{
							ibaea.ibaa(csignal);
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts the message's UTC system time to local time and passes it, with the local
		/// receive time, this instance and the message, to the shared dispatcher.
		/// </summary>
		private void OnNewIoData(string serverName, IoDataMessage message)
		{
			ibafi.dataDispatcher.ibaa(this, message, new DateTime(message.systemTime, DateTimeKind.Utc).ToLocalTime(), DateTime.Now);
		}

		/// <summary>
		/// Each submessage's result goes to the first valid channel with its module id; results for
		/// other modules are dropped. The recorded data time is one past the largest x: submessages
		/// with x of 10, 15 and 12 give 16, and since the maximum starts at 0, negative values give
		/// 1. An exception is logged and rethrown, which skips later submessages and the time
		/// record. Empty messages record nothing.
		/// </summary>
		private void OnNewInspectraData(string serverName, InspectraDataMessage message)
		{
			if (message.messages == null || message.messages.Count == 0)
			{
				return;
			}
			long x = 0;
			long num = 0L;
			long num2 = 0L;

			foreach (InspectraDataSubMessage insMsg  in message.messages)
			{
				try
				{
					InspectraResult inspectraResult = insMsg.inspectraCalculationResult as InspectraResult;
					int moduleId = insMsg.moduleId;
					x = insMsg.x;
					num = Math.Max(x, num);
					num2 = num + 1;
					// The lock is taken per submessage, not for the whole message.
					lock (this.inspectraLock)
					{
						foreach (ibafc ibafc in this.inspectraChannels)
						{
							if (ibafc.Valid && ibafc.getModuleId() == moduleId)
							{
								ibafc.GetInspectraData().addObject(inspectraResult);
								break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					qualeliaLogger.DebugFormat("Exception when receiving new Inspectra data event : " + ex.StackTrace, new object[0]);
					throw;
				}
			}
			// Both values are added under timeLock, so LatestDataTime and DelayedDataTime always
			// read a matching pair.
			lock (this.timeLock)
			{
				this.receiveTimes.Add(DateTime.UtcNow.Ticks);
				this.dataTimes.Add(num2);
			}
		}

		/// <summary>
		/// Messages with requestId -1 are ignored. Otherwise the first request set that accepts the
		/// message becomes the oldest. The message's end time is then checked against systemTime
		/// through sampleOffset and against receiveTime through ibab. More than one second off on
		/// either side resynchronizes both offsets and raises OnDataServerConnected; otherwise a
		/// drift of at least 1 ms corrects sampleOffset only.
		/// </summary>
		public void ProcessIoData(IoDataMessage message, DateTime systemTime, DateTime receiveTime)
		{
			if (message.requestId == -1)
			{
				return;
			}
			bool flag = false;
			lock (this.requestSets)
			{
				// With three sets, a match at index 2 removes sets 0 and 1; a match at index 0, or
				// no match, removes nothing.
				for (int i = 0; i < this.requestSets.Count; i++)
				{
					ibafk ibafk = this.requestSets[i];
					if (ibafk.ibaa(message))
					{
						if (i <= 0)
						{
							break;
						}
						this.requestSets.RemoveRange(0, i);
						break;
					}
				}
			}
			// Absolute difference between the reported system time and the end time mapped through
			// the current sampleOffset.
			DateTime dateTime = new DateTime(this.SampleToSystem(message.timeRange.End));
			TimeSpan timeSpan;
			if (systemTime > dateTime)
			{
				timeSpan = systemTime - dateTime;
			}
			else
			{
				timeSpan = dateTime - systemTime;
			}
			DateTime dateTime2 = new DateTime(this.ibab(message.timeRange.End));
			TimeSpan timeSpan2;
			if (receiveTime > dateTime2)
			{
				timeSpan2 = receiveTime - dateTime2;
			}
			else
			{
				timeSpan2 = dateTime2 - receiveTime;
			}
			// If the mapped end time is 1.5 s behind systemTime, both offsets are recomputed; if
			// it is 3 ms (30,000 ticks) behind, only sampleOffset is; below 1 ms (10,000 ticks)
			// nothing changes.
			if (timeSpan > TimeSpan.FromSeconds(1.0) || timeSpan2 > TimeSpan.FromSeconds(1.0))
			{
				this.sampleOffset = systemTime.Ticks - message.timeRange.End;
				// Integer division truncates toward zero to whole milliseconds: 123,456,789 ticks
				// become 123,450,000.
				this.sampleOffset = this.sampleOffset / 10000L * 10000L;
				this.afl = receiveTime.Ticks - message.timeRange.End;
				this.afl = this.afl / 10000L * 10000L;
				flag = true;
				qualeliaLogger.DebugFormat(string.Format("Resync: current system time {0} ; current data time {1} ; offset {2}", systemTime.ToString("HH:mm:ss.ffffff"), dateTime.ToString("HH:mm:ss.ffffff"), this.sampleOffset.ToString()));
				qualeliaLogger.Log(Level.Info, string.Format("Time resynchronization with server {0}", this.Server.ServerName));
			}
			else if (timeSpan.Ticks >= 10000L)
			{
				this.sampleOffset = systemTime.Ticks - message.timeRange.End;
				this.sampleOffset = this.sampleOffset / 10000L * 10000L;
				qualeliaLogger.DebugFormat(string.Format("Adjust system time: received system time {0} and synced system time {1} -> new offset {2}", systemTime.ToString("HH:mm:ss.ffffff"), dateTime.ToString("HH:mm:ss.ffffff"), this.sampleOffset.ToString()));
			}
			// afg is updated for every accepted message, resynchronized or not.
			this.afg = message.timeRange.End - this.afj;
			if (flag)
			{
				this.RaiseDataServerConnected();
			}
		}

		/// <summary>
		/// Connects lazily and returns null without a provider or for an id that does not yield a
		/// module number. Spectrum, orbit and cycle information are returned as received;
		/// CInspectraCalculationInformation is converted first; any other type gives null.
		/// </summary>
		public CalculationInformation GetCalculationInformation(string id)
		{
			if (!this.calcInfoConnectAttempted)
			{
				this.ConnectToCalculationInfoProvider();
			}
			if (this.calcInfoProvider == null)
			{
				return null;
			}
			int num = -1;
			PdaId.ParseInspectraId(id, out num);
			if (num < 0)
			{
				return null;
			}
			object inspectraCalculationInformation = this.calcInfoProvider.GetInspectraCalculationInformation(num);
			if (inspectraCalculationInformation is SpectrumCalculationInformation)
			{
				return inspectraCalculationInformation as SpectrumCalculationInformation;
			}
			if (inspectraCalculationInformation is CInspectraCalculationInformation)
			{
				return this.ConvertCalculationInformation(inspectraCalculationInformation as CInspectraCalculationInformation);
			}
			OrbitInfo orbitInfo = inspectraCalculationInformation as OrbitInfo;
			if (orbitInfo != null)
			{
				return orbitInfo;
			}
			CycleCalculationInformation cycleCalculationInformation = inspectraCalculationInformation as CycleCalculationInformation;
			if (cycleCalculationInformation != null)
			{
				return cycleCalculationInformation;
			}
			return null;
		}

		/// <summary>
		/// Copies the module's metadata into a SpectrumCalculationInformation. Input and order
		/// signals become channel ids by wrapping each in a CSignal with empty texts, so
		/// PdaId.CreateId can build the id.
		/// </summary>
		private CalculationInformation ConvertCalculationInformation(CInspectraCalculationInformation info)
		{
			if (info == null)
			{
				return null;
			}
			SpectrumCalculationInformation spectrumCalculationInformation = new SpectrumCalculationInformation(info.ModuleId, info.ModuleName);
			CSignal a2 = new CSignal(info.InputSignal, "", "", DataType.Float, 0, true, false, "", "");
			string inputChannel = PdaId.CreateId(a2);
			CSignal a3 = new CSignal(info.OrderSignal, "", "", DataType.Float, 0, true, false, "", "");
			string orderChannel = PdaId.CreateId(a3);
			spectrumCalculationInformation.InputChannel = inputChannel;
			spectrumCalculationInformation.InputTimebase = info.InputTimebase;
			spectrumCalculationInformation.FFTInputTimebase = info.FFTInputTimebase;
			spectrumCalculationInformation.InputUnit = info.InputUnit;
			spectrumCalculationInformation.OrderChannel = orderChannel;
			spectrumCalculationInformation.OrderTimebase = info.OrderTimebase;
			spectrumCalculationInformation.ModuleName = info.ModuleName;
			spectrumCalculationInformation.SpectrumUnit = info.SpectrumUnit;
			spectrumCalculationInformation.CalculationProperties = info.CalculationProperties;
			spectrumCalculationInformation.PreprocessingProfile = info.PreprocessingProfile;
			spectrumCalculationInformation.Info = info.ProtectionCode;
			List<BandMetadata> bands = new List<BandMetadata>();
			spectrumCalculationInformation.BandMetadata = bands;
		
			// A band's active functions and events come from dictionaries keyed by band number and
			// are null when missing; only band events whose number is active are kept. If reading
			// a band throws, it is logged and the band is left out, since it is added only at the
			// end of the try.
			foreach (CInspectraBand cinspectraBand in info.Bands)
			{
				int num = cinspectraBand.Number;
				BandMetadata bandMetadata = new BandMetadata();
				bandMetadata.BandNumber = num;
				bandMetadata.Name = cinspectraBand.BandName;
				if (info.ActiveFunctionsPerBand.ContainsKey(num))
				{
					bandMetadata.ActiveFunctions = info.ActiveFunctionsPerBand[num];
				}
				else
				{
					bandMetadata.ActiveFunctions = null;
				}
				List<int> digitalSignalsActive;
				if (info.ActiveEventNumbersPerBand.ContainsKey(num))
				{
					digitalSignalsActive = info.ActiveEventNumbersPerBand[num];
				}
				else
				{
					digitalSignalsActive = null;
				}
				bandMetadata.DigitalSignalsActive = digitalSignalsActive;
				try
				{
					bandMetadata.Center = cinspectraBand.CenterExpressionString;
					bandMetadata.Delta = cinspectraBand.DeltaExpressionString;
					List<BandEventMetadata> list = new List<BandEventMetadata>();
					List<CBandEvent> usedBandEvents = cinspectraBand.GetUsedBandEvents();
					foreach (CBandEvent cbandEvent in usedBandEvents)
					{
						if (digitalSignalsActive != null && digitalSignalsActive.Contains(cbandEvent.EventNumber))
						{
							BandEventMetadata bandEventMetadata = new BandEventMetadata();
							bandEventMetadata.EventNumber = cbandEvent.EventNumber;
							bandEventMetadata.Name = cbandEvent.Name;
							bandEventMetadata.Type = cbandEvent.Type;
							bandEventMetadata.ToMonitor = cbandEvent.ToMonitor;
							bandEventMetadata.Time = cbandEvent.TimeExpressionInfoString;
							bandEventMetadata.DeadBand = cbandEvent.DeadBandExpressionInfoString;
							bandEventMetadata.Limit = cbandEvent.LimitExpressionInfoString;
							list.Add(bandEventMetadata);
						}
					}
					bandMetadata.BandEventMetadata = list;
					bands.Add(bandMetadata);
				}
				catch (Exception ex)
				{
					qualeliaLogger.DebugFormat("Exception when retrieving inspectra calculation information from server, stacktrace = " + ex.StackTrace, new object[0]);
				}
			}
			List<CombinationMetadata> combinations = new List<CombinationMetadata>();
			spectrumCalculationInformation.CombinationMetadata = combinations;
			if (info.Combinations != null)
			{
				foreach (CInspectraCombination cinspectraCombination in info.Combinations)
				{
					CombinationMetadata combinationMetadata = new CombinationMetadata();
					combinationMetadata.ExpressionString = cinspectraCombination.ExpressionString;
					combinationMetadata.CombinationNumber = cinspectraCombination.Number;
					combinationMetadata.Name = cinspectraCombination.CombinationName;
					// A combination without an entry gets an empty event list, not null.
					List<int> digitalSignalsActive2 = new List<int>();
					if (info.ActiveEventNumbersPerCombination.ContainsKey(cinspectraCombination.Number))
					{
						digitalSignalsActive2 = info.ActiveEventNumbersPerCombination[cinspectraCombination.Number];
					}
					combinationMetadata.DigitalSignalsActive = digitalSignalsActive2;
					try
					{
						List<BandEventMetadata> list2 = new List<BandEventMetadata>();
						if (digitalSignalsActive2 != null)
						{
							List<CBandEvent> usedBandEvents2 = cinspectraCombination.GetUsedBandEvents();
							foreach (CBandEvent cbandEvent2 in usedBandEvents2)
							{
								if (digitalSignalsActive2.Contains(cbandEvent2.EventNumber))
								{
									BandEventMetadata bandEventMetadata2 = new BandEventMetadata();
									bandEventMetadata2.EventNumber = cbandEvent2.EventNumber;
									bandEventMetadata2.Name = cbandEvent2.Name;
									bandEventMetadata2.Type = cbandEvent2.Type;
									bandEventMetadata2.ToMonitor = cbandEvent2.ToMonitor;
									bandEventMetadata2.Time = cbandEvent2.TimeExpressionInfoString;
									bandEventMetadata2.DeadBand = cbandEvent2.DeadBandExpressionInfoString;
									bandEventMetadata2.Limit = cbandEvent2.LimitExpressionInfoString;
									list2.Add(bandEventMetadata2);
								}
							}
						}
						combinationMetadata.BandEventMetadata = list2;
						combinations.Add(combinationMetadata);
					}
					catch (Exception ex2)
					{
						qualeliaLogger.DebugFormat("Exception when retrieving inspectra calculation information from server, stacktrace = " + ex2.StackTrace, new object[0]);
					}
				}
			}
			List<MarkerMetadata> markers = new List<MarkerMetadata>();
			spectrumCalculationInformation.MarkerMetadata = markers;
			foreach (CInspectraMarker cinspectraMarker in info.Markers)
			{
				MarkerMetadata markerMetadata = new MarkerMetadata();
				markerMetadata.MarkerNumber = cinspectraMarker.MarkerNumber;
				markerMetadata.Name = cinspectraMarker.MarkerName;
				// A failed frequency read leaves Freq unset, but the marker is still added.
				try
				{
					markerMetadata.Freq = cinspectraMarker.CenterExpressionString;
				}
				catch (Exception ex3)
				{
					qualeliaLogger.DebugFormat("Exception when retrieving inspectra calculation information from server, stacktrace = " + ex3.StackTrace, new object[0]);
				}
				markers.Add(markerMetadata);
			}
			spectrumCalculationInformation.LinkedMarkersMetadata = new Dictionary<string, List<MarkerMetadata>>();
			foreach (KeyValuePair<int, List<CInspectraMarker>> keyValuePair in info.LinkedMarkers)
			{
				List<MarkerMetadata> list3 = new List<MarkerMetadata>();
				foreach (CInspectraMarker cinspectraMarker2 in keyValuePair.Value)
				{
					MarkerMetadata markerMetadata2 = new MarkerMetadata();
					int markerNumber = cinspectraMarker2.MarkerNumber;
					markerMetadata2.MarkerNumber = markerNumber;
					markerMetadata2.Name = cinspectraMarker2.MarkerName;
					try
					{
						markerMetadata2.Freq = cinspectraMarker2.CenterExpressionString;
					}
					catch (Exception ex4)
					{
						qualeliaLogger.DebugFormat("Exception when retrieving inspectra calculation information from server (nb 2), stacktrace = " + ex4.StackTrace, new object[0]);
					}
					list3.Add(markerMetadata2);
				}
				// Linked markers are keyed by the inspectra id string built from the integer key.
				string key = PdaId.CreateInspectraId(keyValuePair.Key);
				spectrumCalculationInformation.LinkedMarkersMetadata.Add(key, list3);
			}
			return spectrumCalculationInformation;
		}

		/// <summary>
		/// Connects lazily, then asks the provider; the as cast gives null for any other result
		/// type.
		/// </summary>
		public PQUInfo GetPquInfo(int moduleNr)
		{
			if (!this.pquConnectAttempted)
			{
				this.ConnectToPquInfoProvider();
			}
			if (this.pquInfoProvider == null)
			{
				return null;
			}
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			PQUInfo result = this.pquInfoProvider.GetPQUInformation(moduleNr) as PQUInfo;
			stopwatch.Stop();
			return result;
		}

		/// <summary>
		/// An empty list without a provider; the as cast gives null if the provider returns another
		/// type.
		/// </summary>
		public List<PQUGridMetadata> GetPquGrids()
		{
			if (!this.pquConnectAttempted)
			{
				this.ConnectToPquInfoProvider();
			}
			if (this.pquInfoProvider == null)
			{
				return new List<PQUGridMetadata>();
			}
			List<PQUGridMetadata> result = this.pquInfoProvider.GetAllPQUGrids() as List<PQUGridMetadata>;
			return result;
		}

		/// <summary>
		/// False for an id that does not parse or an unknown module; otherwise iocava.ioca decides
		/// from the module's type.
		/// </summary>
		public bool IsPquSignal(string id)
		{
			bool flag;
			SignalId signalId = SignalId.Parse(id, out flag, true);
			if (!flag)
			{
				return false;
			}
			int moduleNr = (int)signalId.ModuleNr;
			CModule cmodule = this.FindModule(moduleNr);
			if (cmodule == null)
			{
				return false;
			}
			ModuleType moduleType = (ModuleType)cmodule.ModuleType;
			return iocava.ioca(moduleType);
		}

		public WagoInfo GetWagoInfo(int moduleNr)
		{
			if (!this.pquConnectAttempted)
			{
				this.ConnectToPquInfoProvider();
			}
			if (this.pquInfoProvider == null)
			{
				return null;
			}
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			WagoInfo result = this.pquInfoProvider.GetWagoInformation(moduleNr) as WagoInfo;
			stopwatch.Stop();
			return result;
		}

		/// <summary>
		/// True only when the signal's module exists and has type Fazam_Wago.
		/// </summary>
		public bool IsWagoSignal(string id)
		{
			bool flag;
			SignalId signalId = SignalId.Parse(id, out flag, true);
			if (!flag)
			{
				return false;
			}
			int moduleNr = (int)signalId.ModuleNr;
			CModule cmodule = this.FindModule(moduleNr);
			if (cmodule == null)
			{
				return false;
			}
			ModuleType moduleType = (ModuleType)cmodule.ModuleType;
			return moduleType == ModuleType.Fazam_Wago;
		}

		/// <summary>
		/// An empty list without a provider; the as cast gives null if the provider returns another
		/// type.
		/// </summary>
		public List<WagoGridMetadata> GetWagoGrids()
		{
			if (!this.pquConnectAttempted)
			{
				this.ConnectToPquInfoProvider();
			}
			if (this.pquInfoProvider == null)
			{
				return new List<WagoGridMetadata>();
			}
			List<WagoGridMetadata> result = this.pquInfoProvider.GetAllWagoGrids() as List<WagoGridMetadata>;
			return result;
		}
		#endregion

		#region inspectra meta
		// Gets all analog signals of module as signal id strings
		public List<string> GetModuleAnalogSignalIds(int moduleNr, bool validOnly)
		{
			// Empty when the module is unknown; with validOnly set, invalid analog signals are
			// skipped.
			List<string> list = new List<string>();
			CModule cmodule = this.FindModule(moduleNr);
			if (cmodule == null)
			{
				return list;
			}
			foreach (CSignal csignal in cmodule.Analog)
			{
				if (!validOnly || csignal.Valid)
				{
					list.Add(csignal.Id.ToString());
				}
			}
			return list;
		}
		#endregion

		/// <summary>
		/// Fills statistics and, when they are not null, the two lists. Under signalLock each
		/// signal counts as text or non-text, with ibadz.ibab summed into ibae or ibad; vectors set
		/// ibab and text channels add to ibac. requestedChannels gets the newest request set's
		/// entries plus a new ibafc per registered module id. Inspectra channels are appended after
		/// signalLock is released, under inspectraLock alone.
		/// </summary>
		public void GetChannelStatistics(List<IChannelInfo2> channels, List<IChannelInfo2> requestedChannels, out ibafj statistics)
		{
			statistics = new ibafj();
			lock (this.signalLock)
			{
				
				statistics.ibaa = 0;
				statistics.ibad = 0L;
				foreach (IChannelInfo2 channel in this.signals)
				{
					if (channels != null)
					{
						channels.Add(channel);
					}
					
					ibadz ibadz = channel as ibadz;
					bool flag = channel is ITextChannelInfo && ((ITextChannelInfo)channel).IsTextChannel;
					if (flag)
					{
						statistics.ibac++;
						if (ibadz != null)
						{
							statistics.ibae += ibadz.ibab;
						}
					}
					else
					{
						statistics.ibaa++;
						if (ibadz != null)
						{
							statistics.ibad += ibadz.ibab;
						}
					}
				}
				
				statistics.ibab = this.vectorChannels.Count;
				if (channels != null)
				{
					foreach (ibafv ibafv in this.vectorChannels.Values)
					{
						channels.Add(ibafv);
					}
				}
				if (this.textChannels != null)
				{
					if (channels != null)
					{
						foreach (ibaep ibaep in this.textChannels.Values)
						{
							channels.Add(ibaep);
						}
					}
					statistics.ibac += this.textChannels.Count;
				}
				if (requestedChannels != null)
				{
					lock (this.requestSets)
					{
						if (this.requestSets.Count > 0)
						{
							requestedChannels.AddRange(this.requestSets[this.requestSets.Count - 1].ibaa);
						}
					}
					lock (this.inspectraModuleIds)
					{
						foreach (int moduleId in this.inspectraModuleIds)
						{
							requestedChannels.Add(new ibafc(moduleId));
						}
					}
				}
			}
			if (channels != null)
			{
				lock (this.inspectraLock)
				{
					foreach (ibafc item in this.inspectraChannels)
					{
						channels.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Replaces any earlier list stored under the same key.
		/// </summary>
		internal void RegisterPendingRemoval(string key, string[] channelIds)
		{
			this.pendingRemovals[key] = channelIds;
		}

		/// <summary>
		/// An unknown key does nothing; otherwise the ids go through ibabo and the key is removed,
		/// so each registration runs once.
		/// </summary>
		internal void ExecutePendingRemoval(string key)
		{
			string[] array;
			if (!this.pendingRemovals.TryGetValue(key, out array))
			{
				return;
			}
			this.ibabo(array);
			this.pendingRemovals.Remove(key);
		}
	}
}
