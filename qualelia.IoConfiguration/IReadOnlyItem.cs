namespace qualelia.IoConfiguration
{
    /// <summary>An item of the I/O configuration that may be read only (a module: IoModule.IsReadOnly).</summary>
    public interface IReadOnlyItem
    {
        bool IsReadOnly { get; }
    }
}
