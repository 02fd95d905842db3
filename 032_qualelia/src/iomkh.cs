using qualelia.Client.IoManager;

/// <summary>
/// The page the OPC browser (iomkc) works for: ioma adds the items picked (with the data type mode
/// and whether their descriptions name the signals); iomb tells that the page writes the items (then
/// read-only items can't be picked, else write-only ones can't).
/// </summary>
internal interface iomkh
{
    void ioma(OPCItem[] items, DataTypeMode mode, bool useDescription);

    bool iomb { get; }
}
