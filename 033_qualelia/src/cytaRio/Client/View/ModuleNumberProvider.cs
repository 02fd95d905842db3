/*
 * Extracts a module number from an id string by trying the Inspectra, PQU, Wago and signal id
 * formats in that order; the first format that parses wins, and -1 means none did.
 */
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using cytaRio.Shared.Gui.Data;

namespace cytaRio.Client.View;

public class ModuleNumberProvider : IModuleNumberProvider
{
	private ClientInstanceControl _ici;

	public ModuleNumberProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public int GetModuleNumber(string id)
	{
		if (PdaId.ParseInspectraId(id, out var mod))
		{
			return mod;
		}
		if (PdaId.ParsePQUId(id, out mod))
		{
			return mod;
		}
		if (PdaId.ParseWagoId(id, out mod))
		{
			return mod;
		}
		SignalId sigid = default;
		if (PdaId.ParseSignalId(id, out sigid))
		{
			return (int)sigid.ModuleNr;
		}
		return -1;
	}
}
