using System.Xml;
using qualelia.IoConfiguration;

// A Logix controller module: the controller's address book (iocf) and how the controller is reached
// (its address, slot or routing path in module mode, time-out), kept as attributes of its element.
public partial class iocaji
{
    public string Address { get; set; } = "";
    public bool ModuleMode { get; set; }
    public int Slot { get; set; }
    public string ConnectionPath { get; set; } = "";
    public int Timeout { get; set; } = 1000;

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("Controller", iocf);
        w.WriteAttributeString("Address", Address);
        w.WriteAttributeString("ModuleMode", ModuleMode ? "1" : "0");
        w.WriteAttributeString("Slot", Slot.ToString());
        w.WriteAttributeString("ConnectionPath", ConnectionPath);
        w.WriteAttributeString("ConnectTimeout", Timeout.ToString());
    }

    internal override void LoadSettings(XmlElement e)
    {
        iocf = e.GetAttribute("Controller");
        Address = e.GetAttribute("Address");
        ModuleMode = e.GetAttribute("ModuleMode") == "1";
        Slot = iocagx.Int(e, "Slot");
        ConnectionPath = e.GetAttribute("ConnectionPath");
        if (e.HasAttribute("ConnectTimeout"))
            Timeout = iocagx.Int(e, "ConnectTimeout");
    }
}
