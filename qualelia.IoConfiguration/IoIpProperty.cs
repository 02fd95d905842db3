namespace qualelia.IoConfiguration
{
    /// <summary>The settings a module page's connection control edits (AudioConfiguration); they can't be changed when read-only.</summary>
    public interface IoIpProperty
    {
        bool IsReadOnly { get; }
    }
}
