/*
 * Builds Inspectra and PQU module ids from a module number through PdaId, without consulting the
 * client instance.
 */
using qualelia.Client;
using qualelia.Client.Data;
using cytaRio.Shared.Gui.Data;

namespace cytaRio.Client.View;

public class ModuleIdProvider : IModuleIdProvider
{
	private ClientInstanceControl _ici;

	public ModuleIdProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public string GetInspectraModuleId(int modnr)
	{
		return PdaId.CreateInspectraId(modnr);
	}

	public string GetPQUId(int modnr)
	{
		return PdaId.CreatePQUId(modnr);
	}
}
