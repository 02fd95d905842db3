using System;

namespace qualelia.Managers
{
    /// <summary>
    /// The memory view of the FOB PlusControl board page: the tree's hex viewer (HexViewer) under the names the page
    /// uses, as the FobD board page (iomaij) uses the viewer: a page of bytes (PageSize) read at a region's offset,
    /// the shown part (m_nOffset, DISPLAY_CHARS) and the cursor (m_nStrEdit); OnOffsetChanged tells that another
    /// part is shown, ValueChanged that bytes were edited.
    /// </summary>
    public class HexEditor : HexViewer
    {
        public HexEditor()
        {
            ViewChanged += (s, e) => OnOffsetChanged?.Invoke(this, EventArgs.Empty);
            WriteData += (address, bytes) => ValueChanged?.Invoke(address, bytes);
        }

        public event EventHandler OnOffsetChanged;

        public event iomae ValueChanged;

        public int PageSize => PageByteCount;

        public int DISPLAY_CHARS => VisibleByteCount;

        public int m_nOffset => FirstVisibleAddress;

        public int m_nStrEdit
        {
            get { return CursorOffset; }
            set { CursorOffset = value; }
        }

        public void setBinaryFile(byte[] bytes) => SetData(bytes);

        /// <summary>A region of size bytes holding the bytes read at start.</summary>
        public void UpdateEditorData(byte[] bytes, int start, int size) => SetData(bytes, start, size);

        /// <summary>New bytes of the part shown.</summary>
        public void AppendData(byte[] source, int sourceOffset, int count, int targetOffset) => UpdateData(source, sourceOffset, count, targetOffset);

        /// <summary>New bytes read at address.</summary>
        public void UpdateEditorRange(byte[] source, int sourceOffset, int count, int targetOffset, int address) => ReplaceData(source, sourceOffset, count, targetOffset, address);

        /// <summary>The page is left: an open edit of the bytes is closed.</summary>
        public void InvalidateForm() => CloseWriteForm();
    }
}
