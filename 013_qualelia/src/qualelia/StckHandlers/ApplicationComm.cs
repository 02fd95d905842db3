/*
 * Defines the server notification contract: thirteen events covering server lifecycle, status,
 * logging, project and I/O configuration changes, acquisition, diagnostics and incoming data, plus
 * three sender-plus-argument delegates.
 */
namespace qualelia.StckHandlers
{
    /// <summary>
    /// Events a server side raises; the delegate types come from the qualelia namespace.
    /// </summary>
    public interface IServerEventSource
    {
        /// <summary>
        /// ServerStarted, ServerStopped and ServerShutdown share one handler type, so one method
        /// can subscribe to all three; ServerStatusChanged, AcquisitionStarted and
        /// AcquisitionStopped likewise share theirs.
        /// </summary>
        event qualelia.ServerInitiatedEventHandler ServerStarted;
        event qualelia.ServerInitiatedEventHandler ServerStopped;
        event qualelia.ServerEventHandler ServerStatusChanged;
        event qualelia.MessageLoggedHandler MessageLogged;
        event qualelia.AutoRestartStatusChangedHandler AutoRestartStatusChanged;
        event qualelia.ServerProjectNameEventHandler ProjectNameChanged;
        event qualelia.IoConfigChangedHandler IoConfigChanged;
        event qualelia.ServerEventHandler AcquisitionStarted;
        event qualelia.ServerEventHandler AcquisitionStopped;
        event qualelia.ServerInitiatedEventHandler ServerShutdown;
        event qualelia.DiagnoseInfoEventHandler DiagnoseInfoReceived;
        event qualelia.NewIoDataEventHandler NewIoData;
        event qualelia.NewInspectraDataEventHandler NewInspectraData;
    }

    public delegate void ServerStatusEventHandler(object sender, stap e);

    public delegate void ServerInfoEventHandler(object sender, star e);

    public delegate void ServerNotificationEventHandler(object sender, stat e);
}
