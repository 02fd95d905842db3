using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the Simatic S7 address books (the S7 address book page iomadq, which waits for iomadt, is its fuller twin).</summary>
    public class Siemens : AddressbookPage
    {
        public Siemens()
            : base(PcInterfaceType.interfaceSimatic)
        {
        }
    }
}
