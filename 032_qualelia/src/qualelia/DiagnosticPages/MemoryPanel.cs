using System;

namespace qualelia.DiagnosticPages
{
    /// <summary>
    /// The memory view of a card's diagnose page (the Scramnet page), the tree's hex viewer under the names the page
    /// uses: the card memory read so far is the viewer's document, Addr and Size the part that is shown (which the
    /// page reads from the card), UpdateValues tells that another part is shown, WriteValues that bytes were
    /// edited. Bytes are shown swapped as the last FillEditor with a swap mode said: 0 as they are, 1 the bytes of
    /// each 16-bit word swapped, 2 those of each 32-bit word reversed.
    /// </summary>
    public class MemoryPanel : HexViewer
    {
        private int swapMode;

        public MemoryPanel()
        {
            AllowWrite = true;
            ViewChanged += (s, e) => UpdateValues?.Invoke(this, EventArgs.Empty);
            WriteData += (address, bytes) => WriteValues?.Invoke(address, bytes);
        }

        public event EventHandler UpdateValues;

        public event iomae WriteValues;

        /// <summary>The first address shown.</summary>
        public int Addr => FirstVisibleAddress;

        /// <summary>The number of bytes shown.</summary>
        public new int Size => VisibleByteCount;

        /// <summary>Shows the buffer as the memory read so far (none: an empty one).</summary>
        public void ResetBuffer(byte[] buffer)
        {
            SetData(buffer);
        }

        /// <summary>Bytes read at addr, shown in the swap mode.</summary>
        public void FillEditor(byte[] buffer, int addr, int swapMode)
        {
            this.swapMode = swapMode;
            UpdateEditor(buffer, 0, buffer.Length, 0, addr);
        }

        /// <summary>New bytes of the part shown: count bytes of the source from sourceOffset, at targetOffset from the first address shown.</summary>
        public void FillEditor(byte[] source, int sourceOffset, int count, int targetOffset)
        {
            UpdateEditor(source, sourceOffset, count, targetOffset, Addr);
        }

        /// <summary>New bytes read at addr: count bytes of the source from sourceOffset, at targetOffset from that address; the memory grows to hold them.</summary>
        public void UpdateEditor(byte[] source, int sourceOffset, int count, int targetOffset, int addr)
        {
            int at = addr + targetOffset;
            if (source == null || at < 0)
                return;
            count = Math.Min(count, source.Length - sourceOffset);
            byte[] memory = GetData() ?? new byte[0];
            if (memory.Length < at + count)
            {
                byte[] larger = new byte[at + count];
                Buffer.BlockCopy(memory, 0, larger, 0, memory.Length);
                int offset = CursorOffset;
                SetData(larger);
                CursorOffset = offset;
            }
            UpdateData(Swapped(source, sourceOffset, count), 0, count, at);
        }

        /// <summary>Shows the memory anew.</summary>
        public void RefreshAll()
        {
            Invalidate();
        }

        private byte[] Swapped(byte[] source, int offset, int count)
        {
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(source, offset, bytes, 0, count);
            int width = swapMode == 1 ? 2 : swapMode == 2 ? 4 : 1;
            for (int i = 0; i + width <= count; i += width)
                Array.Reverse(bytes, i, width);
            return bytes;
        }
    }
}
