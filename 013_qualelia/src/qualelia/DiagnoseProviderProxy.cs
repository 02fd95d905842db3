using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Client-side front of the server's diagnose provider. It advises itself on the remote provider
	/// while local handlers are subscribed and raises the diagnose info to them on the client side.
	/// A remoting or channel failure drops the provider and ends the server connection; every call
	/// then returns its default.
	/// </summary>
	internal class DiagnoseProviderProxy : MarshalByRefObject, IDiagnoseProvider3, IDiagnoseEventHandler
	{
		/// <summary>
		/// The owning connection: the failure handlers call Disconnect(true) on it, and its
		/// RemoteObjectProxy names the security session that commands run in.
		/// </summary>
		internal IPdaServerProxy m_pdaServerProxy;

		/// <summary>The diagnose provider object on the server, null once it is gone.</summary>
		public IDiagnoseProvider m_diagProv;

		/// <summary>
		/// Local multicast of subscribed handlers; null means no subscribers, and that decides when
		/// the remote provider is advised or unadvised.
		/// </summary>
		event DiagnoseInfoEventHandler m_diagnoseInfo;

		/// <summary>
		/// Construction never throws for these two exception types; instead the proxy ends up with
		/// a null provider, and the connection is disconnected before the caller even holds the
		/// object.
		/// </summary>
		public DiagnoseProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			try
			{
				m_diagProv = ioManagerParam.CreateDiagnoseProvider();
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		/// <summary>The remote provider; null when the server did not hand one out.</summary>
		public IDiagnoseProvider DiagnoseProviderComObject
		{
			get { return m_diagProv; }
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			// Clearing the provider before disconnecting makes every later call skip the remote
			// side and return its default.
			m_diagProv = null;
			m_pdaServerProxy.Disconnect(true);
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_diagProv = null;
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>The server keeps this sink as long as it needs it.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region IDiagnoseProvider members

		public void Advise(IDiagnoseEventHandler eventHandler)
		{
			// Only the first local handler makes the server call back; later ones join the local event.
			bool first = m_diagnoseInfo == null;
			// The handler joins even when the provider is null or the remote Advise below fails;
			// it then stays subscribed but receives nothing, and later Advise calls do not retry
			// because the event is no longer empty.
			m_diagnoseInfo += new DiagnoseInfoEventHandler(eventHandler.OnNewDiagnoseInfo);
			try
			{
				if (first && m_diagProv != null)
					m_diagProv.Advise(this);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		public void Unadvise(IDiagnoseEventHandler eventHandler)
		{
			// Removal matches the earlier delegate by method and target. Example with handlers A
			// and B: Advise(A) advises the server, Advise(B) does not, Unadvise(A) leaves B so
			// nothing remote happens, and Unadvise(B) empties the event and unadvises the server.
			m_diagnoseInfo -= new DiagnoseInfoEventHandler(eventHandler.OnNewDiagnoseInfo);
			try
			{
				if (m_diagnoseInfo == null && m_diagProv != null)
					m_diagProv.Unadvise(this);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		public byte[] ReadMemory(int id, int offset, int size)
		{
			try
			{
				if (m_diagProv != null)
					return m_diagProv.ReadMemory(id, offset, size);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// Reached when there is no provider or the read failed; callers get null in both
			// cases.
			return null;
		}

		public void WriteMemory(int id, int offset, byte[] data)
		{
			try
			{
				if (m_diagProv != null)
					m_diagProv.WriteMemory(id, offset, data);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		public string GetLastDriverError()
		{
			try
			{
				if (m_diagProv != null)
					return m_diagProv.GetLastDriverError();
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return null;
		}

		public void ResetProcessor(int id)
		{
			try
			{
				if (m_diagProv != null)
					m_diagProv.ResetProcessor(id);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		public int UpdateTime
		{
			get
			{
				try
				{
					if (m_diagProv != null)
						return m_diagProv.UpdateTime;
				}
				catch (OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch (RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
				// Zero stands for "no provider" as well as for a failed read.
				return 0;
			}
			set
			{
				try
				{
					if (m_diagProv != null)
						m_diagProv.UpdateTime = value;
				}
				catch (OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch (RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
			}
		}

		public void ClearRequests()
		{
			try
			{
				if (m_diagProv != null)
					m_diagProv.ClearRequests();
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
		}

		public int SetRequests(DiagnoseRequest[] requests, int updateTime)
		{
			try
			{
				if (m_diagProv != null)
					return m_diagProv.SetRequests(requests, updateTime);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			// SetRequests reports 0 when the provider is missing or the call failed.
			return 0;
		}

		/// <summary>
		/// Commands can run long on the server (a driver update from the server longest), so they get
		/// their own session time; an older provider without commands returns false.
		/// </summary>
		public bool DoCommand(DiagCommandType command, object commandArgs)
		{
			try
			{
				// A provider that lacks IDiagnoseProvider2 gives null here, so the method returns
				// false without any remote call or disconnect.
				IDiagnoseProvider2 provider = m_diagProv as IDiagnoseProvider2;
				if (provider != null)
				{
					// Example: UpdateDriverFromPda gets 30 minutes, any other command 10 minutes.
					TimeSpan timeout = TimeSpan.FromMinutes(command == DiagCommandType.UpdateDriverFromPda ? 30 : 10);
					// The session parameters, with the longer timeout, apply to the remote call
					// made inside this block.
					using (new SecurityContextKeeper(new SecuritySessionParameters(m_pdaServerProxy.RemoteObjectProxy, SecuritySessionAttributes.None, timeout)))
					{
						return provider.DoCommand(command, commandArgs);
					}
				}
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return false;
		}

		public object DoCommandEx(DiagCommandType command, object commandArgs)
		{
			try
			{
				// A provider that lacks IDiagnoseProvider3 yields null without a remote call.
				IDiagnoseProvider3 provider = m_diagProv as IDiagnoseProvider3;
				if (provider != null)
				{
					// Unlike DoCommand, every command here gets the same 10-minute session, the
					// driver update included.
					using (new SecurityContextKeeper(new SecuritySessionParameters(m_pdaServerProxy.RemoteObjectProxy, SecuritySessionAttributes.None, TimeSpan.FromMinutes(10))))
					{
						return provider.DoCommandEx(command, commandArgs);
					}
				}
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return null;
		}

		#endregion

		/// <summary>Called back by the server; hands the info to the local handlers.</summary>
		public void OnNewDiagnoseInfo(string serverName, int requestId, object[] info)
		{
			// Copying to a local keeps the check and the invocation on the same delegate, even if
			// an Unadvise runs in between.
			DiagnoseInfoEventHandler handler = m_diagnoseInfo;
			if (handler != null)
				handler(serverName, requestId, info);
		}
	}
}
