using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the Hitachi MicroSigma address books.</summary>
    public class HmsControl : AddressbookPage
    {
        public HmsControl()
            : base(PcInterfaceType.interfaceHms)
        {
        }
    }
}
