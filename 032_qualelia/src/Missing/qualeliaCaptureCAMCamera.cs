using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// A camera of a CaptureCAM module: the server's id of the camera (deviceId, empty while no camera
    /// of the server is assigned) and its name without the module's prefix. Its block of channels
    /// (Channels) starts with the camera itself; the block's other channels are the camera's signals.
    /// </summary>
    public class qualeliaCaptureCAMCamera : IoSignalBase
    {
        public string deviceId { get; set; } = "";
        public string NameWithoutPrefix { get; set; } = "";

        /// <summary>The camera's block of count channels: the camera, then its signals named "name.n".</summary>
        public IoSignalBase[] CreateChannels(int count)
        {
            IoSignalBase[] channels = new IoSignalBase[count];
            channels[0] = this;
            for (int n = 1; n < count; n++)
                channels[n] = new Signal { Name = Name + "." + n, Active = Active };
            return channels;
        }

        /// <summary>A signal of a camera.</summary>
        public class Signal : IoSignalBase
        {
        }
    }
}
