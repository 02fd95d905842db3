using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>A client whose channel is built on demand and kept for reuse until it is closed.</summary>
    public interface IBaseCachedClient
    {
        bool IsDisposed { get; }
        Type FactoryType { get; }
        bool Build();
        void CloseChannel();
    }

    /// <summary>
    /// Keeps one channel of T to "Endpoint" formatted with "Address" (the server's host name given by
    /// the caller) open for reuse. The derived class holds the binding, the endpoint and the channel.
    /// </summary>
    public abstract class BaseCachedClient<T> : IDisposable where T : class
    {
        protected abstract IChannelFactory<T> Factory { get; set; }
        protected abstract T Channel { get; set; }
        protected abstract Guid Id { get; }
        protected abstract string Address { get; }
        protected abstract string Endpoint { get; }
        protected abstract NetTcpBinding Binding { get; }
        protected abstract void ClearChannel();

        protected bool Disposed { get; private set; }

        /// <summary>Creates factory and channel; false when disposed, without an address, or on failure.</summary>
        protected bool InternalBuild()
        {
            if (Disposed || string.IsNullOrEmpty(Address) || Binding == null || string.IsNullOrEmpty(Endpoint))
                return false;
            InternalCloseChannel();
            try
            {
                var factory = new ChannelFactory<T>(Binding, new EndpointAddress(string.Format(Endpoint, Address)));
                Factory = factory;
                Channel = factory.CreateChannel();
                return true;
            }
            catch (Exception e)
            {
                Logging.HandleSilent(e, "BaseCachedClient Build {0} ({1})", Address, Id);
                InternalCloseChannel();
                return false;
            }
        }

        protected void SetMaxItemsInObjectGraph(int maxItems)
        {
            var factory = Factory as ChannelFactory;
            if (factory == null)
                return;
            foreach (OperationDescription op in factory.Endpoint.Contract.Operations)
            {
                var behavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior != null)
                    behavior.MaxItemsInObjectGraph = maxItems;
            }
        }

        /// <summary>Closes channel and factory (aborting what cannot close) and forgets them.</summary>
        protected void InternalCloseChannel()
        {
            Release(Channel as ICommunicationObject);
            ClearChannel();
            Release(Factory);
            Factory = null;
        }

        static void Release(ICommunicationObject obj)
        {
            if (obj == null)
                return;
            try
            {
                if (obj.State == CommunicationState.Faulted)
                    obj.Abort();
                else
                    obj.Close();
            }
            catch (Exception)
            {
                obj.Abort();
            }
        }

        public void Dispose()
        {
            if (Disposed)
                return;
            InternalCloseChannel();
            Disposed = true;
        }
    }
}
