using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.Client.IoManager;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A module of a PADU unit as its pages see it: its kind and its links, each listing the
    /// module's configured signals of that link as grid elements (analog inputs first). One view is
    /// kept per configured module.
    /// </summary>
    public class UscModule : ILockableModule
    {
        static readonly ConditionalWeakTable<iocalv, UscModule> views = new ConditionalWeakTable<iocalv, UscModule>();

        /// <summary>The elements of one link of the module.</summary>
        public class UscLink
        {
            public UscLink(NodeElement[] elements)
            {
                NodeElements = elements;
            }

            public NodeElement[] NodeElements { get; }
            public TreeListBase[] Children => NodeElements;
        }

        protected UscModule(iocalv module)
        {
            Module = module;
            List<UscLink> links = new List<UscLink>();
            foreach (iocals link in module.Links)
            {
                List<NodeElement> elements = new List<NodeElement>();
                foreach (iocbap signal in link.iocag)
                    elements.Add(new AnalogInSignalConfiguration(signal));
                foreach (iocbao signal in link.iocah)
                    elements.Add(new GSignalConfiguration(signal));
                links.Add(new UscLink(elements.ToArray()));
            }
            Links = links.ToArray();
        }

        /// <summary>The view of a configured module (null for none).</summary>
        public static UscModule For(iocalv module)
        {
            if (module == null)
                return null;
            return views.GetValue(module, m => m.iojn == ModuleType.PaduS4XSitC81Ch16Diag ? new PaduS4XSitC81Ch16Diag(m) : new UnitConfiguration(m));
        }

        /// <summary>The configured module.</summary>
        public iocalv Module { get; }
        public ModuleType ModuleType => Module.iojn;
        public UscLink[] Links { get; }

        public bool IsLocked => Module.Locked || (Module is iocapd sub && sub.ioca);

        /// <summary>The elements of the links that the grids show (hidden ones left out).</summary>
        public IEnumerable<TreeListBase> GetVisibleLinks(InputTypeMode mode, bool updateGraphic)
        {
            foreach (UscLink link in Links)
                foreach (NodeElement element in link.NodeElements)
                    if (!(element is GSignalConfiguration signal) || !signal.Hidden)
                        yield return element;
        }
    }
}
