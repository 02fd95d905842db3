using qualelia;

public partial class ModuleControl
{
    /// <summary>The channel type of a link was changed; panels that show links by type follow.</summary>
    protected virtual void OnChangeType(ModuleLink link) { }
}
