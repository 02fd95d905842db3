using System;

namespace qualelia.Controls
{
    /// <summary>
    /// The memory view of the FOB-SDe/TDCe board page: the tree's hex viewer (HexViewer) under the names the page
    /// uses, as the FobD board page (iomaij) uses the viewer. The page reads a page of bytes (HexBufferSize) at a
    /// region's offset, asks for the shown part (LastAddress, HexBytesPerPage) and keeps the cursor (LastPosition);
    /// LookForBytestrings tells that another part is shown, WriteBytes that bytes were edited.
    /// </summary>
    public class ControlHex : HexViewer
    {
        public ControlHex()
        {
            ViewChanged += (s, e) => LookForBytestrings?.Invoke(this, EventArgs.Empty);
            WriteData += (address, bytes) => WriteBytes?.Invoke(address, bytes);
        }

        public event EventHandler LookForBytestrings;

        public event iomae WriteBytes;

        public int HexBufferSize => PageByteCount;

        public int HexBytesPerPage => VisibleByteCount;

        public int LastAddress => FirstVisibleAddress;

        public int LastPosition
        {
            get { return CursorOffset; }
            set { CursorOffset = value; }
        }

        /// <summary>A region of size bytes holding the bytes read at offset.</summary>
        public void SetNewData(byte[] bytes, int offset, int size) => SetData(bytes, offset, size);

        public void SetBytes(byte[] bytes) => SetData(bytes);

        /// <summary>New bytes of the part shown.</summary>
        public void SetBytes(byte[] source, int sourceOffset, int count, int targetOffset) => UpdateData(source, sourceOffset, count, targetOffset);

        /// <summary>New bytes read at address.</summary>
        public void SetBytes(byte[] source, int sourceOffset, int count, int targetOffset, int address) => ReplaceData(source, sourceOffset, count, targetOffset, address);

        /// <summary>The page is left: an open edit of the bytes is closed.</summary>
        public void DoDisconnect() => CloseWriteForm();
    }
}
