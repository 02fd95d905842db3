using System.ComponentModel;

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

/// <summary>A FLEX device module at an IP address holding its client modules (iodr); ioctm: the I/O manager's hook while its form is open.</summary>
public class iocaoz : iocqg
{
    public static object ioctm;
}
