/*
 * Answers PQU questions from the client's I/O configuration and PQU information, returning null or
 * false whenever the client, configuration or looked-up module is missing.
 */
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.IoConfiguration;

namespace cytaRio.Client.View;

public class PQUInfoProvider : IPQUInfoProvider
{
	private ClientInstanceControl _ici;

	public PQUInfoProvider(ClientInstanceControl ici)
	{
		_ici = ici;
	}

	public object GetPQUInfo(int modnr)
	{
		if (_ici._config != null)
		{
			// Also null when the client has no PQU information object.
			return _ici.PquInformation?.GetPQUInformation(modnr);
		}
		return null;
	}

	public object GetAllPQUGrids()
	{
		if (_ici._config != null)
		{
			return _ici.PquInformation?.GetAllPQUGrids();
		}
		return null;
	}

	public bool IsPQUSignalId(string id)
	{
		if (_ici._config == null)
		{
			return false;
		}
		return _ici._config.IsPQUSignalId(id);
	}

	public bool IsPQUSpectrumModule(int modnr)
	{
		if (_ici == null)
		{
			return false;
		}
		if (_ici._config == null)
		{
			return false;
		}
		// The module is found by position number and classified by comparing its ModuleType with a
		// fixed code; the two checks below differ only in that code.
		CModule module2 = _ici._config.FindModulebyPosNr(modnr);
		if (module2 == null)
		{
			return false;
		}
		return module2.ModuleType == 236;
	}

	public bool IsPQUCPUModule(int modnr)
	{
		if (_ici == null)
		{
			return false;
		}
		if (_ici._config == null)
		{
			return false;
		}
		CModule module2 = _ici._config.FindModulebyPosNr(modnr);
		if (module2 == null)
		{
			return false;
		}
		return module2.ModuleType == 232;
	}

	public bool IsStandardModule(int modnr)
	{
		if (_ici == null)
		{
			return false;
		}
		if (_ici._config == null)
		{
			return false;
		}
		CModule module2 = _ici._config.FindModulebyPosNr(modnr);
		if (module2 == null)
		{
			return false;
		}
		return module2.ModuleType == 248;
	}
}
