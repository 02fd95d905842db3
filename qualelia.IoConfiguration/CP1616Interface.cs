using System.Linq;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The CP1616 (PROFINET controller) interface (032 qualelia/Profinet/CP1616InterfaceControl.cs shows it): its card
    /// (PhysId: the address whose Position selects a memory region), whether the card is the Altusi variant (four ports,
    /// five memory regions, else eight) and the sizes in bytes of its memory regions, kept as attributes of the
    /// interface's element (iocarg.Save).
    /// </summary>
    public class CPNControllerCfgInfo : iocarg
    {
        const int RegionSize = 0x10000;

        bool isAltusi;

        public CPNControllerCfgInfo(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
        {
            MemorySizes = Enumerable.Repeat(RegionSize, 8).ToArray();
        }

        public PhysId PhysId => iocb;

        /// <summary>The Altusi card; setting it sizes the regions anew (five or eight).</summary>
        public bool IsAltusi
        {
            get { return isAltusi; }
            set
            {
                isAltusi = value;
                int count = value ? 5 : 8;
                if (MemorySizes.Length != count)
                    MemorySizes = Enumerable.Range(0, count).Select(i => i < MemorySizes.Length ? MemorySizes[i] : RegionSize).ToArray();
            }
        }

        /// <summary>The sizes in bytes of the card's memory regions, by region.</summary>
        public int[] MemorySizes { get; set; }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Altusi", IsAltusi ? "1" : "0");
            w.WriteAttributeString("MemorySizes", string.Join(",", MemorySizes));
        }

        internal override void LoadSettings(XmlElement e)
        {
            IsAltusi = e.GetAttribute("Altusi") == "1";
            string sizes = e.GetAttribute("MemorySizes");
            if (sizes.Length > 0)
                MemorySizes = sizes.Split(',').Select(int.Parse).ToArray();
        }
    }
}
