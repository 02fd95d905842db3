using System;
using System.Net;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// Class to contain all configuration settings of a Sony Camera
    /// </summary>
    public class SNCSourceConfig : CameraSourceConfig
    {
        private enum ImageCodec
        {
            Mpeg4 = 0,
            H264 = 1
        };

        /// <summary>
        /// struct to contain all available parameter settings for one image
        /// </summary>
        private struct IMAGE_PARAMETERS
        {
            public string codec;        // codec available
            public string imagesize;    // width x height
            public string framerate;    // framerate available
            public string iframeinterval;	// iframe interval
        }

        /// <summary>
        /// Protocol Type e.g. HTTP 
        /// Other protocol are not supported right
        /// </summary>
        private enum ProtocolType
        {
            Http		// HTTP is currently supported
        };

        //member variables
        private string model_name = string.Empty;
        private string firmware = string.Empty;
        private string address = string.Empty;
        private string loginname = string.Empty;
        private string password = string.Empty;
        private ushort port_nr = 80;
        private int fps;
        private ImageCodec imageCodec = ImageCodec.Mpeg4;
        /// <summary>
        /// Starts at the Mpeg4 color format so it matches the default imageCodec; the VideoCodec
        /// setter keeps the two in step.
        /// </summary>
        private uint colorformat = 0x30355844;
        private string[] availableCodecs;   
        private List<IMAGE_PARAMETERS> alImageParameters = new List<IMAGE_PARAMETERS>();
        private ProtocolType protocol = ProtocolType.Http;
        private string[] strCGIReqResult;

        public SNCSourceConfig()
        {
            Width = 640;
            Height = 480;
            fps = 15;
            // FrameDuration is in 100 ns units: 10,000,000 / 15 fps = 666,666 ticks per frame.
            FrameDuration = 10000000 / fps;
            GopSize = 25;
            protocol = ProtocolType.Http;   // currently only http; more protocols shall follow in future

            model_name = string.Empty;
            firmware = string.Empty;
            address = string.Empty;
            loginname = string.Empty;
            password = string.Empty;
            port_nr = 80;

            imageCodec = ImageCodec.Mpeg4;  // default is MPEG4: compability to CCC2
            alImageParameters = new List<IMAGE_PARAMETERS>();
        }

        /// <summary>
        /// Returns the appropriate color format for the current codec that is selected
        /// </summary>
        /// <returns></returns>
        public override uint GetColorFormat()
        {
            return colorformat;
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string LoginName
        {
            get { return loginname; }
            set { loginname = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public ushort Port
        {
            get { return port_nr; }
            set { port_nr = value; }
        }

        public int Protocol
        {
            get { return (int)protocol; }
            set { protocol = (ProtocolType)value; }
        }

        public int FPS
        {
            get { return fps; }
            set 
            { 
                fps = value;
                // FrameDuration follows every FPS change; an fps of 0 throws DivideByZeroException
                // here, before FrameDuration is updated.
                FrameDuration = 10000000 / fps; 
            }
        }

        /// <summary>
        /// Returns the model name of the camera: is not material for the settings, needed to inform the user of the camera installed.
        /// </summary>
        public string ModelName
        {
            get { return model_name; }
        }

        /// <summary>
        /// Returns the software version of the camera.
        /// </summary>
        public string FirmWare
        {
            get { return firmware; }
        }

        /// <summary>
        /// Gets the actual Colorformat: is depending on the codec selected.
        /// </summary>
        public uint ColorFormat
        {
            get { return colorformat; }
        }

        /// <summary>
        /// returns the array of available Codecs for this camera.
        /// </summary>
        public string[] AvailableVideoCodecs
        {
            get { return availableCodecs; }
        }

        public string VideoCodec
        {
            get
            {
                if(imageCodec == ImageCodec.H264)
                    return "h264";
                else
                    return "mpeg4";
            }

            /// <summary>
            /// Activates the parametersets for the codec requested. If no codec is set the first parameterset is used.
            /// Meanwhile the colorformat is set correspondingly for processing.
            /// After activating the parameterset Width height, FrameDuration and GOP-size will be set according to the
            /// selection available.
            /// </summary>
            set
            {
                // A null codec picks the first parameter set read from the camera; with no sets
                // read, value stays null and falls through to Mpeg4.
                if (value == null)
                {
                    if (alImageParameters.Count > 0)
                        value = alImageParameters[0].codec;
                }

                // Any value other than exactly "h264" selects Mpeg4, including unknown names and
                // null.
                if (value == "h264")
                {
                    imageCodec = ImageCodec.H264;
                    colorformat = 0x31435641; // format in CaptureCAM for h264
                }
                else
                {
                    imageCodec = ImageCodec.Mpeg4;
                    colorformat = 0x30355844; // format in CaptureCAM for Mpeg4
                }

                for (int index = 0; index < alImageParameters.Count; index++)
                {
                    IMAGE_PARAMETERS param = alImageParameters[index];
                    // Contains also matches a combined codec string, so "mpeg4" hits a set whose
                    // codec is e.g. "mpeg4-h264"; the first matching set wins. A null value makes
                    // Contains throw when the list is not empty.
                    if (param.codec == value || param.codec.Contains(value))
                    {
                        // hit but with correct size
                        SetWidthHeight(param.imagesize);
                        SetFPS(param.framerate);
                        SetGOPSize(param.iframeinterval);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the image size as width and height parameters.
        /// </summary>
        /// <param name="value"></param>
        private void SetWidthHeight(string value)
        {
            char[] tokens = new char[] { ',' };
            // The image size is expected as "width,height"; any other count of parts leaves Width
            // and Height unchanged.
            string[] wxh = value.Split(tokens, StringSplitOptions.RemoveEmptyEntries);
            if (wxh.Length == 2)
            {
                int tmpWidth = Width;
                if (int.TryParse(wxh[0], out tmpWidth))
                    Width = tmpWidth;

                int tmpHeight = Height;
                if (int.TryParse(wxh[1], out tmpHeight))
                {
                    // A height of 20 or less is replaced by three quarters of the width: a width
                    // of 640 gives (640 / 4) * 3 = 480.
                    if (tmpHeight > 20)
                        Height = tmpHeight;
                    else   // some SNC Cameras have a faulty definition, but the Height is 3/4 of the Width
                        Height = (Width / 4) * 3;
                }
            }
        }

        /// <summary>
        /// Sets the FPS by activating the correct parameter set
        /// </summary>
        /// <param name="value"></param>
        private void SetFPS(string value)
        {
            int tmpFPS = fps;
            // A framerate that fails to parse keeps the current fps and FrameDuration.
            if (int.TryParse(value, out tmpFPS))
                FPS = tmpFPS;   // takes care of Frame duration
        }

        /// <summary>
        /// Sets the GOPsize (number of frames to have a GOP)
        /// </summary>
        /// <param name="value"></param>
        private void SetGOPSize(string value)
        {
            // GOP size is frames per I-frame interval: at 15 fps with an interval of 2 the GOP is
            // 30 frames. Must run after SetFPS, since it uses the fps just set.
            int iIF = 1;
            if (int.TryParse(value, out iIF))
                GopSize = fps * iIF;
        }

        public override void SaveToXml(XmlWriter writer)
        {
            base.SaveToXml(writer);
            XmlHelper.AddElement(writer, "Address", address);
            XmlHelper.AddElement(writer, "Login", loginname);
            // The password is stored encrypted; LoadFromXml decrypts it, so both must use the same
            // Crypt scheme.
            XmlHelper.AddElement(writer, "Password", Crypt.Encrypt(password));
            XmlHelper.AddElement(writer, "Port", (int)port_nr);
            XmlHelper.AddElement(writer, "ProtocolType", (int)protocol);
            XmlHelper.AddElement(writer, "FPS", fps);
            XmlHelper.AddElement(writer, "ModelName", model_name);
            XmlHelper.AddElement(writer, "ColorFormat", (long)colorformat);
            XmlHelper.AddElement(writer, "VideoCodec", (int)imageCodec);
        }

        public override void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            base.LoadFromXml(root, bIsReadOnly);
            address = XmlHelper.LoadElementString(root, "Address", address);
            loginname = XmlHelper.LoadElementString(root, "Login", loginname);
            // When the element is missing, the default passed in is the plaintext field and is
            // still run through Decrypt.
            password = Crypt.Decrypt(XmlHelper.LoadElementString(root, "Password", password));
            // Port is read as a signed 16-bit value and cast back, so ports above 32767 rely on
            // the cast wrapping round.
            port_nr = (ushort)XmlHelper.LoadElementInt16(root, "Port", (short)port_nr);
            protocol = (ProtocolType)XmlHelper.LoadElementInt(root, "ProtocolType", (int)protocol);
            // The field is set directly here, so FrameDuration is not recomputed from the loaded
            // FPS.
            fps = XmlHelper.LoadElementInt(root, "FPS", fps);
            model_name = XmlHelper.LoadElementString(root, "ModelName", model_name);
            colorformat = XmlHelper.LoadElementUInt32(root, "ColorFormat", colorformat);
            imageCodec = (ImageCodec)XmlHelper.LoadElementInt(root, "VideoCodec", (int)imageCodec);
        }

        /// <summary>
        /// Establishes a connection to the camera to get all necessary parameters. If this
        /// fails, empty strings will be returned but no error message is returned, making
        /// sure that a user setting will not be overwritten by wrong values.
        /// </summary>
        public bool CheckCameraAndLoadDefaults()
        {
            // A failed "system" request is only logged; the method still goes on, and success
            // depends only on the "camera" request.
            string requestResult = string.Empty;
            bool bSuccess = CGIRequest(address, port_nr, loginname, password, "system", out requestResult);
            if (!bSuccess)
            {
                qualeliaLogger.DebugFormat("CGI request to '{0}' failed: {1}", address, requestResult);
            }

            string camResult = string.Empty;
            bSuccess = CGIRequest(address, port_nr, loginname, password, "camera", out camResult);
            if (bSuccess)
            {
                // Both replies are joined with '&' so they split into one list of key=value pairs.
                requestResult = requestResult + "&" + camResult;

                char[] tokens = new char[] { '&' };
                strCGIReqResult = requestResult.Split(tokens, StringSplitOptions.RemoveEmptyEntries);
                ProcessCGIInqResult();
            }
            else
            {
                qualeliaLogger.DebugFormat("CGI request to '{0}' failed: {1}", address, camResult);
            }

            return bSuccess;
        }

        /// <summary>
        /// Processes the request string received from the camera.
        /// </summary>
        private void ProcessCGIInqResult()
        {
            if (strCGIReqResult != null)
            {
                // clear all items in list
                alImageParameters.Clear();

                IMAGE_PARAMETERS imageParameter = new IMAGE_PARAMETERS();
                char[] tokens = new char[] { '=' };
                char[] tokens2 = new char[] { '-' };
                bool bDualChannel = false;
                int iCount = 0;
                for (int index = 0; index < strCGIReqResult.Length; index++)
                {
                    // Entries without exactly one key and one value (no '=' or several) are
                    // skipped.
                    string[] stemp = strCGIReqResult[index].Split(tokens, StringSplitOptions.RemoveEmptyEntries);
                    if (stemp.Length == 2)
                    {
                        // "jpeg" is removed from every value, and the '-' left behind at either
                        // end is trimmed, so codec lists keep only the video codecs.
                        stemp[1] = stemp[1].Replace("jpeg", string.Empty);
                        stemp[1] = stemp[1].Trim(tokens2);    	// To remove separators in the beginning and end of string.

                        switch (stemp[0].Trim())
                        {
                            case "ModelName":
                                model_name = stemp[1].Trim();
                                break;
                            case "SoftVersion":
                                firmware = stemp[1].Trim();
                                break;
                            case "ImageCodec":
                                // iCount is the number of codecs offered, and sets how many
                                // numbered parameter groups are read below.
                                iCount = stemp[1].Split(tokens2, StringSplitOptions.RemoveEmptyEntries).Length;
                                availableCodecs = stemp[1].Split(tokens2, StringSplitOptions.RemoveEmptyEntries);
                                imageParameter.codec = stemp[1].Trim();
                                break;
                            case "M4ImageSize":
                                imageParameter.imagesize = stemp[1].Trim();
                                break;
                            case "ImageSize":
                                imageParameter.imagesize = stemp[1].Trim();
                                break;
                            case "ImageSize1":	// if the camera shows different "parameter" sets, this one indicates 2 available; more to come?
                                bDualChannel = true;
                                break;
                            case "M4FrameRate":
                                imageParameter.framerate = stemp[1].Trim();
                                break;
                            case "M4IFrameInterval":
                                imageParameter.iframeinterval = stemp[1].Trim();
                                break;
                        }
                    }
                }

                // now get information for secondary channels if available
                if ((availableCodecs != null && availableCodecs.Length > 1) | bDualChannel)
                {
                    // Numbered keys start at 1, so ImageSize1..ImageSizeN map to the codecs 1..N.
                    for (int i = 1; i <= iCount; i++)
                    {
                        IMAGE_PARAMETERS imgPar = new IMAGE_PARAMETERS();
                        for (int j = 0; j < strCGIReqResult.Length; j++)
                        {
                            string[] stemp = strCGIReqResult[j].Split(tokens, StringSplitOptions.RemoveEmptyEntries);

                            if (stemp.Length == 2)
                            {
                                if (("ImageSize" + i.ToString()) == stemp[0].Trim())
                                    imgPar.imagesize = stemp[1].Trim();

                                if (("ImageCodec" + i.ToString()) == stemp[0].Trim())
                                    imgPar.codec = stemp[1].Trim();

                                if (("FrameRate" + i.ToString()) == stemp[0].Trim())
                                    imgPar.framerate = stemp[1].Trim();

                                if (("IFrameInterval" + i.ToString()) == stemp[0].Trim())
                                    imgPar.iframeinterval = stemp[1].Trim();
                            }
                        }

                        // Only sets whose codec is exactly mpeg4 or h264 are kept; other or
                        // missing codecs are dropped.
                        if ((imgPar.codec == "mpeg4") || (imgPar.codec == "h264"))
                            alImageParameters.Add(imgPar);
                    }
                }
                else
                {   // only have one camera image parameterset
                    alImageParameters.Add(imageParameter);
                }
            }
        }

        /// <summary>
        /// Calls the command/inquiry.cgi directly from the camera to query all valid Camera Settings
        /// Resulting string is in format as http://<IP_ADDRESS>:<PortNo>/command/inquiry.cgi?inq=<REQUEST>.
        /// Valid REQUEST formats are:
        /// system		System information
        /// date		Date and clock settings
        /// users		User Authentication settings
        /// network		Network settings
        /// camera		Image adjustment settings
        /// image		Image Size settings (MPEG4, JPEG)
        /// mpeg4		MPEG4 settings
        /// jpeg		JPEG settings
        /// audio		Audio settings
        /// condition	Recording condition
        /// option		Event action setting
        /// alarmout	Alarm output settings
        /// motion		Motion detection settings
        /// motion2		Motion detection settings
        /// camctrl		PTZ settings
        /// ptctrl 		Pan/Tilt settings
        /// profile		UserProfile settings
        /// schedule	Schedule setting
        /// serial		serial port settings
        /// </summary>
        /// <param name="camera_address"></param>
        /// <param name="port">port number</param>
        /// <param name="login_name">login name</param>
        /// <param name="pass_word">login password</param>
        /// <param name="category">Type to be requested from camera</param>
        /// <param name="request_result"></param>
        /// <returns></returns>
        private bool CGIRequest(string camera_address, ushort port, string login_name, string pass_word, string category, out string request_result)
        {
            #region quick return
            bool bSuccess = false;
            #endregion quick return

            StringBuilder url = new StringBuilder();
            url.AppendFormat("http://{0}:{1}/command/inquiry.cgi?inq={2}", camera_address, port, category);
            try
            {
                // Turning off Expect: 100-continue avoids a wait for a 100 reply before sending.
                // This is a process-wide setting.
                if (ServicePointManager.Expect100Continue)
                    ServicePointManager.Expect100Continue = false;
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url.ToString());

                //setting of a timeout
                request.Timeout = 3000;

                //setting of a username and password
                if (!string.IsNullOrEmpty(login_name))
                    request.Credentials = new System.Net.NetworkCredential(login_name, pass_word);

                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.Stream st = response.GetResponseStream())
                    {
                        System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
                        System.IO.StreamReader reader = new System.IO.StreamReader(st, enc);
                        request_result = reader.ReadToEnd();
                        reader.Close();
                        st.Close();
                    }
                    response.Close();
                }

                bSuccess = true;
            }
            catch (System.Exception ex)
            {
                // On failure request_result holds the exception message, which callers log.
                request_result = ex.Message;
                bSuccess = false;
            }
            return bSuccess;
        }

        public override bool IsSame(CameraSourceConfig newConfig)
        {
            SNCSourceConfig n = newConfig as SNCSourceConfig;
            if (n == null)
                return false;

            if (!base.IsSame(newConfig))
                return false;

            // Model name, firmware and fps are not compared, so reading them from the camera does
            // not count as a change.
            if (this.address != n.Address)
                return false;

            if (this.loginname != n.LoginName)
                return false;

            if (this.password != n.Password)
                return false;

            if (this.port_nr != n.Port)
                return false;

            if ((int)this.protocol != n.Protocol)
                return false;

            // The codec is compared by name, so only the codec choice matters, not colorformat or
            // the parameter sets.
            if (this.VideoCodec != n.VideoCodec)
                return false;

            return true;
        }
    }
}
