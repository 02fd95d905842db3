using qualelia.IoConfiguration;

/// <summary>A DAQ interface group (16 bit): the module tree offers to create its example configuration (IocDaqSettings).</summary>
public class IocDaq16 : iocarg
{
    public IocDaq16(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
