namespace qualelia.Client.IoManager
{
    /// <summary>A rack of the presenters' configuration tree (it holds cards and has no editor panel).</summary>
    public class CfgRack
    {
    }
}
