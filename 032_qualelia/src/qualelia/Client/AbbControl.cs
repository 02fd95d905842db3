using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the ABB address books.</summary>
    public class AbbControl : AddressbookPage
    {
        public AbbControl()
            : base(PcInterfaceType.interfaceABB)
        {
        }
    }
}
