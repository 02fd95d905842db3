namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The client-side services the module pages of the presenters' tree share (the SD, S7 analyzer, generic and shift
    /// register presenters create it on first use, IoGlobal.ClientServices). No page calls a member of it.
    /// </summary>
    public class ClientServices
    {
    }
}
