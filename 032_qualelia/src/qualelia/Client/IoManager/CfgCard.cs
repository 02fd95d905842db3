using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A card (interface board) of the presenters' configuration tree; MainLink is the link of its main module.</summary>
    public class CfgCard
    {
        public CfgLink MainLink { get; set; }
    }
}
