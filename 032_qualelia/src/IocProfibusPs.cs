using qualelia.IoConfiguration;

/// <summary>A PROFIBUS PS interface group: the module tree offers its example configuration while it has no modules.</summary>
public class IocProfibusPs : iocarg
{
    public IocProfibusPs(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
