using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Page of the OPC UA address books.</summary>
    public class Opc : AddressbookPage
    {
        public Opc()
            : base(PcInterfaceType.interfaceOpcDaUa)
        {
        }
    }
}
