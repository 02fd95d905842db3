using System;
using System.Runtime.InteropServices;

// The bus panel's answer handling (iomakt.iotm): the bus parameter block at the bus's offset in the rack data.
partial class DpmsInspectorBusControl
{
    /// <summary>Shows the bus parameters (iomakj) found at the bus's offset in the rack data (data[0]); empty when there is none.</summary>
    public void iotm(object[] data)
    {
        byte[] rack = (data != null && data.Length > 0) ? data[0] as byte[] : null;
        bool valid = HasBusInfo && rack != null && slaveOffset >= 0 && slaveOffset + hexData.Length <= rack.Length;
        if (valid)
            Array.Copy(rack, slaveOffset, hexData, 0, hexData.Length);
        else
            Array.Clear(hexData, 0, hexData.Length);
        hexPanel.SetData(hexData);

        if (!valid)
        {
            foreach (var tb in new[] { tbBaudrate, tbCycleTime, tbMaster, tbStatus, tbOffline, tbPhantom, tbActive, tbOnline, tbDpVer, tbTimeout, tbCorrupt, tbHighAddr })
                tb.Text = "";
            return;
        }

        GCHandle handle = GCHandle.Alloc(hexData, GCHandleType.Pinned);
        iomakj bus;
        try
        {
            bus = (iomakj)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(iomakj));
        }
        finally
        {
            handle.Free();
        }
        tbBaudrate.Text = bus.Baudrate.ToString();
        tbCycleTime.Text = bus.CycleTime.ToString();
        tbMaster.Text = bus.Master.ToString();
        tbStatus.Text = bus.Status.ToString();
        tbOffline.Text = bus.Offline.ToString();
        tbPhantom.Text = bus.Phantom.ToString();
        tbActive.Text = bus.Active.ToString();
        tbOnline.Text = bus.Online.ToString();
        tbDpVer.Text = bus.DpVersion.ToString();
        tbTimeout.Text = bus.Timeout.ToString();
        tbCorrupt.Text = bus.Corrupt.ToString();
        tbHighAddr.Text = bus.HighAddress.ToString();
    }
}
