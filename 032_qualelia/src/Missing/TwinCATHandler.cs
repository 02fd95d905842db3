using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the TwinCAT address books.</summary>
    public class TwinCATHandler : AddressbookPage
    {
        public TwinCATHandler()
            : base(PcInterfaceType.interfaceTwinCAT)
        {
        }
    }
}
