using qualelia.IoConfiguration;
namespace qualelia.Controls
{
    /// <summary>An AR of a device the TAP sees (by its index in the device's details): its panel lists the AR's controller, type and state.</summary>
    internal class LinkAR : LinkNode
    {
        public LinkAR(PNTapControl tap, LinkPNDevice device, int index) : base(tap, device.Ios)
        {
            Device = device;
            Index = index;
        }

        public LinkPNDevice Device { get; private set; }

        public int Index { get; private set; }

        public override string[][] GetRows()
        {
            CPNDeviceInfo info = Device.GetPNDevice();
            CPNARInfo ar = info != null && Index < info.ARs.Count ? info.ARs[Index] : null;
            if (ar == null)
                return new[] { new[] { "Device", Device.Link.Name } };
            return new[]
            {
                new[] { "Device", Device.Link.Name },
                new[] { "Controller", ar.CtrlMac },
                new[] { "AR type", ar.ArType.ToString() },
                new[] { "Status", "0x" + ar.Status.ToString("X2") },
            };
        }
    }
}
