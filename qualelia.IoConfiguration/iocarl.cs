using qualelia.IoConfiguration;

/// <summary>A PCI board interface: its bus and slot (ioee) and the interrupt mode (ioif).</summary>
public class iocarl : iocarg
{
    public iocarl(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public int BusNr { get; set; }
    public int ioee { get; set; }
    public iocaha ioif { get; set; } = iocaha.ioep;

    /// <summary>The board offers the third interrupt mode.</summary>
    public bool iohr { get; set; }

    /// <summary>The interrupt mode is kept as an attribute of the interface's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("IntMode", ((int)ioif).ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (int.TryParse(e.GetAttribute("IntMode"), out int mode))
            ioif = (iocaha)mode;
    }
}
