namespace qualelia.Client.IoManager
{
    /// <summary>A module of the presenters' configuration tree that spans several links (each link is a node of its own).</summary>
    public class CfgMultiModule : CfgModule
    {
    }
}
