using qualelia.IoConfiguration;

/// <summary>A PROFIBUS DP interface group (100): the module tree offers its example configuration while it has no modules.</summary>
public class IocProfibusDp_100 : iocarg
{
    public IocProfibusDp_100(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
