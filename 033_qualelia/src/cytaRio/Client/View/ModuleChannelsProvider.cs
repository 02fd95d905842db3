/*
 * Lists a module's analog signals from the client's I/O configuration, giving an empty list when
 * no configuration is loaded.
 */
using System.Collections.Generic;
using qualelia.Client;
using qualelia.Client.Data;

namespace cytaRio.Client.View;

public class ModuleChannelsProvider : IModuleChannelsProvider
{
	private ClientInstanceControl _ici;

	public ModuleChannelsProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public List<string> GetAnalogChannels(int modnr, bool signalModuleNr)
	{
		if (_ici._config == null)
		{
			return new List<string>();
		}
		return _ici._config.GetAnalogSignals(modnr, signalModuleNr);
	}
}
