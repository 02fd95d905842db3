using System.Collections.Generic;
using System.Runtime.CompilerServices;
using cytaRioInterface;
using qualelia.IoConfiguration;

namespace qualelia.Devices.JAMI
{
    /// <summary>
    /// A JAMI interface as its page (qualelia/Devices/JAMI/Gui/JamiInterfaceControl.cs) names it: the configuration's
    /// interface (iocarg), one per interface (Of), its id the interface's address (DbNodeID); its configuration item
    /// (GetIOConfigItem) holds the modules linked to its connection points.
    /// </summary>
    public class JamiDeviceTag
    {
        static readonly ConditionalWeakTable<iocarg, JamiDeviceTag> devices = new ConditionalWeakTable<iocarg, JamiDeviceTag>();

        JamiDeviceTag(iocarg device)
        {
            Device = device;
        }

        /// <summary>The page's device of a configuration interface (null when there is none).</summary>
        public static JamiDeviceTag Of(object device) => device is iocarg itf ? devices.GetValue(itf, d => new JamiDeviceTag(d)) : device as JamiDeviceTag;

        public iocarg Device { get; }

        public PhysId DbNodeID => Device.iocb;

        /// <summary>The configuration item of the device (the page asks for item 0): its modules, each with the block it scans.</summary>
        public IOConfigItem GetIOConfigItem(int index)
        {
            var modules = new List<IOConfigItem>();
            foreach (List<iocarf> points in new[] { Device.iocc, Device.ioce })
                for (int block = 0; block < points.Count; block++)
                    foreach (iocals link in points[block].iocac)
                        if (link.ioca != null)
                            modules.Add(new IOConfigItem(new JamiIOModule(link.ioca, block)));
            return new IOConfigItem(Device) { Modules = modules };
        }
    }
}
