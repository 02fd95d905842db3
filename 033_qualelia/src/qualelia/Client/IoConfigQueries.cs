using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	/// <summary>
	/// What the client's view providers (ModuleChannelsProvider, PQUInfoProvider, WagoInfoProvider) ask
	/// the server's I/O configuration about a module: looked up by the module number the signal ids carry.
	/// </summary>
	internal static class IoConfigQueries
	{
		public static CModule FindModulebyPosNr(this CIoConfig config, int moduleNr)
		{
			return config.GetModule(moduleNr);
		}

		/// <summary>
		/// The ids of the analog signals of a module: by the module number of the signal ids, or else by
		/// the module's place in the configuration.
		/// </summary>
		public static List<string> GetAnalogSignals(this CIoConfig config, int moduleNr, bool signalModuleNr)
		{
			List<string> ids = new List<string>();
			CModule module = signalModuleNr ? config.GetModule(moduleNr)
				: (moduleNr >= 0 && moduleNr < config.Modules.Length ? config.Modules[moduleNr] : null);
			if (module == null)
				return ids;
			foreach (CSignal signal in module.Analog)
				ids.Add(signal.Id.ToString());
			return ids;
		}

		public static bool IsPQUSignalId(this CIoConfig config, string id)
		{
			CModule module = ModuleOf(config, id);
			return module != null && iocava.ioca((ModuleType)module.ModuleType);
		}

		public static bool IsWagoSignalId(this CIoConfig config, string id)
		{
			CModule module = ModuleOf(config, id);
			return module != null && (ModuleType)module.ModuleType == ModuleType.Fazam_Wago;
		}

		private static CModule ModuleOf(CIoConfig config, string id)
		{
			bool parsed;
			SignalId signalId = SignalId.Parse(id, out parsed, true);
			return parsed ? config.GetModule((int)signalId.ModuleNr) : null;
		}
	}
}
