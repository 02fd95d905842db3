// Stand-in for Belikov.GenuineChannels' client side: turns transport failures of the TCP channel into
// OperationException and host events, notices a host that goes away between calls, applies call time-outs and
// counts the bytes carried.
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.ChannelHelpers
{
    internal class GenuineClientSink : IMessageSink
    {
        private readonly IMessageSink m_next;
        private readonly GenuineTransportContext m_context;
        private readonly string m_hostUri;
        private readonly Func<string, string> m_toTcpUrl;

        public GenuineClientSink(IMessageSink next, GenuineTransportContext context, string hostUri, Func<string, string> toTcpUrl)
        {
            m_next = next;
            m_context = context;
            m_hostUri = hostUri;
            m_toTcpUrl = toTcpUrl;
        }

        /// <summary>The receiving TCP channel reads the object's name only from a tcp:// address.</summary>
        private void ToTcpAddress(IMessage msg)
        {
            IMethodMessage call = msg as IMethodMessage;
            string tcpUrl = call == null ? null : m_toTcpUrl(call.Uri);
            if (tcpUrl != null && tcpUrl != call.Uri)
                msg.Properties["__Uri"] = tcpUrl;
        }

        public IMessageSink NextSink
        {
            get { return m_next; }
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            ToTcpAddress(msg);
            SecuritySessionParameters parameters = SecuritySessionServices.Current ?? m_context.SecuritySessionParameters;
            TimeSpan timeout = parameters != null && parameters.Timeout > TimeSpan.Zero ? parameters.Timeout : m_context.InvocationTimeout;

            IMessage reply;
            try
            {
                if (timeout > TimeSpan.Zero)
                {
                    Task<IMessage> call = Task.Run(() => m_next.SyncProcessMessage(msg));
                    if (!call.Wait(timeout))
                        return Failed(msg, new TimeoutException(), timeout);
                    reply = call.Result;
                }
                else
                    reply = m_next.SyncProcessMessage(msg);
            }
            catch (AggregateException ex)
            {
                if (!IsTransportFailure(ex.InnerException))
                    throw ex.InnerException;
                return Failed(msg, ex.InnerException, null);
            }
            catch (Exception ex)
            {
                if (!IsTransportFailure(ex))
                    throw;
                return Failed(msg, ex, null);
            }

            IMethodReturnMessage result = reply as IMethodReturnMessage;
            if (result != null && IsTransportFailure(result.Exception))
                return Failed(msg, result.Exception, null);

            HostInformation host = m_context.KnownHosts.Get(m_hostUri);
            if (!host.Connected)
            {
                host.Connected = true;
                GenuineGlobalEventProvider.Fire(new GenuineEventArgs(GenuineEventType.ConnectionSucceeded, null, host));
                Watch(host);
            }
            return reply;
        }

        /// <summary>
        /// Like the channel's own lasting connection, a connection held open to a host that answered tells when the
        /// host goes away (its process ends, the network drops it) without waiting for the next call: the host has
        /// failed. Releasing the host closes it.
        /// </summary>
        private void Watch(HostInformation host)
        {
            Uri address = new Uri(m_toTcpUrl(m_hostUri) ?? m_hostUri);
            TcpClient watch = new TcpClient();
            try
            {
                watch.Connect(address.Host, address.Port);
            }
            catch (SocketException)
            {
                watch.Close();
                return;
            }
            TcpClient previous = host.Watch;
            host.Watch = watch;
            if (previous != null)
                previous.Close();
            NetworkStream stream = watch.GetStream();
            stream.BeginRead(new byte[1], 0, 1, result =>
            {
                try
                {
                    stream.EndRead(result);
                }
                catch (Exception)
                {
                }
                watch.Close();
                if (host.Watch != watch || !host.Connected)
                    return;
                host.Watch = null;
                host.Connected = false;
                GenuineGlobalEventProvider.Fire(new GenuineEventArgs(GenuineEventType.HostFailed, new OperationException(
                    "GenuineChannels.Exception.Receive.ConnectionClosed", "The connection to {0} was closed.", null, m_hostUri), host));
            }, null);
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            ToTcpAddress(msg);
            return m_next.AsyncProcessMessage(msg, replySink);
        }

        private static bool IsTransportFailure(Exception ex)
        {
            return ex is TransportFailure || ex is SocketException || ex is IOException;
        }

        /// <summary>
        /// A host that answered before has failed (connection closed); one that never answered is unreachable.
        /// The keys are those of the channel's message texts, which a registered localizer may replace.
        /// </summary>
        private IMessage Failed(IMessage msg, Exception cause, TimeSpan? timeout)
        {
            if (cause is TransportFailure)
                cause = cause.InnerException;
            HostInformation host = m_context.KnownHosts.Get(m_hostUri);
            GenuineEventType type = host.Connected ? GenuineEventType.HostFailed : GenuineEventType.HostIsUnreachable;
            OperationException failure;
            if (timeout.HasValue)
                failure = new OperationException("GenuineChannels.Exception.Send.Timeout",
                    "The remote host {0} did not answer within {1}.", cause, m_hostUri, timeout.Value);
            else if (host.Connected)
                failure = new OperationException("GenuineChannels.Exception.Receive.ConnectionClosedWithReason",
                    "The connection to {0} was closed: {1}", cause, m_hostUri, cause.Message);
            else
                failure = new OperationException("GenuineChannels.Exception.CanNotConnectToRemoteHost",
                    "Can not connect to the remote host {0}: {1}", cause, m_hostUri, cause.Message);
            host.Connected = false;
            GenuineGlobalEventProvider.Fire(new GenuineEventArgs(type, failure, host));
            return new ReturnMessage(failure, (IMethodCallMessage)msg);
        }
    }

    /// <summary>An exception of the TCP transport itself, as opposed to one the called object threw.</summary>
    internal class TransportFailure : Exception
    {
        public TransportFailure(Exception inner)
            : base(inner.Message, inner)
        {
        }
    }

    /// <summary>
    /// Sits between the formatter and the TCP transport: counts the bytes of requests and replies and marks
    /// the transport's own exceptions.
    /// </summary>
    internal class ByteCountingSinkProvider : IClientChannelSinkProvider
    {
        private readonly ConnectionManager m_counter;

        public ByteCountingSinkProvider(ConnectionManager counter)
        {
            m_counter = counter;
        }

        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            IClientChannelSink next = Next == null ? null : Next.CreateSink(channel, url, remoteChannelData);
            return next == null ? null : new ByteCountingSink(next, m_counter);
        }
    }

    internal class ByteCountingSink : IClientChannelSink
    {
        private readonly IClientChannelSink m_next;
        private readonly ConnectionManager m_counter;

        public ByteCountingSink(IClientChannelSink next, ConnectionManager counter)
        {
            m_next = next;
            m_counter = counter;
        }

        public IClientChannelSink NextChannelSink { get { return m_next; } }
        public IDictionary Properties { get { return m_next.Properties; } }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
            out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            m_counter.AddSent(Length(ref requestStream));
            try
            {
                m_next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
            }
            catch (Exception ex)
            {
                throw new TransportFailure(ex);
            }
            m_counter.AddReceived(Length(ref responseStream));
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            m_counter.AddSent(Length(ref stream));
            sinkStack.Push(this, null);
            try
            {
                m_next.AsyncProcessRequest(sinkStack, msg, headers, stream);
            }
            catch (Exception ex)
            {
                throw new TransportFailure(ex);
            }
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            m_counter.AddReceived(Length(ref stream));
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            // null makes the formatter write to a stream of its own, which is then counted
            return null;
        }

        /// <summary>Length of the stream; a stream that cannot tell is read into memory first.</summary>
        private static long Length(ref Stream stream)
        {
            if (stream == null)
                return 0;
            if (!stream.CanSeek)
            {
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                stream = copy;
            }
            return stream.Length - stream.Position;
        }
    }
}
