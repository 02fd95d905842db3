using qualelia.IoConfiguration;

namespace JallaNex.Driver
{
    /// <summary>The master of a driver's link: its physical address (the id the card's memory is read with).</summary>
    public interface ILinkMaster
    {
        PhysId LinkId { get; }
    }
}
