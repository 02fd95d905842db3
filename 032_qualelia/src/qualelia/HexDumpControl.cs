using System;

namespace qualelia
{
    /// <summary>Bytes were edited in the hex dump: they are to be written at the address.</summary>
    public delegate void HexDumpChangedHandler(int address, byte[] data);

    /// <summary>
    /// The hex dump of a card's memory (the PcLink page's hex tab), the tree's hex viewer under the names the page
    /// uses: the whole memory is the viewer's document, Address and Length the part that is shown (which the page
    /// reads from the card), TargetChanged tells that another part is shown, Changed that bytes were edited.
    /// </summary>
    public class HexDumpControl : HexViewer
    {
        public HexDumpControl()
        {
            AllowWrite = true;
            ViewChanged += (s, e) => TargetChanged?.Invoke(this, EventArgs.Empty);
            WriteData += (address, bytes) => Changed?.Invoke(address, bytes);
        }

        public event EventHandler TargetChanged;

        public event HexDumpChangedHandler Changed;

        /// <summary>The first address shown.</summary>
        public int Address => FirstVisibleAddress;

        /// <summary>The number of bytes shown.</summary>
        public int Length => VisibleByteCount;

        /// <summary>Shows the buffer as the whole memory.</summary>
        public void SetBuffer(byte[] buffer)
        {
            SetData(buffer);
        }

        /// <summary>A memory of length bytes that holds the bytes (read at address) at their place.</summary>
        public void SetBytes(byte[] bytes, int address, int length)
        {
            SetBytesAt(bytes, address, length);
        }

        /// <summary>New bytes of the part shown: count bytes of the source from sourceOffset, at targetOffset from the first address shown.</summary>
        public void AddBytes(byte[] source, int sourceOffset, int count, int targetOffset)
        {
            AddBytes(source, sourceOffset, count, targetOffset, Address);
        }

        /// <summary>New bytes read at address: count bytes of the source from sourceOffset, at targetOffset from that address.</summary>
        public void AddBytes(byte[] source, int sourceOffset, int count, int targetOffset, int address)
        {
            UpdateBytesAt(source, sourceOffset, count, targetOffset, address);
        }

        /// <summary>The page no longer shows the dump: an open edit of its bytes is closed.</summary>
        public void DeactivateTarget()
        {
            CloseWriteForm();
        }
    }
}
