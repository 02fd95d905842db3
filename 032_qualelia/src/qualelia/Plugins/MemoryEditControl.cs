// The memory page of the GCOM link page: the hex viewer under the names that page uses.
using System;

namespace qualelia.Plugins
{
    public delegate void ClientWriteMemoryEventHandler(int address, byte[] data);

    public class MemoryEditControl : HexViewer
    {
        /// <summary>Raised when the visible window moves or changes size: the page reads the range now shown.</summary>
        public event EventHandler RefreshMemoryDisplayEvent
        {
            add { this.ViewChanged += value; }
            remove { this.ViewChanged -= value; }
        }

        /// <summary>Raised with the address and the bytes the user wrote.</summary>
        public event ClientWriteMemoryEventHandler EditMemoryEvent
        {
            add { this.WriteData += value.Invoke; }
            remove { this.WriteData -= value.Invoke; }
        }

        public int DisplayStart => this.FirstVisibleAddress;
        public int DisplayLength => this.VisibleByteCount;

        public void CreateGridView(byte[] memory) => this.SetData(memory);

        /// <summary>The memory read shown as the document from <paramref name="start"/> to <paramref name="end"/>.</summary>
        public void CopyFromRead(byte[] data, int start, int end) => this.SetData(data, start, end);

        public void CopyFromRead(byte[] source, int sourceOffset, int count, int targetOffset)
            => this.UpdateData(source, sourceOffset, count, targetOffset);

        public void CopyFromRead(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
            => this.ReplaceData(source, sourceOffset, count, targetOffset, minAddress);
    }
}
