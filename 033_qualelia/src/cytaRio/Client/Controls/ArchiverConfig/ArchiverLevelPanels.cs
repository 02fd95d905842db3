using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace cytaRio.Client.Controls.ArchiverConfig
{
    /// <summary>
    /// A panel of the archive level page. The page hands it the selected level (LevelChanged, with
    /// a LevelConfigData), asks it to write its controls back (LevelGui2Config) and to follow the
    /// level's lock (EnableControls).
    /// </summary>
    public interface IArchiverLevelControl
    {
        void LevelChanged(object data);
        void LevelGui2Config();
        void EnableControls();
    }

    /// <summary>A level panel that owns the level's Active check box (toggled by a shortcut).</summary>
    public interface IArchiverLevelControlChange
    {
        void ToggleActiveIfUnlocked();
    }

    /// <summary>
    /// The client side of the connection to the acquisition server: the server's manager as the
    /// client got it on connecting. Panels reach the server's file system through it.
    /// </summary>
    public class ClientSide
    {
        private readonly IPdaServerManager2 manager;

        public ClientSide(IPdaServerManager2 manager)
        {
            this.manager = manager;
        }

        /// <summary>The server's file handler; null without a connection.</summary>
        public IPdaServerFiles GetServerSideFileHandler()
        {
            return manager?.GetServerSideFileHandler();
        }
    }
}
