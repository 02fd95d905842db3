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
}
