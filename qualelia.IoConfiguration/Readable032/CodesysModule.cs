namespace qualelia.IoConfiguration
{
    /// <summary>A module that reads a Codesys controller (ModuleType.CodesysAnalyzer) over its connection (CodesysConfig).</summary>
    public class CCodesysModuleConfig : iocalv
    {
        public CCodesysConfig CodesysConfig { get; set; } = new CCodesysConfig();

        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            w.WriteAttributeString("Address", CodesysConfig.Address);
            w.WriteAttributeString("Port", CodesysConfig.Port.ToString());
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            CodesysConfig.Address = e.GetAttribute("Address");
            CodesysConfig.Port = iocagx.Int(e, "Port");
        }
    }
}
