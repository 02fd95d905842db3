using System.Xml;

namespace qualelia.Modules
{
    /// <summary>
    /// The qualelia clock module (ModuleType.QualeliaClock, 032 qualelia/Modules/qualeliaClockModuleControl.cs
    /// shows it): its serial number (the id of its diagnose requests), its network address and whether it
    /// runs in debug mode, kept as attributes of the module's element. GlobalDebugMode: the clock pages
    /// show the debug details of every clock (set while Shift is held on selecting a clock).
    /// </summary>
    public class ClockDevice : iocalv
    {
        public static bool GlobalDebugMode { get; set; }

        public bool DebugMode { get; set; }

        public int SerialNumber { get; set; }

        public string IpAddress { get; set; } = "";

        public int GetSerial()
        {
            return SerialNumber;
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Serial", SerialNumber.ToString());
            w.WriteAttributeString("IpAddress", IpAddress ?? "");
            if (DebugMode)
                w.WriteAttributeString("DebugMode", "1");
        }

        internal override void LoadSettings(XmlElement e)
        {
            SerialNumber = iocagx.Int(e, "Serial");
            IpAddress = e.GetAttribute("IpAddress");
            DebugMode = e.GetAttribute("DebugMode") == "1";
        }
    }
}
