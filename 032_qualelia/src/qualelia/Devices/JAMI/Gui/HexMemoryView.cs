using System;

namespace qualelia.Devices.JAMI.Gui
{
    /// <summary>
    /// The memory view of the JAMI interface page: the tree's hex viewer (HexViewer) under the names the page uses:
    /// the shown part (DisplayStartAddress, DisplaySize), a memory of a size holding bytes read at an address
    /// (SetData), new bytes (UpdateBlock); UpdateControlSettings tells that another part is shown.
    /// </summary>
    public class HexMemoryView : HexViewer
    {
        public HexMemoryView()
        {
            ViewChanged += (s, e) => UpdateControlSettings?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler UpdateControlSettings;

        public int DisplayStartAddress => FirstVisibleAddress;

        public int DisplaySize => VisibleByteCount;

        public void SetEmptyData(byte[] bytes) => SetData(bytes);

        /// <summary>A memory of size bytes holding the bytes read at start.</summary>
        public new void SetData(byte[] bytes, int start, int size) => base.SetData(bytes, start, size);

        /// <summary>New bytes of the part shown.</summary>
        public void UpdateBlock(byte[] source, int sourceOffset, int count, int targetOffset) => UpdateData(source, sourceOffset, count, targetOffset);

        /// <summary>New bytes read at address.</summary>
        public void UpdateBlock(byte[] source, int sourceOffset, int count, int targetOffset, int address) => ReplaceData(source, sourceOffset, count, targetOffset, address);
    }
}
