using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace qualelia.Controls.IoConfiguration
{
    /// <summary>A module whose numbers of signals the user sets, as the device module pages of namespace qualelia.Controls name it (IoConfiguration there is this namespace).</summary>
    public interface IVariableNrSignalsModule : qualelia.IoConfiguration.IVariableNrSignalsModule
    {
    }
}

/// <summary>
/// A SINAMICS drive module of a SINAMICS interface (ModuleType.SinamicsDrive): the drive's address (IP address and drive
/// object, kept as attributes of the module's element) and its signals (iocbah), each reading the drive parameter that is
/// its symbol ("" while free). 032's SINAMICS module page (qualelia/Controls/SinamicsModuleForm.cs) shows it; its signal
/// counts can be set (the page adds signals when the parameters picked don't fit).
/// </summary>
public class SinamicsModule : iocalv, qualelia.Controls.IoConfiguration.IVariableNrSignalsModule
{
    [Category("SINAMICS")]
    public string IpAddress { get; set; } = "";

    [Category("SINAMICS")]
    public int DriveObject { get; set; } = 1;

    [Category("SINAMICS")]
    public int NrAnalogSignals
    {
        get { return Links.Length == 0 ? 0 : Links[0].iocag.Length; }
        set { if (Links.Length > 0) Links[0].iocag = Resize(Links[0], Links[0].iocag, value, false); }
    }

    [Category("SINAMICS")]
    public int NrDigitalSignals
    {
        get { return Links.Length == 0 ? 0 : Links[0].iocah.Length; }
        set { if (Links.Length > 0) Links[0].iocah = Resize(Links[0], Links[0].iocah, value, true); }
    }

    /// <summary>The signals kept, the ones past the count dropped, new active ones added up to it.</summary>
    static iocbah[] Resize(iocals link, System.Array signals, int count, bool digital)
    {
        List<iocbah> rows = new List<iocbah>();
        foreach (iocbah row in signals)
            if (rows.Count < count)
                rows.Add(row);
        while (rows.Count < count)
            rows.Add(new iocbah { SignalNr = rows.Count, Digital = digital, Active = true, Link = link });
        return rows.ToArray();
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", IpAddress ?? "");
        w.WriteAttributeString("DriveObject", DriveObject.ToString());
    }

    internal override void LoadSettings(XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        int.TryParse(e.GetAttribute("DriveObject"), out int drive);
        DriveObject = drive;
    }
}
