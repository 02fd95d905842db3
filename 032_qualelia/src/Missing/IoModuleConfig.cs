namespace qualelia.IoConfiguration
{
    /// <summary>The configuration of an I/O module that a module page edits (m_config).</summary>
    public class IoModuleConfig
    {
        /// <summary>The configuration's links: inputs (0) and outputs (1).</summary>
        public iocals[] Links { get; set; } = new iocals[0];

        /// <summary>The configuration can't be edited.</summary>
        public bool IsReadOnly { get; set; }
    }

    /// <summary>The configuration of a Profibus server (sniffer) module, the parent of its slaves' configuration.</summary>
    public class ProfibusServerConfig : IoModuleConfig
    {
        /// <summary>The server runs its Profibus in redundancy mode (the bus number is then edited on module diagnostic rows only).</summary>
        public bool RedundancyMode { get; set; }
    }
}
