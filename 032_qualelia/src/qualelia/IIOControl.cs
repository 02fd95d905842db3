namespace qualelia
{
    /// <summary>
    /// A card's settings and diagnostics page as the I/O manager's host drives it: ReadParms shows the card's
    /// settings, WriteParms stores them; IOInterfaceInitialize asks the diagnose provider for the page's data,
    /// which arrives through IODataReceived.
    /// </summary>
    public interface IIOControl
    {
        void ReadParms(object ioConfig, object parameter);
        void WriteParms();
        void IOInterfaceInitialize(IDiagnoseProvider provider);
        void IODataReceived(string resource, int asynchHandle, object[] data);
    }
}
