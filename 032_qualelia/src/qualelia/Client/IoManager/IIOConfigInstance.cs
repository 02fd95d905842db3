namespace qualelia.Client.IoManager
{
    /// <summary>An object of the configuration that a page (IIOControlBase) edits; a read-only one takes no edits.</summary>
    public interface IIOConfigInstance
    {
        bool IsReadOnly { get; }
    }
}
