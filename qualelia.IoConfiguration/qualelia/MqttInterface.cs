using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The MQTT interface (032 qualelia/Plugins/MqttInterfaceControl.cs edits it): whether inaccessible data is
    /// allowed, kept as an attribute of the interface's element (iocarg.Save); m_provider is the interface's
    /// address, the provider its page's grid is updated for; GetDevices lists its MQTT modules.
    /// </summary>
    public class MqttInterfaceConfig : iocarg
    {
        public MqttInterfaceConfig(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public bool AllowInaccessible { get; set; }

        public PhysId m_provider => iocb;

        /// <summary>The modules linked to the interface's connection points (it has one bus, 0).</summary>
        public DeviceList GetDevices(int bus)
        {
            var list = new DeviceList();
            if (bus == 0)
                list.devices.AddRange(iocc.Concat(ioce).SelectMany(p => p.iocac).Select(l => l.ioca).Where(m => m != null).Distinct().Select(m => new Device(m)));
            return list;
        }

        internal override void SaveSettings(XmlWriter w) => w.WriteAttributeString("AllowInaccessible", AllowInaccessible ? "1" : "0");

        internal override void LoadSettings(XmlElement e) => AllowInaccessible = e.GetAttribute("AllowInaccessible") == "1";

        /// <summary>The modules of a bus of the interface.</summary>
        public class DeviceList
        {
            public readonly List<Device> devices = new List<Device>();
        }

        /// <summary>A module of the interface: its configuration (the module object).</summary>
        public class Device
        {
            public readonly object configData;

            public Device(object module)
            {
                configData = module;
            }
        }
    }
}

namespace qualelia.Plugins
{
    /// <summary>An MQTT module (its link iocmf): the MQTT interface page finds it by its number.</summary>
    public class CMqttModule : iocalv
    {
    }
}
