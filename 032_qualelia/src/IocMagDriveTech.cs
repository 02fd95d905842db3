using qualelia.IoConfiguration;

/// <summary>The interface group of a MagDrive technology unit: the module tree offers no unmapping on it.</summary>
public class IocMagDriveTech : iocarg
{
    public IocMagDriveTech(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
