using qualelia.IoConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Controls
{
    /// <summary>The TAP's root node: its panel lists the master's address and the devices the TAP sees.</summary>
    internal class LinkTap : LinkNode
    {
        public LinkTap(PNTapControl tap, IOStructure ios) : base(tap, ios)
        {
        }

        public override string[][] GetRows()
        {
            List<string[]> rows = new List<string[]> { new[] { "IP address", Ios.IpAddress } };
            List<CPNDeviceShortInfo> devices = (Tap as PnTapModuleControl)?.Devices;
            if (devices != null)
                rows.AddRange(devices.Select(d => new[] { string.IsNullOrEmpty(d.Name) ? d.GetMacAddress() : d.Name, d.GetIpAddress() }));
            return rows.ToArray();
        }
    }
}
