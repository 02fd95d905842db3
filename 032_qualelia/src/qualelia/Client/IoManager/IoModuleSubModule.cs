using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A sub-module of a PADU-SIT unit as the reset page sees it: its kind and its links, each
    /// listing the signals it holds now as reset grid entries. One view is kept per configured module.
    /// </summary>
    public class IoModuleSubModule
    {
        static readonly ConditionalWeakTable<iocalv, IoModuleSubModule> views = new ConditionalWeakTable<iocalv, IoModuleSubModule>();

        /// <summary>The entries of one link of the sub-module.</summary>
        public class SubModuleLink
        {
            public SubModuleLink(IoModuleInfoEntry[] connections)
            {
                Connections = connections;
            }

            public IoModuleInfoEntry[] Connections { get; }
        }

        protected IoModuleSubModule(iocalv module)
        {
            Module = module;
        }

        /// <summary>The view of a configured module (null for none): SIT sub-modules as IoModuleSubModuleSit.</summary>
        public static IoModuleSubModule For(iocalv module)
        {
            if (module == null)
                return null;
            return views.GetValue(module, m =>
                m.iojn == ModuleType.SitModule ? new SitModuleSubModule(m)
                : m is iocapd || m.iojn is ModuleType.SitFlex or ModuleType.SitFvs or ModuleType.SitModuleSplitDest or ModuleType.SitModuleSplitSource or ModuleType.SitPadu or ModuleType.SitPaduSurround
                    ? new IoModuleSubModuleSit(m) : new IoModuleSubModule(m));
        }

        /// <summary>The configured module.</summary>
        public iocalv Module { get; }
        public ModuleType ModuleType => Module.iojn;

        /// <summary>The entries of the module's links as they are now.</summary>
        public SubModuleLink[] Links
        {
            get
            {
                List<SubModuleLink> links = new List<SubModuleLink>();
                foreach (iocals link in Module.Links)
                {
                    List<IoModuleInfoEntry> entries = new List<IoModuleInfoEntry>();
                    foreach (iocbap signal in link.iocag)
                        entries.Add(new IoModuleInfoEntry(signal.Id, signal.Name));
                    foreach (iocbao signal in link.iocah)
                        entries.Add(new IoModuleInfoEntry(signal.Id, signal.Name));
                    links.Add(new SubModuleLink(entries.ToArray()));
                }
                return links.ToArray();
            }
        }
    }
}
