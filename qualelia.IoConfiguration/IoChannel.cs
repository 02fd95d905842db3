using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A window into a board's memory: iocb bytes starting at offset ioca of the memory that
    /// GetAddress() gives. Derived regions supply the memory (a native pointer or handle) and clones
    /// share it.
    /// </summary>
    public abstract unsafe class IoChannel
    {
        /// <summary>Offset of the window in the memory.</summary>
        protected uint ioca;

        /// <summary>Size of the window in bytes.</summary>
        public readonly uint iocb;

        protected bool invalid;

        protected IoChannel(uint size)
        {
            iocb = size;
        }

        public bool IsValid { get { return !invalid; } }

        /// <summary>Base address of the memory; zero when the region has no directly addressable memory.</summary>
        public virtual IntPtr GetAddress()
        {
            return IntPtr.Zero;
        }

        public abstract IoChannel Clone();

        /// <summary>Marks this region as no longer usable (its memory was released).</summary>
        public virtual void Invalidate()
        {
            invalid = true;
        }

        public virtual void WriteBytes(uint byteOff, void* buffer, uint size)
        {
            byte* target = At(byteOff, size);
            for (uint i = 0; i < size; i++)
                target[i] = ((byte*)buffer)[i];
        }

        public virtual void ReadBytes(uint byteOff, void* buffer, uint size)
        {
            byte* source = At(byteOff, size);
            for (uint i = 0; i < size; i++)
                ((byte*)buffer)[i] = source[i];
        }

        public virtual void WriteByte(uint byteOff, uint value)
        {
            *At(byteOff, 1) = (byte)value;
        }

        private byte* At(uint byteOff, uint size)
        {
            IntPtr address = GetAddress();
            if (invalid || address == IntPtr.Zero)
                throw new InvalidOperationException("The memory region is not accessible.");
            if ((ulong)byteOff + size > iocb)
                throw new ArgumentOutOfRangeException("byteOff");
            return (byte*)address + ioca + byteOff;
        }
    }
}
