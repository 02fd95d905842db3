using System;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Hands the PQU and Wago queries on to the server's provider. A remoting or channel failure
	/// drops the provider and ends the server connection; the queries then return null.
	/// </summary>
	internal class PQUInformationProviderProxy : IPQUInformationProvider
	{
		internal IPdaServerProxy m_pdaServerProxy;
		public IPQUInformationProvider m_Provider;

		/// <summary>Creates the provider on the server; a failure to reach it is left to the caller.</summary>
		public PQUInformationProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam)
		{
			m_pdaServerProxy = pdaServerProxyParam;
			m_Provider = ioManagerParam.CreatePQUInformationProvider();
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

		/// <summary>Runs one query on the provider; null when it is gone or the call failed.</summary>
		object Query(Func<IPQUInformationProvider, object> query, string what)
		{
			try
			{
				if (m_Provider != null)
					return query(m_Provider);
				qualeliaLogger.DebugFormat("in pqu/wago info proxy: provider is null when getting {0}", what);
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

		public object GetPQUInformation(int moduleNumber)
		{
			return Query(p => p.GetPQUInformation(moduleNumber), "pqu info");
		}

		public object GetWagoInformation(int moduleNumber)
		{
			return Query(p => p.GetWagoInformation(moduleNumber), "wago info");
		}

		public object GetAllPQUGrids()
		{
			return Query(p => p.GetAllPQUGrids(), "all pqu grids");
		}

		public object GetAllWagoGrids()
		{
			return Query(p => p.GetAllWagoGrids(), "all wago grids");
		}
	}
}
