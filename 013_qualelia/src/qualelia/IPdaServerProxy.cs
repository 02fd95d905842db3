using System;

namespace qualelia
{
	/// <summary>
	/// The client's connection to an acquisition server as the provider proxies see it: it names the
	/// secured session their calls run in, keeps the proxies it hands out, tells which licensed
	/// features the server has and raises the server's configuration changes on the client side.
	/// </summary>
	internal interface IPdaServerProxy
	{
		/// <summary>Name of the secured session the calls to the server's objects run in.</summary>
		string RemoteObjectProxy { get; }

		/// <summary>The server has the Inspectra option (Inspectra data and calculation information).</summary>
		bool SupportsInspectraPro { get; }

		/// <summary>The server has the PQU option.</summary>
		bool SupportsPQUPro { get; }

		/// <summary>Raised on the client when the server's I/O configuration changed.</summary>
		event IoConfigChangedHandler IoConfigChanged;

		/// <summary>Keeps a provider proxy so it is released with the connection.</summary>
		void AddProxy(object proxy);

		void DeleteDiagnoseProxy(DiagnoseProviderProxy proxy);
		void DeleteAcqDataProxy(IoDataProviderProxy proxy);
		void DeleteInspectraDataProvider(InspectraDataProviderProxy proxy);

		/// <summary>Ends the connection; connectionDead tells that the server can no longer be reached.</summary>
		void Disconnect(bool connectionDead);
	}
}
