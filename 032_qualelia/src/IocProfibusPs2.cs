using qualelia.IoConfiguration;

/// <summary>A PROFIBUS PS2 interface group.</summary>
public class IocProfibusPs2 : IocProfibusPs2Base
{
    public IocProfibusPs2(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
