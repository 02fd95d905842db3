namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A fibre-optic device on a Fox32Net interface (PcInterfaceType.Fox32Net), as its module and link pages
    /// read it: a next-generation device (IsNextGeneration, kept with the interface's settings) lays out its
    /// diagnostic memory with 8 more bytes for every 144; DecodeDeviceId gives the text of a link partner's id byte.
    /// </summary>
    public class CFox32Device : iocarg
    {
        public CFox32Device(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
        {
        }

        public bool IsNextGeneration { get; set; }

        public static string DecodeDeviceId(byte id) => id.ToString();

        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            if (IsNextGeneration) w.WriteAttributeString("NextGeneration", "1");
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            IsNextGeneration = e.GetAttribute("NextGeneration") == "1";
        }
    }
}
