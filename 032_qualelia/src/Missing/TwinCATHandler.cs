using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the TwinCAT address books (the page iomzg, which waits for its browser iomzs, is its fuller twin).</summary>
    public class TwinCATHandler : AddressbookPage
    {
        public TwinCATHandler()
            : base(PcInterfaceType.interfaceTwinCAT)
        {
        }
    }
}
