using qualelia.Client;
using qualelia.Client.Data;

/// <summary>
/// The client's channel id parser (the IChannelIdParser/IChannelIdParser2 service of ClientViewHost):
/// cytaRio.Data.ChannelIdParser under the obfuscated name, plus the static parses callers reach by
/// their obfuscated names.
/// </summary>
internal class ibafg : cytaRio.Data.ChannelIdParser, IChannelIdParser2
{
	public ibafg(ClientInstanceControl client)
		: base(client)
	{
	}

	/// <summary>Provider of the id: 1 for the history (HD) server, 0 for the acquisition server.</summary>
	public static int ibaa(string id)
	{
		return ParseProviderId(id);
	}

	/// <summary>Kind of channel the id stands for, read from the id alone.</summary>
	public static ChannelType bde(string id)
	{
		return ParseChannelType(id);
	}
}
