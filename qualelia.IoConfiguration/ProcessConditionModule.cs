namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An Inspectra process condition module (ModuleType.InspectraProcessCondition): an Inspectra module like the orbit
    /// module whose filled profile is a process condition profile of its configuration (iocalv.Configuration); the process
    /// condition profile editor fills it again (iofp) after it changed the configuration's profiles.
    /// </summary>
    public class ProcessConditionModule : iocagd
    {
    }
}
