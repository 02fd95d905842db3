using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// A CaptureCAM module (ModuleType.ModuleTypeCaptureLite) of the configuration: the capture server it
    /// reads (ServerName, PortNr: the server's port), its number of cameras and the server's camera interface
    /// version, kept as attributes of its element. IsNewlyCreated stays true until the module came from a
    /// stored configuration, so camera names are taken from the server only then. Its cameras: one link holds
    /// a slot for each camera a server can have (Channels: qualeliaCaptureCAMCamera[]); NrCameras of them are
    /// used. Its signals are each camera's block of ChannelsPerCamera channels in camera order.
    /// </summary>
    public class qualeliaCaptureCAMModule : iocalv
    {
        public const int MaxCameras = 64;
        public const int ChannelsPerCamera = 10;

        public string ServerName { get; set; } = "";
        public int PortNr { get; set; } = 3000;
        public int NrCameras { get; set; }
        public int CamVersion { get; set; }
        public bool IsNewlyCreated { get; set; } = true;

        public qualeliaCaptureCAMModule()
        {
            iojn = ModuleType.ModuleTypeCaptureLite;
            qualeliaCaptureCAMCamera[] cameras = new qualeliaCaptureCAMCamera[MaxCameras];
            IoSignalBase[] channels = new IoSignalBase[MaxCameras * ChannelsPerCamera];
            for (int i = 0; i < MaxCameras; i++)
            {
                cameras[i] = new qualeliaCaptureCAMCamera { Name = "Camera " + (i + 1), NameWithoutPrefix = "Camera " + (i + 1), Active = true };
                cameras[i].CreateChannels(ChannelsPerCamera).CopyTo(channels, i * ChannelsPerCamera);
            }
            ((IoModule)this).Links = new[] { new IoLink { Channels = cameras, DigitalSignals = channels } };
        }

        /// <summary>True when it is configured as a module of a device, not as a free standing block.</summary>
        public bool IsModule()
        {
            return ParentDevice != null;
        }

        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            w.WriteAttributeString("Server", ServerName);
            w.WriteAttributeString("Port", PortNr.ToString());
            w.WriteAttributeString("Cameras", NrCameras.ToString());
            w.WriteAttributeString("CamVersion", CamVersion.ToString());
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            IsNewlyCreated = false;
            ServerName = e.GetAttribute("Server");
            if (e.HasAttribute("Port"))
                PortNr = iocagx.Int(e, "Port");
            NrCameras = iocagx.Int(e, "Cameras");
            CamVersion = iocagx.Int(e, "CamVersion");
        }
    }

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
