using System;

namespace qualelia.Client.IoManager.Hitachi
{
    /// <summary>
    /// Events of the MicroSigma signal browser the module pages listen to: SignalsChanged tells that the
    /// browsed signals changed (the pages refresh their browser when next shown).
    /// </summary>
    public class BrowserEvents
    {
        public static BrowserEvents Instance { get; } = new BrowserEvents();

        public event EventHandler SignalsChanged;

        public void OnSignalsChanged()
        {
            SignalsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
