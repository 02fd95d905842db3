/*
 * Holds the settings of an Axis network camera source, stores them to and reads them from XML, and
 * passes camera operations on to a VapixClient. Most video settings live on that VapixClient
 * instance, so the matching properties here only forward to it, while address, port, credentials,
 * protocol and coding are kept in this class. Values read from the camera (model, firmware,
 * formats, resolutions, camera count) sit in an AxisCameraCapabilities object that
 * LoadDefaultValues fills or the Capabilities setter replaces, and firmware 5.20 or newer gates
 * every PTZ call. Each network call targets FullAddress with the stored user name and password.
 */
using System;
using System.Xml;
using System.ComponentModel;
using qualelia.CaptureCAM.Utility;
using System.Security;
using System.Threading;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
	/// <summary>
	/// Must be built through the constructor, because nearly every member reads vapixClient or
	/// capabilities and would fail if either were missing.
	/// </summary>
	public class AxisSourceConfig : CameraSourceConfig, INetworkCameraConfig, IAlternativeLiveSourceConfig, ICCConfiguration
	{
		/// <summary>
		/// Schema number written as the Version element; LoadFromXml treats any other stored value,
		/// or a missing element, as an older format.
		/// </summary>
		private const int Version = 2;
		/// <summary>
		/// Minimum camera firmware for all PTZ members; below it they do nothing or return null.
		/// </summary>
		private System.Version firmwareVersionRequiredForPTZ = new System.Version(5, 20);
		private const int DefaultPortNr = 80;
        /// <summary>
        /// When true, SaveToXml and LoadFromXml handle only FramesPerSec and Resolution instead of
        /// the full set of settings.
        /// </summary>
        private bool isAlternative = false;

		public AxisSourceConfig()
			: base()
		{ 
			GopSize = 30;
			Height = 640;
			Width = 480;
			username = String.Empty;
			password = String.Empty;
			Address = "";
			PortNr = DefaultPortNr;
			protocol = NetworkProtocol.UnicastRTP;
			coding = "mpeg4";
			networkTimeOut = 3000;
			// vapixClient is created before FrameDuration is computed because the duration is
			// derived from the client's frame rate.
			vapixClient = new VapixClient();
			capabilities = new AxisCameraCapabilities();
			// FrameDuration is 10,000,000 divided by the frame rate in integer math, so 25 fps
			// gives 400000 and 30 fps gives 333333.
			FrameDuration = 10000000 / vapixClient.FramesPerSec;
			EnableWatchdog = false;
			WatchdogInterval = 5;
			WatchdogThreshold = 60;
        }

        /// <summary>
        /// Call this before SaveToXml or LoadFromXml, because both read the flag to decide whether
        /// to write or read the full or the reduced element set.
        /// </summary>
        public void SetAlternativeFlag()
        {
            isAlternative = true;
        }

        public void RemoveAlternativeFlag()
        {
            isAlternative = false;
        }
        #region Public Properties

        public int PortNr { get; set; }
		public string CameraModel
		{
			get
			{
				if (capabilities == null)
					return string.Empty;
				return capabilities.CameraModel;
			}
		}

		public string CameraFirmware
		{
			get
			{
				if (capabilities == null)
					return string.Empty;
				return capabilities.CameraFirmwareString;
			}
		}

		public bool FirmwareVersionAccepted(int MajorVersion, int MinorVersion)
		{
			// Compares the firmware held in capabilities against the given major.minor pair; the
			// check itself is done by the client.
			return vapixClient.FirmwareVersionAccepted(capabilities.Firmware, new System.Version(MajorVersion, MinorVersion));
		}

		public string AvailableCodingFormats
		{
			get
			{
				// Falls back to the current coding when the camera has reported no formats, so
				// callers always get at least one entry.
				if (!String.IsNullOrEmpty(capabilities.AvailableCodingFormats))
				{
					return capabilities.AvailableCodingFormats;
				}
				return coding;
			}
		}

		public string[] AvailableResolutions
		{
			get
			{
				// When the camera has reported no resolutions, returns a one-element array holding
				// the current resolution.
				return capabilities.AvailableResolutions ?? new string[] { vapixClient.Resolution };
			}
		}

		public string Resolution
		{
			get
			{
				return vapixClient.Resolution; 
			}
			// A null value is ignored. Otherwise the string is normalized before it is stored, and
			// Width and Height are then parsed from the stored form so all three stay consistent.
			set
			{
				if (value != null)
				{
					vapixClient.Resolution = AxisCameraCapabilities.NormalizeResolution(value);
					AxisCameraCapabilities.GetWidthAndHeight(vapixClient.Resolution, ref Width, ref Height);
				}                
			}
		}

		public string AvailableRotations
		{
			get
			{
				// The Rotation property reads the same client value as the final fallback, so both
				// paths return the current rotation as text.
				if (capabilities == null)
					return Rotation.ToString();
				if (!String.IsNullOrEmpty(capabilities.AvailableRotations))
					return capabilities.AvailableRotations;
				return vapixClient.Rotation.ToString();
			}
		}

		private string username;
		private string password;
		/// <summary>
		/// An empty FullAddress returns false with bLoginFailed still false, so callers can tell a
		/// missing address apart from rejected credentials.
		/// </summary>
		public bool CheckLogin(out bool bLoginFailed)
		{
			bLoginFailed = false;
			string fullqualifiedAdress = FullAddress;
			if (String.IsNullOrEmpty(fullqualifiedAdress))
				return false;
			return vapixClient.CheckLogin(fullqualifiedAdress, username, password, out bLoginFailed);
		}

        public bool CheckLoginWithTimeout(int timeout, out bool bLoginFailed)
        {
            bool bIsCancelled = false;
            // Uses CancellationToken.None, so this call cannot be cancelled; the cancelled flag is
            // discarded.
            return CheckLoginWithTimeout(timeout, CancellationToken.None, out bLoginFailed, out bIsCancelled);
        }

        /// <summary>
        /// Like CheckLogin, but passes the timeout and token to the client, and bIsCancelled
        /// reports whether the token stopped the check.
        /// </summary>
        public bool CheckLoginWithTimeout(int timeout, CancellationToken ct, out bool bLoginFailed, out bool bIsCancelled)
        {
            bLoginFailed = false;
            bIsCancelled = false;
            string fullqualifiedAdress = FullAddress;
            if (string.IsNullOrEmpty(fullqualifiedAdress))
                return false;
            return vapixClient.CheckLoginWithTimeout(fullqualifiedAdress, username, password, timeout, ct, out bLoginFailed, out bIsCancelled);
        }

       
		VapixClient vapixClient;
		AxisCameraCapabilities capabilities;
		public AxisCameraCapabilities Capabilities
		{
			get { return capabilities; }
			// Null and the same instance are ignored. With a new object, a selected camera number
			// larger than the new camera count falls back to 1; with two cameras available, a
			// selection of 3 becomes 1.
			set
			{
				//if already initialized
				if (value == null || capabilities == value)
					return;

				capabilities = value;
				if (vapixClient.Camera > capabilities.CamerasAvailable)
					vapixClient.Camera = 1;
			}
		}

		/// <summary>
		/// Three-state flag so that only one LoadDefaultValues call runs at a time and
		/// DefaultsLoaded can report the result.
		/// </summary>
		const int DEFAULTS_NOT_LOADED = 0, DEFAULTS_LOADING = 1, DEFAULTS_LOADED = 2;
		int iDefaultValuesLoadedState = DEFAULTS_NOT_LOADED;
		public void LoadDefaultValues()
		{
			// Exchange sets LOADING and returns the previous state; if another call already had it
			// at LOADING, this call returns at once and leaves that call to finish.
			if (Interlocked.Exchange(ref iDefaultValuesLoadedState, DEFAULTS_LOADING) == DEFAULTS_LOADING)
				return;
			// Starts false so that any early return or exception resets the state to NOT_LOADED in
			// the finally block, letting a later call try again.
			bool defaultsLoadedSuccessfully = false;
			try
			{
				string fullqualifiedAdress = FullAddress;
				if (string.IsNullOrEmpty(fullqualifiedAdress))
					return;

				bool bLoginFailed;
				// capabilities is passed by ref, so the client may put a different capabilities
				// object in place.
				vapixClient.LoadDefaultValues(fullqualifiedAdress, username, password, ref capabilities, DisablePTZ, out bLoginFailed);

				if (bLoginFailed)
				{
					defaultsLoadedSuccessfully = true;
					SupportedPTZ = PtzSupported;
				}
			}
			finally
			{
				// Always leaves the LOADING state, so a failed or aborted attempt never blocks
				// later calls.
				Interlocked.Exchange(ref iDefaultValuesLoadedState, defaultsLoadedSuccessfully ? DEFAULTS_LOADED : DEFAULTS_NOT_LOADED);
			}
		}

		public bool DefaultsLoaded
		{
			get { return iDefaultValuesLoadedState == DEFAULTS_LOADED; }
		}

		/// <summary>
		/// Maps a protocol to the token stored in XML and passed to the client; values not listed
		/// here also yield "axrtpu".
		/// </summary>
		public string ToString(NetworkProtocol value)
		{
			string valuestr = "axrtpu";
			switch (value)
			{
				case NetworkProtocol.MulticastRTP:
				case NetworkProtocol.UnicastRTP:
					valuestr = "axrtpu";
					break;
				case NetworkProtocol.RTPOverRTSP:
					valuestr = "axrtsp";
					break;
				case NetworkProtocol.RTPOverRTSPOverHTTP:
					valuestr = "axrtsphttp";
					break;
				case NetworkProtocol.RTPOverRTSPOverHTTPS:
					valuestr = "axrtsphttps";
					break;
			}
			return valuestr;
		}

		/// <summary>
		/// Reverse of ToString(NetworkProtocol); unknown or null text gives UnicastRTP, so a
		/// damaged config still loads.
		/// </summary>
		public NetworkProtocol ToAxisNetworkProtocolEnum(string value)
		{
			NetworkProtocol protocol = NetworkProtocol.UnicastRTP;
			switch (value)
			{
				case "axrtpm":
				case "axrtpu":
					protocol = NetworkProtocol.UnicastRTP;
					break;
				case "axrtsp":
					protocol = NetworkProtocol.RTPOverRTSP;
					break;
				case "axrtsphttp":
					protocol = NetworkProtocol.RTPOverRTSPOverHTTP;
					break;
				case "axrtsphttps":
					protocol = NetworkProtocol.RTPOverRTSPOverHTTPS;
					break;
			}
			return protocol;
		}

		public string UserName
		{
			get
			{
				return username;
			}
			set
			{
				username = value;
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

		public string Address { get; set; }

		/// <summary>
		/// Adds the port only when it is positive: "cam" with port 8080 gives "cam:8080", and with
		/// port 0 gives just "cam". UpdateAddress splits this form back apart.
		/// </summary>
		public string FullAddress
		{
			get
			{
				string rs = Address;
				if (PortNr > 0)
					rs += String.Format(":{0}", PortNr);
				return rs;
			}
		}

		string coding;
		public string StreamEncoding
		{
			get
			{
				return coding;
			}
			set
			{
				coding = value;
			}
		}

		public string GetStreamingUrl(string camAddress)
		{
			// The protocol is passed as its XML token, together with the current coding and
			// GopSize.
			return vapixClient.StreamingUrl(ToString(protocol), camAddress, coding, GopSize);
		}

		public string RestartCameraServer()
		{
			return vapixClient.RestartCameraServer(FullAddress, username, password);
		}

        public bool TryRestartCameraServer(out string error)
        {
            return vapixClient.TryRestartCameraServer(FullAddress, username, password, out error);
        }

        public string UpdateCameraParameters()
		{
			return vapixClient.UpdateCameraParameters(FullAddress, username, password, FrameDuration);
		}

		public string UpdateImageAdjustment()
		{
			return vapixClient.UpdateImageAdjustment(FullAddress, username, password);
		}
		#endregion

		#region Configuration Properties

		NetworkProtocol protocol;
		public NetworkProtocol Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		public int BitRate
		{
			get { return vapixClient.BitRate; }
			set { vapixClient.BitRate = value; }
		}

		public bool VariableBitrate
		{
			get { return vapixClient.VariableBitrate; }
			set { vapixClient.VariableBitrate = value; }
		}

		public string VideoBitratePriority
		{
			get { return vapixClient.VideoBitratePriority; }
			set { vapixClient.VideoBitratePriority = value; }
		}

		public int Compression
		{
			get { return vapixClient.Compression; }
			set { vapixClient.Compression = value; }
		}

		public int Rotation
		{
			get { return vapixClient.Rotation; }
			set { vapixClient.Rotation = value; }
		}

		int networkTimeOut;
		public int NetworkTimeOut
		{
			get { return networkTimeOut; }
			// Values below 1000 are raised to 1000, so 500 is stored as 1000 while 3000 is kept.
			set { networkTimeOut = Math.Max(1000, value); }
		}

		public int Camera
		{
			get { return vapixClient.Camera; }
			set { vapixClient.Camera = value; }
		}

		public int CamerasAvailable
		{
			get { return capabilities.CamerasAvailable; }
		}

		public bool ShowTimestamp
		{
			get { return vapixClient.ShowTimestamp; }
			set { vapixClient.ShowTimestamp = value; }
		}

		public bool ShowDate
		{
			get { return vapixClient.ShowDate; }
			set { vapixClient.ShowDate = value; }
		}

		public bool ShowText
		{
			get { return vapixClient.ShowText; }
			set { vapixClient.ShowText = value; }
		}

		public string CameraText
		{
			get { return vapixClient.CameraText; }
			set { vapixClient.CameraText = value; }
		}

		public int Brightness
		{
			get { return vapixClient.Brightness; }
			set { vapixClient.Brightness = value; }
		}

		public int Contrast
		{
			get { return vapixClient.Contrast; }
			set { vapixClient.Contrast = value; }
		}

		public int Saturation
		{
			get { return vapixClient.Saturation; }
			set { vapixClient.Saturation = value; }
		}

		public int FramesPerSec
		{
			get { return vapixClient.FramesPerSec; }
			// Sets the rate on the client, then reads it back to recompute FrameDuration. If the
			// client reports zero, the integer division throws DivideByZeroException.
			set 
			{ 
				vapixClient.FramesPerSec = value;
				FrameDuration = 10000000 / vapixClient.FramesPerSec;
			}
		}

		public bool EnableWatchdog
		{
			get;
			set;
		}

		public int WatchdogThreshold
		{
			get;
			set;
		}

		public int WatchdogInterval
		{
			get;
			set;
		}


		#endregion

		#region Xml serialize & deserialize

		/// <summary>
		/// For a read-only config, the XML captured by LoadFromXml is written back unchanged, so a
		/// config from an older schema survives a save without being rewritten.
		/// </summary>
		public override void SaveToXml(XmlWriter writer)
		{
			if (ReadOnly)
			{
				//write readonly config -> currently loaded readonly (=old)
				writer.WriteRaw(savedConfig);
				return;
			}
            // Version is written in both branches; element names here must match those read in
            // LoadFromXml.
            XmlHelper.AddElement(writer, "Version", Version);
            if (!isAlternative)
            {
                //save regular settings

                base.SaveToXml(writer);
                //save config
                XmlHelper.AddElement(writer, "Address", FullAddress);
                XmlHelper.AddElement(writer, "UserName", UserName);
                // The password is stored encrypted through Crypt and decrypted with Crypt.Decrypt
                // on load.
                XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(Password));
                XmlHelper.AddElement(writer, "Protocol", ToString(Protocol));
                XmlHelper.AddElement(writer, "Coding", coding);
                XmlHelper.AddElement(writer, "Camera", vapixClient.Camera);
                XmlHelper.AddElement(writer, "FramesPerSec", vapixClient.FramesPerSec);
                XmlHelper.AddElement(writer, "EnableWatchdog", EnableWatchdog);
                XmlHelper.AddElement(writer, "WatchdogThreshold", WatchdogThreshold);
                XmlHelper.AddElement(writer, "WatchdogInterval", WatchdogInterval);
                //save settings and capabilities
                XmlHelper.AddElement(writer, "BitRate", vapixClient.BitRate);
                XmlHelper.AddElement(writer, "VariableBitrate", vapixClient.VariableBitrate);
                XmlHelper.AddElement(writer, "BitratePriority", vapixClient.VideoBitratePriority);
                XmlHelper.AddElement(writer, "Compression", vapixClient.Compression);
                XmlHelper.AddElement(writer, "Rotation", vapixClient.Rotation);
                XmlHelper.AddElement(writer, "NetworkTimeOut", networkTimeOut);
                XmlHelper.AddElement(writer, "Resolution", vapixClient.Resolution);
                XmlHelper.AddElement(writer, "ShowTimeStamp", vapixClient.ShowTimestamp);
                XmlHelper.AddElement(writer, "ShowDate", vapixClient.ShowDate);
                XmlHelper.AddElement(writer, "ShowText", vapixClient.ShowText);
                XmlHelper.AddElement(writer, "CameraText", vapixClient.CameraText);
                XmlHelper.AddElement(writer, "Brightness", vapixClient.Brightness);
                XmlHelper.AddElement(writer, "Contrast", vapixClient.Contrast);
                XmlHelper.AddElement(writer, "Saturation", vapixClient.Saturation);
                XmlHelper.AddElement(writer, "VapixVersion", vapixClient.VapixVersion);
                XmlHelper.AddElement(writer, "CamerasAvailable", capabilities.CamerasAvailable);
            }
            else
            {
                //save secondary settings
                XmlHelper.AddElement(writer, "FramesPerSec", vapixClient.FramesPerSec);
                XmlHelper.AddElement(writer, "Resolution", vapixClient.Resolution);
            }
		}

		public override void LoadFromXml(XmlNode root, bool bIsReadOnly)
		{
			// An older or missing Version does not stop loading: the raw XML is kept in
			// savedConfig and the values below are still read, but the config is marked read-only,
			// so SaveToXml writes the kept XML back.
			if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != Version) //old version->delay full load
			{
				ReadOnly = true;
				savedConfig = XmlHelper.Serialize(root);
			}

            if (!isAlternative)
            {
                //Load regular settings
                base.LoadFromXml(root, ReadOnly);

                //load config
                UpdateAddress(XmlHelper.LoadElementString(root, "Address", Address));
                UserName = XmlHelper.LoadElementString(root, "UserName", UserName);
                Password = Crypt.Decrypt(XmlHelper.LoadElementString(root, "Password", Password));
                Protocol = ToAxisNetworkProtocolEnum(XmlHelper.LoadElementString(root, "Protocol", ToString(Protocol)));
                coding = XmlHelper.LoadElementString(root, "Coding", coding);
                vapixClient.Camera = XmlHelper.LoadElementInt(root, "Camera", vapixClient.Camera);
                // Goes through the FramesPerSec property rather than the client, so FrameDuration
                // is recomputed from the loaded rate.
                FramesPerSec = XmlHelper.LoadElementInt(root, "FramesPerSec", vapixClient.FramesPerSec);
                EnableWatchdog = XmlHelper.LoadElementBool(root, "EnableWatchdog", EnableWatchdog);
                WatchdogThreshold = XmlHelper.LoadElementInt(root, "WatchdogThreshold", WatchdogThreshold);
                WatchdogInterval = XmlHelper.LoadElementInt(root, "WatchdogInterval", WatchdogInterval);
                //load settings and capabilities
                vapixClient.BitRate = XmlHelper.LoadElementInt(root, "BitRate", vapixClient.BitRate);
                vapixClient.VariableBitrate = XmlHelper.LoadElementBool(root, "VariableBitrate", vapixClient.VariableBitrate);
                vapixClient.VideoBitratePriority = XmlHelper.LoadElementString(root, "BitratePriority", vapixClient.VideoBitratePriority);
                vapixClient.Compression = XmlHelper.LoadElementInt(root, "Compression", vapixClient.Compression);
                vapixClient.Rotation = XmlHelper.LoadElementInt(root, "Rotation", vapixClient.Rotation);
                // Uses the property so the 1000 minimum also applies to loaded values.
                NetworkTimeOut = XmlHelper.LoadElementInt(root, "NetworkTimeOut", networkTimeOut);
                // The Resolution setter normalizes the text and updates Width and Height from it.
                Resolution = XmlHelper.LoadElementString(root, "Resolution", vapixClient.Resolution);
                vapixClient.ShowDate = XmlHelper.LoadElementBool(root, "ShowDate", vapixClient.ShowDate);
                vapixClient.ShowText = XmlHelper.LoadElementBool(root, "ShowText", vapixClient.ShowText);
                vapixClient.ShowTimestamp = XmlHelper.LoadElementBool(root, "ShowTimeStamp", vapixClient.ShowTimestamp);
                vapixClient.CameraText = XmlHelper.LoadElementString(root, "CameraText", vapixClient.CameraText);
                vapixClient.Brightness = XmlHelper.LoadElementInt(root, "Brightness", vapixClient.Brightness);
                vapixClient.Contrast = XmlHelper.LoadElementInt(root, "Contrast", vapixClient.Contrast);
                vapixClient.Saturation = XmlHelper.LoadElementInt(root, "Saturation", vapixClient.Saturation);
                vapixClient.VapixVersion = XmlHelper.LoadElementInt(root, "VapixVersion", vapixClient.VapixVersion);
                capabilities.CamerasAvailable = XmlHelper.LoadElementInt(root, "CamerasAvailable", capabilities.CamerasAvailable);
            }
            else
            {
                //load secondary settings
                Resolution = XmlHelper.LoadElementString(root, "Resolution", vapixClient.Resolution);
                FramesPerSec = XmlHelper.LoadElementInt(root, "FramesPerSec", vapixClient.FramesPerSec);
            }
        }
		/// <summary>
		/// Splits "host:port" at the last colon, but only when that colon is after any ']', so
		/// bracketed IPv6 text keeps its colons. "cam:8080" gives port 8080, "[::1]:554" gives
		/// address "[::1]" and port 554, and "[::1]" is kept whole with port 80. A trailing colon
		/// or a port that is not a number also gives port 80. Null or empty input changes nothing.
		/// </summary>
		void UpdateAddress(string fulladress)
		{
			if (!String.IsNullOrEmpty(fulladress))
			{
				int index = fulladress.LastIndexOf(':');
				// index > 0 also means a string that begins with its only colon is kept whole as
				// the address.
				if (index > 0 && index > fulladress.LastIndexOf(']'))
				{
					Address = fulladress.Substring(0, index);
					int port;
					string portstr = fulladress.Substring(index + 1);
					if (fulladress.Length > index + 1 && Int32.TryParse(portstr, out port))
						PortNr = port;
					else
						PortNr = DefaultPortNr;
				}
				else //previous behaviour
				{
					Address = fulladress;
					PortNr = DefaultPortNr;
				}
			}
		}

		/// <summary>
		/// Reads settings from a Stream child element and does nothing when that element is
		/// missing.
		/// </summary>
		public override void Import(XmlNode camNode)
		{
			XmlNode streamnode = camNode["Stream"];
			if (streamnode != null)
			{
				UpdateAddress(XmlHelper.LoadAttributeString(streamnode, "Server", FullAddress));
				username = XmlHelper.LoadAttributeString(streamnode, "User", username);
				password = XmlHelper.LoadAttributeString(streamnode, "Password", password);

				// A missing Compression attribute counts as "AVC1" and gives h264; any other
				// value, including "XVID", gives mpeg4.
				switch (XmlHelper.LoadAttributeString(streamnode, "Compression", "AVC1"))
				{
					case "AVC1":
						coding = "h264";
						break;
					case "XVID":
					default:
						coding = "mpeg4";
						break;
				}

				GopSize = XmlHelper.LoadAttributeInt(streamnode, "GopSize", GopSize);
				Width = XmlHelper.LoadAttributeInt(streamnode, "Width", Width);
				Height = XmlHelper.LoadAttributeInt(streamnode, "Height", Height);
				// The resolution is built directly as "WxH", for example "640x480", and does not
				// go through the Resolution setter's normalization.
				vapixClient.Resolution = Width + "x" + Height;
				// A missing Fps attribute gives 25, not the current rate, and FrameDuration is
				// recomputed through the property.
				FramesPerSec = XmlHelper.LoadAttributeInt(streamnode, "Fps", 25);
			}
		}

		#endregion

		public override uint GetColorFormat()
		{
			uint codecType = 0x30355844; //this is DX50
			// Any coding other than the three listed returns the same value as mpeg4.
			switch (coding)
			{
				case "mpeg4":
					codecType = 0x30355844; //this is DX50
					break;
				case "h264":
					codecType = 0x31435641; //this is AVC1
					break;
				case "h265":
					codecType = 0x43564548; //this is HEVC
					break;
			}
			return codecType;
		}

		#region Compare function
		/// <summary>
		/// Returns false as soon as one field differs. Values that live on the client are compared
		/// through this object's properties, so both sides read from their own VapixClient.
		/// </summary>
		public override bool IsSame(CameraSourceConfig newConfig)
		{
			//not our config type: not same
			AxisSourceConfig NewConfig = newConfig as AxisSourceConfig;
			if (NewConfig == null)
				return false;

			//compare all the local stuff
			if (!base.IsSame(newConfig)) return false;
			if (username != NewConfig.UserName) return false;
			if (password != NewConfig.Password) return false;
			// Compares FullAddress, so the same host on a different port counts as a change.
			if (FullAddress != NewConfig.FullAddress) return false;
			if (coding != NewConfig.StreamEncoding) return false;
			if (protocol != NewConfig.Protocol) return false;
			if (BitRate != NewConfig.BitRate) return false;
			if (VariableBitrate != NewConfig.VariableBitrate) return false;
			if (VideoBitratePriority != NewConfig.VideoBitratePriority) return false;
			if (Compression != NewConfig.Compression) return false;
			if (Rotation != NewConfig.Rotation) return false;
			if (networkTimeOut != NewConfig.NetworkTimeOut) return false;
			if (Camera != NewConfig.Camera) return false;
			if (ShowTimestamp != NewConfig.ShowTimestamp) return false;
			if (ShowDate != NewConfig.ShowDate) return false;
			if (ShowText != NewConfig.ShowText) return false;
			if (CameraText != NewConfig.CameraText) return false;
			if (Brightness != NewConfig.Brightness) return false;
			if (Contrast != NewConfig.Contrast) return false;
			if (Saturation != NewConfig.Saturation) return false;
			if (FramesPerSec != NewConfig.FramesPerSec) return false;
			if (GopSize != NewConfig.GopSize) return false;
			if (EnableWatchdog != NewConfig.EnableWatchdog) return false;
			if (WatchdogInterval != NewConfig.WatchdogInterval) return false;
			if (WatchdogThreshold != NewConfig.WatchdogThreshold) return false;
			return true;
		}

		#endregion

		#region PTZ
		/// <summary>
		/// Every PTZ member follows this pattern: below the required firmware, void methods return
		/// without contacting the camera and getters return null, so callers cannot tell whether
		/// the call was skipped.
		/// </summary>
		public void PtzAbsoluteMove(float position_x, float position_y, float position_z, float speed_x, float speed_y, float speed_z)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzAbsoluteMove(FullAddress, username, password, position_x, position_y, position_z, speed_x, speed_y, speed_z);
			}
		}


		public void PtzActualizeData()
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzActualizeData(FullAddress, username, password);
			}
		}

		public PTZCapabilities PtzCapabilities
		{
			get
			{
				if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
				{
					return vapixClient.PtzCapabilities;
				}
				return null;
			}
		}

		public void PtzContinuousMove(float velocity_x, float velocity_y, float velocity_z)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzContinuousMove(FullAddress, username, password, velocity_x, velocity_y, velocity_z);
			}
		}

		public PTZPreset[] PtzGetPresets()
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				return vapixClient.PtzGetPresets(FullAddress, username, password);
			}
			return null;
		}

		public PTZPreset GetHomePreset()
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				return vapixClient.GetHomePreset(FullAddress, username, password);
			}
			return null;
		}

		public void PtzGotoHomePosition(float speed_x, float speed_y, float speed_z)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzGotoHomePosition(FullAddress, username, password, speed_x, speed_y, speed_z);
			}
		}

		public void PtzGotoPreset(string presetToken, float speed_x, float speed_y, float speed_z)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzGotoPreset(FullAddress, username, password, presetToken, speed_x, speed_y, speed_z);
			}
		}
		
		public void PtzRelativeMove(float translation_x, float translation_y, float translation_z, float speed_x, float speed_y, float speed_z)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzRelativeMove(FullAddress, username, password, translation_x, translation_y, translation_z, speed_x, speed_y, speed_z);
			}
		}

		public void PtzRemovePreset(string presetToken)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzRemovePreset(FullAddress, username, password, presetToken);
			}
		}

		public void PtzSetAutoFocus(bool on)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzSetAutoFocus(FullAddress, username, password, on);
			}
		}

		public void PtzSetHomePosition()
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzSetHomePosition(FullAddress, username, password);
			}
		}

		public void PtzSetPreset(string presetName, string presetToken)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzSetPreset(FullAddress, username, password, presetName, presetToken);
			}
		}

		/// <summary>
		/// Calls PtzSetPosition with true as its last argument, unlike PtzSetPreset, which calls
		/// the client's PtzSetPreset.
		/// </summary>
		public void PtzSetHomePreset(string presetName, string presetToken)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{
				vapixClient.PtzSetPosition(FullAddress, username, password, presetName, presetToken, true);
			}
		}

		public PTZStatus PtzStatus
		{
			get
			{
				if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
				{
					return vapixClient.PtzGetStatus(FullAddress, username, password);
				}
				return null;
			}
		}

		public void PtzStop(bool bSpeed, bool bZoom)
		{
			if (capabilities.Firmware >= firmwareVersionRequiredForPTZ)
			{ 
				vapixClient.PtzStop(FullAddress, username, password, bSpeed, bZoom);
			}
		}
		
		/// <summary>
		/// While the camera's firmware is unknown, returns the stored SupportedPTZ value. Once it
		/// is known, support needs both the firmware minimum and the client's own PTZ flag.
		/// </summary>
		public bool PtzSupported
		{
			get
			{
				if(!capabilities.FirmwareAvailable)
					return SupportedPTZ;

				return capabilities.Firmware >= firmwareVersionRequiredForPTZ && vapixClient.PtzSupported;
			}
		}

		#endregion
	}
}
