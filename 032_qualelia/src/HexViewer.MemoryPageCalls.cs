// The memory pages of interface cards name the hex viewer HexTableControl (PCMCIA card page) and
// HexControl (L2B link page), with their own member names: each hands on to what the viewer holds.
// Its write handler iomae is their WriteMemoryHandler / HexWriteEventHandler.
global using HexTableControl = HexViewer;
global using HexControl = HexViewer;
global using WriteMemoryHandler = iomae;
global using HexWriteEventHandler = iomae;
using System;

public partial class HexViewer
{
    /// <summary>Raised when the visible window moves or changes size (scroll, resize): the page polls the new range.</summary>
    public event EventHandler WriteLocation
    {
        add { this.ViewChanged += value; }
        remove { this.ViewChanged -= value; }
    }

    /// <summary>The same as WriteLocation: the page reads the range now shown again.</summary>
    public event EventHandler RefreshClicked
    {
        add { this.ViewChanged += value; }
        remove { this.ViewChanged -= value; }
    }

    /// <summary>Raised with the address and the bytes the user wrote.</summary>
    public event iomae WriteMemory
    {
        add { this.WriteData += value; }
        remove { this.WriteData -= value; }
    }

    public event iomae WriteRequest
    {
        add { this.WriteData += value; }
        remove { this.WriteData -= value; }
    }

    /// <summary>The first address shown.</summary>
    public int Location_ => this.FirstVisibleAddress;
    public int Start => this.FirstVisibleAddress;

    /// <summary>The number of bytes shown.</summary>
    public int Count => this.VisibleByteCount;
    public int DataSize => this.VisibleByteCount;

    public void SetMemory(byte[] memory) => this.SetData(memory);

    public void UpdateMemory(byte[] source, int sourceOffset, int count, int targetOffset)
        => this.UpdateData(source, sourceOffset, count, targetOffset);

    public void AddData(byte[] source, int sourceOffset, int count, int targetOffset)
        => this.UpdateData(source, sourceOffset, count, targetOffset);

    /// <summary>The data read from <paramref name="minAddress"/> on replaces the document, the view keeps its addresses.</summary>
    public void SetData(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
        => this.ReplaceData(source, sourceOffset, count, targetOffset, minAddress);

    /// <summary>The page is left: the pending edit (the write dialog) is dropped.</summary>
    public void Unselect() => this.iomac();
    public void DelayedStop() => this.iomac();
}
