using System;
using System.IO;
using qualelia.Capture.Encoders;
using System.Xml;
using qualelia.CaptureCAM.Utility;
using System.Runtime.Serialization;
using Microsoft.Win32;
using qualelia.Capture.GigE;
using qualelia.CaptureCAM;

namespace qualelia.CaptureCAM
{
    [DataContract]
    public class CGigECamSourceConfig : CameraSourceConfig
    {
        /// <summary>
        /// A saved config with another version number is loaded read-only and written back
        /// unchanged.
        /// </summary>
        private const int Version = 1;	    // 1: switch to SourceConfigs having GUID as SaveFolderType all as absolute file paths

        /// <summary>
        /// Camera Name (is informational only)
        /// </summary>
        [DataMember] public string CameraName;

        /// <summary>
        /// Device Number (as indicated by Windows Network) to refelct the ethernet device number, which shall be used for the capture
        /// </summary>
        [DataMember] public int DeviceNumber;

        /// <summary>
        /// Camera MAC address needed to find camera after boot
        /// </summary>
        [DataMember] public ulong CameraMAC;

        /// <summary>
        /// FrameRate shall be set in the properties page and will only be used as storage!
        /// </summary>
        double frameRate;

        /// <summary>
        /// Slave cameras are created by CebusSlaveSourceConfig.
        /// </summary>
        [DataMember] public bool IsSlave;                                   // is the camera a slave camera
        /// <summary>
        /// Use dynamic settings for multicast instead of also boot parameter
        /// </summary>
        [DataMember] public bool UseDynamicMulticastSettings;
        /// <summary>
        /// If dynamic setting for multicast is not used this is the fixed parameter given for multicast
        /// </summary>
        [DataMember] public string MulticastIPAddress;
        /// <summary>
        /// Multicast port, shall be non-zero for multicasting
        /// </summary>
        [DataMember] public int MulticastPort;
        /// <summary>
        /// SDK needed to capture frames (CVB or eBUS), MIL has no SDK
        /// </summary>
        [DataMember] int activeGigESDK = 0;

        /// <summary>
        /// Dataformat: the (FULL) path/DCF file to be loaded for acquiring video data
        /// </summary>
        [DataMember] public string Dataformat;
        /// <summary>
        /// Load the dcf file on the remote (GigE) machine or always on the server
        /// </summary>
        [DataMember] public bool LoadDcfOnRemoteClient;
        /// <summary>
        /// Raw contents of the Dataformat file; null means no file is used. Not a DataMember, so it
        /// is rebuilt from Dataformat.
        /// </summary>
        byte[] digitizerConfiguration;
        /// <summary>
        /// The Mono bits
        /// </summary>
        public int MonoBits;
        /// <summary>
        /// CCmEncoder coder settings
        /// </summary>
        EncoderConfig encConfig;
        /// <summary>
        /// FrameTimeout in ms : When a new frame is expected after FrameTimeout in 'ms' the GigE connection will be closed
        /// Will only be set initially to ten times the frame duration (and shall never be less than 1 s).
        /// Will be changed only by user by changing the XML entry.
        /// </summary>
        [DataMember] public int FrameTimeout;
        /// <summary>
        /// UseTurboDrive for CVB: it will use UDP drivers, which are faster, but may not work in all cases (i.e. protocol mismatch)
        /// </summary>
        [DataMember] public bool UseTurboDrive;

        public int BitSize, BandSize, ColorMode;

        public CGigECamSourceConfig()
        {
            encConfig = new EncoderConfig();
            CameraName = "";
            DeviceNumber = -1;
            CameraMAC = 0;
            FrameRate = 25.0;
            IsSlave = false;
            UseDynamicMulticastSettings = true;
            MulticastIPAddress = "";
            MulticastPort = 0;
            Dataformat = "";
            BitSize = 0;
            BandSize = 0;
            ColorMode = 0;

            MonoBits = 0;
            // 25 fps gives 10,000,000 / 25 = 400,000 ticks of 100 ns, i.e. 40 ms.
            FrameDuration = (long)(10 * 1000 * 1000 / FrameRate);
            GopSize = 30;

            // Ten frame durations in ms, with a minimum of 1 s: at 25 fps, 10 * 40 = 400 ms
            // becomes 1000 ms.
            FrameTimeout = Math.Max(1000, 10 * (int)(FrameDuration / 10000));

            LoadDcfOnRemoteClient = true;

            PixelConverterSettings = null;

            activeGigESDK = (int)GigESDK.MIL;
            UseTurboDrive = false;
        }

        public CGigECamSourceConfig(GigESDK sdk)
            : this()
        {
            activeGigESDK = (int)sdk;
        }

        public CGigECamSourceConfig(CGigECamSourceConfig source)
            : base(source)
        {
            // Encoder and pixel settings are copied deep so the copy can be edited apart from the
            // source.
            encConfig = new EncoderConfig(source.EncConfig);
            CameraName = source.CameraName;
            DeviceNumber = source.DeviceNumber;
            CameraMAC = source.CameraMAC;
            // FrameRate is set after base(source) so FrameDuration is recomputed from the copied
            // rate.
            FrameRate = source.FrameRate;
            IsSlave = source.IsSlave;            
            UseDynamicMulticastSettings = source.UseDynamicMulticastSettings;
            MulticastIPAddress = source.MulticastIPAddress;
            MulticastPort = source.MulticastPort;
            Dataformat = source.Dataformat;
            LoadDcfOnRemoteClient = source.LoadDcfOnRemoteClient;
            if (source.digitizerConfiguration != null)
            {
                digitizerConfiguration = new byte[source.digitizerConfiguration.Length];
                // The digitizer bytes are copied, so the two configs never share one buffer.
                Buffer.BlockCopy(source.digitizerConfiguration, 0, this.digitizerConfiguration, 0, source.digitizerConfiguration.Length);
            }
            BitSize = source.BitSize;
            BandSize = source.BandSize;
            ColorMode = source.ColorMode;
            MonoBits = source.MonoBits;
            FrameTimeout = source.FrameTimeout;
            PixelConverterSettings = source.PixelConverterSettings != null ? new CPixelConverterSettings(source.PixelConverterSettings) : null;
            activeGigESDK = source.activeGigESDK;
            UseTurboDrive = source.UseTurboDrive;
        }

        public GigESDK ActiveGigESDK { get { return (GigESDK)this.activeGigESDK; } }

        /// <summary>
        /// Reloads the digitizer data from the Dataformat file and returns true only when the
        /// content changed. A read error returns false and keeps the old data.
        /// </summary>
        public bool UpdateDigitizerConfiguration()
        {
            try
            {
                if (string.IsNullOrEmpty(Dataformat)) //no dcf file -> default
                {
                    bool bChange = digitizerConfiguration != null;
                    digitizerConfiguration = null;
                    return bChange;
                }
                else
                {
                    byte[] oldBuffer = digitizerConfiguration;
                    byte[] buffer = System.IO.File.ReadAllBytes(Dataformat);
                    // The comparison is taken before the new buffer is stored, otherwise it would
                    // compare the data with itself.
                    bool bChange = !qualelia.CaptureCAM.Utility.ArrayCompare.CompareArray(oldBuffer, buffer);
                    UpdateDigitizerConfiguration(buffer);
                    return bChange;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void UpdateDigitizerConfiguration(byte[] buffer)
        {
            if (buffer != null)
            {
                digitizerConfiguration = new byte[buffer.Length];
                Buffer.BlockCopy(buffer, 0, digitizerConfiguration, 0, buffer.Length);
            }
            else
            {
                digitizerConfiguration = null;
            }
        }

        /// <summary>
        /// The Pixel Converter settings: null if bayer filter encoding does not need post-processing of the data stream
        /// </summary>
        [DataMember] public CPixelConverterSettings PixelConverterSettings { get; set; }

        /// <summary>
        /// property: CCmEncoder coder settings
        /// </summary>
        [DataMember] public EncoderConfig EncConfig
        {
            get { return encConfig; }
            set { encConfig = value; }
        }
        /// <summary>
        /// FrameRate in fps (setting calculates also FrameDuration)
        /// </summary>
        [DataMember] public double FrameRate
        {
            get
            {
                return frameRate;
            }
            set
            {
                // An unchanged rate returns early and leaves FrameDuration untouched; a rate of 0
                // gives an infinite double cast to long.
                if (frameRate == value)
                    return;

                frameRate = value;
                FrameDuration = (long)(10 * 1000 * 1000 / FrameRate);
            }
        }

        public void UpdateEncoderConfig()
        {
            encConfig.Width = Width;
            encConfig.Height = Height;
            encConfig.GOPSize = GopSize;
            encConfig.Framerate = FrameRate;            
        }

        /// <summary>
        /// Returns the appropriate color format for the current codec that is selected
        /// </summary>
        /// <returns></returns>
        public override uint GetColorFormat()
        {
            // Any codec other than HEVC reports the h264 format.
            if (encConfig.VideoCodec == Codec.HEVC)
                return 0x43564548; // format in CaptureCAM for HEVC
            else
                return 0x31435641; // format in CaptureCAM for h264
        }

        /// <summary>
        /// Sets the required width and height
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetFormat(long width, long height)
        {
            try
            {
                Width = (int)width;
                Height = (int)height;
            }
            catch (Exception)
            {
                //no throw
            }
        }
        /// <summary>
        /// Store settings to XML
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            // A read-only config writes back the exact XML it was loaded from, so fields of a
            // newer or foreign version are not lost.
            if (ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            XmlHelper.AddElement(writer, "Version", Version);



            base.SaveToXml(writer);


            // The SDK element name must match the one LoadFromXml looks up for the same
            // activeGigESDK.
            if (activeGigESDK == (int)GigESDK.CVB)
                writer.WriteStartElement("CVB");
            else if (activeGigESDK == (int)GigESDK.eBUS)
                writer.WriteStartElement("eBUS");
            else
                writer.WriteStartElement("MIL");

            XmlHelper.AddElement(writer, "DeviceNumber", DeviceNumber);
            // The MAC is written as a double and read back as UInt64; values above 2^53 lose their
            // low bits.
            XmlHelper.AddElement(writer, "CameraMAC", (double)CameraMAC);
            XmlHelper.AddElement(writer, "Dataformat", Dataformat);
            XmlHelper.AddElement(writer, "LoadOnClientRemote", LoadDcfOnRemoteClient);
            XmlHelper.AddElement(writer, "FrameTimeout", FrameTimeout);
            XmlHelper.AddElement(writer, "UseTurboDrive", UseTurboDrive);
            XmlHelper.AddElement(writer, "IsSlave", IsSlave);
            XmlHelper.AddElement(writer, "UseDynamicMulticastSettings", UseDynamicMulticastSettings);
            XmlHelper.AddElement(writer, "MulticastIPAddress", MulticastIPAddress);
            XmlHelper.AddElement(writer, "MulticastPort", MulticastPort);
                                       
            writer.WriteEndElement();

            writer.WriteStartElement("Encoder");
            encConfig.SaveToXml(writer);
            writer.WriteEndElement();

            if (PixelConverterSettings != null)
            {
                writer.WriteStartElement("PixelConverterSettings");
                PixelConverterSettings.SaveToXml(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Load settings from XML
        /// </summary>
        /// <param name="root"></param>
        /// <param name="bIsReadOnly">sets readonly attribute on this object for CPP consumtion</param>
        public override void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {

            int versionNr = XmlHelper.LoadElementInt(root, "Version", Version);
            // Any version other than the current one makes the whole object read-only and keeps
            // the raw XML for SaveToXml.
            if (bIsReadOnly || (versionNr != Version))
            {
                ReadOnly = true;
                savedConfig = XmlHelper.Serialize(root);
            }

            base.LoadFromXml(root, ReadOnly);
            // FrameRate is derived from the loaded FrameDuration: 400,000 ticks gives 1.0e7 /
            // 400,000 = 25 fps. A zero duration gives infinity.
            FrameRate = (1.0e7 / FrameDuration);

            // Only the element for this object's own SDK is read; the SDK itself is set by the
            // constructor, not by the XML.
            XmlNode digNode = activeGigESDK == (int)GigESDK.CVB ? 
                                  root["CVB"] : (activeGigESDK == (int)GigESDK.eBUS ? 
                                  root["eBUS"] : 
                                  root["MIL"]);

            if (digNode != null)
            {
                this.DeviceNumber = XmlHelper.LoadElementInt(digNode, "DeviceNumber", this.DeviceNumber);
                this.CameraMAC = XmlHelper.LoadElementUInt64(digNode, "CameraMAC", this.CameraMAC);            
                this.Dataformat = XmlHelper.LoadElementString(digNode, "Dataformat", this.Dataformat);
                LoadDcfOnRemoteClient = XmlHelper.LoadElementBool(digNode, "LoadOnClientRemote", this.LoadDcfOnRemoteClient);
                FrameTimeout = XmlHelper.LoadElementInt(digNode, "FrameTimeout", FrameTimeout);
                UseTurboDrive = XmlHelper.LoadElementBool(digNode, "UseTurboDrive", UseTurboDrive);
                this.IsSlave = XmlHelper.LoadElementBool(digNode, "IsSlave", this.IsSlave);
                UseDynamicMulticastSettings = XmlHelper.LoadElementBool(digNode, "UseDynamicMulticastSettings", this.UseDynamicMulticastSettings);
                MulticastIPAddress = XmlHelper.LoadElementString(digNode, "MulticastIPAddress", this.MulticastIPAddress);
                MulticastPort = XmlHelper.LoadElementInt(digNode, "MulticastPort", this.MulticastPort);
            }
            else
            {
                // Without an SDK element, only the MIL layout of older files is read; other SDKs
                // keep their defaults.
                if (activeGigESDK == (int)GigESDK.MIL)
                {
                    this.Dataformat = XmlHelper.LoadElementString(root, "DataFormat", this.Dataformat); //version with wrong case of nodename          
                    LoadDcfOnRemoteClient = false; //default false for MIL
                    ulong tmpMac = XmlHelper.LoadElementUInt64(root, "DigitizerMACAddress", 0);
                    // Older files stored the MAC in another byte order; see ConvertOldToNewMAC.
                    this.CameraMAC = ConvertOldToNewMAC(tmpMac);
                }
            }
            // The digitizer data is reloaded after Dataformat is known, so the file is read at
            // load time.
            UpdateDigitizerConfiguration();

            XmlNode encNode = root["Encoder"];
            if (encNode != null)
            {
                encConfig.LoadFromXml(encNode);
            }
            else  //old version
            {
                this.encConfig.Bitrate = XmlHelper.LoadElementInt(root, "BitRate", this.encConfig.Bitrate);
                int tmpi = XmlHelper.LoadElementInt(root, "RateControlMethod", (int)this.encConfig.BitrateControl);
                // Only values up to VBR are taken; larger values keep the current rate control.
                if (tmpi <= (int)BitrateControlType.VBR)
                {
                    this.encConfig.BitrateControl = (BitrateControlType)tmpi;
                }
            }

            XmlNode pixelConverterNode = root["PixelConverterSettings"];
            if (pixelConverterNode != null)
            {
                this.PixelConverterSettings = new CPixelConverterSettings();
                this.PixelConverterSettings.LoadFromXml(pixelConverterNode, bIsReadOnly);
            }
        }

        /// <summary>
        /// Reorders the six MAC bytes: old bytes 3,2,1,0,5,4 become new bytes 0..5, and the top two
        /// bytes are cleared.
        /// </summary>
        static ulong ConvertOldToNewMAC(ulong oldMac)
        {
            byte[] macBytes = BitConverter.GetBytes(oldMac);
            return BitConverter.ToUInt64(new byte[] { macBytes[3], macBytes[2], macBytes[1], macBytes[0], macBytes[5], macBytes[4], 0, 0 }, 0);
        }

        public override bool IsSame(CameraSourceConfig newConfig)
        {
            // Base comparison runs first; the type check follows, so another config type returns
            // false.
            if (!base.IsSame(newConfig))
                return false;

            CGigECamSourceConfig n = newConfig as CGigECamSourceConfig;
            if (n == null)
                return false;

            if (this.CameraMAC != n.CameraMAC)
                return false;

            if (this.FrameTimeout != n.FrameTimeout)
                return false;

            if (this.UseDynamicMulticastSettings != n.UseDynamicMulticastSettings)
                return false;

            if (this.MulticastIPAddress != n.MulticastIPAddress)
                return false;

            if (this.MulticastPort != n.MulticastPort)
                return false;

            if (this.Dataformat != n.Dataformat)
                return false;

            if (this.LoadDcfOnRemoteClient != n.LoadDcfOnRemoteClient)
                return false;

            if (this.UseTurboDrive != n.UseTurboDrive)
                return false;

            if (this.IsSlave != n.IsSlave)
                return false;

            if (this.GopSize != n.GopSize)
                return false;

            if (!this.EncConfig.IsSame(n.encConfig))
                return false;

            if (this.PixelConverterSettings == null && n.PixelConverterSettings != null)
                return false;

            if (this.PixelConverterSettings != null && n.PixelConverterSettings == null)
                return false;

            if (this.PixelConverterSettings != null && !this.PixelConverterSettings.IsSame(n.PixelConverterSettings))
                return false;

            return true;
        }

        public override Boolean SettingsContentChanged(CameraSourceConfig newConfig)
        {
            if (newConfig == null)
                return true;
            
            // The cast throws InvalidCastException if newConfig is of another config type.
            CGigECamSourceConfig m = (CGigECamSourceConfig)newConfig;
            // A config with no loaded digitizer data reads its file first; this changes the passed
            // object.
            if (m.digitizerConfiguration == null)
                m.UpdateDigitizerConfiguration();
            
            return !Utility.ArrayCompare.CompareArray(digitizerConfiguration, m.digitizerConfiguration);
        }
    }
}
