using qualelia;

/// <summary>
/// A signal that reads an OPC item: the item's path, the server's handle of the item, the result
/// of adding it to the server, and the live value each data change brings.
/// </summary>
public partial class iocamk : iocbap
{
    public string Path { get { return Source; } set { Source = value; } }
    public int serverHandle;
    public int responseResult;

    /// <summary>Takes the changed value; a failed read clears it.</summary>
    public void OnOPCChange(OPCItemData data)
    {
        CurrentValue = data.ErrorCode == 0 ? data.DataValue : null;
    }
}
