using qualelia.IoConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Controls
{
    /// <summary>
    /// A device the TAP sees (Link: its short info from the device list). Its panel asks for the device's details
    /// (DiagnoseRequestType.PNSnifferDeviceInfo, Extra: the device's key) and lists them with its ARs; the details read
    /// are kept with the page (ModuleList, by the TAP's address and the device's key), where GetPNDevice finds them.
    /// </summary>
    internal class LinkPNDevice : LinkNode
    {
        public LinkPNDevice(PNTapControl tap, CPNDeviceShortInfo link, IOStructure ios, PNTapControl owner) : base(owner, ios)
        {
            Link = link;
        }

        public CPNDeviceShortInfo Link { get; private set; }

        public string Location => Ios.IpAddress + Link.Key;

        public CPNDeviceInfo GetPNDevice()
        {
            CPNDeviceInfo info;
            return Tap.ModuleList.TryGetValue(Location, out info) ? info : null;
        }

        public void SetPNDevice(CPNDeviceInfo info)
        {
            Tap.ModuleList[Location] = info;
        }

        public override string[][] GetRows()
        {
            CPNDeviceInfo info = GetPNDevice();
            List<string[]> rows = new List<string[]>
            {
                new[] { "Name", Link.Name },
                new[] { "IP address", Link.GetIpAddress() },
                new[] { "MAC address", Link.GetMacAddress() },
            };
            if (info != null)
            {
                rows.Add(new[] { "Vendor", info.VendorId.ToString("X4") + " " + info.VendorInfo });
                rows.Add(new[] { "Device", info.DeviceId.ToString("X4") });
                rows.AddRange(info.ARs.Select((ar, i) => new[] { "AR " + i, ar.GetName() }));
            }
            return rows.ToArray();
        }
    }
}
