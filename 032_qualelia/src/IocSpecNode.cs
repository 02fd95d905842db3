using qualelia.IoConfiguration;

/// <summary>An interface group of a special node kind: the module tree offers no unmapping on it.</summary>
public class IocSpecNode : iocarg
{
    public IocSpecNode(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
