using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the SIMOTION address books.</summary>
    public class Simotion : AddressbookPage
    {
        public Simotion()
            : base(PcInterfaceType.interfaceSimotion)
        {
        }
    }
}
