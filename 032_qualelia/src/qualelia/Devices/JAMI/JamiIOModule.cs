using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Devices.JAMI
{
    /// <summary>
    /// A module on a JAMI interface as the interface page reads it: its kind, its outputs (the module's output
    /// links) and the scan block it uses (the number of the interface's connection point it is linked to).
    /// </summary>
    public class JamiIOModule
    {
        public JamiIOModule(iocalv module, int scanBlock)
        {
            Module = module;
            ScanBlock = scanBlock;
        }

        public iocalv Module { get; }

        public ModuleType ModuleType => Module.iojn;

        public int ScanBlock { get; }

        public int GetNumberOfOutputs() => Module.Links.Count(l => l.iocc == iocahb.Output);
    }
}
