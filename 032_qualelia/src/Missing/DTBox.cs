using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the DTBox address books.</summary>
    public class DTBox : AddressbookPage
    {
        public DTBox()
            : base(PcInterfaceType.interfaceDtBox)
        {
        }
    }
}
