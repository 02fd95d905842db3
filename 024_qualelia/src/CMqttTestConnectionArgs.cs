using System;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// Argument of the TestMqttConnection diagnose command (the client's archiver MQTT level and the I/O manager's MQTT link page): the broker
    /// settings to try and the callback the server reports its progress to. It travels to the
    /// server, so it is serializable.
    /// </summary>
    [Serializable]
    public class CMqttTestConnectionArgs
    {
        public CMqttTestConnectionArgs(CMqttConnectorSettings settings, IQualeliaDialogCallback2 callback)
        {
            Settings = settings;
            Callback = callback;
        }

        public CMqttConnectorSettings Settings { get; }

        public IQualeliaDialogCallback2 Callback { get; }
    }
}

