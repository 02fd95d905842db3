using System;

namespace qualelia.Client.IoManager.GenUdp
{
    /// <summary>
    /// The memory view of the generic UDP interface's page (a 4 KB block per connection), the tree's hex viewer under
    /// the names the page uses: the interface memory is the viewer's document, Offset and Size the part that is
    /// shown (which the page reads), RequestNextMemory tells that another part is shown.
    /// </summary>
    public class GenUdpHexEdit : HexViewer
    {
        public GenUdpHexEdit()
        {
            ViewChanged += (s, e) => RequestNextMemory?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler RequestNextMemory;

        /// <summary>The first address shown.</summary>
        public int Offset => FirstVisibleAddress;

        /// <summary>The number of bytes shown.</summary>
        public new int Size => VisibleByteCount;

        // SetMemory(buffer), the whole memory, is the hex viewer's own (HexViewer.MemoryPageCalls.cs).

        /// <summary>A memory of size bytes that holds the bytes (read at offset) at their place.</summary>
        public void SetMemory(byte[] bytes, int offset, int size)
        {
            SetBytesAt(bytes, offset, size);
        }

        /// <summary>New bytes read at offset: count bytes of the source from sourceOffset, at targetOffset from that offset.</summary>
        public void SetMemory(byte[] source, int sourceOffset, int count, int targetOffset, int offset)
        {
            UpdateBytesAt(source, sourceOffset, count, targetOffset, offset);
        }

        /// <summary>New bytes of the part shown (at targetOffset from the first address shown).</summary>
        public void PartNeeded(byte[] source, int sourceOffset, int count, int targetOffset)
        {
            SetMemory(source, sourceOffset, count, targetOffset, Offset);
        }

        /// <summary>The memory grows or shrinks to size bytes (the interface has more connections).</summary>
        public void SetMemorySize(int size)
        {
            byte[] memory = GetData() ?? new byte[0];
            byte[] resized = new byte[size];
            Buffer.BlockCopy(memory, 0, resized, 0, Math.Min(memory.Length, size));
            int cursor = CursorOffset;
            SetData(resized);
            CursorOffset = Math.Min(cursor, Math.Max(0, size - 1));
        }

        /// <summary>Shows the block at the offset (a connection's).</summary>
        public void GotoOffset(int offset)
        {
            GotoAddress(offset);
        }

        /// <summary>The page no longer shows the memory: an open edit of its bytes is closed.</summary>
        public void LoseFocus()
        {
            CloseWriteForm();
        }
    }
}
