using System;
using qualelia.HD.Client.Interfaces;

namespace qualelia.HD.Client
{
    /// <summary>Hands data requests of the host's views to the reader's channel manager.</summary>
    public class HdDataRequestAdapter
    {
        public HdDataRequestAdapter(IHdReader reader)
        {
            Reader = reader;
        }

        public IHdReader Reader { get; private set; }

        /// <summary>References the ids on the reader; null while it is not connected.</summary>
        public IHdChannel[] AddReferences(string[] ids)
        {
            return Reader != null && Reader.IsConnected() && Reader.ChannelManager != null ? Reader.ChannelManager.AddReferences(ids) : null;
        }
    }

    /// <summary>Raises OnRequest for each notification the HD server sends the client.</summary>
    public class HdReplyHandler
    {
        readonly IHdReader reader;

        public HdReplyHandler(IHdReader reader)
        {
            this.reader = reader;
            if (reader != null) reader.Notify += n => { if (OnRequest != null) OnRequest(this, new HdRequestEventArgs(n)); };
        }

        public event EventHandler<HdRequestEventArgs> OnRequest;
    }

    public class HdRequestEventArgs : EventArgs
    {
        public HdRequestEventArgs(HdNotification notification) { Notification = notification; }
        public HdNotification Notification { get; private set; }
    }
}
