using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The diagnostic connection of a device page to its network device. Connect asks the page for
    /// the request document (Query), sends it to the device's diagnostic port and hands the answer
    /// document to Version on the page's thread (null when the device did not answer). A request
    /// and its answer are one exchange: the request is written, the sending side closed, and the
    /// answer read until the device closes the connection.
    /// </summary>
    public class ModuleDiagProxy
    {
        readonly Control owner;
        int session;

        public event Func<ModuleDiagProxy, string> Query;
        public event Action<ModuleDiagProxy, string> Version;

        public ModuleDiagProxy(Control owner)
        {
            this.owner = owner;
        }

        /// <summary>Connects to the device and asks it once; a later Connect or Disconnect drops the answer of this one.</summary>
        public void Connect(string ipAddress, int port, int timeout, int blockGroup)
        {
            int mySession = Interlocked.Increment(ref session);
            string request = Query?.Invoke(this);
            ThreadPool.QueueUserWorkItem(delegate
            {
                string answer = null;
                try { answer = Exchange(ipAddress, port, timeout, request); }
                catch (Exception) { }
                if (mySession != session)
                    return;
                if (owner != null && owner.IsHandleCreated)
                    owner.BeginInvoke(new Action(() => { if (mySession == session) Version?.Invoke(this, answer); }));
                else
                    Version?.Invoke(this, answer);
            });
        }

        public void Disconnect()
        {
            Interlocked.Increment(ref session);
        }

        /// <summary>Sends one request document to the device and returns its answer document.</summary>
        public static string Exchange(string ipAddress, int port, int timeout, string request)
        {
            using (TcpClient client = new TcpClient())
            {
                IAsyncResult connecting = client.BeginConnect(ipAddress, port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(timeout))
                    throw new TimeoutException();
                client.EndConnect(connecting);
                client.ReceiveTimeout = client.SendTimeout = Math.Max(timeout, 1000);
                NetworkStream stream = client.GetStream();
                byte[] data = Encoding.UTF8.GetBytes(request ?? "");
                stream.Write(data, 0, data.Length);
                client.Client.Shutdown(SocketShutdown.Send);
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}
