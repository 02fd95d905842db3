using System;

// The hex view under the names the pages that page through a memory call it by (HexEditPanel; its
// WriteMemory event is in HexViewer.MemoryPageCalls.cs).
public partial class HexViewer
{
    /// <summary>First address of the page shown.</summary>
    public int PageBegAddress { get { return FirstVisibleAddress; } }

    /// <summary>Number of bytes the page shows.</summary>
    public int PageSize { get { return VisibleByteCount; } }

    /// <summary>Shown page or memory area changed.</summary>
    public event EventHandler PageChanged
    {
        add { ViewChanged += value; }
        remove { ViewChanged -= value; }
    }

    public void SetContent(byte[] content, int start, int end)
    {
        SetData(content, start, end);
    }

    /// <summary>A read of the page failed (content null): the view shows no data.</summary>
    public void ShowReadError(byte[] content)
    {
        SetData(content);
    }

    public void UpdateContent(byte[] source, int sourceOffset, int count, int targetOffset)
    {
        UpdateData(source, sourceOffset, count, targetOffset);
    }

    public void UpdatePageContent(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
    {
        ReplaceData(source, sourceOffset, count, targetOffset, minAddress);
    }

    public void LeavePage()
    {
        iomac();
    }

    // The names of the page register view (cytaRioDatFileViewer).

    /// <summary>Shown range changed.</summary>
    public event EventHandler DataDisplayRangeChanged
    {
        add { ViewChanged += value; }
        remove { ViewChanged -= value; }
    }

    /// <summary>The user wrote bytes at an address.</summary>
    public event iomae NeedsData
    {
        add { WriteData += value; }
        remove { WriteData -= value; }
    }

    /// <summary>First address shown (DataSize, the bytes shown, is in HexViewer.MemoryPageCalls.cs).</summary>
    public int DataOffset { get { return FirstVisibleAddress; } }

    public void FillData(byte[] content, int start, int end)
    {
        SetData(content, start, end);
    }

    public void FillData(byte[] content)
    {
        SetData(content);
    }

    public void FillBufferData(byte[] source, int sourceOffset, int count, int targetOffset)
    {
        UpdateData(source, sourceOffset, count, targetOffset);
    }

    public void FillBufferData(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
    {
        ReplaceData(source, sourceOffset, count, targetOffset, minAddress);
    }

    public void ScrollToOffset(int address)
    {
        GotoAddress(address);
    }

    public void PageRegScrollStop()
    {
        iomac();
    }

    // The pages that show a card's memory a part at a time (the PcLink page's HexDumpControl, the generic UDP
    // page's GenUdpHexEdit).
    /// <summary>A memory of length bytes that holds the bytes (read at address) at their place; the cursor stays where it was, within the memory.</summary>
    public void SetBytesAt(byte[] bytes, int address, int length)
    {
        byte[] memory = new byte[length];
        if (bytes != null && address >= 0 && address < length)
            Buffer.BlockCopy(bytes, 0, memory, address, Math.Min(bytes.Length, length - address));
        int offset = CursorOffset;
        SetData(memory);
        CursorOffset = Math.Min(offset, Math.Max(0, length - 1));
    }

    /// <summary>New bytes read at address: count bytes of the source from sourceOffset, at targetOffset from that address; bytes past the memory are dropped.</summary>
    public void UpdateBytesAt(byte[] source, int sourceOffset, int count, int targetOffset, int address)
    {
        byte[] memory = GetData();
        int at = address + targetOffset;
        if (source == null || memory == null || at < 0 || at >= memory.Length)
            return;
        UpdateData(source, sourceOffset, Math.Min(count, Math.Min(source.Length - sourceOffset, memory.Length - at)), at);
    }
}
