using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// The cameras of a CaptureCAM module: one link holds a slot for each camera a server can have
    /// (Channels: qualeliaCaptureCAMCamera[]); NrCameras of them are used. Its signals are each camera's
    /// block of ChannelsPerCamera channels in camera order. PortNr is the capture server's port.
    /// </summary>
    public partial class qualeliaCaptureCAMModule
    {
        public const int MaxCameras = 64;
        public const int ChannelsPerCamera = 10;

        public int PortNr { get; set; } = 3000;

        public qualeliaCaptureCAMModule()
        {
            qualeliaCaptureCAMCamera[] cameras = new qualeliaCaptureCAMCamera[MaxCameras];
            IoSignalBase[] channels = new IoSignalBase[MaxCameras * ChannelsPerCamera];
            for (int i = 0; i < MaxCameras; i++)
            {
                cameras[i] = new qualeliaCaptureCAMCamera { Name = "Camera " + (i + 1), NameWithoutPrefix = "Camera " + (i + 1), Active = true };
                cameras[i].CreateChannels(ChannelsPerCamera).CopyTo(channels, i * ChannelsPerCamera);
            }
            Links = new[] { new IoLink { Channels = cameras, DigitalSignals = channels } };
        }
    }
}
