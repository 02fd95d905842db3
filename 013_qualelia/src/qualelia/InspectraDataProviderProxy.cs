using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Client-side front of the server's Inspectra data provider. It advises itself on the remote
	/// provider while local handlers are subscribed and raises the data to them on the client side.
	/// A remoting or channel failure drops the provider and ends the server connection.
	/// </summary>
	internal class InspectraDataProviderProxy : MarshalByRefObject, IInspectraDataProvider, IInspectraDataEventHandler
	{
		internal IPdaServerProxy m_pdaServerProxy;

		/// <summary>The Inspectra data provider object on the server, null once it is gone.</summary>
		public IInspectraDataProvider m_Provider;

		event NewInspectraDataEventHandler m_newInspectraData;

		/// <summary>Creates the provider on the server; a failure to reach it is left to the caller.</summary>
		public InspectraDataProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			m_Provider = ioManagerParam.CreateInspectraDataProvider();
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			m_Provider = null;
			m_pdaServerProxy.Disconnect(true);
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_Provider = null;
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>The server keeps this sink as long as it needs it.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region IInspectraDataProvider members

		public bool AddInspectraRequests(ref InspectraDataRequest[] requests)
		{
			try
			{
				if (m_Provider != null)
					return m_Provider.AddInspectraRequests(ref requests);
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

		public void RemoveInspectraRequests(InspectraDataRequest[] requests)
		{
			try
			{
				if (m_Provider != null)
					m_Provider.RemoveInspectraRequests(requests);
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

		public void Clear()
		{
			try
			{
				if (m_Provider != null)
					m_Provider.Clear();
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

		public void Advise(IInspectraDataEventHandler eventHandler)
		{
			// Only the first local handler makes the server call back; later ones join the local event.
			bool first = m_newInspectraData == null;
			m_newInspectraData += new NewInspectraDataEventHandler(eventHandler.OnNewInspectraData);
			try
			{
				if (first && m_Provider != null)
					m_Provider.Advise(this);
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

		public void Unadvise(IInspectraDataEventHandler eventHandler)
		{
			m_newInspectraData -= new NewInspectraDataEventHandler(eventHandler.OnNewInspectraData);
			try
			{
				if (m_newInspectraData == null && m_Provider != null)
					m_Provider.Unadvise(this);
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

		#endregion

		/// <summary>Called back by the server; hands the data to the local handlers.</summary>
		public void OnNewInspectraData(string serverName, InspectraDataMessage newData)
		{
			NewInspectraDataEventHandler handler = m_newInspectraData;
			if (handler != null)
				handler(serverName, newData);
		}
	}
}
