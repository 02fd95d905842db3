/// <summary>The settings of a DAQ interface group.</summary>
public class IocDaqSettings
{
    /// <summary>An example configuration is made for the group (the checked "create example configuration" entry).</summary>
    public bool DaqCreateExample { get; set; }
}
