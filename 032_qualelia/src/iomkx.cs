using qualelia.IoConfiguration;

/// <summary>What a click on a shared module/factory menu item asks for: add (ioma) or replace (iomb).</summary>
public enum iomkw
{
    ioma,
    iomb,
    iomc,
    iomd
}

/// <summary>Tag of a shared module menu item: the module type and what a click asks for.</summary>
public class iomkx
{
    public ModuleType ioma;
    public iomkw iomb;

    public iomkx(ModuleType type)
    {
        this.ioma = type;
    }
}
