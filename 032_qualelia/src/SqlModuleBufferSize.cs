using System;

/// <summary>
/// The fill state of an SQL command module's buffer, as the server answers a
/// DiagnoseRequestType.SqlBufferSize request: sizes of the memory (MB) and file (GB) buffers, their
/// limits, fill levels and when each last dropped an item. The SQL database module page shows it on
/// its buffer tab.
/// </summary>
[Serializable]
public class SqlModuleBufferSize
{
    public double MemorySizeMB;
    public double FileSizeGB;
    public int MaxFileBufferHours;
    public int MaxItems;
    public double MemoryFillLevel;
    public double FileFillLevel;
    public double FileAllocatedSize;
    public DateTime LastMemoryItemRemoved;
    public DateTime LastFileItemRemoved;
}
