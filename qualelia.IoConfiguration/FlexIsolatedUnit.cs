/// <summary>
/// A stand-alone FLEX unit (ModuleType.iQ550Isolated): a network device of its own, reached at its IP address
/// (kept as an attribute of the module's element) on the FLEX service port; the FLEX module page reads its
/// configuration from there.
/// </summary>
public class FlexIsolatedUnit : iocvq
{
    internal override void SaveSettings(System.Xml.XmlWriter w) => w.WriteAttributeString("IpAddress", IpAddress ?? "");

    internal override void LoadSettings(System.Xml.XmlElement e) => IpAddress = e.GetAttribute("IpAddress");
}
