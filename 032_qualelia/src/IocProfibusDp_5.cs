using qualelia.IoConfiguration;

/// <summary>A PROFIBUS DP interface group (5): the module tree offers its example configuration while it has no modules.</summary>
public class IocProfibusDp_5 : iocarg
{
    public IocProfibusDp_5(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
