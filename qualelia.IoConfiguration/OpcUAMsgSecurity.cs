// OPC UA message security modes, in the order of increasing protection.
namespace qualelia.IoConfiguration
{
    public enum OpcUAMsgSecurity
    {
        Disabled = 4,
        None = 0,
        Sign = 1,
        SignAndEncrypt = 2,
        SignPlusSignAndEncrypt = 3,
    }
}
