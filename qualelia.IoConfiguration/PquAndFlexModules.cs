using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// A module of a PQU unit: the unit it belongs to (ioca) and its link shown in the tree (iocb);
/// iojk: its channels are fixed (no harmonics can be added by hand). ioceh recomputes the module
/// after a setting changed.
/// </summary>
public class iocawm : iocalv
{
    public new iocavw ioca { get; set; }
    public new iocals iocb { get { return Links.Length > 0 ? Links[0] : null; } }
    public bool iojk { get; set; }

    /// <summary>The information (standard settings) the module's values are based on.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public object BasedOnInformation { get; set; }

    public int Mode { get; set; }
    public int FlickerModel { get; set; }
    public bool EnableDistortionPower { get; set; }

    /// <summary>Recomputes the module after a setting changed: checks the configuration again.</summary>
    public virtual void ioceh()
    {
        iocar();
    }

    /// <summary>The PQU settings the module's page edits are attributes of the module's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Mode", Mode.ToString());
        w.WriteAttributeString("FlickerModel", FlickerModel.ToString());
        w.WriteAttributeString("DistortionPower", EnableDistortionPower ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        Mode = iocagx.Int(e, "Mode");
        FlickerModel = iocagx.Int(e, "FlickerModel");
        EnableDistortionPower = e.GetAttribute("DistortionPower") == "1";
    }
}

/// <summary>
/// A FLEX device module at an IP address holding its client modules (iodr); ioctm: the I/O manager's hook while its form is open.
/// The device is the module its link in the interface shows (a FLEX input or X82 module, whose node lists its slots); a
/// client module group (iocqg) is shown through its first client module instead.
/// </summary>
public class iocaoz : iocvq, iocahf
{
    public static object ioctm;

    public List<iocalv> iodr { get; } = new List<iocalv>();
    public virtual bool iocci(iocalv module) { return SubModules.Add(this, iodr, module); }
    public virtual bool ioccj(iocalv module) { return SubModules.Remove(this, iodr, module); }

    private string moduleNrs = "";

    /// <summary>The address and the numbers of the client modules (each keeps its slot, iocaos.ioee) are attributes of the device's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", IpAddress ?? "");
        w.WriteAttributeString("Modules", string.Join(",", iodr.Select(m => m.ModuleNr)));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        moduleNrs = e.GetAttribute("Modules");
    }

    /// <summary>Once the configuration's modules are read: takes its client modules, in the order of their slots, as the tree walks them.</summary>
    internal void TakeModules(iocagx config)
    {
        SubModules.Take<iocaos>(config, moduleNrs, iodr);
        iodr.Sort((a, b) => ((iocaos)a).ioee.CompareTo(((iocaos)b).ioee));
    }
}
