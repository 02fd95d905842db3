using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>The members the request module page calls on its module.</summary>
    internal static class RequestModuleMembers
    {
        extension(iocagx config)
        {
            /// <summary>The configuration's item of that id (IoDescription.GetIoItemId), null if it has none.</summary>
            public object FindParent(int id) => IoDescription.FindInterface(config, id);
        }

        extension(iocalv module)
        {
            /// <summary>The configuration the module belongs to.</summary>
            public iocagx IoConfig => module.iocc;

            /// <summary>The module's kind.</summary>
            public ModuleType IoModuleType => module.iojn;

            /// <summary>The requested symbols of the module's analog signals (all of them: the analog grid's rows, in its order; Used: the active ones).</summary>
            public System.Array GetAnalogSignals(SignalFilter filter, bool allLinks) => Requested(module, true, filter);

            /// <summary>The requested symbols of the module's digital signals (as GetAnalogSignals).</summary>
            public System.Array GetDigitalSignals(SignalFilter filter, bool allLinks) => Requested(module, false, filter);
        }

        static CSDReqSymbol[] Requested(iocalv module, bool analog, SignalFilter filter)
        {
            var list = new System.Collections.Generic.List<CSDReqSymbol>();
            foreach (iocals link in module.Links)
                foreach (object signal in analog ? (System.Array)link.iocag : link.iocah)
                    if (signal is CSDReqSymbol symbol && (filter != SignalFilter.Used || symbol.Active))
                        list.Add(symbol);
            return list.ToArray();
        }
    }
}
