using System;

namespace qualelia.Diagnostics
{
    /// <summary>
    /// The hex view of a device memory region that a page pages through (the CP1616 interface page's memory tab, the EtherNet/IP stream panel's frame):
    /// the tree's hex viewer, holding the bytes read at the view's offset (Offset, ChunkSize: what to read next;
    /// ByteChanged: the view moved to other bytes) and handing bytes the user writes on (BytesWritten).
    /// </summary>
    public class HexViewControl : HexViewer
    {
        /// <summary>The first address the view shows: where the next read starts.</summary>
        public int Offset => this.FirstVisibleAddress;

        /// <summary>The number of bytes the view shows: what a read of its page takes.</summary>
        public int ChunkSize => this.VisibleByteCount;

        /// <summary>The number of bytes the view shows at once.</summary>
        public int ByteCount => this.VisibleByteCount;

        /// <summary>The address the page keeps for the region shown (its own, kept per region).</summary>
        public int StartAdress { get; set; }

        /// <summary>The view moved to other bytes (scrolled): the page reads them.</summary>
        public event EventHandler ByteChanged
        {
            add { this.ViewChanged += value; }
            remove { this.ViewChanged -= value; }
        }

        /// <summary>The user wrote bytes in the view.</summary>
        public event iomae BytesWritten
        {
            add { this.WriteData += value; }
            remove { this.WriteData -= value; }
        }

        /// <summary>Puts the cursor back on the first byte.</summary>
        public void ResetUscursor()
        {
            this.CursorOffset = 0;
        }

        /// <summary>Shows the bytes as the whole document (null: none).</summary>
        public void Update(byte[] data)
        {
            this.SetData(data);
        }

        /// <summary>Shows the bytes read at start of a region of size bytes.</summary>
        public void Update(byte[] data, int start, int size)
        {
            this.SetData(data, start, size);
        }

        /// <summary>An answer for the bytes shown: count bytes of data from sourceOffset, at targetOffset of the view.</summary>
        public void Update(byte[] data, int sourceOffset, int count, int targetOffset)
        {
            this.UpdateData(data, sourceOffset, count, targetOffset);
        }

        /// <summary>Shows count bytes of data from sourceOffset, at targetOffset of a document of size bytes (a frame's data).</summary>
        public void SetBuffer(byte[] data, int sourceOffset, int count, int targetOffset, int size)
        {
            this.UpdateData(data, sourceOffset, count, targetOffset, size);
        }

        /// <summary>The bytes read after the view moved: they replace the shown ones, the first at address minAddress.</summary>
        public void Update(byte[] data, int sourceOffset, int count, int targetOffset, int minAddress)
        {
            this.ReplaceData(data, sourceOffset, count, targetOffset, minAddress);
        }
    }
}
