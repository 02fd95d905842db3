/// <summary>The settings of an interface group's own kind that the module tree's menu shows.</summary>
public class IocGroupSpecSettings
{
    /// <summary>The settings of a DAQ interface group.</summary>
    public IocDaqSettings DaqSettings { get; } = new IocDaqSettings();
}
