using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the DTBox address books (DTBoxAddressBookControl, left out, is its fuller twin).</summary>
    public class DTBox : AddressbookPage
    {
        public DTBox()
            : base(PcInterfaceType.interfaceDtBox)
        {
        }
    }
}
