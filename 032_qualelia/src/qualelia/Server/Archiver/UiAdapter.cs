using System;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// A database panel of the connection dialog (iomabv) as the dialog drives it: its test button
    /// (TestConnectionRequested, ButtonText), and the default connection name "user@database" it
    /// shows (DefaultConnectionName), which changes with the user or database (ConnectionNameChanged).
    /// </summary>
    public interface UiAdapter
    {
        event EventHandler TestConnectionRequested;

        event EventHandler ConnectionNameChanged;

        string DefaultConnectionName { get; }

        string ButtonText { get; }
    }
}
