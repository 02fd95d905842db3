/// <summary>
/// A configuration entry as a node of the I/O manager's tree hands it to its page (PNBusControl.SetConfig reads the
/// PROFINET master of a device interface node from it).
/// </summary>
internal class IoConfigNode
{
    public IoConfigNode(object entry)
    {
        Entry = entry;
    }

    public object Entry { get; private set; }
}
