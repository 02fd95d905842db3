using System.Collections.Generic;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Diagnostics
{
    /// <summary>
    /// An EtherNet/IP device of the configuration (Device, an iocem) as the diagnose panels see it: its modules (the
    /// modules on its interface: Modules.List, AllModules), a new module of its configuration (Modules.Create) and
    /// InsertModule, which puts a module on the device's interface (on a point of its own) in the configuration.
    /// </summary>
    public class ENIPDeviceInfo
    {
        public ENIPDeviceInfo(iocem device)
        {
            Device = device;
            Modules = new ModuleList(this);
            iocarg itf = Interface;
            if (device?.iocc != null && itf != null)
                Modules.List.AddRange(device.iocc.ioccm.Where(m => m != device && m.Links.Any(l => l.ioch?.iocax == itf)));
        }

        public iocem Device { get; }

        public ModuleList Modules { get; }

        public IEnumerable<ModuleInfo> AllModules => Modules.List;

        /// <summary>The interface the device's link is on (null: none).</summary>
        iocarg Interface => Device != null && Device.Links.Length > 0 ? Device.Links[0].ioch?.iocax : null;

        /// <summary>Puts the module on the device's interface and into the configuration; false when the device is in none.</summary>
        public bool InsertModule(ModuleInfo module)
        {
            iocagx config = Device?.iocc;
            if (config == null || module == null)
                return false;
            iocarg itf = Interface;
            if (itf != null && module.Links.Length > 0)
            {
                // the interface gets one more input point when the device's modules hold all it has
                if (!itf.iocc.Exists(p => p.iocac.Count == 0))
                    itf.iocc.Add(new iocarf(itf, new PhysId(itf.iocb.InterfaceType, itf.iocb.InterfaceNr, itf.iocc.Count), iocahb.Input));
                itf.iocac(module.Links[0]);
            }
            config.iocz(module);
            return true;
        }

        /// <summary>The device's modules, and new modules of its configuration.</summary>
        public class ModuleList
        {
            readonly ENIPDeviceInfo owner;

            internal ModuleList(ENIPDeviceInfo owner)
            {
                this.owner = owner;
            }

            public List<ModuleInfo> List { get; } = new List<ModuleInfo>();

            /// <summary>A new module of the kind, of the device's configuration (not yet in it); null when the device is in none.</summary>
            public ModuleInfo Create(ModuleType type)
            {
                return owner.Device?.iocc?.iocab(type);
            }
        }
    }
}
