using System.Xml;

/// <summary>
/// A DPMS module (ModuleType.UD9205_20_3X, a redundant bus master, iocry) as its bus page (032 src/DpmsBusControl.cs)
/// reaches it: over the network at its address (IpAddress, by which the server gives its diagnose id), with one bus or,
/// in redundancy mode, two; disabled while the module is. Address and redundancy mode are kept with the module.
/// </summary>
public class DpmsModule : iocry
{
    public string IpAddress { get; set; } = "";

    public bool IsDisabled()
    {
        return !Enabled;
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", IpAddress ?? "");
        w.WriteAttributeString("RedundancyMode", RedundancyMode ? "1" : "0");
    }

    internal override void LoadSettings(XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        RedundancyMode = e.GetAttribute("RedundancyMode") == "1";
    }
}
