namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A module reading a Sigmatek controller over its own connection (ModuleType.Sigmatek): the controller's address,
    /// port and timeout (ioca, edited on the Sigmatek module page's Connection tab); its signals are Sigmatek
    /// addresses (a symbol of the controller's address book: the analog ones keep its data type, iocbac, the digital
    /// ones are given by name, iocbad). The connection is kept as attributes of the
    /// module's element.
    /// </summary>
    public class SigmatekModule : iocalv, iocbab
    {
        [System.ComponentModel.Browsable(false)]
        public new CSigmatekConnectionConfig ioca { get; } = new CSigmatekConnectionConfig { PortNr = 1200, Timeout = 5 };

        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            w.WriteAttributeString("IpAddress", ioca.IpAddress ?? "");
            w.WriteAttributeString("PortNr", ioca.PortNr.ToString());
            w.WriteAttributeString("Timeout", ioca.Timeout.ToString());
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            ioca.IpAddress = e.GetAttribute("IpAddress");
            if (e.HasAttribute("PortNr"))
                ioca.PortNr = iocagx.Int(e, "PortNr");
            if (e.HasAttribute("Timeout"))
                ioca.Timeout = iocagx.Int(e, "Timeout");
        }
    }
}
