/*
 * Searcher and responder share a small UDP protocol in which a request is just the 16 bytes of the
 * service Guid. StartLocateService runs a background loop that resends the request on a timer and
 * polls for answers between sends. StopLocateService ends that loop by setting Stopped and closing
 * the socket, which makes a blocked receive throw. The Responder binds the shared port, joins the
 * group on each interface it can, and replies straight to the endpoint that asked with a reply
 * built once from its properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace qualelia.Utility
{
    /// <summary>
    /// Finds services on the network by multicast. A search sends the service's Guid to the
    /// group address and port every delaySeconds; every provider of that Guid (a Responder)
    /// answers the sender directly with its endpoint properties (host name, version, ports...),
    /// which reach the IServiceDiscovered callback as a HostResponse, once per host and port.
    /// </summary>
    public static class ServiceLocator
    {
        [Serializable]
        public class HostResponse
        {
            public IPAddress IPAddress;
            public Hashtable EndpointProperties;

            public HostResponse(IPAddress address, Hashtable properties)
            {
                IPAddress = address;
                // A null property table becomes an empty one, so the search loop can index it
                // without a null check.
                EndpointProperties = properties ?? new Hashtable();
            }
        }

        /// <summary>Request: 16 bytes Guid. Answer: 16 bytes Guid followed by the binary serialized properties.</summary>
        static byte[] Answer(Guid service, Hashtable properties)
        {
            MemoryStream ms = new MemoryStream();
            // Guid.ToByteArray always gives 16 bytes, so the searcher can split the answer at a
            // fixed offset.
            ms.Write(service.ToByteArray(), 0, 16);
            new BinaryFormatter().Serialize(ms, properties);
            return ms.ToArray();
        }

        /// <summary>
        /// The search object doubles as the IAsyncResult handle. IsCompleted reports the stop
        /// request, and the wait handle is set only once the loop has actually exited.
        /// </summary>
        class Search : IAsyncResult
        {
            public MulticastUdpClient Client;
            public volatile bool Stopped;
            public Thread Thread;
            readonly ManualResetEvent done = new ManualResetEvent(false);
            public object AsyncState { get { return null; } }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return Stopped; } }
            public void Complete() { done.Set(); }
        }

        /// <summary>
        /// Starts a search in the background. stopAtFirstResponse ends it after the first answer;
        /// localOnly sends the request through the loopback interface only.
        /// </summary>
        public static IAsyncResult StartLocateService(Guid service, IPAddress groupAddress, int port, IServiceDiscovered callback,
            bool stopAtFirstResponse, bool localOnly, int delaySeconds)
        {
            Search search = new Search();
            // Port 0 lets the system choose a free local port, and responders send their answers
            // back to that port.
            search.Client = new MulticastUdpClient(0);
            search.Client.SetMulticastInterface(localOnly ? IPAddress.Loopback : IPAddress.Any, 4);
            byte[] request = service.ToByteArray();
            IPEndPoint group = new IPEndPoint(groupAddress, port);
            search.Thread = new Thread(() =>
            {
                // Each resend draws the same answers again, so this set drops repeats and the
                // callback fires once per host and port combination.
                Hashtable seen = new Hashtable();
                // MinValue makes the first pass of the loop send at once.
                DateTime nextSend = DateTime.MinValue;
                try
                {
                    while (!search.Stopped)
                    {
                        if (DateTime.Now >= nextSend)
                        {
                            search.Client.Send(request, request.Length, group);
                            // Math.Max keeps a delay of 0 or less from flooding the group, so
                            // resends come at least one second apart. With delaySeconds 5 the
                            // request goes out every five seconds.
                            nextSend = DateTime.Now.AddSeconds(Math.Max(1, delaySeconds));
                        }
                        // Poll waits up to 100000 microseconds (0.1 s), so Stopped and the resend
                        // time are checked at least that often, even when no answer arrives.
                        if (search.Client.Available == 0 && !search.Client.Client.Poll(100000, SelectMode.SelectRead))
                            continue;
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] data = search.Client.Receive(ref from);
                        // Requests (exactly 16 bytes) and answers for other services are skipped;
                        // Sub copies the prefix because the Guid constructor needs exactly 16
                        // bytes.
                        if (data.Length <= 16 || new Guid(Sub(data, 0, 16)) != service)
                            continue;
                        Hashtable props = (Hashtable)new BinaryFormatter().Deserialize(new MemoryStream(data, 16, data.Length - 16));
                        // A missing property concatenates as an empty string, so such answers
                        // still get a key.
                        string key = from.Address + ":" + props["PortNr"] + ":" + props["MS_PortNr"] + ":" + props["HostName"];
                        if (seen.Contains(key))
                            continue;
                        seen[key] = true;
                        callback.ServiceDiscovered(new HostResponse(from.Address, props));
                        // The loop exits after this callback returns, so a single answer is
                        // reported.
                        if (stopAtFirstResponse)
                            search.Stopped = true;
                    }
                }
                catch (Exception) when (search.Stopped)
                {
                    // the socket was closed by StopLocateService
                }
                finally
                {
                    // The finally block runs on every exit, whether normal or by exception, so
                    // StopLocateService never waits the full timeout for a thread that has already
                    // finished.
                    search.Complete();
                }
            });
            // A background thread does not keep the process alive if the search is never stopped.
            search.Thread.IsBackground = true;
            search.Thread.Start();
            return search;
        }

        public static void StopLocateService(IAsyncResult handle)
        {
            Search search = handle as Search;
            if (search == null)
                return;
            // Stopped must be set before Close, so the exception the closed socket raises in the
            // loop is caught by the filter. The wait afterwards is capped at two seconds.
            search.Stopped = true;
            search.Client.Close();
            search.AsyncWaitHandle.WaitOne(2000);
        }

        static byte[] Sub(byte[] data, int offset, int length)
        {
            byte[] b = new byte[length];
            Array.Copy(data, offset, b, 0, length);
            return b;
        }

        /// <summary>
        /// The answering side, run by a server: joins the group on port and answers each request
        /// for its Guid with its endpoint properties. Dispose to stop.
        /// </summary>
        public class Responder : IDisposable
        {
            readonly MulticastUdpClient client;
            readonly Thread thread;
            volatile bool stopped;

            public Responder(Guid service, IPAddress groupAddress, int port, Hashtable properties)
            {
                client = new MulticastUdpClient();
                // Both reuse options must be set before Bind, so several responders on one machine
                // can bind the same port.
                client.ExclusiveAddressUse = false;
                client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                client.Client.Bind(new IPEndPoint(IPAddress.Any, port));
                JoinOnAllInterfaces(client, groupAddress);
                // The reply bytes are serialized once here and then sent unchanged to every
                // request.
                byte[] answer = Answer(service, properties);
                thread = new Thread(() =>
                {
                    try
                    {
                        while (!stopped)
                        {
                            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                            byte[] data = client.Receive(ref from);
                            // The reply goes to the sender's own endpoint, which is the searcher's
                            // chosen port, not to the group.
                            if (data.Length == 16 && new Guid(data) == service)
                                client.Send(answer, answer.Length, from);
                        }
                    }
                    catch (Exception) when (stopped)
                    {
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }

            /// <summary>Joins the group on loopback and on every IPv4 interface, so searches sent on any of them are heard.</summary>
            static void JoinOnAllInterfaces(UdpClient client, IPAddress group)
            {
                // Loopback comes first so searches sent on the local machine are heard. Each IPv4
                // address is added once.
                List<IPAddress> addresses = new List<IPAddress> { IPAddress.Loopback };
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                        if (ua.Address.AddressFamily == AddressFamily.InterNetwork && !addresses.Contains(ua.Address))
                            addresses.Add(ua.Address);
                int joined = 0;
                foreach (IPAddress local in addresses)
                {
                    try
                    {
                        client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(group, local));
                        joined++;
                    }
                    catch (SocketException)
                    {
                        // an interface without multicast
                    }
                }
                // If no interface accepted the membership, the group is joined on the default
                // interface instead.
                if (joined == 0)
                    client.JoinMulticastGroup(group);
            }

            public void Dispose()
            {
                // The steps follow the same order as StopLocateService: flag first, then Close to
                // unblock Receive, then a join capped at two seconds.
                stopped = true;
                client.Close();
                thread.Join(2000);
            }
        }
    }
}
