using qualelia.IoConfiguration;

// The configuration as the address book pages see it (IIoConfigCopyable): which interface and
// module types it holds, its interfaces by address.
public partial class iocagx : IIoConfigCopyable
{
    iocagx IIoConfigCopyable.IoConfig { get { return this; } }

    object IIoConfigCopyable.GetIoInterface(PhysId id)
    {
        return this.iocf(id);
    }

    /// <summary>True when the configuration has an interface of the type.</summary>
    public bool IsType(PcInterfaceType type)
    {
        return iocd.Exists(i => i.iokf == type);
    }

    /// <summary>True when the configuration has a module of the type.</summary>
    public bool IsType(ModuleType type)
    {
        return modules.Exists(m => m.iojn == type);
    }
}
