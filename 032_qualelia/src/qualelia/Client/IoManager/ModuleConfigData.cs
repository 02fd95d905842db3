using qualelia.Address;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The configuration of the module a module page shows (ModuleControl.m_configData), as a data module
    /// page reads it: the module's input and output data of an address area, each from the links of that
    /// direction.
    /// </summary>
    public class ModuleConfigData
    {
        public ModuleConfigData(iocalv module)
        {
            Module = module;
        }

        /// <summary>The module shown (null while none is).</summary>
        public iocalv Module { get; private set; }

        /// <summary>The data of the area that the module reads (its input links); inactive signals only when includeInactive.</summary>
        public iocbap[] GetInputData(ioCAddressArea area, bool includeInactive)
        {
            return GetData(area, iocahb.Input, includeInactive);
        }

        /// <summary>The data of the area that the module writes (its output links); inactive signals only when includeInactive.</summary>
        public iocbap[] GetOutputData(ioCAddressArea area, bool includeInactive)
        {
            return GetData(area, iocahb.Output, includeInactive);
        }

        iocbap[] GetData(ioCAddressArea area, iocahb direction, bool includeInactive)
        {
            if (Module == null)
                return new iocbap[0];
            // Data: the data words, the analog signals of the links of the direction.
            return Module.iocj(direction, includeInactive);
        }
    }
}
