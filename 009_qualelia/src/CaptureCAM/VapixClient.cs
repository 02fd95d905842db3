/*
 * Talks to network cameras over HTTP through their CGI interface: it builds request URLs for
 * parameter listing, parameter updates, restarts and pan/tilt/zoom commands, sends them with
 * optional credentials and a cancellable timeout, and parses the plain-text or XML replies.
 * CheckLogin detects the API version and stores it in the shared vapixVersion field, which GetUrl
 * and the PTZ methods consult; until then or until the VapixVersion setter runs, the version is
 * whatever a new CVapixVersion holds. LoadDefaultValues then reads camera capabilities and, for
 * version 3 and above, PTZ support, limits and presets into the caps, ptz_limits and
 * homePresetToken state that later move, preset and status calls reuse. Settings held in the
 * properties feed StreamingUrl and UpdateImageAdjustment, and the Camera number selects the
 * channel in channel-specific requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

#region Additional usings
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Reflection;
using System.Text.RegularExpressions;
using qualelia.Logging;
using qualelia.CaptureCAM.Properties;
using System.Globalization;
#endregion

namespace qualelia.CaptureCAM
{
    public class VapixClient
    {
        /// <summary>
        /// Selects which request GetUrl builds; one value can map to different CGI paths depending
        /// on the API version, and values whose URL contains {0}-style placeholders are completed
        /// later by the caller with string.Format.
        /// </summary>
        private enum UrlType
        {
            ListDefinitions,
            Restart,
            ListImageSource,
            ListTriggerData,
            ParameterUpdate,
            ParameterUpdateTriggerDataEnable,
            ParameterUpdateVideoLoss,
            VapixVersion,
            PTZAbsoluteMove,
            PTZAvailable,
            PTZContinuousMove,
            PTZEnabledOnChannel,
            PTZGetPresets,
            PTZGotoHome,
            PTZGotoPreset,
            PTZRelativeMove,
            PTZSetPreset,
            PTZSetPresetNew,
            PTZPosition,
            PTZRemovePreset,
            PTZStop,
            PTZPropertiesListPresets,
            SetAutoFocus,
            PTZLimitsCam,
            PTZCamsAmount,
            ListStreamProfiles,
        }

        /// <summary>
        /// Tells VapixRequest how to treat the reply body and what to return: None skips reading
        /// and yields only collected error text, String returns the body text or the error message,
        /// XmlDocument returns the parsed document and rethrows failures, and Pars returns the
        /// whole ReadThreadPars including the status flag.
        /// </summary>
        private enum VapixResponse
        {
            None,
            String,
            XmlDocument,
            Pars,
        }

        #region Additional members
        /// <summary>
        /// Set once reflection has switched the framework's header-parsing setting on; it is static
        /// because that setting is process-wide, and it stays false after a failed attempt so the
        /// next request tries again.
        /// </summary>
        private static bool bUnsafeHeaderParsingSettingIsSet;
        private const string PresetPosNoPrefix = "presetposno";
        private const string PtzCamsAmountParName = "PTZ.NbrOfCameras";

        private int bitRate;
        private bool variableBitrate;
        private int compression;
        private int rotation;
        private string resolution;
        /// <summary>
        /// One-based channel number; parameter group names such as Image.I{n} and PTZ.Preset.P{n}
        /// use camera - 1, while ptz.cgi commands and streaming URLs receive it unchanged as the
        /// camera argument.
        /// </summary>
        private int camera;
        private int fps;
        private bool bShowTimeStamp;
        private bool bShowDate;
        private bool bShowText;
        private string strCameraText;
        private int brightness;
        private int contrast;
        private int saturation;
        /// <summary>
        /// API version shared by URL building and the version checks; CheckLogin and
        /// GetVapixVersion replace the instance, while FirmwareVersionAccepted and the VapixVersion
        /// property change its Number in place.
        /// </summary>
        private CVapixVersion vapixVersion;
        private string videoBitratePriority;
        /// <summary>
        /// Ten seconds in milliseconds; used as the default response wait, as the XML request
        /// timeout, and in HttpWebRequestGetResponse as the milliseconds-to-ticks factor, since one
        /// millisecond is 10,000 ticks.
        /// </summary>
        private const int DefaultHttpWebRequestGetResponseTimeout = 10000;
        /// <summary>
        /// Both PTZ flags are set by LoadDefaultValues and, together with version 3 or above, make
        /// PtzSupported true.
        /// </summary>
        private bool bPTZAvailable;
        private bool bPTZEnabledOnChannel;
        /// <summary>
        /// Matches a stream profile index segment: any character, an s in either case, one or more
        /// digits, then any character, such as .S0. inside root.StreamProfile.S0.Name.
        /// </summary>
        private const string StreamProfileIndexPattern = @"(?i).s[0-9]{1,}.";
        //Enabling unsafe header parsing
        //.net 3.5 gives out an error with runtime startup flag disabled: "Server did not recognize HTTP header"
        private static void SetUnsafeHeaderParsing()
        {
            // Skips the reflection work once it has succeeded in this process.
            if (bUnsafeHeaderParsingSettingIsSet)
                return;
            try
            {
                // Reaches the framework's internal settings object through reflection, because the
                // header-parsing switch is a private field with no public setter; each lookup is
                // null-checked, so a runtime without these members just leaves the setting
                // unchanged.
                Assembly systemAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
                if (systemAssembly != null)
                {
                    Type httpSettingsHandlerType = systemAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                    if (httpSettingsHandlerType != null)
                    {
                        // Reads the static non-public Section property to get the live settings
                        // instance whose private field is changed below.
                        object handler = httpSettingsHandlerType.InvokeMember("Section",
                          BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty, null, null, new object[] { });
                        if (handler != null)
                        {
                            FieldInfo useUnsafeHeaderParsingField = httpSettingsHandlerType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (useUnsafeHeaderParsingField != null)
                            {
                                useUnsafeHeaderParsingField.SetValue(handler, true);
                                bUnsafeHeaderParsingSettingIsSet = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; requests still go ahead with the framework's default
                // header parsing.
                qualeliaLogger.Log(e, "VapixClient SetUnsafeHeaderParsing");
            }
        }
        #endregion
        /// <summary>
        /// Group listed by the PTZPropertiesListPresets request; camera 1 gives PTZ.Preset.P0.
        /// </summary>
        private string PtzPresetGroup
        {
            get { return string.Format(@"PTZ.Preset.P{0}", camera - 1); }
        }

        /// <summary>
        /// Prefix in front of each preset's P{n}.Name and P{n}.Data keys, located by PtzGetPresets
        /// in the preset listing.
        /// </summary>
        private string PtzPresetPositionGroup
        {
            get { return string.Format(@"PTZ.Preset.P{0}.Position", camera - 1); }
        }

        /// <summary>
        /// Key whose value PtzGetPresets reads as the number of the home preset.
        /// </summary>
        private string PtzHomePosition
        {
            get { return string.Format(@"PTZ.Preset.P{0}.HomePosition", camera - 1); }
        }

        /// <summary>
        /// Builds the URL with the currently stored API version.
        /// </summary>
        private string GetUrl(string address, UrlType type)
        {
            return GetUrl(address, vapixVersion.Number, type);
        }

        private string GetUrl(string address, int vapixVersion, UrlType type)
        {
            StringBuilder builder = new StringBuilder(Uri.UriSchemeHttp + Uri.SchemeDelimiter);
            builder.Append(address);
            builder.Append(@"/axis-cgi/");
            switch (type)
            {
                // Version 2 keeps listing under view/param.cgi and updating under admin/param.cgi,
                // as the next switch shows.
                case UrlType.ListTriggerData:
                case UrlType.ListDefinitions:
                case UrlType.ListImageSource:
                case UrlType.ListStreamProfiles:
                    if (vapixVersion == 2)
                    {
                        builder.Append(@"view/param.cgi");
                    }
                    break;
            }
            switch (type)
            {
                case UrlType.ParameterUpdate:
                case UrlType.ParameterUpdateVideoLoss:
                case UrlType.ParameterUpdateTriggerDataEnable:
                    if (vapixVersion == 2)
                    {
                        builder.Append(@"admin/param.cgi");
                    }
                    break;
            }
            // From version 3 on, listing and updating share param.cgi, PTZ commands go to
            // com/ptz.cgi and preset storage to com/ptzconfig.cgi; VapixVersion always uses
            // param.cgi, whatever version is passed, since it is the request GetVapixVersion uses
            // to learn the version.
            switch (type)
            {
                case UrlType.ListDefinitions:
                case UrlType.ListImageSource:
                case UrlType.ListTriggerData:
                case UrlType.ParameterUpdate:
                case UrlType.ParameterUpdateTriggerDataEnable:
                case UrlType.ParameterUpdateVideoLoss:
                case UrlType.PTZAvailable:
                case UrlType.PTZPropertiesListPresets:
                case UrlType.PTZCamsAmount:
                case UrlType.ListStreamProfiles:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"param.cgi");
                    }
                    break;
                case UrlType.VapixVersion:
                    builder.Append(@"param.cgi");
                    break;
                case UrlType.PTZAbsoluteMove:
                case UrlType.PTZContinuousMove:
                case UrlType.PTZEnabledOnChannel:
                case UrlType.PTZGetPresets:
                case UrlType.PTZGotoHome:
                case UrlType.PTZGotoPreset:
                case UrlType.PTZRelativeMove:
                case UrlType.PTZPosition:
                case UrlType.PTZStop:
                case UrlType.SetAutoFocus:
                case UrlType.PTZLimitsCam:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"com/ptz.cgi");
                    }
                    break;
                case UrlType.PTZSetPreset:
                case UrlType.PTZSetPresetNew:
                case UrlType.PTZRemovePreset:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"com/ptzconfig.cgi");
                    }
                    break;
            }
            switch (type)
            {
                case UrlType.ListDefinitions:
                    builder.Append(@"?action=listdefinitions&listformat=xmlschema&group=Properties");
                    break;
                // Restart builds its whole path here: admin/restart.cgi for version 2, restart.cgi
                // otherwise.
                case UrlType.Restart:
                    if (vapixVersion == 2)
                    {
                        builder.Append(@"admin/");
                    }
                    builder.Append(@"restart.cgi");
                    break;
                case UrlType.ListImageSource:
                    builder.Append(@"?action=list&group=ImageSource");
                    break;
                case UrlType.ListTriggerData:
                    builder.Append(@"?action=list");
                    break;
                case UrlType.ParameterUpdate:
                    builder.Append(@"?action=update");
                    break;
                case UrlType.ParameterUpdateVideoLoss:
                    builder.Append(@"?action=update");
                    break;
                case UrlType.ParameterUpdateTriggerDataEnable:
                    builder.Append(@"?action=update&Image.TriggerDataEnabled=yes");
                    break;
                case UrlType.VapixVersion:
                    builder.Append(@"?action=list&group=Properties.API.HTTP.Version");
                    break;
                case UrlType.ListStreamProfiles:
                    builder.Append(@"?action=list&group=streamprofile");
                    break;
            }
            switch (type)
            {
                case UrlType.PTZAvailable:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?action=list&group=Properties.PTZ.PTZ");
                    }
                    break;
                case UrlType.PTZEnabledOnChannel:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?info=1");
                    }
                    break;
                case UrlType.PTZGetPresets:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?query=presetposcam");
                    }
                    break;
                case UrlType.PTZLimitsCam:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?query=limits,presetposcam");
                    }
                    break;
                case UrlType.PTZCamsAmount:
                    if (vapixVersion >= 3)
                    {
                        builder.AppendFormat(@"?action=list&group={0}", PtzCamsAmountParName);
                    }
                    break;
            }
            switch (type)
            {
                // Pan and tilt get one decimal and zoom an integer when the caller applies
                // string.Format; PtzAbsoluteMove and PtzRelativeMove format with the invariant
                // culture so the decimal separator is a dot.
                case UrlType.PTZAbsoluteMove:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?pan={0:0.0}&tilt={1:0.0}&zoom={2}");
                    }
                    break;
                case UrlType.PTZContinuousMove:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?continuouspantiltmove={0},{1}&continuouszoommove={2}");
                    }
                    break;
                case UrlType.PTZStop:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?continuouspantiltmove=0,0&continuouszoommove=0");
                    }
                    break;
                case UrlType.PTZGotoHome:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?move=home");
                    }
                    break;
                case UrlType.PTZRelativeMove:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?rpan={0:0.0}&rtilt={1:0.0}&rzoom={2}");
                    }
                    break;
                case UrlType.SetAutoFocus:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?autofocus={0}");
                    }
                    break;
                case UrlType.PTZGotoPreset:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?gotoserverpresetno={0}");
                    }
                    break;
                case UrlType.PTZSetPreset:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?setserverpresetno={0}");
                    }
                    break;
                case UrlType.PTZSetPresetNew:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?setserverpresetname={0}");
                    }
                    break;
                case UrlType.PTZPosition:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?query=position");
                    }
                    break;
                case UrlType.PTZRemovePreset:
                    if (vapixVersion >= 3)
                    {
                        builder.Append(@"?removeserverpresetno={0}");
                    }
                    break;
                case UrlType.PTZPropertiesListPresets:
                    if (vapixVersion >= 3)
                    {
                        builder.AppendFormat(@"?action=list&group={0}", PtzPresetGroup);
                    }
                    break;
            }
            // Channel arguments come last, after any query template; they contain no braces, so
            // the caller's later string.Format leaves them intact. TriggerData groups use the
            // zero-based index, PTZ commands the one-based camera number.
            switch (type)
            {
                case UrlType.ListTriggerData:
                    builder.AppendFormat("&group=Image.I{0}.TriggerData", camera - 1);
                    break;
                case UrlType.ParameterUpdateVideoLoss:
                    builder.AppendFormat("&Image.I{0}.TriggerData.VideoLossEnabled=yes", camera - 1);
                    break;
                case UrlType.PTZAbsoluteMove:
                case UrlType.PTZContinuousMove:
                case UrlType.PTZEnabledOnChannel:
                case UrlType.PTZGetPresets:
                case UrlType.PTZGotoHome:
                case UrlType.PTZGotoPreset:
                case UrlType.PTZRelativeMove:
                case UrlType.PTZSetPreset:
                case UrlType.PTZSetPresetNew:
                case UrlType.PTZPosition:
                case UrlType.PTZRemovePreset:
                case UrlType.PTZStop:
                case UrlType.SetAutoFocus:
                    if (vapixVersion >= 3)
                    {
                        builder.AppendFormat(@"&camera={0}", camera);
                    }
                    break;
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// PTZ capabilities filled by LoadDefaultValues and LoadCameraLimits and handed out through
        /// PtzCapabilities.
        /// </summary>
        private PTZCapabilities caps = new PTZCapabilities(); 
        /// <summary>
        /// Camera axis limits, holding defaults until LoadCameraLimits parses the camera's own; the
        /// coordinate conversions in the PTZ methods read from it.
        /// </summary>
        private PtzLimits ptz_limits = new PtzLimits();

        /// <summary>
        /// Sets stream and image defaults that StreamingUrl and UpdateImageAdjustment use until the
        /// properties are changed.
        /// </summary>
        public VapixClient()
        {
            resolution = @"640x480";
            bitRate = 0;
            variableBitrate = true;
            compression = 30;
            rotation = 0;
            camera = 1;                 // Axis cameras are indexed 0..number. In our configuration we index 1..number
            fps = 25;
            bShowDate = false;
            bShowText = false;
            bShowTimeStamp = false;
            strCameraText = String.Empty;
            brightness = 50;
            contrast = 50;
            saturation = 50;
            videoBitratePriority = "none";
            vapixVersion = new CVapixVersion();
        }

        /// <summary>
        /// Waits for the response of an asynchronously started request. With a cancellation token
        /// it polls in 100 ms slices so cancellation is seen quickly, comparing elapsed DateTime
        /// ticks with timeoutMsecs times 10,000, which turns milliseconds into ticks: 10000 ms
        /// becomes 100,000,000 ticks, ten seconds. Without a token it blocks once for the whole
        /// timeout. A wait that runs out raises TimeoutException, and EndGetResponse raises
        /// WebException for HTTP error statuses such as 401.
        /// </summary>
        private HttpWebResponse HttpWebRequestGetResponse(HttpWebRequest webReq, int timeoutMsecs, CancellationToken ct)
        {
            if (webReq == null)
                throw new Exception("Unreferenced HttpWebRequest passed");
            // BeginGetResponse is used so the wait can be split into short slices and interrupted
            // by the token.
            var asyncResult = webReq.BeginGetResponse(null, null);

            if (ct != CancellationToken.None)
            {
                int timeout = -1;
                if (timeoutMsecs >= 0)
                    timeout = timeoutMsecs * DefaultHttpWebRequestGetResponseTimeout;
                long beginTicks = System.DateTime.Now.Ticks;
                long currentTicks = System.DateTime.Now.Ticks;
                while (currentTicks - beginTicks < timeout)
                {
                    ct.ThrowIfCancellationRequested();
                    int waithandleTimeoutCanBeInterrupted = 100;
                    if (asyncResult.AsyncWaitHandle.WaitOne(waithandleTimeoutCanBeInterrupted))
                    {
                        return (HttpWebResponse)webReq.EndGetResponse(asyncResult);
                    }
                    currentTicks = System.DateTime.Now.Ticks;
                }
                throw new TimeoutException("Timeout when connecting to the camera!");
            }
            else
            {
                if (asyncResult.AsyncWaitHandle.WaitOne(timeoutMsecs, true))
                {
                    return (HttpWebResponse)webReq.EndGetResponse(asyncResult);
                }
                else
                {
                    throw new TimeoutException("Timeout when connecting to the camera!");
                }
            }
        }

        /// <summary>
        /// Carries inputs to the login worker thread and its results back; the caller reads Result,
        /// LoginFailed and Cancelled only after waitEvent is signalled, which orders the worker's
        /// writes before those reads.
        /// </summary>
        public class CheckLoginParameter
        {
            public string address;
            public string username;
            public string password;
            private int _requestTimeOut = DefaultHttpWebRequestGetResponseTimeout;
            public int WebRequestTimeOut { get => _requestTimeOut; set => _requestTimeOut = value; }
            private CancellationToken _ct = CancellationToken.None;
            public CancellationToken CancellationToken { get => _ct; set => _ct = value; }
            public AutoResetEvent waitEvent;
            public bool Result;
            public bool LoginFailed;
            public bool Cancelled;
        }

        /// <summary>
        /// Overload without cancellation; the cancelled flag is discarded.
        /// </summary>
        public bool CheckLoginWithTimeout(string address, string username, string password, int timeout, out bool bLoginFailed)
        {
            bool bCancelled;
            return CheckLoginWithTimeout(address, username, password, timeout, CancellationToken.None, out bLoginFailed, out bCancelled);
        }

        /// <summary>
        /// Runs CheckLogin on a separate thread so the caller can bound the whole login check,
        /// retries included, by timeout milliseconds. If the event is signalled in time the
        /// worker's results are returned; otherwise false comes back with both flags false and the
        /// worker thread carries on by itself. Each HTTP call inside uses the parameter object's
        /// default request timeout, not the overall timeout given here.
        /// </summary>
        public bool CheckLoginWithTimeout(string address, string username, string password, int timeout, CancellationToken ct, out bool bLoginFailed, out bool bIsCancelled)
        {
            CheckLoginParameter pars = new CheckLoginParameter();
            pars.address = address;
            pars.username = username;
            pars.password = password;
            pars.CancellationToken = ct;
            pars.waitEvent = new AutoResetEvent(false);

            Thread checkLoginThread = new Thread(new ParameterizedThreadStart(CheckLoginRunWithTimeout));
            checkLoginThread.Name = "Checking login on Axis camera";
            checkLoginThread.Start(pars);

            if (pars.waitEvent.WaitOne(timeout) == true)
            {
                pars.waitEvent.Dispose();
                bLoginFailed = pars.LoginFailed;
                bIsCancelled = pars.Cancelled;
                return pars.Result;
            }
            else
            {
                bLoginFailed = false;
                bIsCancelled = false;
                return false;
            }
        }

        /// <summary>
        /// Thread entry point: stores CheckLogin's outcome in the shared parameter object and only
        /// then signals the waiting caller, so the caller never reads half-written results.
        /// </summary>
        private void CheckLoginRunWithTimeout(object state)
        {
            CheckLoginParameter pars = (CheckLoginParameter)state;
            pars.Result = CheckLogin(pars.address, pars.username, pars.password, pars.WebRequestTimeOut, pars.CancellationToken, out pars.LoginFailed, out pars.Cancelled);
            pars.waitEvent.Set();
        }

        /// <summary>
        /// Overload with the ten-second request timeout and no cancellation.
        /// </summary>
        public bool CheckLogin(string address, string username, string password, out bool bLoginFailed)
        {
            bool bCancelled;
            return CheckLogin(address, username, password, DefaultHttpWebRequestGetResponseTimeout, CancellationToken.None, out bLoginFailed, out bCancelled);
        }

        /// <summary>
        /// Detects the API version and proves the credentials with one XML listing request. An
        /// outer loop runs once with the current Expect100Continue setting and again with it
        /// flipped; an inner loop switches between versions 2 and 3 after a failed request. Success
        /// returns true as soon as the listing has a root element; an HTTP 401 or an empty document
        /// sets bLoginFailed and returns false. Cancellation sets bIsCancelled, and every other
        /// outcome falls through to false.
        /// </summary>
        public bool CheckLogin(string address, string username, string password, int webRequestTimeout, CancellationToken ct, out bool bLoginFailed, out bool bIsCancelled)
        {
            bLoginFailed = false;
            qualeliaLogger.DebugFormat("CheckLogin() @ '{0}' for '{1}'", address, username);

            bIsCancelled = false;
            try
            {
                for (int j = 0; j < 2; j++)
                {
                    if (ct != CancellationToken.None)
                    {
                        ct.ThrowIfCancellationRequested();
                    }
                    // GetVapixVersion stores its result in the shared field; a reply it cannot
                    // read as one name=value pair throws, and the outer catch then looks for 401
                    // in that message.
                    vapixVersion = GetVapixVersion(address, username, password, webRequestTimeout, ct);

                    qualeliaLogger.DebugFormat("100-Continue behavior used by ServicePointManager: {0}", ServicePointManager.Expect100Continue);

                    // iVapix is the candidate version for this pass; it is written into the shared
                    // field only once a request has returned without throwing.
                    int iVapix = vapixVersion.Number;
                    for (int i = 0; i < 2; i++)
                    {
                        if (ct != CancellationToken.None)
                        {
                            ct.ThrowIfCancellationRequested();
                        }
                        bool changeVapixVersion = false;
                        try
                        {
                            // using a simple request to check logon
                            XmlDocument doc = VapixRequest(address, username, password, iVapix, UrlType.ListDefinitions, VapixResponse.XmlDocument, webRequestTimeout, ct) as XmlDocument;
                            if (vapixVersion != null)
                            {
                                vapixVersion.Number = iVapix;
                            }

                            // VapixRequest returns an empty document when its reading thread could
                            // not parse the body, so a missing root element is treated as a
                            // rejected login.
                            if (doc.DocumentElement == null)
                            {
                                bLoginFailed = true;
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        catch (WebException webEx)
                        {
                            LogWebException(webEx, "CheckLogin()");
                            // A 401 is recognised from the exception text; any other web error
                            // switches to the other API version for the next attempt.
                            if (webEx.Message.Contains("401"))
                            {
                                bLoginFailed = true;
                                return false;
                            }
                            changeVapixVersion = true;
                        }
                        catch (OperationCanceledException oce)
                        {
                            throw oce;
                        }
                        catch (Exception ex)
                        {
                            // Timeouts are told apart from other failures by message text, which
                            // matches the TimeoutException thrown by HttpWebRequestGetResponse.
                            if (ex.Message.Contains("Timeout"))
                            {
                                // before assuming this is an old camera check if we can ping the address at least
                                bool bIsReachable = false;

                                qualeliaLogger.DebugFormat("Trying to ping '{0}'", address);
                                try
                                {
                                    Ping pingSender = new Ping();

                                    // Any ping failure counts as unreachable, and an unreachable
                                    // host ends the check with false while bLoginFailed stays
                                    // false.
                                    PingReply reply = pingSender.Send(address);
                                    qualeliaLogger.DebugFormat("Ping result: '{0}'", reply.Status);
                                    if (reply.Status == IPStatus.Success)
                                    {
                                        bIsReachable = true;
                                    }
                                }
                                catch (Exception) {}

                                if (!bIsReachable)
                                {
                                    return false;
                                }
                                qualeliaLogger.DebugFormat("Timeout while CheckLogin().{0}{1}", Environment.NewLine, ex.Message);
                                // With i at 1 this steps back to 0, so the loop increment returns
                                // it to 1 and the attempt count does not advance; with i at 0 the
                                // attempt advances but keeps the version, since changeVapixVersion
                                // stays false here.
                                if (i > 0)
                                    --i;
                                // try again with same vapix version
                            }
                            else
                            {
                                qualeliaLogger.DebugFormat("Exception occured while CheckLogin(). {1}{0}{2}", Environment.NewLine, ex.Message, ex.StackTrace);
                                changeVapixVersion = true;
                            }
                        }
                        // Toggles the candidate: 2 becomes 3, and anything else, including 3 or
                        // higher, becomes 2.
                        if (changeVapixVersion)
                        {
                            if (iVapix == 2)
                                iVapix = 3;
                            else
                                iVapix = 2;
                        }                        
                    }

                    // Flips the process-wide Expect100Continue flag, which affects later requests
                    // through ServicePointManager; a pass that ends without success leaves it
                    // flipped, and running both passes restores the starting value.
                    if (ServicePointManager.Expect100Continue)
                    {
                        ServicePointManager.Expect100Continue = false;
                    }
                    else
                    {
                        ServicePointManager.Expect100Continue = true;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                bIsCancelled = true;
                qualeliaLogger.DebugFormat("CheckLogin() was cancelled by the user");
            }
            catch (Exception ex)
            {
                // Errors from GetVapixVersion land here: a 401 in the text marks a failed login,
                // other errors only log and the method returns false.
                if (ex.Message.Contains("401"))
                {
                    bLoginFailed = true;
                }
                if (ex.Message.Contains("Timeout"))
                {
                    qualeliaLogger.DebugFormat("Timeout while CheckLogin().{0}{1}", Environment.NewLine, ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Writes one log entry with the message, status and stack trace; for HTTP protocol errors
        /// it also reads the body the camera sent back, ignoring any failure while doing so, and
        /// closes the response.
        /// </summary>
        private void LogWebException(WebException webEx, string methodName)
        {
            StringBuilder message = new StringBuilder();
            message.AppendFormat("WebException occured while {0}: {1}", methodName, webEx.Message);
            message.AppendFormat("\t{0}{1}", Environment.NewLine, webEx.Status);
            if (webEx.Status == WebExceptionStatus.ProtocolError)
            {
                try
                {
                    using (Stream errStream = webEx.Response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(errStream))
                        {
                            message.AppendFormat("\t{0}{1}", Environment.NewLine, sr.ReadToEnd());
                        }
                        errStream.Close();
                    }
                    webEx.Response.Close();
                }
                catch (Exception) {}
            }
            message.AppendFormat("\t{0}{1}", Environment.NewLine, webEx.StackTrace);
            qualeliaLogger.Log(message.ToString());
        }

        /// <summary>
        /// Shared between VapixRequest and its reading thread: the requester sets the stream and
        /// response type, the reader fills Doc or MessageBuilder, and WaitHandle is set when
        /// reading ends by any route. Error messages from VapixRequest go into the same
        /// MessageBuilder, so a String result holds either body text or error text.
        /// </summary>
        private class ReadThreadPars
        {
            public VapixResponse ResponseType { get; set; }
            public Stream ResponseStream { get; set; }
            public XmlDocument Doc { get; set; }
            public StringBuilder MessageBuilder { get; set; }
            public ManualResetEvent WaitHandle { get; set; }
            public HttpWebResponse HttpResponse { get; set; }
            public bool HttpResponseIsOk { get; set; }
            public ReadThreadPars()
            {
                Doc = new XmlDocument();
                MessageBuilder = new StringBuilder();
                WaitHandle = new ManualResetEvent(false);
            }
        }

        /// <summary>
        /// Sends one GET and, unless the response type is None, reads the body on a separate thread
        /// while this thread polls every 100 ms for cancellation. Errors are logged and their
        /// messages collected; only XmlDocument requests rethrow them, so callers of the other
        /// types see an empty or error string instead of an exception. The response and its stream
        /// are disposed when the using blocks end, which after a cancellation interrupts a reader
        /// still blocked on the stream.
        /// </summary>
        private object VapixRequest(string RequestUrl, string username, string password, VapixResponse getResponseType, int timeout, CancellationToken ct)
        {
            ReadThreadPars pars = new ReadThreadPars();
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(RequestUrl);
                // Five seconds for most requests; XML listings get the ten-second default for both
                // the response and the stream reads.
                httpWebRequest.Timeout = 5000;
                if (getResponseType == VapixResponse.XmlDocument)
                {
                    httpWebRequest.Timeout = DefaultHttpWebRequestGetResponseTimeout;
                    httpWebRequest.ReadWriteTimeout = DefaultHttpWebRequestGetResponseTimeout;
                    httpWebRequest.ContentType = "text/xml";
                }
                httpWebRequest.Method = "GET";
                // Applied before each request; after the first success the call returns at once.
                SetUnsafeHeaderParsing(); 
                // Without a user name the request is sent with no credentials at all.
                if (!string.IsNullOrEmpty(username))
                {
                    httpWebRequest.Credentials = new NetworkCredential(username, password);
                }
                using (HttpWebResponse httpWebResponse = HttpWebRequestGetResponse(httpWebRequest, timeout, ct))
                {
                    if (getResponseType != VapixResponse.None)
                    {
                        if (ct != CancellationToken.None)
                        {
                            ct.ThrowIfCancellationRequested();
                        }
                        // Only set once a response has arrived; on any error it stays false, which
                        // TryRestartCameraServer relies on.
                        pars.HttpResponseIsOk = (httpWebResponse.StatusCode == HttpStatusCode.OK);
                        using (Stream responseStream = httpWebResponse.GetResponseStream())
                        {
                            if (ct != CancellationToken.None)
                            {
                                ct.ThrowIfCancellationRequested();
                            }
                            Thread thread = new Thread(new ParameterizedThreadStart(ReadVapixRequest));
                            pars.ResponseType = getResponseType;
                            pars.ResponseStream = responseStream;
                            pars.HttpResponse = httpWebResponse;
                            thread.Start(pars);
                            int waithandleTimeoutCanBeInterrupted = 100;
                            // this loop can be acepted here (no "while sleep(1)") as this will be canceled very fast in the user interface.
                            do
                            {
                                if (ct != CancellationToken.None)
                                {
                                    ct.ThrowIfCancellationRequested();
                                }
                            } while (!pars.WaitHandle.WaitOne(waithandleTimeoutCanBeInterrupted));
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                qualeliaLogger.LogFormat(Level.Exception, "VapixRequest WebException occurred (url: {0})", RequestUrl);
                LogWebException(ex, "VapixRequest()");
                pars.MessageBuilder.AppendLine(ex.Message);
                // XML requests rethrow so CheckLogin sees the WebException and its 401 text; other
                // types return the message text instead.
                if (getResponseType == VapixResponse.XmlDocument)
                    throw;
            }
            catch (OperationCanceledException ocex)
            {
                // Cancellation propagates whatever the response type, so callers such as
                // CheckLogin stop retrying.
                throw ocex;
            }
            catch (Exception ex)
            {
                pars.MessageBuilder.AppendLine(ex.Message);
                qualeliaLogger.LogFormat(Level.Exception, "VapixRequest Exception occurred (url: {0}): {1}", RequestUrl, ex);
                if (getResponseType == VapixResponse.XmlDocument)
                    throw;
            }
            // The return value depends on getResponseType: the document, the whole parameter
            // object, or the collected text, which is empty for a successful None request.
            if (getResponseType == VapixResponse.XmlDocument)
                return pars.Doc;
            if (getResponseType == VapixResponse.Pars)
                return pars;
            return pars.MessageBuilder.ToString();
        }

        /// <summary>
        /// Reader thread body: parses XML or reads text in the response's declared character set.
        /// Every exception is caught and logged, since an unhandled exception on this thread would
        /// end the process; IOException and ThreadAbortException are the ones expected when the
        /// stream is closed underneath it. The finally block signals WaitHandle so the polling loop
        /// in VapixRequest always ends.
        /// </summary>
        private void ReadVapixRequest(object state)
        {
            ReadThreadPars pars = (ReadThreadPars)state;
            try
            {
                if (pars.ResponseType == VapixResponse.XmlDocument)
                {
                    // A null resolver keeps XmlDocument.Load from fetching DTDs or other external
                    // resources named in the reply.
                    pars.Doc.XmlResolver = null;
                    pars.Doc.Load(pars.ResponseStream);
                }
                else if (pars.ResponseType == VapixResponse.String)
                {
                    // GetEncoding throws for an empty or unknown character set name; that is
                    // caught below and leaves MessageBuilder empty.
                    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(pars.HttpResponse.CharacterSet);
                    using (StreamReader sr = new StreamReader(pars.ResponseStream, encoding))
                    {
                        pars.MessageBuilder.AppendLine(sr.ReadToEnd());
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                qualeliaLogger.Log(Level.Info, "VapixRequest readthread cancelled by a user action");
            }
            catch (System.IO.IOException)
            {
                qualeliaLogger.Log(Level.Info, "VapixRequest readthread IOException due to cancellation by a user action");
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex, "VapixRequest readthread");
            }
            finally
            {
                pars.WaitHandle.Set();
            }
        }

        /// <summary>
        /// These overloads fill in defaults step by step: the stored API version, the ten-second
        /// timeout without cancellation, and GetUrl for the address, all ending in the full-URL
        /// overload above.
        /// </summary>
        private object VapixRequest(string RequestUrl, string username, string password, VapixResponse getResponseType)
        {
            return VapixRequest(RequestUrl, username, password, getResponseType, DefaultHttpWebRequestGetResponseTimeout, CancellationToken.None);
        }
        private object VapixRequest(string address, string username, string password, UrlType urlType, VapixResponse getResponseType)
        {
            return VapixRequest(address, username, password, vapixVersion.Number, urlType, getResponseType);
        }
        private object VapixRequest(string address, string username, string password, UrlType urlType, VapixResponse getResponseType, int timeout, CancellationToken ct)
        {
            return VapixRequest(address, username, password, vapixVersion.Number, urlType, getResponseType, timeout, ct);
        }
        private object VapixRequest(string address, string username, string password, int vapixVersion, UrlType urlType, VapixResponse getResponseType)
        {
            return VapixRequest(GetUrl(address, vapixVersion, urlType), username, password, getResponseType);
        }
        private object VapixRequest(string address, string username, string password, int vapixVersion, UrlType urlType, VapixResponse getResponseType, int timeout, CancellationToken ct)
        {
            return VapixRequest(GetUrl(address, vapixVersion, urlType), username, password, getResponseType, timeout, ct);
        }

        /// <summary>
        /// Reads model, firmware, image formats, resolutions, rotations and channel count into
        /// capabilities, then, for version 3 and above, checks PTZ support and loads PTZ
        /// capabilities, limits and presets. Failures in either part set bVapixSucceeded to false
        /// instead of throwing. With bDoNotLoadPTZ set it still decides SupportsPTZ from the info
        /// reply but returns before the capability scan, limits and presets.
        /// </summary>
        public void LoadDefaultValues(string address, string username, string password, ref AxisCameraCapabilities capabilities, bool bDoNotLoadPTZ, out bool bVapixSucceeded)
        {
            bVapixSucceeded = true;
            try
            {
                XmlDocument doc = VapixRequest(address, username, password, UrlType.ListDefinitions, VapixResponse.XmlDocument) as XmlDocument;
                if (doc.DocumentElement != null)
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    // The definition elements live in this schema namespace, so XPath needs a
                    // prefix bound to it; the prefix name itself is only local to these queries.
                    nsmgr.AddNamespace("ibaaxis", "http://www.axis.com/ParameterDefinitionsSchema");
                    XmlNode modelNode = doc.DocumentElement.SelectSingleNode("descendant::ibaaxis:model", nsmgr);
                    if (modelNode != null)
                    {
                        capabilities.CameraModel = modelNode.InnerText;
                    }
                    XmlNode firmwareVersionNode = doc.DocumentElement.SelectSingleNode("descendant::ibaaxis:firmwareVersion", nsmgr);
                    if (firmwareVersionNode != null)
                    {
                        capabilities.CameraFirmwareString = firmwareVersionNode.InnerText;
                    }
                    // Descends root, then Properties, then Image; a missing group leaves the
                    // corresponding capabilities unchanged.
                    XmlNode rootGroup = doc.DocumentElement.SelectSingleNode("descendant::ibaaxis:group[@name='root']", nsmgr);
                    if (rootGroup != null)
                    {
                        XmlNode propertyGroup = rootGroup.SelectSingleNode("descendant::ibaaxis:group[@name='Properties']", nsmgr);
                        if (propertyGroup != null)
                        {
                            XmlNode imageGroup = propertyGroup.SelectSingleNode("descendant::ibaaxis:group[@name='Image']", nsmgr);
                            if (imageGroup != null)
                            {
                                capabilities.AvailableCodingFormats = GetParameterValueAttributeValue(imageGroup, nsmgr, "Format");
                                capabilities.SetAvailableResolutions(GetParameterValueAttributeValue(imageGroup, nsmgr, "Resolution"));
                                capabilities.AvailableRotations = GetParameterValueAttributeValue(imageGroup, nsmgr, "Rotation");
                            }
                        }
                    }
                }
                // The ImageSource listing has lines like root.ImageSource.NbrOfSources=2; the key
                // is matched by suffix ignoring case, and the first match ends the scan.
                string listVideoSourcesResult = VapixRequest(address, username, password, UrlType.ListImageSource, VapixResponse.String) as string;
                if (!string.IsNullOrEmpty(listVideoSourcesResult))
                {
                    using (StringReader reader = new StringReader(listVideoSourcesResult))
                    {
                        string line = reader.ReadLine();
                        bool found = false;
                        while (line != null && !found)
                        {
                            string[] tokens = line.Split(new char[] {'='});
                            if (tokens.Length == 2)
                            {
                                if (tokens[0].EndsWith("nbrofsources", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // An unparsable count sets CamerasAvailable to 0, because
                                    // TryParse writes 0 on failure.
                                    int.TryParse(tokens[1], out capabilities.CamerasAvailable);
                                    found = true;
                                }
                            }
                            line = reader.ReadLine();
                        }
                    }
                }
                // Falls back to channel 1 when the configured channel does not exist, e.g. camera
                // 3 on a camera reporting 2 sources.
                if (camera > capabilities.CamerasAvailable)
                {
                    camera = 1;
                }
            }
            catch (WebException webEx)
            {
                LogWebException(webEx, "LoadDefaultValues()");
                bVapixSucceeded = false;
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Axis LoadDefaultParameters failed for {0}: {1}", address, ex.ToString());
                bVapixSucceeded = false;
            }

            // now the same for PTZ
            
            capabilities.SupportsPTZ = false;
            // PTZ is only probed with version 3 or above; SupportsPTZ was reset just before so it
            // stays false when the probe is skipped or fails.
            if (vapixVersion.Number >= 3)
            {
                try
                {
                    // Any =yes in the Properties.PTZ.PTZ reply counts as PTZ being present on the
                    // device.
                    string ptzAsString = VapixRequest(address, username, password, UrlType.PTZAvailable, VapixResponse.String) as string;
                    if (!string.IsNullOrEmpty(ptzAsString))
                    {
                        if (ptzAsString.IndexOf("=yes", StringComparison.InvariantCultureIgnoreCase) != -1)
                            bPTZAvailable = true;
                        else
                            bPTZAvailable = false;
                    }
                    else
                        bPTZAvailable = false;

                    if(bPTZAvailable)
                    {
                        
                        // The info query for this channel decides the channel flag and SupportsPTZ
                        // from its first line alone, which must start with available commands.
                        string ptzChannel = VapixRequest(address, username, password, UrlType.PTZEnabledOnChannel, VapixResponse.String) as string;
                        if(!string.IsNullOrEmpty(ptzChannel))
                        {
                           using (StringReader reader = new StringReader(ptzChannel))
                            {
                                string line = reader.ReadLine();
                                if (line.StartsWith("available commands", StringComparison.InvariantCultureIgnoreCase))
                                { 
                                    bPTZEnabledOnChannel = true;
                                    capabilities.SupportsPTZ = true;
                                }
                                else 
                                    bPTZEnabledOnChannel = false;
                               
                               // Returning here skips the capability scan, limits and presets, but
                               // the flags above are already set.
                               if (bDoNotLoadPTZ) return;
                            
                               // Remaining lines are read as name=value pairs until an empty line
                               // or the end. autofocus marks auto focus as supported and on when
                               // its value is on, and a move value like {home|up} is trimmed of
                               // braces and spaces and split on bars and spaces to look for home.
                               while (!string.IsNullOrEmpty(line))
                               {
                                   line = reader.ReadLine();
                                   if (line == null)
                                       break;

                                   string[] tokens = line.Split(new char[] { '=' });

                                   if (tokens.Length == 2)
                                   {
                                       if (tokens[0].ToLower() == "autofocus")
                                       {
                                           caps.AutoFocusSupported = true;
                                           caps.AutoFocusOn = tokens[1].ToLower() == "on" ? true : false;
                                       }
                                       if (tokens[0].ToLower() == "move")
                                       {
                                           string[] availableCapabilities = tokens[1].Trim(new char[] { ' ', '{', '}' }).Split(new char[] { ' ', '|' }, StringSplitOptions.RemoveEmptyEntries);
                                           if (availableCapabilities.Length > 0)
                                           {
                                               foreach (string cap in availableCapabilities)
                                               {
                                                   if (cap.ToLower() == "home")
                                                   {
                                                       caps.HomeSupported = true;
                                                   }
                                               }
                                           }
                                       }
                                   }
                               }

                               

                            }
                        }
                        else
                        {
                            bPTZEnabledOnChannel = false;
                        }
                        // Limits are loaded before presets because PtzGetPresets converts stored
                        // pan, tilt and zoom with those limits.
                        if(bPTZEnabledOnChannel)
                        {
                           LoadCameraLimits(address, username, password); 
                           PtzGetPresets(address, username, password);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any PTZ probe failure clears both flags so PtzSupported reports false.
                    qualeliaLogger.DebugFormat("Axis LoadDefaultParameters (check PTZ) failed for {0}: {1}", address, ex.ToString());
                    bPTZAvailable = false;
                    bPTZEnabledOnChannel = false;
                    bVapixSucceeded = false;
                }
            }
        }

        /// <summary>
        /// Returns the value attribute of the first parameter element with the given name below
        /// groupNode, or an empty string when the element or attribute is missing. The name is
        /// pasted into the XPath text as is, so it must not contain an apostrophe.
        /// </summary>
        private string GetParameterValueAttributeValue(XmlNode groupNode, XmlNamespaceManager nsmgr, string NameAttribValue)
        {
            string result = string.Empty;

            XmlNode node = groupNode.SelectSingleNode("descendant::ibaaxis:parameter[@name='" + NameAttribValue + "']", nsmgr);
            if ((node != null) && (node.Attributes["value"] != null))
            {
                result = node.Attributes["value"].InnerText;
            }
            return result;
        }

        /// <summary>
        /// Returns the reply text, or the error message when the request failed.
        /// </summary>
        public string RestartCameraServer(string address, string username, string password)
        {
            return VapixRequest(address, username, password, UrlType.Restart, VapixResponse.String) as string;
        }

        /// <summary>
        /// Try to restart camera Server
        /// </summary>
        /// <param name="address">Network address of camera</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="error">Out parameter, when failed: string describing result.</param>
        /// <returns>True when succeeded, false when failed. If failed, out parameter error will hold value</returns>
        public bool TryRestartCameraServer(string address, string username, string password, out string error)
        {
            // Pars mode exposes HttpResponseIsOk, which is true only for a 200 reply; otherwise
            // the collected error text is handed back through error.
            ReadThreadPars pars = (ReadThreadPars)VapixRequest(address, username, password, UrlType.Restart, VapixResponse.Pars);
            if (pars.HttpResponseIsOk)
            {
                error = null;
                return true;
            }
            else
            {
                error = pars.MessageBuilder.ToString();
                return false;
            }
        }

        /// <summary>
        /// Lists the channel's TriggerData group and looks for a parameter whose last dot-separated
        /// name part is exactly VideoLossEnabled, as in
        /// root.Image.I0.TriggerData.VideoLossEnabled=no. The comparison is case-sensitive and the
        /// scan stops at the first empty line.
        /// </summary>
        private bool CheckSupportVideoLossEnabled(string address, string username, string password)
        {
            bool result = false;

            string checkVideoLossEnabledResult = VapixRequest(address, username, password, UrlType.ListTriggerData, VapixResponse.String) as string;
            if (!string.IsNullOrEmpty(checkVideoLossEnabledResult))
            {
                using (StringReader reader = new StringReader(checkVideoLossEnabledResult))
                {
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        string[] tokens = line.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length == 2)
                        {
                            string[] subtokens = tokens[0].Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((subtokens.Length > 0) && subtokens[subtokens.Length - 1] == "VideoLossEnabled")
                            {
                                result = true;
                            }
                        }
                        line = reader.ReadLine();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Enables video-loss triggering and trigger data for the channel only when the camera
        /// lists the VideoLossEnabled parameter; otherwise only the resource message is returned
        /// and no update is sent.
        /// </summary>
        public string UpdateCameraParameters(string address, string username, string password, long FrameDuration)
        {
            StringBuilder response = new StringBuilder();

            if (CheckSupportVideoLossEnabled(address, username, password))
            {
                response.AppendLine(VapixRequest(address, username, password, UrlType.ParameterUpdateVideoLoss, VapixResponse.String) as string);
                response.AppendLine(VapixRequest(address, username, password, UrlType.ParameterUpdateTriggerDataEnable, VapixResponse.String) as string);
            }
            else
            {
                response.AppendLine(Resources.VideoLossEnabledNotSupported);
            }
            return response.ToString();
        }

        /// <summary>
        /// Writes brightness, contrast and saturation for the channel's image source in three
        /// update requests and returns the reply texts. The first write tries the Sensor subsystem
        /// with ColorLevel; a reply not starting with OK switches all three to Video with
        /// Saturation, and only the second brightness reply is kept. For camera 1 and brightness 50
        /// the first URL ends in ?action=update&amp;ImageSource.I0.Sensor.Brightness=50.
        /// </summary>
        public string UpdateImageAdjustment(string address, string username, string password)
        {
            StringBuilder response = new StringBuilder();

            string request = GetUrl(address, UrlType.ParameterUpdate);
            string req;
            int errCounter = 0;
            int iCam = camera - 1;
            string subsystem = "Sensor";
            string colorPar = "ColorLevel";
            req = string.Format("{0}&ImageSource.I{1}.{2}.Brightness={3}", request, iCam, subsystem, brightness);
            string resp = VapixRequest(req, username, password, VapixResponse.String) as string;

            // this can be the older VAPIX 3 implementation with subsystem Video and attribut Saturation instead of ColorLevel
            if(!resp.StartsWith("OK")) 
            {
                subsystem = "Video";
                colorPar = "Saturation";
                req = string.Format("{0}&ImageSource.I{1}.{2}.Brightness={3}", request, iCam, subsystem, brightness);
                resp = VapixRequest(req, username, password, VapixResponse.String) as string;
            }
            response.AppendLine(resp);
            req = string.Format("{0}&ImageSource.I{1}.{2}.Contrast={3}", request, iCam, subsystem, contrast);
            response.AppendLine(VapixRequest(req, username, password, VapixResponse.String) as string);
            req = string.Format("{0}&ImageSource.I{1}.{2}.{3}={4}", request, iCam, subsystem, colorPar, saturation);
            response.AppendLine(VapixRequest(req, username, password, VapixResponse.String) as string);

            return response.ToString();
        }

        /// <summary>
        /// Returns whether the camera firmware is at least checkedVersion, and as a side effect
        /// raises the stored API version to 3 when the firmware major version is 5 or more and the
        /// stored version is lower. A null firmware returns false and changes nothing.
        /// </summary>
        public bool FirmwareVersionAccepted(Version cameraFirmware, Version checkedVersion)
        {
            bool result = false;
            if (cameraFirmware != null)
            {
                if (cameraFirmware >= checkedVersion)
                {
                    result = true;
                }
                if ((cameraFirmware.Major >= 5) && (vapixVersion.Number < 3))
                {
                    vapixVersion.Number = 3;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a media.amp streaming URL from the stored stream settings. Version 2 puts the
        /// camera number in the path, /mpeg4/{camera}/media.amp, while other versions use
        /// /axis-media/media.amp; both also pass camera as a query argument. With variableBitrate
        /// the bitrate argument is 0, otherwise bitRate and videoBitratePriority are sent; the
        /// overlay text is sent, escaped, only when ShowText is on.
        /// </summary>
        public string StreamingUrl(string protocol, string address, string coding, int GopSize)
        {
            StringBuilder url = new StringBuilder();

            // we need to strip off the port number here again. The issue here is that IPv6 test of the client can't connect
            // because of the port in the request: http://[fe80::213:eff:fea9:53f%13]:5555
            string strippedAddress = address;
            int idxPort = strippedAddress.LastIndexOf(':');
            if (idxPort < strippedAddress.LastIndexOf(']') || (idxPort != strippedAddress.IndexOf(':') && strippedAddress.IndexOf(']') < 0))
            {
                idxPort = -1;
            }
            if ((idxPort != -1) && (protocol != "axrtsphttp") && (protocol != "axrtsphttps"))       // rtsphttp(s) protocols need to keep port number
            {
                strippedAddress = strippedAddress.Substring(0, idxPort);
            }

            if (vapixVersion.Number == 2)
            {
                url.AppendFormat(@"{0}{1}{2}/mpeg4/{3}/media.amp", protocol, Uri.SchemeDelimiter, strippedAddress, camera);
            }
            else
            {
                url.AppendFormat(@"{0}{1}{2}/axis-media/media.amp", protocol, Uri.SchemeDelimiter, strippedAddress);
            }

            url.AppendFormat(@"?videocodec={0}", coding);
            url.Append(@"&audio=0");
            url.AppendFormat(@"&camera={0}", camera);
            // Resolution is stored normalized by its setter and converted back to the request form
            // here.
            url.AppendFormat(@"&resolution={0}", AxisCameraCapabilities.DenormalizeResolution(resolution));
            url.AppendFormat(@"&rotation={0}", rotation);
            url.AppendFormat(@"&compression={0}", compression);
            url.AppendFormat(@"&fps={0}", fps);
            url.AppendFormat("&videokeyframeinterval={0}", GopSize);

            if (variableBitrate)
            {
                url.AppendFormat("&videobitrate=0");
            }
            else
            {
                url.AppendFormat("&videobitrate={0}&videobitratepriority={1}", bitRate, videoBitratePriority);
            }

            url.AppendFormat(@"&clock={0}", bShowTimeStamp ? 1 : 0);
            url.AppendFormat(@"&date={0}", bShowDate ? 1 : 0);
            url.AppendFormat(@"&text={0}", bShowText ? 1 : 0);
            if (bShowText)
            {
                url.AppendFormat(@"&textstring={0}", Uri.EscapeDataString(strCameraText));
            }

            return url.ToString();
        }

        #region Properties

        public int BitRate
        {
            get { return bitRate; }
            set { bitRate = value; }
        }

        public bool VariableBitrate
        {
            get { return variableBitrate; }
            set { variableBitrate = value; }
        }

        public string VideoBitratePriority
        {
            get { return videoBitratePriority; }
            set { videoBitratePriority = value; }
        }

        public int Compression
        {
            get { return compression; }
            set { compression = value; }
        }

        public int Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Normalized on assignment, so the getter may return a different string from the one that
        /// was set.
        /// </summary>
        public string Resolution
        {
            get { return resolution; }
            set { resolution = AxisCameraCapabilities.NormalizeResolution(value); }
        }

        public int Camera
        {
            get { return camera; }
            set { camera = value; }
        }

        public bool ShowTimestamp
        {
            get { return bShowTimeStamp; }
            set { bShowTimeStamp = value; }
        }

        public bool ShowDate
        {
            get { return bShowDate; }
            set { bShowDate = value; }
        }

        public bool ShowText
        {
            get { return bShowText; }
            set { bShowText = value; }
        }

        public string CameraText
        {
            get { return strCameraText; }
            set { strCameraText = value; }
        }

        public int Brightness
        {
            get { return brightness; }
            set { brightness = value; }
        }

        public int Contrast
        {
            get { return contrast; }
            set { contrast = value; }
        }

        public int Saturation
        {
            get { return saturation; }
            set { saturation = value; }
        }

        /// <summary>
        /// Clamped to at least 1; zero or negative values become 1.
        /// </summary>
        public int FramesPerSec
        {
            get { return fps; }
            set { fps = Math.Max(1, value); }
        }

        /// <summary>
        /// Writes into the shared version instance, so URL building and version checks change at
        /// once.
        /// </summary>
        public int VapixVersion
        {
            get 
            {
               return vapixVersion.Number; 
            }
            set 
            { 
                vapixVersion.Number = value; 
            }
        }
        #endregion

        /// <summary>
        /// Queries Properties.API.HTTP.Version and, for a reply with exactly one equals sign whose
        /// name ends in version, stores a new CVapixVersion with the parsed number;
        /// root.Properties.API.HTTP.Version=3 gives 3, the trailing line break being accepted by
        /// int.TryParse. An empty reply or a non-numeric value keeps the current version. Any other
        /// reply, such as a collected error message, is thrown as TimeoutException carrying that
        /// text.
        /// </summary>
        private CVapixVersion GetVapixVersion(string address, string username, string password, int timeout, CancellationToken ct)
        {
            string result = VapixRequest(address, username, password, UrlType.VapixVersion, VapixResponse.String, timeout, ct) as string;

            if (!string.IsNullOrEmpty(result))
            {
                string[] tokens = result.Split(new[] { '=' });
                if(tokens.Length == 2)
                {
                    if (tokens[0].EndsWith("version", StringComparison.InvariantCultureIgnoreCase))
                    {
                        int version = vapixVersion.Number;
                        if(int.TryParse(tokens[1], out version))
                        {
                            qualeliaLogger.DebugFormat("The camera's VAPIX version: {0}", version);
                            vapixVersion = new CVapixVersion(version);
                        }
                    }
                }
                else
                {
                    throw new TimeoutException(result);
                }
            }
            return vapixVersion;
        }

        /// <summary>
        /// Get list of the stream profiles that camera supports
        /// </summary>
        /// <param name="address"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="streamProfiles"></param>
        /// <returns></returns>
        public bool GetStreamProfiles(string address, string username, string password, out List<StreamProfile> streamProfiles)
        {
            try
            {
                // An empty reply is turned into an exception so the catch below returns false with
                // a null list.
                var vapixRequestOutput = VapixRequest(address, username, password, UrlType.ListStreamProfiles, VapixResponse.String) as string;
                if (string.IsNullOrEmpty(vapixRequestOutput))
                    throw new Exception(string.Format("GetStreamProfiles failed for address <<{0}>>, username <<{1}>>", address, username));

                // Keyed by profile index so the Name, Description and Parameters lines of one
                // profile fill the same object in whatever order they arrive.
                Dictionary<int, StreamProfile> workingProfiles = new Dictionary<int, StreamProfile>();

                using (StringReader reader = new StringReader(vapixRequestOutput))
                {
                    string line = string.Empty;

                    Regex regProfileIndex = new Regex(StreamProfileIndexPattern);

                    // Reading stops at the first empty line or the end of the text.
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        // For root.StreamProfile.S0.Name=Quality the match is .S0. at index 18;
                        // skipping its first two characters and dropping its last leaves 0 as the
                        // index, and the parameter name begins right after the match. A match at
                        // the line's first character is ignored.
                        Match matchProfileIndex = regProfileIndex.Match(line);
                        if (matchProfileIndex != null && matchProfileIndex.Length > 0 && matchProfileIndex.Index > 0)
                        {
                            //Convert to numerical profile index
                            int iProfileIndex = 0;

                            if (int.TryParse(line.Substring(matchProfileIndex.Index + 2, matchProfileIndex.Length - 3), out iProfileIndex))
                            {
                                //Get or Create profile
                                StreamProfile curStreamProfile = null;

                                if (!workingProfiles.TryGetValue(iProfileIndex, out curStreamProfile))
                                {
                                    curStreamProfile = new StreamProfile() { Index = iProfileIndex };
                                    workingProfiles.Add(iProfileIndex, curStreamProfile);
                                }

                                //Start scanning for param name end equal sign
                                int iParamNameStart = matchProfileIndex.Index + matchProfileIndex.Length;
                                // Searching from one position back includes the match's last
                                // character; an equals sign found there or right at the name start
                                // leaves no name, and the line is skipped.
                                int iEqualSignPos = line.IndexOf('=', iParamNameStart - 1);

                                if (iEqualSignPos > iParamNameStart)
                                {
                                    //Get param name
                                    string paramName = line.Substring(iParamNameStart, iEqualSignPos - iParamNameStart).Trim().ToLower();
                                    //Start scanning for param value
                                    int iParamValueStart = iEqualSignPos + 1;
                                    if (iParamValueStart < line.Length)
                                    {
                                        //Get param value
                                        string paramValue = line.Substring(iParamValueStart);
                                        // Only name, description and parameters are kept, compared
                                        // after lowercasing; the values keep their original case
                                        // and other keys are ignored.
                                        switch (paramName)
                                        {
                                            case "name":
                                                curStreamProfile.Name = paramValue;
                                                break;
                                            case "description":
                                                curStreamProfile.Description = paramValue;
                                                break;
                                            case "parameters":
                                                ParseStreamProfileParameters(curStreamProfile, paramValue);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Profiles come back in the dictionary's enumeration order, not sorted by index.
                streamProfiles = workingProfiles.Values.ToList();

                return true;
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex, "VapixClient GetStreamProfiles");
            }

            streamProfiles = null;
            return false;
        }

        /// <summary>
        /// Populate profile between fields using string with parameters
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private bool ParseStreamProfileParameters(StreamProfile profile, string parameters)
        {
            // Splits a lowercased query-style string such as
            // videocodec=h264&resolution=1920x1080&fps=30 on ampersands and sets the matching
            // profile fields; unknown keys and unparsable numbers are ignored. Returns false only
            // for a null profile or empty input, otherwise true even when nothing matched.
            if (profile == null || string.IsNullOrEmpty(parameters))
                return false;

            var paramTokens = parameters.Trim().ToLower().Split(new[] { '&' });

            if (paramTokens == null || paramTokens.Length == 0)
                return false;

            foreach (string paramTokenUnclean in paramTokens)
            {
                //Clean input value
                string paramToken = paramTokenUnclean.Trim();
                if (!string.IsNullOrEmpty(paramToken))
                {
                    //Exract params and values
                    int iEqualSignPos = paramToken.IndexOf('=');
                    if (iEqualSignPos > 0)
                    {
                        //Extract param name
                        string ParamName = paramToken.Substring(0, iEqualSignPos).Trim();
                        iEqualSignPos++;

                        if (!string.IsNullOrEmpty(ParamName) && iEqualSignPos < paramToken.Length)
                        {
                            //Extract param value
                            string ParamValue = paramToken.Substring(iEqualSignPos).Trim();

                            //Process value depending on parameter name
                            switch (ParamName)
                            {
                                case "resolution":
                                    int iResWidth = 0;
                                    int iResheight = 0;

                                    int xPos = ParamValue.IndexOf('x');

                                    // Needs an x with characters on both sides; continue moves on
                                    // to the next ampersand token. 1920x1080 gives width 1920 and
                                    // height 1080, and zero or negative sizes are not stored.
                                    if (xPos <= 0 || (xPos + 1) >= ParamValue.Length)
                                        continue;

                                    if (int.TryParse(ParamValue.Substring(0, xPos), out iResWidth) &&
                                        int.TryParse(ParamValue.Substring(xPos + 1), out iResheight) &&
                                        iResWidth > 0 && iResheight > 0
                                        )
                                        profile.Resolution = new StreamProfileResolution() { Width = iResWidth, Height = iResheight };

                                    break;

                                case "compression":
                                    int iCompression = 0;
                                    if (int.TryParse(ParamValue, out iCompression))
                                        profile.Compression = iCompression;

                                    break;

                                case "fps":
                                    int iFramerate = 0;
                                    if (int.TryParse(ParamValue, out iFramerate))
                                        profile.Framerate = iFramerate;

                                    break;

                                case "videokeyframeinterval":
                                    int iGOP = 0;
                                    if (int.TryParse(ParamValue, out iGOP))
                                        profile.GOP = iGOP;

                                    break;

                                // The codec name is stored in lower case because the whole string
                                // was lowercased above.
                                case "videocodec":
                                    profile.VideoCodec = ParamValue;

                                    break;
                            }
                        }
                    }
                }
            }

            return true;
        }
        #region PTZ
        /// <summary>
        /// Camera axis ranges used to map the client's normalized coordinates to camera units, with
        /// defaults for a camera that reports nothing. Only the absolute pan, tilt and zoom ranges
        /// are replaced from the camera reply; continuous, relative and speed ranges keep these
        /// values.
        /// </summary>
        private class PtzLimits
        {
            public float absPanMin = -180;
            public float absPanMax = 180;
            public float absTiltMin = -180;
            public float absTiltMax = 180;
            public int absZoomMin = 1;
            public int absZoomMax = 9999;
            public int contPanMin = -100;
            public int contPanMax = 100;
            public int contTiltMin = -100;
            public int contTiltMax = 100;
            public int contZoomMin = -100;
            public int contZoomMax = 100;
            public float relPanMin = -360;
            public float relPanMax = 360;
            public float relTiltMin = -360;
            public float relTiltMax = 360;
            public int relZoomMin = -9999;
            public int relZoomMax = 9999;
            public int speedMin = 1;
            public int speedMax = 100;

            Dictionary<int, string> _presets = new Dictionary<int, string>();
            public Dictionary<int, string> Presets => _presets;
            /// <summary>
            /// Parses one line of the limits reply by key suffix, ignoring case, so a line ending
            /// in MinPan=-170 sets absPanMin to -170. Lines that do not split into exactly two
            /// parts on the equals sign, or whose value is not an integer such as -170.5, are
            /// ignored.
            /// </summary>
            public void ParseRawLimit(string rawLimit)
            {
                if (string.IsNullOrEmpty(rawLimit))
                    return;

                string[] tokens = rawLimit.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                int value = 0;
                if(tokens.Length != 2 || !int.TryParse(tokens[1], out value))
                   return;

                if (tokens[0].EndsWith("MinPan", StringComparison.OrdinalIgnoreCase))
                {
                    absPanMin = value;
                    return;
                }

                if (tokens[0].EndsWith("MaxPan", StringComparison.OrdinalIgnoreCase))
                {
                    absPanMax = value;
                    return;
                }

                if (tokens[0].EndsWith("MinTilt", StringComparison.OrdinalIgnoreCase))
                {
                    absTiltMin = value;
                    return;
                }

                if (tokens[0].EndsWith("MaxTilt", StringComparison.OrdinalIgnoreCase))
                {
                    absTiltMax = value;
                    return;
                }

                if (tokens[0].EndsWith("MinZoom", StringComparison.OrdinalIgnoreCase))
                {
                    absZoomMin = value;
                    return;
                }

                if (tokens[0].EndsWith("MaxZoom", StringComparison.OrdinalIgnoreCase))
                {
                    absZoomMax = value;
                    return;
                }
            }

            /// <summary>
            /// Empties only the preset dictionary; parsed limits stay until the next parse
            /// overwrites them.
            /// </summary>
            public void Clear()
            {
                _presets.Clear();
            }
        }

        /// <summary>
        /// True only when version 3 or higher, PTZ on the device and PTZ on this channel were all
        /// confirmed by LoadDefaultValues.
        /// </summary>
        public bool PtzSupported
        {
            get
            {
                if (vapixVersion.Number >= 3 && bPTZAvailable && bPTZEnabledOnChannel)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Maps normalized coordinates to camera units and sends an absolute move: x and y in -1..1
        /// span the pan and tilt limits, z in 0..1 spans the zoom limits, and out-of-range input is
        /// clamped. With default limits x 0.5 gives pan 90.0 and z 0.5 gives zoom (int)(0.5 * 9998)
        /// + 1 = 5000. A speed argument, built from the x and y speeds, is added only when one of
        /// them is non-zero. Nothing is sent below version 3.
        /// </summary>
        public void PtzAbsoluteMove(string address, string username, string password,
                                    float position_x, float position_y, float position_z,
                                    float speed_x, float speed_y, float speed_z)
        {
            if (vapixVersion.Number >= 3)
            {
                // convert floats to axis values
                float axisAbsolutePan = PtzConvertCoordinateToFloat(position_x, -1, 1, ptz_limits.absPanMin, ptz_limits.absPanMax);
                float axisAbsoluteTilt = PtzConvertCoordinateToFloat(position_y, -1, 1, ptz_limits.absTiltMin, ptz_limits.absTiltMax);
                int axisAbsoluteZoom = PtzConvertCoordinateToInt(position_z, 0, 1, ptz_limits.absZoomMin, ptz_limits.absZoomMax);

                //Format the request
                string request =
                    string.Format(CultureInfo.InvariantCulture, GetUrl(address, UrlType.PTZAbsoluteMove),
                                  axisAbsolutePan, axisAbsoluteTilt, axisAbsoluteZoom);
                //Speed adjust
                if (speed_x != 0 || speed_y != 0)
                {
                    request += MakeSpeedParameter(speed_x, speed_y);
                }

                // VapixResponse.None does not read the reply, and request errors are only logged.
                VapixRequest(request, username, password, VapixResponse.None);
            }
            return;
        }

        /// <summary>
        /// Combines pan and tilt speeds as their root mean square and maps 0..1 onto the speed
        /// limits. Speeds 1 and 0 give sqrt(0.5), about 0.707, so (int)(0.707 * 99) + 1 = 70 + 1 =
        /// 71; speeds 1 and 1 give 100.
        /// </summary>
        private string MakeSpeedParameter(float speed_x, float speed_y)
        {
            int iSpeed = PtzConvertCoordinateToInt((float)Math.Sqrt((Math.Pow(speed_x, 2) + Math.Pow(speed_y, 2)) / 2), 0, 1, ptz_limits.speedMin, ptz_limits.speedMax);
            return $"&speed={iSpeed}";
        }

        public void PtzActualizeData(string address, string username, string password)
        {
                  
        }

        /// <summary>
        /// Null below version 3; otherwise the shared instance filled during LoadDefaultValues, so
        /// callers see later changes to it.
        /// </summary>
        public PTZCapabilities PtzCapabilities
        {
            get
            {
                return (vapixVersion.Number >= 3) ? caps : null;
            }
        }

        /// <summary>
        /// Reads the camera limits into ptz_limits line by line until an empty line, then publishes
        /// the normalized ranges callers must use: position -1..1 for pan and tilt and 0..1 for
        /// zoom, velocity and translation -1..1 on each axis, and speed 0..1. These are the input
        /// ranges the move methods map from.
        /// </summary>
        void LoadCameraLimits(string address, string username, string password)
        {
            if (vapixVersion.Number >= 3)
            {
                ptz_limits.Clear();

                // ToString on the returned object gives the reply text, or the error text when the
                // request failed.
                string sLimits = VapixRequest(address, username, password, UrlType.PTZLimitsCam, VapixResponse.String).ToString();

                if(!string.IsNullOrEmpty(sLimits))
                {
                   using(StringReader read = new StringReader(sLimits))
                   {
                       string line = "";
                       while(!string.IsNullOrEmpty(line = read.ReadLine()))
                       {
                           ptz_limits.ParseRawLimit(line);
                       }  
                   }
                }

                caps.AbsolutePTZPositionSpace.xRange.min = -1;
                caps.AbsolutePTZPositionSpace.xRange.max = 1;
                caps.AbsolutePTZPositionSpace.yRange.min = -1;
                caps.AbsolutePTZPositionSpace.yRange.max = 1;
                caps.AbsolutePTZPositionSpace.zRange.min = 0;
                caps.AbsolutePTZPositionSpace.zRange.max = 1;
                

                caps.ContinuousPTZVelocitySpace.xRange.min = -1;
                caps.ContinuousPTZVelocitySpace.xRange.max = 1;
                caps.ContinuousPTZVelocitySpace.yRange.min = -1;
                caps.ContinuousPTZVelocitySpace.yRange.max = 1;
                caps.ContinuousPTZVelocitySpace.zRange.min = -1;
                caps.ContinuousPTZVelocitySpace.zRange.max = 1;

                caps.RelativePTZTranslationSpace.xRange.min = -1;
                caps.RelativePTZTranslationSpace.xRange.max = 1;
                caps.RelativePTZTranslationSpace.yRange.min = -1;
                caps.RelativePTZTranslationSpace.yRange.max = 1;
                caps.RelativePTZTranslationSpace.zRange.min = -1;
                caps.RelativePTZTranslationSpace.zRange.max = 1;

                caps.PTZSpeedSpace.xRange.min = 0;
                caps.PTZSpeedSpace.xRange.max = 1;
                caps.PTZSpeedSpace.yRange.min = 0;
                caps.PTZSpeedSpace.yRange.max = 1;
                caps.PTZSpeedSpace.zRange.min = 0;
                caps.PTZSpeedSpace.zRange.max = 1;
            }
        }
       
        /// <summary>
        /// Sends a continuous move whose speeds are mapped from -1..1 onto the integer continuous
        /// limits; with defaults 0.5 gives (int)(1.5 * 200 / 2) - 100 = 50 and -1 gives -100.
        /// PtzStop sends zero speeds to end the motion.
        /// </summary>
        public void PtzContinuousMove(string address, string username, string password,
                                      float velocity_x, float velocity_y, float velocity_z)
        {
            if (vapixVersion.Number >= 3)
            {                
                // convert floats to axis scales
                int axisContinuousPan = PtzConvertCoordinateToInt(velocity_x, -1, 1, ptz_limits.contPanMin, ptz_limits.contPanMax);
                int axisContinuousTilt = PtzConvertCoordinateToInt(velocity_y, -1, 1, ptz_limits.contTiltMin, ptz_limits.contTiltMax);
                int axisContinuousZoom = PtzConvertCoordinateToInt(velocity_z, -1, 1, ptz_limits.contZoomMin, ptz_limits.contZoomMax);
                //Format the request
                string request = string.Format(GetUrl(address, UrlType.PTZContinuousMove), axisContinuousPan,
                                               axisContinuousTilt, axisContinuousZoom);

                VapixRequest(request, username, password, VapixResponse.None);
            }
            return;
        }

        /// <summary>
        /// Cached home preset, set by PtzGetPresets when a preset number equals the reported home
        /// position; a later listing without a home leaves the old value in place.
        /// </summary>
        private PTZPreset homePresetToken = null;
        
        /// <summary>
        /// Returns the cached home preset or refreshes the preset list to find it; while the camera
        /// reports no home position every call queries again and returns null.
        /// </summary>
        public PTZPreset GetHomePreset(string address, string username, string password)
        {
            if (homePresetToken != null)
                return homePresetToken;

            //Refresh presets and return home position, if any
            PtzGetPresets(address, username, password);

            return homePresetToken;
        }

        /// <summary>
        /// Lists the channel's preset parameters and builds one PTZPreset per preset number, taking
        /// names from P{n}.Name lines and pan, tilt and zoom from colon-separated P{n}.Data lines.
        /// The HomePosition line gives the number that becomes homePresetToken. Any exception,
        /// including a version below 3 or an empty reply, is logged and yields null instead of an
        /// array.
        /// </summary>
        public PTZPreset[] PtzGetPresets(string address, string username, string password)
        {
            PTZPreset[] result = null;
            {
                try
                {
                    if (vapixVersion.Number < 3)
                        throw new Exception(string.Format("Vapix version is {0} while minimum version 3 is expected", vapixVersion.Number));

                    List<PTZPreset> workingResult = new List<PTZPreset>(ptz_limits.Presets != null ? ptz_limits.Presets.Count : 0);
                    string sPresets = VapixRequest(address, username, password, UrlType.PTZPropertiesListPresets, VapixResponse.String).ToString();

                    if (string.IsNullOrEmpty(sPresets))
                        throw new Exception("No response");

                    string presetPosition = PtzPresetPositionGroup;
                    string positionHome = PtzHomePosition;
                    int HomePosition = -1;

                    using (StringReader read = new StringReader(sPresets))
                    {
                        string line = string.Empty;
                        while (!string.IsNullOrEmpty(line = read.ReadLine()))
                        {
                            //Try to parse each line
                            int i = line.IndexOf(positionHome);
                            if (i >= 0)
                            {
                                //Home position
                                int l = line.Length;
                                int j = i + (positionHome.Length + 1);
                                i = j;
                                if (l > j)
                                {
                                    if (!int.TryParse(line.Substring(i), out HomePosition))
                                        HomePosition = -1;
                                }
                                continue;
                            }

                            // For root.PTZ.Preset.P0.Position.P1.Name=Home, i moves past the
                            // Position group and its dot to P1, l_equalSign to the H of Home and
                            // iLine to the N of Name, giving token P1, number 1 and subgroup Name.
                            // Lines missing any of these parts are logged and skipped.
                            i = line.IndexOf(presetPosition, StringComparison.OrdinalIgnoreCase);

                            if (i < 0 || line.Length <= (i += presetPosition.Length + 1))
                            {
                                qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because of <<{1}>> not present or no chars after it", line, presetPosition);
                                continue;
                            }

                            int l_equalSign = line.IndexOf('=', i);
                            if (l_equalSign < 0 || line.Length <= (l_equalSign += 1))
                            {
                                qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because of = char not found or no chars after it ", line);
                                continue;
                            }

                            int iLine = line.IndexOf('.', i);

                            if (iLine < 0 || (iLine += 1) >= l_equalSign)
                            {
                                qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because of . char not found before = char", line);
                                continue;
                            }

                            //Get preset position Token
                            string presetToken = line.Substring(i, iLine - i - 1);

                            //Get preset number
                            int presetNr = 0;

                            if (presetToken.Length < 2 || !int.TryParse(presetToken.Substring(1), out presetNr))
                            {
                                qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because token <<{1}>> not valid", line, presetToken);
                                continue;
                            }

                            string presetSubgroup = line.Substring(iLine, l_equalSign - iLine - 1);
                            bool bUpdateName = string.Compare(presetSubgroup, "Name", StringComparison.OrdinalIgnoreCase) == 0;
                           
                            if (!bUpdateName && string.Compare(presetSubgroup, "Data", StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because subgroup parameter is unknown", line);
                                continue;
                            }

                            // Name and Data lines with the same number update one preset, created
                            // with its token the first time the number is seen.
                            PTZPreset prSearch = workingResult.Find(pr => pr.Number == presetNr);
                            if (prSearch == null)
                            {
                                prSearch = new PTZPreset() { Number = presetNr, token = presetToken };
                                workingResult.Add(prSearch);
                            }
                            if (bUpdateName)
                            {
                                prSearch.Name = line.Substring(l_equalSign);
                                continue;
                            }

                            //Split the data
                            int iStartPos = l_equalSign;
                            bool bExitLoop = false;

                            // Data values are split at colons, as in pan=90:tilt=0: each segment
                            // from iStartPos to the next colon goes to ParsePtzPresetData,
                            // segments it cannot use, such as unknown names, are logged and
                            // skipped, and the loop ends after the segment with no colon.
                            while (!bExitLoop)
                            {
                                int endPos = line.IndexOf(':', iStartPos);

                                if (endPos < 0)
                                {
                                    bExitLoop = true;
                                    endPos = line.Length - 1;
                                }

                                if (!ParsePtzPresetData(line, iStartPos, endPos, prSearch))
                                {
                                    qualeliaLogger.DebugFormat("VapixClient skip line <<{0}>> because no PTZ data between pos {1} and {2}", line, iStartPos, endPos);
                                }
                                iStartPos = endPos + 1;
                            }
                        }
                    }

                    int workingCount = workingResult.Count;
                    result = new PTZPreset[workingCount];
                    for(int k=0; k < workingCount; k++)
                    {
                        PTZPreset current = workingResult[k];
                        result[k] = current;

                        // Only an exact number match sets the cache; -1 means no home line was
                        // parsed.
                        if(HomePosition > -1 && current.Number == HomePosition)
                        {
                            homePresetToken = current;
                        }
                    }
                }
                catch (Exception ex)
                {
                    qualeliaLogger.DebugFormat("Axis PtzGetPresets failed for {0}: {1}", address, ex.ToString());
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses one name=value segment between begin and end, end excluded, into the preset's
        /// normalized position: pan and tilt from the absolute limits to -1..1, zoom to 0..1. With
        /// default limits pan=90 gives x ((90 + 180) * 2) / 360 - 1 = 0.5. Returns false for a
        /// missing value, an unknown name or an unparsable number; invalid arguments throw, which
        /// PtzGetPresets turns into a null result.
        /// </summary>
        private bool ParsePtzPresetData(string input, int begin, int end, PTZPreset preset)
        {
            if (string.IsNullOrEmpty(input))
                throw new Exception("VapixClient ParsePtzPresetData Invalid input");
            if (preset == null)
                throw new Exception("VapixClient ParsePtzPresetData Unreferenced PTZPreset");
            if (begin < 0 || end < 0 || begin > end || end >= input.Length)
                throw new Exception("VapixClient ParsePtzPresetData Invalid positions");

            int iEqualSign = input.IndexOf('=', begin);
            // iEqualSign becomes the first value character; a value that would be empty before end
            // gives false.
            if (iEqualSign < 0 || (iEqualSign += 1) >= end)
                return false;

            string parameterName = input.Substring(begin, iEqualSign - begin - 1);

            Action<PTZPreset, float> setParameter = null;

            if (string.Compare(parameterName, "pan", StringComparison.OrdinalIgnoreCase) == 0)
            {
                setParameter = (pr, val) => pr.position.x = PtzConvertCoordinateToFloat(val, ptz_limits.absPanMin, ptz_limits.absPanMax, -1f, 1f);

            }
            else if (string.Compare(parameterName, "tilt", StringComparison.OrdinalIgnoreCase) == 0)
            {
                setParameter = (pr, val) => pr.position.y = PtzConvertCoordinateToFloat(val, ptz_limits.absTiltMin, ptz_limits.absTiltMax, -1f, 1f);
            }
            else if (string.Compare(parameterName, "zoom", StringComparison.OrdinalIgnoreCase) == 0)
            {
                setParameter = (pr, val) => pr.position.z = PtzConvertCoordinateToFloat(val, ptz_limits.absZoomMin, ptz_limits.absZoomMax, 0f, 1f);
            }
            else
                return false;

            float fValue = 0f;
            // The invariant culture keeps the dot as decimal separator whatever the machine's
            // locale.
            if(!float.TryParse(input.Substring(iEqualSign, end-iEqualSign), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
                return false;

            setParameter(preset, fValue);

            return true;
        }

        /// <summary>
        /// Moves the channel to its home position, adding a speed only when the x or y speed is
        /// non-zero.
        /// </summary>
        public void PtzGotoHomePosition(string address, string username, string password,
                                         float speed_x, float speed_y, float speed_z)
        {
            if (vapixVersion.Number >= 3)
            {
                string request = GetUrl(address, UrlType.PTZGotoHome);

                //Speed adjust
                if (speed_x != 0 || speed_y != 0)
                {
                    request += MakeSpeedParameter(speed_x, speed_y);
                }

                VapixRequest(request, username, password, VapixResponse.None);
            }

            return;
        }

        /// <summary>
        /// The first run of digits in the token is the preset number, so P12 sends
        /// gotoserverpresetno=12; a token without digits sends nothing.
        /// </summary>
        public void PtzGotoPreset(string address, string username, string password, string presetToken,
                                   float speed_x, float speed_y, float speed_z)
        {
            if (vapixVersion.Number >= 3)
            {
                //Extract number
                Regex regex = new Regex("\\d+");
                Match PresetNumberMatch = regex.Match(presetToken);
                if (PresetNumberMatch.Success)
                {
                    string request = string.Format(GetUrl(address, UrlType.PTZGotoPreset), PresetNumberMatch.Value);

                    //Speed adjust
                    if (speed_x != 0 || speed_y != 0)
                    {
                        request += MakeSpeedParameter(speed_x, speed_y);
                    }

                    VapixRequest(request, username, password, VapixResponse.None);
                }
            }
            return;
        }

        /// <summary>
        /// Clamps value into value_min..value_max and maps it linearly onto out_min..out_max; 0.5
        /// in -1..1 onto -180..180 gives (1.5 * 360) / 2 - 180 = 90.
        /// </summary>
        private float PtzConvertCoordinateToFloat(float value, float value_min, float value_max, float out_min, float out_max)
        {
            value = Math.Min(value_max, Math.Max(value_min, value));
            return ((value - value_min) * (out_max - out_min)) / (value_max - value_min) + out_min;
        }

        /// <summary>
        /// Same mapping with the scaled part truncated to an integer before out_min is added; 0.5
        /// in 0..1 onto 1..100 gives (int)49.5 + 1 = 50.
        /// </summary>
        private int PtzConvertCoordinateToInt(float value, float value_min, float value_max, int out_min, int out_max)
        {
            value = Math.Min(value_max, Math.Max(value_min, value));
            return (int)(((value - value_min) * (out_max - out_min)) / (value_max - value_min)) + out_min;
        }
       
        /// <summary>
        /// Relative move: x and y in -1..1 span the relative pan and tilt limits, -360..360 by
        /// default, so x 0.25 gives (1.25 * 720) / 2 - 360 = 90.0; z in -1..1 spans -9999..9999.
        /// Speed is added as in the other moves, and nothing is sent below version 3.
        /// </summary>
        public void PtzRelativeMove(string address, string username, string password,
                                    float translation_x, float translation_y, float translation_z,
                                    float speed_x, float speed_y, float speed_z)
        {
            if (vapixVersion.Number >= 3)
            {
                // convert floats to axis scales
                float axisRelativePan = PtzConvertCoordinateToFloat(translation_x, -1, 1, ptz_limits.relPanMin, ptz_limits.relPanMax);
                float axisRelativeTilt = PtzConvertCoordinateToFloat(translation_y, -1, 1, ptz_limits.relTiltMin, ptz_limits.relTiltMax);
                int axisRelativeZoom = PtzConvertCoordinateToInt(translation_z, -1, 1, ptz_limits.relZoomMin, ptz_limits.relZoomMax);

                string request =
                    string.Format(CultureInfo.InvariantCulture, GetUrl(address, UrlType.PTZRelativeMove), axisRelativePan,
                                  axisRelativeTilt, axisRelativeZoom);

                //Speed adjust
                if (speed_x != 0 || speed_y != 0)
                {
                    request += MakeSpeedParameter(speed_x, speed_y);
                }

                VapixRequest(request, username, password, VapixResponse.None);
            }
            return;
        }

        /// <summary>
        /// Deletes the preset whose number is the first digit run of the token; nothing is sent
        /// when there is none.
        /// </summary>
        public void PtzRemovePreset(string address, string username, string password, string presetToken)
        {
            if (vapixVersion.Number >= 3)
            {
                //Extract number
                Regex regex = new Regex("\\d+");
                Match PresetNumberMatch = regex.Match(presetToken);
                if (PresetNumberMatch.Success)
                {
                    string sPresetNumber = PresetNumberMatch.Value;
                    VapixRequest(string.Format(GetUrl(address, UrlType.PTZRemovePreset), sPresetNumber), username, password, VapixResponse.None);
                }
            }
        }

        /// <summary>
        /// Sends autofocus=on or autofocus=off for this channel; nothing is sent below version 3.
        /// </summary>
        public void PtzSetAutoFocus(string address, string username, string password, bool on)
        {
            if (vapixVersion.Number >= 3)
            {
                string request = String.Format(GetUrl(address, UrlType.SetAutoFocus), on ? "on" : "off");
                VapixRequest(request, username, password, VapixResponse.None);
            }
        }

        /// <summary>
        /// Saves the current position again under the cached home preset's number with home=yes;
        /// does nothing until a preset listing has found a home preset.
        /// </summary>
        public void PtzSetHomePosition(string address, string username, string password)
        {
            if(homePresetToken != null)
            {
                string token = homePresetToken.token;
                
                PtzSetPosition(address, username, password, null, token, true);
            }
        }

        /// <summary>
        /// Stores the current position as a preset. A name has quotes, angle brackets, tildes and
        /// colons removed, is trimmed and cut to 31 characters, then sent escaped through
        /// setserverpresetname. If no usable name remains, the first digit run of presetToken
        /// selects the preset number to overwrite, and without digits nothing is sent. home adds
        /// home=yes to either request.
        /// </summary>
        public void PtzSetPosition(string address, string username, string password, string presetName, string presetToken, bool home)
        {
            if (vapixVersion.Number >= 3)
            {
                string request = string.Empty;
                //remove characters not allowed in the preset name and limit its length
                if(!string.IsNullOrEmpty(presetName))
                {
                    presetName = Regex.Replace(presetName, "[\"<>~:]+", string.Empty, RegexOptions.Compiled);
                    presetName = presetName.Trim();                    
                    if(presetName.Length > 31)
                    {
                        presetName = presetName.Substring(0, 31);
                    }
                }
                if (string.IsNullOrEmpty(presetName))
                {
                    
                    //if no name is specified, overwrite an existing preset with the given number
                    //Preset numbers are in the parameter presetToken
                    //Extract number out of the whole token
                    Regex regex = new Regex("\\d+");
                    Match PresetNumberMatch = regex.Match(presetToken);
                    if (PresetNumberMatch.Success)
                    {
                        string sPresetNumber = PresetNumberMatch.Value;
                        request = String.Format(GetUrl(address, UrlType.PTZSetPreset), sPresetNumber);
                    }
                    else
                        return;
                }
                else
                {
                    //if a name is specified, create a new preset, or just update coordinates
                    request = String.Format(GetUrl(address, UrlType.PTZSetPresetNew), Uri.EscapeDataString(presetName));                    
                }

                if (home)
                {
                    request += "&home=yes";
                }
                VapixRequest(request, username, password, VapixResponse.None);
            }
        }

        public void PtzSetPreset(string address, string username, string password, string presetName, string presetToken)
        {
            PtzSetPosition(address, username, password, presetName, presetToken, false);
        }

        /// <summary>
        /// Combines the queried position with an empty move status and a time stamp; returns null
        /// below version 3.
        /// </summary>
        public PTZStatus PtzGetStatus(string address, string username, string password)
        {
            if (vapixVersion.Number >= 3)
            {
                return new PTZStatus
                            {
                                position = FillPositionStatus(address, username, password),
                                move_status = FillMoveStatus(address, username, password),
                                utc_time = FillCameraUTCTime(address, username, password)
                            };
            }
            return null;
        }

        /// <summary>
        /// Returns this computer's current time in UTC; the camera is not asked.
        /// </summary>
        private System.DateTime FillCameraUTCTime(string address, string username, string password)
        {
            return DateTime.Now.ToUniversalTime();
        }

        private PTZMoveStatus FillMoveStatus(string address, string username, string password)
        {
            //Not implemented by Axis for the moment
            return new PTZMoveStatus();
        }

        /// <summary>
        /// Reads lines like pan=90.5 from the position query and maps them to normalized
        /// coordinates with the absolute limits. Names must match in lower case, an unparsable
        /// value leaves that axis as the new vector had it, and reading stops at the first empty
        /// line.
        /// </summary>
        private PanTiltZoomVector FillPositionStatus(string address, string username, string password)
        {
            PanTiltZoomVector result = new PanTiltZoomVector();
            string vapixResponse = VapixRequest(address, username, password, UrlType.PTZPosition, VapixResponse.String) as string;
            if (!string.IsNullOrEmpty(vapixResponse))
            {
                using (StringReader reader = new StringReader(vapixResponse))
                {
                    string line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        string[] tokens = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length == 2)
                        {
                            string parameterName = tokens[0];
                            switch (parameterName)
                            {
                                case "pan":
                                    float fPan = 0f;
                                    if (!float.TryParse(tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fPan)) break;
                                    result.x = PtzConvertCoordinateToFloat(fPan, ptz_limits.absPanMin, ptz_limits.absPanMax, -1f, 1f);
                                    break;
                                case "tilt":
                                    float fTilt = 0f;
                                    if (!float.TryParse(tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fTilt)) break;
                                    result.y = PtzConvertCoordinateToFloat(fTilt, ptz_limits.absTiltMin, ptz_limits.absTiltMax, -1f, 1f);

                                    break;
                                case "zoom":
                                    float fZoom = 0f;
                                    if (float.TryParse(tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fZoom))
                                        result.z = PtzConvertCoordinateToFloat(fZoom, ptz_limits.absZoomMin, ptz_limits.absZoomMax, 0f, 1f);
                                    break;
                            }
                        }
                        line = reader.ReadLine();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sends zero pan, tilt and zoom speeds when either flag is set, so both kinds of motion
        /// stop in the same request.
        /// </summary>
        public void PtzStop(string address, string username, string password, bool bSpeed, bool bZoom)
        {
            if(vapixVersion.Number >= 3 && (bSpeed || bZoom))
            {
                VapixRequest(address, username, password, UrlType.PTZStop, VapixResponse.None);   
            }            
        }
        #endregion
    }
}
