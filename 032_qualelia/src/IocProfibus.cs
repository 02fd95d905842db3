using qualelia.IoConfiguration;

/// <summary>A PROFIBUS interface group: the module tree offers its example configuration while it has no modules.</summary>
public class IocProfibus : iocarg
{
    public IocProfibus(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
