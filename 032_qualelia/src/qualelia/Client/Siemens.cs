using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the Simatic S7 address books (its fuller twin is the S7 address book page iomadq, the page of the Simatic address book interface's node).</summary>
    public class Siemens : AddressbookPage
    {
        public Siemens()
            : base(PcInterfaceType.interfaceSimatic)
        {
        }
    }
}
