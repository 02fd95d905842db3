using qualelia.IoConfiguration;

/// <summary>A DAQ interface group (14 bit): the module tree offers to create its example configuration (IocDaqSettings).</summary>
public class IocDaq14 : iocarg
{
    public IocDaq14(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
