using qualelia.IoConfiguration;

/// <summary>The interface group of a Pro1 device: the module tree offers no unmapping on it.</summary>
public class IocPro1 : iocarg
{
    public IocPro1(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
