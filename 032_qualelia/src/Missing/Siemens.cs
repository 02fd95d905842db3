using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the Simatic S7 address books.</summary>
    public class Siemens : AddressbookPage
    {
        public Siemens()
            : base(PcInterfaceType.interfaceSimatic)
        {
        }
    }
}
