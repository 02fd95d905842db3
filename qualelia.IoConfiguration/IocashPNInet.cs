using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;

/// <summary>
/// A PROFINET master (ModuleType.CPCI5565, iocash) as its bus page (032 src/PNBusControl.cs) reaches it: over the
/// network at its address (IpAddress, by which the server gives its diagnose id), with the mode of each of its two
/// PROFINET device interfaces (bus 0: X40, bus 1: X41) kept with the module. Until it has an address it is
/// uninitialized: its page asks nothing.
/// </summary>
public class IocashPNInet : iocash
{
    public string IpAddress { get; set; } = "";

    /// <summary>The master's key by which the server's PN diagnostics know it (its module number).</summary>
    public ulong Key => (ulong)ModuleNr;

    public iocagx Config => ((iocalv)this).iocc;

    /// <summary>The diagnostic PROFINET devices (CPNDevice) kept with the master, saved as its PNDevice elements.</summary>
    public List<object> IOObjects { get; } = new List<object>();

    /// <summary>Adds a diagnostic object to the master; false when it is already there.</summary>
    public bool AddIOObject(object io)
    {
        if (io == null || IOObjects.Contains(io))
            return false;
        IOObjects.Add(io);
        return true;
    }

    public bool IsUninitialized()
    {
        return string.IsNullOrEmpty(IpAddress);
    }

    /// <summary>Sets the mode of a device interface (0 or 1) after the device took it; other numbers are ignored.</summary>
    public void SetMode(int bus, PNDeviceMode mode)
    {
        if (bus >= 0 && bus < Modes.Length)
            Modes[bus] = mode;
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", IpAddress ?? "");
        for (int bus = 0; bus < Modes.Length; bus++)
            w.WriteAttributeString("Mode" + bus, Modes[bus].ToString());
        foreach (CPNDevice device in IOObjects.OfType<CPNDevice>())
        {
            w.WriteStartElement("PNDevice");
            w.WriteAttributeString("DeviceName", device.DeviceName ?? "");
            w.WriteAttributeString("ControllerName", device.ControllerName ?? "");
            w.WriteEndElement();
        }
    }

    internal override void LoadSettings(XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        for (int bus = 0; bus < Modes.Length; bus++)
        {
            PNDeviceMode mode;
            Modes[bus] = System.Enum.TryParse(e.GetAttribute("Mode" + bus), out mode) ? mode : PNDeviceMode.Device;
        }
        IOObjects.Clear();
        foreach (XmlElement d in e.ChildNodes.OfType<XmlElement>().Where(n => n.Name == "PNDevice"))
            IOObjects.Add(new CPNDevice { DeviceName = d.GetAttribute("DeviceName"), ControllerName = d.GetAttribute("ControllerName") });
    }
}
