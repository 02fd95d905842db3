using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the SIMOTION address books (the page iomacz, which waits for iomadt, is its fuller twin).</summary>
    public class Simotion : AddressbookPage
    {
        public Simotion()
            : base(PcInterfaceType.interfaceSimotion)
        {
        }
    }
}
