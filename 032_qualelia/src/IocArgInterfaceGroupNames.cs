using System.Linq;
using System.Runtime.CompilerServices;
using qualelia.Controls;
using qualelia.IoConfiguration;

/// <summary>
/// The readable names the module tree's interface group node (IocArgInterfaceGroup, the configuration's PC interface iocarg)
/// calls on the group, its configuration (iocagx) and the configuration's licence (iocg).
/// </summary>
internal static class IocArgInterfaceGroupNames
{
    /// <summary>The settings of a group's own kind, kept per group while the group lives.</summary>
    private static readonly ConditionalWeakTable<iocarg, IocGroupSpecSettings> specSettings = new ConditionalWeakTable<iocarg, IocGroupSpecSettings>();

    extension(iocarg group)
    {
        /// <summary>The interface type of the group (from its physical id).</summary>
        public PcInterfaceType InterfaceType => group.iokf;

        /// <summary>The display name of the group: its type and number unless a name was set.</summary>
        public string InterfaceName => group.ioccz;

        /// <summary>The group holds the links no interface was assigned to.</summary>
        public bool IsUnmappedInterface => group.iokf == PcInterfaceType.Unmapped;

        /// <summary>The group is one of its configuration's interfaces.</summary>
        public bool IsConfigured => group.ioca != null && group.ioca.iocd.Contains(group);

        /// <summary>The configuration the group belongs to.</summary>
        public iocagx IoConfig => group.ioca;

        /// <summary>The settings of the group's own kind (e.g. its DAQ settings).</summary>
        public IocGroupSpecSettings GroupSpecSettings => specSettings.GetValue(group, g => new IocGroupSpecSettings());

        /// <summary>The module types that may be assigned to the group's connection points of the direction (iocarg.iocaa).</summary>
        public IomtreeNodeBase.IoModule.ModuleType[] AllowedModuleTypes(iocahb groupType)
        {
            return group.iocaa(groupType).Select(t => (IomtreeNodeBase.IoModule.ModuleType)t).ToArray();
        }

        /// <summary>
        /// Whether modules are assigned to the group: to its input connection points, with includeOutputs to its output
        /// points too.
        /// </summary>
        public bool HasDeviceModules(bool includeOutputs = false)
        {
            return group.iocc.Any(p => p.iocac.Count > 0) || (includeOutputs && group.ioce.Any(p => p.iocac.Count > 0));
        }
    }

    extension(iocagx config)
    {
        /// <summary>The licence of the configuration, which grants interfaces and module types.</summary>
        public iocg IoCapabilities => config.ioccx;

        /// <summary>The configuration's interface with the address (interface type and number), or null.</summary>
        public iocarg FindInterfaceGroupByPhysId(PhysId physId) => config.iocf(physId);
    }

    extension(iocg licence)
    {
        /// <summary>Whether the licence grants the interface type; noTransfer: only for a limited time (iocg.ioca).</summary>
        public bool CanUseTransferForInterface(PcInterfaceType type, ref bool noTransfer) => licence.ioca(type, ref noTransfer);
    }
}
