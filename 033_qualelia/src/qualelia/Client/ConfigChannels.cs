using qualelia.Client.Data;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	public partial class ClientInstanceControl
	{
		/// <summary>The channels of the connected server's I/O configuration (null while not connected).</summary>
		internal ConfigChannels _lib
		{
			get
			{
				CIoConfig config = _config;
				return config == null ? null : new ConfigChannels(config);
			}
		}
	}

	/// <summary>The channel description of a signal of an I/O configuration, looked up by id (no data reference).</summary>
	internal class ConfigChannels
	{
		private readonly CIoConfig config;

		public ConfigChannels(CIoConfig config)
		{
			this.config = config;
		}

		/// <summary>Null when the configuration has no signal with this id.</summary>
		public IChannel GetChannel(string id)
		{
			CSignal signal = config.Search(id);
			return signal == null ? null : Channel.Create(signal);
		}
	}
}
