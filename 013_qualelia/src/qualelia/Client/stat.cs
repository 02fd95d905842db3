/*
 * Event argument classes that carry a server together with related data for connection,
 * message-box and client-license events, storing what their constructors receive.
 */
using System;

using System.Windows.Forms;
namespace qualelia.Client
{
    public class ServerConnectEventArgs : EventArgs
    {
        public CPdaServer Server;

        public ServerConnectEventArgs(CPdaServer server)
        {
            Server = server;
        }
    }

    public class ServerMessageBoxEventArgs : EventArgs
    {
        public IPdaServer3 server;
        public string message;
        public IWin32Window owner;
        public ServerMessageBoxEventArgs(IPdaServer3 server, string message, IWin32Window owner)
        {
            this.server = server;
            this.message = message;
            this.owner = owner;
        }
    }

    public class ServerLicenseEventArgs : EventArgs
    {
        public IPdaServer4 server;
        public ClientInfo[] clients;
        public bool isPass;
        public IWin32Window owner;
        public bool doIgnore;
        /// <summary>
        /// Copies the client list and the password flag out of the exception, so ex must not be
        /// null; doIgnore starts as false.
        /// </summary>
        public ServerLicenseEventArgs(IPdaServer4 server, QualeliaNoMoreClientLicenseException ex, IWin32Window owner)
        {
            this.server = server;
            this.clients = ex.Clients;
            this.isPass = ex.IsPasswordProtected;
            this.owner = owner;
            doIgnore = false;
        }
    }
}
