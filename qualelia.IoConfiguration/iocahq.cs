using System.Xml;

/// <summary>
/// A named setting of the I/O configuration (driver and interface options such as
/// "S7ResponseTimeout"): a number (ioce) or a text (iocc); saved with the configuration.
/// </summary>
public class iocahq
{
    public iocahq(string name)
    {
        ioca = name;
    }

    public string ioca { get; private set; }
    public int ioce { get; set; }
    public string iocc { get; set; } = "";

    internal void Save(XmlWriter w)
    {
        w.WriteStartElement("Value");
        w.WriteAttributeString("Name", ioca);
        w.WriteAttributeString("Int", ioce.ToString());
        if (!string.IsNullOrEmpty(iocc)) w.WriteAttributeString("Text", iocc);
        w.WriteEndElement();
    }

    internal void Load(XmlElement e)
    {
        ioce = iocagx.Int(e, "Int");
        iocc = e.GetAttribute("Text");
    }
}
