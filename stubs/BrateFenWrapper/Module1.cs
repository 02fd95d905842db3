// Stand-in for the native helpers of the kernel-driver wrapper (Module1.drv*): a wait, the release of a
// native block and the copy/destruction of an 8-byte native value.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace BrateFenWrapper
{
    public static unsafe class Module1
    {
        /// <summary>Waits the given milliseconds.</summary>
        public static void drvfr(uint milliseconds)
        {
            Thread.Sleep((int)milliseconds);
        }

        /// <summary>Releases a native block the wrapper handed out; null is ignored.</summary>
        public static void drvgn(void* block)
        {
            if (block != null)
                Marshal.FreeHGlobal((IntPtr)block);
        }

        public static void drvgq(void* target, void* source)
        {
            *(long*)target = source != null ? *(long*)source : 0L;
        }

        public static void drvgr(void* value)
        {
            if (value != null)
                *(long*)value = 0L;
        }
    }
}
