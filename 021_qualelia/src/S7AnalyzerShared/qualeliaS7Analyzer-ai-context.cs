/*
 * Hosts a per-session WCF proxy through which a single remote host registers PLC device
 * connections, sets up batched read requests in unmanaged memory and tears them down again. A
 * process-wide CStatusManager decides which host owns the proxy, tracks the devices that have
 * requests and raises NotifyChange for every state change. Connect asks TryToConnect, captures the
 * session channel and hooks its Faulted and Closed events. ProxySetupRequest is refused in the
 * Disconnected and PLC_Offline states, and PLC_Offline is the state Connect leaves behind.
 * Disconnect, or any channel fault or close, runs InternalDisconnect under one static lock, which
 * ends the optimized read, closes the device and calls ReportDisconnect.
 */
#pragma warning disable

namespace qualelia.S7AnalyzerShared
{
	/// <summary>
	/// Static facade that forwards every call to one shared GenericLocalizer built over this
	/// assembly's "AGLinkResources" resources.
	/// </summary>
	internal class AGLinkLocalizer
	{
		private static global::qualelia.Utility.GenericLocalizer localizer = 
			new global::qualelia.Utility.GenericLocalizer(typeof(AGLinkLocalizer).Assembly, "AGLinkResources");

		public static string GetString(string id)
		{
			return localizer.GetString(id);
		}
		
		public static string Format(string fmt, 
			params object[] args)
		{
			return localizer.Format(fmt, args);
		}
		
		public static string Format(string fmt, object obj1, object obj2, 
			object obj3)
		{
			return localizer.Format(fmt, obj1, obj2, obj3);
		}
		
		public static string Format(string fmt, object obj1, object obj2)
		{
			return localizer.Format(fmt, obj1, obj2);
		}
		
		public static string Format(string fmt, object obj1)
		{
			return localizer.Format(fmt, obj1);
		}
		
		/// <summary>
		/// The caller's ref argument is passed on as an out argument, so its value is replaced by
		/// whatever the localizer assigns, even when the lookup fails.
		/// </summary>
		public static bool TryGetString(string id, ref string resStr)
		{
			return localizer.TryGetString(id, out resStr);
		}
	}
}

namespace qualelia.S7AnaProxy
{
	public class ProxyInfo
	{
		public static string GetDirectory()
		{
			try
			{
				// Backslash separators are appended to the local application data folder, so the
				// path is Windows-shaped.
				return global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.LocalApplicationData) + "\\qualelia\\cytaRio\\S7Proxy";
			}
			catch (global::System.Exception)
			{
			}
			// "?" is returned when the folder lookup throws, and callers receive it as if it were
			// a directory path.
			return "?";
		}
	}
	
	[global::System.ServiceModel.ServiceBehavior(
		UseSynchronizationContext = false, 
		InstanceContextMode = global::System.ServiceModel.InstanceContextMode.PerSession, 
		ConcurrencyMode = global::System.ServiceModel.ConcurrencyMode.Single)]
	public unsafe partial class CProxyData : 
		global::System.IDisposable, 
		IS7AnaDataProxy
	{
		/// <summary>
		/// Static, so it serializes InternalDisconnect's native calls across all sessions, not just
		/// within one instance.
		/// </summary>
		private static object agLinkLock = new object();

		private int connNr;
		private int nRequests;
		/// <summary>
		/// Moves from Disconnected to PLC_Offline in Connect and to RequestOK in ProxySetupRequest.
		/// InternalDisconnect returns it to Disconnected.
		/// </summary>
		private RequestStatus reqStatus;
		private int deviceNr;
		private global::System.ServiceModel.IContextChannel channel;
		private int totalSize;
		private string modName;
		private byte[] managedBuffer;
		private int[] errorCodes;
		/// <summary>
		/// Unmanaged array of nRequests 20-byte records, freed by FreeBuffers or rebuilt by each
		/// successful ProxySetupRequest.
		/// </summary>
		private global::tagDATA_RW40* dataBlocks;
		/// <summary>
		/// Unmanaged data area of totalSize bytes that each record in dataBlocks points into.
		/// </summary>
		private sbyte* buffer;
		/// <summary>
		/// A nonzero value is an open optimized-read handle, ended with AGL_EndOptReadMixEx before
		/// reuse or on disconnect.
		/// </summary>
		private int hOptRead;

		public CProxyData()
		{
			connNr = -1;
			deviceNr = -1;
			buffer = null;
			dataBlocks = null;
			channel = null;
			reqStatus = RequestStatus.Disconnected;
			hOptRead = 0;
		}

		/// <summary>
		/// Frees only the unmanaged buffers. Disconnect state is not touched from the finalizer.
		/// </summary>
		~CProxyData()
		{
			Dispose(false);
		}

		private void FreeBuffers()
		{
			if (buffer != null)
			{
				global::System.Runtime.InteropServices.Marshal.FreeHGlobal((global::System.IntPtr)buffer);
				buffer = null;
			}
			if (dataBlocks != null)
			{
				global::System.Runtime.InteropServices.Marshal.FreeHGlobal((global::System.IntPtr)dataBlocks);
				dataBlocks = null;
			}
		}
		
		/// <summary>
		/// Returns true without asking the manager again when this session is already connected.
		/// Otherwise, on a grant it records the device and subscribes to the current call's
		/// channel.
		/// </summary>
		public virtual bool Connect(int deviceNr, string hostName)
		{
			if (reqStatus != RequestStatus.Disconnected)
			{
				return true;
			}
			try
			{
				bool granted = CStatusManager.Instance.TryToConnect(deviceNr, hostName);
				global::qualelia.Logging.qualeliaLogger.DebugFormat("Connection attempt from host {0}: {1}", hostName, granted ? "granted" : "refused");
				if (!granted)
				{
					return false;
				}
				reqStatus = RequestStatus.PLC_Offline;
				this.deviceNr = deviceNr;
				// OperationContext.Current exists only while a service operation is running, so
				// the channel can only be captured here.
				channel = global::System.ServiceModel.OperationContext.Current.Channel;
				channel.Faulted += OnFaulted;
				channel.Closed += OnClosed;
				return true;
			}
			catch (global::System.Exception)
			{
				// Unhooks the events only if the channel was captured before the exception, then
				// falls through to return false.
				if (channel != null)
				{
					channel.Faulted -= OnFaulted;
					channel.Closed -= OnClosed;
				}
			}
			return false;
		}
		
		public virtual void Disconnect()
		{
			InternalDisconnect(false);
		}
		
		public virtual void Ping()
		{
		}
		
		public virtual bool ProxySetupRequest(string moduleName, 
			AGLinkRequestBlock[] requests, int totalSize)
		{
			RequestStatus status = reqStatus;
			if (status == RequestStatus.Disconnected || status == RequestStatus.PLC_Offline)
			{
				return false;
			}
			if (requests.Length < 1 || totalSize <= 0)
			{
				return false;
			}
			for (int index = 0; index < requests.Length; index++)
			{
				AGLinkRequestBlock request = requests[index];
				long position = (long)request.BufferPosition;
				// Each block must lie inside the buffer, and the long arithmetic keeps the sum
				// from wrapping. With totalSize 100, position 90 and OpAnz 10 reaches exactly 100
				// and passes, while OpAnz 20 reaches 110 and rejects the whole setup.
				if (position < 0 || position + (ushort)request.OpAnz > totalSize)
				{
					return false;
				}
			}

			// Old buffers are released only after every block has validated, so a rejected setup
			// leaves the previous one in place.
			if (buffer != null)
			{
				global::System.Runtime.InteropServices.Marshal.FreeHGlobal((global::System.IntPtr)buffer);
				buffer = null;
			}
			if (dataBlocks != null)
			{
				global::System.Runtime.InteropServices.Marshal.FreeHGlobal((global::System.IntPtr)dataBlocks);
				dataBlocks = null;
			}
			if (hOptRead != 0)
			{
				AGL_EndOptReadMixEx(hOptRead);
				hOptRead = 0;
			}

			modName = moduleName;
			nRequests = requests.Length;
			// Each record takes 20 bytes, so for example 3 requests allocate 60 bytes.
			dataBlocks = (global::tagDATA_RW40*)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(nRequests * 20);
			this.totalSize = totalSize;
			buffer = (sbyte*)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(totalSize);

			for (int index = 0; index < nRequests; index++)
			{
				AGLinkRequestBlock request = requests[index];
				// Layout per record: five ushort fields at offsets 0, 2, 4, 6 and 8, bytes 10 to
				// 15 not written here, and a 32-bit address into buffer at offset 16.
				byte* block = (byte*)dataBlocks + index * 20;
				*(ushort*)block = (ushort)request.OpArea;
				*(ushort*)(block + 2) = (ushort)request.OpType;
				*(ushort*)(block + 4) = (ushort)request.OpAnz;
				*(ushort*)(block + 6) = (ushort)request.DBNr;
				*(ushort*)(block + 8) = (ushort)request.Offset;
				*(int*)(block + 16) = (int)(buffer + request.BufferPosition);
			}

			// The managed copy and the per-request error array are resized to match the new setup.
			managedBuffer = new byte[totalSize];
			errorCodes = new int[nRequests];

			CDiagnoseInfo info = new CDiagnoseInfo();
			info.ModuleName = modName;
			info.TotalSize = this.totalSize;
			// The status is set to RequestOK before the manager is told, so a NotifyChange handler
			// sees this session as ready.
			reqStatus = RequestStatus.RequestOK;
			CStatusManager.Instance.ReportRequest(deviceNr, info);
			return true;
		}

		private void OnFaulted(object sender, global::System.EventArgs e)
		{
			OnChannelError(true);
		}

		private void OnClosed(object sender, global::System.EventArgs e)
		{
			OnChannelError(false);
		}

		/// <summary>
		/// Disconnects first so the manager is updated before the channel is torn down. Unhooking
		/// the events before Close stops the Closed event that Close raises from re-entering this
		/// method.
		/// </summary>
		private void OnChannelError(bool bFaulted)
		{
			InternalDisconnect(bFaulted);
			try
			{
				if (channel != null)
				{
					channel.Faulted -= OnFaulted;
					channel.Closed -= OnClosed;
					try
					{
						// An open channel gets a graceful close with a 5-second timeout. Any other
						// state, or a failed close, falls back to Abort.
						if (channel.State == global::System.ServiceModel.CommunicationState.Opened)
						{
							try
							{
								((global::System.ServiceModel.ICommunicationObject)channel).Close(global::System.TimeSpan.FromSeconds(5d));
							}
							catch (global::System.Exception ex)
							{
								global::qualelia.Logging.qualeliaLogger.DebugFormat("Error calling disconnect on management object {0}", ex.ToString());
								channel.Abort();
							}
						}
						else
						{
							channel.Abort();
						}
					}
					catch (global::System.Exception ex)
					{
						global::qualelia.Logging.qualeliaLogger.DebugFormat("ICommunicationObject close failed with error {0}", ex.ToString());
						channel.Abort();
					}
					channel = null;
				}
			}
			catch (global::System.Exception ex)
			{
				global::qualelia.Logging.qualeliaLogger.DebugFormat("Global error when disconnecting server {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Calling this twice does no extra work because of the status check. The device-level
		/// disconnect runs only once the status has moved past PLC_Offline. bError picks warning or
		/// info logging in ReportDisconnect.
		/// </summary>
		private void InternalDisconnect(bool bError)
		{
			if (reqStatus != RequestStatus.Disconnected)
			{
				using (new global::qualelia.Utility.CLock(agLinkLock))
				{
					if (hOptRead != 0)
					{
						AGL_EndOptReadMixEx(hOptRead);
						hOptRead = 0;
					}
					if (reqStatus != RequestStatus.PLC_Offline)
					{
						global::qualelia.S7AnalyzerShared.CS7AnalyzerShared.Disconnect(deviceNr, connNr, true, true);
					}
					CStatusManager.Instance.ReportDisconnect(deviceNr, bError);
					reqStatus = RequestStatus.Disconnected;
				}
			}
		}

		/// <summary>
		/// Releases unmanaged buffers only. The session is ended through Disconnect or the channel
		/// events.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			FreeBuffers();
		}

		public void Dispose()
		{
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
	}
	
	/// <summary>
	/// Per-device summary of the last setup, stored by CStatusManager and returned by GetDiagInfo.
	/// </summary>
	public class CDiagnoseInfo
	{
		private int totalSize;
		private string moduleName;

		public CDiagnoseInfo()
		{
		}
		
		public int TotalSize
		{
			get
			{
				return totalSize;
			}
			set
			{
				totalSize = value;
			}
		}
		
		public string ModuleName
		{
			get
			{
				return moduleName;
			}
			set
			{
				moduleName = value;
			}
		}
	}
}

namespace qualelia.Utility
{
	/// <summary>
	/// Same forwarding pattern as AGLinkLocalizer, but over this assembly's proxy resource set.
	/// </summary>
	internal class Localizer
	{
		private static GenericLocalizer localizer = 
			new GenericLocalizer(typeof(Localizer).Assembly, "obsaLor.S7AnaProxyResources");

		public static string GetString(string id)
		{
			return localizer.GetString(id);
		}
		
		public static string Format(string fmt, 
			params object[] args)
		{
			return localizer.Format(fmt, args);
		}
		
		public static string Format(string fmt, object obj1, object obj2, 
			object obj3)
		{
			return localizer.Format(fmt, obj1, obj2, obj3);
		}
		
		public static string Format(string fmt, object obj1, object obj2)
		{
			return localizer.Format(fmt, obj1, obj2);
		}
		
		public static string Format(string fmt, object obj1)
		{
			return localizer.Format(fmt, obj1);
		}
		
		public static bool TryGetString(string id, ref string resStr)
		{
			return localizer.TryGetString(id, out resStr);
		}
	}
}

namespace qualelia.S7AnaProxy
{
	/// <summary>
	/// Lazily created singleton. Its constructor initializes AGLink with the proxy directory, so
	/// the first Instance access triggers that initialization.
	/// </summary>
	public class CStatusManager
	{
		private static CStatusManager instance;
		/// <summary>
		/// Guards devices, connectedHostName and the status changes made inside the locked
		/// sections.
		/// </summary>
		private object connLock;
		private ManagerStatus mngStatus;
		/// <summary>
		/// An empty string means no host currently owns the proxy.
		/// </summary>
		private string connectedHostName;
		private global::System.Collections.Generic.Dictionary<int, global::qualelia.S7AnaProxy.CDiagnoseInfo> devices;

		private CStatusManager()
		{
			connLock = new object();
			connectedHostName = "";
			devices = new global::System.Collections.Generic.Dictionary<int, global::qualelia.S7AnaProxy.CDiagnoseInfo>();
			mngStatus = ManagerStatus.Unloaded;
			global::qualelia.S7AnalyzerShared.CS7AnalyzerShared.InitializeAGLink(ProxyInfo.GetDirectory());
		}

		public static CStatusManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new CStatusManager();
				}
				return instance;
			}
		}
		
		public string ConnectedHost
		{
			get
			{
				return connectedHostName;
			}
		}
		
		public int NumberOfConnections
		{
			get
			{
				using (new global::qualelia.Utility.CLock(connLock))
				{
					return devices.Count;
				}
			}
		}
		
		public ManagerStatus Status
		{
			get
			{
				return mngStatus;
			}
		}
		
		public event global::System.EventHandler NotifyChange;
		
		/// <summary>
		/// The first host claims the proxy, and the same host may then connect further devices. For
		/// example, after host A connects device 1, host B is refused, while host A connecting
		/// device 2 succeeds.
		/// </summary>
		public bool TryToConnect(int deviceNr, string hostName)
		{
			if (string.IsNullOrEmpty(hostName))
			{
				return false;
			}
			using (new global::qualelia.Utility.CLock(connLock))
			{
				if (string.IsNullOrEmpty(connectedHostName))
				{
					connectedHostName = hostName;
				}
				else if (connectedHostName != hostName)
				{
					return false;
				}
				global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Utility.Localizer.Format("LogDeviceConnected", deviceNr, connectedHostName));
				global::System.EventHandler handler = NotifyChange;
				if (handler != null)
				{
					handler(this, global::System.EventArgs.Empty);
				}
				return true;
			}
		}
		
		public void ReportRequest(int deviceNr, 
			global::qualelia.S7AnaProxy.CDiagnoseInfo reqInfo)
		{
			using (new global::qualelia.Utility.CLock(connLock))
			{
				// A repeated setup replaces the entry, so the count reflects devices rather than
				// requests.
				if (devices.ContainsKey(deviceNr))
				{
					devices[deviceNr] = reqInfo;
				}
				else
				{
					devices.Add(deviceNr, reqInfo);
				}
				mngStatus = ManagerStatus.Running;
				global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Logging.Level.Info, global::qualelia.Utility.Localizer.Format("LogRequest", deviceNr, reqInfo.ModuleName, reqInfo.TotalSize));
				global::System.EventHandler handler = NotifyChange;
				if (handler != null)
				{
					handler(this, global::System.EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// hostName is captured before any clearing, so the log names the host that just left.
		/// </summary>
		public void ReportDisconnect(int deviceNr, bool bError)
		{
			using (new global::qualelia.Utility.CLock(connLock))
			{
				string hostName = connectedHostName;
				if (devices.ContainsKey(deviceNr))
				{
					devices.Remove(deviceNr);
					if (devices.Count == 0)
					{
						connectedHostName = "";
						mngStatus = ManagerStatus.Waiting;
					}
				}
				// Also frees the host slot when the device never reported a request. For example,
				// if a host connects device 3 and drops before setup, another host may connect
				// afterwards.
				if (devices.Count == 0)
				{
					connectedHostName = "";
				}
				if (bError)
				{
					global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Logging.Level.Warning, global::qualelia.Utility.Localizer.Format("LogDeviceAborted", deviceNr, hostName));
				}
				else
				{
					global::qualelia.Logging.qualeliaLogger.Log(global::qualelia.Logging.Level.Info, global::qualelia.Utility.Localizer.Format("LogDeviceDisconnected", deviceNr, hostName));
				}
				global::System.EventHandler handler = NotifyChange;
				if (handler != null)
				{
					handler(this, global::System.EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// If the WCF start on the given port fails, the status stays unchanged and false is
		/// returned.
		/// </summary>
		public bool Initialize(int wcfPort)
		{
			if (!CWcfManager.Initialize(wcfPort))
			{
				return false;
			}
			mngStatus = ManagerStatus.Waiting;
			global::System.EventHandler handler = NotifyChange;
			if (handler != null)
			{
				handler(this, global::System.EventArgs.Empty);
			}
			return true;
		}
		
		/// <summary>
		/// Unloading is announced before WCF stops. The state is then cleared under the lock and
		/// Unloaded is announced.
		/// </summary>
		public void Deinitialize()
		{
			mngStatus = ManagerStatus.Unloading;
			global::System.EventHandler handler = NotifyChange;
			if (handler != null)
			{
				handler(this, global::System.EventArgs.Empty);
			}
			CWcfManager.Uninitialize();
			using (new global::qualelia.Utility.CLock(connLock))
			{
				connectedHostName = "";
				devices.Clear();
				mngStatus = ManagerStatus.Unloaded;
				handler = NotifyChange;
				if (handler != null)
				{
					handler(this, global::System.EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Returns a new list so callers can enumerate it without holding the lock. The entries are
		/// the stored objects themselves.
		/// </summary>
		public global::System.Collections.Generic.List<global::qualelia.S7AnaProxy.CDiagnoseInfo> GetDiagInfo()
		{
			using (new global::qualelia.Utility.CLock(connLock))
			{
				return new global::System.Collections.Generic.List<global::qualelia.S7AnaProxy.CDiagnoseInfo>(devices.Values);
			}
		}
	}
}

#pragma warning restore
