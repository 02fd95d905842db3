using System.Collections.Generic;

namespace qualelia.Net
{
	/// <summary>
	/// The client's secured connection to one acquisition server as IoManagerProxy sees it (013's
	/// IPdaServerProxy under the names 033 uses): the security session specification its calls run
	/// in, the licences of the server's Inspectra and PQU options, and the provider proxies handed
	/// out on it, which are released with the connection.
	/// </summary>
	internal class SecureManagerProxy : IPdaServerProxy
	{
		/// <summary>Name of the security session the calls to the server's objects run in.</summary>
		internal readonly string m_pServiceSpecification;

		internal readonly bool m_bInspectraLicencePresent;

		internal readonly bool m_bPQULicencePresent;

		private readonly List<object> m_proxies = new List<object>();

		public SecureManagerProxy(string serviceSpecification, bool inspectraLicencePresent, bool pquLicencePresent)
		{
			m_pServiceSpecification = serviceSpecification;
			m_bInspectraLicencePresent = inspectraLicencePresent;
			m_bPQULicencePresent = pquLicencePresent;
		}

		/// <summary>Raised on the client when the server's I/O configuration changed (IoManagerProxy.Advise subscribes to it).</summary>
		public event IoConfigChangedHandler IoConfigChanged;

		/// <summary>Keeps a provider proxy so it is released with the connection.</summary>
		public void AdviseProvider(object proxy)
		{
			if (proxy == null) return;
			lock (m_proxies)
			{
				if (!m_proxies.Contains(proxy))
					m_proxies.Add(proxy);
			}
		}

		public void DeleteProvider(DiagnoseProviderProxy proxy) { Release(proxy); }

		public void DeleteProvider(IoDataProviderProxy proxy) { Release(proxy); }

		public void DeleteProvider(InspectraDataProviderProxy proxy) { Release(proxy); }

		private void Release(object proxy)
		{
			if (proxy == null) return;
			lock (m_proxies)
				m_proxies.Remove(proxy);
		}

		/// <summary>
		/// Ends the connection: the proxies handed out on it are dropped. connectionDead tells that the
		/// server can no longer be reached (a remoting failure); the proxies are dropped either way.
		/// </summary>
		public void Disconnect(bool connectionDead)
		{
			lock (m_proxies)
				m_proxies.Clear();
		}

		#region IPdaServerProxy
		string IPdaServerProxy.RemoteObjectProxy { get { return m_pServiceSpecification; } }
		bool IPdaServerProxy.SupportsInspectraPro { get { return m_bInspectraLicencePresent; } }
		bool IPdaServerProxy.SupportsPQUPro { get { return m_bPQULicencePresent; } }
		void IPdaServerProxy.AddProxy(object proxy) { AdviseProvider(proxy); }
		void IPdaServerProxy.DeleteDiagnoseProxy(DiagnoseProviderProxy proxy) { DeleteProvider(proxy); }
		void IPdaServerProxy.DeleteAcqDataProxy(IoDataProviderProxy proxy) { DeleteProvider(proxy); }
		void IPdaServerProxy.DeleteInspectraDataProvider(InspectraDataProviderProxy proxy) { DeleteProvider(proxy); }
		#endregion
	}
}
