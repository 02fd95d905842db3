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
    }

    internal override void LoadSettings(XmlElement e)
    {
        IpAddress = e.GetAttribute("IpAddress");
        for (int bus = 0; bus < Modes.Length; bus++)
        {
            PNDeviceMode mode;
            Modes[bus] = System.Enum.TryParse(e.GetAttribute("Mode" + bus), out mode) ? mode : PNDeviceMode.Device;
        }
    }
}
