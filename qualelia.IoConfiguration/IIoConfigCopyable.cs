using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A configuration whose address books can be copied: the configuration itself (IoConfig, which
    /// tells whether it holds an interface or module type), its interfaces by address and its modules.
    /// The I/O configuration document iocagx is one.
    /// </summary>
    public interface IIoConfigCopyable
    {
        iocagx IoConfig { get; }
        /// <summary>The interface with the given id, or null when the configuration has none.</summary>
        object GetIoInterface(PhysId id);
        IEnumerable<IoModule> Modules { get; }
    }
}
