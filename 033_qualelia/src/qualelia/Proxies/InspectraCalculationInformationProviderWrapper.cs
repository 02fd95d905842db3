/*
 * Forwards two calls to a calculation-information provider that the IO manager creates, and turns
 * connection failures into null results. An OperationException or RemotingException is logged,
 * disconnects the client and clears the provider. After that, every call only logs and returns
 * null without reaching the provider. Other exceptions are rethrown to the caller.
 */
using Belikov.GenuineChannels;
using qualelia.Client;
using qualelia.Logging;
using System;

namespace qualelia.Proxies
{
	public class InspectraCalculationInformationProviderWrapper : IInspectraCalculationInformationProvider
    {
		protected ClientControl m_oClient;
		public IInspectraCalculationInformationProvider m_Provider;

		public InspectraCalculationInformationProviderWrapper(ClientControl client, IIoManager manager)
		{
			this.m_oClient = client;
			this.m_Provider = manager.CreateInspectraCalculationInformationProvider();
		}

		protected void LogOperationException(OperationException ex)
        {
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			// Nothing in this class recreates the provider, so after a failure the wrapper stays
			// inert.
			m_Provider = null;
		}

		protected void LogRemotingException(System.Runtime.Remoting.RemotingException ex)
        {
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			m_Provider = null;
		}

		public object GetInspectraCalculationInformation(int iSID)
        {
            try
            {
				if (m_Provider != null)
					return m_Provider.GetInspectraCalculationInformation(iSID);

				// A missing provider is only logged, and the method then falls through to return
				// null.
				qualeliaLogger.DebugFormat("in inspectra calculation information wrapper: provider is null when getting inspectra calc information");
			}
			catch (OperationException ex)
            {
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			catch (Exception)
            {
				throw;
            }
			// Null means either no provider or a caught failure, and callers cannot tell the two
			// apart.
			return null;
		}

		public object GetMetadata()
        {
            try
            {
				if (this.m_Provider != null)
					return m_Provider.GetMetadata();

				qualeliaLogger.DebugFormat("in inspectra calculation information wrapper: provider is null when getting inspectra metadata");
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			catch (Exception)
			{
				throw;
			}
			return null;
		}
	}
}
