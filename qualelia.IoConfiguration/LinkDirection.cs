namespace qualelia.IoConfiguration
{
    /// <summary>Direction of a module link's data: read from the device (DataIn) or written to it (DataOut).</summary>
    public enum LinkDirection
    {
        DataIn = 0,
        DataOut = 1,
    }
}
