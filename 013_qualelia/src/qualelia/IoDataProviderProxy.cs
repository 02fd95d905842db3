using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Client-side front of the server's I/O data provider. It advises itself on the remote provider
	/// while local handlers are subscribed and raises the data to them on the client side. A remoting
	/// or channel failure drops the provider and ends the server connection.
	/// </summary>
	internal class IoDataProviderProxy : MarshalByRefObject, IIoDataProvider, IIoDataEventHandler
	{
		internal IPdaServerProxy m_pdaServerProxy;

		/// <summary>The I/O data provider object on the server, null once it is gone.</summary>
		public IIoDataProvider m_ioDataProv;

		event NewIoDataEventHandler m_newIoData;

		/// <summary>
		/// Creates the provider on the server; a failure to reach it is left to the caller.
		/// </summary>
		/// <param name="maxTimeInSubBuffer">How long the server collects data before it sends them.</param>
		public IoDataProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam, TimeSpan maxTimeInSubBuffer)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			m_ioDataProv = ioManagerParam.CreateIoDataProvider(maxTimeInSubBuffer);
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			m_ioDataProv = null;
			m_pdaServerProxy.Disconnect(true);
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_ioDataProv = null;
			m_pdaServerProxy.Disconnect(true);
		}

		/// <summary>The server keeps this sink as long as it needs it.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region IIoDataProvider members

		public TimeSpan UpdateTime
		{
			get
			{
				try
				{
					if (m_ioDataProv != null)
						return m_ioDataProv.UpdateTime;
				}
				catch (OperationException operationException)
				{
					OnOperationException(operationException);
				}
				catch (RemotingException remotingException)
				{
					OnRemotingException(remotingException);
				}
				return TimeSpan.Zero;
			}
		}

		public int AddChannels(ref SignalRequest[] requests)
		{
			try
			{
				if (m_ioDataProv != null)
					return m_ioDataProv.AddChannels(ref requests);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return -1;
		}

		public int RemoveChannels(SignalRequest[] requests)
		{
			try
			{
				if (m_ioDataProv != null)
					return m_ioDataProv.RemoveChannels(requests);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return -1;
		}

		public void Clear()
		{
			try
			{
				if (m_ioDataProv != null)
					m_ioDataProv.Clear();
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

		public void Advise(IIoDataEventHandler eventHandler)
		{
			// Only the first local handler makes the server call back; later ones join the local event.
			bool first = m_newIoData == null;
			m_newIoData += new NewIoDataEventHandler(eventHandler.OnNewIoData);
			try
			{
				if (first && m_ioDataProv != null)
					m_ioDataProv.Advise(this);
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

		public void Unadvise(IIoDataEventHandler eventHandler)
		{
			m_newIoData -= new NewIoDataEventHandler(eventHandler.OnNewIoData);
			try
			{
				if (m_newIoData == null && m_ioDataProv != null)
					m_ioDataProv.Unadvise(this);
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
		public void OnNewIoData(string serverName, IoDataMessage newData)
		{
			NewIoDataEventHandler handler = m_newIoData;
			if (handler != null)
				handler(serverName, newData);
		}
	}
}
