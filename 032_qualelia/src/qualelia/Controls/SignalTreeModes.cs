namespace qualelia.Controls
{
    /// <summary>What the generic signal tree (SignalTree) is built to show; it has one layout.</summary>
    public enum TreeViewMode
    {
        Default
    }

    /// <summary>Which sources the generic signal tree lists: Device once a source was added.</summary>
    [System.Flags]
    public enum SourceFlags
    {
        None = 0,
        Device = 1
    }
}
