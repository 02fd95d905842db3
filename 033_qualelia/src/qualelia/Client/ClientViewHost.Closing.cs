using qualelia.Client.Data;

namespace qualelia.Client
{
	internal partial class ClientViewHost
	{
		/// <summary>
		/// Closes what the services hold (the data writer and the docking service). It can be called
		/// again: the writer entry is gone after the first call, so nothing is released twice.
		/// </summary>
		public void CloseAll()
		{
			if (services.ContainsKey(typeof(IChannelDataWriter).ToString()))
				ReleaseServices();
		}

		/// <summary>
		/// Detaches the host from its client: views that still hold it can no longer add or remove
		/// references and get no services.
		/// </summary>
		public void Detach()
		{
			BlockReferences();
			services.Clear();
		}
	}
}
