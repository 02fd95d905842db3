namespace qualelia.Client.IoManager
{
    /// <summary>A group node of the presenters' configuration tree (it holds nodes and has no editor panel).</summary>
    public class CfgGroup
    {
    }
}
