/*
 * Fetches Inspectra calculation information for an id from the client's _ppm member, or null when
 * that member is absent.
 */
using qualelia.Client;
using qualelia.Client.Data;

namespace cytaRio.Client.View;

public class InspectraInfoProvider : IInspectraInfoProvider
{
	private ClientInstanceControl _ici;

	public InspectraInfoProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public object GetInspectraInfo(string id)
	{
		if (_ici._ppm != null)
		{
			return _ici._ppm.GetInspectraCalculationInformation(id);
		}
		return null;
	}
}
