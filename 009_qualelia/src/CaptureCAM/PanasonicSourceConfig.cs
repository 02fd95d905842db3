/*
 * Holds the settings for a camera addressed by IP, port and login. The resolution is chosen by an
 * index into three parallel static tables, and a numeric video format picks the color format.
 * Settings are saved to XML through XmlHelper with the password encrypted by Crypt. Loading
 * restores the index and derives Width and Height from it. IsSame treats configs as equal when the
 * base fields, format, credentials and address match.
 */
using System;
using System.Linq;
using qualelia.CaptureCAM.Utility;
using System.Xml;

namespace qualelia.CaptureCAM
{
    public class PanasonicSourceConfig : qualelia.CaptureCAM.CameraSourceConfig
    {
        private double fps;
        private string ipAddress;
        private int portNr;
        private string userName;
        private string password;
        private int debugFrames;
        private int videoFormat;
        private int currentVideoResolution;
        /// <summary>
        /// The three tables are parallel: index i describes the same mode in each. For example,
        /// index 2 is "640x480 (VGA)", width 640 and height 480. Keep their length and order
        /// identical when adding modes.
        /// </summary>
        private static string[] videoResolutionString = new string[] { 
                "320x240 (QVGA)",
                "320x180(16:9)",
                "640x480 (VGA)",
                "640x360(16:9)",
                "720×576(D1)",  
                "800×600", 
                "960x720", 
                "1280x720 (16:9)", 
                "1280x960 (4:3)",
                "1920x1080(16:9)"}; 
        private static int[] videoResolution = new int[] { 320, 320, 640, 640, 720, 800, 960, 1280, 1280, 1920 }; 
        private static int[] videoResolutionHeight = new int[] { 240, 180, 480, 360, 576, 600, 720, 720, 960, 1080 }; 

        /// <summary>
        /// Width and Height stay 0 until VideoResolutionIndex is set or a config is loaded, even
        /// though the index already starts at 0. videoFormat 3 gives AVC1.
        /// </summary>
        public PanasonicSourceConfig()
		{
            this.Width = 0;
            this.Height = 0;
            fps = 25;
            FrameDuration = (long)(10000000.0/fps);
            GopSize = 25;
            ipAddress = string.Empty;
            portNr = 80;
            userName = string.Empty;
            password = string.Empty;
            videoFormat = 3;
            currentVideoResolution = 0;
		}

        public int VideoResolutionIndex
        {
            get
            {
                return currentVideoResolution;
            }
            set
            {
                // Only the upper end is clamped. For example, 15 becomes 9 and gives 1920x1080.
                // The value must not be negative, because the array lookups need a valid index.
                currentVideoResolution = Math.Min(value, videoResolution.Length - 1);
                this.Width = videoResolution[currentVideoResolution];
                this.Height = videoResolutionHeight[currentVideoResolution];
            }
        }

        /// <summary>
        /// Returns only the width of the current mode. The height is available only through Height.
        /// </summary>
        public int VideoResolution
        {
            get
            {
                return videoResolution[currentVideoResolution];
            }
        }

        public string VideoResolutionGUI
        {
            get
            {
                return videoResolutionString[currentVideoResolution];
            }
        }

        /// <summary>
        /// Returns the shared static array itself, so every instance sees the same entries.
        /// </summary>
        public string[] AvailableVideoResolutionsGUI
        {
            get
            {
                return videoResolutionString;
            }
        }

        /// <summary>
        /// Format 1 gives DX50, and every other value, including the default 3, gives AVC1.
        /// </summary>
        public override uint GetColorFormat()
        {
            if (videoFormat == 1)
            {
                return 808802372u; // DX50
            }
            else return 826496577u; // AVC1
        }

        public int VideoFormat
        {
            get
            {
                return videoFormat;
            }
            set
            {
                videoFormat = value;
            }
        }

		public double FPS
        {
            get
            {
                return fps;
            }
            set
            {
                fps = value;
                // Recomputes FrameDuration at 10,000,000 units per second, so 25 fps gives
                // 400,000.
                FrameDuration = (long)(10000000.0 / fps);
            }
        }

        public string LoginName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }                

        public int PortNumber
        {
            get
            {
                return portNr;
            }
            set
            {
                portNr = value;
            }
        }

        public int DebugFrames
        {
            get
            {
                return debugFrames;
            }
            set
            {
                debugFrames = value;
            }
        }

        /// <summary>
        /// DebugFrames is written only when it is positive. A missing element loads as 0, so the
        /// value round-trips.
        /// </summary>
        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            base.SaveToXml(writer);
            XmlHelper.AddElement(writer, "Address", ipAddress);
            XmlHelper.AddElement(writer, "Login", userName);
            XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(password));
            XmlHelper.AddElement(writer, "Port", portNr);
            XmlHelper.AddElement(writer, "FPS", fps);
            XmlHelper.AddElement(writer, "VideoFormat", videoFormat);
            XmlHelper.AddElement(writer, "VideoResolution", currentVideoResolution);
            if (debugFrames > 0) XmlHelper.AddElement(writer, "DebugFrames", debugFrames);
        }

        /// <summary>
        /// The base fields load first. Each element then falls back to the current field value,
        /// except DebugFrames, which falls back to 0.
        /// </summary>
        public override void LoadFromXml(System.Xml.XmlNode root, bool bIsReadOnly)
        {
            base.LoadFromXml(root, bIsReadOnly);
            ipAddress = XmlHelper.LoadElementString(root, "Address", ipAddress);
            userName = XmlHelper.LoadElementString(root, "Login", userName);
            password = Crypt.Decrypt(XmlHelper.LoadElementString(root, "Password", password));
            portNr = XmlHelper.LoadElementInt(root, "Port", portNr);
            fps = XmlHelper.LoadElementDouble(root, "FPS", fps);
            videoFormat = XmlHelper.LoadElementInt(root, "VideoFormat", videoFormat);
            // The stored index is not clamped the way the VideoResolutionIndex setter clamps, so
            // it must be between 0 and 9 for the lookups below.
            currentVideoResolution = XmlHelper.LoadElementInt(root, "VideoResolution", currentVideoResolution);
            this.Width = videoResolution[currentVideoResolution];
            this.Height = videoResolutionHeight[currentVideoResolution];
            debugFrames = XmlHelper.LoadElementInt(root, "DebugFrames", 0);

        }
        
        /// <summary>
        /// fps, resolution index and DebugFrames are not compared, so configs that differ only in
        /// those count as the same.
        /// </summary>
        public override bool IsSame(CameraSourceConfig newConfig)
        {
            PanasonicSourceConfig other = newConfig as PanasonicSourceConfig;
            if (other == null) return false;
            if (!base.IsSame(newConfig)) return false;
            if (this.videoFormat != other.VideoFormat) return false;
            if (this.userName != other.LoginName) return false;
            if (this.password != other.Password) return false;
            if (this.ipAddress != other.IpAddress) return false;
            if (this.portNr != other.PortNumber) return false;
            return true;
        }

	}

}
