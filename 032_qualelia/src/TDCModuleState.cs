/// <summary>
/// The state the TDC request interface page (TDCConnectionsControl) keeps for its module pages: Modified, the
/// links changed, so the address books' CPU list (the processor column's drop-down iomui) is filled again
/// when it is next opened, as the Simadyn variant of the page marks it (iomui.iome).
/// </summary>
internal static class TDCModuleState
{
    public static bool Modified
    {
        get { return iomui.iome; }
        set { iomui.iome = value; }
    }
}
