using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Hands the Inspectra calculation queries on to the server's provider. A remoting or channel
	/// failure drops the provider and ends the server connection; the queries then return null.
	/// </summary>
	internal class InspectraCalculationInformationProviderProxy : IInspectraCalculationInformationProvider
	{
		internal IPdaServerProxy m_pdaServerProxy;
		public IInspectraCalculationInformationProvider m_Provider;

		/// <summary>Creates the provider on the server; a failure to reach it is left to the caller.</summary>
		public InspectraCalculationInformationProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			m_Provider = ioManagerParam.CreateInspectraCalculationInformationProvider();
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

		public object GetInspectraCalculationInformation(int moduleNumber)
		{
			try
			{
				if (m_Provider != null)
					return m_Provider.GetInspectraCalculationInformation(moduleNumber);
				qualeliaLogger.DebugFormat("in inspectra calculation information proxy: provider is null when getting inspectra calc information");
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

		public object GetMetadata()
		{
			try
			{
				if (m_Provider != null)
					return m_Provider.GetMetadata();
				qualeliaLogger.DebugFormat("in inspectra calculation information proxy: provider is null when getting inspectra metadata");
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
	}
}
