using qualelia.IoConfiguration;

/// <summary>The interface group of a PC working as PROFIBUS DP slave: the module tree offers no unmapping on it.</summary>
public class IocPcDpSlave : iocarg
{
    public IocPcDpSlave(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
