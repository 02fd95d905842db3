namespace qualelia
{
    /// <summary>An item of the I/O configuration that a page shows (a CAN unit); its kind names its help topic.</summary>
    public class IOItem
    {
    }
}
