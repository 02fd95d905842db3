using qualelia.Proxies;

namespace qualelia.Client
{
	/// <summary>
	/// The server's Inspectra calculation information (InspectraInfoProvider) and PQU/Wago information
	/// (PQUInfoProvider, WagoInfoProvider): one provider wrapper per server connection, made when first
	/// asked; a wrapper whose provider failed (its connection was dropped) is made again.
	/// </summary>
	partial class ClientInstanceControl
	{
		private InspectraCalculationInformationProviderWrapper calculationInformation;
		private qualeliaPQUInformationProviderWrapper pquInformation;

		internal CalculationInformationSource _ppm
		{
			get
			{
				ibaau server = Client;
				if (server == null || server.IoManager == null)
					return null;
				if (calculationInformation == null || calculationInformation.m_Provider == null)
					calculationInformation = new InspectraCalculationInformationProviderWrapper(new ClientControl(server, 0), server.IoManager);
				return new CalculationInformationSource(calculationInformation);
			}
		}

		internal qualeliaPQUInformationProviderWrapper PquInformation
		{
			get
			{
				ibaau server = Client;
				if (server == null || server.IoManager == null)
					return null;
				if (pquInformation == null || pquInformation.ownPQUInformationProvider == null)
					pquInformation = new qualeliaPQUInformationProviderWrapper(new qualeliaOpcUAListenerHost(server), server.IoManager);
				return pquInformation;
			}
		}

		/// <summary>The calculation information of the Inspectra module an Inspectra channel id names.</summary>
		internal sealed class CalculationInformationSource
		{
			private readonly InspectraCalculationInformationProviderWrapper provider;

			public CalculationInformationSource(InspectraCalculationInformationProviderWrapper provider)
			{
				this.provider = provider;
			}

			/// <summary>Null for ids that name no Inspectra module.</summary>
			public object GetInspectraCalculationInformation(string id)
			{
				int moduleId;
				if (!cytaRio.Shared.Gui.Data.PdaId.ParseInspectraId(id, out moduleId) || moduleId < 0)
					return null;
				return provider.GetInspectraCalculationInformation(moduleId);
			}
		}
	}
}
