namespace qualelia.IoConfiguration
{
    /// <summary>The configuration of an I/O module that a module page edits (m_config).</summary>
    public class IoModuleConfig
    {
        /// <summary>The configuration's links: inputs (0) and outputs (1).</summary>
        public iocals[] Links { get; set; } = new iocals[0];

        /// <summary>The configuration can't be edited.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>The kind of sub-module the configuration is.</summary>
        public ModuleType SubModuleType { get; set; }

        /// <summary>The I/O configuration it belongs to.</summary>
        public iocagx IocConfiguration { get; set; }

        /// <summary>A configuration of the system (not of a user's slaves): its page shows no browsing.</summary>
        public bool IsSystemModule()
        {
            return SubModuleType == ModuleType.CurrentSlaveSystem;
        }
    }

    /// <summary>The configuration of a Profibus server (sniffer) module, the parent of its slaves' configuration.</summary>
    public class ProfibusServerConfig : IoModuleConfig
    {
        /// <summary>The server runs its Profibus in redundancy mode (the bus number is then edited on module diagnostic rows only).</summary>
        public bool RedundancyMode { get; set; }

        /// <summary>The host the server's Profibus is reached at (its slaves' browse forms connect to it).</summary>
        public string IpAddress { get; set; } = "";
    }

    /// <summary>A Profibus server whose output slaves may send default values (per bus).</summary>
    public class ActiveSlavesServerConfig : ProfibusServerConfig
    {
        public bool EnableDefaultValuesOutputBus0 { get; set; }
        public bool EnableDefaultValuesOutputBus1 { get; set; }
    }

    /// <summary>The slaves configuration of one active slave of a bus (the slaves page browses that slave only).</summary>
    public class ActiveSlavesConfig : SlavesConfig
    {
        public int ActiveSlave { get; set; }
    }

    /// <summary>The slaves configuration of a whole bus (the slaves page browses that bus).</summary>
    public class SlavesBusConfig : SlavesConfig
    {
    }
}
