using qualelia.IoConfiguration;

/// <summary>A DP/CAN interface group: the module tree offers its example configuration while it has no modules.</summary>
public class IocDpcan : iocarg
{
    public IocDpcan(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
