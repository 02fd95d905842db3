/*
 * Holds the settings for a network camera source and saves them to XML and loads them back through
 * XmlHelper, passing the password through Crypt in both directions. The isAlternative flag, set by
 * SetAlternativeFlag and cleared by RemoveAlternativeFlag, decides which set of elements SaveToXml
 * writes and LoadFromXml reads. In alternative mode a non-empty profile token selects the profile
 * subset, and an empty one selects the URI and credential subset. If a config is loaded read-only,
 * or its Version element differs, the raw XML is kept and SaveToXml writes it back unchanged.
 * IsSame compares against another config and can copy KeepAlive onto it. The flag is not stored in
 * the XML, so set it before calling either Load or Save.
 */
using System;
using System.Text;
using System.Xml;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    public class OnvifSourceConfig : qualelia.CaptureCAM.CameraSourceConfig, INetworkCameraConfig, IAlternativeLiveSourceConfig, ICCConfiguration
    {
        /// <summary>
        /// Defaults for a new source. FrameDuration counts 10,000,000 units per second, so 25 fps
        /// gives 400,000. URI starts as a placeholder so that SaveToXml can read URI.AbsoluteUri
        /// before anything has been loaded.
        /// </summary>
        public OnvifSourceConfig()
        {
            Width = 640;
            Height = 480;
            GopSize = 25;
            framerate = 25.0;
            FrameDuration = (long) (10000000.0 / framerate);
            TransportProtocol = "UDP";
            URI = new Uri("http://localhost");
            encoding = "H264";
            encodingPreciseName = "H264";
            PortNr = 0;
            KeepAlive = RtspKeepAliveState.Undefined;
        }

        /// <summary>
        /// Maps Encoding and EncodingPrecise to a color format code. The string comparisons are
        /// exact and case-sensitive. H264 is the result for "H264" and also for any other or null
        /// Encoding, so "h265" gives H264 and not HEVC.
        /// </summary>
        public override uint GetColorFormat()
        {
            uint colorFormat = 875967048u; // H264
            if (Encoding == "H264")
            {
                // AVC1 is picked only when Encoding is "H264" and the precise name is "AVC1". A
                // precise name of "AVC1" has no effect with any other Encoding.
                if (encodingPreciseName == "AVC1")
                {
                    colorFormat = 826496577u; // AVC1
                }
            }
            else if (Encoding == "MPEG4")
            {
                colorFormat = 808802372u; // DX50
            }
            else if (Encoding == "H265")
            {
                colorFormat = 1129727304u; // HEVC
            }

            return colorFormat;
        }

        /// <summary>
        /// Switches SaveToXml and LoadFromXml to the reduced alternative element sets. Set it
        /// before loading, because LoadFromXml branches on it straight away.
        /// </summary>
        public void SetAlternativeFlag()
        {
            isAlternative = true;
        }

        public void RemoveAlternativeFlag()
        {
            isAlternative = false;
        }


        #region Variables

        /// <summary>
        /// Written as the "Version" element. On load, any other value makes the whole config
        /// read-only and preserved as raw XML.
        /// </summary>
        const int Version = 1;

        public Uri URI { get; set; }
        public string IPAddress { get; set; }
        public int PortNr { get; set; }

        public string CameraName { get; set; }
        public bool AuthenticationRequired { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }

        public string ProfileToken { get; set; }
        public string ProfileName { get; set; }
        public string OnvifProfile { get; set; }
        public string ProfileVideoSource { get; set; }
        public string VideoSourceToken { get; set; }
        public string VideoEncoderToken { get; set; }
        public float ProfileVideoEncoderQuality { get; set; }
        private string encoding;
        public string Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        private string encodingPreciseName;
        public string EncodingPrecise
        {
            get { return encodingPreciseName; }
            set { encodingPreciseName = value; }
        }

        /// <summary>
        /// Set it through Framerate so that FrameDuration is recomputed. Writing the field directly
        /// leaves FrameDuration unchanged.
        /// </summary>
        private double framerate;
        public double Framerate
        {
            get { return framerate; }
            // FrameDuration is 10,000,000 divided by the rate and truncated to long. For example,
            // 30 fps gives 333,333.
            set { framerate = value; FrameDuration = (long)(10000000.0 / framerate); }
        }

        public int ProfileVideoEncoderBitrateLimit { get; set; }

        public string TransportProtocol { get; set; }
        public bool ForceTrustCertificates { get; set; }
        public bool ExtendedLogging { get; set; }
        public int RtspServerKind { get; set; }

        public RtspKeepAliveState KeepAlive { get; set; }

        /// <summary>
        /// True only for the SkipKeepAlive state. Undefined and every other state give false.
        /// </summary>
        public bool SkipKeepAlive => KeepAlive == RtspKeepAliveState.SkipKeepAlive;

        #endregion

        #region Save & Load

        private bool isAlternative;


        /// <summary>
        /// Element order is Version, then the base class fields, then this class's fields.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            // A read-only config writes the XML it captured at load time and nothing else. Any
            // later property changes are not saved, and neither is the Version element.
            if (this.ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            XmlHelper.AddElement(writer, "Version", Version);
            base.SaveToXml(writer);

            // Non-alternative mode writes every profile, address, credential and stream element.
            if (false == isAlternative)
            {
                XmlHelper.AddElement(writer, "Profile", ProfileToken);
                XmlHelper.AddElement(writer, "ProfileName", ProfileName);
                XmlHelper.AddElement(writer, "Profile_VideoSource", ProfileVideoSource);
                XmlHelper.AddElement(writer, "OnvifProfile", OnvifProfile);
                XmlHelper.AddElement(writer, "Profile_VideoSource_Token", VideoSourceToken);
                XmlHelper.AddElement(writer, "Profile_VideoEncoder_Token", VideoEncoderToken);
                XmlHelper.AddElement(writer, "Profile_VideoEncoder_Quality", ProfileVideoEncoderQuality);
                XmlHelper.AddElement(writer, "Profile_VideoEncoder_BitrateLimit", ProfileVideoEncoderBitrateLimit);
                XmlHelper.AddElement(writer, "IPAddress", IPAddress);
                XmlHelper.AddElement(writer, "PortNr", PortNr);
                XmlHelper.AddElement(writer, "CameraName", CameraName);
                XmlHelper.AddElement(writer, "AuthenticationRequired", AuthenticationRequired);
                XmlHelper.AddElement(writer, "LoginName", LoginName);
                XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(Password));
                XmlHelper.AddElement(writer, "URI", URI.AbsoluteUri);
                XmlHelper.AddElement(writer, "Encoding", Encoding);
                XmlHelper.AddElement(writer, "EncodingPrecise", encodingPreciseName);
                XmlHelper.AddElement(writer, "FrameRate", framerate);
                XmlHelper.AddElement(writer, "TransportProtocol", TransportProtocol);
                XmlHelper.AddElement(writer, "RtspServerKind", RtspServerKind);
                XmlHelper.AddElement(writer, "ForceTrustInvalidCertificates", ForceTrustCertificates);
            }
            else
            {
                // Alternative mode with a profile token saves only the profile and encoder fields.
                // Without a token it saves the URI, credentials and transport instead, which
                // matches the branches in LoadFromXml.
                if (!string.IsNullOrEmpty(ProfileToken))
                {
                    XmlHelper.AddElement(writer, "Profile", ProfileToken);
                    XmlHelper.AddElement(writer, "ProfileName", ProfileName);
                    XmlHelper.AddElement(writer, "OnvifProfile", OnvifProfile);
                    XmlHelper.AddElement(writer, "Profile_VideoSource_Token", VideoSourceToken);
                    XmlHelper.AddElement(writer, "Profile_VideoEncoder_Token", VideoEncoderToken);
                    XmlHelper.AddElement(writer, "Profile_VideoSource", ProfileVideoSource);
                    XmlHelper.AddElement(writer, "Profile_VideoEncoder_Quality", ProfileVideoEncoderQuality);
                    XmlHelper.AddElement(writer, "Profile_VideoEncoder_BitrateLimit", ProfileVideoEncoderBitrateLimit);
                    XmlHelper.AddElement(writer, "Encoding", Encoding);
                    XmlHelper.AddElement(writer, "FrameRate", framerate);
                }
                else
                {
                    XmlHelper.AddElement(writer, "AuthenticationRequired", AuthenticationRequired);
                    XmlHelper.AddElement(writer, "LoginName", LoginName);
                    XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(Password));
                    XmlHelper.AddElement(writer, "URI", URI.AbsoluteUri);
                    XmlHelper.AddElement(writer, "TransportProtocol", TransportProtocol);
                    XmlHelper.AddElement(writer, "Encoding", Encoding);
                    XmlHelper.AddElement(writer, "FrameRate", framerate);
                    XmlHelper.AddElement(writer, "ProfileName", ProfileName);
                    XmlHelper.AddElement(writer, "OnvifProfile", OnvifProfile);
                }

            }

            // KeepAlive is written as its integer value, and only when it is not Undefined. A
            // missing element loads back as Undefined, so this case still round-trips.
            if(RtspKeepAliveState.Undefined != KeepAlive)
            {
                XmlHelper.AddElement(writer, "KeepAlive", (int)KeepAlive);
            }
        }

        public override void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            // A missing Version element defaults to 1, which equals Version, so such files load
            // normally. Even when read-only, the fields below are still loaded so the object can
            // be inspected.
            if ((bIsReadOnly) || (XmlHelper.LoadElementInt(root, "Version", 1) != Version))
            {
                this.ReadOnly = true;
                savedConfig = XmlHelper.Serialize(root);
            }
            base.LoadFromXml(root, ReadOnly);

            if (!isAlternative)
            {
                // Each element falls back to the current property value, and the string fields
                // fall back to empty instead of null.
                ProfileToken = XmlHelper.LoadElementString(root, "Profile", ProfileToken);
                ProfileName = XmlHelper.LoadElementString(root, "ProfileName", string.IsNullOrEmpty(ProfileName) ? string.Empty : ProfileName);
                OnvifProfile = XmlHelper.LoadElementString(root, "OnvifProfile", string.IsNullOrEmpty(OnvifProfile) ? string.Empty : OnvifProfile);
                VideoSourceToken = XmlHelper.LoadElementString(root, "Profile_VideoSource_Token",
                    string.IsNullOrEmpty(VideoSourceToken) ? string.Empty : VideoSourceToken);
                VideoEncoderToken = XmlHelper.LoadElementString(root, "Profile_VideoEncoder_Token",
                    string.IsNullOrEmpty(VideoSourceToken) ? string.Empty : VideoEncoderToken);
                ProfileVideoSource = XmlHelper.LoadElementString(root, "Profile_VideoSource", string.IsNullOrEmpty(ProfileVideoSource) ? string.Empty : ProfileVideoSource);
                ProfileVideoEncoderQuality = (float)XmlHelper.LoadElementDouble(root, "Profile_VideoEncoder_Quality", ProfileVideoEncoderQuality);
                ProfileVideoEncoderBitrateLimit = XmlHelper.LoadElementInt(root, "Profile_VideoEncoder_BitrateLimit", ProfileVideoEncoderBitrateLimit);
                IPAddress = XmlHelper.LoadElementString(root, "IPAddress", IPAddress);
                PortNr = XmlHelper.LoadElementInt(root, "PortNr", PortNr);
                CameraName = XmlHelper.LoadElementString(root, "CameraName", CameraName);
                AuthenticationRequired = XmlHelper.LoadElementBool(root, "AuthenticationRequired", AuthenticationRequired);
                LoginName = XmlHelper.LoadElementString(root, "LoginName", LoginName);
                // The stored password is decrypted before it is kept in memory. SaveToXml encrypts
                // it again.
                Password = Crypt.Decrypt(XmlHelper.LoadElementString(root, "Password", Password));
                // The URI element defaults to an empty string, and new Uri throws on that, so a
                // non-alternative config must contain a parsable URI.
                string temp = XmlHelper.LoadElementString(root, "URI", string.Empty);
                URI = new Uri(temp);
                Encoding = XmlHelper.LoadElementString(root, "Encoding", Encoding);
                encodingPreciseName = XmlHelper.LoadElementString(root, "EncodingPrecise", encodingPreciseName);
                // This goes through the Framerate property so that FrameDuration follows the
                // loaded rate.
                Framerate = XmlHelper.LoadElementDouble(root, "FrameRate", framerate);
                TransportProtocol = XmlHelper.LoadElementString(root, "TransportProtocol", TransportProtocol);
                // These fall back to fixed values rather than the current ones, so an element
                // missing from the file resets the setting.
                RtspServerKind = XmlHelper.LoadElementInt(root, "RtspServerKind", 0);
                ForceTrustCertificates = XmlHelper.LoadElementBool(root, "ForceTrustInvalidCertificates", false);
                ExtendedLogging = XmlHelper.LoadElementBool(root, "ExtendedLogging", false);
            }
            else
            {
                // The profile token is read first. Whether it is empty chooses the profile branch
                // or the URI branch, the same test SaveToXml uses.
                string profileToken = XmlHelper.LoadElementString(root, "Profile", ProfileToken);
                if (!string.IsNullOrEmpty(profileToken))
                {
                    ProfileToken = profileToken;
                    ProfileName = XmlHelper.LoadElementString(root, "ProfileName", string.IsNullOrEmpty(ProfileName) ? string.Empty : ProfileName);
                    OnvifProfile = XmlHelper.LoadElementString(root, "OnvifProfile", string.IsNullOrEmpty(OnvifProfile) ? string.Empty : OnvifProfile);
                    VideoSourceToken = XmlHelper.LoadElementString(root, "Profile_VideoSource_Token",
                        string.IsNullOrEmpty(VideoSourceToken) ? string.Empty : VideoSourceToken);
                    VideoEncoderToken = XmlHelper.LoadElementString(root, "Profile_VideoEncoder_Token",
                        string.IsNullOrEmpty(VideoSourceToken) ? string.Empty : VideoEncoderToken);
                    ProfileVideoSource = XmlHelper.LoadElementString(root, "Profile_VideoSource", string.IsNullOrEmpty(ProfileVideoSource) ? string.Empty : ProfileVideoSource);
                    ProfileVideoEncoderQuality = (float)XmlHelper.LoadElementDouble(root, "Profile_VideoEncoder_Quality", ProfileVideoEncoderQuality);
                    ProfileVideoEncoderBitrateLimit = XmlHelper.LoadElementInt(root, "Profile_VideoEncoder_BitrateLimit", ProfileVideoEncoderBitrateLimit);
                    Encoding = XmlHelper.LoadElementString(root, "Encoding", Encoding);
                    Framerate = XmlHelper.LoadElementDouble(root, "FrameRate", framerate);
                }
                else
                {
                    AuthenticationRequired = XmlHelper.LoadElementBool(root, "AuthenticationRequired", AuthenticationRequired);
                    LoginName = XmlHelper.LoadElementString(root, "LoginName", LoginName);
                    Password = Crypt.Decrypt(XmlHelper.LoadElementString(root, "Password", Password));
                    // The URI element is required here as well, because an empty string makes new
                    // Uri throw.
                    string temp = XmlHelper.LoadElementString(root, "URI", string.Empty);
                    URI = new Uri(temp);
                    Encoding = XmlHelper.LoadElementString(root, "Encoding", Encoding);
                    Framerate = XmlHelper.LoadElementDouble(root, "FrameRate", framerate);
                    TransportProtocol = XmlHelper.LoadElementString(root, "TransportProtocol", TransportProtocol);
                    ProfileName = XmlHelper.LoadElementString(root, "ProfileName", string.IsNullOrEmpty(ProfileName) ? string.Empty : ProfileName);
                    OnvifProfile = XmlHelper.LoadElementString(root, "OnvifProfile", string.IsNullOrEmpty(OnvifProfile) ? string.Empty : OnvifProfile);
                }
            }

            // Integers that are not defined in RtspKeepAliveState, such as a corrupted value, fall
            // back to Undefined instead of being cast blindly.
            var rtspKeepAliveAsInt = XmlHelper.LoadElementInt(root, "KeepAlive", (int)RtspKeepAliveState.Undefined);

            if (Enum.IsDefined(typeof(RtspKeepAliveState), rtspKeepAliveAsInt))
            {
                KeepAlive = (RtspKeepAliveState)rtspKeepAliveAsInt;
            }
            else
            {
                KeepAlive = RtspKeepAliveState.Undefined;
            }
        }

        /// <summary>
        /// Returns false if the other config is not an OnvifSourceConfig or if the base comparison
        /// fails. After that it compares the address, credentials, profile tokens, encoding and
        /// transport. PortNr, CameraName, ProfileVideoSource, quality, bitrate limit, frame rate,
        /// RtspServerKind and ForceTrustCertificates are not compared.
        /// </summary>
        public override bool IsSame(CameraSourceConfig newConfig)
        {
            OnvifSourceConfig o = newConfig as OnvifSourceConfig;
            if (o == null)
                return false;
            if (!base.IsSame(newConfig))
                return false;
            if (URI != o.URI)
                return false;
            if (IPAddress != o.IPAddress)
                return false;
            if (AuthenticationRequired != o.AuthenticationRequired)
                return false;
            if (LoginName != o.LoginName)
                return false;
            if (Password != o.Password)
                return false;
            if (ProfileToken != o.ProfileToken)
                return false;
            if (ProfileName != o.ProfileName)
                return false;
            if (OnvifProfile != o.OnvifProfile)
                return false;
            if (VideoSourceToken != o.VideoSourceToken)
                return false;
            if (VideoEncoderToken != o.VideoEncoderToken)
                return false;
            if (encoding != o.Encoding)
                return false;
            if (encodingPreciseName != o.EncodingPrecise)
                return false;
            if (TransportProtocol != o.TransportProtocol)
                return false;

            // If the other config has no KeepAlive but this one has, this one's value is copied
            // onto the other object and the result is false. The call therefore changes its
            // argument. If both are Undefined, the configs count as the same.
            if(RtspKeepAliveState.Undefined == o.KeepAlive)
            {
                if (RtspKeepAliveState.Undefined != KeepAlive)
                {
                    o.KeepAlive = KeepAlive; // copy value
                    return false;
                }
            }
            else
            if (KeepAlive != o.KeepAlive)
                return false;
            
            return true;
        }

        #endregion

        /// <summary>
        /// Address and UserName share their storage with IPAddress and LoginName, so setting either
        /// name changes the other.
        /// </summary>
        public string Address { get { return this.IPAddress; } set { this.IPAddress = value; } }
        public string UserName { get { return this.LoginName; } set { this.LoginName = value; } }

    }

}
