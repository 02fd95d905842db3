/*
 * Connects to an HD server over .NET Remoting and passes user and layout calls to it. Open
 * registers a binary TCP client channel only when no registered sender can reach the server URL
 * yet, under a static lock so that concurrent callers register at most one, and returns a proxy.
 * The manager keeps the logged-in user and, after a successful login, writes the user name and
 * password into the reader's login info. Layouts travel as byte arrays copied to and from the
 * caller's streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>The users and layouts of the HD server a reader is connected to.</summary>
    public class HdUserManager : IHdUserManager
    {
        static readonly object channelLock = new object();
        readonly HdReader reader;
        readonly IHdServer server;
        PdaClientUser current;

        public HdUserManager(HdReader reader, IHdServer server, PdaClientUser current)
        {
            this.reader = reader;
            this.server = server;
            this.current = current;
        }

        /// <summary>The HD server's object at host:port; a client channel for tcp URLs is registered once where none takes them.</summary>
        public static IHdServer Open(string host, int port)
        {
            string url = HdServerUri.Create(host, port);
            lock (channelLock)
            {
                string objectUri;
                // Any registered channel able to create a sink for the URL is taken to handle it,
                // so a second call registers nothing.
                if (!ChannelServices.RegisteredChannels.OfType<IChannelSender>().Any(c => c.CreateMessageSink(url, null, out objectUri) != null))
                    ChannelServices.RegisterChannel(new TcpClientChannel(HdServerUri.ObjectUri, new BinaryClientFormatterSinkProvider()), false);
            }
            return (IHdServer)Activator.GetObject(typeof(IHdServer), url);
        }

        /// <summary>The HD server checks users and passwords.</summary>
        public bool IsActive() { return true; }

        public HdUser GetCurrentUser() { return current; }

        public List<HdUser> GetAllUsers() { return server.GetUsers(); }

        public void LoginUser(string userName, string password)
        {
            // The reader's login info is written only after Login returns, so a failing login
            // leaves it unchanged.
            current = server.Login(userName, password, reader.ClientVersion);
            reader.UserLoginInfo.UserName = userName;
            reader.UserLoginInfo.Password = password;
        }

        public bool VerifyUser(string userName, string password) { return server.VerifyUser(userName, password); }

        public bool HasLayout(string layoutDirectory) { return server.GetLayout(layoutDirectory) != null; }

        public bool GetLayout(IWin32Window owner, string userName, Stream target)
        {
            byte[] layout = server.GetLayout(userName);
            if (layout == null)
                return false;
            // Writes at the stream's current position and leaves the stream open for the caller.
            target.Write(layout, 0, layout.Length);
            return true;
        }

        public void SetLayout(IWin32Window owner, List<string> userNames, Stream source)
        {
            MemoryStream layout = new MemoryStream();
            // The source is read once, even when userNames is empty, and the same bytes go to each
            // user in turn.
            source.CopyTo(layout);
            foreach (string userName in userNames)
                server.SetLayout(userName, layout.ToArray());
        }
    }
}
