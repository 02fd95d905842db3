namespace qualelia.Client.IoManager
{
    /// <summary>A PcLink symbol module of the presenters' configuration tree (its signals are symbols of the PcLink partner).</summary>
    public class CfgPcLinkSymbol : CfgModule
    {
    }
}
