namespace qualelia.IoConfiguration
{
    /// <summary>A module that reads a Codesys controller (ModuleType.CodesysAnalyzer) over its connection (CodesysConfig).</summary>
    public class CCodesysModuleConfig : iocalv
    {
        public CCodesysConfig CodesysConfig { get; set; } = new CCodesysConfig();

        /// <summary>The name the module's connection and its Codesys log on the server go by.</summary>
        [System.ComponentModel.Browsable(false)]
        public string CodesysNameAndComment => Name;

        /// <summary>Every setting of the connection, by its name (the gateway password encoded).</summary>
        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            foreach (var p in typeof(CCodesysConfig).GetProperties())
                if (p.CanWrite)
                {
                    string value = System.Convert.ToString(p.GetValue(CodesysConfig), System.Globalization.CultureInfo.InvariantCulture);
                    w.WriteAttributeString(p.Name, p.Name == "GatewayPassword" && value.Length > 0 ? qualelia.Utility.Crypt.Encrypt(value) : value);
                }
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            foreach (var p in typeof(CCodesysConfig).GetProperties())
                if (p.CanWrite && e.HasAttribute(p.Name))
                {
                    string value = e.GetAttribute(p.Name);
                    if (p.Name == "GatewayPassword" && value.Length > 0)
                        value = qualelia.Utility.Crypt.Decrypt(value);
                    p.SetValue(CodesysConfig, p.PropertyType.IsEnum ? System.Enum.Parse(p.PropertyType, value)
                        : System.Convert.ChangeType(value, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                }
        }
    }
}
