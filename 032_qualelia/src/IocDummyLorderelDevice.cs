using qualelia.IoConfiguration;

/// <summary>A dummy device of the module tree: its state is unknown and it shows the unknown-interface page.</summary>
public class IocDummyLorderelDevice : iocarg
{
    public IocDummyLorderelDevice(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
}
