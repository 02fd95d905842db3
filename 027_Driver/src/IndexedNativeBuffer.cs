/*
 * Channel over a native memory pointer plus an integer handle; clones share both values, and
 * Invalidate sets both to -1.
 */
using qualelia;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using System.Security;
using BrateFenWrapper;
using qualelia.HW;
using qualelia.IoConfiguration;

unsafe internal class IndexedNativeBuffer : IoChannel
{
   private int handle;
   private void* memory;

   public IndexedNativeBuffer(void* memory, int handle, uint memorySize) : base(memorySize)
   {
      this.handle = handle;
      this.memory = memory;
   }

   public override IoChannel Clone()
   {
      return new IndexedNativeBuffer(memory, handle, this.iocb);
   }

   /// <summary>
   /// Only this instance is marked; clones made earlier keep the old pointer and handle.
   /// </summary>
   public override void Invalidate()
   {
      memory = (void*)-1;
      handle = -1;
   }
}
