/*
 * Abstract driver base that holds the IoDriver host and reads device names through the host's PCI
 * information and channel 1.
 */
using qualelia.Driver;
using qualelia.IoConfiguration;

public abstract class DriverBase : iocbrd
{
   protected IoDriver Host;

   public DriverBase(IoDriver driver)
   {
      Host = driver;
   }

   public virtual string[] GetDeviceNames(PhysId physId)
   {
      PciInfo pci = Host.GetPciInfo(physId);
      IoChannel boardType = Host.GetChannel(physId, 1);
      if (pci != null && boardType != null)
         return new FirmwareLoader().ReadBlocks(boardType, pci.DeviceId, false); // drviv.RunMemoryTest is FirmwareLoader.ReadBlocks
      // Null is returned when either the PCI info or channel 1 is missing.
      return null;
   }

   public abstract void Attach(PhysId a);
}
