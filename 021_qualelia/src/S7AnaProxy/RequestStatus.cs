/*
 * Four request states, from Disconnected through PLC connection to RequestOK.
 */
namespace qualelia.S7AnaProxy
{
    public enum RequestStatus
    {
        Disconnected,
        PLC_Offline,
        PLC_Connected,
        RequestOK
    }
}
