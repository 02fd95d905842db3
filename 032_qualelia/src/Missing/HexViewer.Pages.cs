using System;

// The hex view under the names the pages that page through a memory call it by (HexEditPanel; its
// WriteMemory event is in HexViewer.link2.cs).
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

    /// <summary>First address shown (DataSize, the bytes shown, is in HexViewer.link2.cs).</summary>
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
}
