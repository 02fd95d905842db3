/*
 * Channel over a raw native pointer; clones share the same pointer, and Invalidate replaces it
 * with -1 on this instance only.
 */
using qualelia;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using System.Security;
using BrateFenWrapper;
using qualelia.HW;
using qualelia.IoConfiguration;

unsafe internal class NativeHandleBuffer : IoChannel
{
   private void* memory;

   public NativeHandleBuffer(void* memory, uint memorySize) : base(memorySize)
   {
      this.memory = memory;
   }

   public override IoChannel Clone()
   {
      // Passes the inherited iocb value where the constructor takes the size.
      return new NativeHandleBuffer(memory, this.iocb);
   }

   public override void Invalidate()
   {
      memory = (void*)-1;
   }
}
