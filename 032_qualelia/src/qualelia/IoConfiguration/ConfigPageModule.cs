using System.Linq;
namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A module as its page (GenericModuleControl.IoConfigPage) shows it: the module, its links (each with the interface
    /// connection point it is assigned to, ioch) and whether the module itself is what the page edits (IsSelected: false while
    /// the page is shown for one of its links).
    /// </summary>
    internal class ConfigPageModule
    {
        public ConfigPageModule(iocalv module)
        {
            Module = module;
        }

        public iocalv Module { get; private set; }

        public iocals[] Links => Module.Links;

        public bool IsSelected { get; set; }

        /// <summary>The module has no signal (its diagnostic pages have nothing to request).</summary>
        public bool IsEmpty => Links.All(l => l.iocag.Length == 0 && l.iocah.Length == 0);
    }
}
