using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The link of a FLEX unit: the unit's links (Links: the analog link at 0, the binary link at
    /// 1), its module links (ModuleLinks: on a DPMS the first one is the DPMS link configuration
    /// the unit is placed in, whose links hold the devices of the unit's positions), the unit's
    /// module type (TypeID), whether it is linked as a FLEX unit (IsLinkFlex: only then can its
    /// configuration be read from it) and where the unit answers (its system's IpAddress, its
    /// IndexInSystem: the unit's service port is 62100 + IndexInSystem).
    /// </summary>
    public class FlexUnitLink
    {
        public string Name { get; set; }

        public ModuleType TypeID { get; set; }

        public bool IsLinkFlex { get; set; }

        public bool IsReadOnly { get; set; }

        public string IpAddress { get; set; }

        public int IndexInSystem { get; set; }

        public UnitLink[] Links { get; set; } = new UnitLink[0];

        public List<FlexUnitLink> ModuleLinks { get; } = new List<FlexUnitLink>();

        public override string ToString()
        {
            return Name ?? TypeID.ToString();
        }
    }
}
