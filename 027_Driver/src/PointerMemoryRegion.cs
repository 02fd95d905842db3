/*
 * Channel over a byte pointer that copies bytes through iocaq.ioca, addressing each access at the
 * pointer plus the inherited ioca value plus the byte offset.
 */
using System;
using qualelia;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using System.Security;
using BrateFenWrapper;
using qualelia.HW;
using qualelia.IoConfiguration;

public class PointerMemoryRegion : IoChannel
{
   private unsafe byte* buffer;
   private IoDriver driver;

   public unsafe PointerMemoryRegion(IoDriver driver, byte* buffer, uint size) : base(size)
   {
      this.driver = driver;
      this.buffer = buffer;
   }

   public override unsafe void WriteBytes(uint byteOff, void* buffer, uint size)
   {
      // The caller's buffer comes first and the region address second; ReadBytes uses the reverse
      // order. With ioca 16 and byteOff 8, the region address is 24 bytes past the pointer.
      iocaq.ioca((byte*)buffer, (byte*)((int)ioca + (long)this.buffer + (int)byteOff), (int)size);
   }

   public override unsafe void ReadBytes(uint byteOff, void* buffer, uint size)
   {
      iocaq.ioca((byte*)((int)ioca + (long)this.buffer + (int)byteOff), (byte*)buffer, (int)size);
   }

   public override unsafe void WriteByte(uint byteOff, uint value)
   {
      iocaq.ioca((byte*)((int)ioca + (long)this.buffer + (int)byteOff), (int)value);
   }

   public override unsafe IoChannel Clone()
   {
      return new PointerMemoryRegion(this.driver, this.buffer, this.iocb);
   }

   public override unsafe System.IntPtr GetAddress()
   {
      // Returns the base pointer without the ioca value or any offset added.
      System.IntPtr ret = new System.IntPtr(this.buffer);
      return ret;
   }
}
