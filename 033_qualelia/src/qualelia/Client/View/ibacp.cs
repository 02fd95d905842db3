/*
 * Wraps a client object to report whether a server connection exists and re-raises connect and
 * disconnect notifications as events. Nothing here watches the client itself, so the owner must
 * call OnServerConnected and OnServerDisconnected.
 */
using System;

namespace qualelia.Client.View
{
    public class ibacp : IServerConnectedProvider2
    {
        ibaau _client;

        public ibacp(ibaau client)
        {
            _client = client;
        }

        public bool IsServerConnected()
        {
            // A missing client counts as disconnected instead of throwing.
            return _client != null && _client.Connected;
        }

        public void OnServerConnected()
        {
            if (ServerConnected != null)
            {
                ServerConnected(this, EventArgs.Empty);
            }
        }

        public void OnServerDisconnected()
        {
            if (ServerDisconnected != null)
            {
                ServerDisconnected(this, EventArgs.Empty);
            }
        }

        #region IServerConnectedProvider2 Members

        public event EventHandler ServerConnected;
        public event EventHandler ServerDisconnected;
    
        #endregion
    }
}
