namespace qualelia.IoConfiguration
{
    /// <summary>The configuration of an I/O module that a module page edits (m_config).</summary>
    public class IoModuleConfig
    {
    }

    /// <summary>The configuration of a Profibus server (sniffer) module, the parent of its slaves' configuration.</summary>
    public class ProfibusServerConfig : IoModuleConfig
    {
    }
}
