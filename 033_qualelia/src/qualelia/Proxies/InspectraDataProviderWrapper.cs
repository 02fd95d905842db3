/*
 * Wraps the data provider created by the IO manager, which is built under a named security session
 * tied to this client's ID. Add, remove and clear requests are forwarded to it. An
 * OperationException or RemotingException is logged, disconnects the client and clears the
 * provider, after which these calls do nothing and AddInspectraRequests returns false.
 * Subscription has two paths: AdviseProvider/UnadviseProvider register a handler with the
 * provider, while Advise/Unadvise attach it to the client's OnNewInspectraData event.
 */
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.Security;
using qualelia.Client;
using qualelia.Logging;
using System;
using System.Runtime.Remoting;

namespace qualelia.Proxies
{
	public class InspectraDataProviderWrapper : IInspectraDataProvider
	{
		private SecuritySessionParameters m_ssp;
		protected ClientControl m_oClient;
		public IInspectraDataProvider m_Provider;

		public InspectraDataProviderWrapper(ClientControl client, IIoManager manager)
        {
			this.m_oClient = client;
			// The connection name includes the client ID; for example, ID 7 gives
			// "/InspectraDataConnection/7".
			this.m_ssp = new SecuritySessionParameters(client.m_inspectraNetworkUser, SecuritySessionAttributes.None, TimeSpan.MinValue, GenuineConnectionType.Named, "/InspectraDataConnection/" + client.m_iClientID, TimeSpan.MinValue, string.Empty);
			// The keeper applies these session parameters only while the provider is created
			// inside this using block.
			using (new SecurityContextKeeper(this.m_ssp))
				this.m_Provider = manager.CreateInspectraDataProvider();
		}

        protected void LogOperationException(OperationException ex)
        {
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			m_Provider = null;
		}

		protected void LogRemotingException(System.Runtime.Remoting.RemotingException ex)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", ex.Message, ex.StackTrace);
			m_oClient.Disconnect(true);
			m_Provider = null;
		}

		public void AdviseProvider(IInspectraDataEventHandler inspectraDataEventHandler)
        {
            // No try/catch here, so remoting failures from Advise reach the caller, unlike in the
            // request methods.
            this.m_Provider?.Advise(inspectraDataEventHandler);
        }

		public void UnadviseProvider(IInspectraDataEventHandler inspectraDataEventHandler)
        {
            this.m_Provider?.Unadvise(inspectraDataEventHandler);
        }

		public void Advise(IInspectraDataEventHandler inspectraDataEventHandler)
        {
			this.m_oClient.OnNewInspectraData += new NewInspectraDataEventHandler(inspectraDataEventHandler.OnNewInspectraData);
		}

		public void Unadvise(IInspectraDataEventHandler inspectraDataEventHandler)
        {
			// Removal works with a new delegate because delegates compare equal when target and
			// method match.
			this.m_oClient.OnNewInspectraData -= new NewInspectraDataEventHandler(inspectraDataEventHandler.OnNewInspectraData);
		}

		public void RemoveInspectraRequests(InspectraDataRequest[] requests)
		{
			try
			{
				if (this.m_Provider != null)
					this.m_Provider.RemoveInspectraRequests(requests);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
		}

		public void Clear()
        {
			try
			{
				if (this.m_Provider != null)
					this.m_Provider.Clear();
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
		}

		/// <summary>
		/// The provider may replace the array through ref; on failure or a null provider, the
		/// caller's array is left as passed and false is returned.
		/// </summary>
		public bool AddInspectraRequests(ref InspectraDataRequest[] requests)
        {
            try
            {
				if (this.m_Provider != null)
					return this.m_Provider.AddInspectraRequests(ref requests);
			}
			catch (OperationException ex)
			{
				LogOperationException(ex);
			}
			catch (System.Runtime.Remoting.RemotingException ex)
			{
				LogRemotingException(ex);
			}
			return false;
		}
	}
}
