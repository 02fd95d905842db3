namespace qualelia
{
    /// <summary>How a module's tag is shown in the tree.</summary>
    public enum ModuleTagDisplayState
    {
        OpenLocking,
    }
}
