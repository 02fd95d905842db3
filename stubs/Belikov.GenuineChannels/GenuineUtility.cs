// Stand-in for Belikov.GenuineChannels' GenuineUtility: finds the channel, URL and host behind a proxy.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.Utilities
{
    public static class GenuineUtility
    {
        /// <summary>Splits "scheme://host:port/object" into "scheme://host:port" (returned) and "/object".</summary>
        public static string Parse(string url, out string tail)
        {
            tail = null;
            if (url == null)
                return null;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0)
                return null;
            int slash = url.IndexOf('/', scheme + 3);
            if (slash < 0)
                return url;
            tail = url.Substring(slash);
            return url.Substring(0, slash);
        }

        /// <summary>The URL a proxy calls and the context of the registered channel that carries it.</summary>
        public static void FetchChannelUriFromMbr(MarshalByRefObject mbo, out string uri, out ITransportContext iTransportContext)
        {
            uri = null;
            iTransportContext = null;
            if (mbo == null || !RemotingServices.IsTransparentProxy(mbo))
                return;
            ObjRef objRef = RemotingServices.GetObjRefForProxy(mbo);
            if (objRef == null || objRef.URI == null)
                return;

            string url = objRef.URI.Contains("://") ? objRef.URI : null;
            if (url == null && objRef.ChannelInfo != null)
                foreach (object data in objRef.ChannelInfo.ChannelData)
                {
                    ChannelDataStore store = data as ChannelDataStore;
                    if (store != null && store.ChannelUris != null && store.ChannelUris.Length > 0)
                    {
                        url = store.ChannelUris[0] + (objRef.URI.StartsWith("/") ? "" : "/") + objRef.URI;
                        break;
                    }
                }

            foreach (IChannel channel in ChannelServices.RegisteredChannels)
            {
                GenuineTcpChannel genuine = channel as GenuineTcpChannel;
                if (genuine != null && genuine.ToTcpUrl(url) != null)
                {
                    uri = url;
                    iTransportContext = genuine.ITransportContext;
                    return;
                }
            }
        }

        public static ITransportContext FetchTransportContextFromMbr(MarshalByRefObject mbo)
        {
            string uri;
            ITransportContext context;
            FetchChannelUriFromMbr(mbo, out uri, out context);
            return context;
        }

        /// <summary>The host a proxy calls, or null when no registered channel carries it.</summary>
        public static HostInformation FetchHostInformationFromMbr(MarshalByRefObject mbo)
        {
            string uri;
            ITransportContext context;
            FetchChannelUriFromMbr(mbo, out uri, out context);
            if (context == null)
                return null;
            string tail;
            return context.KnownHosts.Get(Parse(uri, out tail));
        }
    }
}
