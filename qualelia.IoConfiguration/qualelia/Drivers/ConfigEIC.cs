using qualelia.IoConfiguration;

namespace qualelia.Drivers
{
    /// <summary>An interface of the Ethernet interface configuration as its pages address it: its id (the diagnose requests' id) and an id unique in the configuration (the key of its grid layouts).</summary>
    public interface IConfigEIC
    {
        PhysId Id { get; }
        uint UniqueID { get; }
    }
}
