using qualelia.IoConfiguration;

/// <summary>An Ethernet interface group: the module tree offers its example configuration while it has no modules.</summary>
public class IocEthernetBase : iocarg
{
    public IocEthernetBase(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
