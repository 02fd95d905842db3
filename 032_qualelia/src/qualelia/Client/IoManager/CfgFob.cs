namespace qualelia.Client.IoManager
{
    /// <summary>A fibre-optic (FOB) card of the presenters' configuration tree; its main link holds its module.</summary>
    public class CfgFob : CfgCard
    {
    }
}
