namespace qualelia.Client.IoManager.Hitachi
{
    /// <summary>
    /// The MicroSigma signal browser shared by the module pages: a page shown again refreshes its browser
    /// when the browsed signals changed since it was last shown.
    /// </summary>
    public class SignalBrowser
    {
        public static SignalBrowser Instance { get; } = new SignalBrowser();

        public bool NeedsRefresh(bool signalsChanged)
        {
            return signalsChanged;
        }
    }
}
