/*
 * Looks up channels through the client's _lib member; the display name falls back to an empty
 * string when the channel or its name is null.
 */
using qualelia.Client;
using qualelia.Client.Data;

namespace cytaRio.Client.View;

internal class ChannelPropertiesProvider : IChannelPropertiesProvider
{
	private ClientInstanceControl _ici;

	public ChannelPropertiesProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public IChannel GetChannel(string id)
	{
		if (_ici._lib != null)
		{
			return _ici._lib.GetChannel(id);
		}
		return null;
	}

	public string GetDisplayName(string id)
	{
		IChannel chn = GetChannel(id);
		return chn?.Name ?? "";
	}
}
