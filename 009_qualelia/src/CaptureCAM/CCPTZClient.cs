/*
 * Provides a WCF client for the ICCPTZ contract that sends camera pan-tilt-zoom, preset, focus and
 * status calls over net.tcp to a service on a given host. The static constructor builds one
 * NetTcpBinding with fixed timeouts and message limits, and every instance shares it. Each
 * instance puts its host into the endpoint template and raises the serializer's object-graph item
 * limit on every contract operation before any call is made. Each contract method passes its
 * arguments unchanged to the channel and returns the reply, so faults and timeouts reach the
 * caller. SafeClose ends the channel and falls back to Abort when a normal close is not possible.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;

namespace qualelia.CaptureCAM
{
    [ServiceBehavior(MaxItemsInObjectGraph = 5000000)]
    public class CCPTZClient : ClientBase<ICCPTZ>, ICCPTZ
    {
        /// <summary>
        /// Built once by the static constructor and passed to the base constructor of every
        /// instance, so all clients get the same timeouts and size limits.
        /// </summary>
        private static NetTcpBinding binding;

        /// <summary>
        /// Composite format string whose {0} is replaced by the host name or address given to the
        /// constructor.
        /// </summary>
        private static System.String endpoint;

        // static constructor
        static CCPTZClient()
        {
            // SecurityMode.None sends messages without transport or message security, and the
            // second argument false turns reliable sessions off.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(60);
            binding.SendTimeout = TimeSpan.FromSeconds(60);
            // MaxReceivedMessageSize and MaxBufferSize are given the same value because WCF
            // requires them to match in buffered transfer mode, which is the NetTcpBinding
            // default.
            binding.MaxReceivedMessageSize = 20971520;
            binding.MaxBufferSize = 20971520;
            binding.MaxBufferPoolSize = 4194304;
            // Lifts every XML reader quota (depth, string and array length and so on), so only the
            // message size limits above bound a reply.
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;

            endpoint = "net.tcp://{0}:14809/CCPTZ";
        }

        /// <summary>
        /// Connects to a service on the local machine by passing "localhost" to the address
        /// constructor.
        /// </summary>
        public CCPTZClient()
            :this("localhost")
        {
        }

        public CCPTZClient(System.String address)
            : base(binding, new EndpointAddress(string.Format(endpoint, address)))
        {
            // Runs in the constructor because operation behaviors take effect when the factory
            // opens, and the first contract call opens it implicitly.
            SetMaxItemsInObjectGraph(ChannelFactory, 5000000);
        }

        /// <summary>
        /// Walks every operation in the contract description and sets the limit on its
        /// DataContractSerializerOperationBehavior. Operations that lack that behavior are skipped.
        /// </summary>
        private void SetMaxItemsInObjectGraph(ChannelFactory factory, int maxItems)
        {
            foreach (OperationDescription operation in factory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior != null)
                    behavior.MaxItemsInObjectGraph = maxItems;
            }
        }

        /// <summary>
        /// Use this instead of a plain Close when the channel may have faulted. Close throws on a
        /// faulted channel, so that state goes straight to Abort, and any exception thrown by Close
        /// is caught and followed by Abort.
        /// </summary>
        public void SafeClose()
        {
            try
            {
                if (this.InnerChannel.State != CommunicationState.Faulted)
                    InnerChannel.Close();
                else
                    InnerChannel.Abort();
            }
            catch (CommunicationException)
            {
                // CommunicationException and TimeoutException are the expected failures of Close,
                // so they are absorbed silently after the abort.
                InnerChannel.Abort();
            }
            catch (TimeoutException)
            {
                InnerChannel.Abort();
            }
            catch (System.Exception exc)
            {
                InnerChannel.Abort();
                // Only unexpected exception types are logged, and only at debug level.
                qualelia.Logging.qualeliaLogger.DebugFormat("Unexpected exception in CCPTZClient::SafeClose: {0}", exc);
            }
        }

        public void AbsoluteMove(System.String cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, System.String username, System.String password)
        {
            // Calls are passed straight through, so a failing call can leave the channel Faulted,
            // which is the state SafeClose checks.
            this.Channel.AbsoluteMove(cameraId, position, speed, username, password);
        }

        public void ContinuousMove(System.String cameraId, PanTiltZoomVector velocity, System.String username, System.String password)
        {
            this.Channel.ContinuousMove(cameraId, velocity, username, password);
        }

        public void RelativeMove(System.String cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, System.String username, System.String password)
        {
            this.Channel.RelativeMove(cameraId, translation, speed, username, password);
        }

        public void Goto(System.String cameraId, System.String presetToken, PanTiltZoomVector speed, System.String username, System.String password)
        {
            this.Channel.Goto(cameraId, presetToken, speed, username, password);
        }

        /// <summary>
        /// Unlike Goto, which names a preset by a token string, this call picks the preset by an
        /// integer index.
        /// </summary>
        public void GotoPreset(System.String cameraId, System.Int32 preset_index, PanTiltZoomVector speed, System.String username, System.String password)
        {
            this.Channel.GotoPreset(cameraId, preset_index, speed, username, password);
        }

        public void Stop(System.String cameraId, System.String username, System.String password)
        {
            this.Channel.Stop(cameraId, username, password);
        }

        public System.String SetPreset(System.String cameraId, System.String presetName, System.String presetToken, System.String username, System.String password)
        {
            // Returns the service's string reply unchanged. Its content is decided by the service.
            return this.Channel.SetPreset(cameraId, presetName, presetToken, username, password);
        }

        public void RemovePreset(System.String cameraId, System.String presetToken, System.String username, System.String password)
        {
            this.Channel.RemovePreset(cameraId, presetToken, username, password);
        }

        public void SetAutoFocus(System.String cameraId, System.Boolean on, System.String username, System.String password)
        {
            this.Channel.SetAutoFocus(cameraId, on, username, password);
        }
        
        public System.String SetHomePreset(System.String cameraId, System.String presetName, System.String presetToken, System.String username, System.String password)
        {
            return this.Channel.SetHomePreset(cameraId, presetName, presetToken, username, password);
        }

        /// <summary>
        /// The V4 methods mirror the ones above but carry the credentials in one LoginData object
        /// instead of separate username and password strings.
        /// </summary>
        public void AbsoluteMoveV4(System.String cameraId, PanTiltZoomVector position, PanTiltZoomVector speed, LoginData logindata)
        {
            this.Channel.AbsoluteMoveV4(cameraId, position, speed, logindata);
        }

        public void ContinuousMoveV4(System.String cameraId, PanTiltZoomVector velocity, LoginData logindata)
        {
            this.Channel.ContinuousMoveV4(cameraId, velocity, logindata);
        }

        public void RelativeMoveV4(System.String cameraId, PanTiltZoomVector translation, PanTiltZoomVector speed, LoginData logindata)
        {
            this.Channel.RelativeMoveV4(cameraId, translation, speed, logindata);
        }

        public void GotoV4(System.String cameraId, System.String presetToken, PanTiltZoomVector speed, LoginData logindata)
        {
            this.Channel.GotoV4(cameraId, presetToken, speed, logindata);
        }

        public void GotoPresetV4(System.String cameraId, System.Int32 preset_index, PanTiltZoomVector speed, LoginData logindata)
        {
            this.Channel.GotoPresetV4(cameraId, preset_index, speed, logindata);
        }

        public void StopV4(System.String cameraId, LoginData logindata)
        {
            this.Channel.StopV4(cameraId, logindata);
        }

        public System.String SetPresetV4(System.String cameraId, System.String presetName, System.String presetToken, LoginData logindata)
        {
            return this.Channel.SetPresetV4(cameraId, presetName, presetToken, logindata);
        }

        public void RemovePresetV4(System.String cameraId, System.String presetToken, LoginData logindata)
        {
            this.Channel.RemovePresetV4(cameraId, presetToken, logindata);
        }

        public void SetAutoFocusV4(System.String cameraId, System.Boolean on, LoginData logindata)
        {
            this.Channel.SetAutoFocusV4(cameraId, on, logindata);
        }

        public System.String SetHomePresetV4(System.String cameraId, System.String presetName, System.String presetToken, LoginData logindata)
        {
            return this.Channel.SetHomePresetV4(cameraId, presetName, presetToken, logindata);
        }

        /// <summary>
        /// The query methods take only the camera id and send no credentials.
        /// </summary>
        public PTZCapabilities GetCapabilities(System.String cameraId)
        {
            return this.Channel.GetCapabilities(cameraId);
        }

        public PTZPreset GetHomePreset(System.String cameraId)
        {
            return this.Channel.GetHomePreset(cameraId);
        }

        public PTZStatus GetStatus(System.String cameraId)
        {
            return this.Channel.GetStatus(cameraId);
        }

        public PTZPreset[] GetPresets(System.String cameraId)
        {
            return this.Channel.GetPresets(cameraId);
        }

    }
}
