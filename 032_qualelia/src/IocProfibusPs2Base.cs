using qualelia.IoConfiguration;

/// <summary>The base of the PROFIBUS PS2 interface groups: the module tree offers their example configuration while they have no modules.</summary>
public class IocProfibusPs2Base : iocarg
{
    public IocProfibusPs2Base(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
