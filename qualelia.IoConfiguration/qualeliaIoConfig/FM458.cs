using System.Xml;
using qualelia.IoConfiguration;

namespace qualeliaIoConfig
{
    /// <summary>
    /// An FM458/TDC request module, as its page (Plugins/FM458RequestModuleControl.cs) edits it: the TDC CPU whose
    /// symbols its signals read (CPUName, "" when none is chosen), the slave number and the bus the slave is on.
    /// </summary>
    public class FM458RequestModuleConfigData : iocalv
    {
        public string CPUName { get; set; } = "";

        public int SlaveNr { get; set; }

        public int BusNr { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            base.SaveSettings(w);
            w.WriteAttributeString("CPUName", CPUName);
            w.WriteAttributeString("SlaveNr", SlaveNr.ToString());
            w.WriteAttributeString("BusNr", BusNr.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            base.LoadSettings(e);
            CPUName = e.GetAttribute("CPUName");
            int.TryParse(e.GetAttribute("SlaveNr"), out int slave);
            SlaveNr = slave;
            int.TryParse(e.GetAttribute("BusNr"), out int bus);
            BusNr = bus;
        }
    }

    /// <summary>An FM458 request module whose slave sends its telegrams in a format of its own (SlaveFormat, the format's number).</summary>
    public class FM458ConfigData : FM458RequestModuleConfigData
    {
        public byte SlaveFormat { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            base.SaveSettings(w);
            w.WriteAttributeString("SlaveFormat", SlaveFormat.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            base.LoadSettings(e);
            byte.TryParse(e.GetAttribute("SlaveFormat"), out byte format);
            SlaveFormat = format;
        }
    }
}
